/*
 * Lets outside code disable single rows of a CustomGridView by hooking three of its events and
 * asking RowEnabledChecking subscribers about the row each time. Every ask builds a new
 * CheckRowEnabledEventArgs, which starts enabled. A row left disabled is painted with the skin's
 * disabled background and an italic font. Its visible check-box cells are redrawn greyed, and the
 * editor is refused while it is focused. Editing is also refused when the DataColumn behind the
 * focused cell is read-only, and that test runs before subscribers are asked. Dispose unhooks all
 * three handlers and drops the grid reference.
 */
using Devart.SytaTor.DbObjects.SqlServer;
using Devart.Shell.Controls;
using DevExpress.Skins;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.Drawing;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace GridRowEnabling
{
    class CheckRowGridBinder : IDisposable
    {

        #region Fields

        /// <summary>
        /// The grid being driven; Dispose sets it to null, which also marks the binder as released.
        /// </summary>
        CustomGridView mHost;

        #endregion Fields


        #region Constructor

        /// <summary>
        /// Host must not be null, since Init subscribes to its events straight away; handlers added
        /// to RowEnabledChecking later are asked on the next paint or edit attempt.
        /// </summary>
        public CheckRowGridBinder(CustomGridView host)
        {
            mHost = host;

            Init();
        }

        #endregion Constructor


        #region Methods

        private void Init()
        {
            mHost.ShowingEditor += new CancelEventHandler(mHost_ShowingEditor);
            mHost.RowStyle += new RowStyleEventHandler(mHost_RowStyle);
            mHost.CustomDrawCell += new RowCellCustomDrawEventHandler(mHost_CustomDrawCell);
        }

        #endregion Methods


        #region Events

        private void mHost_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            // Redraws only visible check-edit columns, and only when someone listens, so a binder
            // with no subscribers costs one null test per cell.
            if (e.Column.Visible && (e.Column.RealColumnEdit is RepositoryItemCheckEdit) && (RowEnabledChecking != null))
            {
                var args = new CheckRowEnabledEventArgs(e.RowHandle);
                RowEnabledChecking(this, args);

                if (!args.IsRowEnabled)
                {
                    var viewInfo = mHost.GetViewInfo() as GridViewInfo;
                    // Looks up the cell's layout in the view's current row info to find where the
                    // value area starts; the greyed box is drawn at that point.
                    var info = (viewInfo.RowsInfo.FindRow(e.RowHandle) as GridDataRowInfo).Cells[e.Column];

                    var containerHelper = new GridEditorContainerHelper(mHost.GridControl);
                    var _editorInfo = ((e.Cell as GridCellInfo).ViewInfo as CheckEditViewInfo);
                    // Setting the check state to Disabled on the cell's own view info is what
                    // makes the repainted box appear greyed.
                    _editorInfo.CheckInfo.State = DevExpress.Utils.Drawing.ObjectState.Disabled;
                    containerHelper.DrawCellEdit(new GridViewDrawArgs(e.Cache, viewInfo, e.Bounds), e.Column.RealColumnEdit, _editorInfo, _editorInfo.AppearanceDisabled, info.CellValueRect.Location);
                }
            }
        }

        private void mHost_RowStyle(object sender, RowStyleEventArgs e)
        {
            if (RowEnabledChecking != null)
            {
                var args = new CheckRowEnabledEventArgs(e.RowHandle);
                RowEnabledChecking(this, args);

                if (!args.IsRowEnabled)
                {
                    // The background comes from the current skin's disabled-control color, so it
                    // follows the grid's look and feel.
                    Skin skin = CommonSkins.GetSkin(mHost.GridControl.LookAndFeel);
                    e.Appearance.BackColor = skin.Colors.GetColor(CommonColors.DisabledControl);
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Italic);
                }
            }
        }

        private void mHost_ShowingEditor(object sender, CancelEventArgs e)
        {
            // ShowingEditor carries no cell of its own, so the focused row and column stand for
            // the cell about to be edited.
            DataRow _currentItem = mHost.GetDataRow(mHost.FocusedRowHandle);
            GridColumn _currentColumn = mHost.FocusedColumn;

            if ((_currentItem != null) && (_currentColumn != null))
            {
                // The string indexer returns null when no DataColumn has that field name, for
                // example an unbound column, and e.Cancel is then left as it was.
                DataColumn column = _currentItem.Table.Columns[_currentColumn.FieldName];
                if (column != null)
                    e.Cancel = column.ReadOnly;
            }

            // Subscribers are asked only if nothing has cancelled yet, so a row verdict can block
            // editing but never reopen a read-only column.
            if (!e.Cancel && (RowEnabledChecking != null))
            {
                var args = new CheckRowEnabledEventArgs(mHost.FocusedRowHandle);
                RowEnabledChecking(this, args);
                e.Cancel = !args.IsRowEnabled;
            }
        }

        /// <summary>
        /// The same args object goes to each subscriber in turn, so the last one to write
        /// IsRowEnabled decides; RowStyle and CustomDrawCell raise it for every painted row, so
        /// handlers should be cheap.
        /// </summary>
        public event EventHandler<CheckRowEnabledEventArgs> RowEnabledChecking;

        #endregion Events


        #region IDisposable

        public void Dispose()
        {
            if (mHost != null)
                Release();

            // Clearing the reference makes a second Dispose call skip Release.
            mHost = null;
        }

        private void Release()
        {
            // Removing freshly created delegates still detaches the original handlers, because
            // delegates compare equal by target and method.
            mHost.ShowingEditor -= new CancelEventHandler(mHost_ShowingEditor);
            mHost.RowStyle -= new RowStyleEventHandler(mHost_RowStyle);
            mHost.CustomDrawCell -= new RowCellCustomDrawEventHandler(mHost_CustomDrawCell);
        }

        #endregion IDisposable
    }
}
