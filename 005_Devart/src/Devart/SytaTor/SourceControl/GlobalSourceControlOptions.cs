/*
 * Holds the persisted, user-editable source control settings: two root folder paths and a flag for
 * including dependencies. The class attribute hands display and editing to
 * GlobalSourceControlOptionsController, and SetDefaults fills both folder paths below the shell's
 * configuration folder.
 */
using System.IO;

namespace Devart.SytaTor.SourceControl
{
    using Devart.Shell;
    using Devart.Shell.Controls;
    using System.ComponentModel;
    using Devart.Shell.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;

    [OptionGroupController(typeof(GlobalSourceControlOptionsController))]
    [CategoryInfo("General", typeof(SourceControlSR), "Option_CategoryGeneral", 20)]
    public class GlobalSourceControlOptions : OptionGroup
    {
        /// <summary>
        /// The backing field starts as true, matching the DefaultValue attribute on
        /// IncludeDependencies, so a new group includes dependencies before any saved value is
        /// loaded.
        /// </summary>
        private bool includeDependencies = true;

        #region Properties

        [StringResource(typeof(SourceControlSR), "Option_SourceFolderRootCaption")]
        [Persistent]
        [FullDescription(typeof(SourceControlSR), "Option_SourceFolderRootDescription")]
        [Category("General")]
        public string SourceFolderRoot
        {
            get;
           
            set;
        }

        [Category("General")]
        [Persistent]
        [StringResource(typeof(SourceControlSR), "Option_LinkFolderRootCaption")]
        [FullDescription(typeof(SourceControlSR), "Option_LinkFolderRootDescription")]
        public string LinkFolderRoot
        {
            get;
           
            set;
        }

        [Category("General")]
        [Persistent]
        [DefaultValue(true)]
        [FullDescription(typeof(SourceControlSR), "Option_IncludeDependenciesDescription")]
        [StringResource(typeof(SourceControlSR), "Option_IncludeDependencies")]
        public bool IncludeDependencies
        {
            get { return includeDependencies; }
            set { includeDependencies = value; }
        }
        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetDefaults()
        {
            base.SetDefaults();
            // Each root gets its own subfolder of the configuration folder: for example, a
            // configuration folder C:\Cfg gives C:\Cfg\Repositories and C:\Cfg\SourceControl.
            SourceFolderRoot = Path.Combine(ServiceManager.Shell.ConfigFolder, @"Repositories");
            LinkFolderRoot = Path.Combine(ServiceManager.Shell.ConfigFolder, "SourceControl");
        }
    }
}
