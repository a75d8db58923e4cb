/*
 * A wizard step that lists trace events in a grid grouped by Keyword. The user ticks events, can
 * limit the list to ticked ones, can search by Name or SystemName, and sees the focused event's
 * description below the grid. A controller must be assigned through WizardPresenter before OnEnter
 * or OnReady run, because both read the events panel and the trace settings through it. OnEnter
 * fills or re-checks the panel's events, and OnReady binds that list to the grid. The criteria
 * field carries the checked-state filter into the text-search filter string.
 */
namespace Devart.SytaTor.SqlServer.Trace.Views
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using DevExpress.Data;
	using DevExpress.Data.Filtering;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Columns;
	using DevExpress.XtraGrid.Views.Base;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraBars;
	using Devart.SytaTor;
	using Devart.Shell;
	using Devart.Shell.Controls;
	using global::Enums;
	using global::Presentation;

	public class EventsView : ScalableControl, IWizardStep, IWaitContainer
	{
		/// <summary>
		/// Checked-state criterion set by SetFilterCriteria and cleared to null by
		/// RemoveCheckedFilter. While it is non-null, gridControl_FilterExpressionTyping ANDs it
		/// with any typed search.
		/// </summary>
		private BinaryOperator criteria;
		private WaitControl waitControl;
		/// <summary>
		/// Assigned only through the WizardPresenter setter. The wizard callbacks and edit handlers
		/// all reach the events panel and settings through it.
		/// </summary>
		private TraceWizardController model;

		private IContainer components;
		private GridControl gridControl;
		private GridView gridView;
		private GroupControl groupControl;
		private LabelControl labelDescription;
		private BarManager barManager;
		private Bar bar;
		private BarCheckItem barButtonItemExpandAll;
		private BarCheckItem barButtonItemCollapseAll;
		private SplitContainerControl splitContainer;
		private TableLayoutPanel tlpLayout;
		private StandaloneBarDockControl toolbar;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private FilterGridControl filterControl;
		private BarCheckItem barCheckItemShowAll;
		private BarAndDockingController barAndDockingController;
		private SimpleButton btnResetToDefault;

		public EventsView()
		{
			InitializeComponent();
			LocalizeComponent();
			InitImageList();

			this.waitControl = WaitControl.PlaceStandardWaitControl(this, CommonServicesSR.PleaseWait);
			// Width is taken after LocalizeComponent has set the resource text, so the button fits
			// the localized caption plus 8 pixels.
			this.btnResetToDefault.Width = this.btnResetToDefault.CalcBestSize().Width + 8;
		}

		public WaitControl WaitControl
		{
			get { return this.waitControl; }
		}


		/// <summary>
		/// Attaches this view to the events panel only when the panel has no view yet, so a view
		/// already attached is not replaced.
		/// </summary>
		TraceWizardController IWizardStep.WizardPresenter
		{
			set
			{
				model = value;
				var eventsPanel = model.GetEventsPanel();
				if(eventsPanel.GetAssociatedView() == null)
					eventsPanel.SetAssociatedView(this);
			}
		}

		/// <summary>
		/// Inverse of the "Show all" bar item: Show all checked means false. OnReady binds this
		/// property to the panel's property of the same name, and toggling the item runs
		/// barCheckItemShowAll_CheckedChanged, which sets or removes the filter.
		/// </summary>
		public bool ShowOnlyCheckedEvents
		{
			get { return !this.barCheckItemShowAll.Checked; }
			set { this.barCheckItemShowAll.Checked = !value; }
		}

		protected override void OnLoad(EventArgs e)
		{
			// Gives this control its own BindingContext before loading, so the bindings added in
			// OnReady get currency managers separate from the parent's.
			this.BindingContext = new BindingContext();
			base.OnLoad(e);
		}

		void IWizardStep.OnEnter()
		{
			Guard.ArgumentNotNull(model, "model");
			Guard.ArgumentNotNull(model.GetConnection(), "model.Connection");
			
			// With a template, the panel only checks its own events. Without one, the panel loads
			// the events.
			if (model.GetTraceSettings().UseTemplate) {
				model.GetEventsPanel().CheckOwnEvents();
			}
			else
				model.GetEventsPanel().LoadEvents();
		}

		void IWizardStep.OnLeave()
		{

		}

		void IWizardStep.OnReady()
		{
			// Returns early if called after the control has been disposed.
			if (IsDisposed)
				return;

			// The first call sets up columns, bindings and the check-editor handler once. Later
			// calls only rebind and regroup, because subscribing again would run
			// check_EditValueChanged twice per edit.
			if(this.gridControl.DataSource == null)
			{
				this.gridControl.DataSource = model.GetEventsPanel().Events;
				this.gridView.BeginSort();
				this.gridView.Columns["Keyword"].GroupIndex = 0;
				this.gridView.EndSort();

				this.gridView.Columns["Channel"].OptionsColumn.AllowEdit = false;
				this.gridView.Columns["Channel"].OptionsColumn.AllowFocus = false;
				this.gridView.Columns["Keyword"].OptionsColumn.AllowEdit = false;
				this.gridView.Columns["Keyword"].OptionsColumn.AllowFocus = false;
				this.gridView.Columns["Name"].OptionsColumn.AllowEdit = false;
				this.gridView.Columns["Name"].OptionsColumn.AllowFocus = true;
				this.gridView.Columns["SystemName"].OptionsColumn.AllowEdit = false;
				this.gridView.Columns["SystemName"].OptionsColumn.AllowFocus = false;
				this.gridView.Columns["Checked"].BestFit();

				DataBindings.Add("ShowOnlyCheckedEvents", model.GetEventsPanel(), "ShowOnlyCheckedEvents");
				// The reset button is enabled only while the trace settings use a template.
				this.btnResetToDefault.DataBindings.Add("Enabled", model.GetTraceSettings(), "UseTemplate");

				RepositoryItem check = this.gridView.Columns["Checked"].RealColumnEdit;
				check.EditValueChanged += check_EditValueChanged; 
				ApplyFiltering();
			}
			else
			{
				gridControl.BeginUpdate();
				// Clearing the source first makes the grid rebind even if Events returns the same
				// list object.
				gridControl.DataSource = null;
				gridControl.DataSource = model.GetEventsPanel().Events;
				gridControl.EndUpdate();
				this.gridView.BeginSort();
				this.gridView.Columns["Keyword"].GroupIndex = 0;
				this.gridView.EndSort();
				ApplyFiltering();
			}
			// An empty event list disables Show all, Expand All and Collapse All together.
			barCheckItemShowAll.Enabled = barButtonItemCollapseAll.Enabled = barButtonItemExpandAll.Enabled = (model.GetEventsPanel().Events.Count > 0);

			System.Threading.Thread.Sleep(500);
		}

		private void ApplyFiltering()
		{
			// In only-checked mode, the active filter is switched off and then back on by a single
			// tick 256 ms later. OnFilterTimerTick then expands the groups and disposes the timer.
			if (ShowOnlyCheckedEvents)
			{
				this.gridView.ActiveFilterEnabled = false;
				var timer = new Timer();
				timer.Tick += OnFilterTimerTick;
				timer.Interval = 256;
				timer.Start();
			}
		}

		private void InitImageList()
		{
			this.barManager.Images = ServiceManager.Images.ImageList;
			this.barButtonItemExpandAll.ImageIndex = ServiceManager.Images.GetImageIndex(82);
			this.barButtonItemCollapseAll.ImageIndex = ServiceManager.Images.GetImageIndex(83);
		}

		private void OnFilterTimerTick(object sender, EventArgs e)
		{
			this.gridView.ActiveFilterEnabled = true;
			if (ShowOnlyCheckedEvents)
			{
				GroupItems();
			}
			// Detaches, stops and disposes the timer so it fires only once.
			Timer t = (Timer) sender;
			t.Tick -= OnFilterTimerTick;
			t.Stop();
			t.Dispose();
		}

		private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// Negative handles, such as group rows, leave the current description unchanged.
			if (e.FocusedRowHandle < 0)
				return;
			var state = gridView.IsRowVisible(e.FocusedRowHandle);
			if (state == RowVisibleState.Visible) {
			        var mi = gridView.GetRow(e.FocusedRowHandle) as EventItem;
			        if (mi == null)
			        {
			        	labelDescription.Text = String.Empty;
			        	return;
			        }
			        labelDescription.Text = mi.GetDescription();
			} else {
			        labelDescription.Text = string.Empty;
			}
		}

		private void barButtonItemExpandAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			GroupItems();
		}

		private void barButtonItemCollapseAll_ItemClick(object sender, ItemClickEventArgs e)
		{
			UnGroupItems();
		}

		private void SetFilterCriteria(bool checkFilter)
		{
			// Stores the Checked == checkFilter criterion for the text search, applies it to the
			// Checked column, and expands all groups.
			criteria = new BinaryOperator("Checked", checkFilter, BinaryOperatorType.Equal);
			this.gridView.Columns["Checked"].FilterInfo = new ColumnFilterInfo(criteria);
			GroupItems();
		}

		private void GroupItems()
		{
			this.gridView.ExpandAllGroups();
			CheckCollapseExpandButtons(true);
		}

		private void UnGroupItems()
		{
			this.gridView.CollapseAllGroups();
			CheckCollapseExpandButtons(false);
		}

		private void CheckCollapseExpandButtons(bool expand)
		{
			barButtonItemExpandAll.Checked = expand;
			barButtonItemCollapseAll.Checked = !expand;
		}

		private void RemoveCheckedFilter()
		{
			this.gridView.Columns["Checked"].FilterInfo = ColumnFilterInfo.Empty;
			criteria = null;
		}

		/// <summary>
		/// Builds the filter string. Empty search text gives the checked criterion, or null when
		/// there is none. Otherwise, for example, "lock" gives SystemName LIKE '%lock%' OR Name
		/// LIKE '%lock%', ANDed with the criterion when it is set.
		/// </summary>
		private string gridControl_FilterExpressionTyping()
		{
			string searchValue = filterControl.FilterString;
			if (string.IsNullOrEmpty(searchValue))
			{
				return ReferenceEquals(criteria, null) ? null : criteria.ToString(); 
			}
			string value = string.Format("%{0}%", searchValue);
			var searchColumns = CriteriaOperator.Or(new BinaryOperator(new OperandProperty("SystemName"), new OperandValue(value), BinaryOperatorType.Like), 
				                  new BinaryOperator(new OperandProperty("Name"), new OperandValue(value), BinaryOperatorType.Like));
			if (!ReferenceEquals(criteria, null))
			{
				return CriteriaOperator.And(searchColumns, criteria).ToString();
			}
			return searchColumns.ToString();
		}

		private void barCheckItemShowAll_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			//After checked/unchecked Event need to save changes. 
			//Because grid's view has filtering and that's why we can not perfome works with value of textboxes
			if (this.gridView.IsEditing)
			{
				var eventInfo = (EventItem)this.gridView.GetRow(this.gridView.FocusedRowHandle);
				eventInfo.Checked = (bool)this.gridView.EditingValue;
			}
			// Show all checked removes the filter. Unchecked keeps only rows where Checked is
			// true.
			if (barCheckItemShowAll.Checked)
			{
				RemoveCheckedFilter();
			}
			else
			{
				SetFilterCriteria(true);
			}
		}

		private void check_EditValueChanged(object sender, EventArgs e)
		{
			// Only data rows are handled. The tick is written to the focused EventItem, then the
			// panel recomputes group checking. When no event is left checked, the panel's
			// only-checked mode is turned off.
			if (this.gridView.IsDataRow(this.gridView.FocusedRowHandle))
			{
				var eventInfo = (EventItem)this.gridView.GetRow(this.gridView.FocusedRowHandle);
				if (eventInfo != null)
				{
					var check = (CheckEdit)sender;
					eventInfo.Checked = check.Checked;
				}
				model.GetEventsPanel().PerformEventGroupChecking();
				if (!model.GetEventsPanel().HasCheckedEvents())
				{
					model.GetEventsPanel().ShowOnlyCheckedEvents = false;
				}
			}
			// Closes the editor after the value has been written to the item.
			if(this.gridView.IsEditing)
			{
				this.gridView.CloseEditor();
			}
		}

		private void OnGroupRowExpanded(object sender, RowEventArgs e)
		{
			// Expanding any one group means the groups are no longer all collapsed, so Collapse
			// All is unchecked. Collapsing a group unchecks Expand All in the same way.
			barButtonItemCollapseAll.Checked = false;
		}

		private void OnGroupRowCollapsed(object sender, RowEventArgs e)
		{
			barButtonItemExpandAll.Checked = false;
		}

		private void btnResetToDefault_Click(object sender, EventArgs e)
		{
			// The filter is off during the reset and back on afterwards. BeginUpdate and EndUpdate
			// batch the grid refresh.
			gridControl.BeginUpdate();
			this.gridView.ActiveFilterEnabled = false;
			model.GetEventsPanel().ResetToDefaultSettings();
			this.gridView.ActiveFilterEnabled = true;
			gridControl.EndUpdate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: the toolbar and search box share row 0. The split container spans both columns
		/// in row 1, with the grid above a fixed description panel. The reset button sits in row 2,
		/// column 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.barAndDockingController = new BarAndDockingController(this.components);
			this.toolbar = new StandaloneBarDockControl();
			this.groupControl = new GroupControl();
			this.labelDescription = new LabelControl();
			this.gridControl = new GridControl();
			this.gridView = new GridView();
			this.barManager = new BarManager(this.components);
			this.bar = new Bar();
			this.barCheckItemShowAll = new BarCheckItem();
			this.barButtonItemExpandAll = new BarCheckItem();
			this.barButtonItemCollapseAll = new BarCheckItem();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			this.splitContainer = new SplitContainerControl();
			this.tlpLayout = new TableLayoutPanel();
			this.filterControl = new FilterGridControl();
			this.btnResetToDefault = new SimpleButton();
			((ISupportInitialize)(this.barAndDockingController)).BeginInit();
			((ISupportInitialize)(this.groupControl)).BeginInit();
			this.groupControl.SuspendLayout();
			((ISupportInitialize)(this.gridControl)).BeginInit();
			((ISupportInitialize)(this.gridView)).BeginInit();
			((ISupportInitialize)(this.barManager)).BeginInit();
			((ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.SuspendLayout();
			this.tlpLayout.SuspendLayout();
			this.SuspendLayout();
			// 
			// barAndDockingController
			// 
			this.barAndDockingController.PropertiesBar.DefaultGlyphSize = new Size(16, 16);
			this.barAndDockingController.PropertiesBar.DefaultLargeGlyphSize = new Size(32, 32);
			this.barAndDockingController.PropertiesBar.ScaleIcons = false;
			// 
			// toolbar
			// 
			this.toolbar.AutoSize = true;
			this.toolbar.CausesValidation = false;
			this.toolbar.Location = new Point(0, 0);
			this.toolbar.Margin = new Padding(0);
			this.toolbar.Name = "toolbar";
			this.toolbar.Size = new Size(150, 26);
			// 
			// groupControl
			// 
			this.groupControl.Controls.Add(this.labelDescription);
			this.groupControl.Dock = DockStyle.Fill;
			this.groupControl.Location = new Point(0, 0);
			this.groupControl.Margin = new Padding(0);
			this.groupControl.Name = "groupControl";
			this.groupControl.Size = new Size(484, 80);
			this.groupControl.TabIndex = 6;
			this.groupControl.Text = "Description";
			// 
			// labelDescription
			// 
			this.labelDescription.AutoEllipsis = true;
			this.labelDescription.AutoSizeMode = LabelAutoSizeMode.Vertical;
			this.labelDescription.Dock = DockStyle.Fill;
			this.labelDescription.Location = new Point(2, 21);
			this.labelDescription.Margin = new Padding(0);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Padding = new Padding(4);
			this.labelDescription.ShowToolTips = false;
			this.labelDescription.Size = new Size(480, 8);
			this.labelDescription.TabIndex = 0;
			// 
			// gridControl
			// 
			this.gridControl.Dock = DockStyle.Fill;
			this.gridControl.Location = new Point(0, 0);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Margin = new Padding(0);
			this.gridControl.Name = "gridControl";
			this.gridControl.Size = new Size(484, 241);
			this.gridControl.TabIndex = 5;
			this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
			// 
			// gridView
			// 
			this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
			this.gridView.GridControl = this.gridControl;
			this.gridView.GroupFormat = "[#image]{1} {2}";
			this.gridView.GroupSummary.AddRange(new GridSummaryItem[] {
				new GridGroupSummaryItem(SummaryItemType.Count, "Name", null, "({0})")});
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.OptionsBehavior.FocusLeaveOnTab = true;
			this.gridView.OptionsFind.AllowFindPanel = false;
			this.gridView.OptionsFind.FindFilterColumns = "Name";
			this.gridView.OptionsNavigation.UseTabKey = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.UseIndicatorForSelection = false;
			this.gridView.OptionsView.RowAutoHeight = true;
			this.gridView.OptionsView.ShowColumnHeaders = false;
			this.gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			this.gridView.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
			this.gridView.GroupRowExpanded += new RowEventHandler(this.OnGroupRowExpanded);
			this.gridView.GroupRowCollapsed += new RowEventHandler(this.OnGroupRowCollapsed);
			this.gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
			// 
			// barManager
			// 
			this.barManager.AllowCustomization = false;
			this.barManager.Bars.AddRange(new Bar[] { this.bar });
			this.barManager.Controller = this.barAndDockingController;
			this.barManager.DockControls.Add(this.toolbar);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.barManager.Items.AddRange(new BarItem[] {
				this.barButtonItemExpandAll,
				this.barButtonItemCollapseAll,
				this.barCheckItemShowAll});
			this.barManager.MaxItemId = 12;
			// 
			// bar
			// 
			this.bar.BarName = "Tools";
			this.bar.DockCol = 0;
			this.bar.DockRow = 0;
			this.bar.DockStyle = BarDockStyle.Standalone;
			this.bar.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.barCheckItemShowAll),
				new LinkPersistInfo(this.barButtonItemExpandAll),
				new LinkPersistInfo(this.barButtonItemCollapseAll)});
			this.bar.OptionsBar.DrawBorder = false;
			this.bar.OptionsBar.DrawDragBorder = false;
			this.bar.OptionsBar.UseWholeRow = true;
			this.bar.StandaloneBarDockControl = this.toolbar;
			this.bar.Text = "Tools";
			// 
			// barCheckItemShowAll
			// 
			this.barCheckItemShowAll.Caption = "Show all";
			this.barCheckItemShowAll.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.AfterText;
			this.barCheckItemShowAll.Checked = true;
			this.barCheckItemShowAll.Enabled = false;
			this.barCheckItemShowAll.Id = 11;
			this.barCheckItemShowAll.Name = "barCheckItemShowAll";
			this.barCheckItemShowAll.CheckedChanged += new ItemClickEventHandler(this.barCheckItemShowAll_CheckedChanged);
			// 
			// barButtonItemExpandAll
			// 
			this.barButtonItemExpandAll.Enabled = false;
			this.barButtonItemExpandAll.Hint = "Expand All";
			this.barButtonItemExpandAll.Id = 4;
			this.barButtonItemExpandAll.Name = "barButtonItemExpandAll";
			this.barButtonItemExpandAll.PaintStyle = BarItemPaintStyle.CaptionInMenu;
			this.barButtonItemExpandAll.ItemClick += new ItemClickEventHandler(this.barButtonItemExpandAll_ItemClick);
			// 
			// barButtonItemCollapseAll
			// 
			this.barButtonItemCollapseAll.Enabled = false;
			this.barButtonItemCollapseAll.Hint = "Collapse All";
			this.barButtonItemCollapseAll.Id = 7;
			this.barButtonItemCollapseAll.Name = "barButtonItemCollapseAll";
			this.barButtonItemCollapseAll.PaintStyle = BarItemPaintStyle.CaptionInMenu;
			this.barButtonItemCollapseAll.ItemClick += new ItemClickEventHandler(this.barButtonItemCollapseAll_ItemClick);
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Dock = DockStyle.Bottom;
			this.barDockControlBottom.Location = new Point(8, 392);
			this.barDockControlBottom.Size = new Size(484, 0);
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Dock = DockStyle.Left;
			this.barDockControlLeft.Location = new Point(8, 8);
			this.barDockControlLeft.Size = new Size(0, 384);
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Dock = DockStyle.Right;
			this.barDockControlRight.Location = new Point(492, 8);
			this.barDockControlRight.Size = new Size(0, 384);
			// 
			// splitContainer
			// 
			this.tlpLayout.SetColumnSpan(this.splitContainer, 2);
			this.splitContainer.Dock = DockStyle.Fill;
			this.splitContainer.FixedPanel = SplitFixedPanel.Panel2;
			this.splitContainer.Horizontal = false;
			this.splitContainer.Location = new Point(0, 26);
			this.splitContainer.Margin = new Padding(0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Panel1.Controls.Add(this.gridControl);
			this.splitContainer.Panel1.MinSize = 50;
			this.splitContainer.Panel2.Controls.Add(this.groupControl);
			this.splitContainer.Panel2.MinSize = 50;
			this.splitContainer.Size = new Size(484, 326);
			this.splitContainer.SplitterPosition = 80;
			this.splitContainer.TabIndex = 6;
			// 
			// tlpLayout
			// 
			this.tlpLayout.ColumnCount = 2;
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150F));
			this.tlpLayout.ColumnStyles.Add(new ColumnStyle());
			this.tlpLayout.Controls.Add(this.toolbar, 0, 0);
			this.tlpLayout.Controls.Add(this.splitContainer, 0, 1);
			this.tlpLayout.Controls.Add(this.filterControl, 1, 0);
			this.tlpLayout.Controls.Add(this.btnResetToDefault, 1, 2);
			this.tlpLayout.Dock = DockStyle.Fill;
			this.tlpLayout.Location = new Point(8, 8);
			this.tlpLayout.Margin = new Padding(0);
			this.tlpLayout.Name = "tlpLayout";
			this.tlpLayout.RowCount = 3;
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tlpLayout.RowStyles.Add(new RowStyle());
			this.tlpLayout.Size = new Size(484, 384);
			this.tlpLayout.TabIndex = 11;
			// 
			// filterControl
			// 
			this.filterControl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.filterControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.filterControl.CellImageSize = new Size(0, 0);
			this.filterControl.DrawEntrances = true;
			this.filterControl.Font = new Font("Tahoma", 8.25F);
			this.filterControl.Location = new Point(254, 2);
			this.filterControl.Margin = new Padding(0, 2, 0, 4);
			this.filterControl.Name = "filterControl";
			this.filterControl.NavigateToFirstItemAfterFiltering = false;
			this.filterControl.ScaleControls = false;
			this.filterControl.ShowCount = true;
			this.filterControl.Size = new Size(230, 20);
			this.filterControl.TabIndex = 7;
			this.filterControl.UseCustomActiveControlTracking = false;
			this.filterControl.View = this.gridView;
			this.filterControl.CustomFilterString += new FilterEventHandler(this.gridControl_FilterExpressionTyping);
			// 
			// btnResetToDefault
			// 
			this.btnResetToDefault.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnResetToDefault.Location = new Point(374, 360);
			this.btnResetToDefault.Margin = new Padding(0, 8, 0, 0);
			this.btnResetToDefault.Name = "btnResetToDefault";
			this.btnResetToDefault.Size = new Size(110, 24);
			this.btnResetToDefault.TabIndex = 15;
			this.btnResetToDefault.Text = "Reset to default";
			this.btnResetToDefault.Click += new EventHandler(this.btnResetToDefault_Click);
			// 
			// EventsView
			// 
			this.Controls.Add(this.tlpLayout);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Margin = new Padding(0);
			this.Name = "EventsView";
			this.Padding = new Padding(8);
			this.Size = new Size(500, 400);
			((ISupportInitialize)(this.barAndDockingController)).EndInit();
			((ISupportInitialize)(this.groupControl)).EndInit();
			this.groupControl.ResumeLayout(false);
			((ISupportInitialize)(this.gridControl)).EndInit();
			((ISupportInitialize)(this.gridView)).EndInit();
			((ISupportInitialize)(this.barManager)).EndInit();
			((ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.tlpLayout.ResumeLayout(false);
			this.tlpLayout.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Runs after InitializeComponent, so these resource strings replace the designer captions.
		/// </summary>
		private void LocalizeComponent()
		{
			this.groupControl.Text = SqlTraceRes.EventsView_groupControl_Text;
			this.barCheckItemShowAll.Caption = SqlTraceRes.EventsView_barCheckItemShowAll_Caption;
			this.barButtonItemExpandAll.Hint = SqlTraceRes.EventsView_barButtonItemExpandAll_Hint;
			this.barButtonItemCollapseAll.Hint = SqlTraceRes.EventsView_barButtonItemCollapseAll_Hint;
			this.bar.Text = SqlTraceRes.EventsView_bar_Text;
			this.btnResetToDefault.Text = SqlTraceRes.EventsView_btnResetToDefault_Text;
		}

		/// <summary>
		/// Maps the IWaitContainer member onto the control's own Enabled property.
		/// </summary>
		bool IWaitContainer.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}
	}
}
