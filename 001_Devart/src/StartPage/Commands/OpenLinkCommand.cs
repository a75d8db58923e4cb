using Devart.Shell.Common;
using Devart.Shell.Common.Utils;

namespace StartPage.Commands
{
    /// <summary>
    /// Opens a link in a new browser window.
    /// </summary>
    internal class OpenLinkCommand : CommandBase
    {
        private readonly string url;

        public OpenLinkCommand(string url)
        {
            this.url = url;
        }

        public override void Execute(object parameter)
        {
            MiscUtils.OpenLinkNewWindow(url);
            base.Execute(parameter);
        }
    }
}
