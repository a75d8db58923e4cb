// Stand-in for the maker's IDE shell framework (Devart.Shell): the error report service, which tells
// the errors a user is told of in a message (a server's error, a file that can't be written) from
// faults of the program, with the handlers the parts add; the about information of objects; the
// visual style (the system's colours); the shell's common words.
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

	/// <summary>The colours of the system's theme, in the default style.</summary>
	internal sealed class VisualStyleService : IVisualStyleService
	{
		public VisualStyle Style
		{
			get { return VisualStyle.Default; }
		}

		public System.Drawing.Color GetColor(SkinColors color)
		{
			switch (color)
			{
				case SkinColors.TSC_ToolBarBackground:
				case SkinColors.ToolstripPanelColor:
				case SkinColors.GroupSeparator0BackColor:
					return System.Drawing.SystemColors.Control;
				case SkinColors.TSC_ToolBarText:
				case SkinColors.TSC_DocumentText:
				case SkinColors.TextControlForeColor:
				case SkinColors.TaskAreaBackColor:
					return System.Drawing.SystemColors.ControlText;
				case SkinColors.BorderLineColor:
					return System.Drawing.SystemColors.ControlDark;
				case SkinColors.HyperlinkTextColor:
					return System.Drawing.SystemColors.HotTrack;
				case SkinColors.DisabledDataColor:
					return System.Drawing.SystemColors.GrayText;
				default:
					return System.Drawing.SystemColors.Window;
			}
		}
	}

	/// <summary>The shell's common words.</summary>
	public static class GlossaryRes
	{
		public static string CancelButtonText { get { return "Cancel"; } }
		public static string CsvFileFilter { get { return "CSV files (*.csv)|*.csv|All files (*.*)|*.*"; } }
		public static string Error { get { return "Error"; } }
		public static string Stop { get { return "&Stop"; } }
		public static string OkButton { get { return "OK"; } }
		public static string CancelButton { get { return "Cancel"; } }
		public static string Design { get { return "Design"; } }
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

namespace Devart.Shell.Utils
{
	/// <summary>Writes the trace of the shell.</summary>
	public static class Tracer
	{
		public static void WriteInfoLine(string format, params object[] args)
		{
			System.Diagnostics.Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args));
		}

		public static void WriteException(Exception exception)
		{
			System.Diagnostics.Trace.TraceError(exception.ToString());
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
