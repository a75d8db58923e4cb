namespace VisualStyling
{
  using Devart.Shell;

  /// <summary>
  /// Listens to a visual style service changes.
  /// </summary>
  internal interface IVisualStyleAware
  {
    /// <summary>
    /// Refreshes a state of particular services.
    /// </summary>
    void DoRefresh();

    /// <summary>
    /// Notifies an object that it was changed to default.
    /// </summary>
    void OnDefaultStyleChanged(IVisualStyleService service);
  }
}
