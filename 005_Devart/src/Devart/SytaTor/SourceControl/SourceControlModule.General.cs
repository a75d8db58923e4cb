using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.VersionControl;
using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Wizards;
using SourceControlUi;
using Wizard = Devart.Shell.Wizards.Wizard;
using Devart.SytaTor;
using Devart.SytaTor.VersionControl.UI;
using System.Text;
using DocumentFactories;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.SourceControl
{
    partial class SourceControlModule
    {
        /// <summary>
        /// Returns null when instance gives no link or no document with that link's moniker is
        /// open.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SourceControlDocument TryFindSourceControlDocument(object instance)
        {
            var link = GetLinkToVersionControl(instance);
            if (link == null)
                return null;
            var vcDocumentMoniker = GenerateSourceControlDocumentMoniker(link);
            return (SourceControlDocument) ServiceManager.Documents.FindDocument(vcDocumentMoniker);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private SourceControlDocument OpenOrCreateSourceControlDocument(IDatabaseToVersionControlLink link)
        {
            bool isNewDocument;
            // A new document gets the link attached once; a reused document keeps the link it
            // already has.
            var vcDocument = (SourceControlDocument) OpenOrCreateDocument(GenerateSourceControlDocumentMoniker(link), GenerateSourceControlDocumentName(link), out isNewDocument);
            if (isNewDocument)
                vcDocument.AttachLink(link);
            return vcDocument;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private HistoryDocument OpenOrCreateHistoryDocument(IDatabaseToVersionControlLink link, List<IDbObject> dbObjects)
        {
            bool isNewDocument;
            var document = (HistoryDocument)OpenOrCreateDocument(GenerateHistoryDocumentMoniker(link, dbObjects), GenerateHistoryDocumentName(link, dbObjects), out isNewDocument);
            if (isNewDocument)
                document.Initialize(link, dbObjects);
            return document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IDocument OpenOrCreateDocument(string moniker, string name, out bool isNewDocument)
        {
            // Documents are looked up by moniker, so one window exists per moniker and a repeated
            // request only activates it.
            IDocument document = ServiceManager.Documents.FindDocument(moniker);
            isNewDocument = document == null;
            if (isNewDocument)
            {
                document = ServiceManager.Documents.CreateDocument(moniker, "Design", typeof(SourceControlDocumentFactory).GUID, true, Encoding.Default);
                document.Name = name;
                ServiceManager.Windows.CreateDocumentWindow(document);
            }
            else
                document.Window.Activate();
            return document;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GenerateSourceControlDocumentName(IDatabaseToVersionControlLink link)
        {
            Guard.ArgumentNotNull(link, "link");
            // Throws when link is null, so the moniker builders fail the same way.
            return $"Source Control: {link.Database}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string GenerateSourceControlDocumentMoniker(IDatabaseToVersionControlLink link)
        {
            // The connection name is appended so the same database name on two connections gives
            // two documents, e.g. "Source Control: Sales(conn1)".
            return $"{GenerateSourceControlDocumentName(link)}({link.ConnectionName})";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateHistoryDocumentMoniker(IDatabaseToVersionControlLink link,  List<IDbObject> dbObjects)
        {
            return $"{GenerateHistoryDocumentName(link, dbObjects)}({link.ConnectionName})";
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GenerateHistoryDocumentName(IDatabaseToVersionControlLink link,  List<IDbObject> dbObjects)
        {
            Guard.ArgumentNotNull(link, "link");
            var list = new List<string>();
            // With no objects the name falls back to the database name.
            if(dbObjects == null || dbObjects.Count == 0)
                list.Add(link.Database);
            else
                list.AddRange(from dbObject in dbObjects select dbObject.FullName);
            // Sorting makes the name independent of selection order, so the same objects in any
            // order reuse one window; e.g. "History: dbo.A;dbo.B".
            list.Sort();
            return $"History: {string.Join(";", list)}";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<IDbObject> GetDbObjects(object instance)
        {
            // A non-list instance throws InvalidCastException here instead of the
            // ArgumentException below.
            var result = (List<IDbObject>) instance;
            if(result == null || result.Count == 0)
                throw new ArgumentException("DbObjects does not specified");
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IDatabaseToVersionControlLink GetLinkToVersionControl(object instance)
        {
            var result = instance as IDatabaseToVersionControlLink;
            if (result != null)
                return result;
            // A command of the main menu has no object: it works on the current database.
            if (instance == null)
                return PopupProviderUtils.GetLinkToVersionControl((IDatabase)null);
            // A single object and an object list both resolve their link through
            // PopupProviderUtils; other types give null.
            if (instance is IDbObject)
                return PopupProviderUtils.GetLinkToVersionControl((IDbObject)instance);
            if (instance is List<IDbObject>)
                return PopupProviderUtils.GetLinkToVersionControl((List<IDbObject>)instance);
            return null;
        }
    }
}
