// Stand-in for the maker's IDE shell framework (Devart.Shell): the error report service (the
// handlers the parts add to it decide which exceptions are plain messages and add their part's
// lines to a report), the message exception, the about information of objects, and the visual
// style service (the colours of the shell's theme, here the system's).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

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
		void AddErrorReportText(ErrorReportInfoType type, StringBuilder message, object commandArgs, Exception exception, IProductInfo aboutBoxInfo, int pageIndex);
		string GetCustomMessage(Exception exception);
		IProductInfo GetProductInfo(object commandArgs, Exception exception);
		bool IsFatalException(object commandArgs, Exception exception);
		bool IsMessageException(object commandArgs, Exception exception);
		bool ShouldShowMessageException(object commandArgs, Exception exception);
		bool ShouldSuppressException(object commandArgs, Exception exception);
		bool ShouldTrackMessages(Control owner);
	}

	public interface IErrorReportService
	{
		void AddErrorHandler(IErrorHandler handler);
		void RemoveErrorHandler(IErrorHandler handler);
		/// <summary>True for a MessageException and for what a handler takes as a message.</summary>
		bool IsMessageException(object commandArgs, Exception exception);
		/// <summary>The report of the exception: its text and the lines the handlers add for the type.</summary>
		string GetReport(ErrorReportInfoType type, Exception exception);
	}

	internal sealed class ErrorReportService : IErrorReportService
	{
		private readonly List<IErrorHandler> handlers = new List<IErrorHandler>();

		public void AddErrorHandler(IErrorHandler handler)
		{
			handlers.Add(handler);
		}

		public void RemoveErrorHandler(IErrorHandler handler)
		{
			handlers.Remove(handler);
		}

		public bool IsMessageException(object commandArgs, Exception exception)
		{
			return exception is MessageException || handlers.Any(h => h.IsMessageException(commandArgs, exception));
		}

		public string GetReport(ErrorReportInfoType type, Exception exception)
		{
			var report = new StringBuilder(exception == null ? string.Empty : exception.ToString());
			foreach (IErrorHandler handler in handlers)
				handler.AddErrorReportText(type, report, null, exception, ServiceManager.Shell == null ? null : ServiceManager.Shell.ProductInfo, 0);
			return report.ToString();
		}
	}

	public interface IVisualStyleService
	{
		Color GetColor(SkinColors color);
	}

	/// <summary>The colours of the system's theme.</summary>
	internal sealed class VisualStyleService : IVisualStyleService
	{
		public Color GetColor(SkinColors color)
		{
			switch (color)
			{
				case SkinColors.TSC_ToolBarBackground:
				case SkinColors.ToolstripPanelColor:
					return SystemColors.Control;
				case SkinColors.TSC_ToolBarText:
				case SkinColors.TSC_DocumentText:
				case SkinColors.TextControlForeColor:
				case SkinColors.TaskAreaBackColor:
					return SystemColors.ControlText;
				case SkinColors.BorderLineColor:
					return SystemColors.ControlDark;
				default:
					return SystemColors.Window;
			}
		}
	}

	/// <summary>The fonts of the shell.</summary>
	public static class VisualStyleConstants
	{
		public static readonly Font FontUI = SystemFonts.MessageBoxFont;
		public static readonly Font FontUIBold = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold);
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

namespace Devart
{
	/// <summary>Checks of arguments.</summary>
	public static class Guard
	{
		public static void ArgumentNotNull(object value, string name)
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}

		public static void ArgumentNotNull<T>(T value, string name) where T : class
		{
			if (value == null)
				throw new ArgumentNullException(name);
		}

		public static void ArgumentNotNullOrEmpty(string value, string name)
		{
			if (string.IsNullOrEmpty(value))
				throw new ArgumentException(string.Format("The argument '{0}' is empty.", name), name);
		}
	}
}

namespace Devart.Shell.LanguageService
{
	/// <summary>The language of a text editor: what colours and completes its text.</summary>
	public interface ILanguageService
	{
		System.Guid Id { get; }
	}
}
