/*
 * Declares, under a fixed GUID, an asynchronous contract for reading and changing test data
 * through an IDataConnectionSupport. The query methods return lists of IDbObjectModel for
 * databases, classes and tests, narrowed by database and, in one GetTests overload, by test class.
 * The force flag appears only on GetDatabases. The methods that change data take an
 * IProgressTarget and return a RepositoryResult, and AddTest's result also carries a model.
 * Updated delivers an IUpdateResult.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Devart.SytaTor.TestSupport.SqlServer {
	[Guid("539D7027-F605-4F8E-BC8E-05B5B0EC4991")]
	interface ITestRepository {
		Task<IList<IDbObjectModel>> GetDatabases(IDataConnectionSupport support, bool force);
		Task<TestDatabaseModel> GetDatabase(IDataConnectionSupport connection, string database);
		Task<IList<IDbObjectModel>> GetClasses(IDataConnectionSupport support, string database);
		Task<IList<IDbObjectModel>> GetTests(IDataConnectionSupport support, string database, string testClass);
		Task<IList<IDbObjectModel>> GetTests(IDataConnectionSupport support, string database);

		Task<RepositoryResult> InstallFramework(IDataConnectionSupport support, string database, IProgressTarget progressTarget);
		Task<RepositoryResult> InstallSampleDatabase(IDataConnectionSupport support, string database, IProgressTarget progressTarget);
		Task<RepositoryResult> UninstallFramework(IDataConnectionSupport support, string database, IProgressTarget progressTarget);
		Task<RepositoryResult> AddTestClass(IDataConnectionSupport support, string database, string testClass, IProgressTarget progressTarget);
		Task<RepositoryResult<IDbObjectModel>> AddTest(IDataConnectionSupport support, string database, string testClass, string testName, IProgressTarget progressTarget);
		Task<bool> LoadUp(IDbObjectModel test);
		
		event Action<IUpdateResult> Updated;
	}
}
