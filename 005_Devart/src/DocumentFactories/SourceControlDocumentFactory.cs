/*
 * Maps non-file document monikers to source-control document types and builds them for the shell.
 * A moniker starting with "Source Control" yields a SourceControlDocument, and one starting with
 * "History" yields a HistoryDocument. File monikers, and anything else, get null from
 * GetDocumentType. CreateDocument uses the same prefix dispatch, stamps this factory's COM Guid on
 * each document and loads the source control document unless asked not to. The shorter overload
 * forwards with updateMoniker set to false.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Devart.Shell;
using Devart.SytaTor.Utils;
using Devart.SytaTor.SourceControl;
namespace DocumentFactories
{
    /// <summary>
    /// GetType().GUID returns this fixed value, so every created document records this factory as
    /// its editor.
    /// </summary>
    [Guid("A2B2BBDC-EA75-4843-B862-C0BF1EB855AB")]
    internal sealed class SourceControlDocumentFactory : IDocumentFactory
    {
        public SourceControlDocumentFactory()
            : base()
        {
        }
        public Type GetDocumentType(string moniker)
        {
            // The file check comes first, so a moniker the shell treats as a file is refused even
            // if it begins with one of the prefixes below.
            if (ServiceManager.Documents.IsFileDocument(moniker))
            {
                return null;
            }
            else if (moniker.StartsWith("Source Control"))
            {
                return typeof(SourceControlUi.SourceControlDocument);
            }
            else if (moniker.StartsWith("History"))
            {
                return typeof(HistoryDocument);
            }
            return null;
        }
        public bool IsDocumentViewSupported(string moniker, string viewName)
        {
            // Only a view named exactly "Design" is supported, whatever the moniker.
            return viewName == "Design";
        }
        public IPropertyProvider CreateDocData()
        {
            return new BaseDocData();
        }
        public IDocument CreateDocument(string moniker, ref string targetMoniker, bool doNotCreateData,
            Encoding encoding, IHierarchy hier, INode node, IPropertyProvider data, bool updateMoniker)
        {
            if (ServiceManager.Documents.IsFileDocument(moniker))
            {
                return null;
            }
            IDocument doc = null;
            try
            {
                if (moniker.StartsWith("Source Control"))
                {
                    doc = new SourceControlUi.SourceControlDocument(moniker);
                  
                
                    doc.EditorFactoryId = GetType().GUID;

                    // With doNotCreateData set, the document is returned without content. History
                    // documents are never loaded here.
                    if (!doNotCreateData)
                    {
                        doc.Load(moniker);
                    }
                }
                else if (moniker.StartsWith("History"))
                {
                    doc = new HistoryDocument(moniker);
                   
                
                    doc.EditorFactoryId = GetType().GUID;
                }
                else
                {
                    // An unknown prefix throws, whereas GetDocumentType returns null for the same
                    // moniker.
                    throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Creating document with moniker '{0}' isn't supported", moniker));
                }
            }
            catch
            {
                // If construction or Load fails, the half-built document is disposed so the caller
                // never receives it. The bare throw keeps the original stack trace.
                if (doc is IDisposable) ((IDisposable)doc).Dispose();
                throw;
            }
            return doc;
        }
        public IDocument CreateDocument(string moniker, ref string targetMoniker, bool doNotCreateData,
            Encoding encoding, IHierarchy hier, INode node, IPropertyProvider data)
        {
            return CreateDocument(moniker, ref targetMoniker, doNotCreateData, encoding, hier, node, data, false);
        }
    }
}
