/*
 * Enumerates eight test states, from None (0) through NotExecuted (7).
 */
namespace Devart.SytaTor.TestSupport.SqlServer {
	enum TestStatus {
		None,
		Pending,
		Executing,
		Succeded,
		Failed,
		Aborted,
		Error,
		NotExecuted
	}
}
