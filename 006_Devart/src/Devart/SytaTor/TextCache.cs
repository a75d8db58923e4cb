using System.Collections.Generic;

namespace Devart.SytaTor
{
  /// <summary>
  /// Texts kept by object id, e.g. the scripts and data previews a search has read.
  /// </summary>
  public interface ITextCache
  {
    string GetObjectText(object objectId);
    void AddObject(object objectId, string text);
  }

  internal sealed class TextCache : ITextCache
  {
    private readonly Dictionary<object, string> texts = new Dictionary<object, string>();

    /// <summary>Null when nothing is kept for the id.</summary>
    public string GetObjectText(object objectId)
    {
      string text;
      lock (texts)
        return texts.TryGetValue(objectId, out text) ? text : null;
    }

    public void AddObject(object objectId, string text)
    {
      lock (texts)
        texts[objectId] = text;
    }
  }
}
