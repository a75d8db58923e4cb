// Stand-in for the maker's IDE shell framework (Devart.Shell): the base of the documents that the
// parts make (named views, a name shown as the window's caption, an image and the connection
// category), and the contract of a view's control that saves its data.
using System;
using System.Collections.Generic;
using System.Text;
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

	/// <summary>What is saved as a document closes.</summary>
	public enum SaveOptions
	{
		None,
		SaveIfDirty,
		PromptSave
	}

	/// <summary>Makes the documents of the monikers it knows.</summary>
	public interface IDocumentFactory
	{
		Type GetDocumentType(string moniker);
		bool IsDocumentViewSupported(string moniker, string viewName);
		IPropertyProvider CreateDocData();
		IDocument CreateDocument(string moniker, ref string targetMoniker, bool doNotCreateData, Encoding encoding, IHierarchy hier, INode node, IPropertyProvider data);
	}

	/// <summary>The data of a document; the plain one holds named values.</summary>
	public class BaseDocData : IPropertyProvider
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public bool IsPropertySupported(string propertyName)
		{
			return values.ContainsKey(propertyName);
		}

		public object GetProperty(string propertyName)
		{
			object value;
			return values.TryGetValue(propertyName, out value) ? value : null;
		}

		public void SetProperty(string propertyName, object value)
		{
			values[propertyName] = value;
		}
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
		private bool modified;

		/// <param name="factory">The editor factory that made the document, if one did.</param>
		protected Document(IEditorFactory factory, string moniker)
		{
			EditorFactory = factory;
			this.moniker = moniker;
		}

		/// <summary>A document of a node of a hierarchy (none here) that opens on the default view.</summary>
		protected Document(IHierarchy hierarchy, INode node, string defaultView)
		{
			initialView = defaultView;
		}

		/// <summary>The factory that made the document.</summary>
		public Guid EditorFactoryId { get; set; }

		/// <summary>True when the document has changes it has not saved.</summary>
		public virtual bool Modified
		{
			get { return modified; }
		}

		/// <summary>Marks the document changed or saved; the window's caption shows a changed one with '*'.</summary>
		public void SetModified(bool value)
		{
			modified = value;
			if (Window != null)
				Window.OnDocumentStateChanged();
		}

		/// <summary>Reads the document's data from its moniker; the base has none.</summary>
		public virtual void Load(string moniker)
		{
		}

		/// <summary>Told as the window is about to close, before OnClose.</summary>
		public virtual void OnClosing(ref SaveOptions options)
		{
		}

		public IEditorFactory EditorFactory { get; private set; }
		public virtual string Moniker { get { return moniker; } }
		public string Name { get; set; }
		public int ImageId { get; set; }
		/// <summary>The category of the document's connection; Guid.Empty for none.</summary>
		public Guid CategoryId { get; set; }
		public IDictionary<string, IDocumentView> Views { get { return views; } }
		public IDocumentWindow Window { get; internal set; }
		internal string InitialView { get { return initialView; } set { initialView = value; } }
		/// <summary>The UI context that is active while the document's window is; Guid.Empty for none.</summary>
		public Guid UIContextId { get; protected set; }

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
