/*
 * Exported user settings controller that, after a successful window layout reset, shows the start
 * page tool window again when the startup action option says to show the start page.
 */
using Devart.Shell;
using Devart.Shell.Studio;
using System.ComponentModel.Composition;

namespace Devart.SytaTor.Studio
{
    [UserSettingsOption("WindowLayouts", Category="General", Name="UserSettings_WindowLayoutsCaption", Description="UserSettings_WindowLayoutsDescription", Resource=typeof(ShellSR))]
    [Export(typeof(IUserSettings))]
    [GeneralUserSettingsCategory]
    public class SytaTorStudioUserSettingsController : StudioWindowsUserSettingsController
    {
        protected override bool ResetWindowsLayout()
        {
            bool result = base.ResetWindowsLayout();
            // The cast assumes the stored StartupAction option holds that enum; a failed reset
            // skips this check.
            if (result && (StartupAction)Devart.Shell.ServiceManager.Options.GetValue("Shell", "StartupAction") == StartupAction.ShowStartPage)
            {
                var toolWindow = Devart.Shell.ServiceManager.Windows.FindToolWindow(ToolWindows.StartPage);
                if (toolWindow != null)
                    toolWindow.Show();
            }
            return result;
        }
    }
}
