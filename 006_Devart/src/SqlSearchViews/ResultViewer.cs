using DevExpress.XtraBars;
using Devart.Shell.Controls;
using SearchResultItems;

namespace SqlSearchViews
{
    /// <summary>
    /// The part of the details panel that shows the selected result: its script or its data.
    /// </summary>
    internal abstract class ResultViewer : ScalableControl
    {
        /// <summary>Shows the result; null shows nothing.</summary>
        public abstract void OnReady(ISearchResultItem item);

        /// <summary>The viewer's own buttons for the panel's toolbar.</summary>
        public virtual BarItem[] GetToolBarItems()
        {
            return new BarItem[0];
        }

        /// <summary>Records in the result where the user is in the viewer.</summary>
        public virtual void UpdatePosition()
        {
        }
    }
}
