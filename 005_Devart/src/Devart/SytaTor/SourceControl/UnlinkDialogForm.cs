/*
 * Confirmation dialog shown before a database is unlinked from source control. The constructor
 * fills the source side with the link's connection name and database and the target side with the
 * version control type's display name and repository name, with an unlink arrow between them. The
 * Yes and No buttons close the dialog with DialogResult.Yes or DialogResult.No. OnShown fits the
 * window to its content.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using Devart.SytaTor.UI;
using Devart.SytaTor.VersionControl;

namespace Devart.SytaTor.SourceControl
{
	public partial class UnlinkDialogForm : SizeableDialog
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public UnlinkDialogForm(IDatabaseToVersionControlLink link)
		{
			{
				InitializeComponent();
				// Localized strings replace the designer texts before the panel is filled.
				LoadResules();
			}
			pnSourceTarget.ArrowImage = global::Devart.SytaTor.SourceControl.Properties.Resources.UnLink;
			pnSourceTarget.SourceImage = global::Devart.SytaTor.SourceControl.Properties.Resources.Database;
			pnSourceTarget.SourceServer = link.ConnectionName;
			pnSourceTarget.SourceDatabase = link.Database;
			pnSourceTarget.TargetImage = global::Devart.SytaTor.SourceControl.Properties.Resources.VersionControl;
			// The target server slot shows the version control type's display name rather than a
			// server.
			pnSourceTarget.TargetServer = VersionControlUtils.GetVersionControlTypeDisplayName(link.RepositoryInfo.VersionControl);
			pnSourceTarget.TargetDatabase = link.RepositoryInfo.Name;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// The client area is sized to the layout's preferred size once shown, so the current
			// label and button texts are taken into account.
			ClientSize = tlpMain.PreferredSize;
			// Height is fixed at the fitted value, and width may grow up to 1500 pixels but never
			// shrink below the fitted size.
			MinimumSize = Size;
			MaximumSize = new Size(1500, Height);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadResules()
		{
			lbQuestion.Text = SourceControlRes.UnlinkDialogForm_lbQuestion_Text;
			btYes.Text = SourceControlRes.UnlinkDialogForm_btYes_Text;
			btNo.Text = SourceControlRes.UnlinkDialogForm_btNo_Text;
			Text = SourceControlRes.UnlinkDialogForm_this_Text;
		}
	}
}
