using System;
using Devart.Shell;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The module of a Security Manager: it adds the Database menu's Security Manager command, which shows the
  /// manager's tool window (created by the subclass for its window id).
  /// </summary>
  public abstract class SecurityManagerModule : IModule, ICommandTarget
  {
    internal const string CommandName = "SecurityManager";
    internal const string CommandGroup = "Database";
    private readonly CommandTargetHelper commands = new CommandTargetHelper();

    protected abstract Guid ModuleId { get; }
    protected abstract Guid ToolWindowId { get; }

    /// <summary>What the names of the manager's shortcut contexts begin with.</summary>
    protected virtual string ContextPrefix => string.Empty;

    public string ShortcutContext => ContextPrefix + ShortcutContexts.SecurityManager;

    public virtual void Attach()
    {
      int image = ServiceManager.Images == null ? -1 : ServiceManager.Images.GetImageIndex(1600);
      ServiceManager.Commands.AddCommand(CommandName, CommandGroup, CommandGroup, DbStringsRes.SecurityManager, DbStringsRes.SecurityManager, image);
      commands.RegisterCommandHandlers(CommandName, CommandGroup, (ICommand c, ref CommandStatus s, object i) => ShowToolWindow(), null);
    }

    public virtual void Detach()
    {
    }

    public virtual IToolWindowControl CreateToolWindowControl(Guid windowId)
    {
      return null;
    }

    public object GetService(Guid serviceId)
    {
      return null;
    }

    /// <summary>Places the command in the Database menu, for the editions that have the Security Manager.</summary>
    public virtual void SetupUI()
    {
      if (ServiceManager.Features.IsAvailable("SecurityManager"))
        ServiceManager.CommandBars.AddBarControl(CommandBarControlType.Menu, CommandName, CommandGroup, "CRDatabaseMenu", 300);
    }

    /// <summary>Shows (and activates) the manager's window.</summary>
    protected void ShowToolWindow()
    {
      IToolWindow window = ServiceManager.Windows.FindToolWindow(ToolWindowId);
      if (window != null)
        window.Activate();
    }

    public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
    {
      commands.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
    }

    public CommandStatus InvokeCommand(ICommand command, object instance)
    {
      return commands.InvokeCommand(command, instance);
    }

    public CommandStatus UpdateCommand(ICommand command, object instance)
    {
      return commands.UpdateCommand(command, instance);
    }
  }
}
