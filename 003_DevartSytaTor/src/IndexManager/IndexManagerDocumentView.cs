/*
 * Wraps an IndexManagerView as the control of a shell document view, filling the whole tool window
 * with it. The shortcut context comes from the inner view. It keeps no state to save, so it never
 * reports changes, and its XML load and save are not supported.
 */
using System;
using System.Xml;
using Devart.Shell;
using Devart.Shell.Controls;

namespace Devart.SytaTor.IndexManager
{
    internal class IndexManagerDocumentView : ToolWindowControl, IDocumentViewControl
    {
        private IndexManagerView indexManagerView;

        public IndexManagerDocumentView()
            : base()
        {
            indexManagerView = new IndexManagerView();
            indexManagerView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(indexManagerView);
        }

        public IndexManagerView IndexManagerView
        {
            get { return indexManagerView; }
        }

        /// <summary>
        /// Forwards to the inner view so keyboard shortcuts match the index manager's context.
        /// </summary>
        public override string ShortcutContext
        {
            get { return this.IndexManagerView.ShortcutContext; }
        }

        #region IDocumentView Members

        public IDocument Document
        {
            get;
            set;
        }

        /// <summary>
        /// Always false, so the shell has no content to persist, and LoadFromXml and SaveToXml
        /// throw.
        /// </summary>
        public bool HasDataToSerialize
        {
            get { return false; }
        }

        /// <summary>
        /// Always unmodified; values assigned are discarded.
        /// </summary>
        public bool Modified
        {
            get { return false; }
            set { }
        }

        public event EventHandler Changed;

        public void LoadFromXml(XmlReader reader)
        {
            throw new NotSupportedException();
        }

        public void SaveToXml(XmlWriter writer, bool saveCopy = false)
        {
            throw new NotSupportedException();
        }
        #endregion IDocumentView Members
    }
}
