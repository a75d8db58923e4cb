/*
 * Declares, under a fixed GUID, a contract for starting and stopping a run over a sequence of test
 * models, reporting IsRunning and raising four events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Devart.SytaTor.TestSupport.SqlServer {
	[Guid("589B16B7-6A17-4547-B66F-6F2CEA96827D")]
	interface ITestExecutorService {
		bool IsRunning { get; }

		void Start(IEnumerable<IDbObjectModel> tests);
		void Stop();

		event EventHandler<TestsEventArgs> Starting;
		event EventHandler<TestEventArgs> TestExecuting;
		event EventHandler<TestExecutedEventArgs> TestExecuted;
		event EventHandler<TestsEventArgs> Finished;
	}
}
