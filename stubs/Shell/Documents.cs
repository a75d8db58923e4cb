// Stand-in for the maker's IDE shell framework (Devart.Shell): documents. A document has named
// views and is shown in a window (a tab of the main form); the shell's own document is a plain
// SQL document, a text editor. Documents of the parts come from their factories, new or from the
// files they were saved in.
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

	public interface IDocumentService : IEnumerable<IDocument>
	{
		IEnumerable<IDocument> Documents { get; }
		IDocument FindDocument(string moniker);
		/// <summary>The document of the selected tab, if it shows one.</summary>
		IDocument ActiveDocument { get; }
		/// <summary>Opens a new SQL document with the text, named "SQLn.sql" when no name is given.</summary>
		ISqlDocument NewSqlDocument(string moniker, string text);
		void RegisterDocumentFactory(Guid id, IDocumentFactory factory);
		/// <summary>
		/// A document of the moniker made by the factory registered under the id, with the view active
		/// once it shows: a new one, or the one kept in the file the moniker names. The caller opens
		/// its window.
		/// </summary>
		/// <param name="doNotAddToRecent">Held only: the stand-in keeps no recent list.</param>
		IDocument CreateDocument(string moniker, string viewName, Guid factoryId, bool doNotAddToRecent, Encoding encoding, IHierarchy hier = null, INode node = null);
		/// <summary>True when the moniker names a file.</summary>
		bool IsFileDocument(string moniker);
		/// <summary>Shows the document kept in the file, made by the factory that knows its type; null when none does.</summary>
		IDocument OpenDocument(string fileName);
		/// <summary>Closes the document's window; SaveIfDirty first saves a changed document kept in a file to it.</summary>
		void CloseDocument(IDocument document, SaveOptions options);
		/// <summary>The file dialog filter of the files the factories open.</summary>
		string FileFilter { get; }
	}

	/// <summary>A document kept in a file, which the shell's Save and Save As write.</summary>
	public interface IPersistentDocument : IDocument
	{
		/// <summary>The file the document was opened from or saved to; null for a new one.</summary>
		string FileName { get; }
		/// <summary>True when the document has changes its file lacks.</summary>
		bool Modified { get; }
		/// <summary>Writes the document to the file, which becomes its file.</summary>
		void Save(string fileName);
	}

	/// <summary>A document factory whose documents are kept in files: the files it opens.</summary>
	public interface IFileDocumentFactory : IDocumentFactory
	{
		/// <summary>The files, as a file dialog's filter, e.g. "Texts (*.txt)|*.txt".</summary>
		string FileFilter { get; }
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
	internal sealed class DocumentWindow : ToolWindowControl, IDocumentWindow, IToolWindow, ICommandTarget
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
				Caption = part.Name + (part.Modified ? "*" : string.Empty);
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

		/// <summary>The window hands the commands to its document when the document handles commands.</summary>
		private ICommandTarget Target
		{
			get { return Document as ICommandTarget; }
		}

		string ICommandTarget.ShortcutContext
		{
			get { return Target == null ? string.Empty : Target.ShortcutContext; }
		}

		CommandStatus ICommandTarget.InvokeCommand(ICommand command, object instance)
		{
			return Target == null ? CommandStatus.Unsupported : Target.InvokeCommand(command, instance);
		}

		CommandStatus ICommandTarget.UpdateCommand(ICommand command, object instance)
		{
			return Target == null ? CommandStatus.Unsupported : Target.UpdateCommand(command, instance);
		}

		void Core.Interfaces.Services.Command.ICommandHandlerRegistrator.RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			if (Target != null)
				Target.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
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
		private readonly Dictionary<Guid, IDocumentFactory> factories = new Dictionary<Guid, IDocumentFactory>();
		private readonly WindowService windows;
		private int count;

		public DocumentService(WindowService windows)
		{
			this.windows = windows;
			windows.Documents = this;
		}

		public IDocument CreateDocument(string moniker, string viewName, Guid factoryId, bool doNotAddToRecent, Encoding encoding, IHierarchy hier = null, INode node = null)
		{
			IDocumentFactory factory;
			if (!factories.TryGetValue(factoryId, out factory))
				throw new InvalidOperationException(string.Format("No document factory is registered as '{0}'.", factoryId));
			return Create(factory, moniker, viewName, encoding, hier, node);
		}

		private static IDocument Create(IDocumentFactory factory, string moniker, string viewName, Encoding encoding, IHierarchy hier, INode node)
		{
			string target = moniker;
			IDocument document = factory.CreateDocument(moniker, ref target, false, encoding, hier, node, factory.CreateDocData());
			var part = document as Document;
			if (part != null && viewName != null && part.Views.ContainsKey(viewName))
				part.InitialView = viewName;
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
			windows.CreateDocumentWindow(document);
			return document;
		}

		internal void Remove(IDocument document)
		{
			documents.Remove(document);
		}

		public IEnumerator<IDocument> GetEnumerator()
		{
			return documents.ToList().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IDocument OpenDocument(string fileName)
		{
			IDocument document = FindDocument(fileName);
			if (document == null)
			{
				IDocumentFactory factory = factories.Values.OfType<IFileDocumentFactory>().FirstOrDefault(f => f.GetDocumentType(fileName) != null);
				if (factory == null)
					return null;
				document = Create(factory, fileName, null, null, null, null);
			}
			windows.CreateDocumentWindow(document).Activate();
			return document;
		}

		public void CloseDocument(IDocument document, SaveOptions options)
		{
			var persistent = document as IPersistentDocument;
			if (options == SaveOptions.SaveIfDirty && persistent != null && persistent.Modified && persistent.FileName != null)
				persistent.Save(persistent.FileName);
			if (document.Window != null)
				document.Window.Close();
			else
				Remove(document);
		}

		public string FileFilter
		{
			get { return string.Join("|", factories.Values.OfType<IFileDocumentFactory>().Select(f => f.FileFilter).Distinct()); }
		}

		/// <summary>Lists a document that a window now shows.</summary>
		internal void Add(IDocument document)
		{
			if (!documents.Contains(document))
				documents.Add(document);
		}
	}
}
