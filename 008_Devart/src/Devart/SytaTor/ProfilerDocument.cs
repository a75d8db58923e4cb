using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Common.Utils;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.SqlServer.Trace;
using Devart.SytaTor.SqlServer.Trace.Template;
using Devart.SytaTor.SqlServer.Trace.UI;
using FileCache;
using Presentation;
using XEventTraces;

namespace Devart.SytaTor
{
	/// <summary>
	/// The document of a trace: it runs the trace session the wizard built, shows the events as the
	/// server writes them and keeps them in the trace file. Saved, it keeps the trace's settings and
	/// the trace file's name; opened again, it shows the events of that file.
	/// </summary>
	internal class ProfilerDocument : Document, IPersistentDocument, ICommandTarget
	{
		/// <summary>The extension of saved profiler documents.</summary>
		public const string Extension = ".xeprofile";
		private const int PollInterval = 500;

		private static int count;
		private readonly CommandTargetHelper commands = new CommandTargetHelper();
		private readonly ProfilerView view;
		private readonly System.Threading.Timer poll;
		private ProfilerLaunchArgs model;
		private TraceSession session;
		private FileBackedCache cache;
		private IDataConnection connection;

		public ProfilerDocument(string moniker)
			: base(null, moniker)
		{
			Name = moniker;
			UIContextId = UIContexts.ProfilerID;
			view = new ProfilerView(ProfilerBootstrap.PopupProvider, this);
			RegisterView(new DocumentView("Design") { Control = view });
			initialView = "Design";
			poll = new System.Threading.Timer(s => PostPoll());
			RegisterCommandHandlers();
		}

		/// <summary>
		/// The name of a new document: the name of the trace file, or "Trace" and a number.
		/// </summary>
		public static string CreateDocumentType(TraceWizardController controller)
		{
			return controller.IsTraceFileEnabled() ? Path.GetFileNameWithoutExtension(controller.GetTraceSettings().TraceFileName) : "Trace" + (++count);
		}

		/// <summary>
		/// The document saved in the file: its settings, and the events of its trace file.
		/// </summary>
		public static ProfilerDocument Open(string fileName)
		{
			XmlProfilerDocument xml;
			using (Stream stream = File.OpenRead(fileName))
				xml = XmlProfilerDocument.Load(stream);
			var document = new ProfilerDocument(Path.GetFileNameWithoutExtension(fileName)) { FileName = fileName };
			try
			{
				document.model = ProfilerLaunchArgs.Load(xml);
				document.session = document.model.GetSession();
				document.connection = FindConnection(xml.Connection);
				document.view.SetColumns(document.model.GetColumns());
				if (xml.DocumentLayout != null)
					document.view.SetLayout(xml.DocumentLayout);
				if (xml.TraceFile != null)
				{
					document.cache = new FileBackedCache(xml.TraceFile.FileName);
					document.cache.Initialize(false);
					if (document.cache.GetCacheId() != xml.TraceFile.ID)
						throw new InvalidOperationException(string.Format("The trace file '{0}' is not the one of the document.", xml.TraceFile.FileName));
					for (int i = 0; i < document.cache.GetPendingCount(); i++)
						document.view.AddRecord(document.cache.ReadRecord(i));
				}
			}
			catch
			{
				document.Dispose();
				throw;
			}
			return document;
		}

		public string FileName { get; private set; }

		/// <summary>True while the document has no file and no trace has run in it yet.</summary>
		public bool IsNew
		{
			get { return FileName == null && session == null; }
		}

		public IDataConnectionSupport GetConnectionSupport()
		{
			return connection == null ? null : connection.ConnectionSupport;
		}

		public bool IsTraceRunning()
		{
			return session != null && session.IsRunning;
		}

		/// <summary>
		/// Nothing is kept from the controller here: SetCurrentWorkArea, which the wizard calls next,
		/// takes its settings.
		/// </summary>
		public void UpdateController(TraceWizardController value)
		{
		}

		/// <summary>
		/// Takes the session the wizard connected and the settings of its controller; a session that
		/// ran before in the document is stopped and dropped from its server. The events go to the
		/// controller's trace file, or to a temporary one.
		/// </summary>
		public void SetCurrentWorkArea(TraceSession newSession, TraceWizardController newController)
		{
			Guard.ArgumentNotNull(newSession, "newSession");
			if (session != null && !ReferenceEquals(session, newSession))
				session.Dispose();
			session = newSession;
			connection = newController.GetConnection();
			model = ProfilerLaunchArgs.Create(newSession, newController);
			string traceFile = model.IsTraceFileUsed() ? model.GetTraceFileName() : null;
			if (cache != null)
			{
				cache.Dispose();
				cache = null;
			}
			cache = new FileBackedCache(traceFile);
			cache.Initialize(true);
			view.Clear();
			view.SetColumns(model.GetColumns());
			SetModified(true);
		}

		/// <summary>Shows the events of the running session as the server writes them.</summary>
		public void ShowTrace()
		{
			AddMessage(string.Format("Trace started on {0}.", connection == null ? null : connection.Name));
			poll.Change(PollInterval, PollInterval);
		}

		/// <summary>Starts the trace again: the session of the document, created on its server again when the document was opened from a file.</summary>
		public void StartTrace()
		{
			if (session == null || session.IsRunning)
				return;
			if (session.Name == null)
				session.Connect(session.GetConnection().ConnectionString, model.SessionSettings);
			else
				session.Start();
			if (cache == null)
			{
				cache = new FileBackedCache(null);
				cache.Initialize(true);
			}
			ShowTrace();
		}

		/// <summary>Reads what the server wrote last, then stops the session.</summary>
		public void StopTrace()
		{
			if (!IsTraceRunning())
				return;
			ReadEvents();
			poll.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
			session.Stop();
			AddMessage("Trace stopped.");
		}

		/// <summary>The saved connection has changed: a session that doesn't run takes its connection string.</summary>
		public void RefreshConnection()
		{
			if (session != null && !session.IsRunning && connection != null)
				session.SetConnection(new Devart.Data.SqlServer.SqlConnection(connection.ConnectionSupport.ConnectionString));
		}

		/// <summary>
		/// Writes the trace's connection, session, columns and settings, the trace file's name and id,
		/// and the layout; the trace file is written again with the records still shown (a temporary
		/// one, or one that the document's earlier file names, goes to a file next to the document)
		/// and kept from then on.
		/// </summary>
		public void Save(string fileName)
		{
			if (model == null)
				throw new InvalidOperationException("The document has no trace to save.");
			if (cache != null)
			{
				string traceFile = model.IsTraceFileUsed() && (FileName == null || FileName == fileName) ? model.GetTraceFileName() : Path.ChangeExtension(fileName, ".pdtf");
				List<CacheRecord> records = Enumerable.Range(0, cache.GetPendingCount()).Select(cache.ReadRecord).ToList();
				cache.Dispose();
				cache = new FileBackedCache(traceFile);
				cache.Initialize(true);
				records.ForEach(cache.Append);
				model.SetTraceFile(traceFile);
			}
			var xml = new XmlProfilerDocument(connection, model);
			if (cache != null)
			{
				xml.TraceFile = XmlTraceFile.Create(model.GetTraceFileName(), cache.GetCacheId());
				cache.SetCreatedFile(false);
				cache.Flush();
			}
			xml.DocumentLayout = view.GetLayout();
			using (Stream stream = File.Create(fileName))
				xml.Save(stream);
			FileName = fileName;
			Name = Path.GetFileNameWithoutExtension(fileName);
			SetModified(false);
		}

		public override void OnClose()
		{
			poll.Dispose();
			if (session != null)
			{
				session.Dispose();
				session = null;
			}
			if (cache != null)
			{
				cache.Dispose();
				cache = null;
			}
		}

		/// <summary>The poll's tick goes on on the view's thread, unless the view is gone.</summary>
		private void PostPoll()
		{
			try
			{
				if (view.IsHandleCreated && !view.IsDisposed)
					view.BeginInvoke((Action)OnPoll);
			}
			catch (InvalidOperationException)
			{
				poll.Dispose();
			}
		}

		/// <summary>Every half second the document reads what the session has written.</summary>
		private void OnPoll()
		{
			try
			{
				ReadEvents();
				if (model.StopTraceEnabled && DateTime.Now >= model.StopTraceAt)
					StopTrace();
			}
			catch (Exception exception)
			{
				poll.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
				AddMessage(exception.Message);
				ServiceManager.Messages.ShowError(view, exception);
			}
		}

		private void ReadEvents()
		{
			if (!IsTraceRunning())
				return;
			foreach (string xml in session.ReadEvents())
				AddRecord(new CacheRecord(xml, false));
		}

		private void AddMessage(string text)
		{
			AddRecord(new CacheRecord(text, true));
		}

		private void AddRecord(CacheRecord record)
		{
			if (cache != null)
				cache.Append(record);
			view.AddRecord(record);
			SetModified(true);
		}

		/// <summary>The saved connection of the name, else one of its own from the string.</summary>
		private static IDataConnection FindConnection(XmlConnectionSettings settings)
		{
			var service = ServiceManager.GetService<IDataConnectionService>();
			IDataConnection saved = service == null ? null : service.FirstOrDefault(c => string.Equals(c.Name, settings.ConnectionName, StringComparison.Ordinal));
			return saved ?? SytaTorUtils.CreateConnection(ProductInfo.SqlServer, settings.Category, settings.ConnectionName, null, settings.ConnectionString, null, ConnectionCreationOptions.ForceIsolate, false);
		}

		#region Commands

		private void RegisterCommandHandlers()
		{
			commands.RegisterCommandHandlers("StartTrace", "ServerEventProfiler", (ICommand c, ref CommandStatus s, object i) => StartTrace(),
				(ICommand c, ref CommandStatus s, object i) => c.Enabled = session != null && !session.IsRunning);
			commands.RegisterCommandHandlers("StopTrace", "ServerEventProfiler", (ICommand c, ref CommandStatus s, object i) => StopTrace(),
				(ICommand c, ref CommandStatus s, object i) => c.Enabled = IsTraceRunning());
			commands.RegisterCommandHandlers("ChangeTraceProperties", "ServerEventProfiler", (ICommand c, ref CommandStatus s, object i) => ChangeTraceProperties(),
				(ICommand c, ref CommandStatus s, object i) => c.Enabled = model != null);
			commands.RegisterCommandHandlers("ClearTraceWindow", "ServerEventProfiler", (ICommand c, ref CommandStatus s, object i) => ClearTraceWindow(), null);
			commands.RegisterCommandHandlers("AutoScrollWindow", "ServerEventProfiler", (ICommand c, ref CommandStatus s, object i) => view.AutoScroll = !view.AutoScroll,
				(ICommand c, ref CommandStatus s, object i) => c.Checked = view.AutoScroll);
			commands.RegisterCommandHandlers("ScriptChangesToQuery", "Document", (ICommand c, ref CommandStatus s, object i) => ServiceManager.Documents.NewSqlDocument(null, view.GetFocusedSql()),
				(ICommand c, ref CommandStatus s, object i) => c.Enabled = !string.IsNullOrEmpty(view.GetFocusedSql()));
			commands.RegisterCommandHandlers("ScriptChangesToClipboard", "Document", (ICommand c, ref CommandStatus s, object i) => MiscUtils.SetDataToClipboard(view.GetFocusedSql(), DataFormats.UnicodeText),
				(ICommand c, ref CommandStatus s, object i) => c.Enabled = !string.IsNullOrEmpty(view.GetFocusedSql()));
			commands.RegisterCommandHandlers("SelectAll", "Standard", (ICommand c, ref CommandStatus s, object i) => view.SelectAll(), null);
			commands.RegisterCommandHandlers("Copy", "Standard", (ICommand c, ref CommandStatus s, object i) => view.CopyRows(), null);
			commands.RegisterCommandHandlers("CopyCell", "Standard", (ICommand c, ref CommandStatus s, object i) => view.CopyCell(), null);
		}

		/// <summary>
		/// The wizard on the document's trace: what it then runs shows in this document in place of
		/// the trace that ran.
		/// </summary>
		private void ChangeTraceProperties()
		{
			IIocContainer container = ServiceManager.Container[ProductInfo.ContainerKey];
			var wizard = (SqlTraceWizards.ProfilerWizard)container.Resolve<IWizard>("ServerTraceWizard", container, connection, model);
			wizard.SetDocument(this);
			wizard.Execute();
		}

		/// <summary>Empties the window; the events before are no longer shown, and Save leaves them out of the trace file.</summary>
		private void ClearTraceWindow()
		{
			if (cache != null)
				cache.MarkFlushed();
			view.Clear();
			SetModified(true);
		}

		string ICommandTarget.ShortcutContext
		{
			get { return commands.ShortcutContext; }
		}

		CommandStatus ICommandTarget.InvokeCommand(ICommand command, object instance)
		{
			return commands.InvokeCommand(command, instance);
		}

		CommandStatus ICommandTarget.UpdateCommand(ICommand command, object instance)
		{
			return commands.UpdateCommand(command, instance);
		}

		void Devart.Shell.Core.Interfaces.Services.Command.ICommandHandlerRegistrator.RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			commands.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
		}

		#endregion
	}
}
