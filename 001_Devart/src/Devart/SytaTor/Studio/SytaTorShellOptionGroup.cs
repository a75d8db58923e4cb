/*
 * Adds start-up, database selector and, when the product tour feature is available, tour options
 * to the inherited shell options, and sets two inherited defaults to true.
 */
using Devart.Shell;
using Devart.Shell.Studio;

namespace Devart.SytaTor.Studio
{
    internal class SytaTorShellOptionGroup : StudioShellOptionGroup
    {
        public SytaTorShellOptionGroup()
        {
            AddOption("StartupAction", StartupAction.ShowStartPage);
            AddOption("DbSelectorEnabled", true);
            if (ServiceManager.Features.IsAvailable("ProductTour"))
                AddOption("ShowProductTourOnStart", true);
            ChangeDefaultValue("CheckUpdatesOnStartup", true);
            ChangeDefaultValue("EnableFormSkins", true);
        }

        public override void SetDefaults()
        {
            base.SetDefaults();
            // Applied after the base defaults, so they cannot overwrite this value.
            SetValue("UseEncodingFileDialog", true);
        }
    }
}
