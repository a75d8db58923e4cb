/*
 * Runs a shell command found by its group and name, and when no such command exists it invokes a
 * new-query command from a fixed group instead. That fallback is held in a static field shared by
 * all instances.
 */
using Devart.Shell;
using Devart.Shell.Common;

namespace StartPage.Commands
{
    internal class RunNamedCommand : CommandBase
    {
        private static ICommand defaultCommand;
        private string commandGroup;
        private string commandName;
        
        private static ICommand GetDefaultCommand()
        {
            // The ?? assignment caches only a non-null result, so a failed fallback lookup is
            // tried again the next time it is needed.
            return defaultCommand ?? (defaultCommand = ServiceManager.Commands.FindCommand(Devart.SytaTor.EntityNames.CmdGrp_GuidProjectNew, "NewSytaTorSqlQuery"));
        }

        public RunNamedCommand(string commandName, string commandGroup)
        {
            this.commandGroup = commandGroup;
            this.commandName = commandName;
        }

        public override void Execute(object parameter)
        {
            ICommand command = ServiceManager.Commands.FindCommand(this.commandGroup, this.commandName);

            if (command != null)
            {
                ServiceManager.Commands.InvokeCommand(command, null);
            }
            else
            {
                ServiceManager.Commands.InvokeCommand(RunNamedCommand.GetDefaultCommand(), null);
            }
        }
    }
}
