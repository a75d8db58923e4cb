using Devart.Shell;
using Devart.Shell.Common;
using StartPage.ViewModels;

namespace StartPage.Commands
{
	/// <summary>
	/// Opens a recent file through the shell's Open command.
	/// </summary>
	internal class OpenFileCommand : CommandBase
	{
		public override void Execute(object parameter)
		{
			var item = parameter as RecentFileItem;
			ServiceManager.Commands.InvokeCommand(ServiceManager.Commands.FindCommand("Standard", "Open"), item != null ? item.FilePath : parameter);
			base.Execute(parameter);
		}
	}
}
