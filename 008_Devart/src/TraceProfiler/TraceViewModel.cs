/*
 * Backs the trace wizard's general page. It holds the trace-file settings and the chosen template,
 * checks the trace file path, loads profiler templates from an XML folder on a background worker,
 * and opens the server connection asynchronously before it pushes a template into the presenter's
 * panels. RefreshTemplates starts the worker when no templates are loaded, and OnTemplatesLoaded
 * then picks the initial template. UpdateState runs after each change on the page: it checks the
 * file, resets a dropped template, and opens the connection by one of two paths. The completion
 * handlers post their UI work onto the view's thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Template;
using Devart.SytaTor.SqlServer.Trace.Views;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using Presentation;
using ProfilerTemplates;

namespace TraceProfiler
{
    internal class TraceViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// FileInfo.Attributes reports this value for a path that does not exist, so comparing
        /// against it tells a missing path apart from an existing file or directory.
        /// </summary>
        private const FileAttributes InvalidFileAttributes = (FileAttributes)(-1);

        /// <summary>
        /// Runs OnLoadTemplates off the UI thread. It is wired once in the constructor and started
        /// from RefreshTemplates.
        /// </summary>
        private readonly BackgroundWorker _loadTemplateWorker;
        private readonly TraceWizardController _presenter;
        /// <summary>
        /// The connection the wizard traces. _dataConnection holds the last one UpdateState acted
        /// on, so a change of connection is found by reference comparison.
        /// </summary>
        private IDataConnection _connection;
        private IDataConnection _dataConnection;

        #region [Public Properties]

        private bool _useTemplate;
        /// <summary>
        /// How Start Trace is enabled: without a model it follows the flag. With a model, it is
        /// enabled when a template is used; otherwise CanApplySettings decides.
        /// </summary>
        public bool UseTemplate
        {
            get { return _useTemplate; }
            set
            {
                _useTemplate = value;
                if (_presenter.GetModel() == null)
                    _presenter.SetStartTraceEnabled(_useTemplate);
                else if (_useTemplate)
                    _presenter.SetStartTraceEnabled(true);
                else
                    _presenter.SetStartTraceEnabled(_presenter.CanApplySettings());
                FirePropertyChanged("UseTemplate");
            }
        }

        /// <summary>
        /// Filled by InspectTemplatesDirectory and returned as the live list, so callers see later
        /// additions.
        /// </summary>
        private List<ProfilerTemplateItem> _templates;
        public List<ProfilerTemplateItem> GetTemplates()
        {
            return _templates;
        }

        /// <summary>
        /// The template loaded from a file whose ServerVersion is 1. It stays null until the worker
        /// has found one.
        /// </summary>
        private ProfilerTemplate _profilerTemplate;
        public ProfilerTemplate GetDefaultTemplate()
        {
            return _profilerTemplate;
        }

        /// <summary>
        /// The selected item lives in _templateInfo. ApplySelectedTemplate swaps it for the entry
        /// of the same name that matches the server version.
        /// </summary>
        public ProfilerTemplateItem GetSelectedTemplate()
        {
            return _templateInfo;
        }

        public void SetSelectedTemplate(ProfilerTemplateItem template)
        {
            _templateInfo = template;
        }

        public int MaxFileSize { get; set; }
        public bool RolloverFileEnabled { get; set; }
        public int MaxRolloverFiles { get; set; }

        public IDataConnection GetConnection()
        {
            return _connection;
        }

        public void SetConnection(IDataConnection connection)
        {
            _connection = connection;
        }

        public IWizardStep GetView()
        {
            return _view;
        }

        public void SetView(IWizardStep view)
        {
            _view = view;
        }

        /// <summary>
        /// The flag is set when ChooseTraceFile opens the dialog and is cleared only after a
        /// writable file is picked, so ConfirmOverwrite keeps checking after a cancelled dialog.
        /// </summary>
        public bool GetSaveDialogOpen()
        {
            return _promptCancelFlag;
        }

        public void SetSaveDialogOpen(bool value)
        {
            _promptCancelFlag = value;
        }

        #endregion

        #region [Public Events]

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public TraceViewModel(TraceWizardController presenter)
        {
            Guard.ArgumentNotNull(presenter, "presenter");

            _presenter = presenter;

            // Goes through the setter, which calls the presenter, so _presenter must already be
            // assigned.
            UseTemplate = true;

            MaxFileSize = 4;
            RolloverFileEnabled = true;
            MaxRolloverFiles = 4;

            _templates = new List<ProfilerTemplateItem>();
            // By default tracing stops ten minutes after the model is built.
            StopTraceAt = DateTime.Now + new TimeSpan(0, 10, 0);
            UseTraceFile = true;
            _defaultTraceDirectory = RegUtils.GetDirectoryFromRegistry(RegUtils.GetDocumentDirectoryFromRegistry(), @"ProfileServerEvents", true);
            // The default trace file is built by FileUtils.GetUniqueFileName from "Trace" and
            // ".pdtf" in the default trace folder.
            TraceFileName = FileUtils.GetUniqueFileName(Path.Combine(_defaultTraceDirectory, @"Trace"), ".pdtf");

            // Cancellation only sets a flag that OnLoadTemplates reads after the scan, so a
            // cancelled scan still runs to the end.
            _loadTemplateWorker = new BackgroundWorker();
            _loadTemplateWorker.WorkerSupportsCancellation = true;
            _loadTemplateWorker.DoWork += OnLoadTemplates;
            _loadTemplateWorker.RunWorkerCompleted += OnTemplatesLoaded;
        }

        public bool UseTraceFile { get; set; }

        private string _traceFileName;
        public string TraceFileName
        {
            get { return _traceFileName; }
            set
            {
                _traceFileName = value;
                FirePropertyChanged("TraceFileName");
            }
        }

        private string _traceFileErrorText;
        public string TraceFileErrorText
        {
            get { return _traceFileErrorText; }
            set
            {
                _traceFileErrorText = value;
                FirePropertyChanged("TraceFileErrorText");
            }
        }

        public bool StopTraceEnabled { get; set; }
        public DateTime StopTraceAt { get; set; }

        #region [Private Methods]

        private void FirePropertyChanged(String name)
        {
            // Does nothing when no one is subscribed.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Runs after the templates are loaded. A new trace takes the default template, which may
        /// still be null. When the presenter already has a model, templates are switched off (the
        /// setter then asks CanApplySettings) and the model is loaded back into the panels.
        /// </summary>
        private void SetInitialTemplate()
        {
            if (_presenter.GetModel() == null)
            {
                _presenter.LoadFromTemplate(GetDefaultTemplate());
                return;
            }

            UseTemplate = false;
            _presenter.LoadFromModel(_presenter.GetModel());
        }

        #endregion

        #region [Public Methods]

        private bool _promptCancelFlag;

        public bool ConfirmOverwrite(bool overwrite)
        {
            // Only checks once the save dialog has been opened and not yet closed with a writable
            // file; otherwise the answer is true.
            if (UseTraceFile && GetSaveDialogOpen())
            {
                if (!String.IsNullOrEmpty(_traceFileErrorText))
                    return false;

                // The user's answer to the overwrite question becomes the result.
                if (overwrite && File.Exists(TraceFileName))
                    return ServiceManager.Messages.AskQuestionFormatted(null, SR.AskFileOverwrite, TraceFileName);
            }

            return true;
        }

        /// <summary>
        /// Checks the General page before it is left: a trace file in use must be valid, and when
        /// its name is new and the file exists, the user is asked whether to replace it. False keeps
        /// the user on the page.
        /// </summary>
        public bool LoadDatabaseNames(bool tracingEvents)
        {
            if (!UseTraceFile)
                return true;
            // Refreshes the error text before it is read below.
            ValidateTraceFile();
            if (!String.IsNullOrEmpty(_traceFileErrorText))
                return false;
            // The question is asked only when tracingEvents is true and the file exists; the
            // short-circuit skips it otherwise.
            return !tracingEvents || !File.Exists(TraceFileName) || ServiceManager.Messages.AskQuestionFormatted(null, SR.AskFileOverwrite, TraceFileName);
        }

        /// <summary>
        /// True while the wizard runs, until it is marked loaded when it ends.
        /// </summary>
        public bool IsRunning()
        {
            return !_presenter.IsLoaded();
        }

        /// <summary>
        /// True when the events or actions the trace collects have changed since the last call, so
        /// that the columns they offer must be loaded again; true on the first call.
        /// </summary>
        public bool IsTemplateChanged()
        {
            // Example: checked events p.a and p.b and an action shown as X with name y give
            // "p.a|p.b/X.y". With nothing checked the signature is "/". That still differs from
            // the initial null, which is why the first call returns true.
            string signature = string.Join("|", _presenter.GetEventsPanel().Events.Where(e => e.Checked).Select(e => e.GetPackageName() + "." + e.SystemName))
                + "/" + string.Join("|", _presenter.GetActionsPanel().Actions.Where(a => a.Checked).Select(a => a.GetDisplayName() + "." + a.GetActionName()));
            bool changed = !String.Equals(signature, _columnsSignature, StringComparison.Ordinal);
            _columnsSignature = signature;
            return changed;
        }

        public bool IsCurrentConnectionSupported()
        {
            return IsConnectionSupported(GetConnection());
        }

        public bool IsConnectionSupported(IDataConnection dataConnection)
        {
            Guard.ArgumentNotNull(dataConnection, "connection");

            // A connection that is still opening counts as unsupported for now. A closed one
            // counts as supported until it is open and the server can be asked.
            if (dataConnection.ConnectionSupport.IsBusy)
                return false;

            if (dataConnection.ConnectionSupport.IsOpen)
            {
                var serverInformation = dataConnection.ConnectionSupport.ServerInformation;
                return serverInformation.IsPropertySupported("SupportExtendedEvents");
            }

            return true;
        }

        /// <summary>
        /// Takes the current connection lazily and records it in _dataConnection, so the next
        /// UpdateState does not treat it as a change.
        /// </summary>
        public void RefreshTemplates()
        {
            if (GetConnection() == null)
            {
                SetConnection(SytaTorUtils.GetCurrentConnection(false));
                _dataConnection = GetConnection();
            }

            // An empty list means the templates are not loaded yet. If the folder holds none,
            // every call starts a new scan. While a scan runs, further calls return and leave the
            // page waiting.
            if (GetTemplates().Count == 0)
            {
                if (_loadTemplateWorker.IsBusy)
                    return;

                ((IWaitContainer)GetView()).BeginWaiting();
                _presenter.SetNextButtonEnabled(false);
                _loadTemplateWorker.RunWorkerAsync();
                return;
            }

            // With templates already loaded, the page is ready at once.
            GetView().OnReady();
        }

        public void UpdateState()
        {
            if (UseTraceFile)
            {
                ValidateTraceFile();
            }
            else
            {
                TraceFileErrorText = string.Empty;
            }

            // The user dropped the template after one had been applied: the panels are cleared and
            // refilled from the default template.
            if (GetSelectedTemplate() == null && _activeTemplate != null)
            {
                _activeTemplate = null;
                SetSelectedTemplate(null);
                _presenter.ClearPanels();
                _presenter.LoadFromTemplate(GetDefaultTemplate());
            }

            // A newly chosen connection only starts status polling on this pass; nothing is opened
            // until a later call finds the connection unchanged.
            if (!ReferenceEquals(GetConnection(), _dataConnection))
            {
                _dataConnection = GetConnection();
                _presenter.StartStatusPolling();
                return;
            }

            // The template path opens the connection and applies the template. OpenConnection
            // reads the connection without a null check, so one must be set.
            if (UseTemplate && GetSelectedTemplate() != null)
            {
                OpenConnection();
                return;
            }

            if (GetConnection() != null)
                OpenConnectionsAsync();
        }

        /// <summary>
        /// After cancelling, both completion handlers see the cancellation and return without
        /// touching the view.
        /// </summary>
        public void CancelOperations()
        {
            if (GetConnection() != null && GetConnection().ConnectionSupport.IsBusy)
                GetConnection().ConnectionSupport.OpenAsyncCancel();

            if (_loadTemplateWorker.IsBusy)
                _loadTemplateWorker.CancelAsync();
        }

        public bool IsBusy()
        {
            if (GetConnection() != null && GetConnection().ConnectionSupport.IsBusy)
                return true;

            return _loadTemplateWorker.IsBusy;
        }

        /// <summary>
        /// Sets the flag before the dialog shows, so a cancelled dialog still leaves
        /// ConfirmOverwrite checking.
        /// </summary>
        public void ChooseTraceFile()
        {
            if (!UseTraceFile)
                return;

            SetSaveDialogOpen(true);

            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = SqlTraceSR.ProfilerDataFileFilter;
                dialog.FilterIndex = 1;

                // DirectoryExists can return null; only a definite true lets the dialog start in
                // the file's own folder.
                if (!String.IsNullOrEmpty(TraceFileName) && DirectoryExists(TraceFileName) == true)
                    dialog.InitialDirectory = GetDirectory(TraceFileName);
                else
                {
                    dialog.RestoreDirectory = true;
                    dialog.InitialDirectory = _defaultTraceDirectory;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    TraceFileName = dialog.FileName;

                    // Only a definite false is an error. A null result, meaning access could not
                    // be checked, is accepted and closes the prompt state.
                    if (HasWritePermissions(TraceFileName) == false)
                        TraceFileErrorText = SqlTraceSR.NoPermissionToWriteCreateFile;
                    else
                    {
                        TraceFileErrorText = string.Empty;
                        SetSaveDialogOpen(false);
                    }
                }
            }
        }

        public void OpenConnection()
        {
            // An open connection needs no round trip; the template is applied at once.
            if (GetConnection().ConnectionSupport.IsOpen)
            {
                ApplySelectedTemplate();
                return;
            }

            // An open already in progress will raise the completion handler, so no second request
            // is made.
            if (GetConnection().ConnectionSupport.IsBusy)
                return;

            ((IWaitContainer)GetView()).BeginWaiting();
            _presenter.SetNavigationEnabled(false);

            // The handler is attached before OpenAsync so the completion cannot be missed. The
            // handler detaches itself.
            GetConnection().ConnectionSupport.OpenAsyncCompleted += OnConnectionSupportOnOpenAsyncCompleted;
            GetConnection().ConnectionSupport.OpenAsync();
        }

        public void OpenConnectionsAsync()
        {
            // The pending flag stops a second request until OnConnectionOpenCompleted clears it.
            if (!GetConnection().ConnectionSupport.IsOpen && !_isPendingOpenConnectionRequest)
            {
                ((IWaitContainer)GetView()).BeginWaiting();
                _presenter.SetNavigationEnabled(false);

                _isPendingOpenConnectionRequest = true;

                ConnectionOpenOperation.OpenConnections(new[] { GetConnection().ConnectionSupport }, OnConnectionOpenCompleted, false);
            }
        }

        /// <summary>
        /// Navigation follows connection support. A closed connection counts as supported and
        /// enables navigation.
        /// </summary>
        public bool UpdateSupportState()
        {
            IDataConnection connection = GetConnection();
            if (IsConnectionSupported(connection))
            {
                _presenter.SetNavigationEnabled(true);
                return true;
            }

            _presenter.SetNavigationEnabled(false);
            return false;
        }

        #endregion

        /// <summary>
        /// The checks run in order and the first failure sets the text. Example: "C:\t\trace.txt"
        /// passes the blank and character checks, then fails the extension check with a message
        /// naming ".pdtf". Null results from DirectoryExists or HasWritePermissions do not count as
        /// failures.
        /// </summary>
        private void ValidateTraceFile()
        {
            if (String.IsNullOrWhiteSpace(_traceFileName))
                TraceFileErrorText = SqlTraceSR.ChooseTraceFile;
            else if (HasInvalidChars(_traceFileName))
                TraceFileErrorText = SqlTraceSR.WarningTextInvalidChars;
            else if (!HasFileExtension(_traceFileName))
                TraceFileErrorText = String.Format(SqlTraceSR.WarningTextSpecifyName, _defaultExtension);
            else if (DirectoryExists(_traceFileName) == false)
                TraceFileErrorText = SqlTraceSR.WarningTextDirectoryNotExists;
            else if (HasWritePermissions(_traceFileName) == false)
                TraceFileErrorText = SqlTraceSR.NoPermissionToWriteCreateFile;
            else
                TraceFileErrorText = string.Empty;
        }

        /// <summary>
        /// An existing file gives its folder. A missing path ending in ".pdtf" gives its would-be
        /// folder. Any other missing path, or an existing directory, is returned as the folder
        /// itself.
        /// </summary>
        private static string GetDirectory(string filePath)
        {
            var traceFileInfo = new FileInfo(filePath);
            if (traceFileInfo.Exists)
                return traceFileInfo.Directory.FullName;

            if (InvalidFileAttributes == traceFileInfo.Attributes)
            {
                if (String.Equals(traceFileInfo.Extension, ".pdtf", StringComparison.Ordinal))
                    return traceFileInfo.Directory.FullName;

                return filePath;
            }

            if ((traceFileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                return filePath;

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Only an ArgumentException from the FileInfo constructor counts as an invalid path.
        /// </summary>
        private bool HasInvalidChars(string filePath)
        {
            try
            {
                new FileInfo(filePath);
            }
            catch (ArgumentException)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Three-valued. Null means the path could not be judged. A path the user may not inspect
        /// is taken as existing (true), and a path that is too long as not existing (false).
        /// </summary>
        private static bool? DirectoryExists(string filePath)
        {
            try
            {
                var traceFileInfo = new FileInfo(filePath);
                if (traceFileInfo.Exists)
                    return traceFileInfo.Directory.Exists;

                // For a missing path, a ".pdtf" name is checked by its parent folder. Any other
                // name is checked as a folder path itself.
                if (InvalidFileAttributes == traceFileInfo.Attributes)
                return String.Equals(traceFileInfo.Extension, ".pdtf", StringComparison.Ordinal)
                ? traceFileInfo.Directory.Exists
                : Directory.Exists(filePath);

                if ((traceFileInfo.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
                    return Directory.Exists(filePath);

                return false;
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (System.Security.SecurityException)
            {
                return null;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
            catch (NotSupportedException)
            {
                return null;
            }
            catch (PathTooLongException)
            {
                return false;
            }
        }

        private static bool HasFileExtension(string filePath)
        {
            // The comparison is ordinal and so case-sensitive: "trace.PDTF" fails.
            return String.Equals(Path.GetExtension(filePath), ".pdtf", StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns false only when an explicit or inherited Deny rule for the current user or one
        /// of their groups covers WriteData. Allow rules are not looked at, so no matching Deny
        /// gives true. Null means the identity or the access rules could not be read.
        /// </summary>
        private static bool? HasWritePermissions(string filePath)
        {
            WindowsIdentity currentIdentity;

            try
            {
                currentIdentity = WindowsIdentity.GetCurrent();
            }
            catch (System.Security.SecurityException)
            {
                return null;
            }

            bool isFile = File.Exists(filePath);
            FileSystemSecurity fSec = null;
            // A missing file is judged by the access rules of the folder it would be created in.
            if (isFile)
            {
                try
                {
                    fSec = File.GetAccessControl(filePath);
                }
                catch (IOException)
                {
                    return null;
                }
                catch (UnauthorizedAccessException)
                {
                    return null;
                }
                catch (PlatformNotSupportedException)
                {
                    // A system without access control lists (Mono on Unix) can't say either.
                    return null;
                }
            }
            else
            {
                try
                {
                    fSec = Directory.GetAccessControl(new FileInfo(filePath).DirectoryName);
                }
                catch (IOException)
                {
                    return null;
                }
                catch (UnauthorizedAccessException)
                {
                    return null;
                }
                catch (PlatformNotSupportedException)
                {
                    // A system without access control lists (Mono on Unix) can't say either.
                    return null;
                }
            }

            var authCollection = fSec.GetAccessRules(true, true, typeof(SecurityIdentifier));
            foreach (FileSystemAccessRule rule in authCollection)
            {
                if (currentIdentity.User.Equals(rule.IdentityReference)
                || currentIdentity.Groups.Contains(rule.IdentityReference))
                {
                    // Example: a Deny rule for Modify includes the WriteData bit and yields false;
                    // a Deny rule for ReadData alone does not.
                    if (isFile && ((int)FileSystemRights.WriteData & (int)rule.FileSystemRights) == (int)FileSystemRights.WriteData
                    && rule.AccessControlType == AccessControlType.Deny)
                        return false;

                    if (((int)FileSystemRights.WriteData & (int)rule.FileSystemRights) == (int)FileSystemRights.WriteData
                    && rule.AccessControlType == AccessControlType.Deny)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Matches on the default template's name, compared ordinally, and falls back to the first
        /// item; an empty sequence gives null. A non-empty sequence needs the default template
        /// loaded, since the match reads its Name.
        /// </summary>
        public ProfilerTemplateItem SelectDefaultTemplate(IEnumerable<ProfilerTemplateItem> templates)
        {
            var template = templates.Where(t => String.Equals(t.Name, GetDefaultTemplate().Name, StringComparison.Ordinal)).FirstOrDefault();
            if (template == null)
                return templates.FirstOrDefault();
            return template;
        }

        public List<ProfilerTemplateItem> GetAvailableTemplates()
        {
            if (GetConnection() == null)
                return new List<ProfilerTemplateItem>(1);
            Tuple<int, int> range;
            // Before the connection is open the server version is unknown, so the range 11000000
            // to 12000000 is used. The range includes its lower bound and excludes its upper
            // bound.
            if (!GetConnection().ConnectionSupport.IsOpen)
                range = new Tuple<int, int>(11000000, 12000000);
            else if (IsConnectionSupported(GetConnection()))
                range = GetRangeByVersion();
            else
                return new List<ProfilerTemplateItem>(1);
            var result = new List<ProfilerTemplateItem>();

            foreach (ProfilerTemplateItem item in GetTemplates())
            {
                int version = item.GetServerVersion();
                // Example with range 11000000..12000000: an item at 11000000 is kept and one at
                // 12000000 is dropped.
                if (range.Item1 <= version && version < range.Item2)
                    result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Runs on the worker thread. A missing folder throws, which ends the worker with an error.
        /// OnTemplatesLoaded then skips the initial template but still readies the page.
        /// </summary>
        private void InspectTemplatesDirectory(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                throw new DirectoryNotFoundException();
            }

            FileInfo[] filesInDirectory = null;

            try
            {
                filesInDirectory = directory.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            }
            catch (System.Security.SecurityException)
            {
                // A folder that cannot be listed leaves the templates empty without an error.
                return;
            }

            var templates = GetTemplates();

            for (int i = 0; i < filesInDirectory.Length; i++)
            {
                try
                {
                    using (Stream stream = filesInDirectory[i].OpenRead())
                    {
                        var profilerTemplate = ProfilerTemplate.Load(stream);
                        // A file with ServerVersion 1 becomes the default template; if several do,
                        // the last one read wins. All other files join the list.
                        if (profilerTemplate.ServerVersion == 1)
                            _profilerTemplate = profilerTemplate;
                        else
                            templates.Add(new ProfilerTemplateItem(profilerTemplate));
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (InvalidOperationException ex)
                {
                    // Files that fail as XML are skipped. Any other InvalidOperationException
                    // stops the scan and fails the load.
                    if (ex.InnerException is System.Xml.XmlException)
                        continue;
                    throw;
                }
                catch (IOException)
                {
                }
            }
        }

        private void OnLoadTemplates(object sender, DoWorkEventArgs args)
        {
            string path = RegUtils.GetDirectoryFromRegistry(String.Empty, @"TraceTemplates", false);
            InspectTemplatesDirectory(new DirectoryInfo(path));

            // Cancellation is reported only after the whole folder has been read.
            args.Cancel = ((BackgroundWorker)sender).CancellationPending;
        }

        private void OnTemplatesLoaded(object sender, RunWorkerCompletedEventArgs args)
        {
            // Ignored once the wizard has finished or the load was cancelled. BackgroundWorker
            // raises this event on the thread that started it, so the view is used directly.
            if (args.Cancelled || _presenter.IsLoaded())
                return;

            ((IWaitContainer)GetView()).EndWaiting();
            if (args.Error == null)
            {
                SetInitialTemplate();
            }

            GetView().OnReady();
        }

        /// <summary>
        /// Detaches first, even on cancellation, so each OpenAsync gets one callback and repeated
        /// opens do not stack handlers.
        /// </summary>
        private void OnConnectionSupportOnOpenAsyncCompleted(object sender, AsyncCompletedEventArgs args)
        {
            GetConnection().ConnectionSupport.OpenAsyncCompleted -= OnConnectionSupportOnOpenAsyncCompleted;
            if (args.Cancelled || _presenter.IsLoaded())
                return;

            ((IWaitContainer)GetView()).EndWaiting();
            var view = (Control)GetView();

            // The view may be gone by the time the open finishes; its controls are then left
            // alone.
            if (view.IsDisposed)
                return;

            if (args.Error == null)
            {
                // Work on the controls is posted to the view's thread with BeginInvoke.
                view.BeginInvoke(new Action(ApplyConnection));
                return;
            }

            view.BeginInvoke(new Action(() =>
             {
                 // On failure the queued navigation is dropped and the page the user is on stops
                 // waiting. Navigation is re-enabled before the error is shown.
                 _presenter.SetPendingNavigation(false);
                 var errorView = _presenter.GetCurrentPageView();
                 ((IWaitContainer)errorView).EndWaiting();
                 _presenter.SetNavigationEnabled(true);
                 _presenter.ShowErrorDialog(errorView, args.Error);
             }));
        }

        /// <summary>
        /// Supported server: the error is cleared and the template applied. Whichever page is
        /// current is then readied: the general page by OnReady, another page by ending its wait
        /// and re-entering it. Navigation comes back, and a navigation queued while opening
        /// resumes. An unsupported server gets an error and navigation stays off.
        /// </summary>
        private void ApplyConnection()
        {
            if (IsConnectionSupported(GetConnection()))
            {
                ((GeneralView)GetView()).ClearConnectionError();
                ApplySelectedTemplate();
                var view = _presenter.GetCurrentPageView();
                if (ReferenceEquals(view, GetView()))
                    GetView().OnReady();
                else
                {
                    ((IWaitContainer)view).EndWaiting();
                    view.OnEnter();
                }
                _presenter.SetNavigationEnabled(true);
                if (_presenter.IsPendingNavigation())
                    _presenter.ResumePendingNavigation();
            }
            else
            {
                ((GeneralView)GetView()).ShowConnectionError(SqlTraceSR.ServerNotSupportXEvents);
                var view = _presenter.GetCurrentPageView();
                if (ReferenceEquals(view, GetView()))
                    GetView().OnReady();
                else
                    ((IWaitContainer)view).EndWaiting();
            }
        }

        private void ApplySelectedTemplate()
        {
            if (!UseTemplate || GetSelectedTemplate() == null)
                return;
            // The name is kept because the selection may become null on the next line, and the
            // error message still needs it.
            string name = GetSelectedTemplate().Name;
            SetSelectedTemplate(GetProfilerTemplate(GetSelectedTemplate().Name));

            // If no template of that name fits the server version, the selection stays null. The
            // next UpdateState then sees a null selection with an active template and reloads the
            // default.
            if (GetSelectedTemplate() == null)
            {
                _presenter.ShowErrorMessage(GetView(), 
                    String.Format("Not found the profiler template '{0}' for version {1} of server.", 
                    name,
                    GetConnection().ConnectionSupport.ServerVersion));
            }
            else if (!ReferenceEquals(GetSelectedTemplate(), _activeTemplate) || _presenter.GetEventsPanel().Events.Count == 0)
            {
                _activeTemplate = GetSelectedTemplate();
                _presenter.LoadFromTemplate((ProfilerTemplate)GetSelectedTemplate());
                _presenter.GetEventsPanel().ShowOnlyCheckedEvents = GetSelectedTemplate().HasEvents();
            }
        }

        /// <summary>
        /// Needs an open connection, since the range comes from the server version. The first item
        /// with an ordinal name match inside the range wins.
        /// </summary>
        private ProfilerTemplateItem GetProfilerTemplate(string name)
        {
            var range = GetRangeByVersion();
            return GetTemplates().FirstOrDefault(t =>
            {
                if (!String.Equals(t.Name, name, StringComparison.Ordinal))
                    return false;
                var version = t.GetServerVersion();
                return range.Item1 <= version && version < range.Item2;
            });
        }

        /// <summary>
        /// Examples: 10500000 gives 10000000..11000000, 11000000 gives 11000000..12000000, and
        /// 15000000 gives 12000000..13000000, so templates at 13000000 or above never match.
        /// Anything below 10000000 throws.
        /// </summary>
        private Tuple<int, int> GetRangeByVersion()
        {
            int serverVersion = GetConnection().ConnectionSupport.ServerInformation.ServerVersionNumber;
            if (10000000 <= serverVersion && serverVersion < 11000000)
                return new Tuple<int, int>(10000000, 11000000);

            if (11000000 <= serverVersion && serverVersion < 12000000)
                return new Tuple<int, int>(11000000, 12000000);

            if (12000000 <= serverVersion)
                return new Tuple<int, int>(12000000, 13000000);

            throw new InvalidOperationException();
        }

        private void OnConnectionOpenCompleted(object sender, AsyncOperationEventArgs args)
        {
            // Cleared before the cancellation check, so a later OpenConnectionsAsync can start
            // even after a cancelled or late request.
            _isPendingOpenConnectionRequest = false;
            if (args.AsyncOperation.CancelRequested || _presenter.IsLoaded())
                return;
            ((IWaitContainer)GetView()).EndWaiting();
            var view = (Control)GetView();
            if (view.IsDisposed)
                return;

            // A finished open goes on in the parameterless overload. Otherwise the page is readied
            // and the queued navigation dropped, while navigation stays disabled.
            if (args.AsyncOperation.HasCompleted)
            {
                view.BeginInvoke(new Action(OnConnectionOpenCompleted));
                return;
            }

            view.BeginInvoke(new Action(() =>
              {
                  GetView().OnReady();
                  _presenter.SetPendingNavigation(false);
                  ((IWaitContainer)GetView()).EndWaiting();
                  _presenter.SetNavigationEnabled(false);
              }));
        }

        /// <summary>
        /// Runs on the view's thread. With no connection the page is only readied. A supported
        /// server re-enables navigation and sets Start Trace from CanApplySettings; an unsupported
        /// one disables Next and shows the error.
        /// </summary>
        private void OnConnectionOpenCompleted()
        {
            GetView().OnReady();
            if (GetConnection() != null)
            {
                if (IsConnectionSupported(GetConnection()))
                {
                    _presenter.SetNavigationEnabled(true);
                    _presenter.SetStartTraceEnabled(_presenter.CanApplySettings());
                    ((GeneralView)GetView()).ClearConnectionError();
                    return;
                }

                _presenter.SetNextButtonEnabled(false);
                ((GeneralView)GetView()).ShowConnectionError(SqlTraceSR.ServerNotSupportXEvents);
            }
        }

        #region [Private Data Members]

        /// <summary>
        /// Used only in the wrong-extension message; the checks themselves compare against the
        /// literal ".pdtf".
        /// </summary>
        private readonly string _defaultExtension = ".pdtf";
        private string _defaultTraceDirectory;

        /// <summary>
        /// The template last loaded into the panels. ApplySelectedTemplate compares it by
        /// reference, and UpdateState resets it when the selection is dropped.
        /// </summary>
        private ProfilerTemplateItem _activeTemplate;
        private ProfilerTemplateItem _templateInfo;
        private IWizardStep _view;
        /// <summary>
        /// Set by OpenConnectionsAsync and cleared by the completion callback; volatile makes each
        /// read see the latest write.
        /// </summary>
        private volatile bool _isPendingOpenConnectionRequest;
        /// <summary>
        /// The last signature built by IsTemplateChanged. It stays null until the first call.
        /// </summary>
        private string _columnsSignature;

        #endregion
    }
}
