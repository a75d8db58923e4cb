// Stand-in for the maker's IDE shell framework (Devart.Shell): documents. A document has named
// views and is shown in a window (a tab of the main form); the shell's own document is a plain
// SQL document, a text editor.
using System;
using System.Collections.Generic;
using System.Linq;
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
	}

	public interface IDocumentWindow : IWindow
	{
		IDocument Document { get; }
		IDocumentView ActiveView { get; set; }
		/// <summary>Shows the document's state (its name) again.</summary>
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
	}

	/// <summary>A named view of a document and the control that shows it.</summary>
	public sealed class DocumentView : IDocumentView
	{
		public DocumentView()
		{
		}

		public DocumentView(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
		public Control Control { get; set; }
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
			Window = this;
			var part = document as Document;
			Caption = part == null ? document.Moniker : part.Name;
			ActiveView = part != null && part.InitialView != null ? document.Views[part.InitialView] : document.Views.Values.First();
		}

		public IDocument Document { get; private set; }
		public Guid Id { get; private set; }

		/// <summary>The text of the window's tab.</summary>
		public string Caption
		{
			get { return Text; }
			set
			{
				Text = value;
				if (Parent is TabPage page)
					page.Text = value;
			}
		}

		public void OnDocumentStateChanged()
		{
			var part = Document as Document;
			if (part != null)
				Caption = part.Name;
		}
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

		public DocumentService(WindowService windows)
		{
			this.windows = windows;
			windows.Documents = this;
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

		/// <summary>Lists a document that a window now shows.</summary>
		internal void Add(IDocument document)
		{
			if (!documents.Contains(document))
				documents.Add(document);
		}
	}
}
