namespace Devart.SytaTor.SourceControl
{
  using System;
  using Devart.SytaTor;

  /// <summary>
  /// Represents a provider of prediction to determine whether a system object.
  /// </summary>
  public interface ISystemObjectRemover
  {
    /// <summary>
    /// Creates a prediction to determine whether a system object is valid.
    /// </summary>
    Predicate<IDbObject> CreateSystemObjectRemover();
  }
}
