// Stand-in for the maker's IDE shell framework (Devart.Shell): the base of the documents that the
// parts make through their document factories, the factories and the document data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;

namespace Devart.Shell
{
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

	/// <summary>The control of a document view that keeps the view's own state.</summary>
	public interface IDocumentViewControl
	{
		IDocument Document { get; set; }
		bool HasDataToSerialize { get; }
		bool Modified { get; set; }
		event EventHandler Changed;
		void LoadFromXml(XmlReader reader);
		void SaveToXml(XmlWriter writer, bool clearModified = false);
	}

	/// <summary>A document with registered views, shown in a window of the shell.</summary>
	public class Document : IDocument, IDisposable
	{
		private readonly Dictionary<string, IDocumentView> views = new Dictionary<string, IDocumentView>();
		private bool modified;

		public Document(IHierarchy hierarchy, INode node, string defaultView)
		{
		}

		public virtual string Moniker
		{
			get { return Name; }
		}

		public IDictionary<string, IDocumentView> Views
		{
			get { return views; }
		}

		public IDocumentWindow Window { get; internal set; }
		public string Name { get; set; }
		public Guid EditorFactoryId { get; set; }
		public int ImageId { get; set; }
		/// <summary>The category of the connection the document works on.</summary>
		public Guid CategoryId { get; set; }

		public virtual bool Modified
		{
			get { return modified; }
		}

		public void SetModified(bool value)
		{
			modified = value;
		}

		protected void RegisterView(IDocumentView view)
		{
			views[view.Name] = view;
		}

		public virtual void Load(string moniker)
		{
		}

		/// <summary>Told before the window closes.</summary>
		public virtual void OnClosing(ref SaveOptions options)
		{
		}

		/// <summary>Told as the window closes.</summary>
		public virtual void OnClose()
		{
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				foreach (IDisposable control in views.Values.Select(v => v.Control).OfType<IDisposable>())
					control.Dispose();
		}
	}
}
