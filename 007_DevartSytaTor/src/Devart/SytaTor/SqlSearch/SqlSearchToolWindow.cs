/*
 * Runs a database object search. The toolbar feeds text and options into a SearchViewModel. When
 * that model raises SearchCompleted, the window configures the find provider from the shared
 * SearchCriteria, the chosen connection and the database list, then starts a FindObjectOperation.
 * The provider's ObjectFound events stream each hit into the results model, whose selection drives
 * the details panel model. The operation's Completed event re-enables searching and reports errors
 * or an empty result. Initialize must run before any provider call, since it creates the provider
 * and the one SearchCriteria the three models share.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using Devart.ObjectSearch.Panels;
using Devart.ObjectSearch.ViewModels;
using Devart.Shell;
using Devart.Shell.Controls;
using SearchCriteriaModel;
using SearchHistoryModel;
using SearchResults;
using SqlSearchViews;
using ResultsModel = global::ObjectSearch.SearchViewModel;

namespace Devart.SytaTor.SqlSearch
{
  /// <summary>
  /// The object search window: a toolbar with the text to find (and the search history), what to
  /// look at (names, source or data), the connection and database; the results, grouped by
  /// object type; and the details panel with the selected result's script or data.
  /// </summary>
  internal class SqlSearchToolWindow : ToolWindowControl
  {
    /// <summary>
    /// Starts hidden and is protected, so only a derived window can fill and show it; it sits in
    /// the auto-sized right column of the header.
    /// </summary>
    protected PictureBox logoBox = new PictureBox { Name = "logoBox", Visible = false, SizeMode = PictureBoxSizeMode.CenterImage };
    /// <summary>
    /// Selects the IoC container from which Initialize resolves the find provider and which the
    /// panel model is given.
    /// </summary>
    private readonly Guid providerId;
    private readonly ToolStrip toolBar = new ToolStrip { Name = "toolBar", GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Fill };
    private readonly ToolStripComboBox searchBox = new ToolStripComboBox("searchBox") { AutoSize = false, Width = 200 };
    private readonly ToolStripButton searchButton = new ToolStripButton(SqlSearchRes.SqlSearchToolWindow_Search) { Name = "searchButton" };
    private readonly ToolStripComboBox modeBox = new ToolStripComboBox("modeBox") { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly ToolStripComboBox connectionBox = new ToolStripComboBox("connectionBox") { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly ToolStripComboBox databaseBox = new ToolStripComboBox("databaseBox") { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly ToolStripButton matchCaseButton = new ToolStripButton(SqlSearchRes.SqlSearchToolWindow_MatchCase) { Name = "matchCaseButton", CheckOnClick = true };
    private readonly ToolStripButton wholeWordButton = new ToolStripButton(SqlSearchRes.SqlSearchToolWindow_WholeWord) { Name = "wholeWordButton", CheckOnClick = true };
    private readonly ToolStripButton wildcardsButton = new ToolStripButton(SqlSearchRes.SqlSearchToolWindow_Wildcards) { Name = "wildcardsButton", CheckOnClick = true };
    private readonly ToolStripButton groupButton = new ToolStripButton(SqlSearchRes.SqlSearchToolWindow_GroupByType) { Name = "groupButton", CheckOnClick = true, Checked = true };
    private readonly SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
    private readonly SearchResultView resultView = new SearchResultView { Dock = DockStyle.Fill };
    private readonly SearchResultDetailsView detailsView = new SearchResultDetailsView { Dock = DockStyle.Fill };
    private IDbObjectFindProvider provider;
    /// <summary>
    /// One instance shared by the search, results and panel models; OnSearchRequested reads the
    /// search string and mode from it.
    /// </summary>
    private SearchCriteria criteria;
    private SearchViewModel searchModel;
    private ResultsModel resultsModel;
    private SearchPanelViewModel panelModel;
    /// <summary>
    /// The connection whose databases databaseBox lists; OnConnectionChanged compares the new
    /// selection against it to skip a redundant reload.
    /// </summary>
    private IDataConnection connection;

    public SqlSearchToolWindow(Guid providerId)
    {
      this.providerId = providerId;
      Text = SqlSearchRes.SqlSearchToolWindow_Caption;
      toolBar.Items.AddRange(new ToolStripItem[] { searchBox, searchButton, modeBox, new ToolStripSeparator(), connectionBox, databaseBox,
        new ToolStripSeparator(), matchCaseButton, wholeWordButton, wildcardsButton, groupButton });
      var header = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, RowCount = 1 };
      header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      header.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      header.Controls.Add(toolBar, 0, 0);
      header.Controls.Add(logoBox, 1, 0);
      split.Panel1.Controls.Add(resultView);
      split.Panel2.Controls.Add(detailsView);
      // The fill-docked split is added before the top-docked header because WinForms docks the
      // last-added control first, so the header takes the top strip and the split fills the rest.
      Controls.Add(split);
      Controls.Add(header);
      // Called from the constructor, so an override in a derived window runs before that window's
      // own constructor body.
      Initialize();
    }

    /// <summary>Joins the views to their models and the window to the find provider of its provider.</summary>
    protected virtual void Initialize()
    {
      IIocContainer container = ServiceManager.GetContainer(providerId);
      provider = container.Resolve<IDbObjectFindProvider>();
      provider.ObjectFound += OnObjectFound;
      criteria = new SearchCriteria();
      searchModel = new SearchViewModel(criteria, new SearchRegistry());
      resultsModel = new ResultsModel(criteria, resultView);
      panelModel = new SearchPanelViewModel(criteria, detailsView);
      panelModel.SetIocContainer(container);

      modeBox.Items.AddRange(new object[] { SqlSearchRes.SqlSearchToolWindow_ByName, SqlSearchRes.SqlSearchToolWindow_BySource, SqlSearchRes.SqlSearchToolWindow_ByData });
      // The box index is cast to and from ObjectSearchMode, so the order of the three items must
      // match the numeric values of that enum.
      modeBox.SelectedIndex = (int)searchModel.ObjectSearchMode;
      modeBox.SelectedIndexChanged += (s, e) => searchModel.ObjectSearchMode = (ObjectSearchMode)modeBox.SelectedIndex;
      matchCaseButton.Checked = searchModel.GetMatchCase();
      matchCaseButton.CheckedChanged += (s, e) => searchModel.SetMatchCase(matchCaseButton.Checked);
      wholeWordButton.Checked = searchModel.GetWholeWords();
      wholeWordButton.CheckedChanged += (s, e) => searchModel.SetWholeWords(wholeWordButton.Checked);
      wildcardsButton.Checked = searchModel.GetUseRegex();
      wildcardsButton.CheckedChanged += (s, e) => searchModel.SetUseRegex(wildcardsButton.Checked);
      groupButton.CheckedChanged += (s, e) => resultsModel.SetUpdateSuspended(groupButton.Checked);
      searchBox.KeyDown += (s, e) =>
      {
        if (e.KeyCode == Keys.Enter)
        {
          // SuppressKeyPress keeps Enter from also being handled by the combo box once the search
          // has started.
          e.SuppressKeyPress = true;
          Search();
        }
      };
      searchButton.Click += (s, e) => Search();
      // The provider search is started only from this event, not directly from Search, so a search
      // runs only when the model raises SearchCompleted.
      searchModel.SearchCompleted += OnSearchRequested;
      searchModel.PropertyChanged += (s, e) =>
      {
        // Keeps the search button disabled while SearchProcessing is true; OnSearchRequested sets
        // it and OnSearchDone clears it.
        if (e.PropertyName == "SearchProcessing")
          searchButton.Enabled = !searchModel.SearchProcessing;
      };
      resultsModel.PropertyChanged += (s, e) =>
      {
        if (e.PropertyName == "SelectedItem")
          panelModel.SearchResultItem = resultsModel.SelectedItem;
      };
      detailsView.ObjectDropped += (s, e) =>
      {
        // A dropped object is taken out of the results, and the panel's count follows the new item
        // count.
        resultsModel.Items.Remove(resultsModel.SelectedItem);
        panelModel.FoundObjectsCount = resultsModel.Items.Count;
      };
      // Gives the details pane e.Value pixels below the splitter but never shrinks the results
      // below Panel1MinSize: with Height 600, SplitterWidth 4 and e.Value 200 the distance is 396.
      detailsView.DetailsHeightChanged += (s, e) => split.SplitterDistance = Math.Max(split.Panel1MinSize, split.Height - split.SplitterWidth - e.Value);
      connectionBox.ComboBox.DisplayMember = "Name";
      // Refilled every time the list drops down, so connections added elsewhere appear.
      connectionBox.DropDown += (s, e) => SytaTorUtils.FillConnections(connectionBox.ComboBox);
      connectionBox.SelectedIndexChanged += (s, e) => OnConnectionChanged();

      FillHistory();
      SytaTorUtils.FillConnections(connectionBox.ComboBox);
      // Called directly, so the database list is loaded even when filling the connections raised
      // no selection change.
      OnConnectionChanged();
      resultsModel.SetUpdateSuspended(groupButton.Checked);
    }

    /// <summary>Lists the databases of the chosen connection and shows no results of another.</summary>
    private void OnConnectionChanged()
    {
      var selected = connectionBox.SelectedItem as IDataConnection;
      // Skips the reload when the selection is unchanged and databases are already listed. On the
      // first call the list is empty, so even a null connection gets the all-databases entry.
      if (selected == connection && databaseBox.Items.Count > 0)
        return;
      connection = selected;
      IDataConnectionSupport connectionSupport = connection == null ? null : connection.ConnectionSupport;
      databaseBox.Items.Clear();
      // Index 0 always means all databases; OnSearchRequested relies on this and skips that entry
      // when it builds the list.
      databaseBox.Items.Add(SqlSearchRes.SqlSearchToolWindow_AllDatabases);
      databaseBox.SelectedIndex = 0;
      if (connectionSupport != null)
      {
        try
        {
          provider.ConnectionSupport = connectionSupport;
          databaseBox.Items.AddRange(provider.GetAvailableDatabases());
        }
        catch (DbException e)
        {
          ServiceManager.Messages.ShowError(null, e);
        }
      }
      // Runs even when connectionSupport is null and passes that value on to both models.
      resultsModel.SetConnection(connectionSupport, true);
      panelModel.AttachDataConnection(connectionSupport);
    }

    private void FillHistory()
    {
      // Saved and restored so that refilling the history leaves the typed text in place.
      string text = searchBox.Text;
      searchBox.Items.Clear();
      searchBox.Items.AddRange(((IEnumerable<SuggestInfo>)searchModel.GetResultsSnapshot()).Select(s => (object)s.Value).ToArray());
      searchBox.Text = text;
    }

    /// <summary>Searches for the text in the box, recorded in the history; an empty box searches for nothing in particular.</summary>
    private void Search()
    {
      string text = searchBox.Text;
      SuggestInfo suggestion = null;
      if (!string.IsNullOrEmpty(text))
      {
        // An existing history entry is reused. Otherwise FilterResults is given the text and the
        // snapshot is searched again; if there is still no exact entry, RunSearch gets null, as
        // with an empty box.
        suggestion = FindSuggestion(text);
        if (suggestion == null)
        {
          searchModel.FilterResults(text);
          suggestion = FindSuggestion(text);
        }
      }
      searchModel.RunSearch(suggestion);
      // Refreshes the items so an entry recorded by the search shows in the history.
      FillHistory();
    }

    private SuggestInfo FindSuggestion(string text)
    {
      // Uses string ==, so the match is ordinal and case-sensitive, and the first equal entry
      // wins.
      return ((IEnumerable<SuggestInfo>)searchModel.GetResultsSnapshot()).FirstOrDefault(s => s.Value == text);
    }

    /// <summary>Starts the search the search box asks for, in the chosen database or in every user database.</summary>
    private void OnSearchRequested(object sender, EventArgs e)
    {
      IDataConnectionSupport connectionSupport = connection == null ? null : connection.ConnectionSupport;
      // Without a chosen connection only a warning is shown; the provider is left untouched and
      // SearchProcessing stays false.
      if (connectionSupport == null)
      {
        ServiceManager.Messages.ShowWarning(null, SqlSearchRes.SqlSearchToolWindow_NoConnection);
        return;
      }
      provider.ConnectionSupport = connectionSupport;
      provider.FindWhat = criteria.SearchString;
      provider.FindOptions.MatchCase = searchModel.GetMatchCase();
      provider.FindOptions.MatchWholeWord = searchModel.GetWholeWords();
      provider.FindOptions.UseWildCards = searchModel.GetUseRegex();
      // A specific database (index above 0) is searched alone. With all databases chosen, every
      // listed name after the first entry is taken except those the provider reports as system;
      // for the list all, A, B with A a system database, only B is searched.
      provider.OwnerObjects = databaseBox.SelectedIndex > 0 ? new[] { (string)databaseBox.SelectedItem }
        : databaseBox.Items.Cast<object>().Skip(1).Cast<string>().Where(d => !provider.IsSystemDatabase(d)).ToArray();
      // Set before the operation starts, so the button is disabled at once; OnSearchDone resets
      // it.
      searchModel.SearchProcessing = true;
      // The results are reset for the connection before new hits arrive through OnObjectFound.
      resultsModel.SetConnection(connectionSupport, true);
      panelModel.InitializeWithConnection(connectionSupport, criteria.SearchString, searchModel.GetMatchCase(), searchModel.GetWholeWords(), searchModel.GetUseRegex());
      FindObjectOperation operation = provider.CreateSearchOperation(criteria.ObjectSearchMode);
      // Completed is attached before Start, so an operation that finishes quickly still reaches
      // OnSearchDone.
      operation.Completed += OnSearchDone;
      operation.Start(false);
    }

    private void OnObjectFound(object sender, EventArgs<IFindObjectResult> e)
    {
      // Each hit is appended as the provider reports it, and the panel's count is kept equal to
      // the size of the results list.
      resultsModel.AddResult(e.Value);
      panelModel.FoundObjectsCount = resultsModel.Items.Count;
    }

    private void OnSearchDone(object sender, AsyncCompletedEventArgs e)
    {
      searchModel.SearchProcessing = false;
      // The error is shown but the remaining steps still run, so partial results keep their count
      // and the no-matches notice still appears when nothing was found.
      if (e.Error != null)
        ServiceManager.Messages.ShowError(null, e.Error);
      resultsModel.ShowNoMatchesIfEmpty();
      panelModel.FoundObjectsCount = resultsModel.Items.Count;
    }
  }
}
