/*
 * Keeps automatic column sizing from making the "TextData" column wider than 500, and adds helpers
 * for vertical scrolling and copying the focused cell's text. BestFitColumns caps that column
 * during the base fit and then lifts the cap. CalcColumnBestWidth clamps the width it reports for
 * that column.
 */
#region Directives

using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;

#endregion Directives

namespace TextGridViews
{
    internal class CappedTextGridView : GridView
    {
        /// <summary>
        /// The single width limit used by both the temporary MaxWidth in BestFitColumns and the
        /// clamp in CalcColumnBestWidth.
        /// </summary>
        private readonly int maxTextDataWidth = 500;

        /// <summary>
        /// This method is redefined to prevent big(>500) widths for "TextData" column when an occurring the column autosizing
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void BestFitColumns()
        {
            GridColumn column = Columns["TextData"];
            try
            {
                if (column != null)
                {
                    column.MaxWidth = maxTextDataWidth;
                }
                base.BestFitColumns();
            }
            finally
            {
                // This runs even if the base fit throws, so the temporary cap never stays in place
                // and users can still widen the column by hand afterwards.
                if (column != null)
                {
                    column.MaxWidth = 0;
                }
            }
        }

        /// <summary>
        /// This method is redefined to prevent big(>500) widths for "TextData" column when an occurring the column autosizing
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override int CalcColumnBestWidth(GridColumn column)
        {
            int width = base.CalcColumnBestWidth(column);
            // For example, a computed best width of 820 is reported as 500, while 300 is returned
            // unchanged; other columns are never clamped.
            if (column.FieldName == "TextData" && width > maxTextDataWidth)
            {
                width = maxTextDataWidth;
            }
            return width;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SyncVerticalScroll()
        {
            Scroller.OnVScroll(RowCount);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void CopyFocusedText()
        {
            string text = GetFocusedDisplayText();
            // When the focused text is null or empty, the clipboard is left as it was.
            if (!string.IsNullOrEmpty(text))
            {
                MiscUtils.SetDataToClipboard(text, DataFormats.Text);
            }
        }

    }
}
