using System;
using System.Xml.Serialization;

namespace Devart.SytaTor.SqlServer.Trace.Template
{
  /// <summary>
  /// Whether the trace stops by itself, and when.
  /// </summary>
  [Serializable]
  public class XmlStopSessionSettings
  {
    internal static XmlStopSessionSettings Create(bool enabled, DateTime stopAt)
    {
      return new XmlStopSessionSettings { Enabled = enabled, StopAt = stopAt };
    }

    [XmlAttribute("enabled")]
    public bool Enabled { get; set; }

    [XmlAttribute("at")]
    public DateTime StopAt { get; set; }
  }

  /// <summary>
  /// The state of the document's event grid.
  /// </summary>
  [Serializable]
  public class XmlMainGridLayout
  {
    /// <summary>
    /// Whether the grid follows the newest event.
    /// </summary>
    [XmlAttribute("autoscroll")]
    public bool AutoScroll { get; set; }
  }
}
