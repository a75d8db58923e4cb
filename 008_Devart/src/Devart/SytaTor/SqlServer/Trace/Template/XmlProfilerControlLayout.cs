/*
 * Holds the saved screen layout of the profiler: two split positions, a layout mode and the main
 * grid layout. The constructor sets the defaults first, and XmlSerializer then overwrites only the
 * elements that are present in the XML. As a result, an older or partial file still loads into a
 * complete layout.
 */
using System;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using Devart.SytaTor.SqlServer.Trace.UI;

namespace Devart.SytaTor.SqlServer.Trace.Template {
  [Serializable]
  public class XmlProfilerControlLayout {
    private float fieldHorizontalSplitPosition;
    private float fieldVerticalSplitPosition;
    private ProfilerLayoutMode fieldLayoutMode;
    private XmlMainGridLayout fieldMainGrid;

    /// <summary>
    /// XmlSerializer calls this constructor before it applies elements. A file holding only an
    /// hsplit element of 0.4 therefore loads with HorizontalSplitPosition 0.4,
    /// VerticalSplitPosition 0.5, FullMode and a fresh grid layout.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public XmlProfilerControlLayout() {
      this.HorizontalSplitPosition = 0.66f;
      this.VerticalSplitPosition = 0.5f;
      this.LayoutMode = ProfilerLayoutMode.FullMode;
      // Creating the grid here means MainGrid is non-null when no grid element is read.
      this.MainGrid = new XmlMainGridLayout();
    }

    [XmlElement("hsplit")]
    public float HorizontalSplitPosition {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldHorizontalSplitPosition; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldHorizontalSplitPosition = value; }
    }
    [XmlElement("vsplit")]
    public float VerticalSplitPosition {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldVerticalSplitPosition; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldVerticalSplitPosition = value; }
    }
    /// <summary>
    /// The enum is written by member name, so renaming a ProfilerLayoutMode member stops older
    /// files that use the old name from loading.
    /// </summary>
    [XmlElement("mode")]
    public ProfilerLayoutMode LayoutMode {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldLayoutMode; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldLayoutMode = value; }
    }
    [XmlElement("grid")]
    public XmlMainGridLayout MainGrid {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return this.fieldMainGrid; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      set { this.fieldMainGrid = value; }
    }
  }
}
