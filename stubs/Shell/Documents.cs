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
		/// <summary>The document of the selected tab, if it shows one.</summary>
		IDocument ActiveDocument { get; }
		/// <summary>Opens a new SQL document with the text, named "SQLn.sql" when no name is given.</summary>
		ISqlDocument NewSqlDocument(string moniker, string text);
		/// <summary>Makes a document of the moniker with the factory registered under the id; a window shows it then.</summary>
		IDocument CreateDocument(string moniker, string viewName, Guid factoryId, bool doNotAddToRecent, Encoding encoding);
		void RegisterDocumentFactory(Guid id, IDocumentFactory factory);
		/// <summary>True when the moniker names a file.</summary>
		bool IsFileDocument(string moniker);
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

		/// <param name="context">The view's shortcut and help contexts and image: held only.</param>
		public DocumentView(string name, string caption, string context, string helpContext, int imageIndex)
		{
			Name = name;
			Caption = caption;
		}

		public string Name { get; set; }
		public string Caption { get; set; }
		public Control Control { get; set; }
		/// <summary>Held only: the window shows its active view.</summary>
		public bool Visible { get; set; }
	}

	/// <summary>
	/// The shell's plain SQL document: one "Code" view, a text editor. Its errors are placed by the
	/// one-based start of a TextSpan; going to one puts the caret there.
	/// </summary>
	internal sealed class SqlDocument : ISqlDocument, IErrorProvider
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

		/// <summary>The text is given when the document is made; there is nothing to read.</summary>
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

		public IError AddError(ErrorCategory category, string description, string moniker, object value)
		{
			var error = new Utils.Error(this, category, description, moniker, value as TextSpan);
			ServiceManager.ErrorList.Add(error);
			return error;
		}

		public bool CanNavigate(IError error)
		{
			return error.Line > 0;
		}

		public void NavigateToError(IError error)
		{
			Window.Activate();
			editor.CaretPosition = new System.Drawing.Point(error.Column - 1, error.Line - 1);
			editor.Focus();
		}

		public void OnRemoveError(IError error)
		{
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
		public object SelectedObject { get; set; }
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
			return factory.CreateDocument(moniker, ref target, false, encoding, null, null, factory.CreateDocData());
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

		public IDocument ActiveDocument
		{
			get
			{
				var window = windows.Host == null ? null : windows.Host.ActiveWindow as IDocumentWindow;
				return window == null ? null : window.Document;
			}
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
