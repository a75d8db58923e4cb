/*
 * Connects the server event profiler to the shell. Attach registers one ProfilerDocumentFactory
 * instance under two GUIDs, initializes the profiler bootstrap and wires the "ProfileServerEvents"
 * command. When the data connection service exists, Attach also subscribes to its connection
 * events. SetupUI declares the "ServerEventProfiler" command group, its commands, the "Profiler"
 * UI context and the toolbar whose buttons refer to those commands. The connection handlers scan
 * the open profiler documents and keep those bound to the affected connection that have a running
 * trace. They then ask the user, and either stop or close those documents or cancel the connection
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.Shell;
using Devart.Shell.Utils;

namespace Devart.SytaTor.SqlServer.Trace
{
	/// <summary>
	/// This GUID is what typeof(Module).GUID returns, which Attach uses as a second document
	/// factory key and SetupUI uses as the command group id and the UiRegistrar key.
	/// </summary>
	[Guid("49488612-1A1C-4F15-A1FD-FB3863FA0E82")]
	public class Module : CommandTargetHelper, IModule
	{
		public void Attach()
		{
			IDocumentFactory factory = new ProfilerDocumentFactory();
			ServiceManager.Documents.RegisterDocumentFactory(typeof(ProfilerDocumentFactory).GUID, factory);
			// The same factory instance is registered under the module's GUID as well, so a lookup
			// by either GUID yields one shared factory.
			ServiceManager.Documents.RegisterDocumentFactory(typeof(Module).GUID, factory);

			ProfilerBootstrap.Initialize();

			// ShowWizard runs the command, while CanShowWizard sets its visible and enabled state.
			RegisterCommandHandlers("ProfileServerEvents", "ServerEventProfiler",
																ShowWizard, CanShowWizard);
			IDataConnectionService dataConnectionService = ServiceManager.TryGetService<IDataConnectionService>();
			// TryGetService can return null; in that case no handler is attached, and connection
			// edits or removals go ahead without any prompt about running traces.
			if (dataConnectionService != null)
			{
				dataConnectionService.ConnectionRemoving += OnConnectionRemoving;
				dataConnectionService.ConnectionModifying += OnConnectionModifying;
				dataConnectionService.ConnectionModified += OnConnectionModified;
			}
		}

		public IToolWindowControl CreateToolWindowControl(Guid windowId)
		{
			return null;
		}


		public void Detach()
		{
		}

		public object GetService(Guid serviceId)
		{
			return null;
		}

		public void SetupUI()
		{
			ICommandService commands = ServiceManager.Commands;
			ICommandBarService commandBars = ServiceManager.CommandBars;

			// The group is registered first because every AddCommand below and every toolbar
			// control names "ServerEventProfiler" as its group.
			commands.RegisterCommandGroup("ServerEventProfiler", typeof(Module).GUID);

			commands.AddCommand("ProfileServerEvents", "ServerEventProfiler",
									"ServerEventProfiler", SqlTraceSR.ProfileServerEventsCommandText,
									SqlTraceSR.ProfileServerEventsCommandDisplayText, 0x1004);

			commands.AddCommand("StartTrace", "ServerEventProfiler",
					"ServerEventProfiler", SqlTraceSR.StartTraceCommandText,
					SqlTraceSR.StartTraceCommandDisplayText, 0x1007, CommandBehaviour.Dynamic);

			commands.AddCommand("StopTrace", "ServerEventProfiler",
			   "ServerEventProfiler", SqlTraceSR.StopTraceCommandText,
			   SqlTraceSR.StopTraceCommandDisplayText, 0x1009, CommandBehaviour.Dynamic);

			commands.AddCommand("ExtractEventDataTo", "ServerEventProfiler",
				   "ServerEventProfiler", SqlTraceSR.ExtractSqlToCommandText,
				   SqlTraceSR.ExtractSqlToCommandDisplayText, -1, CommandBehaviour.Dynamic);

			commands.AddCommand("ChangeTraceProperties", "ServerEventProfiler",
					 "ServerEventProfiler", SqlTraceSR.ChangeTracePropertiesCommandText,
					 SqlTraceSR.ChangeTracePropertiesCommandDisplayText, 0x1005, CommandBehaviour.Dynamic);

			commands.AddCommand("ClearTraceWindow", "ServerEventProfiler",
					 "ServerEventProfiler", SqlTraceSR.ClearTraceWindowCommandText,
					 SqlTraceSR.ClearTraceWindowCommandDisplayText, 0x1006, CommandBehaviour.Dynamic);

			commands.AddCommand("AutoScrollWindow", "ServerEventProfiler", "ServerEventProfiler",
					  SqlTraceSR.AutoScrollWindowCommandText, SqlTraceSR.AutoScrollWindowCommandDisplayText,
					  0x100A, CommandBehaviour.Dynamic);
			UiRegistrar.Register(typeof(Module).GUID);

			IUIContextsService uIContexts = ServiceManager.GetService<IUIContextsService>();
			// Binding the "Profiler" toolbar to the "Profiler" UI context ties the toolbar's
			// automatic visibility to that context.
			uIContexts.RegisterUIContext("Profiler", UIContexts.ProfilerID);
			uIContexts.SetCommandBarAutoVisibility("Profiler", "Profiler");

			int order = 150;
			commandBars.AddCommandBar(CommandBarType.ToolBar, "Profiler", SqlTraceSR.ToolbarProfiler,
				null, order);

			// BeginGroup starts a new group at the first button of the Profiler toolbar.
			commandBars.AddBarControl(CommandBarControlType.Button, "ChangeTraceProperties", "ServerEventProfiler", "Profiler", 110, CommandBarItemFlags.BeginGroup);

			commandBars.AddBarControl(CommandBarControlType.Button, "StartTrace", "ServerEventProfiler", "Profiler", 210);
			commandBars.AddBarControl(CommandBarControlType.Button, "StopTrace", "ServerEventProfiler", "Profiler", 230);

			commandBars.AddBarControl(CommandBarControlType.Button, "ClearTraceWindow", "ServerEventProfiler", "Profiler", 310);

			commandBars.AddBarControl(CommandBarControlType.Button, "AutoScrollWindow", "ServerEventProfiler", "Profiler", 320);
		}

		/// <summary>
		/// With no instance, the command is always shown and enabled. Otherwise it stays visible
		/// and is enabled when no connection is found, the connection is closed, or the server
		/// reports "SupportExtendedEvents". For example, an open connection to a server without
		/// that property disables it. The status is reset to its default afterwards.
		/// </summary>
		public static void CanShowWizard(ICommand command, ref CommandStatus status, object instance)
		{
			IDataConnection connection;
			if (object.ReferenceEquals(instance, null))
			{
				command.Visible = command.Enabled = true;
			}
			else
			{
				connection = GetDataConnection(instance);

				command.Visible = true;
				command.Enabled = connection == null ||
				  (!connection.ConnectionSupport.IsOpen ||
				   connection.ConnectionSupport.ServerInformation.IsPropertySupported("SupportExtendedEvents"));
			}
			status = default(CommandStatus);
		}

		/// <summary>
		/// The wizard is resolved by the key registered in IocModuleRegistration, and it receives
		/// the container and the connection found for the instance, which may be null.
		/// </summary>
		public static void ShowWizard(ICommand command, ref CommandStatus status, object instance)
		{
			Devart.Shell.IIocContainer container = ServiceManager.Container[ProductInfo.ContainerKey];
			Devart.Shell.IWizard wizard = container.Resolve<Devart.Shell.IWizard>("ServerTraceWizard", container, GetDataConnection(instance), null);
			wizard.Execute();
		}

		/// <summary>
		/// The instance's own connection support is tried first. Only when none is found does the
		/// current shell connection serve as the fallback.
		/// </summary>
		static Devart.SytaTor.IDataConnection GetDataConnection(object instance)
		{
			IDataConnectionSupport connectionSupport = PopupProviderUtils.GetConnectionSupportByObject(instance, true);
			IDataConnection connection = null;
			if (connectionSupport == null)
				connection = SytaTorUtils.GetCurrentConnection(false);
			else
				connection = connectionSupport.DataConnection;
			return connection;
		}

		/// <summary>
		/// Walks every open shell document and keeps only those that are ProfilerDocument
		/// instances.
		/// </summary>
		static List<ProfilerDocument> FindProfilerDocuments()
		{
			List<ProfilerDocument> result = new List<ProfilerDocument>();
			foreach (object obj in ServiceManager.Documents)
			{
				ProfilerDocument document = obj as ProfilerDocument;
				if (document != null)
					result.Add(document);
			}
			return result;
		}

		/// <summary>
		/// Returns true only when the first button, Yes at index 0 of the array, is chosen.
		/// </summary>
		static bool CanContinueChangeConnection(string message)
		{
			return ServiceManager.Messages.ShowCustomMessage(null, message, ServiceManager.Messages.DefaultCaption,
				new string[] { Devart.Shell.GlossaryRes.YesButton, Devart.Shell.GlossaryRes.NoButton }, 0, 0, MessageBoxIcon.Exclamation) == 0;
		}

		/// <summary>
		/// After a connection changes, each profiler document bound to that same connection object
		/// refreshes its connection and is flagged as modified.
		/// </summary>
		void OnConnectionModified(object sender, IDataConnection dataConnection)
		{
			List<ProfilerDocument> list = FindProfilerDocuments();
			for (int i = 0; i < list.Count; i++)
			{
				ProfilerDocument document = list[i];
				IDataConnectionSupport connectionSupport = document.GetConnectionSupport();
				if (connectionSupport != null && connectionSupport.DataConnection == dataConnection)
				{
					document.RefreshConnection();
					document.SetModified(true);
				}
			}
		}

		/// <summary>
		/// First pass: the list is filtered in place down to documents on e.Connection with a
		/// running trace. RemoveAt(i--) keeps the index on the next item. For example, with [A, B],
		/// removing A at i=0 sets i to -1, the loop increments it to 0, and B is checked next. If
		/// nothing remains, the edit proceeds silently. Otherwise the user sees one line per
		/// document name, and Yes stops those traces while No cancels the edit.
		/// </summary>
		void OnConnectionModifying(object sender, ConnectionCancelEventArgs e)
		{
			List<ProfilerDocument> documentList = FindProfilerDocuments();
			int count;
			for (int i = 0; i < documentList.Count; i++)
			{
				ProfilerDocument doc = documentList[i];
				IDataConnectionSupport connectionSupport = doc.GetConnectionSupport();
				if (connectionSupport == null || connectionSupport.DataConnection != e.Connection ||
						!doc.IsTraceRunning())
					documentList.RemoveAt(i--);
			}
			if (documentList.Count == 0)
				return;
			StringBuilder str = new StringBuilder(128);
			count = documentList.Count;
			for (int i = 0; i < count; i++)
				str.AppendFormat(UISR.ConnectionIsUsedInDocument, documentList[i].Name).AppendLine();
			str.Append(UISR.ContinueModifyingConnection);
			if (CanContinueChangeConnection(str.ToString()))
			{
				for (int i = 0; i < count; i++)
					documentList[i].StopTrace();
				return;
			}
			e.Cancel = true;
		}

		/// <summary>
		/// Same filtering as for modification, but it matches any connection in e.Connections. On
		/// Yes the matching documents are closed, saving them if dirty; on No the removal is
		/// cancelled.
		/// </summary>
		void OnConnectionRemoving(object sender, ConnectionsCancelEventArgs e)
		{
			List<ProfilerDocument> documentList = FindProfilerDocuments();
			int count;
			for (int i = 0; i < documentList.Count; i++)
			{
				ProfilerDocument doc = documentList[i];
				IDataConnectionSupport connectionSupport = doc.GetConnectionSupport();
				if (connectionSupport == null || !e.Connections.Contains(connectionSupport.DataConnection) ||
						!doc.IsTraceRunning())
					documentList.RemoveAt(i--);
			}
			if (documentList.Count == 0)
				return;
			StringBuilder str = new StringBuilder(128);
			count = documentList.Count;
			for (int i = 0; i < count; i++)
				str.AppendFormat(UISR.ConnectionIsUsedInDocument, documentList[i].Name).AppendLine();
			str.Append(UISR.ContinueRemovingConnection);
			if (CanContinueChangeConnection(str.ToString()))
			{
				for (int i = 0; i < count; i++)
					ServiceManager.Documents.CloseDocument(documentList[i], SaveOptions.SaveIfDirty);
				return;
			}
			e.Cancel = true;
		}

	}
}
