namespace Devart.SytaTor
{
  /// <summary>
  /// What a search looks at: the names of the objects, their source text (DDL), or the data of
  /// the tables and views.
  /// </summary>
  public enum ObjectSearchMode
  {
    ByName,
    BySource,
    ByData
  }
}
