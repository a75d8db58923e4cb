/*
 * Loads database objects into the shared Model from one of three sources chosen by the load scope:
 * the live server, the database folder or the source folder. ExecuteCore clears the shared error
 * tracker, builds the matching repository only when Model has none, fills it, and turns its
 * contents into an object list stored on Model. Each repository reports errors to the one tracker
 * and progress to its own reporter, whose token is refreshed on each run. LoadScope must be set
 * before the task executes, and errors recorded during a run end it as a cancellation.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using Devart.SytaTor;
using Devart.SytaTor.DbObjectModels;
using Devart.Shell;
using DataSourceTypes;
using SourceControl.Comparison;
using SourceControl.Errors;
using SourceControl.LinkModels;
using TaskCore;
using VersionControl.Session;

namespace App.LoadObjects
{
	/// <summary>
	/// Represent a worker task for synchronization operation.
	/// </summary>
	internal class LoadObjectsTask : ExecutableTask
	{
		#region Fields
		/// <summary>
		/// Progress target of the server repository; the next two serve the database-folder and
		/// source-folder repositories respectively.
		/// </summary>
		private ProgressReporter dataComparer;
		private ProgressReporter updateDataObjectsVerObj;
		private ProgressReporter mergeChangesVerObj;
		/// <summary>
		/// Shared error target of every repository built here; it is rebound and cleared at the
		/// start of each run.
		/// </summary>
		private ErrorTracker serverError;
		/// <summary>
		/// Backing value for LoadScope; it picks the branch in ExecuteCore and the path and
		/// reporter in CreateFolderRepository.
		/// </summary>
		private SourceObjectKind currentStatus;
		#endregion Fields
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="LoadObjectsTask"/> class.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="session">The session.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public LoadObjectsTask(LinkModel context, VersionControlSession session)
			: base(context, session)
		{
			// The reporters are created once per task, so a repository cached on Model and reused
			// on later runs keeps reporting to the same instance.
			dataComparer = new ProgressReporter();
			updateDataObjectsVerObj = new ProgressReporter();
			mergeChangesVerObj = new ProgressReporter();
			serverError = new ErrorTracker();
		}
		#endregion Constructors
		
		#region Properties
		/// <summary>
		/// Gets the load scope.
		/// </summary>
		/// <value>The load scope.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SourceObjectKind LoadScope()
		{
			return currentStatus;
		}

		/// <summary>
		/// Sets the load scope.
		/// </summary>
		/// <value>The load scope.</value>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void LoadScope(SourceObjectKind value)
		{
			currentStatus = value;
		}
		#endregion Properties
		#region Methods
		/// <summary>
		/// Executes this tasks.
		/// </summary>
		/// <param name="token">The cancellation token.</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ExecuteCore(CancellationToken token)
		{
			IServerInformation serverInformation = Context.GetLinkInfo().FindConnectionSupport().ServerInformation;
			// The tracker is bound to the model's error provider and this run's token, then
			// cleared so errors left from an earlier run do not cancel this one.
			serverError.SetErrorContext(Model.ErrorProvider);
			serverError.SetToken(token);
			serverError.ResetErrors();
			if (LoadScope() == SourceObjectKind.Database)
			{
				// Set on every run because the reporter outlives a single execution while the
				// token does not.
				dataComparer.CancellationToken = token;
				// A repository is created only on the first load; later runs reuse it and only
				// refill it.
				if (Model.SourceRepository == null)
				{
					Model.SourceRepository = CreateServerRepository();
				}
				Model.SourceRepository.Fill();
				// The cancellation check sits between the fill and the conversion, so a cancelled
				// fill never replaces SourceObjects.
				token.ThrowIfCancellationRequested();
				// The server branch passes null for the database argument, while both folder
				// branches pass the linked database name.
				Model.SourceObjects = ComparisonHelpers.GetDbObjects(Model.SourceRepository, Model.Container, serverInformation, null);
				// After a server load the outgoing dependencies are cleared; the source-folder
				// branch clears the incoming ones instead.
				Context.SetOutgoingDependencies(null);
			}
			else
				if (LoadScope() == SourceObjectKind.DatabaseFolder)
				{
					updateDataObjectsVerObj.CancellationToken = token;
					if (Model.TargetRepository == null)
					{
						Model.TargetRepository = CreateFolderRepository(LoadScope());
					}
					Model.TargetRepository.Fill();
					token.ThrowIfCancellationRequested();
					Model.TargetObjects = ComparisonHelpers.GetDbObjects(Model.TargetRepository, Model.Container, serverInformation, Context.GetLinkInfo().Database);
				}
				else
					if (LoadScope() == SourceObjectKind.SourceFolder)
					{
						mergeChangesVerObj.CancellationToken = token;
						if (Model.ReferenceRepository == null)
						{
							Model.ReferenceRepository = CreateFolderRepository(LoadScope());
						}
						Model.ReferenceRepository.Fill();
						token.ThrowIfCancellationRequested();
						Model.CheckedObjects = ComparisonHelpers.GetDbObjects(Model.ReferenceRepository, Model.Container, serverInformation, Context.GetLinkInfo().Database);
						Context.SetIncomingDependencies(null);
					}
					else
					{
						// Any scope other than the three handled kinds fails before the error
						// check runs.
						throw new NotImplementedException("Repository is not supported");
					}
			// Errors collected by serverError during filling end the run with
			// OperationCanceledException rather than an error of their own.
			if (serverError.HasErrors())
				throw new OperationCanceledException();

			token.ThrowIfCancellationRequested();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IDbObjectRepository CreateServerRepository()
		{
			// The server connection is resolved under the "ServerSource" key from the link's
			// connection support and database name.
			IDbObjectSourceConnection objectSourceConnection = Model.Container.Resolve<IDbObjectSourceConnection>("ServerSource", Context.GetLinkInfo().FindConnectionSupport(), Context.GetLinkInfo().Database);
			RepositoryOptions reposOpts = new RepositoryOptions(objectSourceConnection);
			reposOpts.DetectDependencies = true;
			reposOpts.ErrorTarget = serverError;
			reposOpts.MapperID = "SourceControlServerMapper";
			reposOpts.ProgressTarget = dataComparer;
			return Model.Container.Resolve<IDbObjectRepository>(reposOpts);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private IDbObjectRepository CreateFolderRepository(SourceObjectKind kind)
		{
			string database = Context.GetLinkInfo().Database;
			// DatabaseFolder reads its path from Context.Options; any other kind uses the link's
			// SourceFolderPath. For example, SourceFolder gives SourceFolderPath and
			// mergeChangesVerObj.
			string folderPath = kind == SourceObjectKind.DatabaseFolder ? Context.Options.DatabaseFolderPath : Context.GetLinkInfo().SourceFolderPath;
			ProgressReporter progressTarget = kind == SourceObjectKind.DatabaseFolder ? updateDataObjectsVerObj : mergeChangesVerObj;
			IDbObjectSourceConnection objectSourceConnection = Model.Container.Resolve<IDbObjectSourceConnection>("FolderSource", new DirectoryInfo(folderPath));
			// Default owners and the initial server are set on the connection before it is wrapped
			// in repository options.
			InitializeDefaultOwners(objectSourceConnection, folderPath, database);
			RepositoryOptions reposOpts = new RepositoryOptions(objectSourceConnection);
			reposOpts.DetectDependencies = true;
			reposOpts.ErrorTarget = serverError;
			reposOpts.MapperID = "FolderMapper";
			reposOpts.ProgressTarget = progressTarget;
			return Model.Container.Resolve<IDbObjectRepository>(reposOpts);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeDefaultOwners(IDbObjectSourceConnection connection, string folderPath, string database)
		{
			IDataConnectionSupport dataConnectionSupport = Context.GetLinkInfo().FindConnectionSupport();
			// The database owner is always added; a schema owner is added only when the server
			// information supports the "DefaultSchema" property.
			connection.DefaultOwners.Add(DbObjectType.Database, database);
			if (((IPropertyProvider)dataConnectionSupport.ServerInformation).IsPropertySupported("DefaultSchema"))
			{
				connection.DefaultOwners.Add(DbObjectType.Schema, (string)dataConnectionSupport.ServerInformation.GetProperty("DefaultSchema"));
			}
			ISchemaObjectNameConverter nameConverter = ServiceManager.GetContainer(dataConnectionSupport.Provider).Resolve<ISchemaObjectNameConverter>();
			// The database name is normalized and unquoted by the provider's converter before the
			// database object is created, and only its collation is carried over.
			IDatabase databaseObject = (IDatabase)dataConnectionSupport.CreateObjectByType(nameConverter.Validate(database, ValidateOptions.Normalize | ValidateOptions.Unquote), true, true, true, null, new string[]
				{
					"Database"
				});
			ServerModel serverModel = new ServerModel(null);
			serverModel.CollationName = databaseObject.CollationName;
			connection.InitialServer = serverModel;
		}

		/// <summary>
		/// Keeps the values and token it is given; StartProgress, FinishProgress and SetMessage do
		/// nothing.
		/// </summary>
		private class ProgressReporter : IProgressTarget
		{
			private int currentValue;
			private int maxValue;
			private int startValue;
			private CancellationToken cancellationToken;		
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ProgressReporter()
			{
			}

			public int CurrentValue
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return currentValue;

				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					currentValue = value;
				}
			}

			public int MaxValue
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return maxValue;
					
				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					maxValue = value;
				}
			}

			public int StartValue
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return startValue;

				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					startValue = value;
				}
			}

			public void SetProgress(long progress)
			{
				// The long value is narrowed to int, so only progress within the int range is kept
				// as given.
				currentValue = (int)progress;
			}

			public CancellationToken CancellationToken
			{
				[MethodImpl(MethodImplOptions.NoInlining)]
				get
				{
					return cancellationToken;

				}
				[MethodImpl(MethodImplOptions.NoInlining)]
				set
				{
					cancellationToken = value;
				}
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void FinishProgress()
			{
			
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void SetMessage(string message)
			{
			}

			[MethodImpl(MethodImplOptions.NoInlining)]
			public void StartProgress(string message)
			{
			}
		}
		#endregion Methods
	}
}
