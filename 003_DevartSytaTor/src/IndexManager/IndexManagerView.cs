/*
 * Hosts the index fragmentation screen. It has a header with search, reanalyze, options and
 * connection and database pickers, plus a tab control whose pages show two result grids, a wait
 * panel or a prompt to choose a connection. User actions go to IndexManagerPresenter, which fills
 * the grids through SetDataTables and SetColumnNames, reports progress through
 * OnIndexItemCompleted and hands control back through OnRefreshed and OnFixFinished. SetState
 * decides which page is shown and which controls are enabled, and it records the result in
 * currentState. The click, timer and combo handlers read currentState to choose what to do, and
 * tab pages can only change from inside SetState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraTab;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;

namespace Devart.SytaTor.IndexManager
{
  internal class IndexManagerView : ScalableControl, ICommandTarget
  {
    /// <summary>
    /// The state set by the last SetState call. It is assigned only at the end of SetState, so code
    /// inside SetState still sees the previous state here.
    /// </summary>
    private ViewState currentState;
    private IndexManagerPresenter presenter;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TableLayoutPanel tlpAction;
    private System.Windows.Forms.Panel pnActionColor;
    private Devart.Shell.Controls.TransparentButton btExpandCollapseAction;
    private DevExpress.XtraEditors.CheckEdit chkIncludeAllAction;
    private DevExpress.XtraEditors.SimpleButton btFix;
    private DevExpress.XtraEditors.DropDownButton btScriptChanges;
    private DevExpress.XtraEditors.SimpleButton btExportToCsv;
    private Devart.Shell.Controls.CustomGridControl gcAction;
    private Devart.Shell.Controls.CheckColumnGridView gvAction;
    private System.Windows.Forms.TableLayoutPanel tlpNoAction;
    private System.Windows.Forms.Panel pnNoActionColor;
    private Devart.Shell.Controls.TransparentButton btExpandCollapseNoAction;
    private DevExpress.XtraEditors.LabelControl lbNoActionRequired;
    private DevExpress.XtraGrid.GridControl gcNoAction;
    private DevExpress.XtraGrid.Views.Grid.GridView gvNoAction;
    private Devart.Shell.Controls.FilterControl fcSearch;
    private System.Windows.Forms.TableLayoutPanel tlpHeader;
    private DevExpress.XtraEditors.SimpleButton btRefresh;
    private DevExpress.XtraEditors.SimpleButton btOptions;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riActionType;
    private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox riResult;
    private DevExpress.XtraBars.BarManager bmScriptChanges;
    private DevExpress.XtraBars.PopupMenu cpScriptChanges;
    private DevExpress.XtraBars.BarButtonItem pbtScriptToQuery;
    private DevExpress.XtraBars.BarButtonItem pbtScriptToClipboard;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    /// <summary>
    /// Started when the view enters Refresh and stopped by every SetState call. A tick therefore
    /// only arrives while Refresh is still current, and that tick promotes the view to RefreshLong.
    /// </summary>
    private System.Windows.Forms.Timer timer;
    private Devart.Shell.Controls.WaitControl wcGrids;
    private DevExpress.XtraEditors.SimpleButton btCancelRefresh;
    private DevExpress.Utils.ToolTipController gridToolTipController;
    private Devart.SytaTor.Controls.ConnectionComboBox cbConnection;
    private Devart.SytaTor.Controls.DatabaseComboBox cbDatabase;
    private DevExpress.XtraTab.XtraTabControl tcMain;
    private DevExpress.XtraTab.XtraTabPage tpGrids;
    private DevExpress.XtraTab.XtraTabPage tpWait;
    private System.Windows.Forms.TableLayoutPanel tlpWait;
    private System.Windows.Forms.TableLayoutPanel tlpGrids;
    private DevExpress.XtraEditors.LabelControl lbNoFragmentedIndexesFound;
    private Devart.Shell.Controls.RepositoryItemImageTextEdit riParentName;
    private DevExpress.Utils.ToolTipController comboboxToolTipController;
    private DevExpress.XtraTab.XtraTabPage tpNoConnection;
    private DevExpress.XtraEditors.LabelControl lbSelectConnectionAndDatabase;

    /// <summary>
    /// Pairs each result grid with its expand/collapse button. The keys also form the set of grids
    /// that Expand lays out and UpdateColumnsWidth resizes when no grid is given.
    /// </summary>
    private Dictionary<GridControl, TransparentButton> gridsExpandButtons = new Dictionary<GridControl,TransparentButton>();

    /// <summary>
    /// Controls must exist before images, styles and the presenter are set up. The view ends in
    /// Pending with both combos empty, so SetState selects the "select a connection" page until
    /// Initialize or the user picks a connection.
    /// </summary>
    public IndexManagerView()
    {
      InitializeComponent();
      InitializeStrings();

      InitializeScriptChangesButton();
      InitializeImages();
      ApplyVisualStyle();

      cbDatabase.Properties.NullValuePrompt = SqlIndexManagerSR.IndexManagerView_cbDatabase_Properties_NullValuePrompt;
      cbDatabase.Properties.NullValuePromptShowForEmptyValue = true;
      // Adds a Close button to the database combo only when it has no buttons yet, so the combo is
      // not left without one.
      if (cbDatabase.Properties.Buttons.Count == 0)
      {
        cbDatabase.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Close));
      }

      if (cbConnection.Properties.Buttons.Count == 0)
      {
        cbConnection.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Close));
      }

      // The presenter gets this view and calls back into it, so it is created only after every
      // control it may touch exists.
      presenter = new IndexManagerPresenter(this);

      this.gridsExpandButtons.Add(gcAction, this.btExpandCollapseAction);
      this.gridsExpandButtons.Add(this.gcNoAction, this.btExpandCollapseNoAction);

      wcGrids.Text = CommonServicesSR.PleaseWait;
      btCancelRefresh.Text = GlossaryRes.CancelButtonText;
      this.tcMain.ShowTabHeader = DefaultBoolean.False;
      this.chkIncludeAllAction.Properties.AutoWidth = false;
      // Four placeholder characters are appended before measuring, so the minimum width leaves
      // room for the counts that later replace the format placeholders. The second
      // InitializeStrings call below sets the caption back to the resource string.
      this.chkIncludeAllAction.Text += "0000";
      this.chkIncludeAllAction.MinimumSize = new Size(this.chkIncludeAllAction.CalcBestSize().Width,
                                                      this.chkIncludeAllAction.Height);

      InitializeStrings();
            
      SetState(ViewState.Pending);
      Expand(gcAction, true);
    }

    public IndexManagerPresenter Presenter
    {
      get { return presenter; }
    }

    public IErrorProvider ErrorProvider { get; set; }

    private bool IsInChangeState { get; set; }

    public event Action<object, IIndexManagerLink> LinkChanged;

    public void SetOptions(IndexManagerOptions options)
    {
      this.presenter.SetOptions(options);
    }

    /// <summary>
    /// Population runs in the Loading state so the connection handler returns at once and the
    /// database handler ignores the change. The finally block returns the view to Pending even if
    /// population throws. Only after that are the link and the first analysis started.
    /// </summary>
    public void Initialize(IIocContainer container, IIndexManagerLink link)
    {
      SetState(ViewState.Loading);
      try
      {
        cbConnection.InitializeConnections();
        cbConnection.EditValue = link.Connection.DataConnection;

        cbDatabase.ConnectionSupport = link.Connection;
        cbDatabase.Text = link.DatabaseName;
      }
      finally
      {
        SetState(ViewState.Pending);
      }
      
      SetupLink(link, container);
      SetState(ViewState.Refresh);
    }

    /// <summary>
    /// Called by the presenter when an analysis ends. Going back to Pending recomputes the counts,
    /// lays out the grids and re-applies the search filter.
    /// </summary>
    public void OnRefreshed()
    {
      SetState(ViewState.Pending);
    }

    public void OnFixFinished()
    {
      SetState(ViewState.Pending);
    }

    /// <summary>
    /// Unchecks a finished row so it leaves the selection. The presenter's data-row index is mapped
    /// to the view's row handle, because sorting and filtering can make the two differ.
    /// </summary>
    public void OnIndexItemCompleted(int dataRowIndex)
    {
      gvAction.SetCellCheckState(gvAction.Columns["Checked"], gvAction.GetRowHandle(dataRowIndex), CheckState.Unchecked);
    }



    /// <summary>
    /// The data sources are bound first, because the column lookups below only find columns once
    /// they exist for the bound tables. IndexItemInstance, Exception and ParentType stay in the
    /// data but are hidden. The tooltip handler reads Exception and the icon handler reads
    /// ParentType.
    /// </summary>
    internal void SetDataTables(DataTable actionRequired, DataTable noActionRequired)
    {
      gcAction.DataSource = actionRequired;
      gcNoAction.DataSource = noActionRequired;

      GridColumn checkCloumn = gvAction.Columns["Checked"];
      this.gvAction.AddCheckColumn(checkCloumn);
      RepositoryItemCheckEdit riCheck = new RepositoryItemCheckEdit();
      // Posting the editor on every change commits the check at once, so CellValueChanged fires
      // and the "Action required" counts update without waiting for the cell to lose focus.
      riCheck.EditValueChanged += (sender, e) => { gvAction.PostEditor(); };
      checkCloumn.ColumnEdit = riCheck;
      checkCloumn.MaxWidth = checkCloumn.MinWidth = 20;

      gvAction.Columns["IndexItemInstance"].VisibleIndex = gvAction.Columns["Exception"].VisibleIndex = gvAction.Columns["ParentType"].VisibleIndex =
      gvNoAction.Columns["ParentType"].VisibleIndex = gvNoAction.Columns["IndexItemInstance"].VisibleIndex = -1;

      gvAction.Columns["ActionType"].ColumnEdit = gvNoAction.Columns["ActionType"].ColumnEdit = riActionType;

      gvAction.Columns["ParentName"].ColumnEdit = gvNoAction.Columns["ParentName"].ColumnEdit = riParentName;

      gvAction.Columns["Result"].ColumnEdit = riResult;
      gvAction.Columns["Result"].OptionsFilter.AllowFilter = false;

      gvAction.Columns["Checked"].ToolTip = SqlIndexManagerSR.IncludeIndexesToFix;
    }
    
    /// <summary>
    /// Only visible columns are renamed and sized, so hidden data columns keep their field names.
    /// Each column is first shrunk to 10 pixels and then given its best width as a minimum, so it
    /// cannot be made narrower than its content. The check column keeps its fixed 20 pixels.
    /// </summary>
    internal void SetColumnNames(Dictionary<string, string> columnNamesMap)
    {
      var columns = new List<GridColumn>();
      columns.AddRange(gvAction.VisibleColumns.Cast<GridColumn>());
      columns.AddRange(gvNoAction.VisibleColumns.Cast<GridColumn>());
      foreach (var column in columns)
      {        
        if (columnNamesMap.ContainsKey(column.FieldName))
        {
          column.Caption = columnNamesMap[column.FieldName];
        }
        if (column.FieldName != "Checked")
        {
          column.Width = 10;
          column.MinWidth = column.GetBestWidth();
        }
      }
    }

    /// <summary>
    /// The argument is passed straight to SelectRow, so it is treated as a row handle. The previous
    /// selection is cleared, leaving exactly one row selected.
    /// </summary>
    internal void SelectActionRow(int i)
    {
      gvAction.ClearSelection();
      gvAction.SelectRow(i);      
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged(e);
      ApplyVisualStyle();
    }

    #region private method

    /// <summary>
    /// Does nothing when no image service is registered. Result cells show only an icon, because
    /// each combo item has empty text and maps one OperationStatus value to an image index.
    /// Action-type icons are stored in a local image list keyed by the enum name, and the combo
    /// items look them up by that key.
    /// </summary>
    private void InitializeImages()
    {
      if (ServiceManager.Images == null)
      {
        return;
      }
      //toolbar buttons images
      btOptions.ImageLocation = ImageLocation.MiddleCenter;
      btOptions.Image = ServiceManager.Images.GetImage(4602);
      btOptions.Width = btOptions.CalcBestSize().Width;

      btRefresh.ImageLocation = ImageLocation.MiddleCenter;
      btRefresh.Image = ServiceManager.Images.GetImage(4601);
      btRefresh.Width = btRefresh.CalcBestSize().Width;

      btFix.Image = ServiceManager.Images.GetImage(4600);
      btFix.ImageLocation = ImageLocation.MiddleCenter;

      btExportToCsv.Image = ServiceManager.Images.GetImage(4603);
      btExportToCsv.ImageLocation = ImageLocation.MiddleCenter;

      this.riResult.SmallImages = ServiceManager.Images.ImageList;

      this.riResult.Items.Add(new ImageComboBoxItem(String.Empty, OperationStatus.None,
                              ServiceManager.Images.GetImageIndex(-1)));
      this.riResult.Items.Add(new ImageComboBoxItem(String.Empty, OperationStatus.Success,
                              ServiceManager.Images.GetImageIndex(3401)));
      this.riResult.Items.Add(new ImageComboBoxItem(String.Empty, OperationStatus.IndexUnchanged,
                              ServiceManager.Images.GetImageIndex(3402)));
      this.riResult.Items.Add(new ImageComboBoxItem(String.Empty, OperationStatus.InProgress,
                              ServiceManager.Images.GetImageIndex(3400)));
      this.riResult.Items.Add(new ImageComboBoxItem(String.Empty, OperationStatus.Error,
                              ServiceManager.Images.GetImageIndex(3403)));

      ImageList actionTypeImageList = new ImageList();
      actionTypeImageList.Images.Add(IndexActionType.Rebuild.ToString(),
                                     ServiceManager.Images.GetImage(1222));
      actionTypeImageList.Images.Add(IndexActionType.Reorganize.ToString(),
                                     ServiceManager.Images.GetImage(3367));
      
      this.riActionType.SmallImages = actionTypeImageList;

      // None maps to image index -1, so cells with no action show no icon.
      this.riActionType.Items.Add(new ImageComboBoxItem(IndexActionType.None, -1));
      this.riActionType.Items.Add(new ImageComboBoxItem(IndexActionType.Rebuild, actionTypeImageList.Images.IndexOfKey(IndexActionType.Rebuild.ToString())));
      this.riActionType.Items.Add(new ImageComboBoxItem(IndexActionType.Reorganize, actionTypeImageList.Images.IndexOfKey(IndexActionType.Reorganize.ToString())));

      this.riParentName.ImageList = ServiceManager.Images.ImageList;
    }

    /// <summary>
    /// The drop-down's bar manager and the main button share the global image list, so the image
    /// indexes set here refer to the same list.
    /// </summary>
    private void InitializeScriptChangesButton()
    {    
      this.bmScriptChanges.Images = ServiceManager.Images.ImageList;
      this.btScriptChanges.Text = CommonServicesSR.ScriptChangesCmdText;
      this.btScriptChanges.ImageList = ServiceManager.Images.ImageList;
      this.btScriptChanges.ImageIndex = ServiceManager.Images.GetImageIndex(1348);

      this.pbtScriptToClipboard.Caption = CommonServicesSR.ScriptChangesToClipboardCmdText;
      this.pbtScriptToClipboard.Hint = CommonServicesSR.ScriptChangesToClipboardCmdTooltip;
      this.pbtScriptToClipboard.ImageIndex = ServiceManager.Images.GetImageIndex(1349);
      this.pbtScriptToQuery.Caption = CommonServicesSR.ScriptChangesToQueryCmdText;
      this.pbtScriptToQuery.Hint = CommonServicesSR.ScriptChangesToQueryCmdTooltip;
      this.pbtScriptToQuery.ImageIndex = ServiceManager.Images.GetImageIndex(1350);
    }

    /// <summary>
    /// Button widths are fitted to their text before the style check, so they are recalculated on
    /// every back-color change even when no visual-style service exists. The section background
    /// falls back to the grid column color unless one of the listed styles picks another skin
    /// color.
    /// </summary>
    private void ApplyVisualStyle()
    {
      btFix.Width = btFix.CalcBestSize().Width;
      btScriptChanges.Width = btScriptChanges.CalcBestSize().Width;
      btExportToCsv.Width = btExportToCsv.CalcBestSize().Width;
      btOptions.Width = btOptions.CalcBestSize().Width;

      var vs = Devart.Shell.ServiceManager.VisualStyle;
      if (vs == null)
      {
        return;
      }

      Color sectionColor = vs.GetColor(SkinColors.GridColumnBackColor);
      if (vs.Style == VisualStyle.VisualStudio2012Dark)
      {
        sectionColor = vs.GetColor(SkinColors.WindowBackColor);
      }
      else if (vs.Style == VisualStyle.VisualStudio2012Light || vs.Style == VisualStyle.VisualStudio2010)
      {
        sectionColor = vs.GetColor(SkinColors.DisabledDataColor);
      }
      else if (vs.Style == VisualStyle.VisualStudio2013)
      {
        sectionColor = vs.GetColor(SkinColors.GroupSeparator0BackColor);
      }

      tlpAction.BackColor = tlpNoAction.BackColor = tpGrids.BackColor = sectionColor;
      tlpAction.ForeColor = tlpNoAction.ForeColor = tpGrids.ForeColor = vs.GetColor(SkinColors.HyperlinkTextColor);
    }

    private void UpdateColumnsWidth(GridControl grid)
    {
      this.UpdateColumnsWidth(new GridControl[] {grid});
    }

    /// <summary>
    /// Fits the visible grids, all of them when none are given, to their content, then gives any
    /// leftover panel width to the IndexName column. For example, with a 800-pixel panel and 650
    /// pixels of best-fit columns, IndexName grows by 150 so the grid has no empty band on the
    /// right.
    /// </summary>
    private void UpdateColumnsWidth(IEnumerable<GridControl> grids = null)
    {
      foreach (var grid in grids ?? this.gridsExpandButtons.Keys)
      {
        if (grid.Visible)
        {
          GridView gridView = grid.MainView as GridView;
          if (gridView != null)
          {
            gridView.BestFitColumns();
            var columnTotalWidth = gridView.ViewInfo.ViewRects.ColumnTotalWidth;
            var columnPanelWidth = gridView.ViewInfo.ViewRects.ColumnPanelWidth;
            if (columnTotalWidth < columnPanelWidth)
            {
              gridView.Columns["IndexName"].Width += columnPanelWidth - columnTotalWidth;
            }
          }
        }
      }
    }

    /// <summary>
    /// The DataTable for action-required rows must already be set. Grayed is allowed only while the
    /// state is set here, so a user click never cycles through the indeterminate state. For
    /// example, 0 checked gives Unchecked (also when there are no rows), 5 of 5 gives Checked, and
    /// 3 of 5 gives Indeterminate.
    /// </summary>
    private void UpdateItemsSelection()//actionRequired DataTable should be set
    {
      this.chkIncludeAllAction.Properties.AllowGrayed = true;
      this.chkIncludeAllAction.BeginInit();
      try
      {
        if (presenter.CheckedItemsCount == 0)
        {
          this.chkIncludeAllAction.CheckState = CheckState.Unchecked;
        }
        else
        {
          this.chkIncludeAllAction.CheckState =
            (presenter.CheckedItemsCount == presenter.ActionItemsCount) ? CheckState.Checked : CheckState.Indeterminate;
        }
      }
      finally
      {
        this.chkIncludeAllAction.EndInit();
        this.chkIncludeAllAction.Properties.AllowGrayed = false;
      }
      
      this.UpdateButtonsAndText();
    }

    /// <summary>
    /// Refreshes the counts in both section captions and the button states. Fix stays enabled while
    /// the presenter is busy because it doubles as Stop during a fix. Script and export are
    /// additionally blocked while busy.
    /// </summary>
    private void UpdateButtonsAndText()
    {
      this.chkIncludeAllAction.Text = String.Format(Devart.SytaTor.SqlServer.SqlIndexManagerRes.IndexManagerView_chkIncludeAllAction_Properties_Caption, 
        presenter.CheckedItemsCount, presenter.ActionItemsCount);
      this.lbNoActionRequired.Text = String.Format(Devart.SytaTor.SqlServer.SqlIndexManagerRes.IndexManagerView_lbNoActionRequired_Text,
        presenter.NoActionItemsCount, presenter.NoActionItemsCount);

      this.btFix.Enabled = (presenter.CheckedItemsCount > 0);
      this.btScriptChanges.Enabled = !presenter.IsBusy && (presenter.CheckedItemsCount > 0);
      this.btExportToCsv.Enabled = !this.presenter.IsBusy && (presenter.ActionItemsCount > 0);
    }

    /// <summary>
    /// Collapsing just hides the grid, and expanding shows it only when it has rows. The remaining
    /// rows then share 100 percent equally. For example, if the action grid is expanded but empty
    /// and the other grid is open, the "no fragmented indexes" label and that grid get 50 percent
    /// each. If nothing is visible, the float division gives infinity, but every row is set to 0,
    /// so the value is never used.
    /// </summary>
    private void Expand(GridControl control, bool expand)
    {
      this.tlpGrids.SuspendLayout();
      try
      {
        this.gridsExpandButtons[control].Kind = expand ? ButtonPredefines.Up : ButtonPredefines.Down;
        control.Visible = expand && (control.MainView.DataControllerCore.ListSourceRowCount > 0);

        // The label stands in for the action grid when that grid is expanded (its button points
        // up) but is hidden for lack of rows.
        var noFragmentedVisible = !this.gcAction.Visible && this.gridsExpandButtons[this.gcAction].Kind == ButtonPredefines.Up;

        float percent = (float) 100/(this.gridsExpandButtons.Keys.Count(grid => grid.Visible) + (noFragmentedVisible ? 1 : 0));
        foreach (var grid in this.gridsExpandButtons.Keys)
        {
          this.tlpGrids.RowStyles[this.tlpGrids.GetRow(grid)].Height = grid.Visible ? percent : 0;
        }

        this.tlpGrids.RowStyles[this.tlpGrids.GetRow(this.lbNoFragmentedIndexesFound)].Height = noFragmentedVisible ? percent : 0;
        this.lbNoFragmentedIndexesFound.Visible = noFragmentedVisible;
        
      }
      finally
      {
        this.tlpGrids.ResumeLayout();
        UpdateColumnsWidth(control);
      }
    }

    /// <summary>
    /// IsInChangeState lets TcMain_SelectedPageChanging accept the tab switches made here. Refresh
    /// leaves the current page in place, so a short analysis does not flash the wait page. Only
    /// RefreshLong, reached through the timer, shows it. Without a connection and a database, the
    /// prompt page is shown in place of the grids or wait page.
    /// </summary>
    private void SetState(ViewState state)
    {
      this.IsInChangeState = true;
      try
      {
        bool connectionSelected = !String.IsNullOrEmpty(this.cbConnection.Text);
        bool databaseSelected = !String.IsNullOrEmpty(this.cbDatabase.Text);

        if (state != ViewState.Refresh)
        {
          if (connectionSelected && databaseSelected)
          {
            this.tcMain.SelectedTabPage = state == ViewState.RefreshLong ? tpWait : tpGrids;
          }
          else
          {
            this.tcMain.SelectedTabPage = tpNoConnection;
          }
        }

        this.tlpHeader.Enabled = state == ViewState.Pending;
        this.gcAction.Enabled = state != ViewState.Fix;
        this.btRefresh.Enabled = connectionSelected && databaseSelected && state != ViewState.Fix;

        // With no action rows, the header check box switches to a user-defined style, and that
        // style draws the blank 3x3 bitmap in place of a check glyph.
        this.chkIncludeAllAction.Properties.CheckStyle = presenter.ActionItemsCount > 0 ? CheckStyles.Standard : CheckStyles.UserDefined;
        this.chkIncludeAllAction.Properties.PictureUnchecked = new Bitmap(3, 3);

        this.timer.Stop();

        // Fix's caption, tooltip and image are reset on every change, so leaving the Fix state
        // always turns the Stop button back into Fix.
        this.btFix.Text = SqlIndexManagerRes.IndexManagerView_btFix_Text;
        this.btFix.ToolTip = SqlIndexManagerRes.IndexManagerView_btFix_ToolTip;
        this.btFix.Image = ServiceManager.Images.GetImage(4600);
        // Script and export start disabled outside Pending. In Pending, UpdateItemsSelection then
        // narrows them further by counts and busy state.
        this.btScriptChanges.Enabled = this.btExportToCsv.Enabled = (state == ViewState.Pending);

        switch (state)
        {
          case ViewState.Pending:
            UpdateItemsSelection();
                        
            Expand(gcAction, true);
            Expand(gcNoAction, false);
            UpdateColumnsWidth();
            
            fcSearch.UpdateFilter();

            // currentState still holds the previous state here. After a fix, the header check and
            // the grid are redrawn to match the rows that OnIndexItemCompleted unchecked.
            if(currentState == ViewState.Fix)
            {
              gvAction.UpdateAllCheckStates();
              gcAction.Refresh();
            }
            
            break;
          case ViewState.Refresh:
            // The timer starts before the presenter is called, so a long analysis is promoted to
            // the wait page on the first tick. OnRefreshed stops the timer through SetState.
            this.timer.Start();
            this.presenter.Refresh();
            break;
          case ViewState.Fix:
            this.btFix.Text = GlossaryRes.Stop;
            this.btFix.ToolTip = SqlIndexManagerSR.IndexManagerView_btStop_ToolTip;
            this.btFix.Image = ServiceManager.Images.GetImage(4604);
            presenter.Fix();
            break;
          case ViewState.Loading:
          case ViewState.RefreshLong://for timer use only
            break;
          default:
            // Any state added to ViewState must be handled here, or SetState throws.
            throw new NotImplementedException(state.ToString());
        }

        this.currentState = state;
      }
      finally
      {
        this.IsInChangeState = false;
      }
    }

    private void OnLinkChanged(IIndexManagerLink link)
    {
      if (LinkChanged != null)
      {
        LinkChanged(this, link);
      }
    }
    
    #endregion

    #region control event handlers

    /// <summary>
    /// The button's arrow is the expanded flag: Down means collapsed, so a click while it shows
    /// Down expands the grid.
    /// </summary>
    private void btExpandCollapseNoAction_Click(object sender, EventArgs e)
    {
      this.Expand(gcNoAction, this.btExpandCollapseNoAction.Kind == ButtonPredefines.Down); 
    }

    private void btExpandCollapseAction_Click(object sender, EventArgs e)
    { 
      this.Expand(gcAction, this.btExpandCollapseAction.Kind == ButtonPredefines.Down);
    }

    private void btRefresh_Click(object sender, EventArgs e)
    {
      if (!this.presenter.IsBusy)
      {
        this.SetState(ViewState.Refresh);
      }
    }

    /// <summary>
    /// Fix and Stop share one button. In Pending a click starts the fix, during Fix it asks the
    /// presenter to cancel, and in other states it is ignored.
    /// </summary>
    private void btFix_Click(object sender, EventArgs e)
    {
      switch (this.currentState)
      {
        case ViewState.Pending:
          SetState(ViewState.Fix);
          break;
        case ViewState.Fix:
          presenter.Cancel();
          break;
      }
    }

    private void pbtScriptToQuery_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      presenter.ScriptToDocument();
    }

    private void pbtScriptToClipboard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      presenter.ScriptToBuffer();
    }

    private void btScriptChanges_Click(object sender, EventArgs e)
    {
      presenter.ScriptToDocument();
    }

    private void btExportToCsv_Click(object sender, EventArgs e)
    {
      presenter.Export();
    }

    private void btOptions_Click(object sender, EventArgs e)
    {
      presenter.ShowOptions();
    }

    /// <summary>
    /// Per-row CheckChanged was detached before the header toggle, so toggling many rows does not
    /// recount once per row. It is reattached here, and the counts are updated a single time.
    /// </summary>
    private void gvAction_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
    {
      gvAction.CheckChanged += gvAction_CheckChanged;
      UpdateItemsSelection();      
    }

    private void gvAction_BeforeHeaderCheckToggle(object sender, HeaderCheckToggledEventArgs e)
    {
      gvAction.CheckChanged -= gvAction_CheckChanged;
    }

    private void gvAction_CheckChanged(object sender, CheckChangedEventArgs e)
    {
      UpdateItemsSelection();
    }    

    /// <summary>
    /// Indeterminate only comes from UpdateItemsSelection mirroring a partial selection, so it must
    /// not overwrite the user's row checks. The grid update is batched while the presenter sets
    /// every row.
    /// </summary>
    private void chkIncludeAllAction_CheckStateChanged(object sender, EventArgs e)
    {
      if(this.chkIncludeAllAction.CheckState == CheckState.Indeterminate)
      {
        return;
      }

      this.gvAction.BeginUpdate();
      try
      {
        this.presenter.SetCheckStateAll(this.chkIncludeAllAction.Checked);
      }
      finally
      {
        this.gvAction.EndUpdate();
      }
      
      this.UpdateButtonsAndText();

    }

    /// <summary>
    /// Applies one search text to both grids and reports matched rows against all rows. For
    /// example, 10 action rows and 5 others with 3 and 1 matches give 4 of 15.
    /// </summary>
    private void fcSearch_ApplyFilter(object sender, ApplyFilterEventArgs e)
    {
      e.TotalCount = this.presenter.ActionItemsCount + this.presenter.NoActionItemsCount;
      this.gvAction.FindFilterText = this.gvNoAction.FindFilterText = e.Value;
      e.FilteredCount = this.gvAction.RowCount + this.gvNoAction.RowCount;
    }

    /// <summary>
    /// Refresh is the only state that can be current when the timer fires, because SetState stops
    /// the timer on every change.
    /// </summary>
    private void timer_Tick(object sender, EventArgs e)
    {
      switch (this.currentState)
      {
        case ViewState.Refresh: SetState(ViewState.RefreshLong); break;
        default: throw new NotImplementedException(this.currentState.ToString());
      }
    }

    private void btCancelRefresh_Click(object sender, EventArgs e)
    {
      this.presenter.Cancel();
    }

    /// <summary>
    /// Blocks toggling the header check while a fix is running, so the set of rows being fixed
    /// cannot change.
    /// </summary>
    private void chkIncludeAllAction_EditValueChanging(object sender, ChangingEventArgs e)
    {
      e.Cancel = this.currentState == ViewState.Fix;
    }

    /// <summary>
    /// Only the action grid uses this controller. A tooltip with the stored exception message
    /// appears only over a Result cell whose status is Error and whose row holds an exception.
    /// </summary>
    private void gridToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      var gridControl = e.SelectedControl as GridControl;
      if (gridControl == null)
      {
        return;
      }

      var hitInfo = gridControl.MainView.CalcHitInfo(e.ControlMousePosition) as GridHitInfo;
      if (hitInfo == null || !hitInfo.IsValid || !hitInfo.InRowCell || hitInfo.Column.FieldName != "Result")
      {
        return;
      }

      var operationResult = (OperationStatus)hitInfo.View.GetRowCellValue(hitInfo.RowHandle, hitInfo.Column);
      if (operationResult != OperationStatus.Error)
      {
        return;
      }

      var dataRow = ((GridView)gridControl.MainView).GetDataRow(hitInfo.RowHandle);
      var exception = (Exception) dataRow["Exception"];
      if (exception == null)
      {
        return;
      }

      e.Info = new ToolTipControlInfo(dataRow, exception.Message, GlossaryRes.Error, ToolTipIconType.Error);
    }

    /// <summary>
    /// Shows the full combo text as a tooltip only when the combo is narrower than its best size,
    /// that is, when the text is cut off.
    /// </summary>
    private void comboboxToolTipController_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      var comboBox = e.SelectedControl as ComboBoxEdit;
      if (comboBox == null || comboBox.Width >= comboBox.CalcBestSize().Width)
      {
        return;
      }

      e.Info = new ToolTipControlInfo(sender, comboBox.Text);
    }

    /// <summary>
    /// After the presenter is bound to the new link, the search text and column filters are cleared
    /// so stale filters do not hide rows from the new data. Listeners are then told about the link.
    /// </summary>
    private void SetupLink(IIndexManagerLink link, IIocContainer container)
    {
      presenter.Initialize(link, container, ErrorProvider);
      fcSearch.ClearFilter();
      gvAction.ClearColumnsFilter();//restore flat view after index items providers changed
      this.OnLinkChanged(link);
    }

    /// <summary>
    /// Builds a link from the current combo selection. When there is no connection support, the
    /// provider is Guid.Empty and no container is looked up.
    /// </summary>
    private void SetupLink()
    {
      Guid providerGuid = this.cbDatabase.ConnectionSupport == null ? Guid.Empty : this.cbDatabase.ConnectionSupport.Provider;
      SetupLink(new IndexManagerLink(providerGuid, this.cbDatabase.ConnectionSupport, this.cbDatabase.Text, null, null),
                providerGuid == Guid.Empty ? null : ServiceManager.Container[providerGuid]);
    }

    private void cbDatabase_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Ignored outside Pending. This covers the Loading phase, when the combos are filled
      // programmatically and Initialize or the connection handler sets up the link itself. Ignored
      // too when the database text is empty.
      if (this.currentState != ViewState.Pending || String.IsNullOrEmpty(this.cbDatabase.Text))//selecting non-connected database
      {
        return;
      }
      
      SetupLink();
      this.SetState(ViewState.Refresh);
    }

    /// <summary>
    /// Returns at once while Loading, so a programmatic connection change from Initialize or from
    /// this handler itself does not re-enter. Otherwise it resets the data, empties the database
    /// combo, points it at the new connection and binds an empty-database link. The final Pending
    /// shows the prompt page until a database is picked.
    /// </summary>
    private void cbConnection_EditValueChanged(object sender, EventArgs e)
    {
      if (this.currentState == ViewState.Loading)
      {
        return;
      }
      
      this.SetState(ViewState.Loading);

      try
      {
        this.presenter.ResetData();

        this.cbDatabase.EditValue = null;
        this.cbDatabase.ConnectionSupport = this.cbConnection.EditValue == null ? null : ((IDataConnection)this.cbConnection.EditValue).ConnectionSupport;
        this.cbDatabase.EditValue = null;

        SetupLink();
      }
      finally
      {
        this.SetState(ViewState.Pending);
      }
    }

    /// <summary>
    /// Shared by both grids, so the resized grid is taken from the sender.
    /// </summary>
    private void IndexGridControl_SizeChanged(object sender, EventArgs e)
    {
      UpdateColumnsWidth((GridControl)sender);
    }

    private void IndexGridView_CustomDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
    {
      if (e.Column.FieldName == "ActionType")
      {
        e.DisplayText = ((IndexActionType) e.Value).ToString();
      }
    }

    /// <summary>
    /// Only the Checked column opens an editor. All other action-grid cells stay read-only.
    /// </summary>
    private void gvAction_ShowingEditor(object sender, CancelEventArgs e)
    {
      e.Cancel = gvAction.FocusedColumn.FieldName != "Checked";
    }

    /// <summary>
    /// The icon for a ParentName cell is taken from the hidden ParentType value of the same row.
    /// Cells without grid cell info keep the default icon.
    /// </summary>
    private void RiParentName_IconSelection(object sender, IconSelectionEventArgs e)
    {
      var cellInfo = e.ViewInfo.Tag as GridCellInfo;
      if (cellInfo == null)
      {
        return;
      }
      var parentTypeString = Convert.ToString(cellInfo.Column.View.GetRowCellValue(cellInfo.RowHandle, "ParentType"));
      e.ImageIndex = ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(parentTypeString));
    }

    private void GvAction_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      if (e.Column.FieldName == "Checked")
      {
        UpdateItemsSelection();
      }
    }

    /// <summary>
    /// Tab switches are cancelled unless SetState is making them, so the page always matches the
    /// view state.
    /// </summary>
    private void TcMain_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
    {
      if (this.IsInChangeState)
      {
        return;
      }

      e.Cancel = true;
    }

    #endregion

    public string ShortcutContext
    {
      get { return "IndexManager"; }
    }

    public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
    {
      throw new NotImplementedException();
    }

    /// <summary>
    /// Only the Refresh command is handled, and it is enabled only while the presenter is idle.
    /// Other commands are reported as passive.
    /// </summary>
    public CommandStatus UpdateCommand(ICommand command, object instance)
    {
      switch (command.Name)
      {
        case "Refresh":
          command.Enabled = !this.presenter.IsBusy;
          return CommandStatus.Handled;
        default:
          return CommandStatus.ShowPassive;
      }
    }

    /// <summary>
    /// Refresh is checked against the busy flag again, because the command can be invoked without
    /// an UpdateCommand call first.
    /// </summary>
    public CommandStatus InvokeCommand(ICommand command, object instance)
    {
      switch (command.Name)
      {
        case "Refresh":
          if (!this.presenter.IsBusy)
          {
            this.btRefresh_Click(null, null);
          }
          return CommandStatus.Handled;
        default:
          return CommandStatus.ShowPassive;
      }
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
    /// Called twice from the constructor. The second call restores the header caption after the
    /// width measurement appended placeholder characters.
    /// </summary>
    private void InitializeStrings()
    {
      this.chkIncludeAllAction.Properties.Caption = SqlIndexManagerRes.IndexManagerView_chkIncludeAllAction_Properties_Caption;
      this.btFix.Text = SqlIndexManagerRes.IndexManagerView_btFix_Text;
      this.btExportToCsv.Text = SqlIndexManagerRes.IndexManagerView_btExportToCsv_Text;
      this.lbNoActionRequired.Text = SqlIndexManagerRes.IndexManagerView_lbNoActionRequired_Text;
      this.btOptions.Text = SqlIndexManagerRes.IndexManagerView_btOptions_Text;
      this.btFix.ToolTip = SqlIndexManagerRes.IndexManagerView_btFix_ToolTip;
      this.btExportToCsv.ToolTip = SqlIndexManagerRes.IndexManagerView_btExportToCsv_ToolTip;
      this.btScriptChanges.ToolTip = SqlIndexManagerRes.IndexManagerView_btScriptChanges_ToolTip;
      this.btRefresh.ToolTip = SqlIndexManagerRes.IndexManagerView_btRefresh_ToolTip;
      this.btOptions.ToolTip = SqlIndexManagerRes.IndexManagerView_btOptions_ToolTip;
      this.btCancelRefresh.ToolTip = SqlIndexManagerRes.IndexManagerView_btCancelRefresh_ToolTip;
      this.btRefresh.Text = SqlIndexManagerRes.IndexManagerView_btRefresh_Text;
      this.lbNoFragmentedIndexesFound.Text = SqlIndexManagerRes.IndexManagerView_lbNoFragmentedIndexesFound_Text;
      this.lbSelectConnectionAndDatabase.Text = SqlIndexManagerRes.IndexManagerView_lbSelectConnectionAndDatabase_Text;
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.gcNoAction = new DevExpress.XtraGrid.GridControl();
      this.gvNoAction = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.tlpNoAction = new System.Windows.Forms.TableLayoutPanel();
      this.btExpandCollapseNoAction = new Devart.Shell.Controls.TransparentButton();
      this.pnNoActionColor = new System.Windows.Forms.Panel();
      this.lbNoActionRequired = new DevExpress.XtraEditors.LabelControl();
      this.tlpAction = new System.Windows.Forms.TableLayoutPanel();
      this.pnActionColor = new System.Windows.Forms.Panel();
      this.btExpandCollapseAction = new Devart.Shell.Controls.TransparentButton();
      this.chkIncludeAllAction = new DevExpress.XtraEditors.CheckEdit();
      this.btFix = new DevExpress.XtraEditors.SimpleButton();
      this.btExportToCsv = new DevExpress.XtraEditors.SimpleButton();
      this.btScriptChanges = new DevExpress.XtraEditors.DropDownButton();
      this.cpScriptChanges = new DevExpress.XtraBars.PopupMenu(this.components);
      this.pbtScriptToQuery = new DevExpress.XtraBars.BarButtonItem();
      this.pbtScriptToClipboard = new DevExpress.XtraBars.BarButtonItem();
      this.bmScriptChanges = new DevExpress.XtraBars.BarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.gcAction = new Devart.Shell.Controls.CustomGridControl();
      this.gvAction = new Devart.Shell.Controls.CheckColumnGridView();
      this.riActionType = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.gridToolTipController = new DevExpress.Utils.ToolTipController(this.components);
      this.riParentName = new Devart.Shell.Controls.RepositoryItemImageTextEdit();
      this.btRefresh = new DevExpress.XtraEditors.SimpleButton();
      this.btOptions = new DevExpress.XtraEditors.SimpleButton();
      this.fcSearch = new Devart.Shell.Controls.FilterControl();
      this.wcGrids = new Devart.Shell.Controls.WaitControl();
      this.btCancelRefresh = new DevExpress.XtraEditors.SimpleButton();
      this.riResult = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
      this.timer = new System.Windows.Forms.Timer(this.components);
      this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
      this.cbDatabase = new Devart.SytaTor.Controls.DatabaseComboBox();
      this.comboboxToolTipController = new DevExpress.Utils.ToolTipController(this.components);
      this.cbConnection = new Devart.SytaTor.Controls.ConnectionComboBox();
      this.tcMain = new DevExpress.XtraTab.XtraTabControl();
      this.tpGrids = new DevExpress.XtraTab.XtraTabPage();
      this.tlpGrids = new System.Windows.Forms.TableLayoutPanel();
      this.lbNoFragmentedIndexesFound = new DevExpress.XtraEditors.LabelControl();
      this.tpWait = new DevExpress.XtraTab.XtraTabPage();
      this.tlpWait = new System.Windows.Forms.TableLayoutPanel();
      this.tpNoConnection = new DevExpress.XtraTab.XtraTabPage();
      this.lbSelectConnectionAndDatabase = new DevExpress.XtraEditors.LabelControl();
      ((System.ComponentModel.ISupportInitialize)(this.gcNoAction)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvNoAction)).BeginInit();
      this.tlpNoAction.SuspendLayout();
      this.tlpAction.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllAction)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllAction.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cpScriptChanges)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bmScriptChanges)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcAction)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvAction)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riActionType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riParentName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.riResult)).BeginInit();
      this.tlpHeader.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cbDatabase)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbConnection)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tcMain)).BeginInit();
      this.tcMain.SuspendLayout();
      this.tpGrids.SuspendLayout();
      this.tlpGrids.SuspendLayout();
      this.tpWait.SuspendLayout();
      this.tlpWait.SuspendLayout();
      this.tpNoConnection.SuspendLayout();
      this.SuspendLayout();
      // 
      // gcNoAction
      // 
      this.gcNoAction.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gcNoAction.Location = new System.Drawing.Point(0, 378);
      this.gcNoAction.MainView = this.gvNoAction;
      this.gcNoAction.Margin = new System.Windows.Forms.Padding(0);
      this.gcNoAction.Name = "gcNoAction";
      this.gcNoAction.Size = new System.Drawing.Size(802, 202);
      this.gcNoAction.TabIndex = 11;
      this.gcNoAction.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvNoAction});
      this.gcNoAction.SizeChanged += new System.EventHandler(this.IndexGridControl_SizeChanged);
      // 
      // gvNoAction
      // 
      this.gvNoAction.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gvNoAction.GridControl = this.gcNoAction;
      this.gvNoAction.Name = "gvNoAction";
      this.gvNoAction.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvNoAction.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvNoAction.OptionsBehavior.Editable = false;
      this.gvNoAction.OptionsCustomization.AllowGroup = false;
      this.gvNoAction.OptionsFilter.AllowFilterEditor = false;
      this.gvNoAction.OptionsFind.AllowFindPanel = false;
      this.gvNoAction.OptionsMenu.EnableColumnMenu = false;
      this.gvNoAction.OptionsMenu.EnableFooterMenu = false;
      this.gvNoAction.OptionsMenu.EnableGroupPanelMenu = false;
      this.gvNoAction.OptionsNavigation.UseTabKey = false;
      this.gvNoAction.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gvNoAction.OptionsView.ColumnAutoWidth = false;
      this.gvNoAction.OptionsView.ShowGroupPanel = false;
      this.gvNoAction.OptionsView.ShowIndicator = false;
      this.gvNoAction.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.IndexGridView_CustomDisplayText);
      // 
      // tlpNoAction
      // 
      this.tlpNoAction.AutoSize = true;
      this.tlpNoAction.ColumnCount = 3;
      this.tlpNoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpNoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpNoAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpNoAction.Controls.Add(this.btExpandCollapseNoAction, 1, 0);
      this.tlpNoAction.Controls.Add(this.pnNoActionColor, 0, 0);
      this.tlpNoAction.Controls.Add(this.lbNoActionRequired, 2, 0);
      this.tlpNoAction.Dock = System.Windows.Forms.DockStyle.Top;
      this.tlpNoAction.Location = new System.Drawing.Point(0, 339);
      this.tlpNoAction.Margin = new System.Windows.Forms.Padding(0);
      this.tlpNoAction.Name = "tlpNoAction";
      this.tlpNoAction.RowCount = 1;
      this.tlpNoAction.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpNoAction.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
      this.tlpNoAction.Size = new System.Drawing.Size(802, 39);
      this.tlpNoAction.TabIndex = 1;
      // 
      // btExpandCollapseNoAction
      // 
      this.btExpandCollapseNoAction.AllowFocus = false;
      this.btExpandCollapseNoAction.ButtonType = ((DevExpress.XtraEditors.ViewInfo.CalcButtonType)(27));
      this.btExpandCollapseNoAction.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btExpandCollapseNoAction.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Up;
      this.btExpandCollapseNoAction.Location = new System.Drawing.Point(18, 12);
      this.btExpandCollapseNoAction.Margin = new System.Windows.Forms.Padding(8, 12, 0, 0);
      this.btExpandCollapseNoAction.Name = "btExpandCollapseNoAction";
      this.btExpandCollapseNoAction.Pushed = false;
      this.btExpandCollapseNoAction.Size = new System.Drawing.Size(16, 16);
      this.btExpandCollapseNoAction.TabIndex = 9;
      this.btExpandCollapseNoAction.TabStop = false;
      this.btExpandCollapseNoAction.TextColor = System.Drawing.Color.Empty;
      this.btExpandCollapseNoAction.Transparent = true;
      this.btExpandCollapseNoAction.Click += new System.EventHandler(this.btExpandCollapseNoAction_Click);
      // 
      // pnNoActionColor
      // 
      this.pnNoActionColor.BackColor = System.Drawing.Color.LimeGreen;
      this.pnNoActionColor.Dock = System.Windows.Forms.DockStyle.Left;
      this.pnNoActionColor.Location = new System.Drawing.Point(0, 0);
      this.pnNoActionColor.Margin = new System.Windows.Forms.Padding(0);
      this.pnNoActionColor.Name = "pnNoActionColor";
      this.pnNoActionColor.Size = new System.Drawing.Size(10, 39);
      this.pnNoActionColor.TabIndex = 0;
      // 
      // lbNoActionRequired
      // 
      this.lbNoActionRequired.AllowHtmlString = true;
      this.lbNoActionRequired.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F);
      this.lbNoActionRequired.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
      this.lbNoActionRequired.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbNoActionRequired.Location = new System.Drawing.Point(42, 8);
      this.lbNoActionRequired.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
      this.lbNoActionRequired.Name = "lbNoActionRequired";
      this.lbNoActionRequired.Size = new System.Drawing.Size(760, 23);
      this.lbNoActionRequired.TabIndex = 10;
      this.lbNoActionRequired.Text = "No action required (<b>{0}</b> of <b>{1}</b>)";
      // 
      // tlpAction
      // 
      this.tlpAction.AutoSize = true;
      this.tlpAction.ColumnCount = 6;
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpAction.Controls.Add(this.pnActionColor, 0, 0);
      this.tlpAction.Controls.Add(this.btExpandCollapseAction, 1, 0);
      this.tlpAction.Controls.Add(this.chkIncludeAllAction, 2, 0);
      this.tlpAction.Controls.Add(this.btFix, 3, 0);
      this.tlpAction.Controls.Add(this.btExportToCsv, 5, 0);
      this.tlpAction.Controls.Add(this.btScriptChanges, 4, 0);
      this.tlpAction.Dock = System.Windows.Forms.DockStyle.Top;
      this.tlpAction.Location = new System.Drawing.Point(0, 0);
      this.tlpAction.Margin = new System.Windows.Forms.Padding(0);
      this.tlpAction.Name = "tlpAction";
      this.tlpAction.RowCount = 1;
      this.tlpAction.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpAction.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 39F));
      this.tlpAction.Size = new System.Drawing.Size(802, 39);
      this.tlpAction.TabIndex = 0;
      // 
      // pnActionColor
      // 
      this.pnActionColor.BackColor = System.Drawing.Color.Tomato;
      this.pnActionColor.Dock = System.Windows.Forms.DockStyle.Left;
      this.pnActionColor.Location = new System.Drawing.Point(0, 0);
      this.pnActionColor.Margin = new System.Windows.Forms.Padding(0);
      this.pnActionColor.Name = "pnActionColor";
      this.pnActionColor.Size = new System.Drawing.Size(10, 39);
      this.pnActionColor.TabIndex = 0;
      // 
      // btExpandCollapseAction
      // 
      this.btExpandCollapseAction.AllowFocus = false;
      this.btExpandCollapseAction.ButtonType = ((DevExpress.XtraEditors.ViewInfo.CalcButtonType)(27));
      this.btExpandCollapseAction.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btExpandCollapseAction.Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Up;
      this.btExpandCollapseAction.Location = new System.Drawing.Point(18, 12);
      this.btExpandCollapseAction.Margin = new System.Windows.Forms.Padding(8, 12, 0, 0);
      this.btExpandCollapseAction.Name = "btExpandCollapseAction";
      this.btExpandCollapseAction.Pushed = false;
      this.btExpandCollapseAction.Size = new System.Drawing.Size(16, 16);
      this.btExpandCollapseAction.TabIndex = 3;
      this.btExpandCollapseAction.TabStop = false;
      this.btExpandCollapseAction.TextColor = System.Drawing.Color.Empty;
      this.btExpandCollapseAction.Transparent = true;
      this.btExpandCollapseAction.Click += new System.EventHandler(this.btExpandCollapseAction_Click);
      // 
      // chkIncludeAllAction
      // 
      this.chkIncludeAllAction.Location = new System.Drawing.Point(34, 9);
      this.chkIncludeAllAction.Margin = new System.Windows.Forms.Padding(0, 9, 0, 0);
      this.chkIncludeAllAction.Name = "chkIncludeAllAction";
      this.chkIncludeAllAction.Properties.AllowGrayed = true;
      this.chkIncludeAllAction.Properties.AllowHtmlDraw = DevExpress.Utils.DefaultBoolean.True;
      this.chkIncludeAllAction.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F);
      this.chkIncludeAllAction.Properties.Appearance.Options.UseFont = true;
      this.chkIncludeAllAction.Properties.AutoWidth = true;
      this.chkIncludeAllAction.Properties.Caption = "&Action required (<b>{0}</b> of <b>{1}</b>)";
      this.chkIncludeAllAction.Size = new System.Drawing.Size(214, 22);
      this.chkIncludeAllAction.TabIndex = 4;
      this.chkIncludeAllAction.CheckStateChanged += new System.EventHandler(this.chkIncludeAllAction_CheckStateChanged);
      this.chkIncludeAllAction.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.chkIncludeAllAction_EditValueChanging);
      // 
      // btFix
      // 
      this.btFix.Location = new System.Drawing.Point(256, 8);
      this.btFix.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
      this.btFix.Name = "btFix";
      this.btFix.Size = new System.Drawing.Size(75, 23);
      this.btFix.TabIndex = 5;
      this.btFix.Text = "&Fix";
      this.btFix.ToolTip = "Fix fragmentation for selected indexes";
      this.btFix.Click += new System.EventHandler(this.btFix_Click);
      // 
      // btExportToCsv
      // 
      this.btExportToCsv.Location = new System.Drawing.Point(482, 8);
      this.btExportToCsv.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
      this.btExportToCsv.Name = "btExportToCsv";
      this.btExportToCsv.Size = new System.Drawing.Size(92, 23);
      this.btExportToCsv.TabIndex = 7;
      this.btExportToCsv.Text = "&Export to CSV...";
      this.btExportToCsv.ToolTip = "Export results of index fragmentation analysis to CSV file";
      this.btExportToCsv.Click += new System.EventHandler(this.btExportToCsv_Click);
      // 
      // btScriptChanges
      // 
      this.btScriptChanges.DropDownControl = this.cpScriptChanges;
      this.btScriptChanges.Location = new System.Drawing.Point(339, 8);
      this.btScriptChanges.Margin = new System.Windows.Forms.Padding(8, 8, 0, 8);
      this.btScriptChanges.Name = "btScriptChanges";
      this.btScriptChanges.Size = new System.Drawing.Size(135, 23);
      this.btScriptChanges.TabIndex = 6;
      this.btScriptChanges.ToolTip = "Generate fix script for fragmented indexes";
      this.btScriptChanges.Click += new System.EventHandler(this.btScriptChanges_Click);
      // 
      // cpScriptChanges
      // 
      this.cpScriptChanges.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.pbtScriptToQuery),
            new DevExpress.XtraBars.LinkPersistInfo(this.pbtScriptToClipboard)});
      this.cpScriptChanges.Manager = this.bmScriptChanges;
      this.cpScriptChanges.Name = "cpScriptChanges";
      // 
      // pbtScriptToQuery
      // 
      this.pbtScriptToQuery.Id = 0;
      this.pbtScriptToQuery.Name = "pbtScriptToQuery";
      this.pbtScriptToQuery.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pbtScriptToQuery_ItemClick);
      // 
      // pbtScriptToClipboard
      // 
      this.pbtScriptToClipboard.Id = 1;
      this.pbtScriptToClipboard.Name = "pbtScriptToClipboard";
      this.pbtScriptToClipboard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pbtScriptToClipboard_ItemClick);
      // 
      // bmScriptChanges
      // 
      this.bmScriptChanges.DockControls.Add(this.barDockControlTop);
      this.bmScriptChanges.DockControls.Add(this.barDockControlBottom);
      this.bmScriptChanges.DockControls.Add(this.barDockControlLeft);
      this.bmScriptChanges.DockControls.Add(this.barDockControlRight);
      this.bmScriptChanges.Form = this;
      this.bmScriptChanges.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.pbtScriptToQuery,
            this.pbtScriptToClipboard});
      this.bmScriptChanges.MaxItemId = 2;
      // 
      // barDockControlTop
      // 
      this.barDockControlTop.CausesValidation = false;
      this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
      this.barDockControlTop.Size = new System.Drawing.Size(802, 0);
      // 
      // barDockControlBottom
      // 
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.barDockControlBottom.Location = new System.Drawing.Point(0, 622);
      this.barDockControlBottom.Size = new System.Drawing.Size(802, 0);
      // 
      // barDockControlLeft
      // 
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
      this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
      this.barDockControlLeft.Size = new System.Drawing.Size(0, 622);
      // 
      // barDockControlRight
      // 
      this.barDockControlRight.CausesValidation = false;
      this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
      this.barDockControlRight.Location = new System.Drawing.Point(802, 0);
      this.barDockControlRight.Size = new System.Drawing.Size(0, 622);
      // 
      // gcAction
      // 
      this.gcAction.CurrentPageOffset = 0;
      this.gcAction.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gcAction.EditImmediatelly = false;
      this.gcAction.Location = new System.Drawing.Point(0, 39);
      this.gcAction.MainView = this.gvAction;
      this.gcAction.Margin = new System.Windows.Forms.Padding(0);
      this.gcAction.Name = "gcAction";
      this.gcAction.PopupMenu = null;
      this.gcAction.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riActionType});
      this.gcAction.Size = new System.Drawing.Size(802, 200);
      this.gcAction.TabIndex = 8;
      this.gcAction.ToolTipController = this.gridToolTipController;
      this.gcAction.UseDisabledStatePainter = false;
      this.gcAction.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvAction});
      this.gcAction.SizeChanged += new System.EventHandler(this.IndexGridControl_SizeChanged);
      // 
      // gvAction
      // 
      this.gvAction.AllowEditorNullInput = false;
      this.gvAction.AllowReorderingDuringCustomization = false;
      this.gvAction.AlwaysShowHint = true;
      this.gvAction.BestFitMaxColumnsCount = ((ushort)(0));
      this.gvAction.BestFitMaxRowCount = -1;
      this.gvAction.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.gvAction.ColumnPanelRowHeight = 20;
      this.gvAction.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
      this.gvAction.DoubleClickSupressesClick = false;
      this.gvAction.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gvAction.GridControl = this.gcAction;
      this.gvAction.KeepSelection = false;
      this.gvAction.Name = "gvAction";
      this.gvAction.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvAction.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.gvAction.OptionsCustomization.AllowGroup = false;
      this.gvAction.OptionsFilter.AllowFilterEditor = false;
      this.gvAction.OptionsFind.AllowFindPanel = false;
      this.gvAction.OptionsMenu.EnableColumnMenu = false;
      this.gvAction.OptionsMenu.EnableFooterMenu = false;
      this.gvAction.OptionsMenu.EnableGroupPanelMenu = false;
      this.gvAction.OptionsMenu.ShowGroupSortSummaryItems = false;
      this.gvAction.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gvAction.OptionsSelection.UseIndicatorForSelection = false;
      this.gvAction.OptionsView.ColumnAutoWidth = false;
      this.gvAction.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gvAction.OptionsView.ShowGroupPanel = false;
      this.gvAction.OptionsView.ShowIndicator = false;
      this.gvAction.OptionsView.WaitAnimationOptions = DevExpress.XtraEditors.WaitAnimationOptions.Panel;
      this.gvAction.RowHeight = 20;
      this.gvAction.SimulateMultiCheck = true;
      this.gvAction.UseGdiPlusPainter = false;
      this.gvAction.CheckChanged += new System.EventHandler<Devart.Shell.Controls.CheckChangedEventArgs>(this.gvAction_CheckChanged);
      this.gvAction.BeforeHeaderCheckToggle += new System.EventHandler<Devart.Shell.Controls.HeaderCheckToggledEventArgs>(this.gvAction_BeforeHeaderCheckToggle);
      this.gvAction.HeaderCheckToggled += new System.EventHandler<Devart.Shell.Controls.HeaderCheckToggledEventArgs>(this.gvAction_HeaderCheckToggled);
      this.gvAction.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvAction_ShowingEditor);
      this.gvAction.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.GvAction_CellValueChanged);
      this.gvAction.CustomColumnDisplayText += new DevExpress.XtraGrid.Views.Base.CustomColumnDisplayTextEventHandler(this.IndexGridView_CustomDisplayText);
      // 
      // riActionType
      // 
      this.riActionType.AutoHeight = false;
      this.riActionType.Name = "riActionType";
      // 
      // gridToolTipController
      // 
      this.gridToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.gridToolTipController_GetActiveObjectInfo);
      // 
      // riParentName
      // 
      this.riParentName.ImageList = null;
      this.riParentName.Name = "riParentName";
      this.riParentName.IconSelection += new Devart.Shell.Controls.IconSelectionEventHandler(this.RiParentName_IconSelection);
      // 
      // btRefresh
      // 
      this.btRefresh.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
      this.btRefresh.Location = new System.Drawing.Point(156, 0);
      this.btRefresh.Margin = new System.Windows.Forms.Padding(8, 0, 0, 8);
      this.btRefresh.Name = "btRefresh";
      this.btRefresh.Size = new System.Drawing.Size(75, 23);
      this.btRefresh.TabIndex = 1;
      this.btRefresh.Text = "&Reanalyze";
      this.btRefresh.ToolTip = "Reanalyze indexes";
      this.btRefresh.Click += new System.EventHandler(this.btRefresh_Click);
      // 
      // btOptions
      // 
      this.btOptions.Location = new System.Drawing.Point(239, 0);
      this.btOptions.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
      this.btOptions.Name = "btOptions";
      this.btOptions.Size = new System.Drawing.Size(75, 23);
      this.btOptions.TabIndex = 2;
      this.btOptions.Text = "&Options...";
      this.btOptions.ToolTip = "Set thresholds for fragmentation analysis";
      this.btOptions.Click += new System.EventHandler(this.btOptions_Click);
      // 
      // fcSearch
      // 
      this.fcSearch.DoubleBuffered = true;
      this.fcSearch.EditorBorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
      this.fcSearch.Font = new System.Drawing.Font("Tahoma", 8.25F);
      this.fcSearch.Location = new System.Drawing.Point(8, 1);
      this.fcSearch.Margin = new System.Windows.Forms.Padding(8, 1, 0, 0);
      this.fcSearch.Name = "fcSearch";
      this.fcSearch.ShowCount = true;
      this.fcSearch.Size = new System.Drawing.Size(140, 20);
      this.fcSearch.TabIndex = 0;
      this.fcSearch.ApplyFilter += new System.EventHandler<Devart.Shell.Controls.ApplyFilterEventArgs>(this.fcSearch_ApplyFilter);
      // 
      // wcGrids
      // 
      this.wcGrids.Active = true;
      this.wcGrids.AutoSize = true;
      this.wcGrids.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.wcGrids.Caption = "";
      this.wcGrids.Cursor = System.Windows.Forms.Cursors.WaitCursor;
      this.wcGrids.Description = "";
      this.wcGrids.Dock = System.Windows.Forms.DockStyle.Top;
      this.wcGrids.DrawBorder = true;
      this.wcGrids.Location = new System.Drawing.Point(363, 250);
      this.wcGrids.Margin = new System.Windows.Forms.Padding(0);
      this.wcGrids.Name = "wcGrids";
      this.wcGrids.Padding = new System.Windows.Forms.Padding(1);
      this.wcGrids.Size = new System.Drawing.Size(75, 40);
      this.wcGrids.TabIndex = 5;
      // 
      // btCancelRefresh
      // 
      this.btCancelRefresh.Dock = System.Windows.Forms.DockStyle.Top;
      this.btCancelRefresh.Location = new System.Drawing.Point(363, 298);
      this.btCancelRefresh.Margin = new System.Windows.Forms.Padding(0, 8, 0, 8);
      this.btCancelRefresh.Name = "btCancelRefresh";
      this.btCancelRefresh.Size = new System.Drawing.Size(75, 23);
      this.btCancelRefresh.TabIndex = 7;
      this.btCancelRefresh.ToolTip = "Cancel refresh";
      this.btCancelRefresh.Click += new System.EventHandler(this.btCancelRefresh_Click);
      // 
      // riResult
      // 
      this.riResult.GlyphAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.riResult.Name = "riResult";
      // 
      // timer
      // 
      this.timer.Interval = 400;
      this.timer.Tick += new System.EventHandler(this.timer_Tick);
      // 
      // tlpHeader
      // 
      this.tlpHeader.AutoSize = true;
      this.tlpHeader.ColumnCount = 6;
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpHeader.Controls.Add(this.fcSearch, 0, 0);
      this.tlpHeader.Controls.Add(this.btRefresh, 1, 0);
      this.tlpHeader.Controls.Add(this.btOptions, 2, 0);
      this.tlpHeader.Controls.Add(this.cbDatabase, 3, 0);
      this.tlpHeader.Controls.Add(this.cbConnection, 4, 0);
      this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.tlpHeader.Location = new System.Drawing.Point(0, 0);
      this.tlpHeader.Margin = new System.Windows.Forms.Padding(0);
      this.tlpHeader.Name = "tlpHeader";
      this.tlpHeader.RowCount = 1;
      this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpHeader.Size = new System.Drawing.Size(802, 31);
      this.tlpHeader.TabIndex = 19;
      // 
      // cbDatabase
      // 
      this.cbDatabase.CanBeEmpty = true;
      this.cbDatabase.ConnectionSupport = null;
      this.cbDatabase.Initialized = false;
      this.cbDatabase.Location = new System.Drawing.Point(322, 1);
      this.cbDatabase.Margin = new System.Windows.Forms.Padding(8, 1, 0, 0);
      this.cbDatabase.MenuManager = this.bmScriptChanges;
      this.cbDatabase.Name = "cbDatabase";
      this.cbDatabase.ObjectsGetter = null;
      this.cbDatabase.Size = new System.Drawing.Size(200, 20);
      this.cbDatabase.TabIndex = 3;
      this.cbDatabase.ToolTipController = this.comboboxToolTipController;
      this.cbDatabase.SelectedIndexChanged += new System.EventHandler(this.cbDatabase_SelectedIndexChanged);
      // 
      // comboboxToolTipController
      // 
      this.comboboxToolTipController.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.comboboxToolTipController_GetActiveObjectInfo);
      // 
      // cbConnection
      // 
      this.cbConnection.CanBeEmpty = false;
      this.cbConnection.Dock = System.Windows.Forms.DockStyle.Fill;
      this.cbConnection.Initialized = false;
      this.cbConnection.Location = new System.Drawing.Point(530, 1);
      this.cbConnection.Margin = new System.Windows.Forms.Padding(8, 1, 0, 0);
      this.cbConnection.MenuManager = this.bmScriptChanges;
      this.cbConnection.Name = "cbConnection";
      this.cbConnection.ObjectsGetter = null;
      this.cbConnection.Provider = new System.Guid("00000000-0000-0000-0000-000000000000");
      this.cbConnection.Size = new System.Drawing.Size(200, 20);
      this.cbConnection.TabIndex = 4;
      this.cbConnection.ToolTipController = this.comboboxToolTipController;
      this.cbConnection.EditValueChanged += new System.EventHandler(this.cbConnection_EditValueChanged);
      // 
      // tcMain
      // 
      this.tcMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.tcMain.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.tcMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tcMain.Location = new System.Drawing.Point(0, 31);
      this.tcMain.Margin = new System.Windows.Forms.Padding(0);
      this.tcMain.Name = "tcMain";
      this.tcMain.PaintStyleName = "Standard";
      this.tcMain.SelectedTabPage = this.tpGrids;
      this.tcMain.Size = new System.Drawing.Size(802, 591);
      this.tcMain.TabIndex = 18;
      this.tcMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpGrids,
            this.tpWait,
            this.tpNoConnection});
      this.tcMain.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.TcMain_SelectedPageChanging);
      // 
      // tpGrids
      // 
      this.tpGrids.Controls.Add(this.tlpGrids);
      this.tpGrids.Margin = new System.Windows.Forms.Padding(0);
      this.tpGrids.Name = "tpGrids";
      this.tpGrids.Size = new System.Drawing.Size(802, 580);
      // 
      // tlpGrids
      // 
      this.tlpGrids.ColumnCount = 1;
      this.tlpGrids.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpGrids.Controls.Add(this.gcNoAction, 0, 4);
      this.tlpGrids.Controls.Add(this.lbNoFragmentedIndexesFound, 0, 2);
      this.tlpGrids.Controls.Add(this.tlpAction, 0, 0);
      this.tlpGrids.Controls.Add(this.tlpNoAction, 0, 3);
      this.tlpGrids.Controls.Add(this.gcAction, 0, 1);
      this.tlpGrids.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpGrids.Location = new System.Drawing.Point(0, 0);
      this.tlpGrids.Margin = new System.Windows.Forms.Padding(0);
      this.tlpGrids.Name = "tlpGrids";
      this.tlpGrids.RowCount = 5;
      this.tlpGrids.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpGrids.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tlpGrids.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
      this.tlpGrids.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpGrids.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
      this.tlpGrids.Size = new System.Drawing.Size(802, 580);
      this.tlpGrids.TabIndex = 0;
      // 
      // lbNoFragmentedIndexesFound
      // 
      this.lbNoFragmentedIndexesFound.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F);
      this.lbNoFragmentedIndexesFound.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.lbNoFragmentedIndexesFound.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this.lbNoFragmentedIndexesFound.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
      this.lbNoFragmentedIndexesFound.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbNoFragmentedIndexesFound.Location = new System.Drawing.Point(0, 239);
      this.lbNoFragmentedIndexesFound.Margin = new System.Windows.Forms.Padding(0);
      this.lbNoFragmentedIndexesFound.Name = "lbNoFragmentedIndexesFound";
      this.lbNoFragmentedIndexesFound.Size = new System.Drawing.Size(802, 100);
      this.lbNoFragmentedIndexesFound.TabIndex = 11;
      this.lbNoFragmentedIndexesFound.Text = "No fragmented indexes found.";
      // 
      // tpWait
      // 
      this.tpWait.Controls.Add(this.tlpWait);
      this.tpWait.Margin = new System.Windows.Forms.Padding(0);
      this.tpWait.Name = "tpWait";
      this.tpWait.Size = new System.Drawing.Size(802, 580);
      // 
      // tlpWait
      // 
      this.tlpWait.ColumnCount = 3;
      this.tlpWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tlpWait.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpWait.Controls.Add(this.wcGrids, 1, 1);
      this.tlpWait.Controls.Add(this.btCancelRefresh, 1, 2);
      this.tlpWait.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpWait.Location = new System.Drawing.Point(0, 0);
      this.tlpWait.Margin = new System.Windows.Forms.Padding(0);
      this.tlpWait.Name = "tlpWait";
      this.tlpWait.RowCount = 4;
      this.tlpWait.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpWait.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpWait.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpWait.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tlpWait.Size = new System.Drawing.Size(802, 580);
      this.tlpWait.TabIndex = 8;
      // 
      // tpNoConnection
      // 
      this.tpNoConnection.Controls.Add(this.lbSelectConnectionAndDatabase);
      this.tpNoConnection.Margin = new System.Windows.Forms.Padding(0);
      this.tpNoConnection.Name = "tpNoConnection";
      this.tpNoConnection.Size = new System.Drawing.Size(802, 580);
      // 
      // lbSelectConnectionAndDatabase
      // 
      this.lbSelectConnectionAndDatabase.Appearance.Font = new System.Drawing.Font("Tahoma", 11.25F);
      this.lbSelectConnectionAndDatabase.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.lbSelectConnectionAndDatabase.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
      this.lbSelectConnectionAndDatabase.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
      this.lbSelectConnectionAndDatabase.Dock = System.Windows.Forms.DockStyle.Fill;
      this.lbSelectConnectionAndDatabase.Location = new System.Drawing.Point(0, 0);
      this.lbSelectConnectionAndDatabase.Margin = new System.Windows.Forms.Padding(0);
      this.lbSelectConnectionAndDatabase.Name = "lbSelectConnectionAndDatabase";
      this.lbSelectConnectionAndDatabase.Size = new System.Drawing.Size(802, 580);
      this.lbSelectConnectionAndDatabase.TabIndex = 12;
      this.lbSelectConnectionAndDatabase.Text = "Select a connection and a database.";
      // 
      // IndexManagerView
      // 
      this.Controls.Add(this.tcMain);
      this.Controls.Add(this.tlpHeader);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.Name = "IndexManagerView";
      this.Size = new System.Drawing.Size(802, 622);
      ((System.ComponentModel.ISupportInitialize)(this.gcNoAction)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvNoAction)).EndInit();
      this.tlpNoAction.ResumeLayout(false);
      this.tlpAction.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllAction.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkIncludeAllAction)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cpScriptChanges)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bmScriptChanges)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gcAction)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gvAction)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riActionType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riParentName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.riResult)).EndInit();
      this.tlpHeader.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.cbDatabase)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cbConnection)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tcMain)).EndInit();
      this.tcMain.ResumeLayout(false);
      this.tpGrids.ResumeLayout(false);
      this.tlpGrids.ResumeLayout(false);
      this.tlpGrids.PerformLayout();
      this.tpWait.ResumeLayout(false);
      this.tlpWait.ResumeLayout(false);
      this.tlpWait.PerformLayout();
      this.tpNoConnection.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    /// <summary>
    /// Pending is idle with the header enabled. Loading covers programmatic combo changes. Refresh
    /// is an analysis in progress, and RefreshLong is one that outlasted the timer. Fix is a
    /// running fix, during which the action grid is disabled and Fix acts as Stop.
    /// </summary>
    private enum ViewState
    {
      Pending = 0,
      Loading = 1,
      Refresh = 2,
      RefreshLong = 3,
      Fix = 4,
    }
  }
}
