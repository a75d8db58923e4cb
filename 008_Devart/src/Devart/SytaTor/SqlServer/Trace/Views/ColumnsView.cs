/*
 * Lets the user pick which trace event fields become output columns and in what order, as one step
 * of a wizard. The left grid shows the presenter's ActiveColumns grouped by event, and the right
 * grid shows its ordered TemplateColumns. Buttons, double-clicks and drag-and-drop in the right
 * grid each call a presenter method, then refresh which buttons are enabled. The wizard presenter
 * must be assigned through IWizardStep.WizardPresenter before OnEnter, OnReady or any handler
 * runs, because they all read the fields it sets. OnReady and the reset path each open BeginUpdate
 * on both grids, and the shared Done method closes them.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Shell;
using Devart.Shell.Controls;
using EventColumns;
using Models;
using Presentation;
using TraceColumnSelection;

namespace Devart.SytaTor.SqlServer.Trace.Views
{
    public partial class ColumnsView : ScalableControl, IWizardStep, IWaitContainer
    {
        private WaitControl _waitControl;
        /// <summary>
        /// Taken from the wizard presenter's GetOptionsPanel when WizardPresenter is set; it stays
        /// null until then.
        /// </summary>
        private TraceColumnSelector _presenter;
        private TraceWizardController _wizardPresenter;
        /// <summary>
        /// Hit info of the last left-button press on a row of the columns grid; MouseMove reads it
        /// to decide when a drag starts and clears it once the drag begins.
        /// </summary>
        private GridHitInfo _dragHit;



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ColumnsView()
        {
            // InitializeComponent must run first, because ApplyLocale and the lines below write to
            // controls it creates.
            InitializeComponent();
            ApplyLocale();

            _waitControl = WaitControl.PlaceStandardWaitControl(this, CommonServicesSR.PleaseWait);

            btnMoveUp.Image     = ServiceManager.Images.GetImage(67);
            btnMoveDown.Image   = ServiceManager.Images.GetImage(66);

            // The four arrow buttons get cloned images, so each holds its own Image instance; the
            // up and down buttons use the service's images as returned.
            btnMoveLeftOne.Image    = (Image)ServiceManager.Images.GetImage(64).Clone();
            btnMoveRightOne.Image   = (Image)ServiceManager.Images.GetImage(65).Clone();
            btnMoveLeftAll.Image    = (Image)ServiceManager.Images.GetImage(68).Clone();
            btnMoveRightAll.Image   = (Image)ServiceManager.Images.GetImage(69).Clone();

            // Measured after ApplyLocale has set the localized text, with 8 pixels added to the
            // best width.
            btnResetToDefault.Width = btnResetToDefault.CalcBestSize().Width + 8;

            // "Event" is the column OnReady groups the fields grid by, so the filter leaves it
            // out.
            filterControl.ExcludeColumnNames = new[] {"Event"};
        }

 
        public WaitControl WaitControl
        {
            get { return _waitControl; }
        }


        public FilterGridControl FilterControl
        {
            get { return filterControl; }
        }


        TraceWizardController IWizardStep.WizardPresenter
        {
            set
            {
                // Throws on null. When a wait container is already set on the presenter, it is
                // kept; this control registers itself only when there is none.
                Guard.ArgumentNotNull(value, "value");

                _wizardPresenter = value;
                _presenter = _wizardPresenter.GetOptionsPanel();

                if (_presenter.WaitContainer == null)
                {
                    _presenter.WaitContainer = this;
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void OnLoad(EventArgs e)
        {
            // A new BindingContext gives this control and its children their own binding context,
            // separate from the parent's; the Enabled binding added in OnReady lives in it.
            BindingContext = new BindingContext();
            base.OnLoad(e);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IWizardStep.OnEnter()
        {
            // Reloads the options asynchronously only when the trace settings report that the
            // template changed.
            if (_wizardPresenter.GetTraceSettings().IsTemplateChanged())
            {
                _wizardPresenter.GetOptionsPanel().LoadAsync();
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IWizardStep.OnLeave()
        {
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void IWizardStep.OnReady()
        {
            // A disposed control is left alone. The BeginUpdate calls below are matched by the
            // EndUpdate calls in Done, so every path that gets past this check must reach Done.
            if (IsDisposed) return;

            //to avoid multiple calls
            gridControlColumns.BeginUpdate();
            gridControlEventFields.BeginUpdate();

            // Data sources are bound only on the first OnReady; later calls skip binding and just
            // run Done.
            if (gridControlColumns.DataSource == null)
            {
                gridControlColumns.DataSource = _presenter.TemplateColumns;
                // The reset button is enabled exactly when the trace settings' UseTemplate is
                // true.
                btnResetToDefault.DataBindings.Add("Enabled", _wizardPresenter.GetTraceSettings(), "UseTemplate");
            }

            if (gridControlEventFields.DataSource == null)
            {
                gridControlEventFields.DataSource = _presenter.ActiveColumns;

                // Inside one BeginSort/EndSort batch, event groups are ordered by
                // gridViewFields_CustomColumnSort, and rows within a group are ordered by Column
                // ascending.
                gridViewFields.BeginSort();
                gridViewFields.Columns["Event"].SortMode = ColumnSortMode.Custom;
                gridViewFields.Columns["Column"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                gridViewFields.Columns["Event"].GroupIndex = 0;
                gridViewFields.EndSort();
            }

            Done();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void ScheduleTemplateLoad()
        {
            // When UseTemplate is set, a 100 ms one-shot Windows Forms timer runs the reset on the
            // UI thread in a later tick, not inside this call.
            if (_wizardPresenter.GetTraceSettings().UseTemplate)
            {
                var timer = new Timer();
                timer.Tick += TimerOnTick;
                timer.Interval = 100;
                timer.Start();
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Done()
        {
            // Groups are expanded while updates are still suspended. The button states are
            // computed only after both grids leave update mode, because they read the grids' row
            // counts and the focused row.
            gridViewFields.ExpandAllGroups();

            gridControlEventFields.EndUpdate();
            gridControlColumns.EndUpdate();

            FilterMovedFields();
            CalcButtonFlags(gridViewColumns.FocusedRowHandle);
            gridControlEventFields.Focus();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            // Unsubscribes, stops and disposes the timer before resetting, so each scheduled load
            // fires once.
            var timer = (Timer) sender;
            timer.Tick -= TimerOnTick;
            timer.Stop();
            timer.Dispose();
            btnResetToDefault_Click(sender, eventArgs);
        }
        
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridViewFields_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Puts the "Global Fields" group before every other event, and orders the rest by
            // ordinal comparison. For example, "Global Fields" against any other value gives -1;
            // "B" against "A" gives a positive result. Handled is set so the grid uses this
            // result.
            var value1 = e.Value1.ToString();
            var value2 = e.Value2.ToString();

            if (string.Equals(value1, "Global Fields", StringComparison.Ordinal))
            {
                if (string.Equals(value2, "Global Fields", StringComparison.Ordinal))
                {
                    e.Result = 0;
                }
                else
                {
                    e.Result = -1;
                }
            }
            else if (string.Equals(value2, "Global Fields", StringComparison.Ordinal))
            {
                e.Result = 1;
            }
            else
            {
                e.Result = string.Compare(value1, value2, StringComparison.Ordinal);
            }

            e.Handled = true;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveRightOne_Click(object sender, EventArgs e)
        {
            // Passes the focused row and whether it is a group row, so the presenter can treat a
            // whole event group differently from a single field.
            if (gridViewFields.FocusedRowHandle == GridControl.InvalidRowHandle) return;

            _presenter.SetColumnChecked((EventColumnModel) gridViewFields.GetRow(gridViewFields.FocusedRowHandle),
                gridViewFields.IsGroupRow(gridViewFields.FocusedRowHandle));

            FilterMovedFields();
            CalcButtonFlags(gridViewColumns.FocusedRowHandle);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveRightAll_Click(object sender, EventArgs e)
        {
            _presenter.MoveAllColumns();

            FilterMovedFields();
            CalcButtonFlags(gridViewColumns.FocusedRowHandle);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveLeftOne_Click(object sender, EventArgs e)
        {
            if (gridViewColumns.FocusedRowHandle == GridControl.InvalidRowHandle) return;

            // Rows of the columns grid are ColumnKey values.
            _presenter.RemoveTemplateColumn((ColumnKey) gridViewColumns.GetRow(gridViewColumns.FocusedRowHandle));

            FilterMovedFields();
            CalcButtonFlags(gridViewColumns.FocusedRowHandle);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveLeftAll_Click(object sender, EventArgs e)
        {
            _presenter.RestoreExcludedColumns();

            FilterMovedFields();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FilterMovedFields()
        {
            // The right-moving buttons need at least one row on the left, and the left-moving
            // buttons need at least one row on the right.
            btnMoveRightOne.Enabled = btnMoveRightAll.Enabled = (gridViewFields.RowCount > 0);
            btnMoveLeftOne.Enabled = btnMoveLeftAll.Enabled = (gridViewColumns.RowCount > 0);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            // The focused row handle is turned into a data source index for the presenter. When
            // the index the presenter returns is not negative, it is turned back into a row handle
            // and that row is focused.
            var oldIndex = _presenter.MoveColumnUp(gridViewColumns.GetDataSourceRowIndex(gridViewColumns.FocusedRowHandle), -1);
            if (oldIndex >= 0) gridViewColumns.FocusedRowHandle = gridViewColumns.GetRowHandle(oldIndex);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            var oldIndex = _presenter.MoveColumnDown(gridViewColumns.GetDataSourceRowIndex(gridViewColumns.FocusedRowHandle), -1);
            // Refocuses only when the returned index is above zero.
            if (oldIndex > 0) gridViewColumns.FocusedRowHandle = gridViewColumns.GetRowHandle(oldIndex);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridViewFields_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Rows that are not EventColumnModel, such as an invalid handle, clear the label. A
            // group row shows the event's description, and any other row shows the field's
            // description.
            var row = gridViewFields.GetRow(e.FocusedRowHandle) as EventColumnModel;
            if (row == null)
            {
                labelControlDesc.Text = string.Empty;
                return;
            }
            if (gridViewFields.IsGroupRow(e.FocusedRowHandle))
            {
                labelControlDesc.Text = row.GetEventDescription();
            }
            else
            {
                labelControlDesc.Text = row.GetDescription();
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridViewColumns_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking reuses the button handler, which ignores its sender.
            btnMoveLeftOne_Click(null, EventArgs.Empty);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridViewFields_DoubleClick(object sender, EventArgs e)
        {
            btnMoveRightOne_Click(null, EventArgs.Empty);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridViewColumns_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            CalcButtonFlags(e.FocusedRowHandle);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcButtonFlags(int focusedRowHandle)
        {
            // Example with 3 template columns: index 0 enables only down, index 2 enables only up,
            // index 1 enables both. Index -1 (nothing focused) or any index out of range disables
            // both.
            var index = gridViewColumns.GetDataSourceRowIndex(focusedRowHandle);
            if (index >= 0 && index < _presenter.TemplateColumns.Count)
            {
                btnMoveUp.Enabled = (index != 0);
                btnMoveDown.Enabled = (index < _presenter.TemplateColumns.Count - 1);
            }
            else
            {
                btnMoveUp.Enabled = btnMoveDown.Enabled = false;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            //to avoid multiple calls
            gridControlColumns.BeginUpdate();
            gridControlEventFields.BeginUpdate();

            // Called between BeginUpdate and Done, like OnReady, so the grids refresh once after
            // the reset.
            _presenter.ResetToDefaultSettings();

            Done();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyLocale()
        {
            groupControl.Text = SqlTraceRes.ColumnsView_groupControl_Text;
            btnResetToDefault.Text = SqlTraceRes.ColumnsView_btnResetToDefault_Text;
        }


        bool IWaitContainer.Enabled
        {
            // Maps the wait container's Enabled onto the control's own Enabled.
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }


        #region Grid events - drag and drop within the columns grid

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControlColumns_DragOver(object sender, DragEventArgs e)
        {
            // Starts from None. Move is allowed only over a row, with the two-element payload
            // built in MouseMove that names this grid view and an int row handle, and only when
            // the target row is not the source row.
            e.Effect = DragDropEffects.None;
            var info = gridViewColumns.CalcHitInfo(gridControlColumns.PointToClient(new Point(e.X, e.Y)));
            if (!info.InRow) return;
            var data = e.Data.GetData(typeof(object[])) as object[];
            if (data != null && data.Length == 2 && (data[0] == gridViewColumns) && (data[1] is int))
            {
                var rowHandle = (int) data[1];
                if (rowHandle == info.RowHandle)
                    return;

                e.Effect = DragDropEffects.Move;
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControlColumns_DragDrop(object sender, DragEventArgs e)
        {
            // Runs the same payload checks as DragOver. Both row handles are turned into data
            // source indices before the presenter moves the column.
            var info = gridViewColumns.CalcHitInfo(gridControlColumns.PointToClient(new Point(e.X, e.Y)));
            if (!info.InRow) return;
            var data = e.Data.GetData(typeof(object[])) as object[];
            if (data != null && data.Length == 2 && (data[0] == gridViewColumns) && (data[1] is int))
            {
                var fromRowHandle = (int)data[1];
                if (fromRowHandle == info.RowHandle) return;
                _presenter.MoveColumn(gridViewColumns.GetDataSourceRowIndex(fromRowHandle),
                    gridViewColumns.GetDataSourceRowIndex(info.RowHandle));
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControlColumns_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts once the pointer leaves a system-drag-size rectangle centred on the
            // press point. For example, with a 4x4 drag size and a press at (50,20), the rectangle
            // spans x 48–51 and y 18–21, so moving to (53,20) starts the drag.
            if (_dragHit != null && gridViewColumns.IsValidRowHandle(_dragHit.RowHandle) && e.Button == MouseButtons.Left)
            {
                var dragRect = new Rectangle(new Point(_dragHit.HitPoint.X - SystemInformation.DragSize.Width / 2,
                    _dragHit.HitPoint.Y - SystemInformation.DragSize.Height / 2), SystemInformation.DragSize);
                if (!dragRect.Contains(e.Location))
                {
                    // DoDragDrop returns only after the drop ends. Clearing the hit afterwards
                    // stops the same press from starting a second drag.
                    gridControlColumns.DoDragDrop(new object[] { gridViewColumns, _dragHit.RowHandle }, DragDropEffects.All);
                    _dragHit = null;
                }
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void gridControlColumns_MouseDown(object sender, MouseEventArgs e)
        {
            // Only left-button presses on a row are recorded; any other press leaves the previous
            // hit in place.
            if (e.Button != MouseButtons.Left) return;
            var info = gridViewColumns.CalcHitInfo(e.Location);
            if (!info.InRow) return;
            _dragHit = info;
        }

        #endregion
    }
}
