/*
 * Binds the selected result's match table to a read-only grid and colours yellow each cell whose
 * text matches the search pattern. Search rebuilds the pattern and repaints, OnReady swaps the
 * bound table, and UpdatePosition hands the current row back to the result item.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Devart.Shell.Common.Utils;
using SearchResultItems;

namespace SqlSearchViews
{
    /// <summary>
    /// Shows the rows of the selected data search result, with the cells that hold the text marked.
    /// </summary>
    internal class DataGridViewer : ResultViewer
    {
        private readonly DataGridView grid = new DataGridView { Name = "grid", ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, Dock = DockStyle.Fill };
        private ISearchResultItem item;
        private Regex pattern;

        public DataGridViewer()
        {
            grid.CellFormatting += OnCellFormatting;
            Controls.Add(grid);
        }

        /// <summary>Sets the text whose cells are marked.</summary>
        public void Search(string text, bool matchCase, bool wholeWords, bool useWildCards)
        {
            // Empty text sets no pattern, which turns marking off. Otherwise case is ignored
            // unless matchCase is set.
            pattern = string.IsNullOrEmpty(text) ? null
                : new Regex(MiscUtils.GetRegexpPattern(text, useWildCards, wholeWords, false), matchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            // Repainting makes the grid format its cells again, so the new pattern shows without
            // rebinding.
            grid.Invalidate();
        }

        public override void OnReady(ISearchResultItem item)
        {
            this.item = item;
            // A null item unbinds the grid.
            grid.DataSource = item == null ? null : item.GetMatchTable();
        }

        public override void UpdatePosition()
        {
            // Position is the current cell's row index; nothing is stored without an item or a
            // current cell.
            if (item != null && grid.CurrentCell != null)
                item.Position = grid.CurrentCell.RowIndex;
        }

        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // A cell is coloured when its value's text matches anywhere; null cells are skipped.
            if (pattern != null && e.Value != null && pattern.IsMatch(e.Value.ToString()))
                e.CellStyle.BackColor = Color.Yellow;
        }
    }
}
