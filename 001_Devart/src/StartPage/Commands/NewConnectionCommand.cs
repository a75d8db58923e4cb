namespace StartPage.Commands
{
	/// <summary>
	/// Runs the shell's New Connection command.
	/// </summary>
	internal class NewConnectionCommand : RunNamedCommand
	{
		public NewConnectionCommand()
			: base("NewConnection", "Standard")
		{
		}
	}
}
