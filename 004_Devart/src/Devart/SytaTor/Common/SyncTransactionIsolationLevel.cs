namespace Devart.SytaTor.Common
{
  /// <summary>The isolation level that a synchronization script sets before it runs.</summary>
  public enum SyncTransactionIsolationLevel
  {
    ReadUncommitted,
    ReadCommitted,
    RepeatableRead,
    Snapshot,
    Serializable
  }
}
