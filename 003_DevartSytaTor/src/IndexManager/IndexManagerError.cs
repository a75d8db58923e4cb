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
	/// An error of the index manager in the Error List; it leads back to its index.
	/// </summary>
	class IndexManagerError : IError
	{
		public IndexManagerError(IErrorProvider provider, ErrorCategory category, string text, string moniker, IndexItem indexItem)
		{
			Provider = provider;
			Category = category;
			Text = text;
			Moniker = moniker;
			IndexItem = indexItem;
		}

		public IErrorProvider Provider { get; private set; }
		public ErrorCategory Category { get; private set; }
		public string Text { get; private set; }
		public string Moniker { get; private set; }
		public IndexItem IndexItem { get; private set; }

		/// <summary>An index has no place in a text.</summary>
		public int Line
		{
			get { return 0; }
		}

		public int Column
		{
			get { return 0; }
		}
	}
}
