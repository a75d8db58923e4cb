/*
 * Command handlers of the source control module, registered by name in RegisterCommandHandlers.
 * Each handler receives the command's target object, which may be a database, a link, a list of
 * database objects, or null for a main menu command. From it the handler resolves the link to
 * version control, then runs a wizard, a dialog or a document. Invoke handlers open or create the
 * source control document and pass the command on to it; Update handlers only forward to a
 * document that is already open.
 */
using System.Collections.Generic;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Wizards;
using SourceControlUi;
using SourceControl.LinkWizard;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SourceControl
{
    public abstract partial class SourceControlModule
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LinkDatabase_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // Connection support comes from the selected database or, when there is none, from the
            // current connection; it stays null when neither exists.
            IDataConnectionSupport ids = null;
            var db = instance as IDatabase;
            if (db != null)
            {
                ids = db.ConnectionSupport;
            }
            else
            {
                var dataConnection = SytaTorUtils.GetCurrentConnection(true);
                if (dataConnection != null)
                    ids = dataConnection.ConnectionSupport;
            }
            var wizard = new LinkWizard2(ids);
            // The database name is preset only when the command targets a database, while
            // InitialObject is set even when db is null.
            if (db != null)
            {
                wizard.ViewModel.Database = db.Name;
            }
            wizard.SetProperty("InitialObject", db);
            wizard.Execute();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UnlinkDatabase_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            // The target must be a database here; the link is looked up for it, and a missing link
            // fails the guard.
            var link = PopupProviderUtils.GetLinkToVersionControl((IDatabase)instance);
            Guard.ArgumentNotNull(link, "link");
            var form = new UnlinkDialogForm(link);
            // The link is removed, and its document closed, only when the user answers Yes.
            if (form.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
            {
                var service = ServiceManager.Container.Resolve<ISourceControlService>();
                service.RemoveLink(link);
                // This uses the same moniker as OpenOrCreateSourceControlDocument, so the open
                // document for the removed link is closed; the null-conditional skips the close
                // when no such document is open.
                ServiceManager.Documents.FindDocument(GenerateSourceControlDocumentMoniker(link))?.Window.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangesHistory_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            var laysenseInfo = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (laysenseInfo != null)
                laysenseInfo.ValidateLaysense(10);

            IDatabaseToVersionControlLink link = null;
            List<IDbObject> dbObjects = null;
            // The target can be a pair of link and objects, a link alone, or anything GetDbObjects
            // accepts; the nullable cast yields no value for other types, so the checks below
            // still run.
            var keyValuePair = instance as KeyValuePair<IDatabaseToVersionControlLink, List<IDbObject>>?;
            if (keyValuePair.HasValue)
            {
                link = keyValuePair.Value.Key;
                dbObjects = keyValuePair.Value.Value;
            }
            // A link alone leaves dbObjects null, which opens the history of the whole linked
            // database.
            if (link == null)
                link = instance as IDatabaseToVersionControlLink;
            if (link == null)
            {
                dbObjects = GetDbObjects(instance);
                link = PopupProviderUtils.GetLinkToVersionControl(dbObjects);
            }
            OpenOrCreateHistoryDocument(link, dbObjects);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CommitChanges_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            var laysenseInfo = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (laysenseInfo != null)
                laysenseInfo.ValidateLaysense(10);

            // The document is opened or activated first, then receives the same command and object
            // list and handles the command itself.
            var dbObjects = GetDbObjects(instance);
            var link = PopupProviderUtils.GetLinkToVersionControl(dbObjects);
            var vcDocument = OpenOrCreateSourceControlDocument(link);
            vcDocument.InvokeCommand(command, dbObjects);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void CommitChanges_Update(ICommand command, ref CommandStatus status, object instance)
        {
            // Only an already open document updates the command state; without one, this handler
            // leaves status as it is.
            var vcDocument = TryFindSourceControlDocument(instance);
            if (vcDocument != null)
                vcDocument.UpdateCommand(command, instance);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetLatestChanges_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            var laysenseInfo = ServiceManager.Shell.ProductInfo as ILaysenseInfo;
            if (laysenseInfo != null)
                laysenseInfo.ValidateLaysense(10);

            var dbObjects = GetDbObjects(instance);
            var link = PopupProviderUtils.GetLinkToVersionControl(dbObjects);
            var vcDocument = OpenOrCreateSourceControlDocument(link);
            vcDocument.InvokeCommand(command, dbObjects);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void GetLatestChanges_Update(ICommand command, ref CommandStatus status, object instance)
        {
            var vcDocument = TryFindSourceControlDocument(instance);
            if (vcDocument != null)
                vcDocument.UpdateCommand(command, instance);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NewSourceControlDocument_Invoke(ICommand command, ref CommandStatus status, object instance)
        {
            var link = GetLinkToVersionControl(instance);
            OpenOrCreateSourceControlDocument(link);
        }
    }
}
