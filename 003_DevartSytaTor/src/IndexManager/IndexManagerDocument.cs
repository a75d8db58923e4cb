/*
 * Hosts the index manager as a shell document, named and keyed by a moniker built from the link's
 * database, parent object, selected objects and connection. The constructor wraps an
 * IndexManagerView in a single "Design" view and listens for link changes. Each change renames the
 * document with a free moniker, rebinds the category observer to the new connection and refreshes
 * the window caption. Commands and error navigation are forwarded to the view and its presenter.
 * Errors the view reports come back through AddError into the shared error list, and OnClose
 * removes them.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Devart.Shell;

namespace Devart.SytaTor.IndexManager
{
    internal class IndexManagerDocument : Document, ICommandTarget, IErrorProvider
    {
        /// <summary>
        /// Lookup key for this document; set in the constructor and replaced whenever the link
        /// changes.
        /// </summary>
        private string moniker;
        private IndexManagerDocumentView indexManagerDocumentView; // wrapper for IndexManagerView
        private DocumentCategoryObserver documentCategoryObserver;

        public IndexManagerDocument(string moniker)
            : base(null, null)
        {
            // Runs before any view or observer is created.
            TrialChecks.Check();

            this.Name = this.moniker = moniker;
            this.ImageId = 4605;
            this.indexManagerDocumentView = new IndexManagerDocumentView();
            this.indexManagerDocumentView.Padding = new System.Windows.Forms.Padding(0, 8, 0, 0);
            // Back-reference so the view control can report which document owns it.
            this.indexManagerDocumentView.Document = this;
            
            indexManagerDocumentView.IndexManagerView.LinkChanged +=
                new Action<object, IIndexManagerLink>(IndexManagerView_LinkChanged);

            DocumentView createView = new DocumentView("Design");
            createView.Control = indexManagerDocumentView;
            this.RegisterView(createView);

            // Makes the registered "Design" view the one shown when the document opens.
            this.initialView = createView.Name;

            // Forwards connection category changes into CategoryId; bound to a connection only
            // once a link arrives.
            this.documentCategoryObserver = new DocumentCategoryObserver(this);
            this.documentCategoryObserver.CategoryChanged += documentCategoryObserver_CategoryChanged;
        }

        public override string Moniker
        {
            get
            {
                return moniker;
            }
        }

        public override void OnClose()
        {
            base.OnClose();

            // Runs after base closing so this document's entries leave the shared error list along
            // with it.
            ServiceManager.ErrorList.RemoveErrors(this);
        }

        
        public static string GenerateMoniker(string connectionName, string databaseName, string parentFullName, IEnumerable<string> selectedObjects)
        {
            return GenerateMoniker(GenerateDocumentName(databaseName, parentFullName, selectedObjects),
                                   connectionName);
        }

        static string GenerateMoniker(string documentName, string connectionName)
        {
            // Appends the connection in parentheses only when one is named; concatenating null
            // leaves the name as is, e.g. "Index Manager: Sales" with "Local" gives "Index
            // Manager: Sales (Local)".
            return documentName + (!string.IsNullOrEmpty(connectionName) ? string.Format(" ({0})", connectionName) : null);
        }

        /// <summary>
        /// With no parent, the database names the document; otherwise the parent, plus any selected
        /// objects joined by "; ". For example "dbo.Orders" with IX_A and IX_B gives "Index
        /// Manager: dbo.Orders - IX_A; IX_B", and all-empty input gives just "Index Manager".
        /// </summary>
        static string GenerateDocumentName(string databaseName, string parentFullName, IEnumerable<string> selectedObjects)
        {
            string name = null;
            if (string.IsNullOrEmpty(parentFullName))
            {
                name = databaseName;
            }
            else
            {
                name = selectedObjects == null || selectedObjects.Count() == 0 ? parentFullName :
                                                                           parentFullName + " - " + string.Join("; ", selectedObjects);
            }

            return "Index Manager" + (!string.IsNullOrEmpty(name) ? string.Format(": {0}", name) : null);
        }

        public void SetOptions(IndexManagerOptions options)
        {
            indexManagerDocumentView.IndexManagerView.SetOptions(options);
        }

        public void Initialize(IIocContainer container, IIndexManagerLink link)
        {
            // Set before the view initializes, so errors it reports reach this document's
            // AddError.
            indexManagerDocumentView.IndexManagerView.ErrorProvider = this;
            indexManagerDocumentView.IndexManagerView.Initialize(container, link);
        }

#region IDisposable members
        protected override void Dispose(bool disposing)
        {
            // Releases the observer's connection subscription before base disposal.
            this.documentCategoryObserver.Dispose();

            base.Dispose(disposing);
        }
#endregion


        private void documentCategoryObserver_CategoryChanged(object sender, EventArgs<Guid> e)
        {
            this.CategoryId = e.Value;
        }

        private void IndexManagerView_LinkChanged(object sender, IIndexManagerLink link)
        {
            Guard.ArgumentNotNull(link, "link");
            IDataConnection connection = link.Connection == null ? null : link.Connection.DataConnection;
            // Unbounded search for the first moniker no open document uses: attempt 0 has no
            // suffix, attempt 1 gives "Index Manager: Sales 1 (Local)", and so on.
            for (int i = 0; ; i++)
            {
                string name = IndexManagerDocument.GenerateDocumentName(link.DatabaseName, link.ParentFullName, link.SelectedObjects) + (i == 0 ? string.Empty : " " + i);
                string moniker = GenerateMoniker(name, connection == null ? string.Empty : link.Connection.DataConnection.Name);
                IDocument doc = ServiceManager.Documents.FindDocument(moniker);
                if (doc == null)
                {
                    this.Name = name;
                    this.moniker = moniker;
                    break;
                }
            }

            // Without a connection the category is cleared and no longer tracked; with one it is
            // copied now and followed afterwards.
            if (connection == null)
            {
                this.documentCategoryObserver.Unsubscribe();
                this.CategoryId = Guid.Empty;
            } 
            else
            {
                this.documentCategoryObserver.Subscribe(connection);
                this.CategoryId = connection.CategoryId;
            }
            
            // Only a document already shown in a window needs its state and caption refreshed.
            if (this.Window != null)
            {
                this.Window.OnDocumentStateChanged();
                this.Window.Caption = this.Name;
            }
        }

        #region ICommandTarget Members

        public string ShortcutContext
        {
            get { return indexManagerDocumentView.IndexManagerView.ShortcutContext; }
        }

        public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
        {
            // Handlers come from the inner view, so registration through the document is not
            // supported.
            throw new NotSupportedException();
        }

        public CommandStatus UpdateCommand(ICommand command, object instance)
        {
            return indexManagerDocumentView.IndexManagerView.UpdateCommand(command, instance);
        }

        public CommandStatus InvokeCommand(ICommand command, object instance)
        {
            return indexManagerDocumentView.IndexManagerView.InvokeCommand(command, instance);
        }
        #endregion ICommandTarget Members

        #region IErrorProvider Members

        /// <summary>
        /// The value must be an IndexItem, because navigation later reads it back; the error is
        /// tagged with this document's own Moniker.
        /// </summary>
        public IError AddError(ErrorCategory category, string description, string moniker, object value)
        {
            IndexManagerError error = new IndexManagerError(this, category, description, Moniker, (IndexItem)value);
            ServiceManager.ErrorList.Add(error);
            ISynchronizeInvoke syncInvoke = ServiceManager.SyncInvoke;
            Action activateErrorList = () =>
            {
                ServiceManager.ErrorList.Window.Activate();
            };
            // Activating the error list window must happen on the UI thread; from another thread
            // the call is marshalled there and waited on, so AddError returns only after
            // activation.
            if (syncInvoke.InvokeRequired)
            {
                IAsyncResult result = syncInvoke.BeginInvoke(activateErrorList, null);
                syncInvoke.EndInvoke(result);
            }
            else
            {
                activateErrorList();
            }

            return error;
        }

        public void NavigateToError(IError error)
        {
            // Assumes the error was created by AddError, since only IndexManagerError carries the
            // item to navigate to.
            indexManagerDocumentView.IndexManagerView.Presenter.NavigateToIndexItem(((IndexManagerError)error).IndexItem);
        }

        public void OnRemoveError(IError error)
        {
        }

        public bool CanNavigate(IError error)
        {
            return true;
        }

        #endregion IErrorProvider Members

    }
}
