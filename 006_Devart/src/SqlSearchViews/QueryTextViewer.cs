using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using SearchResultItems;

namespace SqlSearchViews
{
    /// <summary>
    /// Shows the script of the selected result, read-only.
    /// </summary>
    internal class QueryTextViewer : ResultViewer
    {
        private readonly TextBox textBox = new TextBox { Name = "textBox", Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 9) };

        public QueryTextViewer()
        {
            Controls.Add(textBox);
        }

        /// <summary>The container of the connection's provider; the plain text box takes nothing from it.</summary>
        private IIocContainer editorContext;

        public void SetEditorContext(IIocContainer container)
        {
            editorContext = container;
        }

        public override void OnReady(ISearchResultItem item)
        {
            textBox.Text = item == null ? string.Empty : item.GetDdlText();
        }
    }
}
