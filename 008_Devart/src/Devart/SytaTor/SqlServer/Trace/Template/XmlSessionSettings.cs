/*
 * Holds the file size and rollover limits of a trace session as attributes on the settings
 * element. Create copies them from RollingFileOptions when a document is built, and XmlSerializer
 * restores them on load. Attributes missing from a loaded file leave the integers at 0 and the
 * flag at false. The stored values are not range-checked here.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using RollingFileLogging;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class XmlSessionSettings {
    private int fieldMaxFileSize;
    private bool fieldRolloverFileEnabled;
    private int fieldMaxRolloverFiles;

    /// <summary>
    /// The name passed to Guard is SessionSettings, not the parameter's own name sessionSettings.
    /// It goes to Guard.ArgumentNotNull before any property is read.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static XmlSessionSettings Create(RollingFileOptions sessionSettings) {
      Guard.ArgumentNotNull(sessionSettings, "SessionSettings");
      return new XmlSessionSettings {
        MaxFileSize = sessionSettings.MaxFileSize,
        RolloverFileEnabled = sessionSettings.RolloverFileEnabled,
        MaxRolloverFiles = sessionSettings.MaxRolloverFiles
      };
    }

    [XmlAttribute("filesize")]
    public int MaxFileSize {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldMaxFileSize; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldMaxFileSize = value; }
    }

    /// <summary>
    /// XmlSerializer writes the flag as true or false and reads those same literals back.
    /// </summary>
    [XmlAttribute("rolloverfile")]
    public bool RolloverFileEnabled {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldRolloverFileEnabled; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldRolloverFileEnabled = value; }
    }

    [XmlAttribute("maxrolloverfiles")]
    public int MaxRolloverFiles {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldMaxRolloverFiles; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldMaxRolloverFiles = value; }
    }
  }
}
