/*
 * A user control lays out three check-box grids over a diff pane: conflicts, remote changes to
 * get, and local changes to commit. It hands user actions to the SourceControlCommandTarget it
 * builds in the constructor. The presenter owns the three item lists. Each grid binds to one list,
 * and that list's ListChanged event drives section visibility, column fitting, grid height and the
 * header's check count. A reload takes two calls in order: BeginUpdate2 saves the selection and
 * parks each grid's filter inside an open data update, then ReloadAll rebuilds the type combos,
 * replays a Reset per list, puts filters back and restores the selection. The nested
 * KeyboardNavigator moves focus between section checkboxes and grids, and commands and shortcuts
 * go to the diff control while it holds focus, otherwise to the presenter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.LanguageService;
using Devart.Shell.Utils;
using SourceControl.Sorting;
using SourceControlUi;

namespace ActivityUi
{

    internal class ActivityView : ScalableControl, VisualStyling.IVisualStyleAware, ICommandTarget
    {
        /// <summary>
        /// Created in the constructor from this view and the controller. Every action, item list,
        /// selection and diff request in this class goes through it.
        /// </summary>
        private SourceControlCommandTarget presenter;
        private SourceControlDocumentController documentController;
        /// <summary>
        /// Set by OnDefaultStyleChanged and read only when the comment box's resize grip is
        /// painted. Until a style arrives it holds default(Color), which is Color.Empty.
        /// </summary>
        private Color borderColor;
        /// <summary>
        /// Written by SaveSelection and read, then possibly reset, by RestoreSelection. The
        /// struct's default value is SelectionState.Empty because its Grid is null.
        /// </summary>
        private SelectionState selectionState;
        /// <summary>
        /// One helper per grid, all built in the constructor after AddCheckColumn. Each keeps that
        /// grid's parked filter between BeginUpdate2 and ReloadAll.
        /// </summary>
        private CheckColumnHelper commitHelper;
        private CheckColumnHelper getLatestHelper;
        private CheckColumnHelper conflictHelper;
        /// <summary>
        /// Owns the popup menus and the bar manager, which InitializeComponent creates with this
        /// container. Dispose releases them through it.
        /// </summary>
        private IContainer components;
        private SplitContainerControl splitContainer;
        private BorderControl borderBottom;
        private XtraScrollableControl scrollableControl;
        private TableLayoutPanel tlpContent;
        private TableLayoutPanel tlpConflict;
        private CustomGridControl gridConflict;
        private CheckColumnGridView gridViewConflict;
        private GridColumn colConflictCheck;
        private RepositoryItemCheckEdit repositoryConflictCheck;
        private GridColumn colConflictType;
        private RepositoryItemImageComboBox repositoryConflictType;
        private GridColumn colConflictName;
        private TableLayoutPanel tlpConflictHeader;
        private Panel pnConflictHeaderColorBox;
        private TransparentButton btnCollapseConflict;
        private TableLayoutPanel tlpGetLatest;
        private CustomGridControl gridGetLatest;
        private GridColumn colGetLatestCheck;
        private RepositoryItemCheckEdit repositoryGetLatestCheck;
        private GridColumn colGetLatestType;
        private RepositoryItemImageComboBox repositoryGetLatestType;
        private GridColumn colGetLatestName;
        private GridColumn colGetLatestChangeType;
        private RepositoryItemImageComboBox repositoryGetLatestChangeType;
        private TableLayoutPanel tlpGetLatestHeader;
        private Panel pnGetLatestHeaderColorBox;
        private TransparentButton btnCollapseGetLatest;
        private SimpleButton btnGetLatest;
        private TableLayoutPanel tlpCommit;
        private CustomGridControl gridCommit;
        private CheckColumnGridView gridViewCommit;
        private GridColumn colCommitType;
        private RepositoryItemImageComboBox repositoryCommitType;
        private GridColumn colCommitName;
        private GridColumn colCommitCheck;
        private RepositoryItemCheckEdit repositoryCommitCheckEdit;
        private GridColumn colCommitChangeType;
        private RepositoryItemImageComboBox repositoryCommitChangeType;
        private TableLayoutPanel tlpCommitHeader;
        private Panel pnCommitHeaderColorBox;
        private TransparentButton btnCollapseCommit;
        private DropDownButton btnCommit;
        private MemoEdit edComment;
        private TextCompareHostControl textCompareHost;
        private CheckColumnGridView gridViewGetLatest;
        private PreviewKeyCheckEdit chkIncludeAllGetLatest;
        private PreviewKeyCheckEdit chkIncludeAllCommit;
        private SimpleButton btnTakeMine;
        private SimpleButton btnTakeTheirs;
        private SimpleButton btnMerge;
        private GridColumn colCommitOwner;
        private GridColumn colGetLatestOwner;
        private GridColumn colConflictChangeType;
        private RepositoryItemImageComboBox repositoryConflictChangeType;
        private GridColumn colConflictOwner;
        private LabelControl lbNoObjects;
        private PreviewKeyCheckEdit chkIncludeAllConflict;
        private PopupMenu popupMenuConflict;
        private PopupMenu popupMenuGetLatest;
        private PopupMenu popupMenuCommit;
        private PopupMenu popupMenuGridHeader;
        private BarButtonItem barButtonItemHistory;
        private BarButtonItem barButtonItemRefresh;
        private BarButtonItem barButtonItemSettings;
        private BarButtonItem barButtonItemCollapseAll;
        private BarButtonItem barButtonItemExpandAll;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        /// <summary>
        /// Backing field for TextCompareControl. ShortcutContext, UpdateCommand and InvokeCommand
        /// cast it to Control, and the command paths also cast it to ICommandTarget, so the object
        /// the factory returns must be both.
        /// </summary>
        private ITextCompareControl textCompareControl;
        /// <summary>
        /// Side length in pixels of the comment box's resize grip. The same value sizes the painted
        /// square and the hit zone that MouseMove tests, so changing it moves both together.
        /// </summary>
        private int gripSize = 8;

        #region Constants

        /// <summary>
        /// These are static readonly fields, not const, because C# does not allow a Color struct as
        /// a constant.
        /// </summary>
        public static readonly Color addedColor = Color.LimeGreen;

        public static readonly Color deletedColor = Color.Tomato;

        public static readonly Color modifiedColor = Color.Orange;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Order matters here. The presenter exists before any control, InitializeComponent creates
        /// every control before one is touched, and UpdateResource runs before the captions it sets
        /// are copied. The grid bindings, check columns, helpers and navigator follow.
        /// </summary>
        public ActivityView(SourceControlDocumentController documentController)
        {
            presenter = new SourceControlCommandTarget(this, documentController);
            this.documentController = documentController;

            // Every control field is null until this call, so nothing above it may touch a
            // control.
            InitializeComponent();
            // Overwrites the designer's literal captions and button texts with localized resource
            // strings.
            UpdateResource();
            edComment.Properties.NullValuePrompt = SourceControlSR.EnterCommentString;
            // With this false, the outer panel doesn't jump each time a grid or editor takes
            // focus. Scrolling on focus is left to KeyboardNavigator's EnsureVisible and
            // EnsureFocusedRowVisible.
            scrollableControl.AlwaysScrollActiveControlIntoView = false;
            // Under VSS, the comment box and the history item are hidden.
            edComment.Visible =
                !(documentController.GetLinkContext().GetLinkInfo().RepositoryInfo.VersionControl == VersionControlType.VSS);

            barButtonItemHistory.Visibility =
                documentController.GetLinkContext().GetLinkInfo().RepositoryInfo.VersionControl == VersionControlType.VSS
                ? BarItemVisibility.Never : BarItemVisibility.Always;

            // The Tag links each collapse button to the control it hides, and btnCollapse_Click
            // reads it back. Only the grid is hidden by a collapse, so the header with its
            // checkbox and buttons stays on screen.
            btnCollapseConflict.Tag = gridConflict;
            btnCollapseCommit.Tag = gridCommit;
            btnCollapseGetLatest.Tag = gridGetLatest;

            // All five action buttons share one image list. Each ImageIndex below is looked up in
            // that list by id through GetImageIndex.
            btnGetLatest.ImageList = btnCommit.ImageList =
                btnTakeTheirs.ImageList = btnMerge.ImageList = btnTakeMine.ImageList
                                                                      = ServiceManager.Images.ImageList;
            btnGetLatest.ImageIndex = ServiceManager.Images.GetImageIndex(4304);
            btnCommit.ImageIndex = ServiceManager.Images.GetImageIndex(4303);
            btnTakeMine.ImageIndex = ServiceManager.Images.GetImageIndex(4315);
            btnTakeTheirs.ImageIndex = ServiceManager.Images.GetImageIndex(4316);
            btnMerge.ImageIndex = ServiceManager.Images.GetImageIndex(4310);

            // Each item's value equals its display text. A change-type cell shows an image only
            // when its value matches one of these values exactly.
            repositoryCommitChangeType.SmallImages = ServiceManager.Images.ImageList;
            repositoryCommitChangeType.Items.AddRange(new ImageComboBoxItem[] {
                new ImageComboBoxItem(SourceControlSR.ChangeTypeAddDisplayText,
                    SourceControlSR.ChangeTypeAddDisplayText, ServiceManager.Images.GetImageIndex(4312)),
                new ImageComboBoxItem(SourceControlSR.ChangeTypeRemoveDisplayText,
                    SourceControlSR.ChangeTypeRemoveDisplayText, ServiceManager.Images.GetImageIndex(4313)),
                new ImageComboBoxItem(SourceControlSR.ChangeTypeModifyDisplayText,
                    SourceControlSR.ChangeTypeModifyDisplayText, ServiceManager.Images.GetImageIndex(4314)),
            });
            // The remote grid gets an identical but separate set of items, because each repository
            // item owns its own Items collection.
            repositoryGetLatestChangeType.SmallImages = ServiceManager.Images.ImageList;
            repositoryGetLatestChangeType.Items.AddRange(new ImageComboBoxItem[] {
                new ImageComboBoxItem(SourceControlSR.ChangeTypeAddDisplayText,
                    SourceControlSR.ChangeTypeAddDisplayText, ServiceManager.Images.GetImageIndex(4312)),
                new ImageComboBoxItem(SourceControlSR.ChangeTypeRemoveDisplayText,
                    SourceControlSR.ChangeTypeRemoveDisplayText, ServiceManager.Images.GetImageIndex(4313)),
                new ImageComboBoxItem(SourceControlSR.ChangeTypeModifyDisplayText,
                    SourceControlSR.ChangeTypeModifyDisplayText, ServiceManager.Images.GetImageIndex(4314)),
            });
            // Conflict rows all show the same single change type, so this combo has only one item.
            repositoryConflictChangeType.SmallImages = ServiceManager.Images.ImageList;
            repositoryConflictChangeType.Items.Add(new ImageComboBoxItem(SourceControlSR.ChangeTypeConflictDisplayText,
                SourceControlSR.ChangeTypeConflictDisplayText, ServiceManager.Images.GetImageIndex(23)));

            // Only the image list is set for the type combos here. Their items are filled on every
            // ReloadAll by FillTypeItems from the types actually present.
            repositoryCommitType.SmallImages = repositoryConflictType.SmallImages = repositoryGetLatestType.SmallImages = ServiceManager.Images.ImageList;

            // The menu items' ImageIndex values below refer to this list.
            barManager.Images = ServiceManager.Images.ImageList;
            barButtonItemHistory.ImageIndex = ServiceManager.Images.GetImageIndex(4305);
            barButtonItemRefresh.ImageIndex = ServiceManager.Images.GetImageIndex(4308);
            barButtonItemSettings.ImageIndex = ServiceManager.Images.GetImageIndex(4309);
            barButtonItemCollapseAll.ImageIndex = ServiceManager.Images.GetImageIndex(83);
            barButtonItemExpandAll.ImageIndex = ServiceManager.Images.GetImageIndex(82);

            // The diff control is created for the resolved language service's id and placed in the
            // lower split panel.
            TextCompareControl = UIUtils.CreateTextComparerControl(((ILanguageService)
                IocContainerExtentions.Resolve<IDbLanguageService>(presenter.IocContainer(), new object[0])).Id.ToString());
            textCompareHost.Initialize(TextCompareControl, splitContainer);

            // Each grid is bound to its presenter list. ReloadAll and the ListChanged handlers
            // cast DataSource back to IList and ICollection.
            gridCommit.DataSource = presenter.GetCommitItems();
            presenter.GetCommitItems().ListChanged +=
                new ListChangedEventHandler(CommitItems_ListChanged);

            // These field names replace the ones the designer set.
            colCommitCheck.FieldName = CommitItem.CheckedField;
            colCommitName.FieldName = CommitItem.NameField;
            colCommitOwner.FieldName = CommitItem.OwnerField;
            colCommitType.FieldName = CommitItem.TypeField;
            colCommitChangeType.FieldName = CommitItem.ChangeTypeField;

            gridGetLatest.DataSource = presenter.GetLatestItems();
            presenter.GetLatestItems().ListChanged +=
                new ListChangedEventHandler(GetLatestItems_ListChanged);

            colGetLatestCheck.FieldName = GetLatestFieldNames.CheckedField;
            colGetLatestName.FieldName = GetLatestFieldNames.NameField;
            colGetLatestOwner.FieldName = GetLatestFieldNames.OwnerField;
            colGetLatestType.FieldName = GetLatestFieldNames.TypeField;
            colGetLatestChangeType.FieldName = GetLatestFieldNames.ChangeTypeField;

            gridConflict.DataSource = presenter.GetConflictItems();
            presenter.GetConflictItems().ListChanged +=
                new ListChangedEventHandler(ConflictItems_ListChanged);

            colConflictCheck.FieldName = CommitFieldNames.CheckedField;
            colConflictName.FieldName = CommitFieldNames.NameField;
            colConflictType.FieldName = CommitFieldNames.TypeField;
            colConflictChangeType.FieldName = CommitFieldNames.ChangeTypeField;
            colConflictOwner.FieldName = CommitFieldNames.OwnerField;

            // Each view is told which column holds its check boxes. CheckColumnHelper later finds
            // that column through IsCheckColumn.
            gridViewGetLatest.AddCheckColumn(colGetLatestCheck);
            gridViewCommit.AddCheckColumn(colCommitCheck);
            gridViewConflict.AddCheckColumn(colConflictCheck);

            // The conflict captions come from UpdateResource and are copied to the other grids, so
            // UpdateResource must run first.
            colCommitChangeType.Caption = colGetLatestChangeType.Caption = colConflictChangeType.Caption;
            colCommitType.Caption = colGetLatestType.Caption = colConflictType.Caption;

            // These helpers look for the check column, so they must be created after
            // AddCheckColumn.
            commitHelper = new CheckColumnHelper(gridViewCommit);
            getLatestHelper = new CheckColumnHelper(gridViewGetLatest);
            conflictHelper = new CheckColumnHelper(gridViewConflict);

            // The sections are registered as conflict, remote, commit. This matches their rows 1,
            // 2 and 3 in tlpContent, so Up and Down follow screen order.
            KeyboardNavigator navigator = new KeyboardNavigator(scrollableControl);
            navigator.RegisterSection(tlpConflictHeader, chkIncludeAllConflict, gridConflict);
            navigator.RegisterSection(tlpGetLatestHeader, chkIncludeAllGetLatest, gridGetLatest);
            navigator.RegisterSection(tlpCommitHeader, chkIncludeAllCommit, gridCommit);

            // For Russian, the action buttons are widened: by 10 pixels with large system fonts
            // and by 30 otherwise.
            if (string.Compare(ServiceManager.Shell.LocaleInfo.TwoLetterISOLanguageName, "ru", StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                if (WinUtils.SystemHasLargeFonts)
                {
                    btnCommit.Width += 10;
                    btnGetLatest.Width += 10;
                    btnTakeMine.Width += 10;
                    btnTakeTheirs.Width += 10;
                    btnMerge.Width += 10;
                }
                else
                {
                    btnCommit.Width += 30;
                    btnGetLatest.Width += 30;
                    btnTakeMine.Width += 30;
                    btnTakeTheirs.Width += 30;
                    btnMerge.Width += 30;
                }
            }
        }

        #endregion

        /// <summary>
        /// This returns the text even while the box is hidden for the VSS version control type.
        /// </summary>
        public string GetCommentText()
        {
            return edComment.Text;
        }

        public void SetCommentText(string value)
        {
            edComment.Text = value;
        }

        /// <summary>
        /// SetActionsEnabled always sets both buttons together, so reading one of them gives the
        /// shared state.
        /// </summary>
        public bool GetActionsEnabled()
        {
            return btnCommit.Enabled;
        }

        public void SetActionsEnabled(bool value)
        {
            // The chained assignment gives the commit and get-latest buttons the same value.
            btnCommit.Enabled = (btnGetLatest.Enabled = value);
        }

        public TextCompareHostControl GetTextCompareHost()
        {
            return textCompareHost;
        }

        public SourceControlCommandTarget GetPresenter()
        {
            return presenter;
        }

        private ITextCompareControl TextCompareControl
        {
            get
            {
                return textCompareControl;
            }
            set
            {
                textCompareControl = value;
            }
        }

        /// <summary>
        /// While the text diff has focus, shortcuts resolve in the text editor context. Otherwise
        /// the presenter decides.
        /// </summary>
        public string ShortcutContext
        {
            get
            {
                // ContainsFocus is also true when a child of the diff control has focus, so focus
                // anywhere inside the diff counts.
                Control control = (Control)TextCompareControl;
                if (!control.ContainsFocus)
                {
                    return presenter.ShortcutContext;
                }
                return "TextEditor";
            }
        }

        /// <summary>
        /// This starts a reload and must be followed by ReloadAll. The filters stay cleared and
        /// data updates stay open until then.
        /// </summary>
        public void BeginUpdate2()
        {
            // SaveSelection must come first, because SaveAndClearFilter clears each grid's
            // selection and would leave nothing to save.
            SaveSelection();
            commitHelper.SaveAndClearFilter();
            getLatestHelper.SaveAndClearFilter();
            conflictHelper.SaveAndClearFilter();
        }

        public void DoRefresh()
        {
            presenter.RefreshItems();
        }

        /// <summary>
        /// This finishes the reload that BeginUpdate2 started. Type lists are rebuilt from all
        /// three lists, so every grid shows every type. Layout is redone, filters come back, change
        /// flags are reset and the selection is restored.
        /// </summary>
        public void ReloadAll()
        {
            // The set removes duplicates across grids. If both the commit and remote lists hold
            // Table items, Table is added once.
            HashSet<string> types = new HashSet<string>();
            CollectTypes(types, gridViewGetLatest);
            CollectTypes(types, gridViewCommit);
            CollectTypes(types, gridViewConflict);
            // Every type combo gets the same union. A type that appears in only one list still has
            // a display item in all three grids.
            FillTypeItems(types, repositoryGetLatestType);
            FillTypeItems(types, repositoryCommitType);
            FillTypeItems(types, repositoryConflictType);
            // A synthetic Reset runs the same refit, resize and header refresh as a real list
            // change.
            ConflictItems_ListChanged(gridConflict.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));
            CommitItems_ListChanged(gridCommit.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));
            GetLatestItems_ListChanged(gridGetLatest.DataSource, new ListChangedEventArgs(ListChangedType.Reset, 0));
            // Each RestoreFilter closes the data update that its SaveAndClearFilter opened in
            // BeginUpdate2. The Reset replays above measure heights and counts first.
            commitHelper.RestoreFilter();
            getLatestHelper.RestoreFilter();
            conflictHelper.RestoreFilter();
            ItemSelection commitSelection = GetPresenter().GetCommitSelection();
            ItemSelection getLatestSelection = GetPresenter().GetLatestSelection();
            bool changed;
            // changed is false, so all three selections are marked unchanged.
            GetPresenter().GetConflictSelection().SetChanged(changed = false);
            getLatestSelection.SetChanged(changed);
            commitSelection.SetChanged(changed);
            // The selection is restored after the filters are back, so the saved row handle is
            // applied to the filtered view.
            RestoreSelection();
            // This runs last and uses the reloaded list counts to choose between the no-changes
            // label and the split container.
            ShowHideNoResult();
        }

        public void FocusComment()
        {
            edComment.Focus();
        }

        public void OnDefaultStyleChanged(IVisualStyleService visualStyleService)
        {
            // The colour is kept in a field because the grip is drawn later, in each
            // edComment_Paint.
            borderColor = visualStyleService.GetColor(SkinColors.BorderLineColor);
            textCompareHost.BackColor = visualStyleService.GetColor(SkinColors.TextControlBackColor);
            tlpContent.BackColor = splitContainer.BackColor = splitContainer.Panel1.BackColor = splitContainer.Panel2.BackColor = visualStyleService.GetColor(SkinColors.TextControlBackColor);
            scrollableControl.ForeColor = tlpContent.ForeColor = splitContainer.Panel1.ForeColor = splitContainer.Panel2.ForeColor = visualStyleService.GetColor(SkinColors.TextControlForeColor);
            scrollableControl.BackColor = tlpGetLatest.BackColor = tlpConflict.BackColor = tlpCommit.BackColor = visualStyleService.GetColor(SkinColors.ContentAreaBackColor);

            btnTakeMine.ForeColor = btnTakeTheirs.ForeColor = tlpConflictHeader.ForeColor = tlpCommitHeader.ForeColor = tlpGetLatestHeader.ForeColor = visualStyleService.GetColor(SkinColors.TaskAreaBackColor);
            tlpConflictHeader.BackColor = tlpCommitHeader.BackColor = tlpGetLatestHeader.BackColor = visualStyleService.GetColor(SkinColors.ToolstripPanelColor);
            // Each header has a fixed stripe colour: green for local changes, tomato for remote
            // changes and orange for conflicts.
            pnCommitHeaderColorBox.BackColor = addedColor;
            pnGetLatestHeaderColorBox.BackColor = deletedColor;
            pnConflictHeaderColorBox.BackColor = modifiedColor;
        }

        #region Protected methods

        protected override void OnResize(EventArgs e)
        {
            // The label is centred on the control's own size, so it is re-centred on every resize
            // while shown.
            if (lbNoObjects.Visible) CenterNoObjectsLabel();
            base.OnResize(e);
        }

        /// <summary>
        /// 0x7B is WM_CONTEXTMENU. An LParam of -1 means it came from the keyboard, such as
        /// Shift+F10 or the menu key. The header menu then opens at the focused header's corner,
        /// because there is no mouse position.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7B && m.LParam.ToInt32() == -1)
            {
                if (tlpCommitHeader.ContainsFocus)
                {
                    popupMenuGridHeader.ShowPopup(tlpCommitHeader.PointToScreen(Point.Empty));
                    return;
                }
                if (tlpGetLatestHeader.ContainsFocus)
                {
                    popupMenuGridHeader.ShowPopup(tlpGetLatestHeader.PointToScreen(Point.Empty));
                    return;
                }
                if (tlpConflictHeader.ContainsFocus)
                {
                    popupMenuGridHeader.ShowPopup(tlpConflictHeader.PointToScreen(Point.Empty));
                    return;
                }

            }
            // Any other message, and a keyboard menu request while no header has focus, gets the
            // default handling.
            base.WndProc(ref m);
        }

        /// <summary>
        /// The components container holds the popup menus and the bar manager, so disposing it
        /// releases them along with this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Only one grid keeps a selection at a time, because gridView_GotFocus clears the others.
        /// The first grid with selected rows is recorded, checked in the order commit, remote,
        /// conflict. The first selected row handle is stored.
        /// </summary>
        private void SaveSelection()
        {
            GridControl selectedGrid = null;
            if (gridViewCommit.SelectedRowsCount > 0)
            {
                selectedGrid = gridCommit;
            }
            else if (gridViewGetLatest.SelectedRowsCount > 0)
            {
                selectedGrid = gridGetLatest;
            }
            else if (gridViewConflict.SelectedRowsCount > 0)
            {
                selectedGrid = gridConflict;
            }

            if (selectedGrid == null)
            {
                selectionState = SelectionState.Empty;
                return;
            }
            // Taking element 0 can't fail here, because this point is reached only when the chosen
            // view's SelectedRowsCount is above zero.
            selectionState = new SelectionState()
            {
                Grid = selectedGrid,
                RowIndex = ((CheckColumnGridView)selectedGrid.MainView).GetSelectedRows()[0]
            };
        }

        /// <summary>
        /// With nothing saved, this picks the first visible section, checked in the order conflict,
        /// remote, commit. If the saved grid is now empty, the state is cleared and the method
        /// reruns once, taking the empty path. That path never recurses.
        /// </summary>
        private void RestoreSelection()
        {
            CheckColumnGridView checkColumnGridView = null;
            if (selectionState.IsEmpty)
            {
                if (tlpConflict.Visible)
                {
                    checkColumnGridView = gridViewConflict;
                }
                else if (tlpGetLatest.Visible)
                {
                    checkColumnGridView = gridViewGetLatest;
                }
                else if (tlpCommit.Visible)
                {
                    checkColumnGridView = gridViewCommit;
                }
            }
            else
            {
                checkColumnGridView = (CheckColumnGridView)selectionState.Grid.MainView;
                if (checkColumnGridView.DataRowCount == 0)
                {
                    selectionState = SelectionState.Empty;
                    RestoreSelection();
                    return;
                }
            }
            // This is null when no section is visible. Then nothing is selected and the diff pane
            // is left as it was.
            if (checkColumnGridView != null)
            {
                // The saved value is a row handle, not a data index. After the reload it may point
                // to a different item.
                int num = selectionState.IsEmpty ? checkColumnGridView.GetRowHandle(0) : selectionState.RowIndex;
                checkColumnGridView.SelectRow(num);
                // Focusing the row lets the diff call below read FocusedRowHandle back and map it
                // to a list index.
                checkColumnGridView.FocusedRowHandle = num;
                // The diff pane follows the restored row.
                presenter.ShowSelectedItemDiff((IList)checkColumnGridView.DataSource,
                                        checkColumnGridView.GetDataSourceRowIndex(checkColumnGridView.FocusedRowHandle));
            }
        }

        /// <summary>
        /// Change type and type are unlocked only for BestFit and then fixed again, so users can't
        /// resize them. Owner stays resizable.
        /// </summary>
        private void FitColumns(GridColumn colChangeType, GridColumn colType, GridColumn colOwner)
        {
            colChangeType.OptionsColumn.AllowSize = (colType.OptionsColumn.AllowSize = true);
            colChangeType.OptionsColumn.FixedWidth = (colType.OptionsColumn.FixedWidth = false);
            colChangeType.BestFit();
            colType.BestFit();
            colOwner.BestFit();
            colChangeType.OptionsColumn.AllowSize = (colType.OptionsColumn.AllowSize = false);
            colChangeType.OptionsColumn.FixedWidth = (colType.OptionsColumn.FixedWidth = true);
        }

        /// <summary>
        /// Every item in the bound list is cast to IComparisonItem as foreach runs. An item of
        /// another type throws InvalidCastException, and an empty list adds nothing.
        /// </summary>
        private void CollectTypes(HashSet<string> types, CheckColumnGridView gridView)
        {
            IList source = (IList)gridView.DataSource;
            foreach (ComparisonItems.IComparisonItem item in source)
            {
                types.Add(item.Type);
            }
        }

        /// <summary>
        /// Each type gets its display text and image. The stored value stays the raw type string
        /// that the grid cells hold.
        /// </summary>
        private void FillTypeItems(HashSet<string> types, RepositoryItemImageComboBox repositoryType)
        {
            // BeginUpdate and EndUpdate batch the changes into one refresh. The list is cleared
            // first, so a type that no longer appears in any list is dropped.
            repositoryType.BeginUpdate();
            repositoryType.Items.Clear();
            foreach (string type in types)
            {
                string stringResourceByType = SytaTorUtils.GetStringResourceByType(type);
                repositoryType.Items.Add(new ImageComboBoxItem(stringResourceByType, type, ServiceManager.Images.GetImageIndex(SytaTorUtils.GetImageByType(type))));
            }
            repositoryType.EndUpdate();
        }

        /// <summary>
        /// The grid is measured against a huge height, so it sizes to all of its rows. Scrolling is
        /// left to the outer scrollable panel.
        /// </summary>
        private void UpdateGridHeight(GridControl grid)
        {
            // The `as` cast yields null for a view that isn't a GridView. All three grids use
            // CheckColumnGridView views here. The width passed is this control's client width, and
            // only the height is kept.
            GridViewInfo gridViewInfo = grid.MainView.GetViewInfo() as GridViewInfo;
            grid.Height = gridViewInfo.CalcRealViewHeight(new Rectangle(
                0, 0, ClientSize.Width, 1000000));
        }

        /// <summary>
        /// The CheckStateChanged handler is detached while CheckState is set. Otherwise the recount
        /// would push the state back to every item. For example, 3 of 5 checked would show as
        /// indeterminate, which the handler would then turn into all unchecked.
        /// </summary>
        private void UpdateCommitHeaderText()
        {
            chkIncludeAllCommit.CheckStateChanged -= chkIncludeAllCommit_CheckStateChanged;
            int commitAllCheckCount = GetCheckedCount(gridViewCommit, colCommitCheck);
            // The title gets the checked count as its first argument and the whole list's count as
            // its second. With 2 of 5 items checked, these are 2 and 5.
            chkIncludeAllCommit.Text = String.Format(SourceControlSR.LocalChangesTitle,
                commitAllCheckCount, ((IList)(gridViewCommit.DataSource)).Count);
            chkIncludeAllCommit.CheckState = this.GetCheckState(gridViewCommit, commitAllCheckCount);
            chkIncludeAllCommit.CheckStateChanged += chkIncludeAllCommit_CheckStateChanged;
        }

        /// <summary>
        /// Same steps as UpdateCommitHeaderText, applied to the remote grid and its title.
        /// </summary>
        private void UpdateGetLatestHeaderText()
        {
            chkIncludeAllGetLatest.CheckStateChanged -= chkIncludeAllGetLatest_CheckStateChanged;
            int gridGetLatestAllCheckCount = GetCheckedCount(gridViewGetLatest, colGetLatestCheck);
            chkIncludeAllGetLatest.Text = String.Format(SourceControlSR.RemoteChangesTitle,
                gridGetLatestAllCheckCount, ((IList)(gridViewGetLatest.DataSource)).Count);
            chkIncludeAllGetLatest.CheckState = this.GetCheckState(gridViewGetLatest, gridGetLatestAllCheckCount);
            chkIncludeAllGetLatest.CheckStateChanged += chkIncludeAllGetLatest_CheckStateChanged;
        }

        /// <summary>
        /// Same steps as UpdateCommitHeaderText, applied to the conflict grid and its title.
        /// </summary>
        private void UpdateConflictHeaderText()
        {
            this.chkIncludeAllConflict.CheckStateChanged -= this.chkIncludeAllConflict_CheckStateChanged;
            int gridConflictAllCheckCount = this.GetCheckedCount(this.gridViewConflict, this.colConflictCheck);
            this.chkIncludeAllConflict.Text = String.Format(SourceControlSR.ConflictsTitle,
                gridConflictAllCheckCount, ((IList)(this.gridViewConflict.DataSource)).Count);
            this.chkIncludeAllConflict.CheckState = this.GetCheckState(gridViewConflict, gridConflictAllCheckCount);
            this.chkIncludeAllConflict.CheckStateChanged += this.chkIncludeAllConflict_CheckStateChanged;
        }

        /// <summary>
        /// The count is taken over the bound list, not the grid rows, so rows hidden by a filter
        /// are included.
        /// </summary>
        private int GetCheckedCount(CheckColumnGridView gridView, GridColumn col)
        {
            // A null DataSource passes this cast and is then rejected by the guard. A source of
            // any other type fails at the cast itself.
            IEnumerable<ComparisonItems.IComparisonItem> source = (IEnumerable<ComparisonItems.IComparisonItem>)(gridView.DataSource);
            Guard.ArgumentNotNull<IEnumerable<ComparisonItems.IComparisonItem>>(source, "items");
            IEnumerable<ComparisonItems.IComparisonItem> items = source;
            return items.Count(item => item.Checked);
        }

        /// <summary>
        /// The state is Unchecked at 0 and Checked when the count equals the grid's DataRowCount.
        /// Any other count gives Indeterminate.
        /// </summary>
        private CheckState GetCheckState(CheckColumnGridView gridView, int checkedCount)
        {
            if (checkedCount == 0)
            {
                return CheckState.Unchecked;
            }
            if (checkedCount == gridView.DataRowCount)
            {
                return CheckState.Checked;
            }
            return CheckState.Indeterminate;
        }

        /// <summary>
        /// The centred "no changes" label replaces the split container only when all three lists
        /// are empty.
        /// </summary>
        private void ShowHideNoResult()
        {
            // Only the list counts are checked, not the visible rows. A list whose rows are all
            // filtered out still counts as non-empty.
            if (((IList)gridViewCommit.DataSource).Count == 0
                && ((IList)gridViewConflict.DataSource).Count == 0
                && ((IList)gridViewGetLatest.DataSource).Count == 0)
            {
                // The label is centred before it is shown, so it appears in place at once.
                CenterNoObjectsLabel();
                lbNoObjects.Visible = true;
                splitContainer.Visible = false;
            }
            else
            {
                splitContainer.Visible = true;
                lbNoObjects.Visible = false;
            }
        }

        private void CenterNoObjectsLabel()
        {
            // Integer division centres the label. With this control at 995×783 and the label at
            // 302×13, Top is (783-13)/2 = 385 and Left is (995-302)/2 = 346.
            lbNoObjects.Top = (Height - lbNoObjects.Height) / 2;
            lbNoObjects.Left = (Width - lbNoObjects.Width) / 2;
        }

        /// <summary>
        /// The arrow shows Down when expanded and Right when collapsed. Other code reads Kind back
        /// as the collapsed state.
        /// </summary>
        private void SetSectionExpanded(Control content, TransparentButton button, bool expanded)
        {
            // The content passed in is a grid, through the button Tag or the expand and collapse
            // menu items, so the section header stays visible.
            content.Visible = expanded;
            button.Kind = expanded ? ButtonPredefines.Down : ButtonPredefines.Right;
        }

        private void UpdateResource()
        {
            colConflictType.Caption = SourceControlRes.ActivityView_colConflictType_Caption;
            colConflictName.Caption = SourceControlRes.ActivityView_colConflictName_Caption;
            colGetLatestName.Caption = SourceControlRes.ActivityView_colGetLatestName_Caption;
            btnGetLatest.Text = SourceControlRes.ActivityView_btnGetLatest_Text;
            colCommitName.Caption = SourceControlRes.ActivityView_colCommitName_Caption;
            btnCommit.Text = SourceControlRes.ActivityView_btnCommit_Text;
            repositoryConflictCheck.Caption = SourceControlRes.ActivityView_repositoryConflictCheck_Caption;
            repositoryGetLatestCheck.Caption = SourceControlRes.ActivityView_repositoryGetLatestCheck_Caption;
            repositoryCommitCheckEdit.Caption = SourceControlRes.ActivityView_repositoryCommitCheckEdit_Caption;
            btnTakeMine.Text = SourceControlRes.ActivityView_btnTakeMine_Text;
            btnTakeTheirs.Text = SourceControlRes.ActivityView_btnTakeTheirs_Text;
            btnMerge.Text = SourceControlRes.ActivityView_btnMerge_Text;
            colCommitOwner.Caption = SourceControlRes.ActivityView_colCommitOwner_Caption;
            colGetLatestOwner.Caption = SourceControlRes.ActivityView_colGetLatestOwner_Caption;
            colConflictOwner.Caption = SourceControlRes.ActivityView_colConflictOwner_Caption;
            colConflictChangeType.Caption = SourceControlRes.ActivityView_colConflictChangeType_Caption;
            lbNoObjects.Text = SourceControlRes.ActivityView_lbNoObjects_Text;
            barButtonItemHistory.Caption = SourceControlRes.ActivityView_barButtonItemHistory_Caption;
            barButtonItemRefresh.Caption = SourceControlRes.ActivityView_barButtonItemRefresh_Caption;
            barButtonItemSettings.Caption = SourceControlRes.ActivityView_barButtonItemSettings_Caption;
            barButtonItemCollapseAll.Caption = SourceControlRes.ActivityView_barButtonItemCollapseAll_Caption;
            barButtonItemExpandAll.Caption = SourceControlRes.ActivityView_barButtonItemExpandAll_Caption;
        }

        private void header_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click opens the header menu at the mouse position. The keyboard path,
                // with no mouse position, is handled in WndProc.
                popupMenuGridHeader.ShowPopup(Cursor.Position);
            }
        }

        /// <summary>
        /// Also called directly, with EventArgs.Empty, from ConflictItems_ListChanged and
        /// chkIncludeAll_PreviewKeyDown. The sender must be a collapse button whose Tag was set in
        /// the constructor, or the content cast gives null.
        /// </summary>
        private void btnCollapse_Click(object sender, EventArgs e)
        {
            TransparentButton button = (TransparentButton)sender;
            Control content = (Control)button.Tag;
            // The new state is the opposite of the content's current Visible value, so each call
            // flips the section.
            SetSectionExpanded(content, button, !content.Visible);
        }

        /// <summary>
        /// A square of gripSize is drawn half outside the bottom-right corner of the clip
        /// rectangle. With gripSize 8, a 4×4 corner shows.
        /// </summary>
        private void edComment_Paint(object sender, PaintEventArgs e)
        {
            // A new brush is made and disposed with each paint.
            using (SolidBrush brush = new SolidBrush(borderColor))
                e.Graphics.FillRectangle(brush,
                                         new Rectangle(e.ClipRectangle.Width - gripSize / 2,
                                                       e.ClipRectangle.Height - gripSize / 2, gripSize, gripSize));
        }

        /// <summary>
        /// While captured, the box sizes to the cursor position. Its MinimumSize and MaximumSize
        /// limit this to between 240×24 and 700×60. The corner cursor marks the grip zone, which is
        /// the last 8 pixels in both directions.
        /// </summary>
        private void edComment_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            if (control.Capture)
            {
                // e.X and e.Y are relative to the box, so its new size is the cursor position. A
                // cursor at (350, 40) gives 350×40, and a cursor at (100, 10) is raised to the
                // 240×24 minimum.
                control.Size = new Size(e.X, e.Y);
                return;
            }
            // For a 400×24 box, the grip zone is X above 392 and Y above 16.
            if (e.X > control.Width - gripSize && e.Y > control.Height - gripSize)
            {
                control.Cursor = Cursors.SizeNWSE;
                return;
            }
            control.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Capture starts only when the cursor already shows the grip. MouseMove sets that cursor.
        /// </summary>
        private void edComment_MouseDown(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            if (control.Cursor == Cursors.SizeNWSE)
            {
                control.Capture = true;
            }
        }

        private void edComment_MouseUp(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            // While captured, MouseMove returns before it resets the cursor, so the cursor still
            // shows the grip here and the capture is released.
            if (control.Cursor == Cursors.SizeNWSE)
            {
                control.Capture = false;
            }
        }

        private void btnGetLatest_Click(object sender, EventArgs e)
        {
            presenter.GetLatest();
        }

        private void btnCommit_Click(object sender, EventArgs e)
        {
            presenter.Commit();
        }

        /// <summary>
        /// Unlike the other sections, this one is expanded again whenever conflicts exist, so they
        /// can't stay hidden in a collapsed section.
        /// </summary>
        private void ConflictItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            ICollection collection = (ICollection)sender;
            if (collection.Count > 0)
            {
                tlpConflict.Visible = true;
                // Kind is Right only after SetSectionExpanded collapsed the grid, so it serves as
                // the collapsed flag.
                bool wasCollapsed = (btnCollapseConflict.Kind == ButtonPredefines.Right);
                if (wasCollapsed)
                {
                    // The click handler is reused, so the grid's visibility and the arrow change
                    // together.
                    btnCollapse_Click(btnCollapseConflict, EventArgs.Empty);
                }

                // Columns, height and header are refit only when rows exist. An empty list just
                // hides the section.
                FitColumns(colConflictChangeType, colConflictType, colConflictOwner);
                UpdateGridHeight(gridConflict);
                UpdateConflictHeaderText();
            }
            else
            {
                tlpConflict.Visible = false;
            }
        }

        /// <summary>
        /// The collapse button is disabled for an empty list. The section itself is hidden then,
        /// and nothing is refit.
        /// </summary>
        private void GetLatestItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            ICollection collection = (ICollection)sender;
            btnCollapseGetLatest.Enabled = (collection.Count > 0);

            if (collection.Count == 0)
            {
                tlpGetLatest.Visible = false;
                return;
            }

            tlpGetLatest.Visible = true;
            FitColumns(colGetLatestChangeType, colGetLatestType, colGetLatestOwner);
            UpdateGridHeight(gridGetLatest);
            UpdateGetLatestHeaderText();
        }

        /// <summary>
        /// Same flow as GetLatestItems_ListChanged, applied to the commit list and its section.
        /// </summary>
        private void CommitItems_ListChanged(object sender, ListChangedEventArgs e)
        {
            ICollection collection = (ICollection)sender;
            btnCollapseCommit.Enabled = (collection.Count > 0);

            if (collection.Count == 0)
            {
                this.tlpCommit.Visible = false;
                return;
            }

            this.tlpCommit.Visible = true;
            FitColumns(colCommitChangeType, colCommitType, colCommitOwner);
            UpdateGridHeight(gridCommit);
            UpdateCommitHeaderText();
        }

        /// <summary>
        /// Each click on a check box is posted to the list at once. CellValueChanged and the header
        /// counts then update without leaving the cell.
        /// </summary>
        private void repositoryCheck_EditValueChanged(object sender, EventArgs e)
        {
            // All three check editors share this handler, and it doesn't look at the sender, so
            // every view is posted.
            this.gridViewGetLatest.PostEditor();
            this.gridViewConflict.PostEditor();
            this.gridViewCommit.PostEditor();
        }

        /// <summary>
        /// This recounts the header after each single cell change. It is detached while a header
        /// toggle changes every row.
        /// </summary>
        private void gridViewConflict_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.UpdateConflictHeaderText();
        }

        private void gridViewGetLatest_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.UpdateGetLatestHeaderText();
        }

        private void gridViewCommit_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.UpdateCommitHeaderText();
        }

        /// <summary>
        /// The grid raises BeforeHeaderCheckToggle first, which unhooks the per-cell handler. After
        /// toggling all rows, the handler is hooked back on and the header is recounted once, not
        /// once per row.
        /// </summary>
        private void gridViewCommit_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewCommit.CellValueChanged += new CellValueChangedEventHandler(this.gridViewCommit_CellValueChanged);
            this.UpdateCommitHeaderText();
        }

        /// <summary>
        /// Same rehook and single recount as the commit grid's handler.
        /// </summary>
        private void gridViewGetLatest_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewGetLatest.CellValueChanged += new CellValueChangedEventHandler(this.gridViewGetLatest_CellValueChanged);
            this.UpdateGetLatestHeaderText();
        }

        /// <summary>
        /// Same rehook and single recount as the commit grid's handler.
        /// </summary>
        private void gridViewConflict_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewConflict.CellValueChanged += new CellValueChangedEventHandler(this.gridViewConflict_CellValueChanged);
            this.UpdateConflictHeaderText();
        }

        /// <summary>
        /// This must be paired with the HeaderCheckToggled handler, which rehooks the per-cell
        /// handler. If that event is skipped, single-cell edits stop updating the header.
        /// </summary>
        private void gridViewCommit_BeforeHeaderCheckToggle(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewCommit.CellValueChanged -= new CellValueChangedEventHandler(this.gridViewCommit_CellValueChanged);
        }

        /// <summary>
        /// Same unhook as the commit grid's version, for the remote grid.
        /// </summary>
        private void gridViewGetLatest_BeforeHeaderCheckToggle(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewGetLatest.CellValueChanged -= new CellValueChangedEventHandler(this.gridViewGetLatest_CellValueChanged);
        }

        /// <summary>
        /// Same unhook as the commit grid's version, for the conflict grid.
        /// </summary>
        private void gridViewConflict_BeforeHeaderCheckToggle(object sender, HeaderCheckToggledEventArgs e)
        {
            this.gridViewConflict.CellValueChanged -= new CellValueChangedEventHandler(this.gridViewConflict_CellValueChanged);
        }

        /// <summary>
        /// AllowGrayed lets a user click cycle the box into Indeterminate. That is turned into
        /// Unchecked, which raises this handler again and unchecks every item.
        /// </summary>
        private void chkIncludeAllGetLatest_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.chkIncludeAllGetLatest.CheckState == CheckState.Indeterminate)
            {
                // Setting Unchecked here raises CheckStateChanged again, and that second call
                // takes the else branch.
                this.chkIncludeAllGetLatest.CheckState = CheckState.Unchecked;
            }
            else
            {
                // The items are changed in the list first. The grid is then refreshed and its cell
                // check states are synced before the header is recounted.
                this.presenter.SetGetLatestItemsChecked(this.chkIncludeAllGetLatest.CheckState == CheckState.Checked);
                this.gridViewGetLatest.RefreshData();
                this.gridViewGetLatest.UpdateAllCheckStates();
                this.UpdateGetLatestHeaderText();
            }
        }

        /// <summary>
        /// Same flow as the remote checkbox handler. The presenter changes the commit items, and
        /// the commit grid is refreshed and recounted.
        /// </summary>
        private void chkIncludeAllCommit_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.chkIncludeAllCommit.CheckState == CheckState.Indeterminate)
            {
                this.chkIncludeAllCommit.CheckState = CheckState.Unchecked;
            }
            else
            {
                this.presenter.SetCommitItemsChecked(this.chkIncludeAllCommit.CheckState == CheckState.Checked);
                this.gridViewCommit.RefreshData();
                this.gridViewCommit.UpdateAllCheckStates();
                this.UpdateCommitHeaderText();
            }
        }

        /// <summary>
        /// Same flow as the remote checkbox handler. The presenter changes the conflict items, and
        /// the conflict grid is refreshed and recounted.
        /// </summary>
        private void chkIncludeAllConflict_CheckStateChanged(object sender, EventArgs e)
        {
            if (this.chkIncludeAllConflict.CheckState == CheckState.Indeterminate)
            {
                this.chkIncludeAllConflict.CheckState = CheckState.Unchecked;
            }
            else
            {
                this.presenter.SetConflictItemsChecked(this.chkIncludeAllConflict.CheckState == CheckState.Checked);
                this.gridViewConflict.RefreshData();
                this.gridViewConflict.UpdateAllCheckStates();
                this.UpdateConflictHeaderText();
            }
        }

        /// <summary>
        /// All three views share this handler. The row handle is mapped to a list index because
        /// sorting can make them differ: after a sort, handle 0 may show list item 3.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            GridView gridView = (GridView)sender;
            this.presenter.ShowSelectedItemDiff((IList)gridView.DataSource, gridView.GetDataSourceRowIndex(e.FocusedRowHandle));
        }

        /// <summary>
        /// Focusing one grid clears the selection in the other two. This keeps SaveSelection and
        /// the diff pane bound to a single list.
        /// </summary>
        private void gridView_GotFocus(object sender, EventArgs e)
        {
            GridView gridView = (GridView)sender;

            if (gridView == this.gridViewCommit)
            {
                this.gridViewConflict.ClearSelection();
                this.gridViewGetLatest.ClearSelection();
            }
            else if (gridView == this.gridViewConflict)
            {
                this.gridViewCommit.ClearSelection();
                this.gridViewGetLatest.ClearSelection();
            }
            else if (gridView == this.gridViewGetLatest)
            {
                this.gridViewCommit.ClearSelection();
                this.gridViewConflict.ClearSelection();
            }
            // FocusedRowChanged doesn't fire when a grid only gains focus, so the diff is updated
            // here for the row the grid already had focused.
            this.presenter.ShowSelectedItemDiff((IList)gridView.DataSource, gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle));
        }

        /// <summary>
        /// The selection is saved before resolving and restored even if resolving throws, so focus
        /// and the diff pane stay on a row.
        /// </summary>
        private void btnTakeMine_Click(object sender, EventArgs e)
        {
            SaveSelection();
            try
            {
                presenter.ResolveConflictsMine();
            }
            finally
            {
                RestoreSelection();
            }
        }

        /// <summary>
        /// Same save, resolve and restore pattern as btnTakeMine_Click, taking the other side of
        /// each conflict.
        /// </summary>
        private void btnTakeTheirs_Click(object sender, EventArgs e)
        {
            SaveSelection();
            try
            {
                presenter.ResolveConflictsTheirs();
            }
            finally
            {
                RestoreSelection();
            }
        }

        /// <summary>
        /// The link lives in the label's HTML text. A click refreshes the items just as the Refresh
        /// menu item does.
        /// </summary>
        private void lbNoObjects_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
        {
            presenter.RefreshItems();
        }

        /// <summary>
        /// A filter change alters the number of visible rows, so the grid's height is recalculated.
        /// </summary>
        private void gridView_ColumnFilterChanged(object sender, EventArgs e)
        {
            UpdateGridHeight(((GridView)sender).GridControl);
        }

        private void chkIncludeAll_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            TransparentButton collapseButton;
            // Each header checkbox is mapped to the collapse button of its own section.
            if (sender == this.chkIncludeAllCommit)
            {
                collapseButton = this.btnCollapseCommit;
            }
            else if (sender == this.chkIncludeAllConflict)
            {
                collapseButton = this.btnCollapseConflict;
            }
            else if (sender == this.chkIncludeAllGetLatest)
            {
                collapseButton = this.btnCollapseGetLatest;
            }
            else
            {
                throw new ArgumentException("Unknown control.");
            }
            // Right expands a collapsed section and Left collapses an expanded one. The other
            // combinations do nothing.
            if (e.KeyCode == Keys.Right && collapseButton.Kind == ButtonPredefines.Right || e.KeyCode == Keys.Left && collapseButton.Kind == ButtonPredefines.Down)
            {
                this.btnCollapse_Click(collapseButton, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The menu that opened the item picks the grid. Any other menu falls back to the commit
        /// grid. Each selected row handle is mapped to its index in the list.
        /// </summary>
        private void barButtonItemHistory_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<ComparisonItems.IComparisonItem> list = new List<ComparisonItems.IComparisonItem>();
            // LinkedObject is the popup menu the item was clicked in. The same history item is
            // linked into all three grid menus.
            if (e.Link.LinkedObject == this.popupMenuConflict)
            {
                int[] selectedRows = this.gridViewConflict.GetSelectedRows();
                for (int i = 0; i < selectedRows.Length; i++)
                {
                    int rowHandle = selectedRows[i];
                    // Selected row handles are mapped to list indexes before the list is read.
                    // After a sort, handles 0 and 2 may map to list items 4 and 1.
                    list.Add((ComparisonItems.IComparisonItem)this.presenter.GetConflictItems()[this.gridViewConflict.GetDataSourceRowIndex(rowHandle)]);
                }
            }
            else if (e.Link.LinkedObject == this.popupMenuGetLatest)
            {
                int[] selectedRows = this.gridViewGetLatest.GetSelectedRows();
                for (int j = 0; j < selectedRows.Length; j++)
                {
                    int rowHandle = selectedRows[j];
                    list.Add((ComparisonItems.IComparisonItem)this.presenter.GetLatestItems()[this.gridViewGetLatest.GetDataSourceRowIndex(rowHandle)]);
                }
            }
            else
            {
                int[] selectedRows = this.gridViewCommit.GetSelectedRows();
                for (int k = 0; k < selectedRows.Length; k++)
                {
                    int rowHandle = selectedRows[k];
                    list.Add((ComparisonItems.IComparisonItem)this.presenter.GetCommitItems()[this.gridViewCommit.GetDataSourceRowIndex(rowHandle)]);
                }
            }
            // The list may be empty when no rows are selected. It is passed on as is.
            this.presenter.ShowHistory(list);
        }

        private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.presenter.RefreshItems();
        }

        private void barButtonItemSettings_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.presenter.DoEditSettings();
        }

        /// <summary>
        /// A grid's own Visible flag is what the collapse buttons toggle, so it is treated as the
        /// expanded state.
        /// </summary>
        private void barButtonItemExpandAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (!this.gridConflict.Visible)
            {
                this.SetSectionExpanded(this.gridConflict, this.btnCollapseConflict, true);
            }
            if (!this.gridGetLatest.Visible)
            {
                this.SetSectionExpanded(this.gridGetLatest, this.btnCollapseGetLatest, true);
            }
            if (!this.gridCommit.Visible)
            {
                this.SetSectionExpanded(this.gridCommit, this.btnCollapseCommit, true);
            }
        }

        /// <summary>
        /// Only the grids are hidden, so each header stays on screen and can expand its section
        /// again.
        /// </summary>
        private void barButtonItemCollapseAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (this.gridConflict.Visible)
            {
                this.SetSectionExpanded(this.gridConflict, this.btnCollapseConflict, false);
            }
            if (this.gridGetLatest.Visible)
            {
                this.SetSectionExpanded(this.gridGetLatest, this.btnCollapseGetLatest, false);
            }
            if (this.gridCommit.Visible)
            {
                this.SetSectionExpanded(this.gridCommit, this.btnCollapseCommit, false);
            }
        }

        private void chkIncludeAll_InputKeyRequested(object sender, PreviewKeyDownEventArgs e)
        {
            if (sender != this.chkIncludeAllCommit && sender != this.chkIncludeAllConflict && sender != this.chkIncludeAllGetLatest)
            {
                throw new ArgumentException("Unknown control.");
            }
            // Only Left and Right are claimed, so they reach PreviewKeyDown and collapse or expand
            // the section. Up and Down are left to the navigator.
            e.IsInputKey = (e.KeyCode == Keys.Right || e.KeyCode == Keys.Left);
        }

        /// <summary>
        /// Type columns use SortMode Custom. They are ordered by the compared objects, not by the
        /// type text.
        /// </summary>
        private void gridView_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // Other columns are left with Handled unset, so the grid sorts them by their values.
            if (e.Column == this.colCommitType || e.Column == this.colGetLatestType || e.Column == this.colConflictType)
            {
                // A new comparer is built for every row pair. The descending flag comes from the
                // column's current sort order.
                ComparisonObjectComparer comparer = new ComparisonObjectComparer(null, e.SortOrder == ColumnSortOrder.Descending);
                int num = comparer.Compare(((ComparisonItems.IComparisonItem)e.RowObject1).Item, ((ComparisonItems.IComparisonItem)e.RowObject2).Item);
                e.Result = num;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Designer layout. The split container holds the scrolling grid sections in its upper
        /// panel and the diff host in its fixed lower panel. The three sections are stacked in
        /// tlpContent rows 1 to 3 (conflict, remote, commit), and all of them start hidden until a
        /// ListChanged handler shows them. The check, type and change-type columns get fixed widths
        /// or custom sorting, and the event handlers are wired.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer = new SplitContainerControl();
            this.borderBottom = new BorderControl();
            this.scrollableControl = new XtraScrollableControl();
            this.tlpContent = new TableLayoutPanel();
            this.tlpConflict = new TableLayoutPanel();
            this.gridConflict = new CustomGridControl();
            this.gridViewConflict = new CheckColumnGridView();
            this.colConflictCheck = new GridColumn();
            this.repositoryConflictCheck = new RepositoryItemCheckEdit();
            this.colConflictChangeType = new GridColumn();
            this.repositoryConflictChangeType = new RepositoryItemImageComboBox();
            this.colConflictType = new GridColumn();
            this.repositoryConflictType = new RepositoryItemImageComboBox();
            this.colConflictName = new GridColumn();
            this.colConflictOwner = new GridColumn();
            this.popupMenuConflict = new PopupMenu(this.components);
            this.barButtonItemHistory = new BarButtonItem();
            this.barButtonItemRefresh = new BarButtonItem();
            this.barButtonItemSettings = new BarButtonItem();
            this.barButtonItemCollapseAll = new BarButtonItem();
            this.barButtonItemExpandAll = new BarButtonItem();
            this.barManager = new BarManager(this.components);
            this.barDockControlTop = new BarDockControl();
            this.barDockControlBottom = new BarDockControl();
            this.barDockControlLeft = new BarDockControl();
            this.barDockControlRight = new BarDockControl();
            this.tlpConflictHeader = new TableLayoutPanel();
            this.chkIncludeAllConflict = new PreviewKeyCheckEdit();
            this.pnConflictHeaderColorBox = new Panel();
            this.btnCollapseConflict = new TransparentButton();
            this.btnTakeMine = new SimpleButton();
            this.btnTakeTheirs = new SimpleButton();
            this.btnMerge = new SimpleButton();
            this.tlpGetLatest = new TableLayoutPanel();
            this.gridGetLatest = new CustomGridControl();
            this.gridViewGetLatest = new CheckColumnGridView();
            this.colGetLatestCheck = new GridColumn();
            this.repositoryGetLatestCheck = new RepositoryItemCheckEdit();
            this.colGetLatestType = new GridColumn();
            this.repositoryGetLatestType = new RepositoryItemImageComboBox();
            this.colGetLatestName = new GridColumn();
            this.colGetLatestChangeType = new GridColumn();
            this.repositoryGetLatestChangeType = new RepositoryItemImageComboBox();
            this.colGetLatestOwner = new GridColumn();
            this.popupMenuGetLatest = new PopupMenu(this.components);
            this.tlpGetLatestHeader = new TableLayoutPanel();
            this.chkIncludeAllGetLatest = new PreviewKeyCheckEdit();
            this.pnGetLatestHeaderColorBox = new Panel();
            this.btnCollapseGetLatest = new TransparentButton();
            this.btnGetLatest = new SimpleButton();
            this.tlpCommit = new TableLayoutPanel();
            this.gridCommit = new CustomGridControl();
            this.gridViewCommit = new CheckColumnGridView();
            this.colCommitType = new GridColumn();
            this.repositoryCommitType = new RepositoryItemImageComboBox();
            this.colCommitName = new GridColumn();
            this.colCommitCheck = new GridColumn();
            this.repositoryCommitCheckEdit = new RepositoryItemCheckEdit();
            this.colCommitChangeType = new GridColumn();
            this.repositoryCommitChangeType = new RepositoryItemImageComboBox();
            this.colCommitOwner = new GridColumn();
            this.popupMenuCommit = new PopupMenu(this.components);
            this.tlpCommitHeader = new TableLayoutPanel();
            this.chkIncludeAllCommit = new PreviewKeyCheckEdit();
            this.pnCommitHeaderColorBox = new Panel();
            this.btnCollapseCommit = new TransparentButton();
            this.btnCommit = new DropDownButton();
            this.edComment = new MemoEdit();
            this.textCompareHost = new TextCompareHostControl();
            this.popupMenuGridHeader = new PopupMenu(this.components);
            this.lbNoObjects = new LabelControl();
            ((ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.SuspendLayout();
            this.scrollableControl.SuspendLayout();
            this.tlpContent.SuspendLayout();
            this.tlpConflict.SuspendLayout();
            ((ISupportInitialize)(this.gridConflict)).BeginInit();
            ((ISupportInitialize)(this.gridViewConflict)).BeginInit();
            ((ISupportInitialize)(this.repositoryConflictCheck)).BeginInit();
            ((ISupportInitialize)(this.repositoryConflictChangeType)).BeginInit();
            ((ISupportInitialize)(this.repositoryConflictType)).BeginInit();
            ((ISupportInitialize)(this.popupMenuConflict)).BeginInit();
            ((ISupportInitialize)(this.barManager)).BeginInit();
            this.tlpConflictHeader.SuspendLayout();
            ((ISupportInitialize)(this.chkIncludeAllConflict)).BeginInit();
            ((ISupportInitialize)(this.chkIncludeAllConflict.Properties)).BeginInit();
            this.tlpGetLatest.SuspendLayout();
            ((ISupportInitialize)(this.gridGetLatest)).BeginInit();
            ((ISupportInitialize)(this.gridViewGetLatest)).BeginInit();
            ((ISupportInitialize)(this.repositoryGetLatestCheck)).BeginInit();
            ((ISupportInitialize)(this.repositoryGetLatestType)).BeginInit();
            ((ISupportInitialize)(this.repositoryGetLatestChangeType)).BeginInit();
            ((ISupportInitialize)(this.popupMenuGetLatest)).BeginInit();
            this.tlpGetLatestHeader.SuspendLayout();
            ((ISupportInitialize)(this.chkIncludeAllGetLatest)).BeginInit();
            ((ISupportInitialize)(this.chkIncludeAllGetLatest.Properties)).BeginInit();
            this.tlpCommit.SuspendLayout();
            ((ISupportInitialize)(this.gridCommit)).BeginInit();
            ((ISupportInitialize)(this.gridViewCommit)).BeginInit();
            ((ISupportInitialize)(this.repositoryCommitType)).BeginInit();
            ((ISupportInitialize)(this.repositoryCommitCheckEdit)).BeginInit();
            ((ISupportInitialize)(this.repositoryCommitChangeType)).BeginInit();
            ((ISupportInitialize)(this.popupMenuCommit)).BeginInit();
            this.tlpCommitHeader.SuspendLayout();
            ((ISupportInitialize)(this.chkIncludeAllCommit)).BeginInit();
            ((ISupportInitialize)(this.chkIncludeAllCommit.Properties)).BeginInit();
            ((ISupportInitialize)(this.edComment)).BeginInit();
            ((ISupportInitialize)(this.edComment.Properties)).BeginInit();
            ((ISupportInitialize)(this.popupMenuGridHeader)).BeginInit();
            this.SuspendLayout();
            //
            // splitContainer
            //
            this.splitContainer.Dock = DockStyle.Fill;
            this.splitContainer.FixedPanel = SplitFixedPanel.Panel2;
            this.splitContainer.Horizontal = false;
            this.splitContainer.Location = new Point(0, 0);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.borderBottom);
            this.splitContainer.Panel1.Controls.Add(this.scrollableControl);
            this.splitContainer.Panel2.Controls.Add(this.textCompareHost);
            this.splitContainer.Size = new Size(995, 783);
            this.splitContainer.SplitterPosition = 209;
            this.splitContainer.TabIndex = 4;
            //
            // borderBottom
            //
            this.borderBottom.Dock = DockStyle.Bottom;
            this.borderBottom.Location = new Point(0, 567);
            this.borderBottom.Name = "borderBottom";
            this.borderBottom.Size = new Size(995, 1);
            this.borderBottom.TabIndex = 6;
            //
            // scrollableControl
            //
            this.scrollableControl.Controls.Add(this.tlpContent);
            this.scrollableControl.Dock = DockStyle.Fill;
            this.scrollableControl.Location = new Point(0, 0);
            this.scrollableControl.Name = "scrollableControl";
            this.scrollableControl.Size = new Size(995, 568);
            this.scrollableControl.TabIndex = 5;
            //
            // tlpContent
            //
            this.tlpContent.AutoSize = true;
            this.tlpContent.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpContent.ColumnCount = 1;
            this.tlpContent.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpContent.Controls.Add(this.tlpConflict, 0, 1);
            this.tlpContent.Controls.Add(this.tlpGetLatest, 0, 2);
            this.tlpContent.Controls.Add(this.tlpCommit, 0, 3);
            this.tlpContent.Dock = DockStyle.Top;
            this.tlpContent.Location = new Point(0, 0);
            this.tlpContent.Margin = new Padding(0);
            this.tlpContent.Name = "tlpContent";
            this.tlpContent.RowCount = 4;
            this.tlpContent.RowStyles.Add(new RowStyle());
            this.tlpContent.RowStyles.Add(new RowStyle());
            this.tlpContent.RowStyles.Add(new RowStyle());
            this.tlpContent.RowStyles.Add(new RowStyle());
            this.tlpContent.Size = new Size(995, 490);
            this.tlpContent.TabIndex = 4;
            //
            // tlpConflict
            //
            this.tlpConflict.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpConflict.AutoSize = true;
            this.tlpConflict.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpConflict.ColumnCount = 1;
            this.tlpConflict.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpConflict.Controls.Add(this.gridConflict, 0, 1);
            this.tlpConflict.Controls.Add(this.tlpConflictHeader, 0, 0);
            this.tlpConflict.Location = new Point(0, 0);
            this.tlpConflict.Margin = new Padding(0);
            this.tlpConflict.Name = "tlpConflict";
            this.tlpConflict.RowCount = 2;
            this.tlpConflict.RowStyles.Add(new RowStyle());
            this.tlpConflict.RowStyles.Add(new RowStyle());
            this.tlpConflict.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpConflict.Size = new Size(995, 159);
            this.tlpConflict.TabIndex = 4;
            this.tlpConflict.Visible = false;
            //
            // gridConflict
            //
            this.gridConflict.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpConflict.SetColumnSpan(this.gridConflict, 2);
            this.gridConflict.CurrentPageOffset = 0;
            this.gridConflict.EditImmediatelly = false;
            this.gridConflict.Location = new Point(0, 36);
            this.gridConflict.MainView = this.gridViewConflict;
            this.gridConflict.Margin = new Padding(0);
            this.gridConflict.Name = "gridConflict";
            this.gridConflict.PopupMenu = this.popupMenuConflict;
            this.gridConflict.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryConflictCheck,
                this.repositoryConflictType,
                this.repositoryConflictChangeType});
            this.gridConflict.Size = new Size(995, 123);
            this.gridConflict.TabIndex = 5;
            this.gridConflict.UseDisabledStatePainter = false;
            this.gridConflict.ViewCollection.AddRange(new BaseView[] {
                this.gridViewConflict});
            //
            // gridViewConflict
            //
            this.gridViewConflict.AllowEditorNullInput = false;
            this.gridViewConflict.AllowReorderingDuringCustomization = false;
            this.gridViewConflict.AlwaysShowHint = true;
            this.gridViewConflict.BestFitMaxColumnsCount = ((ushort)(0));
            this.gridViewConflict.BestFitMaxRowCount = -1;
            this.gridViewConflict.BorderStyle = BorderStyles.NoBorder;
            this.gridViewConflict.ColumnPanelRowHeight = 0;
            this.gridViewConflict.Columns.AddRange(new GridColumn[] {
                this.colConflictCheck,
                this.colConflictChangeType,
                this.colConflictType,
                this.colConflictName,
                this.colConflictOwner});
            this.gridViewConflict.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gridViewConflict.DoubleClickSupressesClick = false;
            this.gridViewConflict.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridViewConflict.GridControl = this.gridConflict;
            this.gridViewConflict.GroupFormat = "[#image]{1} {2}";
            this.gridViewConflict.GroupRowHeight = 32;
            this.gridViewConflict.KeepSelection = false;
            this.gridViewConflict.Name = "gridViewConflict";
            this.gridViewConflict.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewConflict.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewConflict.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewConflict.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridViewConflict.OptionsView.ShowGroupPanel = false;
            this.gridViewConflict.OptionsView.ShowIndicator = false;
            this.gridViewConflict.OptionsView.WaitAnimationOptions = WaitAnimationOptions.Panel;
            this.gridViewConflict.RowHeight = 0;
            this.gridViewConflict.SimulateMultiCheck = true;
            this.gridViewConflict.UseGdiPlusPainter = false;
            this.gridViewConflict.VertScrollVisibility = ScrollVisibility.Never;
            this.gridViewConflict.BeforeHeaderCheckToggle += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewConflict_BeforeHeaderCheckToggle);
            this.gridViewConflict.HeaderCheckToggled += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewConflict_HeaderCheckToggled);
            this.gridViewConflict.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridViewConflict.CellValueChanged += new CellValueChangedEventHandler(this.gridViewConflict_CellValueChanged);
            this.gridViewConflict.ColumnFilterChanged += new EventHandler(this.gridView_ColumnFilterChanged);
            this.gridViewConflict.CustomColumnSort += new CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            this.gridViewConflict.GotFocus += new EventHandler(this.gridView_GotFocus);
            //
            // colConflictCheck
            //
            this.colConflictCheck.ColumnEdit = this.repositoryConflictCheck;
            this.colConflictCheck.MaxWidth = 24;
            this.colConflictCheck.MinWidth = 24;
            this.colConflictCheck.Name = "colConflictCheck";
            this.colConflictCheck.OptionsColumn.AllowSize = false;
            this.colConflictCheck.OptionsColumn.ShowCaption = false;
            this.colConflictCheck.Visible = true;
            this.colConflictCheck.VisibleIndex = 0;
            this.colConflictCheck.Width = 24;
            //
            // repositoryConflictCheck
            //
            this.repositoryConflictCheck.AutoHeight = false;
            this.repositoryConflictCheck.Caption = "Check";
            this.repositoryConflictCheck.Name = "repositoryConflictCheck";
            this.repositoryConflictCheck.EditValueChanged += new EventHandler(this.repositoryCheck_EditValueChanged);
            //
            // colConflictChangeType
            //
            this.colConflictChangeType.Caption = "Change Type";
            this.colConflictChangeType.ColumnEdit = this.repositoryConflictChangeType;
            this.colConflictChangeType.Name = "colConflictChangeType";
            this.colConflictChangeType.OptionsColumn.AllowEdit = false;
            this.colConflictChangeType.Visible = true;
            this.colConflictChangeType.VisibleIndex = 1;
            this.colConflictChangeType.Width = 91;
            //
            // repositoryConflictChangeType
            //
            this.repositoryConflictChangeType.AutoHeight = false;
            this.repositoryConflictChangeType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryConflictChangeType.Name = "repositoryConflictChangeType";
            //
            // colConflictType
            //
            this.colConflictType.Caption = "Type";
            this.colConflictType.ColumnEdit = this.repositoryConflictType;
            this.colConflictType.Name = "colConflictType";
            this.colConflictType.OptionsColumn.AllowEdit = false;
            this.colConflictType.SortMode = ColumnSortMode.Custom;
            this.colConflictType.Visible = true;
            this.colConflictType.VisibleIndex = 2;
            this.colConflictType.Width = 120;
            //
            // repositoryConflictType
            //
            this.repositoryConflictType.AutoHeight = false;
            this.repositoryConflictType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryConflictType.Name = "repositoryConflictType";
            //
            // colConflictName
            //
            this.colConflictName.Caption = "Name";
            this.colConflictName.Name = "colConflictName";
            this.colConflictName.OptionsColumn.AllowEdit = false;
            this.colConflictName.Visible = true;
            this.colConflictName.VisibleIndex = 3;
            this.colConflictName.Width = 682;
            //
            // colConflictOwner
            //
            this.colConflictOwner.Caption = "Owner";
            this.colConflictOwner.Name = "colConflictOwner";
            this.colConflictOwner.OptionsColumn.AllowEdit = false;
            this.colConflictOwner.Visible = true;
            this.colConflictOwner.VisibleIndex = 4;
            //
            // popupMenuConflict
            //
            this.popupMenuConflict.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonItemHistory),
                new LinkPersistInfo(this.barButtonItemRefresh, true),
                new LinkPersistInfo(this.barButtonItemSettings),
                new LinkPersistInfo(this.barButtonItemCollapseAll, true),
                new LinkPersistInfo(this.barButtonItemExpandAll)});
            this.popupMenuConflict.Manager = this.barManager;
            this.popupMenuConflict.Name = "popupMenuConflict";
            //
            // barButtonItemHistory
            //
            this.barButtonItemHistory.Caption = "View Changes &History";
            this.barButtonItemHistory.Id = 0;
            this.barButtonItemHistory.Name = "barButtonItemHistory";
            this.barButtonItemHistory.ItemClick += new ItemClickEventHandler(this.barButtonItemHistory_ItemClick);
            //
            // barButtonItemRefresh
            //
            this.barButtonItemRefresh.Caption = "&Refresh";
            this.barButtonItemRefresh.Id = 1;
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            this.barButtonItemRefresh.ItemClick += new ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            //
            // barButtonItemSettings
            //
            this.barButtonItemSettings.Caption = "&Settings";
            this.barButtonItemSettings.Id = 2;
            this.barButtonItemSettings.Name = "barButtonItemSettings";
            this.barButtonItemSettings.ItemClick += new ItemClickEventHandler(this.barButtonItemSettings_ItemClick);
            //
            // barButtonItemCollapseAll
            //
            this.barButtonItemCollapseAll.Caption = "C&ollapse All";
            this.barButtonItemCollapseAll.Id = 3;
            this.barButtonItemCollapseAll.Name = "barButtonItemCollapseAll";
            this.barButtonItemCollapseAll.ItemClick += new ItemClickEventHandler(this.barButtonItemCollapseAll_ItemClick);
            //
            // barButtonItemExpandAll
            //
            this.barButtonItemExpandAll.Caption = "&Expand All";
            this.barButtonItemExpandAll.Id = 4;
            this.barButtonItemExpandAll.Name = "barButtonItemExpandAll";
            this.barButtonItemExpandAll.ItemClick += new ItemClickEventHandler(this.barButtonItemExpandAll_ItemClick);
            //
            // barManager
            //
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new BarItem[] {
                this.barButtonItemHistory,
                this.barButtonItemRefresh,
                this.barButtonItemSettings,
                this.barButtonItemCollapseAll,
                this.barButtonItemExpandAll});
            this.barManager.MaxItemId = 5;
            //
            // barDockControlTop
            //
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = DockStyle.Top;
            this.barDockControlTop.Location = new Point(0, 0);
            this.barDockControlTop.Size = new Size(995, 0);
            //
            // barDockControlBottom
            //
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = DockStyle.Bottom;
            this.barDockControlBottom.Location = new Point(0, 783);
            this.barDockControlBottom.Size = new Size(995, 0);
            //
            // barDockControlLeft
            //
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = DockStyle.Left;
            this.barDockControlLeft.Location = new Point(0, 0);
            this.barDockControlLeft.Size = new Size(0, 783);
            //
            // barDockControlRight
            //
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = DockStyle.Right;
            this.barDockControlRight.Location = new Point(995, 0);
            this.barDockControlRight.Size = new Size(0, 783);
            //
            // tlpConflictHeader
            //
            this.tlpConflictHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpConflictHeader.AutoSize = true;
            this.tlpConflictHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpConflictHeader.ColumnCount = 7;
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpConflictHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tlpConflictHeader.Controls.Add(this.chkIncludeAllConflict, 2, 0);
            this.tlpConflictHeader.Controls.Add(this.pnConflictHeaderColorBox, 0, 0);
            this.tlpConflictHeader.Controls.Add(this.btnCollapseConflict, 1, 0);
            this.tlpConflictHeader.Controls.Add(this.btnTakeMine, 3, 0);
            this.tlpConflictHeader.Controls.Add(this.btnTakeTheirs, 4, 0);
            this.tlpConflictHeader.Controls.Add(this.btnMerge, 5, 0);
            this.tlpConflictHeader.Location = new Point(0, 0);
            this.tlpConflictHeader.Margin = new Padding(0);
            this.tlpConflictHeader.Name = "tlpConflictHeader";
            this.tlpConflictHeader.RowCount = 1;
            this.tlpConflictHeader.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpConflictHeader.Size = new Size(995, 36);
            this.tlpConflictHeader.TabIndex = 2;
            this.tlpConflictHeader.MouseUp += new MouseEventHandler(this.header_MouseUp);
            //
            // chkIncludeAllConflict
            //
            this.chkIncludeAllConflict.Anchor = AnchorStyles.Left;
            this.chkIncludeAllConflict.Location = new Point(43, 8);
            this.chkIncludeAllConflict.Name = "chkIncludeAllConflict";
            this.chkIncludeAllConflict.Properties.AllowGrayed = true;
            this.chkIncludeAllConflict.Properties.AllowHtmlDraw = DefaultBoolean.True;
            this.chkIncludeAllConflict.Properties.Appearance.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.chkIncludeAllConflict.Properties.Appearance.Options.UseFont = true;
            this.chkIncludeAllConflict.Properties.AutoWidth = true;
            this.chkIncludeAllConflict.Properties.Caption = "";
            this.chkIncludeAllConflict.Size = new Size(19, 19);
            this.chkIncludeAllConflict.TabIndex = 1;
            this.chkIncludeAllConflict.InputKeyRequested += new EventHandler<PreviewKeyDownEventArgs>(this.chkIncludeAll_InputKeyRequested);
            this.chkIncludeAllConflict.CheckStateChanged += new EventHandler(this.chkIncludeAllConflict_CheckStateChanged);
            this.chkIncludeAllConflict.PreviewKeyDown += new PreviewKeyDownEventHandler(this.chkIncludeAll_PreviewKeyDown);
            //
            // pnConflictHeaderColorBox
            //
            this.pnConflictHeaderColorBox.Dock = DockStyle.Fill;
            this.pnConflictHeaderColorBox.Location = new Point(0, 0);
            this.pnConflictHeaderColorBox.Margin = new Padding(0);
            this.pnConflictHeaderColorBox.Name = "pnConflictHeaderColorBox";
            this.pnConflictHeaderColorBox.Size = new Size(8, 36);
            this.pnConflictHeaderColorBox.TabIndex = 0;
            //
            // btnCollapseConflict
            //
            this.btnCollapseConflict.AllowFocus = false;
            this.btnCollapseConflict.Anchor = AnchorStyles.None;
            this.btnCollapseConflict.Appearance.Options.UseFont = true;
            this.btnCollapseConflict.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.None;
            this.btnCollapseConflict.ImageLocation = ImageLocation.MiddleCenter;
            this.btnCollapseConflict.Kind = ButtonPredefines.Down;
            this.btnCollapseConflict.Location = new Point(16, 10);
            this.btnCollapseConflict.Margin = new Padding(0);
            this.btnCollapseConflict.Name = "btnCollapseConflict";
            this.btnCollapseConflict.Pushed = false;
            this.btnCollapseConflict.Size = new Size(16, 16);
            this.btnCollapseConflict.TabIndex = 0;
            this.btnCollapseConflict.TabStop = false;
            this.btnCollapseConflict.TextColor = Color.Empty;
            this.btnCollapseConflict.Transparent = true;
            this.btnCollapseConflict.Click += new EventHandler(this.btnCollapse_Click);
            //
            // btnTakeMine
            //
            this.btnTakeMine.Anchor = AnchorStyles.Left;
            this.btnTakeMine.ImageLocation = ImageLocation.MiddleLeft;
            this.btnTakeMine.Location = new Point(65, 6);
            this.btnTakeMine.Margin = new Padding(0, 0, 8, 0);
            this.btnTakeMine.Name = "btnTakeMine";
            this.btnTakeMine.Size = new Size(80, 24);
            this.btnTakeMine.TabIndex = 2;
            this.btnTakeMine.Text = "Get &Local";
            this.btnTakeMine.Click += new EventHandler(this.btnTakeMine_Click);
            //
            // btnTakeTheirs
            //
            this.btnTakeTheirs.Anchor = AnchorStyles.Left;
            this.btnTakeTheirs.ImageLocation = ImageLocation.MiddleLeft;
            this.btnTakeTheirs.Location = new Point(153, 6);
            this.btnTakeTheirs.Margin = new Padding(0, 0, 8, 0);
            this.btnTakeTheirs.Name = "btnTakeTheirs";
            this.btnTakeTheirs.Size = new Size(86, 24);
            this.btnTakeTheirs.TabIndex = 3;
            this.btnTakeTheirs.Text = "Get &Remote";
            this.btnTakeTheirs.Click += new EventHandler(this.btnTakeTheirs_Click);
            //
            // btnMerge
            //
            this.btnMerge.AllowHtmlDraw = DefaultBoolean.False;
            this.btnMerge.Anchor = AnchorStyles.Left;
            this.btnMerge.ImageLocation = ImageLocation.MiddleLeft;
            this.btnMerge.Location = new Point(247, 6);
            this.btnMerge.Margin = new Padding(0, 0, 8, 0);
            this.btnMerge.Name = "btnMerge";
            this.btnMerge.Size = new Size(80, 24);
            this.btnMerge.TabIndex = 4;
            this.btnMerge.Text = "M&erge";
            this.btnMerge.Visible = false;
            //
            // tlpGetLatest
            //
            this.tlpGetLatest.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpGetLatest.AutoSize = true;
            this.tlpGetLatest.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpGetLatest.ColumnCount = 1;
            this.tlpGetLatest.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpGetLatest.Controls.Add(this.gridGetLatest, 0, 1);
            this.tlpGetLatest.Controls.Add(this.tlpGetLatestHeader, 0, 0);
            this.tlpGetLatest.Location = new Point(0, 159);
            this.tlpGetLatest.Margin = new Padding(0);
            this.tlpGetLatest.Name = "tlpGetLatest";
            this.tlpGetLatest.RowCount = 2;
            this.tlpGetLatest.RowStyles.Add(new RowStyle());
            this.tlpGetLatest.RowStyles.Add(new RowStyle());
            this.tlpGetLatest.Size = new Size(995, 170);
            this.tlpGetLatest.TabIndex = 3;
            this.tlpGetLatest.Visible = false;
            //
            // gridGetLatest
            //
            this.gridGetLatest.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.gridGetLatest.CurrentPageOffset = 0;
            this.gridGetLatest.EditImmediatelly = false;
            this.gridGetLatest.Location = new Point(0, 36);
            this.gridGetLatest.MainView = this.gridViewGetLatest;
            this.gridGetLatest.Margin = new Padding(0);
            this.gridGetLatest.Name = "gridGetLatest";
            this.gridGetLatest.PopupMenu = this.popupMenuGetLatest;
            this.gridGetLatest.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryGetLatestType,
                this.repositoryGetLatestChangeType,
                this.repositoryGetLatestCheck});
            this.gridGetLatest.Size = new Size(995, 134);
            this.gridGetLatest.TabIndex = 1;
            this.gridGetLatest.UseDisabledStatePainter = false;
            this.gridGetLatest.ViewCollection.AddRange(new BaseView[] {
                this.gridViewGetLatest});
            //
            // gridViewGetLatest
            //
            this.gridViewGetLatest.AllowEditorNullInput = false;
            this.gridViewGetLatest.AllowReorderingDuringCustomization = false;
            this.gridViewGetLatest.AlwaysShowHint = true;
            this.gridViewGetLatest.BestFitMaxColumnsCount = ((ushort)(0));
            this.gridViewGetLatest.BestFitMaxRowCount = -1;
            this.gridViewGetLatest.BorderStyle = BorderStyles.NoBorder;
            this.gridViewGetLatest.ColumnPanelRowHeight = 0;
            this.gridViewGetLatest.Columns.AddRange(new GridColumn[] {
                this.colGetLatestCheck,
                this.colGetLatestType,
                this.colGetLatestName,
                this.colGetLatestChangeType,
                this.colGetLatestOwner});
            this.gridViewGetLatest.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gridViewGetLatest.DoubleClickSupressesClick = false;
            this.gridViewGetLatest.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridViewGetLatest.GridControl = this.gridGetLatest;
            this.gridViewGetLatest.GroupFormat = "[#image]{1} {2}";
            this.gridViewGetLatest.GroupRowHeight = 32;
            this.gridViewGetLatest.KeepSelection = false;
            this.gridViewGetLatest.Name = "gridViewGetLatest";
            this.gridViewGetLatest.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewGetLatest.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewGetLatest.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewGetLatest.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridViewGetLatest.OptionsView.ShowGroupPanel = false;
            this.gridViewGetLatest.OptionsView.ShowIndicator = false;
            this.gridViewGetLatest.OptionsView.WaitAnimationOptions = WaitAnimationOptions.Panel;
            this.gridViewGetLatest.RowHeight = 0;
            this.gridViewGetLatest.SimulateMultiCheck = true;
            this.gridViewGetLatest.UseGdiPlusPainter = false;
            this.gridViewGetLatest.BeforeHeaderCheckToggle += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewGetLatest_BeforeHeaderCheckToggle);
            this.gridViewGetLatest.HeaderCheckToggled += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewGetLatest_HeaderCheckToggled);
            this.gridViewGetLatest.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridViewGetLatest.CellValueChanged += new CellValueChangedEventHandler(this.gridViewGetLatest_CellValueChanged);
            this.gridViewGetLatest.ColumnFilterChanged += new EventHandler(this.gridView_ColumnFilterChanged);
            this.gridViewGetLatest.CustomColumnSort += new CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            this.gridViewGetLatest.GotFocus += new EventHandler(this.gridView_GotFocus);
            //
            // colGetLatestCheck
            //
            this.colGetLatestCheck.ColumnEdit = this.repositoryGetLatestCheck;
            this.colGetLatestCheck.MaxWidth = 24;
            this.colGetLatestCheck.MinWidth = 24;
            this.colGetLatestCheck.Name = "colGetLatestCheck";
            this.colGetLatestCheck.OptionsColumn.AllowSize = false;
            this.colGetLatestCheck.OptionsColumn.ShowCaption = false;
            this.colGetLatestCheck.Visible = true;
            this.colGetLatestCheck.VisibleIndex = 0;
            this.colGetLatestCheck.Width = 24;
            //
            // repositoryGetLatestCheck
            //
            this.repositoryGetLatestCheck.AutoHeight = false;
            this.repositoryGetLatestCheck.Caption = "Check";
            this.repositoryGetLatestCheck.Name = "repositoryGetLatestCheck";
            this.repositoryGetLatestCheck.EditValueChanged += new EventHandler(this.repositoryCheck_EditValueChanged);
            //
            // colGetLatestType
            //
            this.colGetLatestType.ColumnEdit = this.repositoryGetLatestType;
            this.colGetLatestType.Name = "colGetLatestType";
            this.colGetLatestType.OptionsColumn.AllowEdit = false;
            this.colGetLatestType.SortMode = ColumnSortMode.Custom;
            this.colGetLatestType.Visible = true;
            this.colGetLatestType.VisibleIndex = 2;
            this.colGetLatestType.Width = 128;
            //
            // repositoryGetLatestType
            //
            this.repositoryGetLatestType.AutoHeight = false;
            this.repositoryGetLatestType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryGetLatestType.Items.AddRange(new ImageComboBoxItem[] {
                new ImageComboBoxItem("Table", "Table", 20)});
            this.repositoryGetLatestType.Name = "repositoryGetLatestType";
            //
            // colGetLatestName
            //
            this.colGetLatestName.Caption = "Name";
            this.colGetLatestName.Name = "colGetLatestName";
            this.colGetLatestName.OptionsColumn.AllowEdit = false;
            this.colGetLatestName.Visible = true;
            this.colGetLatestName.VisibleIndex = 3;
            this.colGetLatestName.Width = 655;
            //
            // colGetLatestChangeType
            //
            this.colGetLatestChangeType.ColumnEdit = this.repositoryGetLatestChangeType;
            this.colGetLatestChangeType.Name = "colGetLatestChangeType";
            this.colGetLatestChangeType.OptionsColumn.AllowEdit = false;
            this.colGetLatestChangeType.Visible = true;
            this.colGetLatestChangeType.VisibleIndex = 1;
            this.colGetLatestChangeType.Width = 101;
            //
            // repositoryGetLatestChangeType
            //
            this.repositoryGetLatestChangeType.AutoHeight = false;
            this.repositoryGetLatestChangeType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryGetLatestChangeType.Name = "repositoryGetLatestChangeType";
            //
            // colGetLatestOwner
            //
            this.colGetLatestOwner.Caption = "Owner";
            this.colGetLatestOwner.Name = "colGetLatestOwner";
            this.colGetLatestOwner.OptionsColumn.AllowEdit = false;
            this.colGetLatestOwner.Visible = true;
            this.colGetLatestOwner.VisibleIndex = 4;
            //
            // popupMenuGetLatest
            //
            this.popupMenuGetLatest.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonItemHistory),
                new LinkPersistInfo(this.barButtonItemRefresh, true),
                new LinkPersistInfo(this.barButtonItemSettings),
                new LinkPersistInfo(this.barButtonItemCollapseAll, true),
                new LinkPersistInfo(this.barButtonItemExpandAll)});
            this.popupMenuGetLatest.Manager = this.barManager;
            this.popupMenuGetLatest.Name = "popupMenuGetLatest";
            //
            // tlpGetLatestHeader
            //
            this.tlpGetLatestHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpGetLatestHeader.AutoSize = true;
            this.tlpGetLatestHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpGetLatestHeader.ColumnCount = 4;
            this.tlpGetLatestHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tlpGetLatestHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            this.tlpGetLatestHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpGetLatestHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpGetLatestHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tlpGetLatestHeader.Controls.Add(this.chkIncludeAllGetLatest, 2, 0);
            this.tlpGetLatestHeader.Controls.Add(this.pnGetLatestHeaderColorBox, 0, 0);
            this.tlpGetLatestHeader.Controls.Add(this.btnCollapseGetLatest, 1, 0);
            this.tlpGetLatestHeader.Controls.Add(this.btnGetLatest, 3, 0);
            this.tlpGetLatestHeader.Location = new Point(0, 0);
            this.tlpGetLatestHeader.Margin = new Padding(0);
            this.tlpGetLatestHeader.Name = "tlpGetLatestHeader";
            this.tlpGetLatestHeader.RowCount = 1;
            this.tlpGetLatestHeader.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlpGetLatestHeader.Size = new Size(995, 36);
            this.tlpGetLatestHeader.TabIndex = 2;
            this.tlpGetLatestHeader.MouseUp += new MouseEventHandler(this.header_MouseUp);
            //
            // chkIncludeAllGetLatest
            //
            this.chkIncludeAllGetLatest.Anchor = AnchorStyles.Left;
            this.chkIncludeAllGetLatest.Location = new Point(43, 8);
            this.chkIncludeAllGetLatest.Name = "chkIncludeAllGetLatest";
            this.chkIncludeAllGetLatest.Properties.AllowGrayed = true;
            this.chkIncludeAllGetLatest.Properties.AllowHtmlDraw = DefaultBoolean.True;
            this.chkIncludeAllGetLatest.Properties.Appearance.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.chkIncludeAllGetLatest.Properties.Appearance.Options.UseFont = true;
            this.chkIncludeAllGetLatest.Properties.AutoWidth = true;
            this.chkIncludeAllGetLatest.Properties.Caption = "";
            this.chkIncludeAllGetLatest.Size = new Size(19, 19);
            this.chkIncludeAllGetLatest.TabIndex = 6;
            this.chkIncludeAllGetLatest.InputKeyRequested += new EventHandler<PreviewKeyDownEventArgs>(this.chkIncludeAll_InputKeyRequested);
            this.chkIncludeAllGetLatest.CheckStateChanged += new EventHandler(this.chkIncludeAllGetLatest_CheckStateChanged);
            this.chkIncludeAllGetLatest.PreviewKeyDown += new PreviewKeyDownEventHandler(this.chkIncludeAll_PreviewKeyDown);
            //
            // pnGetLatestHeaderColorBox
            //
            this.pnGetLatestHeaderColorBox.Dock = DockStyle.Fill;
            this.pnGetLatestHeaderColorBox.Location = new Point(0, 0);
            this.pnGetLatestHeaderColorBox.Margin = new Padding(0);
            this.pnGetLatestHeaderColorBox.Name = "pnGetLatestHeaderColorBox";
            this.pnGetLatestHeaderColorBox.Size = new Size(8, 36);
            this.pnGetLatestHeaderColorBox.TabIndex = 17;
            //
            // btnCollapseGetLatest
            //
            this.btnCollapseGetLatest.AllowFocus = false;
            this.btnCollapseGetLatest.Anchor = AnchorStyles.None;
            this.btnCollapseGetLatest.Appearance.Options.UseFont = true;
            this.btnCollapseGetLatest.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.None;
            this.btnCollapseGetLatest.ImageLocation = ImageLocation.MiddleCenter;
            this.btnCollapseGetLatest.Kind = ButtonPredefines.Down;
            this.btnCollapseGetLatest.Location = new Point(16, 10);
            this.btnCollapseGetLatest.Margin = new Padding(0);
            this.btnCollapseGetLatest.Name = "btnCollapseGetLatest";
            this.btnCollapseGetLatest.Pushed = false;
            this.btnCollapseGetLatest.Size = new Size(16, 16);
            this.btnCollapseGetLatest.TabIndex = 0;
            this.btnCollapseGetLatest.TabStop = false;
            this.btnCollapseGetLatest.TextColor = Color.Empty;
            this.btnCollapseGetLatest.Transparent = true;
            this.btnCollapseGetLatest.Click += new EventHandler(this.btnCollapse_Click);
            //
            // btnGetLatest
            //
            this.btnGetLatest.Anchor = AnchorStyles.Left;
            this.btnGetLatest.ImageLocation = ImageLocation.MiddleLeft;
            this.btnGetLatest.Location = new Point(65, 6);
            this.btnGetLatest.Margin = new Padding(0, 0, 4, 0);
            this.btnGetLatest.Name = "btnGetLatest";
            this.btnGetLatest.Size = new Size(80, 24);
            this.btnGetLatest.TabIndex = 7;
            this.btnGetLatest.Text = "&Get Latest";
            this.btnGetLatest.Click += new EventHandler(this.btnGetLatest_Click);
            //
            // tlpCommit
            //
            this.tlpCommit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpCommit.AutoSize = true;
            this.tlpCommit.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpCommit.ColumnCount = 1;
            this.tlpCommit.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpCommit.Controls.Add(this.gridCommit, 0, 1);
            this.tlpCommit.Controls.Add(this.tlpCommitHeader, 0, 0);
            this.tlpCommit.Location = new Point(0, 329);
            this.tlpCommit.Margin = new Padding(0);
            this.tlpCommit.Name = "tlpCommit";
            this.tlpCommit.RowCount = 2;
            this.tlpCommit.RowStyles.Add(new RowStyle());
            this.tlpCommit.RowStyles.Add(new RowStyle());
            this.tlpCommit.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlpCommit.Size = new Size(995, 161);
            this.tlpCommit.TabIndex = 2;
            this.tlpCommit.Visible = false;
            //
            // gridCommit
            //
            this.tlpCommit.SetColumnSpan(this.gridCommit, 2);
            this.gridCommit.CurrentPageOffset = 0;
            this.gridCommit.Dock = DockStyle.Fill;
            this.gridCommit.EditImmediatelly = false;
            this.gridCommit.Location = new Point(0, 36);
            this.gridCommit.MainView = this.gridViewCommit;
            this.gridCommit.Margin = new Padding(0);
            this.gridCommit.Name = "gridCommit";
            this.gridCommit.PopupMenu = this.popupMenuCommit;
            this.gridCommit.RepositoryItems.AddRange(new RepositoryItem[] {
                this.repositoryCommitType,
                this.repositoryCommitChangeType,
                this.repositoryCommitCheckEdit});
            this.gridCommit.Size = new Size(995, 125);
            this.gridCommit.TabIndex = 17;
            this.gridCommit.UseDisabledStatePainter = false;
            this.gridCommit.ViewCollection.AddRange(new BaseView[] {
                this.gridViewCommit});
            //
            // gridViewCommit
            //
            this.gridViewCommit.AllowEditorNullInput = false;
            this.gridViewCommit.AllowReorderingDuringCustomization = false;
            this.gridViewCommit.AlwaysShowHint = true;
            this.gridViewCommit.BestFitMaxColumnsCount = ((ushort)(0));
            this.gridViewCommit.BestFitMaxRowCount = -1;
            this.gridViewCommit.BorderStyle = BorderStyles.NoBorder;
            this.gridViewCommit.ColumnPanelRowHeight = 20;
            this.gridViewCommit.Columns.AddRange(new GridColumn[] {
                this.colCommitType,
                this.colCommitName,
                this.colCommitCheck,
                this.colCommitChangeType,
                this.colCommitOwner});
            this.gridViewCommit.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
            this.gridViewCommit.DoubleClickSupressesClick = false;
            this.gridViewCommit.FocusRectStyle = DrawFocusRectStyle.None;
            this.gridViewCommit.GridControl = this.gridCommit;
            this.gridViewCommit.GroupFormat = "[#image]{1} {2}";
            this.gridViewCommit.GroupRowHeight = 32;
            this.gridViewCommit.KeepSelection = false;
            this.gridViewCommit.Name = "gridViewCommit";
            this.gridViewCommit.OptionsCustomization.AllowColumnMoving = false;
            this.gridViewCommit.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridViewCommit.OptionsSelection.UseIndicatorForSelection = false;
            this.gridViewCommit.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.gridViewCommit.OptionsView.ShowGroupPanel = false;
            this.gridViewCommit.OptionsView.ShowIndicator = false;
            this.gridViewCommit.OptionsView.WaitAnimationOptions = WaitAnimationOptions.Panel;
            this.gridViewCommit.RowHeight = 20;
            this.gridViewCommit.SimulateMultiCheck = true;
            this.gridViewCommit.UseGdiPlusPainter = false;
            this.gridViewCommit.BeforeHeaderCheckToggle += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewCommit_BeforeHeaderCheckToggle);
            this.gridViewCommit.HeaderCheckToggled += new EventHandler<HeaderCheckToggledEventArgs>(this.gridViewCommit_HeaderCheckToggled);
            this.gridViewCommit.FocusedRowChanged += new FocusedRowChangedEventHandler(this.gridView_FocusedRowChanged);
            this.gridViewCommit.CellValueChanged += new CellValueChangedEventHandler(this.gridViewCommit_CellValueChanged);
            this.gridViewCommit.ColumnFilterChanged += new EventHandler(this.gridView_ColumnFilterChanged);
            this.gridViewCommit.CustomColumnSort += new CustomColumnSortEventHandler(this.gridView_CustomColumnSort);
            this.gridViewCommit.GotFocus += new EventHandler(this.gridView_GotFocus);
            //
            // colCommitType
            //
            this.colCommitType.ColumnEdit = this.repositoryCommitType;
            this.colCommitType.FieldName = "Type";
            this.colCommitType.Name = "colCommitType";
            this.colCommitType.OptionsColumn.AllowEdit = false;
            this.colCommitType.SortMode = ColumnSortMode.Custom;
            this.colCommitType.Visible = true;
            this.colCommitType.VisibleIndex = 2;
            this.colCommitType.Width = 122;
            //
            // repositoryCommitType
            //
            this.repositoryCommitType.AutoHeight = false;
            this.repositoryCommitType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryCommitType.Name = "repositoryCommitType";
            //
            // colCommitName
            //
            this.colCommitName.Caption = "Name";
            this.colCommitName.FieldName = "DbObject";
            this.colCommitName.Name = "colCommitName";
            this.colCommitName.OptionsColumn.AllowEdit = false;
            this.colCommitName.Visible = true;
            this.colCommitName.VisibleIndex = 3;
            this.colCommitName.Width = 645;
            //
            // colCommitCheck
            //
            this.colCommitCheck.ColumnEdit = this.repositoryCommitCheckEdit;
            this.colCommitCheck.FieldName = "Checked";
            this.colCommitCheck.MaxWidth = 24;
            this.colCommitCheck.MinWidth = 24;
            this.colCommitCheck.Name = "colCommitCheck";
            this.colCommitCheck.OptionsColumn.AllowSize = false;
            this.colCommitCheck.OptionsColumn.ShowCaption = false;
            this.colCommitCheck.Visible = true;
            this.colCommitCheck.VisibleIndex = 0;
            this.colCommitCheck.Width = 24;
            //
            // repositoryCommitCheckEdit
            //
            this.repositoryCommitCheckEdit.AutoHeight = false;
            this.repositoryCommitCheckEdit.Caption = "Check";
            this.repositoryCommitCheckEdit.Name = "repositoryCommitCheckEdit";
            this.repositoryCommitCheckEdit.EditValueChanged += new EventHandler(this.repositoryCheck_EditValueChanged);
            //
            // colCommitChangeType
            //
            this.colCommitChangeType.ColumnEdit = this.repositoryCommitChangeType;
            this.colCommitChangeType.FieldName = "ChangeType";
            this.colCommitChangeType.Name = "colCommitChangeType";
            this.colCommitChangeType.OptionsColumn.AllowEdit = false;
            this.colCommitChangeType.Visible = true;
            this.colCommitChangeType.VisibleIndex = 1;
            this.colCommitChangeType.Width = 104;
            //
            // repositoryCommitChangeType
            //
            this.repositoryCommitChangeType.AutoHeight = false;
            this.repositoryCommitChangeType.Buttons.AddRange(new EditorButton[] {
                new EditorButton(ButtonPredefines.Combo)});
            this.repositoryCommitChangeType.Name = "repositoryCommitChangeType";
            //
            // colCommitOwner
            //
            this.colCommitOwner.Caption = "Owner";
            this.colCommitOwner.Name = "colCommitOwner";
            this.colCommitOwner.OptionsColumn.AllowEdit = false;
            this.colCommitOwner.Visible = true;
            this.colCommitOwner.VisibleIndex = 4;
            //
            // popupMenuCommit
            //
            this.popupMenuCommit.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonItemHistory),
                new LinkPersistInfo(this.barButtonItemRefresh, true),
                new LinkPersistInfo(this.barButtonItemSettings),
                new LinkPersistInfo(this.barButtonItemCollapseAll, true),
                new LinkPersistInfo(this.barButtonItemExpandAll)});
            this.popupMenuCommit.Manager = this.barManager;
            this.popupMenuCommit.Name = "popupMenuCommit";
            //
            // tlpCommitHeader
            //
            this.tlpCommitHeader.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.tlpCommitHeader.AutoSize = true;
            this.tlpCommitHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlpCommitHeader.ColumnCount = 5;
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 8F));
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 32F));
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle());
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlpCommitHeader.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tlpCommitHeader.Controls.Add(this.chkIncludeAllCommit, 2, 0);
            this.tlpCommitHeader.Controls.Add(this.pnCommitHeaderColorBox, 0, 0);
            this.tlpCommitHeader.Controls.Add(this.btnCollapseCommit, 1, 0);
            this.tlpCommitHeader.Controls.Add(this.btnCommit, 4, 0);
            this.tlpCommitHeader.Controls.Add(this.edComment, 3, 0);
            this.tlpCommitHeader.Location = new Point(0, 0);
            this.tlpCommitHeader.Margin = new Padding(0);
            this.tlpCommitHeader.Name = "tlpCommitHeader";
            this.tlpCommitHeader.RowCount = 1;
            this.tlpCommitHeader.RowStyles.Add(new RowStyle());
            this.tlpCommitHeader.Size = new Size(995, 36);
            this.tlpCommitHeader.TabIndex = 2;
            this.tlpCommitHeader.MouseUp += new MouseEventHandler(this.header_MouseUp);
            //
            // chkIncludeAllCommit
            //
            this.chkIncludeAllCommit.Anchor = AnchorStyles.Left;
            this.chkIncludeAllCommit.Location = new Point(43, 8);
            this.chkIncludeAllCommit.Name = "chkIncludeAllCommit";
            this.chkIncludeAllCommit.Properties.AllowGrayed = true;
            this.chkIncludeAllCommit.Properties.AllowHtmlDraw = DefaultBoolean.True;
            this.chkIncludeAllCommit.Properties.Appearance.Font = new Font("Tahoma", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.chkIncludeAllCommit.Properties.Appearance.Options.UseFont = true;
            this.chkIncludeAllCommit.Properties.AutoWidth = true;
            this.chkIncludeAllCommit.Properties.Caption = "";
            this.chkIncludeAllCommit.Size = new Size(19, 19);
            this.chkIncludeAllCommit.TabIndex = 8;
            this.chkIncludeAllCommit.InputKeyRequested += new EventHandler<PreviewKeyDownEventArgs>(this.chkIncludeAll_InputKeyRequested);
            this.chkIncludeAllCommit.CheckStateChanged += new EventHandler(this.chkIncludeAllCommit_CheckStateChanged);
            this.chkIncludeAllCommit.PreviewKeyDown += new PreviewKeyDownEventHandler(this.chkIncludeAll_PreviewKeyDown);
            //
            // pnCommitHeaderColorBox
            //
            this.pnCommitHeaderColorBox.Dock = DockStyle.Fill;
            this.pnCommitHeaderColorBox.Location = new Point(0, 0);
            this.pnCommitHeaderColorBox.Margin = new Padding(0);
            this.pnCommitHeaderColorBox.Name = "pnCommitHeaderColorBox";
            this.pnCommitHeaderColorBox.Size = new Size(8, 36);
            this.pnCommitHeaderColorBox.TabIndex = 16;
            //
            // btnCollapseCommit
            //
            this.btnCollapseCommit.AllowFocus = false;
            this.btnCollapseCommit.Anchor = AnchorStyles.None;
            this.btnCollapseCommit.Appearance.Options.UseFont = true;
            this.btnCollapseCommit.ButtonType = DevExpress.XtraEditors.ViewInfo.CalcButtonType.None;
            this.btnCollapseCommit.ImageLocation = ImageLocation.MiddleCenter;
            this.btnCollapseCommit.Kind = ButtonPredefines.Down;
            this.btnCollapseCommit.Location = new Point(16, 10);
            this.btnCollapseCommit.Margin = new Padding(0);
            this.btnCollapseCommit.Name = "btnCollapseCommit";
            this.btnCollapseCommit.Pushed = false;
            this.btnCollapseCommit.Size = new Size(16, 16);
            this.btnCollapseCommit.TabIndex = 0;
            this.btnCollapseCommit.TabStop = false;
            this.btnCollapseCommit.TextColor = Color.Empty;
            this.btnCollapseCommit.Transparent = true;
            this.btnCollapseCommit.Click += new EventHandler(this.btnCollapse_Click);
            //
            // btnCommit
            //
            this.btnCommit.DropDownArrowStyle = DropDownArrowStyle.Show;
            this.btnCommit.ImageLocation = ImageLocation.MiddleLeft;
            this.btnCommit.Location = new Point(473, 6);
            this.btnCommit.Margin = new Padding(8, 6, 4, 6);
            this.btnCommit.Name = "btnCommit";
            this.btnCommit.Size = new Size(80, 24);
            this.btnCommit.TabIndex = 16;
            this.btnCommit.Text = "&Commit";
            this.btnCommit.Click += new EventHandler(this.btnCommit_Click);
            //
            // edComment
            //
            this.edComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.edComment.Location = new Point(65, 6);
            this.edComment.Margin = new Padding(0, 6, 0, 6);
            this.edComment.MaximumSize = new Size(700, 60);
            this.edComment.MinimumSize = new Size(240, 24);
            this.edComment.Name = "edComment";
            this.edComment.Properties.NullValuePromptShowForEmptyValue = true;
            this.edComment.Properties.ScrollBars = ScrollBars.None;
            this.edComment.Size = new Size(400, 24);
            this.edComment.TabIndex = 15;
            this.edComment.UseOptimizedRendering = true;
            this.edComment.Paint += new PaintEventHandler(this.edComment_Paint);
            this.edComment.MouseDown += new MouseEventHandler(this.edComment_MouseDown);
            this.edComment.MouseMove += new MouseEventHandler(this.edComment_MouseMove);
            this.edComment.MouseUp += new MouseEventHandler(this.edComment_MouseUp);
            //
            // textCompareHost
            //
            this.textCompareHost.Detachable = false;
            this.textCompareHost.Dock = DockStyle.Fill;
            this.textCompareHost.EqualityImage = null;
            this.textCompareHost.Location = new Point(0, 0);
            this.textCompareHost.Name = "textCompareHost";
            this.textCompareHost.Size = new Size(995, 209);
            this.textCompareHost.SourceCaption = "";
            this.textCompareHost.SourceImage = null;
            this.textCompareHost.TabIndex = 0;
            this.textCompareHost.TargetCaption = "";
            this.textCompareHost.TargetImage = null;
            //
            // popupMenuGridHeader
            //
            this.popupMenuGridHeader.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
                new LinkPersistInfo(this.barButtonItemRefresh),
                new LinkPersistInfo(this.barButtonItemSettings),
                new LinkPersistInfo(this.barButtonItemCollapseAll, true),
                new LinkPersistInfo(this.barButtonItemExpandAll)});
            this.popupMenuGridHeader.Manager = this.barManager;
            this.popupMenuGridHeader.Name = "popupMenuGridHeader";
            //
            // lbNoObjects
            //
            this.lbNoObjects.AllowHtmlString = true;
            this.lbNoObjects.Cursor = Cursors.Hand;
            this.lbNoObjects.Location = new Point(357, 232);
            this.lbNoObjects.Name = "lbNoObjects";
            this.lbNoObjects.Size = new Size(302, 13);
            this.lbNoObjects.TabIndex = 5;
            this.lbNoObjects.Text = "There are no changes in objects. Click <href>Refresh</href> to update view.";
            this.lbNoObjects.Visible = false;
            this.lbNoObjects.HyperlinkClick += new HyperlinkClickEventHandler(this.lbNoObjects_HyperlinkClick);
            //
            // ActivityView
            //
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lbNoObjects);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "ActivityView";
            this.Size = new Size(995, 783);
            ((ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.scrollableControl.ResumeLayout(false);
            this.scrollableControl.PerformLayout();
            this.tlpContent.ResumeLayout(false);
            this.tlpContent.PerformLayout();
            this.tlpConflict.ResumeLayout(false);
            this.tlpConflict.PerformLayout();
            ((ISupportInitialize)(this.gridConflict)).EndInit();
            ((ISupportInitialize)(this.gridViewConflict)).EndInit();
            ((ISupportInitialize)(this.repositoryConflictCheck)).EndInit();
            ((ISupportInitialize)(this.repositoryConflictChangeType)).EndInit();
            ((ISupportInitialize)(this.repositoryConflictType)).EndInit();
            ((ISupportInitialize)(this.popupMenuConflict)).EndInit();
            ((ISupportInitialize)(this.barManager)).EndInit();
            this.tlpConflictHeader.ResumeLayout(false);
            ((ISupportInitialize)(this.chkIncludeAllConflict.Properties)).EndInit();
            ((ISupportInitialize)(this.chkIncludeAllConflict)).EndInit();
            this.tlpGetLatest.ResumeLayout(false);
            this.tlpGetLatest.PerformLayout();
            ((ISupportInitialize)(this.gridGetLatest)).EndInit();
            ((ISupportInitialize)(this.gridViewGetLatest)).EndInit();
            ((ISupportInitialize)(this.repositoryGetLatestCheck)).EndInit();
            ((ISupportInitialize)(this.repositoryGetLatestType)).EndInit();
            ((ISupportInitialize)(this.repositoryGetLatestChangeType)).EndInit();
            ((ISupportInitialize)(this.popupMenuGetLatest)).EndInit();
            this.tlpGetLatestHeader.ResumeLayout(false);
            ((ISupportInitialize)(this.chkIncludeAllGetLatest.Properties)).EndInit();
            ((ISupportInitialize)(this.chkIncludeAllGetLatest)).EndInit();
            this.tlpCommit.ResumeLayout(false);
            this.tlpCommit.PerformLayout();
            ((ISupportInitialize)(this.gridCommit)).EndInit();
            ((ISupportInitialize)(this.gridViewCommit)).EndInit();
            ((ISupportInitialize)(this.repositoryCommitType)).EndInit();
            ((ISupportInitialize)(this.repositoryCommitCheckEdit)).EndInit();
            ((ISupportInitialize)(this.repositoryCommitChangeType)).EndInit();
            ((ISupportInitialize)(this.popupMenuCommit)).EndInit();
            this.tlpCommitHeader.ResumeLayout(false);
            ((ISupportInitialize)(this.chkIncludeAllCommit.Properties)).EndInit();
            ((ISupportInitialize)(this.chkIncludeAllCommit)).EndInit();
            ((ISupportInitialize)(this.edComment.Properties)).EndInit();
            ((ISupportInitialize)(this.edComment)).EndInit();
            ((ISupportInitialize)(this.popupMenuGridHeader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public void RegisterCommandHandlers(string context, string group, CommandHandler execute, CommandHandler update)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Commands go to the diff control while it has focus, and to the presenter otherwise.
        /// InvokeCommand follows the same rule.
        /// </summary>
        public CommandStatus UpdateCommand(ICommand cmd, object param)
        {
            Control control = (Control)TextCompareControl;
            if (!control.ContainsFocus)
            {
                return this.presenter.UpdateCommand(cmd, param);
            }
            return ServiceManager.Commands.UpdateCommand(cmd, param, new ICommandTarget[] { (ICommandTarget)TextCompareControl });
        }

        public CommandStatus InvokeCommand(ICommand cmd, object param)
        {
            Control control = (Control)TextCompareControl;
            if (!control.ContainsFocus)
            {
                return this.presenter.InvokeCommand(cmd, param);
            }
            // The diff control is cast to ICommandTarget here, so it must implement that interface
            // as well as derive from Control.
            return ServiceManager.Commands.InvokeCommand(cmd, param, new ICommandTarget[] { (ICommandTarget)TextCompareControl });
        }

        #region Private class

        /// <summary>
        /// This check box lets the owner mark extra keys as input keys through the
        /// InputKeyRequested event.
        /// </summary>
        private class PreviewKeyCheckEdit : CheckEdit
        {
            /// <summary>
            /// Raised only from IsInputKey, once per key query, with fresh arguments each time.
            /// </summary>
            public event EventHandler<PreviewKeyDownEventArgs> InputKeyRequested;

            /// <summary>
            /// The window asks this method whether a key goes to the control. The event lets the
            /// owner claim extra keys, such as Left and Right, which Windows Forms would otherwise
            /// use for focus navigation.
            /// </summary>
            protected override bool IsInputKey(Keys keyData)
            {
                // The delegate is copied to a local before the null check, so an unsubscribe
                // between the check and the call can't leave a null to invoke.
                EventHandler<PreviewKeyDownEventArgs> handler = InputKeyRequested;
                if (handler != null)
                {
                    PreviewKeyDownEventArgs eventArgs = new PreviewKeyDownEventArgs(keyData);
                    handler(this, eventArgs);
                    // A handler can only add input keys. When it doesn't claim the key, the base
                    // class decides as usual.
                    if (eventArgs.IsInputKey)
                        return true;
                }
                return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Moves focus between section checkboxes and grids with Up and Down, and scrolls the outer
        /// panel so the target can be seen. One instance serves all three sections.
        /// </summary>
        private class KeyboardNavigator
        {
            private XtraScrollableControl scrollableControl;
            /// <summary>
            /// Order matters: checkbox, grid, checkbox, grid, and so on. Previous and next are
            /// found by index in this list.
            /// </summary>
            private List<Control> controlsVisibility = new List<Control>();

            public KeyboardNavigator(XtraScrollableControl scrollableControl)
            {
                this.scrollableControl = scrollableControl;
            }

            /// <summary>
            /// The section must be registered in the order it appears on screen. Otherwise Up and
            /// Down jump out of visual order.
            /// </summary>
            public void RegisterSection(TableLayoutPanel header, CheckEdit checkEdit, GridControl grid)
            {
                controlsVisibility.Add(checkEdit);
                controlsVisibility.Add(grid);
                GridView gridView = (GridView)grid.MainView;
                // As the user moves inside a grid, this keeps the focused row in view within the
                // outer panel.
                gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(GridView_FocusedRowChanged);
                checkEdit.PreviewKeyDown += new PreviewKeyDownEventHandler(CheckEdit_PreviewKeyDown);
                gridView.KeyDown += new KeyEventHandler(GridView_KeyDown);
                // A click on the header's background moves focus to the header's checkbox.
                header.MouseClick += new MouseEventHandler(Header_MouseClick);
            }

            /// <summary>
            /// Up from a checkbox lands on the last row of the grid above. Down lands on the first
            /// row of the grid below, so focus enters a grid at its near edge.
            /// </summary>
            private void CheckEdit_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
            {
                PreviewKeyCheckEdit control = (PreviewKeyCheckEdit)sender;
                if (e.KeyCode == Keys.Up)
                {
                    // With no visible control above, this returns the checkbox itself, and
                    // focusing it again changes nothing.
                    Control nextControl = GetPreviousControl(control);
                    nextControl.Focus();
                    GridControl gridControl = nextControl as GridControl;
                    if (gridControl != null)
                    {
                        ((GridView)gridControl.MainView).MoveLastVisible();
                    }
                    EnsureVisible(nextControl);
                }
                if (e.KeyCode == Keys.Down)
                {
                    // With no visible control below, this returns the checkbox itself, and
                    // focusing it again changes nothing.
                    Control nextControl = GetNextControl(control);
                    nextControl.Focus();
                    GridControl gridControl = nextControl as GridControl;
                    if (gridControl != null)
                    {
                        ((GridView)gridControl.MainView).MoveFirst();
                    }
                    EnsureVisible(nextControl);
                }
            }

            /// <summary>
            /// Arrows leave a grid only from its first or last visible row. Inside the grid, the
            /// view moves between rows as usual.
            /// </summary>
            private void GridView_KeyDown(object sender, KeyEventArgs e)
            {
                GridView gridView = (GridView)sender;
                if (e.KeyCode == Keys.Up && gridView.IsFirstRow)
                {
                    // IsFirstRow is true only on the grid's top row, so Up on any other row is
                    // left to the grid.
                    Control nextControl = GetPreviousControl(gridView.GridControl);
                    nextControl.Focus();
                    EnsureVisible(nextControl);
                }
                if (e.KeyCode == Keys.Down && gridView.IsLastVisibleRow)
                {
                    // IsLastVisibleRow is true only on the bottom visible row, so Down elsewhere
                    // stays inside the grid.
                    Control nextControl = GetNextControl(gridView.GridControl);
                    nextControl.Focus();
                    EnsureVisible(nextControl);
                }
            }

            /// <summary>
            /// This does nothing when the outer panel has no scrollbar. A grid target scrolls to
            /// its focused row. Any other target scrolls to its whole section.
            /// </summary>
            private void EnsureVisible(Control control)
            {
                if (!this.scrollableControl.VerticalScroll.Visible)
                {
                    return;
                }
                GridControl gridControl = control as GridControl;
                if (gridControl != null)
                {
                    EnsureFocusedRowVisible(gridControl);
                    return;
                }
                // The viewport in scroll coordinates starts at the scroll value. With value 100
                // and height 568, it covers 100 to 668.
                Rectangle controlRectangle = new Rectangle(0, this.scrollableControl.VerticalScroll.Value, this.scrollableControl.Width, this.scrollableControl.Height);
                // A checkbox sits in a header panel, which sits in a section panel. The section's
                // top is therefore used as the Y position in the scroll area.
                Rectangle parentRectangle = new Rectangle(0, control.Parent.Parent.Bounds.Top, control.Parent.Width, control.Parent.Height);
                // Contains is false when any part of the target lies outside the viewport. With
                // the scroll value at 400, a section at 329 to 490 fails this test, and because
                // 400 is above 329 the panel scrolls up to 329.
                if (!controlRectangle.Contains(parentRectangle))
                {
                    if (controlRectangle.Y > parentRectangle.Y)
                    {
                        this.scrollableControl.VerticalScroll.Value = parentRectangle.Y;
                        return;
                    }
                    // The target lies below the viewport. Scrolling to its bottom edge minus one
                    // page brings it to the bottom of the view.
                    this.scrollableControl.VerticalScroll.Value = (parentRectangle.Y + parentRectangle.Height - this.scrollableControl.VerticalScroll.LargeChange);
                }
            }

            private void EnsureFocusedRowVisible(GridControl gridControl)
            {
                if (!this.scrollableControl.VerticalScroll.Visible)
                {
                    return;
                }
                GridView gridView = ((GridView)gridControl.MainView);
                // This is null when the focused row has no view info, for example when it isn't
                // laid out. Nothing is scrolled then.
                GridRowInfo rowInfo = gridView.ViewInfo.GetGridRowInfo(gridView.FocusedRowHandle);
                if (rowInfo != null)
                {
                    Rectangle controlRectangle = new Rectangle(0, this.scrollableControl.VerticalScroll.Value, this.scrollableControl.Width, this.scrollableControl.Height);
                    // The row's Y position in the scroll area is the section top, plus the grid's
                    // top inside the section, plus the row's Y inside the grid. For example, 159 +
                    // 36 + 40 = 235.
                    Rectangle rowRectangle = new Rectangle(0, gridView.GridControl.Parent.Top + gridView.GridControl.Top + rowInfo.Bounds.Y, rowInfo.Bounds.Width, rowInfo.Bounds.Height);
                    if (!controlRectangle.Contains(rowRectangle))
                    {
                        if (controlRectangle.Y > rowRectangle.Y)
                        {
                            this.scrollableControl.VerticalScroll.Value = rowRectangle.Y;
                            return;
                        }
                        // With a row at Y 700 and 20 high, and LargeChange 568, the value becomes
                        // 700 + 20 - 568 = 152, which puts the row at the bottom of the view.
                        this.scrollableControl.VerticalScroll.Value = (rowRectangle.Y + rowRectangle.Height - this.scrollableControl.VerticalScroll.LargeChange);
                    }
                }
            }

            /// <summary>
            /// At the first entry the control itself comes back, so Up at the top does nothing. A
            /// hidden neighbour is skipped by recursing past it. If everything before it is hidden,
            /// the original control comes back.
            /// </summary>
            private Control GetPreviousControl(Control control)
            {
                int index = this.controlsVisibility.IndexOf(control);
                if (index == -1)
                {
                    throw new ArgumentException("Control is not found.");
                }
                if (index > 0)
                {
                    index--;
                }
                else
                {
                    return control;
                }
                Control nextControl = this.controlsVisibility[index];
                if (!nextControl.Visible)
                {
                    // Visible is also false when a parent section is hidden, so whole empty
                    // sections are skipped. Take the list [conflict check, conflict grid, remote
                    // check, remote grid, commit check, commit grid]. Up from the commit check
                    // with the remote grid collapsed recurses past it and returns the remote
                    // check.
                    Control item = this.GetPreviousControl(nextControl);
                    if (item == nextControl)
                    {
                        // A result equal to the hidden control means nothing visible lies before
                        // it, so the starting control is returned.
                        return control;
                    }
                    nextControl = item;
                }
                return nextControl;
            }

            /// <summary>
            /// This mirrors GetPreviousControl. At the last entry, or when everything after it is
            /// hidden, the control itself comes back.
            /// </summary>
            private Control GetNextControl(Control control)
            {
                int index = this.controlsVisibility.IndexOf(control);
                if (index == -1)
                {
                    throw new ArgumentException("Control is not found.");
                }
                if (index < this.controlsVisibility.Count - 1)
                {
                    index++;
                }
                else
                {
                    return control;
                }
                Control nextControl = this.controlsVisibility[index];
                if (!nextControl.Visible)
                {
                    // Down from the conflict check with the conflict grid collapsed recurses past
                    // it. It returns the remote check when the remote section is shown, and the
                    // commit check when it is hidden.
                    Control item = this.GetNextControl(nextControl);
                    if (item == nextControl)
                    {
                        // A result equal to the hidden control means nothing visible lies after
                        // it, so the starting control is returned.
                        return control;
                    }
                    nextControl = item;
                }
                return nextControl;
            }

            /// <summary>
            /// A click anywhere on a header focuses that header's checkbox, so the keyboard
            /// navigation has a starting point.
            /// </summary>
            private void Header_MouseClick(object sender, MouseEventArgs e)
            {
                PreviewKeyCheckEdit searchControl = null;
                // Keys and mouse clicks move focus between sections. Each section contributes its
                // "include all" checkbox and then its grid, in registration order. Up and Down
                // step through that list and skip sections that are hidden.
                Control gridHeader = (Control)sender;
                // The first PreviewKeyCheckEdit among the header's direct children is used. Each
                // header holds exactly one.
                foreach (Control item in gridHeader.Controls)
                {
                    searchControl = item as PreviewKeyCheckEdit;
                    if (searchControl != null)
                        break;
                }
                if (searchControl != null)
                {
                    searchControl.Focus();
                }
            }

            /// <summary>
            /// Fired by the grid's own row moves as well as by MoveFirst and MoveLastVisible calls
            /// from this class.
            /// </summary>
            private void GridView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
            {
                EnsureFocusedRowVisible(((GridView)sender).GridControl);
            }
        }

        /// <summary>
        /// Per-grid helper. It parks the filter during a reload and lets Space toggle the row's
        /// check box from any column.
        /// </summary>
        private class CheckColumnHelper
        {
            private CheckColumnGridView gridView;
            private GridColumn checkColumn;
            /// <summary>
            /// Filter text saved by SaveAndClearFilter and put back by RestoreFilter. It is null
            /// until the first save.
            /// </summary>
            private string filter;

            /// <summary>
            /// The loop keeps the last column for which IsCheckColumn is true. If there is none,
            /// checkColumn stays null.
            /// </summary>
            public CheckColumnHelper(CheckColumnGridView gridView)
            {
                foreach (GridColumn item in (CollectionBase)(gridView.Columns))
                {
                    if (gridView.IsCheckColumn(item))
                    {
                        this.checkColumn = item;
                    }
                }
                this.gridView = gridView;
                this.gridView.KeyDown += new KeyEventHandler(this.GridView_KeyDown);
            }

            /// <summary>
            /// This must be paired with RestoreFilter. BeginDataUpdate stays open until
            /// RestoreFilter calls EndDataUpdate. The filter is cleared so the reload sees every
            /// row.
            /// </summary>
            public void SaveAndClearFilter()
            {
                this.filter = this.gridView.ActiveFilterString;
                // This clear is why BeginUpdate2 must save the view's selection before calling
                // here.
                this.gridView.ClearSelection();
                this.gridView.ClearColumnsFilter();
                this.gridView.BeginDataUpdate();
            }

            /// <summary>
            /// EndDataUpdate comes before the filter is put back, so the saved filter applies to
            /// the reloaded rows.
            /// </summary>
            public void RestoreFilter()
            {
                this.gridView.EndDataUpdate();
                // LayoutChanged makes the view recompute its layout for the reloaded rows before
                // the filter is applied again.
                this.gridView.LayoutChanged();
                this.gridView.ActiveFilterString = this.filter;
            }

            private void GridView_KeyDown(object sender, KeyEventArgs e)
            {
                // Space on the check column is left to its own editor. Otherwise the row would
                // toggle twice.
                if (e.KeyCode == Keys.Space && this.gridView.FocusedColumn != this.checkColumn)
                {
                    // The cell must hold a bool. A null or other value makes this cast throw.
                    bool flag = (bool)this.gridView.GetFocusedRowCellValue(this.checkColumn);
                    // Setting the cell value raises the view's CellValueChanged, so the section
                    // header's count updates as it does for a click.
                    this.gridView.SetFocusedRowCellValue(this.checkColumn, !flag);
                }
            }
        }

        /// <summary>
        /// Records which grid had the selection and its row handle. A null grid means no selection.
        /// </summary>
        private struct SelectionState
        {
            public GridControl Grid;
            public int RowIndex;

            /// <summary>
            /// default(SelectionState) has a null Grid and RowIndex 0, so IsEmpty is true for it.
            /// </summary>
            public static readonly SelectionState Empty = default(SelectionState);

            public bool IsEmpty
            {
                get { return this.Grid == null; }
            }
        }

        #endregion
    }
}
