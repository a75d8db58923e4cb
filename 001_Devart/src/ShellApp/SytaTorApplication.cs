/*
 * Customizes the shell for this product. The constructor ties the SQL Server WCF service's
 * lifetime to IDE start and close. InitializeFeatures adds the edition's features from
 * FeatureSetup after the base set, and RegisterCommands and RegisterCommandHandlers extend the
 * base registrations with notification, menu and toolbar setup. Each override calls its base
 * first, and activation commands come from the trial activation type.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.Core.Trial;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.Wcf.SqlServer;
using Devart.SytaTor.Shell;
using Devart.Shell;
using Devart.Shell.Integration.Interfaces;
using Devart.Shell.Studio;

namespace ShellApp
{
    /// <summary>
    /// Guid and Module carry the same identifier.
    /// </summary>
    [Guid("011FC400-086D-48E2-A9C1-C015EA7FD660")]
    [Module("011FC400-086D-48E2-A9C1-C015EA7FD660", true)]
    internal sealed class SytaTorApplication : SytaTorShell
    {
        public SytaTorApplication(StudioInitParameters initParameters)
            : base(initParameters)
        {
            IdeStarted += (s, e) => SqlServerWcfService.Instance.Open(SqlServerSytaTorService.Url);
            // The cancel flag is never set, so this handler only closes the service and never
            // vetoes closing.
            IdeClosing += (ref bool cancel) => SqlServerWcfService.Instance.Close();
        }

        public override void RegisterCommands(ICommandsIntegration commandsIntegration)
        {
            base.RegisterCommands(commandsIntegration);
            Notifications.RegisterCommands(commandsIntegration);

            ICommandBarService commandBars = ServiceManager.CommandBars;
            // Every edition list in FeatureSetup adds ExecuteScript, and the button is added only
            // when the feature service reports it available.
            if (ServiceManager.Features.IsAvailable("ExecuteScript"))
            {
                commandBars.AddBarControl(CommandBarControlType.Button, "ExecuteScript", "ScriptExecution", "CRDatabaseMenu", 3020, null, CommandBarItemFlags.None);
            }

            // These calls run in the listed order, not the numeric order of their names.
            Notifications.AddMenuItems21();
            Notifications.AddMenuItems1();
            Notifications.AddMenuItems2();
            Notifications.AddMenuItems3();
            Notifications.AddMenuItems6();
            Notifications.AddMenuItems7();
            Notifications.AddMenuItems8();
            Notifications.AddMenuItems9();
            Notifications.AddMenuItems10();
            Notifications.AddMenuItems19();
            Notifications.AddMenuItems18();
            Notifications.AddMenuItems13();
            Notifications.AddMenuItems14();
            Notifications.AddMenuItems15();
            Notifications.AddMenuItems16();
            Notifications.AddMenuItems4();
            Notifications.AddMenuItems17();
            Notifications.AddMenuItems20();
            Notifications.AddMenuItems11();
            Notifications.AddMenuItems12();
            Notifications.AddMenuItems5();

            // These menus are added for every edition with no feature check here, including the
            // unit tests and index manager menus that only some edition lists name.
            Menus.MenuSetup.AddCodeAnalysisMenu();
            Menus.MenuSetup.AddDatabaseObjectMenus();
            Menus.MenuSetup.AddDbDiagramToolbar();
            Menus.MenuSetup.AddMonitorMenu();
            Menus.MenuSetup.AddUnitTestsMenu();
            Menus.MenuSetup.AddProfilerToolbar();
            Menus.MenuSetup.AddIndexManagerMenu();
        }

        protected override void InitializeFeatures(IFeaturesContainer featuresContainer)
        {
            base.InitializeFeatures(featuresContainer);
            // Edition features are added after the base set, and an unsupported edition string
            // throws InvalidOperationException from here.
            ProductFeatures.FeatureSetup.SetupFeatures(ProductInfo, featuresContainer);
        }

        protected override void RegisterCommandHandlers()
        {
            base.RegisterCommandHandlers();
            Notifications.RegisterCommandHandlers(CommandTarget);
            Menus.MenuSetup.RegisterFindInvalidObjectsHandler(CommandTarget);
        }

        protected override IActivationCommands CreateActivationCommands()
        {
            return new Trial.TrialActivation();
        }
    }
}
