// Stand-in for the maker's IDE shell framework (Devart.Shell): the base of the documents that the
// parts make (named views, a name shown as the window's caption, an image and the connection
// category), and the contract of a view's control that saves its data.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Devart.Shell
{
	/// <summary>The control of a document's view.</summary>
	public interface IDocumentViewControl
	{
		IDocument Document { get; set; }
		/// <summary>False when the view has nothing to save; the shell then neither loads nor saves it.</summary>
		bool HasDataToSerialize { get; }
		bool Modified { get; set; }
		event EventHandler Changed;
		void LoadFromXml(XmlReader reader);
		void SaveToXml(XmlWriter writer, bool saveCopy = false);
	}

	/// <summary>
	/// A document of a part. Its views are registered by name; the window opens on initialView (or
	/// the first view) and shows Name as its caption. The window service lists it while a window
	/// shows it, and calls OnClose when that window closes.
	/// </summary>
	public abstract class Document : IDocument, IDisposable
	{
		private readonly Dictionary<string, IDocumentView> views = new Dictionary<string, IDocumentView>();
		private readonly string moniker;
		protected string initialView;

		/// <param name="factory">The editor factory that made the document, if one did.</param>
		protected Document(IEditorFactory factory, string moniker)
		{
			EditorFactory = factory;
			this.moniker = moniker;
		}

		public IEditorFactory EditorFactory { get; private set; }
		public virtual string Moniker { get { return moniker; } }
		public string Name { get; set; }
		public int ImageId { get; set; }
		/// <summary>The category of the document's connection; Guid.Empty for none.</summary>
		public Guid CategoryId { get; set; }
		public IDictionary<string, IDocumentView> Views { get { return views; } }
		/// <summary>True when the document has changes it has not saved.</summary>
		public bool IsModified { get; private set; }
		public IDocumentWindow Window { get; internal set; }
		internal string InitialView { get { return initialView; } set { initialView = value; } }
		/// <summary>The UI context that is active while the document's window is; Guid.Empty for none.</summary>
		public Guid UIContextId { get; protected set; }

		/// <summary>Marks the document changed or saved; the window's caption shows a changed one with '*'.</summary>
		public void SetModified(bool modified)
		{
			IsModified = modified;
			if (Window != null)
				Window.OnDocumentStateChanged();
		}

		protected void RegisterView(DocumentView view)
		{
			views[view.Name] = view;
		}

		public virtual void OnClose()
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
