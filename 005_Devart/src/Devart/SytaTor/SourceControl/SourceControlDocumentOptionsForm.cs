using System;
using System.Runtime.CompilerServices;
using Devart.Shell;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.SytaTor.UI;
using System.Drawing;

namespace Devart.SytaTor.SourceControl
{
	public partial class SourceControlDocumentOptionsForm : SizeableDialog
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SourceControlDocumentOptionsForm()
        {
            InitializeComponent();
            LoadResules();

            // Cell editors open on the first mouse press instead of needing a separate click.
            this.optionsEditControl.GridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
            this.optionsEditControl.HideSingleCategory = true;
            this.LayoutInfo = LayoutInfo.AsGrid;
            // The size at construction becomes the smallest size the dialog can be resized to.
            this.MinimumSize = Size;
            // The window icon is made from the bitmap that the shell image service returns for
            // index 20.
            this.Icon = Icon.FromHandle(((Bitmap)ServiceManager.Images.GetImage(20)).GetHicon());
            this.ShowIcon = true;
        }

        public Devart.Shell.IOptionGroup Options
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                optionsEditControl.LoadOptionsGroup(value, null);
            }
        }

        protected override String HelpKeyword
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HelpTopics.SourceControlOptions; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadResules()
        {
            this.Text = SourceControlRes.SourceControlDocumentOptionsForm_this_Text;
            this.lbCaption.Text = SourceControlRes.SourceControlDocumentOptionsForm_lbCaption_Text;
        }
    }
}
