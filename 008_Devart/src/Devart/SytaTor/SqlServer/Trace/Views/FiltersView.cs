/*
 * A wizard step that edits trace filter predicates in a DevExpress grid bound to the filter
 * presenter's list. Setting WizardPresenter is expected before the step events, since it supplies
 * both presenters they use. OnReady binds the grid once and attaches combo box editors to the
 * Event, Source, Operator and Comparator columns. The Source and Comparator lists are rebuilt on
 * entry from the focused row's Event or Source, with the editor's Tag recording which value the
 * list was built for. Row validation, Delete and reset all judge filters through the presenter's
 * TryFormatFilter and show the first failure as a column error.
 */
namespace Devart.SytaTor.SqlServer.Trace.Views
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using Devart.Shell.Controls;
    using Enums;
    using Presentation;
    using Presenters;
    using Sources;
    using Tracing.Columns;
    using Tracing.Comparators;
    using Tracing.Filters;

    public class FiltersView : ScalableControl, IWizardStep, IWaitContainer
    {
        /// <summary>
        /// Wizard controller set through WizardPresenter; it supplies the trace settings, the
        /// wizard page and the Next button state.
        /// </summary>
        private TraceWizardController viewModel;
        /// <summary>
        /// Filter presenter taken from the controller; it owns the filter list and the event,
        /// source, operator and comparator choices.
        /// </summary>
        private TraceFilterPresenter filtersViewModel;
        /// <summary>
        /// Holds the repository items made in OnReady so that Dispose releases them. It is created
        /// after InitializeComponent, which does not use it.
        /// </summary>
        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.TableLayoutPanel tlpLayout;
        private DevExpress.XtraEditors.SimpleButton btnResetToDefault;

        public FiltersView()
        {
            this.InitializeComponent();
            this.ApplyResources();
            this.components = new Container();

            this.WaitControl = WaitControl.PlaceStandardWaitControl(this, CommonServicesSR.PleaseWait);
            // Sized after ApplyResources has set the localized text, so the 8 pixels of padding
            // are added to that text's best width.
            this.btnResetToDefault.Width = this.btnResetToDefault.CalcBestSize().Width + 8;
        }

        public WaitControl WaitControl { get; private set; }

        TraceWizardController IWizardStep.WizardPresenter
        {
            set
            {
                this.viewModel = value;
                // The view is registered only when the presenter has none, so an existing
                // registration is kept when the setter runs again.
                this.filtersViewModel = this.viewModel.GetFiltersPanel();
                if (this.filtersViewModel.GetView() == null)
                {
                    this.filtersViewModel.SetView(this);
                }
            }
        }

        bool IWaitContainer.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        void IWizardStep.OnEnter()
        {
            // The presenter is refreshed only when the trace settings report a running trace.
            if (this.viewModel.GetTraceSettings().IsRunning())
            {
                this.filtersViewModel.Refresh();
            }
        }

        void IWizardStep.OnLeave()
        {
        }

        void IWizardStep.OnReady()
        {
            // OnReady can be reached after the control is disposed; touching the grid then would
            // fail.
            if (this.IsDisposed)
            {
                return;
            }

            // Update is paired with EndUpdate at the end, so all editor changes below produce one
            // redraw.
            this.gridControl.BeginUpdate();
            // DataSource is null only on the first call, so the grid binding and the button
            // binding are each added once. The button's Enabled then follows the settings'
            // UseTemplate flag.
            if (this.gridControl.DataSource == null)
            {
                this.gridControl.DataSource = this.filtersViewModel.GetFilters();
                this.btnResetToDefault.DataBindings.Add("Enabled", this.viewModel.GetTraceSettings(), "UseTemplate");
            }

            RepositoryItemComboBox riEventComboBox = null;

            // The Event editor is created once, but its items are refilled from GetCheckedEvents
            // on every call so they match the current event selection.
            GridColumn gridColumn = this.gridView.Columns["Event"];
            if (gridColumn.ColumnEdit == null)
            {
                riEventComboBox = new RepositoryItemComboBox();
                // DisableTextEditor lets the user only pick from the list; no free text reaches
                // the predicate.
                riEventComboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
                riEventComboBox.AutoComplete = true;
                riEventComboBox.Items.AddRange(this.filtersViewModel.GetCheckedEvents());
                gridColumn.ColumnEdit = riEventComboBox;
                this.components.Add(riEventComboBox);
            }
            else
            {
                riEventComboBox = (RepositoryItemComboBox)gridColumn.ColumnEdit;
                riEventComboBox.BeginUpdate();
                riEventComboBox.Items.Clear();
                riEventComboBox.Items.AddRange(this.filtersViewModel.GetCheckedEvents());
                riEventComboBox.EndUpdate();
            }

            // The Source editor gets no items here; sourceEditor_Enter fills them for the focused
            // row's event.
            gridColumn = this.gridView.Columns["Source"];
            if (gridColumn.ColumnEdit == null)
            {
                RepositoryItemComboBox ri = new RepositoryItemComboBox();
                ri.TextEditStyle = TextEditStyles.DisableTextEditor;
                ri.AutoComplete = true;
                ri.HotTrackItems = true;
                ri.Enter += this.sourceEditor_Enter;
                gridColumn.ColumnEdit = ri;
                this.components.Add(ri);
            }

            // Operators form one fixed list, so they are loaded only when the editor is created.
            gridColumn = this.gridView.Columns["Operator"];
            if (gridColumn.ColumnEdit == null)
            {
                RepositoryItemComboBox ri = new RepositoryItemComboBox();
                ri.TextEditStyle = TextEditStyles.DisableTextEditor;
                ri.AutoComplete = true;
                ri.HotTrackItems = true;
                ri.Items.AddRange(this.filtersViewModel.GetPredicateOperators());
                gridColumn.ColumnEdit = ri;
                this.components.Add(ri);
            }

            // Like Source, the Comparator items depend on the row and are filled in
            // comparatorEditor_Enter.
            gridColumn = this.gridView.Columns["Comparator"];
            if (gridColumn.ColumnEdit == null)
            {
                RepositoryItemComboBox ri = new RepositoryItemComboBox();
                ri.TextEditStyle = TextEditStyles.DisableTextEditor;
                ri.AutoComplete = true;
                ri.HotTrackItems = true;
                ri.Enter += this.comparatorEditor_Enter;
                gridColumn.ColumnEdit = ri;
                this.components.Add(ri);
            }

            this.gridView.BestFitColumns();
            this.gridControl.EndUpdate();
        }

        /// <summary>
        /// Lists the comparators valid for the focused row's Source. The editor's Tag holds the
        /// Source the list was built for, so entering again on the same Source skips the rebuild.
        /// With no row or no Source the list and Tag are cleared.
        /// </summary>
        private void comparatorEditor_Enter(object sender, EventArgs e)
        {
            FilterPredicate data = (FilterPredicate)this.gridView.GetRow(this.gridView.FocusedRowHandle);

            ComboBoxEdit editor = (ComboBoxEdit)sender;
            if (data == null || data.Source == null)
            {
                editor.Tag = null;
                editor.Properties.BeginUpdate();
                editor.Properties.Items.Clear();
                editor.Properties.EndUpdate();
                return;
            }
            if (object.ReferenceEquals(editor.Tag, data.Source))
            {
                return;
            }

            editor.Tag = data.Source;
            editor.Properties.BeginUpdate();
            editor.Properties.Items.Clear();

            ColumnInfo sourceType = data.Source.ToColumnInfo();
            foreach (FilterComparator item in this.filtersViewModel.GetComparators())
            {
                // Comparators without column info fit any source; the others are kept only when
                // their column info is compatible with the source's.
                if (item.HasColumnInfo())
                {
                    if (ColumnInfo.IsCompatible(item.GetColumnInfo(), sourceType))
                    {
                        editor.Properties.Items.Add(item);
                    }
                }
                else
                {
                    editor.Properties.Items.Add(item);
                }
            }

            // A previously chosen item that is not in the new list is dropped, so the cell cannot
            // keep an item that is not offered.
            if (!editor.Properties.Items.Contains(editor.SelectedItem))
            {
                editor.SelectedItem = null;
            }

            editor.Properties.EndUpdate();
        }

        /// <summary>
        /// Builds the Source list for the focused row's Event, with Tag acting as the same cache
        /// key as in comparatorEditor_Enter.
        /// </summary>
        private void sourceEditor_Enter(object sender, EventArgs e)
        {
            FilterPredicate data = (FilterPredicate)this.gridView.GetRow(this.gridView.FocusedRowHandle);

            ComboBoxEdit editor = (ComboBoxEdit)sender;
            if (data == null || data.Event == null)
            {
                editor.Tag = null;
                editor.Properties.BeginUpdate();
                editor.Properties.Items.Clear();
                editor.Properties.EndUpdate();
                return;
            }

            if (object.ReferenceEquals(editor.Tag, data.Event))
            {
                return;
            }

            editor.Tag = data.Event;
            editor.Properties.BeginUpdate();
            editor.Properties.Items.Clear();

            // AllEvents gets the general source list alone. A specific event gets its own sources
            // from GetSourcesByEvent first, then the general list appended below.
            if (object.ReferenceEquals(data.Event, EventItem.AllEvents))
            {
                foreach (FilterColumn item in this.filtersViewModel.GetSources())
                {
                    editor.Properties.Items.Add(item);
                }
            }
            else
            {
                foreach (FilterColumn item in this.filtersViewModel.GetSourcesByEvent()[(EventKey)data.Event])
                {
                    editor.Properties.Items.Add(item);
                }
            }

            if (!object.ReferenceEquals(EventItem.AllEvents, data.Event))
            {
                foreach (FilterColumn item in this.filtersViewModel.GetSources())
                {
                    editor.Properties.Items.Add(item);
                }
            }

            if (!editor.Properties.Items.Contains(editor.SelectedItem))
            {
                editor.SelectedItem = null;
            }
            editor.Properties.EndUpdate();
        }

        private void valuesGridView_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            // Validation only applies while the wizard shows the Filters page; rows committed
            // while another page is current are accepted as they are.
            if (this.viewModel.GetWizard().CurrentPageId != "Filters")
            {
                return;
            }

            FilterPredicate data = e.Row as FilterPredicate;
            if (data == null)
            {
                return;
            }

            string field, message;
            // On failure TryFormatFilter gives the column name and the message, and the row is
            // rejected with only that column marked.
            if (!this.filtersViewModel.TryFormatFilter(data, out field, out message))
            {
                e.Valid = false;
                this.gridView.ClearColumnErrors();
                this.gridView.SetColumnError(this.gridView.Columns[field], message);
            }
        }

        private void gridView_InvalidRowException(object sender, InvalidRowExceptionEventArgs e)
        {
            // NoAction suppresses the grid's own message box, leaving the column error from
            // ValidateRow as the feedback while the row stays invalid.
            e.ExceptionMode = ExceptionMode.NoAction;
        }

        private void valuesGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // While a cell editor is open, Delete belongs to the editor's text, not to row
            // deletion.
            if (this.gridView.IsEditing)
            {
                return;
            }

            if (e.KeyCode == Keys.Delete && this.gridView.IsValidRowHandle(this.gridView.FocusedRowHandle))
            {
                // The remaining filters are checked again after the removal, since the deleted row
                // may have been the one that was marked.
                this.gridView.DeleteRow(this.gridView.FocusedRowHandle);
                this.UpdateValidity();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Re-checks every filter after changes made outside row validation, namely deletion and
        /// reset.
        /// </summary>
        private void UpdateValidity()
        {
            // With no filters left nothing can fail to format, so errors still marked in the grid
            // are cleared and Next is enabled.
            if (this.filtersViewModel.GetFilters().Count == 0)
            {
                this.gridView.ClearColumnErrors();
                this.viewModel.SetNextButtonEnabled(true);
            }
            else
            {
                // Formatting a filter sets Next, so Next follows the first invalid filter, or the
                // last one when all are valid.
                string field, message;
                this.gridView.ClearColumnErrors();
                foreach (FilterPredicate item in this.filtersViewModel.GetFilters())
                {
                    if (!this.filtersViewModel.TryFormatFilter(item, out field, out message))
                    {
                        this.gridView.SetColumnError(this.gridView.Columns[field], message);
                        // Stopping here means only the first invalid filter is marked.
                        break;
                    }
                }
            }
        }

        private void gridControl_Validating(object sender, CancelEventArgs e)
        {
            // Cancel is left false, so this handler never stops focus from leaving the grid.
            e.Cancel = false;
        }

        private void btnResetToDefault_Click(object sender, EventArgs e)
        {
            this.gridControl.BeginUpdate();
            // The reset runs inside Begin/EndUpdate, so replacing the rows redraws the grid once.
            // The errors are then checked again.
            this.viewModel.GetFiltersPanel().ResetToDefaultSettings();
            this.gridControl.EndUpdate();

            this.UpdateValidity();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // Releases the combo box repository items collected in OnReady.
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout puts the grid in a filling top row with the reset button in an
        /// auto-sized row below it, and connects the grid and button handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tlpLayout = new System.Windows.Forms.TableLayoutPanel();
            this.btnResetToDefault = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            this.tlpLayout.SuspendLayout();
            this.SuspendLayout();
            //
            // gridControl
            //
            this.gridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Margin = new System.Windows.Forms.Padding(0);
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(334, 353);
            this.gridControl.TabIndex = 4;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.Validating += new System.ComponentModel.CancelEventHandler(this.gridControl_Validating);
            //
            // gridView
            //
            this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.gridView.GridControl = this.gridControl;
            this.gridView.GroupFormat = "[#image]{1} {2}";
            this.gridView.GroupPanelText = "Drag an event here to group filters by that event";
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
            this.gridView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView_InvalidRowException);
            this.gridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.valuesGridView_ValidateRow);
            this.gridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.valuesGridView_KeyDown);
            //
            // tlpLayout
            //
            this.tlpLayout.ColumnCount = 1;
            this.tlpLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.Controls.Add(this.gridControl, 0, 0);
            this.tlpLayout.Controls.Add(this.btnResetToDefault, 0, 1);
            this.tlpLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpLayout.Location = new System.Drawing.Point(8, 8);
            this.tlpLayout.Margin = new System.Windows.Forms.Padding(4);
            this.tlpLayout.Name = "tlpLayout";
            this.tlpLayout.RowCount = 2;
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpLayout.Size = new System.Drawing.Size(334, 384);
            this.tlpLayout.TabIndex = 12;
            //
            // btnResetToDefault
            //
            this.btnResetToDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnResetToDefault.Location = new System.Drawing.Point(217, 361);
            this.btnResetToDefault.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
            this.btnResetToDefault.Name = "btnResetToDefault";
            this.btnResetToDefault.Size = new System.Drawing.Size(117, 24);
            this.btnResetToDefault.TabIndex = 5;
            this.btnResetToDefault.Text = "Reset to default";
            this.btnResetToDefault.Click += new System.EventHandler(this.btnResetToDefault_Click);
            //
            // FiltersView
            //
            this.Controls.Add(this.tlpLayout);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "FiltersView";
            this.Padding = new System.Windows.Forms.Padding(8);
            this.Size = new System.Drawing.Size(350, 400);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            this.tlpLayout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Replaces the designer's button caption with the localized resource string; the
        /// constructor's width calculation depends on this running first.
        /// </summary>
        private void ApplyResources()
        {
            this.btnResetToDefault.Text = SqlTraceRes.FiltersView_btnResetToDefault_Text;
        }
    }
}
