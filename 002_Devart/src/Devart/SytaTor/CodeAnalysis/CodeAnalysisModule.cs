using System;
using System.Linq;

using Devart.Shell;
using Devart.Shell.Utils;
using Devart.Shell.Controls;
using GeneralOptionPages;
using HelpKeywords;

namespace Devart.SytaTor.CodeAnalysis
{
    /// <summary>
    /// Represents a class module for shell integration.
    /// </summary>
    /// <seealso cref="Devart.Shell.IModule"/>
    public abstract class CodeAnalysisModule : IModule, IOptionProvider, ICommandTarget
    {
        /// <summary>
        /// Provider Guid used to find this module's service container on first use.
        /// </summary>
        private Guid provider;
        private IIocContainer container;
        private CommandTargetHelper commandTargetHelper = new CommandTargetHelper();

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeAnalysisModule"/> class.
        /// </summary>
        /// <param name="providerId">The provider id.</param>
        public CodeAnalysisModule(Guid providerId)
        {
            provider = providerId;
        }

        /// <summary>
        /// Gets a service container.
        /// </summary>
        /// <value>
        /// The service container.
        /// </value>
        protected IIocContainer Container
        {
            // The container is fetched once and then cached; its first use needs ServiceManager to
            // know the provider.
            get
            {
                if (container == null)
                  container = ServiceManager.GetContainer(provider);

                return container;
            }
        }

        /// <summary>
        /// Attach a module to the shell and try to set its dependences.
        /// </summary>
        public void Attach()
        {
            // Help keywords are set up first; rule keywords are then collected from the container.
            HelpKeywordInitializer.InitializeHelpKeywords();
            HelpKeywordInitializer.CollectRuleKeywords(Container);
        } 

        /// <summary>
        /// Creates the tool window control.
        /// </summary>
        /// <param name="windowId">The window ID.</param>
        /// <returns>
        /// The tool window control.
        /// </returns>
        public IToolWindowControl CreateToolWindowControl(Guid windowId)
        {
            // This module provides no tool windows, so any call throws.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Detach a module from the shell and try to set its dependences.
        /// </summary>
        public void Detach()
        { }

        /// <summary>
        /// Gets a service.
        /// </summary>
        /// <param name="serviceId">The service id.</param>
        /// <returns>
        /// the service object
        /// </returns>
        public object GetService(Guid serviceId)
        {
            // Only ICodeAnalysisService is provided, and each request returns a new instance. Any
            // other id yields null.
            if (serviceId == (typeof(ICodeAnalysisService).GUID))
            {
                return new CodeAnalysisService(Container);
            }

            return null;
        }

        /// <summary>
        /// Setup a toolbars, menus and commands.
        /// </summary>
        public void SetupUI()
        {
            var service = ServiceManager.Commands;
            var bars = ServiceManager.CommandBars;

            // The group must be registered before AnalyzeCode is added to it and before bars refer
            // to it.
            service.RegisterCommandGroup("CodeAnalysis", GetType().GUID);
            // CheckStatus asks the update handler for the command's state. The numeric argument is
            // passed to the shell as given.
            service.AddCommand("AnalyzeCode", "CodeAnalysis", "Edit",
                CodeAnalysisSR.AnalyzeCmdText, CodeAnalysisSR.AnalyzeCmdToolTip, 0x040A, CommandBehaviour.CheckStatus | CommandBehaviour.DrawButtonWithText);

            // The same command is placed on three bars; each numeric argument is passed to the
            // shell as given.
            bars.AddBarControl(CommandBarControlType.Command, "AnalyzeCode", "CodeAnalysis", "Text", 0x0850, null);
            bars.AddBarControl(CommandBarControlType.Command, "AnalyzeCode", "CodeAnalysis", "PopupCodeEditor", 0x2C6, null);
            bars.AddBarControl(CommandBarControlType.Command, "AnalyzeCode", "CodeAnalysis", "CRSqlMenu", 0x07DA, null);
        }

        /// <summary>
        /// Creates the option group.
        /// </summary>
        /// <param name="id">Option group id.</param>
        /// <returns>
        /// The option group.
        /// </returns>
        public IOptionGroup CreateOptionGroup(string id)
        {
            // The id match ignores case; any id other than CodeAnalysisProfiles yields null so
            // that other providers can answer.
            if (id.Equals("CodeAnalysisProfiles", StringComparison.InvariantCultureIgnoreCase))
                return new CodeAnalysisProfileOptionGroup(Container);

            return null;
        }

        /// <summary>
        /// Creates the option page.
        /// </summary>
        /// <param name="id">Option page id.</param>
        /// <returns>
        /// The option page.
        /// </returns>
        public IOptionPage CreateOptionPage(string id)
        {
            // Unlike CreateOptionGroup, an unknown page id throws instead of returning null.
            if (id.Equals("CodeAnalysisGeneralPage", StringComparison.InvariantCultureIgnoreCase))
                return new GeneralOptionPage(Container);

            throw new NotImplementedException(string.Format("Page '{0}' could not be created", id));
        }

        /// <summary>
        /// Invokes the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public CommandStatus InvokeCommand(ICommand command, object instance)
        {
            // Invoke and update are handled by commandTargetHelper using the handlers registered
            // through RegisterCommandHandlers.
            return commandTargetHelper.InvokeCommand(command, instance);
        }

        /// <summary>
        /// Registers the command handlers.
        /// </summary>
        /// <param name="commandName">Name of the command.</param>
        /// <param name="commandGroup">The command group.</param>
        /// <param name="invoke">The invoke handler.</param>
        /// <param name="update">The update handler.</param>
        public void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
        {
            commandTargetHelper.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
        }

        /// <summary>
        /// Gets the shortcut context.
        /// </summary>
        /// <value>
        /// The shortcut context.
        /// </value>
        public string ShortcutContext
        {
            get
            {
                // An empty context means no shortcut context of its own.
                return string.Empty;
            }
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="instance">The instance.</param>
        /// <returns></returns>
        public CommandStatus UpdateCommand(ICommand command, object instance)
        {
            return commandTargetHelper.UpdateCommand(command, instance);
        }
    }
}
