/*
 * Manages test classes and test procedures on a SQL Server connection by pairing a per-connection
 * cache of database object repositories with a script runner. Query methods such as GetDatabases,
 * GetClasses and GetTests read schemas and procedures from a cached repository, which is built and
 * filled on first use. Install, uninstall and add methods run SQL scripts through ExecuteScript
 * and then refresh the cached repository in the background, which raises Updated. AddTest builds
 * an in-memory model of the new test so callers get it without waiting for that refresh. Dispose
 * releases every cached repository.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Devart.Data.SqlServer;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;
using Devart.SytaTor.SqlServer;
using Devart.Shell;
using Devart.Shell.Utils;


namespace Devart.SytaTor.TestSupport.SqlServer
{
	internal class TestRepository: ITestRepository, IDisposable
	{
		/// <summary>
		/// Resolved once in the constructor from the SQL provider container; every repository, name
		/// converter and UID generator comes from it.
		/// </summary>
		private IIocContainer container;
		/// <summary>
		/// Cache of filled repositories keyed by connection string, so two connections with the
		/// same string share one repository.
		/// </summary>
		private Dictionary<string, IDbObjectRepository> repositories = new Dictionary<string, IDbObjectRepository>();

		public TestRepository()
		{
			TrialChecks.Check();
			container = ServiceManager.GetContainer(Constants.SqlProviderId);
		}

		/// <summary>
		/// Resolves a server source for the connection's database, then a repository with a fixed
		/// mapper identifier. It fills the repository before caching it, so cached entries are
		/// always filled. An existing entry for the same connection string is overwritten.
		/// </summary>
		private async Task<IDbObjectRepository> CreateRepository(IDataConnectionSupport support)
		{
			IDbObjectSourceConnection sourceConnection = container.Resolve<IDbObjectSourceConnection>("ServerSource", support, support.Database);

			RepositoryOptions options = new RepositoryOptions(sourceConnection);
			options.MapperID = "DBF94667-B96B-4D63-9919-187D05CBF4B8";
			IDbObjectRepository repository = container.Resolve<IDbObjectRepository>(options);
			await repository.FillAsync();
			repositories[support.ConnectionString] = repository;
			return repository;
		}

		/// <summary>
		/// Returns the cached repository unless force is set or none exists yet, in which case a
		/// new one is created and filled.
		/// </summary>
		private async Task<IDbObjectRepository> GetRepository(IDataConnectionSupport connection, bool force = false)
		{
			IDbObjectRepository repository = null;
			if(force || !repositories.TryGetValue(connection.ConnectionString, out repository))
				repository = await CreateRepository(connection);
			return repository;
		}

		/// <summary>
		/// Runs the script synchronously inside a task. Errors reported through Failed, or thrown
		/// by Start, are returned in the result rather than thrown. The progress target's token is
		/// passed to StartNew, which only stops the task if cancellation is requested before it
		/// begins.
		/// </summary>
		private static async Task<RepositoryResult> ExecuteScript(Stream stream, IDataConnectionSupport connection, string database, IProgressTarget progressTarget)
		{
			ScriptExecutorOperation operation = new ScriptExecutorOperation(connection, database, stream, Encoding.UTF8);
			if(progressTarget != null)
			{
				operation.ProgressChanged += (value) => { progressTarget.CurrentValue = value; };
				operation.StartOperation += (sender, args) =>
				{
					// Progress should be set before the operation starts because when the operation is being finished, IProgressTarget 
					// could already have been disposed and the operation will try to set progress value when it starts disposing, thus causing an exception.
					progressTarget.StartProgress(null);
				};

				operation.Done += (sender, args) => { progressTarget.FinishProgress(); };
			}

			Exception exception = null;
			// Captured by the task below, so a failure raised during Start is seen when the result
			// is built.
			operation.Failed += (sender, args) => { exception = args.Exception; };

			Task<RepositoryResult> task = Task.Factory.StartNew(() =>
			{
				try
				{
					operation.Start(true);
				}
				catch(Exception ex)
				{
					exception = ex;
				}

				if(exception != null)
					return new RepositoryResult(true, exception.Message, exception);
				return new RepositoryResult(false, null, null);
			}, (progressTarget != null) ? progressTarget.CancellationToken : Task.Factory.CancellationToken);

			return await task;
		}

		/// <summary>
		/// Copies the script into a memory stream for the stream overload; the writer's default
		/// UTF-8 output matches the Encoding.UTF8 given to the executor.
		/// </summary>
		private static async Task<RepositoryResult> ExecuteScript(string script, IDataConnectionSupport connection, string database, IProgressTarget progressTarget)
		{
			using(MemoryStream stream = new MemoryStream(script.Length))
			using(StreamWriter writer = new StreamWriter(stream))
			{
				writer.Write(script);
				writer.Flush();
				// Rewinds after writing; otherwise the executor would start reading at the end and
				// see an empty script.
				stream.Position = 0;
				return await ExecuteScript(stream, connection, database, progressTarget);
			}
		}

		/// <summary>
		/// Declared async void, so callers continue without waiting. Updated is raised only after
		/// the server root object is updated. That root is taken as the first element of the server
		/// root list.
		/// </summary>
		private async void UpdateRepository(IDataConnectionSupport support)
		{
			IDbObjectRepository repository = await GetRepository(support);
			IUpdateResult result = await repository.UpdateAsync(repository.GetRootObjects(DbObjectType.Server)[0]);
			if(Updated != null)
				Updated(result);
		}


		/// <summary>
		/// With force set, the repository is rebuilt and refilled before the database list is read.
		/// </summary>
		public async Task<IList<IDbObjectModel>> GetDatabases(IDataConnectionSupport support, bool force)
		{
			IDbObjectRepository repository = await GetRepository(support, force);
			return repository.GetRootObjects(DbObjectType.Database);
		}

		public async Task<TestDatabaseModel> GetDatabase(IDataConnectionSupport connection, string database)
		{
			// Test repository doesn't provide Test databases in descendant objects, therefore we get database by name.
			IList<IDbObjectModel> databases = await GetDatabases(connection, false);
			// Matches names with exact, case-sensitive string equality. It returns null when
			// nothing matches or when the match is not a TestDatabaseModel.
			foreach(IDbObjectModel model in databases)
			{
				if(model.Name == database)
					return model as TestDatabaseModel;
			}
			return null;
		}

		/// <summary>
		/// Test classes are the schemas of the named database.
		/// </summary>
		public async Task<IList<IDbObjectModel>> GetClasses(IDataConnectionSupport support, string database)
		{
			IList<IDbObjectModel> schemas = await GetMembers(support, new Devart.SytaTor.DbObjectModels.DbObjectReference
			{
				Name = database,
				Type = DbObjectType.Database
			}, DbObjectType.Schema);
			return schemas;
		}

		public async Task<IList<IDbObjectModel>> GetTests(IDataConnectionSupport support, string database, string testClass)
		{
			IList<IDbObjectModel> procedures = await GetMembers(support, new Devart.SytaTor.DbObjectModels.DbObjectReference
			{
				Name = testClass,
				Type = DbObjectType.Schema,
				Parent = new Devart.SytaTor.DbObjectModels.DbObjectReference
				{
					Name = database,
					Type = DbObjectType.Database
				}
			}, DbObjectType.Procedure);
			return procedures;
		}

		/// <summary>
		/// Queries each class in turn and concatenates the results. For example, two classes with 3
		/// and 2 procedures give a list of 5.
		/// </summary>
		public async Task<IList<IDbObjectModel>> GetTests(IDataConnectionSupport support, string database)
		{
			List<IDbObjectModel> tests = new List<IDbObjectModel>();
			IList<IDbObjectModel> classes = await GetClasses(support, database);
			foreach(IDbObjectModel testClass in classes)
			{
				IList<IDbObjectModel> tempTests = await GetTests(support, database, testClass.Name);
				tests.AddRange(tempTests);
			}
			return tests;
		}

		public async Task<RepositoryResult> InstallFramework(IDataConnectionSupport support, string database, IProgressTarget progressTarget)
		{
			using(Stream stream = FrameworkUtils.GetFrameworkScript())
			{
				RepositoryResult result = await ExecuteScript(stream, support, database, progressTarget);
				// The refresh runs even when the script reported an error.
				UpdateRepository(support);
				return result;
			}
		}

		public async Task<RepositoryResult> InstallSampleDatabase(IDataConnectionSupport support, string database, IProgressTarget progressTarget)
		{
			// The name is validated by the converter before it is built into the script.
			database = ServiceManager.GetContainer(Constants.SqlProviderId).Resolve<ISchemaObjectNameConverter>().Validate(database);
			using(Stream stream = FrameworkUtils.GetSampleDatabaseScript(database))
			{
				ServiceManager.Output.OutputString("General", TestSupportSR.InstallingSampleDatabase, false);
				// Runs against the connection's own database, not the sample database name; errors
				// are shown to the user and skip the refresh.
				RepositoryResult result = await ExecuteScript(stream, support, support.Database, progressTarget);
				if(result.IsError)
					ServiceManager.Messages.ShowError(null, result.ErrorText);
				else
				{
					ServiceManager.Output.OutputString("General", TestSupportSR.SampleDatabaseInstalled, true);
					UpdateRepository(support);
				}
				return result;
			}
		}

		public async Task<RepositoryResult> UninstallFramework(IDataConnectionSupport support, string database, IProgressTarget progressTarget)
		{
			using(Stream stream = FrameworkUtils.GetUninstallScript())
			{
				RepositoryResult result = await ExecuteScript(stream, support, database, progressTarget);
				UpdateRepository(support);
				return result;
			}
		}

		public async Task<RepositoryResult> AddTestClass(IDataConnectionSupport support, string database, string testClass, IProgressTarget progressTarget)
		{
			// The format string receives the database as {0} and the class as {1}.
			string script = string.Format(CultureInfo.InvariantCulture, Query.NewTestClass, database, testClass);
			RepositoryResult result = await ExecuteScript(script, support, database, progressTarget);
			return result;
		}

		public async Task<RepositoryResult<IDbObjectModel>> AddTest(IDataConnectionSupport support, string database, string testClass, string testName, IProgressTarget progressTarget)
		{
			string script = TestUtils.GetTestProcedureScript(true, database, testClass, testName);
			RepositoryResult result = await ExecuteScript(script, support, database, progressTarget);
			// The model is built whatever the script result, and returned together with that
			// result.
			IDbObjectModel test = await CreateTestModel(support, database, testClass, testName);
			return new RepositoryResult<IDbObjectModel>(test, result);
		}

		/// <summary>
		/// Builds a schema model for a class the repository does not list. Both its parent UID and
		/// its root UID are the database's UID. The UID is generated last, after the name and
		/// parent are set.
		/// </summary>
		private async Task<IDbObjectModel> CreateTestClassModel(IDataConnectionSupport support, string database, string testClass)
		{
			TestDatabaseModel databaseModel = await GetDatabase(support, database);
			SqlSchemaModel testClassModel = new SqlSchemaModel(databaseModel.Location);
			testClassModel.Name = testClass;
			testClassModel.Parent = new Devart.SytaTor.DbObjectModels.DbObjectReference()
			{
				Name = database,
				Type = DbObjectType.Database,
				Object = databaseModel,
				Parent = databaseModel.Parent
			};
			testClassModel.ParentUID = databaseModel.UID;
			testClassModel.RootUID = databaseModel.UID;
			testClassModel.UID = container.Resolve<IDbObjectUIDGenerator>().Generate(testClassModel, null);
			return testClassModel;
		}

		private async Task<IDbObjectModel> CreateTestModel(IDataConnectionSupport support, string database, string testClass, string testName)
		{
			ISchemaObjectNameConverter nameConverter = container.Resolve<ISchemaObjectNameConverter>();
			//Get or Create schema
			IList<IDbObjectModel> schemas = await GetClasses(support, database);
			// Compares names through the converter, so its rules decide whether an existing schema
			// matches the class name.
			IDbObjectModel schemaModel = schemas.FirstOrDefault(m => nameConverter.Compare(m.Name, testClass) == 0);
			if(schemaModel == null)
				schemaModel = await CreateTestClassModel(support, database, testClass);

			//Create Test model
			SqlProcedureModel testProcedureModel = new SqlProcedureModel(new ObjectModelName(nameConverter), schemaModel.Location);
			// The stored procedure name is derived from testName by TestUtils, not taken verbatim.
			testProcedureModel.Name = TestUtils.CreateTestName(testName);
			testProcedureModel.Parent = new Devart.SytaTor.DbObjectModels.DbObjectReference()
			{
				Name = testClass,
				Type = DbObjectType.Schema,
				Object = schemaModel,
				Parent = schemaModel.Parent
			};
			testProcedureModel.ParentUID = schemaModel.UID;
			// The root UID is the database's UID, the root that the schema model takes as well.
			testProcedureModel.RootUID = schemaModel.Parent.Object.UID;
			testProcedureModel.UID = container.Resolve<IDbObjectUIDGenerator>().Generate(testProcedureModel, null);
			return testProcedureModel;
		}

		/// <summary>
		/// Requests detailed content for the test from the repository of its location's connection.
		/// It returns true on success and false when a cancellation is handled; other repository
		/// errors are rethrown.
		/// </summary>
		public async Task<bool> LoadUp(IDbObjectModel test)
		{
			// The model's location must be an IServerLocation, or the cast throws.
			IDbObjectRepository repository = await GetRepository(((IServerLocation)test.Location).Connection);
			ModelLoadUpInfo loadupInfo = new ModelLoadUpInfo(test);
			loadupInfo.Add(new ModelLoadUpCriteria { ContentType = ModelContentType.Detailed, Content = (byte)2 });
			try
			{
				await repository.LoadUpAsync(new List<ModelLoadUpInfo> { loadupInfo });
				return true;
			}
			catch(RepositoryException ex)
			{
				if(!HandleException(ex))
					throw;
			}
			return false;
		}

		public event Action<IUpdateResult> Updated;

		/// <summary>
		/// Returns an empty list when HandleException reports a cancellation, and rethrows any
		/// other repository error.
		/// </summary>
		private async Task<IList<IDbObjectModel>> GetMembers(IDataConnectionSupport support, IDbObjectReference reference, DbObjectType type)
		{
			IDbObjectRepository repository = await GetRepository(support);
			try
			{
				Task<IList<IDbObjectModel>> members = repository.GetMembersAsync(reference, type);
				IList<IDbObjectModel> objects = await members;
				return objects;
			}
			catch(RepositoryException ex)
			{
				if(!HandleException(ex))
					throw;
			}
			return new List<IDbObjectModel>();
		}

		/// <summary>
		/// Returns true only when the inner exception is a cancellation. If that cancellation wraps
		/// a DbException, the database error is shown to the user. Every other case is traced, so
		/// callers rethrow non-cancellation errors after tracing them.
		/// </summary>
		private bool HandleException(Exception ex)
		{
			bool isCancel = ex.InnerException is OperationCanceledException;
			if(isCancel && ex.InnerException.InnerException is DbException)
			{
				ServiceManager.Messages.ShowError(null, ex.InnerException.InnerException);
			}
			else
			{
				ServiceManager.TraceException(null, ex);
			}
			return isCancel;
		}

		/// <summary>
		/// Disposes each cached repository through an IDisposable cast, so every cached value must
		/// implement it.
		/// </summary>
		public void Dispose()
		{
			foreach(var pair in repositories)
				((IDisposable)pair.Value).Dispose();
		}
	}
}
