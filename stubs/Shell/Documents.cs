// Stand-in for the maker's IDE shell framework (Devart.Shell): documents. A document has named
// views and is shown in a window (a tab of the main form); the shell's own document is a plain
// SQL document, a text editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Devart.Shell.Controls;

namespace Devart.Shell
{
	public interface IDocumentView
	{
		string Name { get; }
		Control Control { get; }
	}

	public interface IDocument
	{
		/// <summary>The name that finds the document, e.g. its file name.</summary>
		string Moniker { get; }
		IDictionary<string, IDocumentView> Views { get; }
		IDocumentWindow Window { get; }
		/// <summary>The caption of the document's window.</summary>
		string Name { get; set; }
		/// <summary>The factory that made the document.</summary>
		Guid EditorFactoryId { get; set; }
		/// <summary>Reads the document's data from its moniker.</summary>
		void Load(string moniker);
	}

	public interface IDocumentWindow : IWindow
	{
		IDocument Document { get; }
		IDocumentView ActiveView { get; set; }
		/// <summary>Shows the document's caption and state again.</summary>
		void OnDocumentStateChanged();
	}

	/// <summary>A document of SQL text.</summary>
	public interface ISqlDocument : IDocument
	{
		string Text { get; set; }
		/// <summary>The query the document is running, if any.</summary>
		IAsyncSqlOperation AsyncSqlOperation { get; }
	}

	/// <summary>A query that a document runs in the background.</summary>
	public interface IAsyncSqlOperation
	{
		event EventHandler Completed;
	}

	public interface IDocumentService
	{
		IEnumerable<IDocument> Documents { get; }
		IDocument FindDocument(string moniker);
		/// <summary>Opens a new SQL document with the text, named "SQLn.sql" when no name is given.</summary>
		ISqlDocument NewSqlDocument(string moniker, string text);
		/// <summary>Makes a document of the moniker with the factory registered under the id; its window is not made.</summary>
		IDocument CreateDocument(string moniker, string viewName, Guid factoryId, bool doNotAddToRecent, Encoding encoding);
		void RegisterDocumentFactory(Guid id, IDocumentFactory factory);
		/// <summary>True when the moniker names a file.</summary>
		bool IsFileDocument(string moniker);
	}

	/// <summary>A view of a document: a control, shown in the document's window.</summary>
	public class DocumentView : IDocumentView
	{
		public DocumentView()
		{
		}

		public DocumentView(string name, string caption, string context, string helpContext, int imageIndex)
		{
			Name = name;
			Caption = caption;
		}

		public string Name { get; set; }
		public string Caption { get; set; }
		public Control Control { get; set; }
		public bool Visible { get; set; }
	}

	/// <summary>The shell's plain SQL document: one "Code" view, a text editor.</summary>
	internal sealed class SqlDocument : ISqlDocument
	{
		private readonly TextEditor editor = new TextEditor();

		public SqlDocument(string moniker, string text)
		{
			Moniker = moniker;
			editor.Text = text;
			Views = new Dictionary<string, IDocumentView> { { "Code", new DocumentView { Name = "Code", Control = editor } } };
		}

		public string Moniker { get; private set; }
		public IDictionary<string, IDocumentView> Views { get; private set; }
		public IDocumentWindow Window { get; internal set; }
		public string Name { get; set; }
		public Guid EditorFactoryId { get; set; }

		public void Load(string moniker)
		{
		}

		/// <summary>The plain SQL document runs no query of its own.</summary>
		public IAsyncSqlOperation AsyncSqlOperation
		{
			get { return null; }
		}

		public string Text
		{
			get { return editor.Text; }
			set { editor.Text = value; }
		}
	}

	/// <summary>A document's window: its active view in a tab.</summary>
	internal sealed class DocumentWindow : ToolWindowControl, IDocumentWindow, IToolWindow
	{
		private readonly WindowService owner;
		private IDocumentView activeView;

		public DocumentWindow(WindowService owner, IDocument document)
		{
			this.owner = owner;
			Document = document;
			Id = Guid.NewGuid();
			Caption = document.Name ?? document.Moniker;
			Window = this;
			ActiveView = document.Views.Values.First();
		}

		public IDocument Document { get; private set; }
		public Guid Id { get; private set; }
		public string Caption { get; set; }
		IToolWindowControl IToolWindow.Control { get { return this; } }
		Control IToolWindow.HostedControl { get { return this; } }
		bool IWindow.Visible { get { return Parent != null; } }

		public IDocumentView ActiveView
		{
			get { return activeView; }
			set
			{
				activeView = value;
				Controls.Clear();
				value.Control.Dock = DockStyle.Fill;
				Controls.Add(value.Control);
			}
		}

		public new void Show()
		{
			owner.Host.ShowWindow(this, false);
		}

		public void OnDocumentStateChanged()
		{
			Caption = Document.Name ?? Document.Moniker;
			if (Parent != null)
				Parent.Text = Caption;
		}

		public void ShowNoActivate()
		{
			Show();
		}

		public void Activate()
		{
			owner.Host.ShowWindow(this, true);
		}

		public new void Hide()
		{
			owner.Host.HideWindow(this);
		}

		public void Close()
		{
			Hide();
			owner.Close(Document);
		}
	}

	internal sealed class DocumentService : IDocumentService
	{
		private readonly List<IDocument> documents = new List<IDocument>();
		private readonly WindowService windows;
		private int count;

		private readonly Dictionary<Guid, IDocumentFactory> factories = new Dictionary<Guid, IDocumentFactory>();

		public DocumentService(WindowService windows)
		{
			this.windows = windows;
			windows.Documents = this;
		}

		public IDocument CreateDocument(string moniker, string viewName, Guid factoryId, bool doNotAddToRecent, Encoding encoding)
		{
			IDocumentFactory factory;
			if (!factories.TryGetValue(factoryId, out factory))
				throw new InvalidOperationException(string.Format("No document factory is registered as '{0}'.", factoryId));
			string target = moniker;
			IDocument document = factory.CreateDocument(moniker, ref target, false, encoding, null, null, factory.CreateDocData());
			documents.Add(document);
			return document;
		}

		public void RegisterDocumentFactory(Guid id, IDocumentFactory factory)
		{
			factories[id] = factory;
		}

		public bool IsFileDocument(string moniker)
		{
			return System.IO.Path.IsPathRooted(moniker) && System.IO.File.Exists(moniker);
		}

		public IEnumerable<IDocument> Documents
		{
			get { return documents; }
		}

		public IDocument FindDocument(string moniker)
		{
			return documents.FirstOrDefault(d => string.Equals(d.Moniker, moniker, StringComparison.OrdinalIgnoreCase));
		}

		public ISqlDocument NewSqlDocument(string moniker, string text)
		{
			var document = new SqlDocument(moniker ?? "SQL" + (++count) + ".sql", text);
			documents.Add(document);
			windows.CreateDocumentWindow(document).Activate();
			return document;
		}

		internal void Remove(IDocument document)
		{
			documents.Remove(document);
		}
	}
}
