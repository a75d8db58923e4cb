namespace FileCache
{
  /// <summary>
  /// A record of a trace file: the XML of an event, or a message of the profiler such as the start
  /// of the trace.
  /// </summary>
  internal sealed class CacheRecord
  {
    public CacheRecord(string text, bool isMessage)
    {
      Text = text;
      IsMessage = isMessage;
    }

    public string Text { get; private set; }

    public bool IsMessage { get; private set; }
  }
}
