// Stand-in for the maker's IDE shell framework (Devart.Shell): the error report service, which tells
// the errors a user is told of in a message (a server's error, a file that can't be written) from
// faults of the program.
using System;
using System.Data.Common;
using System.IO;

namespace Devart.Shell
{
	public interface IErrorReportService
	{
		/// <summary>True when the exception reports a condition of the user's server or files, to be shown as a message.</summary>
		bool IsMessageException(object sender, Exception exception);
	}

	internal sealed class ErrorReportService : IErrorReportService
	{
		public bool IsMessageException(object sender, Exception exception)
		{
			return exception is DbException || exception is IOException || exception is UnauthorizedAccessException;
		}
	}

	/// <summary>The shell's common words.</summary>
	public static class GlossaryRes
	{
		public static string CancelButtonText { get { return "Cancel"; } }
		public static string CsvFileFilter { get { return "CSV files (*.csv)|*.csv|All files (*.*)|*.*"; } }
		public static string Database { get { return "Database"; } }
		public static string Error { get { return "Error"; } }
		public static string Name { get { return "Name"; } }
		public static string Stop { get { return "&Stop"; } }
		public static string User { get { return "User"; } }
		public static string YesButton { get { return "&Yes"; } }
		public static string NoButton { get { return "&No"; } }
	}
}
