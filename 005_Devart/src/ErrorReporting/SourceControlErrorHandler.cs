/*
 * Error handler that, for configuration reports, appends a section listing each
 * database-to-version-control link known to the source control service, with its repository
 * details. It treats only ObjectAlreadyExistsException as a message exception to show. For
 * everything else it declines: it gives no custom message or product info, marks nothing fatal,
 * suppresses nothing and tracks no messages.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.SourceControl;
using Devart.Shell;
using System.Linq;
using System.Globalization;

namespace ErrorReporting
{
    class SourceControlErrorHandler : IErrorHandler
    {
        public void AddErrorReportText(ErrorReportInfoType type, StringBuilder message, object commandArgs, Exception exception, IProductInfo aboutBoxInfo, int pageIndex)
        {
            // Other report types get nothing from this handler.
            if (type == ErrorReportInfoType.Configuration)
                SourceControlErrorHandler.AddDatabaseToVersionControlLinks(message);
        }

        public string GetCustomMessage(Exception exception)
        {
            return null;
        }

        public IProductInfo GetProductInfo(object commandArgs, Exception exception)
        {
            return null;
        }

        public bool IsFatalException(object commandArgs, Exception exception)
        {
            return false;
        }

        public bool IsMessageException(object commandArgs, Exception exception)
        {
            return exception is ObjectAlreadyExistsException;
        }

        public bool ShouldShowMessageException(object commandArgs, Exception exception)
        {
            return exception is ObjectAlreadyExistsException;
        }

        public bool ShouldSuppressException(object commandArgs, Exception exception)
        {
            return false;
        }

        public bool ShouldTrackMessages(Control owner)
        {
            return false;
        }

        private static void AddDatabaseToVersionControlLinks(StringBuilder message)
        {
            ISourceControlService service = ServiceManager.Container.Resolve<ISourceControlService>();
            // With no links, nothing is written, not even the heading.
            if (service.Links.Count() == 0)
                return;

            // A newline followed by 25 '=' characters; indent puts this rule above the title with
            // a leading space, and underLine closes the title below.
            String underLine = Environment.NewLine + "".PadRight(25, '=');
            String indent = underLine + Environment.NewLine + " ";

            message.AppendFormat(CultureInfo.InvariantCulture, "{0}Source control links{1}", indent, underLine).AppendLine();

            foreach (IDatabaseToVersionControlLink link in service.Links)
                message.Append(((IAboutInfo)link).GetAboutInfo())
                    .AppendFormat(CultureInfo.InvariantCulture, ", Repository info:'{0}'", ((IAboutInfo)link.RepositoryInfo).GetAboutInfo())
                    .AppendLine();
        }
    }
}
