namespace Devart.SytaTor
{
  /// <summary>
  /// Lets a provider choose the columns of the search results and their captions.
  /// </summary>
  public interface ISearchResultItemProvider
  {
    bool IsBindableProperty(string propertyName);
    string GetPropertyDisplayName(string propertyName);
  }
}
