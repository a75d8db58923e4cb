using Devart.Shell;

namespace Devart.SytaTor.IndexManager
{
	/// <summary>
	/// The state of a fix of one index as its row shows it. The fix reports Running, Completed and
	/// Failed; the row's images name the same states InProgress, Success and Error.
	/// </summary>
	enum OperationStatus
	{
		None,
		Queued,
		InProgress,
		Running = InProgress,
		Success,
		Completed = Success,
		Error,
		Failed = Error,
		IndexUnchanged
	}

	/// <summary>
	/// An error of the index manager in the Error List (an index has no place in a text); it leads
	/// back to its index.
	/// </summary>
	class IndexManagerError : Devart.Shell.Utils.Error
	{
		public IndexManagerError(IErrorProvider provider, ErrorCategory category, string text, string moniker, IndexItem indexItem)
			: base(provider, category, text, moniker, null)
		{
			IndexItem = indexItem;
		}

		public IndexItem IndexItem { get; private set; }
	}
}
