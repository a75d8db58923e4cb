namespace Devart.SytaTor.Data
{
  /// <summary>
  /// The search a FindObjectOperation runs.
  /// </summary>
  public delegate void FindObjectsDelegate();
}
