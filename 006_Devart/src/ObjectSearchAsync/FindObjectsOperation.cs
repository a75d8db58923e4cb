/*
 * Runs a data search over a list of databases as a background operation and hands each database's
 * findings to a handler through a synchronizing object. StartSearch stores the databases and the
 * find provider, then starts the base operation, whose DoWork goes through the databases in order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Common.AsyncOperation;
using SearchHandlers;

namespace ObjectSearchAsync
{
    /// <summary>
    /// Class of searching worker
    /// </summary>
    internal class FindObjectsOperation : AsyncUIOperation
    {
        private FindResultHandler searchAction;
        private ISynchronizeInvoke syncInvoke;

        #region Constructors

        public FindObjectsOperation(FindResultHandler searchAction)
        {
            if (syncInvoke == null)
            {
                syncInvoke = ServiceManager.SyncInvoke;
            }
            this.searchAction = searchAction;
        }

        #endregion Constructors

        #region Implementation of AsyncUIOperation

        private IEnumerable<string> dbList;
        private IDbObjectFindProvider findProvider;

        public void StartSearch(IEnumerable<string> databases, IDbObjectFindProvider findProvider)
        {
            // Both fields must be set before Start, because DoWork reads them.
            dbList = databases;
            this.findProvider = findProvider;
            base.Start(false);
        }

        protected override void DoWork()
        {
            foreach (string targetDb in dbList)
            {
                // Cancellation is checked only between databases, so a database that is already
                // being searched finishes first.
                if (CancelRequested)
                {
                    throw new OperationCanceledException();
                }
                IEnumerable<string> foundObjects;
                IEnumerable<string> notAccessible;
                // No callback is made for a database when the provider returns false.
                if (findProvider.GetObjectsForDataSearch(targetDb, this, out foundObjects, out notAccessible))
                {
                    // Invoke runs the handler through the synchronizing object and waits for it to
                    // return. It passes the database name, the found list and the inaccessible
                    // list, in that order.
                    syncInvoke.Invoke(searchAction, new object[] { targetDb, foundObjects, notAccessible });
                }
            }
        }

        #endregion Implementation of AsyncUIOperation
    }
}
