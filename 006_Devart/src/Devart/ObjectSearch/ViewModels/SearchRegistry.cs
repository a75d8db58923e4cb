namespace Devart.ObjectSearch.ViewModels {
    using System.Collections.Generic;
    /// <summary>
    /// The search boxes of a search window.
    /// </summary>
    internal class SearchRegistry {
        readonly List<SearchViewModel> models = new List<SearchViewModel>();
        public void Register(SearchViewModel model) {
            models.Add(model);
        }
    }
}
