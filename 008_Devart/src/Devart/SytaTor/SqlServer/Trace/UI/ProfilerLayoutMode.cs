namespace Devart.SytaTor.SqlServer.Trace.UI
{
  /// <summary>
  /// What the profiler document shows: the events with the details of the focused one, or the
  /// events alone.
  /// </summary>
  public enum ProfilerLayoutMode
  {
    FullMode,
    GridMode
  }
}
