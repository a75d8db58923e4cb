// Stand-in for the maker's IDE shell framework (Devart.Shell): the error report service, which tells
// the errors a user is told of in a message (a server's error, a file that can't be written) from
// faults of the program, with the handlers the parts add; the about information of objects; the
// shell's common words.
using System;
using System.Data.Common;
using System.IO;

namespace Devart.Shell
{
	public interface IErrorReportService
	{
		/// <summary>True when the exception reports a condition of the user's server or files (or a handler takes it so), to be shown as a message.</summary>
		bool IsMessageException(object sender, Exception exception);
		void AddErrorHandler(IErrorHandler handler);
		void RemoveErrorHandler(IErrorHandler handler);
	}

	internal sealed class ErrorReportService : IErrorReportService
	{
		private readonly System.Collections.Generic.List<IErrorHandler> handlers = new System.Collections.Generic.List<IErrorHandler>();

		public bool IsMessageException(object sender, Exception exception)
		{
			return exception is DbException || exception is IOException || exception is UnauthorizedAccessException || exception is MessageException
				|| handlers.Exists(h => h.IsMessageException(sender, exception));
		}

		public void AddErrorHandler(IErrorHandler handler)
		{
			handlers.Add(handler);
		}

		public void RemoveErrorHandler(IErrorHandler handler)
		{
			handlers.Remove(handler);
		}
	}

	/// <summary>An object that describes itself for error reports.</summary>
	public interface IAboutInfo
	{
		string GetAboutInfo();
	}

	public enum ErrorReportInfoType
	{
		General,
		Configuration
	}

	/// <summary>A part's say in how an exception is reported.</summary>
	public interface IErrorHandler
	{
		void AddErrorReportText(ErrorReportInfoType type, System.Text.StringBuilder message, object commandArgs, Exception exception, IProductInfo aboutBoxInfo, int pageIndex);
		string GetCustomMessage(Exception exception);
		IProductInfo GetProductInfo(object commandArgs, Exception exception);
		bool IsFatalException(object commandArgs, Exception exception);
		bool IsMessageException(object commandArgs, Exception exception);
		bool ShouldShowMessageException(object commandArgs, Exception exception);
		bool ShouldSuppressException(object commandArgs, Exception exception);
		bool ShouldTrackMessages(System.Windows.Forms.Control owner);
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
		public static string OkButton { get { return "OK"; } }
		public static string CancelButton { get { return "Cancel"; } }
		public static string Design { get { return "Design"; } }
		public static string User { get { return "User"; } }
		public static string YesButton { get { return "&Yes"; } }
		public static string NoButton { get { return "&No"; } }
	}
}

namespace Devart.Shell
{
	/// <summary>An exception whose message is shown to the user as it is, with no error report.</summary>
	[Serializable]
	public class MessageException : Exception
	{
		public MessageException(string message)
			: base(message)
		{
		}

		public MessageException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}

namespace Devart.Shell.LanguageService
{
	/// <summary>The language of a text editor: what colours and completes its text.</summary>
	public interface ILanguageService
	{
		Guid Id { get; }
	}
}
