// Stand-in for the maker's IDE shell framework (Devart.Shell): documents. A document has named
// views and is shown in a window (a tab of the main form); the shell's own document is a plain
// SQL document, a text editor. Documents of the parts come from their factories, new or from the
// files they were saved in.
using System;
using System.Collections.Generic;
using System.IO;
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
		/// A document of the factory with the view active once it shows: a new one, or the one saved
		/// in the file the moniker names. The caller opens its window.
		/// </summary>
		IDocument CreateDocument(string moniker, string view, Guid factoryId, bool isNew, params object[] data);
		/// <summary>Shows the document saved in the file, made by the factory of its extension; null when no factory opens it.</summary>
		IDocument OpenDocument(string fileName);
		/// <summary>Closes the document's window; with Yes a modified document is saved to its file first.</summary>
		void CloseDocument(IDocument document, SaveOptions options);
		/// <summary>The file dialog filter of the files the factories open.</summary>
		string FileFilter { get; }
	}

	public enum SaveOptions
	{
		Yes,
		No
	}

	/// <summary>A document kept in a file, which the shell's Save and Save As write.</summary>
	public interface IPersistentDocument : IDocument
	{
		/// <summary>The file the document was opened from or saved to; null for a new one.</summary>
		string FileName { get; }
		/// <summary>True when the document has changes its file lacks.</summary>
		bool IsModified { get; }
		/// <summary>Writes the document to the file, which becomes its file.</summary>
		void Save(string fileName);
	}

	/// <summary>Makes the documents of a kind: new ones, or those saved in files of its extension.</summary>
	public interface IDocumentFactory
	{
		/// <summary>The files the factory opens, as a file dialog's filter, e.g. "Texts (*.txt)|*.txt".</summary>
		string FileFilter { get; }
		/// <summary>A new document when fileName is null, else the one saved in the file.</summary>
		IDocument CreateDocument(string moniker, string fileName);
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
				Caption = part.Name + (part.IsModified ? "*" : string.Empty);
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

		public IEnumerator<IDocument> GetEnumerator()
		{
			return documents.ToList().GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void RegisterDocumentFactory(Guid id, IDocumentFactory factory)
		{
			factories[id] = factory;
		}

		/// <param name="isNew">False for the document saved in the file the moniker names.</param>
		/// <param name="data">What the factory needs besides, if anything.</param>
		public IDocument CreateDocument(string moniker, string view, Guid factoryId, bool isNew, params object[] data)
		{
			IDocumentFactory factory;
			if (!factories.TryGetValue(factoryId, out factory))
				throw new InvalidOperationException(string.Format("No document factory {0} is registered.", factoryId));
			IDocument document = factory.CreateDocument(moniker, isNew ? null : moniker);
			var part = document as Document;
			if (part != null && view != null)
				part.InitialView = view;
			return document;
		}

		public IDocument OpenDocument(string fileName)
		{
			IDocument document = FindDocument(fileName);
			if (document == null)
			{
				string extension = "*" + Path.GetExtension(fileName);
				IDocumentFactory factory = factories.Values.FirstOrDefault(f => f.FileFilter.Split('|').Where((s, i) => i % 2 == 1)
					.Any(pattern => pattern.Split(';').Any(p => string.Equals(p.Trim(), extension, StringComparison.OrdinalIgnoreCase))));
				if (factory == null)
					return null;
				document = factory.CreateDocument(fileName, fileName);
			}
			windows.CreateDocumentWindow(document).Activate();
			return document;
		}

		public void CloseDocument(IDocument document, SaveOptions options)
		{
			var persistent = document as IPersistentDocument;
			if (options == SaveOptions.Yes && persistent != null && persistent.IsModified && persistent.FileName != null)
				persistent.Save(persistent.FileName);
			if (document.Window != null)
				document.Window.Close();
			else
				Remove(document);
		}

		public string FileFilter
		{
			get { return string.Join("|", factories.Values.Select(f => f.FileFilter).Distinct()); }
		}

		/// <summary>Lists a document that a window now shows.</summary>
		internal void Add(IDocument document)
		{
			if (!documents.Contains(document))
				documents.Add(document);
		}
	}
}
