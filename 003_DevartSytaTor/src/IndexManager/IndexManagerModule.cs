using System;
using System.Runtime.InteropServices;
using Devart.Shell;
using Devart.SytaTor.SqlServer;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// The index manager: its command (the database menu's entry and the start page's link, two
	/// names of one command) opens an index manager document for the explorer's connection and its
	/// database, and its option group holds the analysis options.
	/// </summary>
	[Guid("5B0C6D0E-7C56-4D43-9C1B-3E1C7E3A4A11")]
	internal class IndexManagerModule : CommandTargetHelper, IModule, IOptionProvider
	{
		public const string CommandGroup = "IndexManager";
		static readonly string[] ShowCommands = { "ShowIndexManagerDatabaseMenu", "ShowIndexManager" };

		public void Attach()
		{
		}

		public void Detach()
		{
		}

		public IToolWindowControl CreateToolWindowControl(Guid windowId)
		{
			return null;
		}

		public object GetService(Guid serviceId)
		{
			return null;
		}

		public void SetupUI()
		{
			ServiceManager.Commands.RegisterCommandGroup(CommandGroup, GetType().GUID);
			foreach (string name in ShowCommands)
			{
				ServiceManager.Commands.AddCommand(name, CommandGroup, "Database", SqlIndexManagerSR.ManageIndexFragmentationCommandText,
					SqlIndexManagerSR.ManageIndexFragmentationCommandDescription, ServiceManager.Images.GetImageIndex(2900));
				RegisterCommandHandlers(name, CommandGroup, ShowIndexManager, UpdateShowIndexManager);
			}
		}

		public IOptionGroup CreateOptionGroup(string id)
		{
			return id == IndexManagerOptions.GroupId ? new IndexManagerOptions() : null;
		}

		public IOptionPage CreateOptionPage(string id)
		{
			return null;
		}

		/// <summary>The command needs a database: the explorer's current connection.</summary>
		static void UpdateShowIndexManager(ICommand command, ref CommandStatus status, object instance)
		{
			command.Enabled = SytaTorUtils.GetCurrentConnection(false) != null;
		}

		/// <summary>Activates the document of the connection's database, opening one when there is none.</summary>
		static void ShowIndexManager(ICommand command, ref CommandStatus status, object instance)
		{
			IDataConnection connection = SytaTorUtils.GetCurrentConnection(false);
			if (connection == null)
			{
				return;
			}
			string database = connection.ConnectionSupport.Database;
			string moniker = IndexManagerDocument.GenerateMoniker(connection.Name, database, null, null);
			IDocument document = ServiceManager.Documents.FindDocument(moniker);
			if (document == null)
			{
				var indexManagerDocument = new IndexManagerDocument(moniker);
				indexManagerDocument.Initialize(ServiceManager.GetContainer(connection.Provider),
					new IndexManagerLink(connection.Provider, connection.ConnectionSupport, database, null, null));
				document = indexManagerDocument;
			}
			ServiceManager.Windows.CreateDocumentWindow(document).Activate();
		}
	}

	internal class IocModuleRegistration : IIocModuleRegistration
	{
		public void Register(IIocContainerBuilder builder)
		{
			builder.RegisterSingletone<OpenSqlDocumentProvider, IOpenSqlDocumentProvider>();
		}
	}
}
