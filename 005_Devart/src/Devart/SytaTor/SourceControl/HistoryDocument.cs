/*
 * Hosts a read-only source-control history view for a set of database objects as a shell document.
 * HistoryDocument registers one design view that wraps HistoryDocumentView, which passes commands,
 * shortcuts and styling on to the nested RevisionHistoryView. Initialize hands the version-control
 * link and the objects down to RevisionHistoryView. That view finds each object's file in the
 * source folder on a background task, then loads revisions for those files on the UI thread. From
 * the revision grid's context menu, selected revisions can be compared with each other or with the
 * live database, and loading errors reach the shell error list through the document's
 * IErrorProvider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using DatabaseLinks;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.LanguageService;
using Devart.Shell.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using SourceControl.Comparison;
using SourceControl.Errors;

namespace Devart.SytaTor.SourceControl
{
  /// <summary>
  /// Document that is never modified and cannot be serialized, and that also acts as the error
  /// provider for its history view, so errors it adds can be removed as a group when it closes.
  /// </summary>
  public class HistoryDocument : Document, IErrorProvider
    {
        #region private members
        private HistoryDocumentView _view;
        private string _moniker;
        private IDatabaseToVersionControlLink _link;
        #endregion private members
        public HistoryDocument(string moniker )
            : base(null, null, "Design")
        {
           this._moniker = moniker;
            base.ImageId = 4305;

            // The view gets this document before any load happens, because LoadHistory later casts
            // the view's Document to IErrorProvider.
            _view = new HistoryDocumentView();
            _view.Padding = new Padding(8);
            _view.Document = this;
            var documentView = new DocumentView("Design", string.Empty,"SourceControl", "SourceControl", -1);
            documentView.Control = _view;
            base.RegisterView(documentView);
        }

        /// <summary>
        /// History is read-only, so the shell never treats this document as having unsaved changes.
        /// </summary>
        public override bool Modified
        {
            get
            {
                return false;
            }
        }

        public override string Moniker
        {
            get
            {
                return _moniker;
            }
        }

        public IDatabaseToVersionControlLink Link
        {
            get { return _link; }
            private set { _link = value; }
        }
        #region overrides
		/// <summary>
		/// The base is disposed first and the view afterwards; clearing the field makes a second
		/// Dispose call skip the view.
		/// </summary>
		protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_view != null)
            {
                _view.Dispose();
                _view = null;
            }
        }

        public override void OnClose()
        {
            base.OnClose();
            // Removes every error that AddError registered with this document as its provider, so
            // none of them outlive the closed window.
            ServiceManager.ErrorList.RemoveErrors(this);
        }
        #endregion

        /// <summary>
        /// Link must be non-null with a RepositoryInfo, otherwise the guard checks in
        /// RevisionHistoryView.LoadRepository throw.
        /// </summary>
        public void Initialize(IDatabaseToVersionControlLink link, IEnumerable<IDbObject> historyObjects)
        {
            this.Link = link;
            _view.LoadHistory(link, historyObjects);
        }


        /// <summary>
        /// The error is tagged with this document's moniker; value must hold a TextSpan, otherwise
        /// the cast throws.
        /// </summary>
        public IError AddError(ErrorCategory category, string description, string moniker, object value)
        {

             Error error = new Error(this, category, description, this.Moniker, (TextSpan)value);
             ServiceManager.ErrorList.Add(error);

            Action action = () =>
                                {
                                    ServiceManager.ErrorList.Window.Activate();
                                   
                                };
            
            // Activating the error list window touches UI, so off the UI thread the action is
            // marshalled with BeginInvoke. EndInvoke then blocks the caller until the window has
            // been activated.
            ISynchronizeInvoke sync = ServiceManager.SyncInvoke;
            if (sync.InvokeRequired)
            {
                var result = sync.BeginInvoke(action, null);
                sync.EndInvoke(result);
            }
            else
            {
                action.Invoke();
            }
            return error;
        }

        /// <summary>
        /// Errors from the history view have no source location, so navigation is refused and
        /// NavigateToError throws if called anyway.
        /// </summary>
        public bool CanNavigate(IError error)
        {
            return false;
        }

        public void NavigateToError(IError error)
        {
            throw new NotSupportedException();
        }

       public void OnRemoveError(IError error)
        {

        }

        #region Nested classes

        /// <summary>
        /// Adapter that lets the shell host RevisionHistoryView as a document view. Serialization
        /// and modification tracking are turned off, and command handling is delegated to the inner
        /// view.
        /// </summary>
        class HistoryDocumentView : ToolWindowControl, IDocumentViewControl
        {
            private RevisionHistoryView _historyView;
            private EventHandler _changed;
            private IDocument _document;

            public HistoryDocumentView()
            {
                _historyView = new RevisionHistoryView();
                _historyView.Dock = DockStyle.Fill;
                this.Controls.Add(_historyView);

                this.HelpKeyword = HelpTopics.SourceControlHistory;
            }

            /// <summary>
            /// Loads the inner view and then gives it this view's document as error provider;
            /// Document must already be set to an IErrorProvider or the cast throws.
            /// </summary>
            public void LoadHistory(IDatabaseToVersionControlLink e, IEnumerable<IDbObject> historyObjects)
            {
                _historyView.LoadRepository(e, historyObjects);
                _historyView.SetErrorProvider((IErrorProvider)Document);
            }

            protected override void OnDefaultStyleChanged(IVisualStyleService service)
            {
                _historyView.OnDefaultStyleChanged(service);
                base.OnDefaultStyleChanged(service);
            }

            public IDocument Document
            {
                get
                {
                    return _document;
                }
                set
                {
                    _document = value;
                }
            }

            /// <summary>
            /// Reports nothing to serialize, and the XML load and save methods throw
            /// NotSupportedException.
            /// </summary>
            public bool HasDataToSerialize
            {
                get { return false; }
            }

            public bool Modified
            {
                get
                {
                    return false;
                }
                // Setting Modified is ignored, so the getter stays false.
                set
                {
               
                }
            }

            public event EventHandler Changed
            {
                add { _changed += value; }
                remove { _changed -= value; }
            }

            public void LoadFromXml(XmlReader xmlReader)
            {
                throw new NotSupportedException();
            }

             public void SaveToXml(XmlWriter writer, bool allProperties = false)
            {
                throw new NotSupportedException();
            }

            public override string ShortcutContext
            {
                get
                {
                    return _historyView.ShortcutContext;
                }
            }
            public override CommandStatus UpdateCommand(ICommand command, object arg)
            {
                return _historyView.UpdateCommand(command, arg);
            }

            public override CommandStatus InvokeCommand(ICommand command, object arg)
            {
                return _historyView.InvokeCommand(command, arg);
            }
        }

        /// <summary>
        /// History grid that narrows the shown revisions to the files of the requested objects. It
        /// also keeps the database name and collation so that comparisons can be built from the
        /// context menu.
        /// </summary>
        class RevisionHistoryView : Devart.SytaTor.VersionControl.HistoryView
        {

            private IIocContainer _container;
            private IDataConnectionSupport _dataConnectionSupport;
            private IRepositoryInfo _repository;
            private IDbObjectRepository _dbObjectRepository;
            /// <summary>
            /// Created only on the background path of LoadRepository and cancelled on Dispose; it
            /// stays null after a load that returns early.
            /// </summary>
            private CancellationTokenSource _cancellationTokenSource;
            private string _databaseName;
            private string _databaseCollation;

            public RevisionHistoryView()
            {
                this.gvRevisions.PopupMenuShowing += OnPopupMenuShowing;
            }

            /// <summary>
            /// Cancelling here lets the load continuation stop before Initialize runs on a disposed
            /// control.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);

                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Cancel();
                }
            }

            /// <summary>
            /// Must be called on the UI thread: the continuation is scheduled on the current
            /// synchronization context, and TaskScheduler.FromCurrentSynchronizationContext throws
            /// if there is none.
            /// </summary>
            public void LoadRepository(IDatabaseToVersionControlLink link, IEnumerable<IDbObject> dbObjects)
            {
                Guard.ArgumentNotNull(link, "link");
                Guard.ArgumentNotNull(link.RepositoryInfo, "link.RepositoryInfo");

                // A repeated load disposes the previous object repository before a new one is
                // built.
                if (_dbObjectRepository != null)
                {
                    _dbObjectRepository.Dispose();
                    _dbObjectRepository = null;
                }

                _container = ServiceManager.GetContainer(link.Provider);
                _repository = link.RepositoryInfo;
                // Requires the concrete DatabaseToVersionControlLink type; any other
                // implementation makes this cast throw.
                _dataConnectionSupport = ((DatabaseToVersionControlLink)link).FindConnectionSupport();
                var languageService = _container.Resolve<IDbLanguageService>();
                string languageServiceId = languageService.Id.ToString();
                var db = (IDatabase)_dataConnectionSupport.CreateObjectByType(link.Database, true, true, true, null, new[] { "Database" });
                // Name and collation are kept for the compare menu items, which build metadata
                // providers from them later.
                _databaseName = db.Name;
                _databaseCollation = db.CollationName;

                // With no objects, or with a Database object among them, no per-file lookup is
                // done. The base view is initialized with a single null path and the method
                // returns without starting the task.
                if (dbObjects == null || dbObjects.Count() == 0 || dbObjects.FirstOrDefault(o => o.ObjectType == "Database") != null)
                {
                    base.Initialize(_repository, new string[] { null }, languageServiceId);
                    return;
                }
                // Wait indicator shown while files are resolved; the continuation hides it.
                wcGetRevisions.Visible = true;
                var files = new List<string>();
                var task = new Task(() =>
                {
                    // The folder source reads object scripts from the link's working folder.
                    // Default owners let scripts without an explicit database or schema resolve to
                    // the linked database and the server's default schema.
                    var source = _container.Resolve<IDbObjectSourceConnection>("FolderSource", new DirectoryInfo(link.SourceFolderPath));

                    source.DefaultOwners.Add(DbObjectType.Database, link.Database);
                    var serverInformation = _dataConnectionSupport.ServerInformation;
                    if (serverInformation.IsPropertySupported("DefaultSchema"))
                    {
                        source.DefaultOwners.Add(DbObjectType.Schema, (string)serverInformation.GetProperty("DefaultSchema"));
                    }
                    _cancellationTokenSource = new CancellationTokenSource();

                    var options = new RepositoryOptions(source)
                    {
                        ErrorTarget = new ErrorTracker(),
                        MapperID = "FolderMapper",
                        ProgressTarget = new ProgressTarget(){
                            CancellationToken = _cancellationTokenSource.Token}
                    };

                    // Fill loads every object model from the folder so that each requested object
                    // can be looked up by its generated uid.
                    _dbObjectRepository = _container.Resolve<IDbObjectRepository>(options);
                    _dbObjectRepository.Fill();
                    var transformer = _container.Resolve<IDbObjectTransformer>();

                    IVersionControlPath repositoryPath = VersionControlFactory.CreatePath(_repository, link.SourceFolderPath);

                    foreach (IDbObject obj in dbObjects)
                    {

                        // Objects without a model in the folder are skipped, so the file list can
                        // be shorter than dbObjects or even empty.
                        var dbObjectModel = _dbObjectRepository.GetObject(transformer.GenerateUid(_container, obj));
                        if (dbObjectModel != null)
                        {
                            // Converts the object's local file moniker into its repository path,
                            // which is the form the revision history expects.
                            string file = repositoryPath.TranslatePath(dbObjectModel.Location.Moniker, RepositoryPathType.Repository);
                            // Eliminate duplicates
                            if (files.FirstOrDefault(f => string.Equals(f, file, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                files.Add(file);
                                
                            }
                        }
                    }
                });
                // Runs on the UI thread after the task ends, so the files list is complete by the
                // time it is read here.
                task.ContinueWith(t=>{
                        if(!IsDisposed)
                        {
                         wcGetRevisions.Visible = false;
                        }
                        if (t.IsFaulted)
                        {
                            // The base exception unwraps the AggregateException, so the user sees
                            // the original message.
                            Exception error = t.Exception.GetBaseException();
                            if (!IsDisposed)
                            {
                                OnCommitExceptionHandled(this, error);
                            }
                            return;
                        }
                        // If Dispose cancelled the token, this throws inside the continuation and
                        // Initialize is not reached.
                        _cancellationTokenSource.Token.ThrowIfCancellationRequested();
                        Initialize(_repository, files, languageServiceId);}
                        , TaskScheduler.FromCurrentSynchronizationContext());
                task.Start();
            }

            /// <summary>
            /// Exceptions that the error report service classes as plain messages go to the
            /// document's error list with an empty span. All other exceptions, and any exception
            /// raised when no provider is set, go to the shell's thread-safe exception handler.
            /// </summary>
            private void OnCommitExceptionHandled(object sender, Exception exception)
            {
                if (exception != null)
                {
                    if (this.ErrorProvider != null && ServiceManager.GetService<IErrorReportService>().IsMessageException(sender, exception))
                    {
                        this.ErrorProvider.AddError(ErrorCategory.Error, exception.Message, null, TextSpan.Empty);
                    }
                    else
                    {
                        ServiceManager.HandleExceptionThreadSafe(sender, exception);
                    }
                }
            }
            private void OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
            {
                // Compare items are added only outside the Visual Studio shell. The selection is
                // read once, when the menu opens, and both handlers use that captured list.
                if (e.Menu != null && ServiceManager.Shell.IdeType != IdeType.VisualStudio)
                {
                    List<IRevision> revisions = GetSelectedRevisions(false);
                    var compareRevisions = new DXMenuItem(SourceControlSR.CompareRevisions, (s, ea) =>
                    {

                        // With two revisions selected, the second one becomes the comparison
                        // source and the first one the target, and the document title follows the
                        // same order.
                        string revision2 = revisions[1].RevisionId;
                        string revision1 = revisions[0].RevisionId;

                        ISourceControlMetadataProvider sourceProvider = ComparisonHelpers.CreateSourceControlMetadataProvider(_container, _repository, revision2, _databaseCollation, _dataConnectionSupport.ServerInformation);
                        ISourceControlMetadataProvider targetProvider = ComparisonHelpers.CreateSourceControlMetadataProvider(_container, _repository, revision1, _databaseCollation, _dataConnectionSupport.ServerInformation);

                        Compare(sourceProvider, targetProvider, revision2, revision1);
                    }, ServiceManager.Images.GetImage(1508));

                    var compareWithDatabase = new DXMenuItem(SourceControlSR.CompareWithDatabase, (s, ea) =>
                    {
                        // Compares the single selected revision, as source, with the live
                        // database, as target; the database title is the name kept by
                        // LoadRepository.
                        string revision2 = revisions.First().RevisionId;
                        ISourceControlMetadataProvider sourceProvider = ComparisonHelpers.CreateSourceControlMetadataProvider(_container, _repository, revision2, _databaseCollation, _dataConnectionSupport.ServerInformation);
                        IDatabaseMetadataProvider targetProvider = ComparisonHelpers.CreateDatabaseMetadataProvider(_container, _dataConnectionSupport, _databaseName);
                        Compare(sourceProvider, targetProvider, revision2, _databaseName);
                    }, ServiceManager.Images.GetImage(1508));

                    // Each item shows only for its exact selection size, so every handler that can
                    // run finds the indexes it reads.
                    compareWithDatabase.Visible = revisions.Count == 1;
                    compareRevisions.Visible = revisions.Count == 2;
                    e.Menu.Items.Add(compareRevisions);
                    e.Menu.Items.Add(compareWithDatabase);
                }
            }

            /// <summary>
            /// Builds a schema comparison in the comparison service's own container, wraps it in a
            /// new compare document and opens it, then starts the run.
            /// </summary>
            private void Compare(IMetadataProvider source, IMetadataProvider target, string sourceTitle, string targetTitle)
            {
                IComparisonService comparisonService = _container.Resolve<IComparisonService>();
                var comparison = comparisonService.Container.Resolve<ISchemaComparison>();
                comparison.SourceProvider = source;
                comparison.TargetProvider = target;
                string typeName = "Compare";
                // For example, revisions "12" and "10" give the title "12 vs 10", which also seeds
                // the default .scomp file name.
                string name = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} vs {1}", sourceTitle, targetTitle);
                IDocumentFactory docFactory = comparisonService.Container.Resolve<IDocumentFactory>();
                IComparisonDocument doc = (IComparisonDocument)docFactory.CreateDocument(
                    DocumentUtils.GetDefaultFileName(null, name, ".scomp", true), ref typeName, true,
                    null, null, null, docFactory.CreateDocData());
                doc.Comparison = comparison;
                ((Document)doc).SetModified(true);
                ServiceManager.Windows.CreateDocumentWindow(doc);

                // The comparison starts only after its window exists.
                doc.StartComparison(true);
            }
        }
        /// <summary>
        /// Progress sink that only records values, so the repository fill can run with no visible
        /// progress UI. Its token is the one that LoadRepository passes into the repository
        /// options.
        /// </summary>
        class ProgressTarget : IProgressTarget
        {
            private CancellationToken _cancellationToken;
            private int _currentValue;
            private int _maxValue;
            private int _startValue;

            public CancellationToken CancellationToken
            {
                get
                {
                    return this._cancellationToken;
                }
                set
                {
                    this._cancellationToken = value;
                }
            }

            public int CurrentValue
            {
                get
                {
                    return this._currentValue;
                }
                set
                {
                    this._currentValue = value;
                }
            }

            public int MaxValue
            {
                get
                {
                    return this._maxValue;
                }
                set
                {
                    this._maxValue = value;
                }
            }

            public int StartValue
            {
                get
                {
                    return this._startValue;
                }
                set
                {
                    this._startValue = value;
                }
            }

            public void FinishProgress()
            {

            }

            /// <summary>
            /// Only the current value is updated; the long is cast to int without bounds checks, so
            /// with default unchecked arithmetic a value above int.MaxValue wraps around.
            /// </summary>
            public void SetProgress(long progress)
            {
                this._currentValue = (int)progress;
            }

            public void SetMessage(string message)
            {

            }

            public void StartProgress(string message)
            {
            }
        }
        #endregion

    }

}
