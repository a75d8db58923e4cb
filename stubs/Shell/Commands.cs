// Stand-in for the maker's IDE shell framework (Devart.Shell): commands, their groups, the
// handlers that modules register, and the routing that decides a command's state and runs it.
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell.Core.Interfaces.Services.Command;

namespace Devart.Shell.Core.Interfaces.Services.Command
{
	/// <summary>Takes the handlers of commands.</summary>
	public interface ICommandHandlerRegistrator
	{
		void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update);
	}
}

namespace Devart.Shell
{
	/// <summary>The outcome of invoking or updating a command in a target.</summary>
	public enum CommandStatus
	{
		Unsupported,
		Supported,
		OK,
		Handled,
		ShowPassive
	}

	[Flags]
	public enum CommandBehaviour
	{
		None = 0,
		CheckStatus = 1,
		DrawButtonWithText = 2,
		Dynamic = 4
	}

	/// <summary>Runs or updates a command; status tells the shell what the handler did.</summary>
	public delegate void CommandHandler(ICommand command, ref CommandStatus status, object instance);

	public interface ICommand
	{
		string Name { get; }
		string Group { get; }
		string Text { get; set; }
		string ToolTip { get; }
		int ImageIndex { get; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		bool Checked { get; set; }
	}

	/// <summary>An object that handles commands: modules, documents, tool windows and the shell.</summary>
	public interface ICommandTarget : ICommandHandlerRegistrator
	{
		CommandStatus InvokeCommand(ICommand command, object instance);
		CommandStatus UpdateCommand(ICommand command, object instance);
		string ShortcutContext { get; }
	}

	public interface ICommandService
	{
		void RegisterCommandGroup(string group, Guid targetId);
		ICommand AddCommand(string name, string group, string category, string text, string toolTip, int imageIndex, CommandBehaviour behaviour = CommandBehaviour.None);
		ICommand FindCommand(string group, string name);
		CommandStatus InvokeCommand(ICommand command, object instance);
		CommandStatus UpdateCommand(ICommand command, object instance);
		/// <summary>Runs the command of the group by its name.</summary>
		CommandStatus InvokeCommand(string name, string group, object instance);
		/// <summary>Routes the command to the targets only, in their order.</summary>
		CommandStatus InvokeCommand(ICommand command, object instance, ICommandTarget[] targets);
		CommandStatus UpdateCommand(ICommand command, object instance, ICommandTarget[] targets);
	}

	internal sealed class Command : ICommand
	{
		public Command(string name, string group)
		{
			Name = name;
			Group = group;
			Text = name;
			ImageIndex = -1;
			Visible = true;
		}

		public string Name { get; private set; }
		public string Group { get; private set; }
		public string Category { get; set; }
		public string Text { get; set; }
		public string ToolTip { get; set; }
		public int ImageIndex { get; set; }
		public CommandBehaviour Behaviour { get; set; }
		public bool Enabled { get; set; }
		public bool Visible { get; set; }
		public bool Checked { get; set; }
		/// <summary>False while the command is only named by a bar and no one has added it.</summary>
		public bool Defined { get; set; }
	}

	/// <summary>
	/// Keeps the handlers registered by name and group and runs them for the commands that reach
	/// this target.
	/// </summary>
	public class CommandTargetHelper : ICommandTarget
	{
		private readonly Dictionary<(string Group, string Name), CommandHandler[]> handlers = new Dictionary<(string Group, string Name), CommandHandler[]>();

		public virtual string ShortcutContext
		{
			get { return string.Empty; }
		}

		public virtual void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
		{
			handlers[(commandGroup, commandName)] = new[] { invoke, update };
		}

		/// <summary>The name and group of each command handled here.</summary>
		internal IEnumerable<(string Group, string Name)> Handled
		{
			get { return handlers.Keys; }
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			CommandHandler[] pair;
			if (!handlers.TryGetValue((command.Group, command.Name), out pair) || pair[0] == null)
				return CommandStatus.Unsupported;
			CommandStatus status = CommandStatus.Handled;
			pair[0](command, ref status, instance);
			return CommandStatus.Handled;
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			CommandHandler[] pair;
			if (!handlers.TryGetValue((command.Group, command.Name), out pair))
				return CommandStatus.Unsupported;
			// A registered command is enabled unless its update handler says otherwise; a command
			// registered without an invoke handler (a submenu) is shown but does nothing.
			command.Enabled = command.Visible = true;
			CommandStatus status = CommandStatus.Handled;
			if (pair[1] != null)
				pair[1](command, ref status, instance);
			return CommandStatus.Handled;
		}
	}

	/// <summary>
	/// The command registry. A command is routed to the active document or tool window first, then
	/// to the module that owns its group, then to every other module and the shell's own target.
	/// </summary>
	internal sealed class CommandService : ICommandService, Integration.Interfaces.ICommandsIntegration
	{
		private readonly Dictionary<(string Group, string Name), Command> commands = new Dictionary<(string Group, string Name), Command>();
		private readonly Dictionary<string, Guid> groups = new Dictionary<string, Guid>();
		private readonly Func<IEnumerable<ICommandTarget>> targets;
		private readonly Func<Guid, ICommandTarget> groupOwner;

		public CommandService(Func<IEnumerable<ICommandTarget>> targets, Func<Guid, ICommandTarget> groupOwner)
		{
			this.targets = targets;
			this.groupOwner = groupOwner;
		}

		public void RegisterCommandGroup(string group, Guid targetId)
		{
			groups[group] = targetId;
		}

		public ICommand AddCommand(string name, string group, string category, string text, string toolTip, int imageIndex, CommandBehaviour behaviour = CommandBehaviour.None)
		{
			Command command = GetOrAdd(name, group);
			command.Category = category;
			command.Text = text ?? name;
			command.ToolTip = toolTip;
			command.ImageIndex = imageIndex;
			command.Behaviour = behaviour;
			command.Defined = true;
			return command;
		}

		internal Command GetOrAdd(string name, string group)
		{
			Command command;
			if (!commands.TryGetValue((group, name), out command))
				commands.Add((group, name), command = new Command(name, group));
			return command;
		}

		public ICommand FindCommand(string group, string name)
		{
			Command command;
			return commands.TryGetValue((group, name), out command) && command.Defined ? command : null;
		}

		private IEnumerable<ICommandTarget> Route(ICommand command)
		{
			Guid owner;
			ICommandTarget first = groups.TryGetValue(command.Group ?? string.Empty, out owner) ? groupOwner(owner) : null;
			return (first == null ? targets() : targets().Where(t => t != first).Prepend(first));
		}

		/// <summary>The status of the first of the targets that handles the command (neither Unsupported nor ShowPassive); Unsupported when none does.</summary>
		private static CommandStatus FirstHandled(IEnumerable<ICommandTarget> targets, Func<ICommandTarget, CommandStatus> call)
		{
			foreach (ICommandTarget target in targets)
			{
				CommandStatus status = call(target);
				if (status != CommandStatus.Unsupported && status != CommandStatus.ShowPassive)
					return status;
			}
			return CommandStatus.Unsupported;
		}

		public CommandStatus InvokeCommand(ICommand command, object instance)
		{
			if (command == null)
				throw new ArgumentNullException("command");
			return FirstHandled(Route(command), t => t.InvokeCommand(command, instance));
		}

		public CommandStatus InvokeCommand(ICommand command, object instance, ICommandTarget[] targets)
		{
			return FirstHandled(targets, t => t.InvokeCommand(command, instance));
		}

		public CommandStatus UpdateCommand(ICommand command, object instance, ICommandTarget[] targets)
		{
			return FirstHandled(targets, t => t.UpdateCommand(command, instance));
		}

		public CommandStatus InvokeCommand(string name, string group, object instance)
		{
			return InvokeCommand(GetOrAdd(name, group), instance);
		}

		public CommandStatus UpdateCommand(ICommand command, object instance)
		{
			CommandStatus status = FirstHandled(Route(command), t => t.UpdateCommand(command, instance));
			// No target knows the command: it is shown but can't be run.
			if (status == CommandStatus.Unsupported)
				command.Enabled = false;
			return status;
		}
	}
}
