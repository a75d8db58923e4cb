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
    [Guid("011FC400-086D-48E2-A9C1-C015EA7FD660")]
    [Module("011FC400-086D-48E2-A9C1-C015EA7FD660", true)]
    internal sealed class SytaTorApplication : SytaTorShell
    {
        public SytaTorApplication(StudioInitParameters initParameters)
            : base(initParameters)
        {
            IdeStarted += (s, e) => SqlServerWcfService.Instance.Open(SqlServerSytaTorService.Url);
            IdeClosing += (ref bool cancel) => SqlServerWcfService.Instance.Close();
        }

        public override void RegisterCommands(ICommandsIntegration commandsIntegration)
        {
            base.RegisterCommands(commandsIntegration);
            ci.Notifications.RegisterCommands(commandsIntegration);

            ICommandBarService commandBars = ServiceManager.CommandBars;
            if (ServiceManager.Features.IsAvailable("ExecuteScript"))
            {
                commandBars.AddBarControl(CommandBarControlType.Button, "ExecuteScript", "ScriptExecution", "CRDatabaseMenu", 3020, null, CommandBarItemFlags.None);
            }

            ci.Notifications.AddMenuItems21();
            ci.Notifications.AddMenuItems1();
            ci.Notifications.AddMenuItems2();
            ci.Notifications.AddMenuItems3();
            ci.Notifications.AddMenuItems6();
            ci.Notifications.AddMenuItems7();
            ci.Notifications.AddMenuItems8();
            ci.Notifications.AddMenuItems9();
            ci.Notifications.AddMenuItems10();
            ci.Notifications.AddMenuItems19();
            ci.Notifications.AddMenuItems18();
            ci.Notifications.AddMenuItems13();
            ci.Notifications.AddMenuItems14();
            ci.Notifications.AddMenuItems15();
            ci.Notifications.AddMenuItems16();
            ci.Notifications.AddMenuItems4();
            ci.Notifications.AddMenuItems17();
            ci.Notifications.AddMenuItems20();
            ci.Notifications.AddMenuItems11();
            ci.Notifications.AddMenuItems12();
            ci.Notifications.AddMenuItems5();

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
            ProductFeatures.FeatureSetup.SetupFeatures(ProductInfo, featuresContainer);
        }

        protected override void RegisterCommandHandlers()
        {
            base.RegisterCommandHandlers();
            ci.Notifications.RegisterCommandHandlers(CommandTarget);
            Menus.MenuSetup.RegisterFindInvalidObjectsHandler(CommandTarget);
        }

        protected override IActivationCommands CreateActivationCommands()
        {
            return new Trial.TrialActivation();
        }
    }
}
