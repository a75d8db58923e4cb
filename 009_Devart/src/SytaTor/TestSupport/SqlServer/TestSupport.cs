/*
 * Loads tSQLt test classes into the object tree, runs installation scripts and executes tests
 * against SQL Server. TestReaderProvider picks a reader from the parent object's type, and
 * TestClassesReader turns each test class into a schema model whose procedures load next.
 * ScriptExecutorOperation streams a script through the connection's script engine with progress,
 * switching to the target database for the run and back afterwards. TestExecutorService groups
 * tests by location and runs each group on a background task through a TestExecutor, which calls
 * tSQLt.RunWithXmlResults once per test and maps the XML into a TestResult.
 */
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;
using Devart.SytaTor.Repository;
using Devart.SytaTor.Repository.Describe;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.UI;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common;
using Devart.Shell.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using DbObjectModel = Devart.SytaTor.DbObjectModels.DbObjectModel;

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestClassesReader : TestReaderBase {
		public TestClassesReader()
			: base("TestClass") {
			this.Name = "TestClasses";
		}

		/// <summary>
		/// Removes the Schema load-up type from the parent before base processing; Read supplies
		/// schemas itself from tSQLt.TestClasses.
		/// </summary>
		public override void AfterFetch() {
			this.Context.Parent.Members.RemoveLoadUpType(DbObjectType.Schema);
			base.AfterFetch();
		}

		public override string GetQuery(string databaseName) {
			return "SELECT tc.name, DB_NAME() [database] FROM tSQLt.TestClasses tc;";
		}

		/// <summary>
		/// Each row becomes a schema named after the test class and parented to the current
		/// database. Procedures are marked for loading, so the Schema-level TestsReader picks them
		/// up next.
		/// </summary>
		public override void Read(IDataReader reader) {
			SqlSchemaModel schema = new SqlSchemaModel(this.Location) {
				Name = reader.GetString(reader.GetOrdinal("name")),
				Parent = new DbObjectReference {
					Name = reader.GetString(reader.GetOrdinal("database")),
					Type = DbObjectType.Database
				}
			};

			schema.Members.AddLoadUpType(DbObjectType.Procedure);
			this.Context.AddModel(schema);
		}
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class ScriptExecutorOperation : ProgressAsyncOperation {
		private IDataConnectionSupport connectionSupport;

		private string database;
		private string connectionDatabase;

		private Encoding scriptEncoding;
		private Stream scriptStream;
		private long totalScriptSize;

		private ScriptErrorEventHandler errorHandler;

		public ScriptExecutorOperation(IDataConnectionSupport connectionSupport, string database, Stream scriptStream, Encoding scriptEncoding) {
			this.connectionSupport = connectionSupport;
			this.database = database;
			this.scriptStream = scriptStream;
			this.scriptEncoding = scriptEncoding;
		}

		public event ScriptErrorEventHandler Error {
			add { errorHandler += value; }
			remove { errorHandler -= value; }
		}

		/// <summary>
		/// Estimates the character count used as the progress denominator. For a multi-byte
		/// encoding other than UTF-8, such as UTF-16, the byte length is halved, so 2000 bytes
		/// gives 1000. Streams of 0 or 1 bytes keep their length.
		/// </summary>
		private static long GetScriptSize(StreamReader reader, Encoding encoding) {
			long size = reader.BaseStream.Length;
			if (size > 1) {
				// needed so that the CurrentEncoding is actually detected
				reader.Peek();
				if (!reader.CurrentEncoding.IsSingleByte && !(reader.CurrentEncoding is UTF8Encoding)) {
					size /= 2;
				}
			}
			return size;
		}

		/// <summary>
		/// Order matters: the size is measured before the reader goes to the script, then the
		/// connection is pinged or opened and locked for the whole run. The stream is always closed
		/// and the lock always released. Restoring the database is skipped only when IsFatalError
		/// classifies the exception as fatal.
		/// </summary>
		protected override void DoWorkInternal() {
			bool fatalError = false;
			StreamReader reader = new StreamReader(this.scriptStream, this.scriptEncoding);
			this.totalScriptSize = ScriptExecutorOperation.GetScriptSize(reader, this.scriptEncoding);

			if (this.connectionSupport.IsOpen) {
				this.connectionSupport.Ping();
			} else {
				this.connectionSupport.Open();
			}

			IDbConnectionExtension connection = this.connectionSupport.LockIDbConnection(null);
			IDbScript script = this.CreateScript(connection);
			try {
				PrepareConnection(connection);

				script.Open(reader);
				script.Execute();
			} catch (OperationCanceledException) {
				throw;
			} catch (Exception e) {
				fatalError = this.connectionSupport.IsFatalError(e);
				throw;
			} finally {
				this.scriptStream.Close();

				if (!fatalError){
					RestoreConnection(connection, script);
				}
				this.connectionSupport.UnlockIDbConnection(connection);
			}
		}

		/// <summary>
		/// Records the connection's database only when a target is given; otherwise
		/// RestoreConnection finds nothing to undo.
		/// </summary>
		private void PrepareConnection(IDbConnectionExtension dbConnection) {
			if (!String.IsNullOrEmpty(database)) {
				connectionDatabase = this.connectionSupport.Database;
				if (database != connectionDatabase) {
					this.connectionSupport.ChangeDatabase(dbConnection, database);
				}
			}
		}

		private void RestoreConnection(IDbConnectionExtension dbConnection, IDbScript script) {
			try {
				// Switches back only if the connection is still open and a switch was made. If
				// switching back fails, the connection is closed before the exception is rethrown.
				// The saved name is cleared in every case.
				if (dbConnection.State == ConnectionState.Open && !String.IsNullOrEmpty(connectionDatabase) && (database != connectionDatabase)) {
					this.connectionSupport.ChangeDatabase(dbConnection, connectionDatabase);
				}
			} catch {
				dbConnection.Close();
				throw;
			} finally {
				connectionDatabase = null;
			}
		}

		private void ScriptProgress(object sender, ScriptProgressEventArgs e) {
			// Offset divided by the estimated size gives a percentage; offset 250 of 1000 reports
			// 25.
			OnProgressChanged(Convert.ToInt32((float)e.Offset / this.totalScriptSize * 100));
		}

		/// <summary>
		/// The script starts empty and gets its text later from Open(reader) in DoWorkInternal, so
		/// progress and error handlers are attached before it runs.
		/// </summary>
		protected virtual IDbScript CreateScript(IDbConnectionExtension connection) {
			IDbScript script = this.connectionSupport.CreateScript(string.Empty);
			
			script.Connection = connection;
			script.Progress += ScriptProgress;
			script.Error += OnError;

			return script;
		}

		/// <summary>
		/// Errors are passed to subscribers on the UI target, asynchronously when raised off that
		/// thread.
		/// </summary>
		protected void OnError(object sender, ScriptErrorEventArgs e) {
			if (this.errorHandler != null) {
				if (this.Target.InvokeRequired) {
					FireAsync(this.errorHandler, sender, e);
				} else {
					this.errorHandler(sender, e);
				}
			}
		}
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestEventArgs : EventArgs {
		public TestEventArgs(IDbObjectModel test) {
			this.Test = test;
		}

		public IDbObjectModel Test { get; private set; }
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestResult {
		public TestResult(TestStatus status, string message = null, double time = 0.0) {
			this.Message = message;
			this.Status = status;
			this.Time = time;
		}

		/// <summary>
		/// error must not be null, because its Message becomes the result message.
		/// </summary>
		public TestResult(Exception error)
			: this(TestStatus.Error, message: error.Message) {
			this.Error = error;
		}

		public Exception Error { get; private set; }

		public string Message { get; private set; }

		public TestStatus Status { get; private set; }

		public double Time { get; private set; }
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestExecutedEventArgs : TestEventArgs {
		public TestExecutedEventArgs(IDbObjectModel test, TestResult result)
			: base(test) {
			this.Result = result;
		}

		public TestResult Result { get; private set; }
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestExecutor : IDisposable {
		/// <summary>
		/// {0} is the database; {1} and {2} are the test class and test inside an N'' literal.
		/// </summary>
		private const string Query = "EXEC [{0}].tSQLt.RunWithXmlResults N'[{1}].[{2}]'";

		private IDataConnectionSupport connectionSupport;
		private IDbConnection connection;

		private Exception fatalError;

		internal TestExecutor(IDataConnectionSupport connectionSupport) {
			this.connectionSupport = connectionSupport;
		}

		/// <summary>
		/// Opens the dedicated connection that every Run uses. On failure it closes any partly
		/// opened connection, leaves the field null and rethrows.
		/// </summary>
		public void Prepare() {
			try {
				this.connection = connectionSupport.CreateIDbConnection();
				this.connection.Open();
			} catch {
				if (this.connection != null && this.connection.State != ConnectionState.Closed) {
					connection.Close();
				}

				this.connection = null;

				throw;
			}
		}

		/// <summary>
		/// Once an earlier test left the connection not open, every later call returns that same
		/// error without running a query.
		/// </summary>
		public TestResult Run(IDbObjectModel test) {
			if (this.fatalError != null) {
				return new TestResult(this.fatalError);
			}

			string xmlResult = null;
			Exception exception = null;
			try {
				// The database is the test's grandparent. The names are bracket-escaped, and the
				// two inside the literal are also quote-escaped: class O'k]x becomes O''k]]x,
				// giving N'[O''k]]x].[test]'.
				string query = string.Format(TestExecutor.Query,
					QuoteName(test.Parent.Parent.Name),
					QuoteLiteral(QuoteName(test.Parent.Name)),
					QuoteLiteral(QuoteName(test.Name)));
				using (IDbCommandExtension dbCommand = this.connectionSupport.CreateCommand(query)) {
					dbCommand.Connection = this.connection;
					xmlResult = this.ReadLastResult(dbCommand);
				}
			} catch (Exception ex) {
				exception = ex;
				// An error that leaves the connection open fails only this test; one that closes
				// it is stored and fails all later tests.
				if (this.connection.State != ConnectionState.Open) {
					fatalError = ex;
				}
			}

			return GetTestResult(xmlResult, exception);
		}

		private static string QuoteName(string name) {
			return name == null ? null : name.Replace("]", "]]");
		}

		private static string QuoteLiteral(string value) {
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Walks every result set and keeps column 0 of the first row of the last set that has
		/// rows. It returns null if no set had rows. A DBNull value becomes an empty string, which
		/// GetTestResult reports as NotExecuted.
		/// </summary>
		private string ReadLastResult(IDbCommand command) {
			object result = null;
			using (IDataReader reader = command.ExecuteReader()) {
				do {
					if (reader.Read()) {
						result = reader.GetValue(0);
					}
				} while (reader.NextResult());
			}

			if (result == null) {
				return null;
			}

			return result.ToString();
		}

		/// <summary>
		/// An execution exception takes precedence, and empty XML means NotExecuted. Otherwise an
		/// error child gives Error, then a failure child gives Failed, and neither gives Succeded,
		/// using the child's message attribute. The time is parsed with the invariant culture, so
		/// "0.153" works under any locale. Missing elements or attributes throw, and the exception
		/// becomes an Error result.
		/// </summary>
		private TestResult GetTestResult(string xmlResult, Exception exception) {
			if (exception != null) {
				return new TestResult(exception);
			}

			TestStatus status = TestStatus.None;
			string message = null;
			double time = 0.0;

			try {
				XElement root = this.GetResultElement(xmlResult);
				if (root == null) {
					return new TestResult(TestStatus.NotExecuted);
				}

				XElement element = root.Element("testcase");
				XElement errorElement = element.Element("error");
				XElement failureElement = element.Element("failure");

				XAttribute timeAttribute = element.Attribute("time");
				if (timeAttribute != null) {
					time = Double.Parse(element.Attribute("time").Value, CultureInfo.InvariantCulture);
				}

				if (errorElement != null) {
					status = TestStatus.Error;
					message = errorElement.Attribute("message").Value;
				} else if (failureElement != null) {
					status = TestStatus.Failed;
					message = failureElement.Attribute("message").Value;
				} else {
					status = TestStatus.Succeded;
				}
			} catch (Exception ex) {
				return new TestResult(ex);
			}

			return new TestResult(status, message, time);
		}

		private XElement GetResultElement(string xmlResult) {
			if (string.IsNullOrEmpty(xmlResult)) {
				return null;
			}

			XDocument xDoc = XDocument.Parse(xmlResult);
			// If testsuites or testsuite is absent, Element returns null and the chained call
			// throws, which GetTestResult catches.
			return xDoc.Element("testsuites").Element("testsuite");
		}

		public void Dispose() {
			if (this.connection != null) {
				this.connection.Dispose();
			}
		}
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestExecutorService : ITestExecutorService {
		private CancellationTokenSource cancelSource;

		private EventHandler<TestsEventArgs> starting;
		private EventHandler<TestEventArgs> testExecuting;
		private EventHandler<TestExecutedEventArgs> testExecuted;
		private EventHandler<TestsEventArgs> finished;

		public TestExecutorService() {
			TrialChecks.Check();
		}

		/// <summary>
		/// A non-null cancelSource marks a run in progress; Start creates it and clears it once the
		/// task ends.
		/// </summary>
		public bool IsRunning {
			get { return this.cancelSource != null; }
		}

		/// <summary>
		/// As async void, OnStarting and OnFinished run on the caller's context while RunTests runs
		/// on a pool thread. Exceptions from starting or from the task are traced, not rethrown,
		/// and Finished is raised even after a failure. An early return raises no events at all.
		/// </summary>
		public async void Start(IEnumerable<IDbObjectModel> tests) {
			if (!this.IsRunAllowed()) {
				return;
			}

			if (this.IsRunning) {
				ServiceManager.Messages.ShowMessage(ServiceManager.MainWindow, TestSupportSR.ExecutionIsBusy);
				return;
			}

			this.cancelSource = new CancellationTokenSource();

			try {
				this.OnStarting(tests);

				await Task.Factory.StartNew(() => RunTests(tests));
			} catch (Exception ex) {
				Tracer.WriteException(ex);
			} finally {
				this.cancelSource.Dispose();
				this.cancelSource = null;
			}

			this.OnFinished(tests);
		}

		public void Stop() {
			this.cancelSource.Cancel();
		}

		public event EventHandler<TestsEventArgs> Starting {
			add { this.starting += value; }
			remove { this.starting -= value; }
		}

		public event EventHandler<TestEventArgs> TestExecuting {
			add { this.testExecuting += value; }
			remove { this.testExecuting -= value; }
		}

		public event EventHandler<TestExecutedEventArgs> TestExecuted {
			add { this.testExecuted += value; }
			remove { this.testExecuted -= value; }
		}

		public event EventHandler<TestsEventArgs> Finished {
			add { this.finished += value; }
			remove { this.finished -= value; }
		}

		/// <summary>
		/// Returns false only when ValidateLaysense throws OperationCanceledException. A missing
		/// ILaysenseInfo allows the run, and other exceptions propagate out of Start.
		/// </summary>
		private bool IsRunAllowed() {
			try {
				ILaysenseInfo productInfo = ServiceManager.GetContainer(Devart.Shell.Constants.SqlProviderId).Resolve<IProductInfo>() as ILaysenseInfo;

				if (productInfo != null) {
					productInfo.ValidateLaysense(10);
				}
			} catch (OperationCanceledException) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Grouping by Location gives each server one executor and one connection. Locations that
		/// are not servers pass null connection support.
		/// </summary>
		private void RunTests(IEnumerable<IDbObjectModel> tests) {
			var groups = tests.GroupBy<IDbObjectModel, ILocation>(model => model.Location);
			foreach (var group in groups) {
				var location = group.Key.Type == LocationType.Server ? group.Key as IServerLocation : null;
				var connectionSupport = location != null ? location.Connection : null;

				this.RunServerTests(connectionSupport, group);
			}
		}

		/// <summary>
		/// If cancellation was already requested, Prepare is skipped and the loop reports every
		/// test as NotExecuted. A Prepare failure reports every test in the group with that error.
		/// Cancellation is checked before each test, so tests after Stop are reported NotExecuted.
		/// </summary>
		private void RunServerTests(IDataConnectionSupport connectionSupport, IEnumerable<IDbObjectModel> tests) {
			using (TestExecutor executor = new TestExecutor(connectionSupport)) {
				try {
					if (!this.cancelSource.IsCancellationRequested) {
						executor.Prepare();
					}
				} catch (Exception ex) {
					this.FailTests(tests, ex);
					return;
				}

				foreach (IDbObjectModel test in tests) {
					if (this.cancelSource.IsCancellationRequested) {
						this.OnTestExecuted(test, new TestResult(TestStatus.NotExecuted));
					} else {
						this.OnTestExecuting(test);
						this.OnTestExecuted(test, executor.Run(test));
					}
				}
			}
		}

		private void FailTests(IEnumerable<IDbObjectModel> tests, Exception e) {
			foreach (IDbObjectModel test in tests) {
				this.OnTestExecuted(test, new TestResult(e));
			}
		}

		/// <summary>
		/// Runs on the caller's thread before the task starts: it activates the TestResults tool
		/// window, then raises Starting synchronously.
		/// </summary>
		private void OnStarting(IEnumerable<IDbObjectModel> tests) {
			((IWindow)ServiceManager.Windows.FindToolWindow(ToolWindows.TestResults)).Activate();

			if (this.starting != null) {
				this.starting(this, new TestsEventArgs(tests));
			}
		}

		/// <summary>
		/// Called from the worker thread, so the event is posted to the UI target with BeginInvoke
		/// and handled asynchronously.
		/// </summary>
		private void OnTestExecuting(IDbObjectModel test) {
			if (this.testExecuting != null) {
				ServiceManager.AsyncOperations.Target.BeginInvoke(this.testExecuting, new object[] { this, new TestEventArgs(test) });
			}
		}

		private void OnTestExecuted(IDbObjectModel test, TestResult result) {
			if (this.testExecuted != null) {
				ServiceManager.AsyncOperations.Target.BeginInvoke(this.testExecuted, new object[] { this, new TestExecutedEventArgs(test, result) });
			}
		}

		/// <summary>
		/// Raised directly on Start's context after the await, not posted through the UI target.
		/// </summary>
		private void OnFinished(IEnumerable<IDbObjectModel> tests) {
			if (this.finished != null) {
				this.finished(this, new TestsEventArgs(tests));
			}
		}
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	internal class TestsEventArgs : EventArgs {
		public TestsEventArgs(IEnumerable<IDbObjectModel> tests) {
			this.Tests = tests;
		}

		public IEnumerable<IDbObjectModel> Tests { get; private set; }
	}
}

namespace Devart.SytaTor.TestSupport.SqlServer {
	public class IocModuleRegistration : IIocModuleRegistration {
		public void Register(IIocContainerBuilder parent) {
			// The mapper and the reader provider are registered under the same identifier string.
			parent.Register<Describe.TestMapper, IDbObjectMapper>("DBF94667-B96B-4D63-9919-187D05CBF4B8");
			parent.Register<TestReaderProvider, IServerReaderProvider>("DBF94667-B96B-4D63-9919-187D05CBF4B8");
		}
	}

	internal class TestReaderProvider : IServerReaderProvider {
		/// <summary>
		/// Chooses one reader per level of the object tree: server to databases, database to test
		/// classes, schema to tests, and procedure to its definition. Any other parent type gets no
		/// reader.
		/// </summary>
		public void FillReaders(IServerReaderContext context) {
			if (context.Parent.Type == DbObjectType.Server) {
				context.AddReader(new Describe.TestDatabasesReader());
			} else if (context.Parent.Type == DbObjectType.Database) {
				context.AddReader(new TestClassesReader());
			} else if (context.Parent.Type == DbObjectType.Schema) {
				context.AddReader(new TestsReader());
			} else if (context.Parent.Type == DbObjectType.Procedure) {
				context.AddReader(new Describe.TestDefinitionReader());
			}
		}
	}
}
