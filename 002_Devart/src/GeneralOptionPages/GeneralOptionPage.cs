/*
 * Builds the page's controls in code. The list is filled once from the group's profiles, so
 * profiles added later show only on a new page, and each selection change writes straight to
 * ActiveProfile. Edit's dialog is modal and is disposed as soon as it closes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.CodeAnalysis;

namespace GeneralOptionPages
{
  /// <summary>
  /// The Code Analysis page of the options: the profiles of the option group
  /// "CodeAnalysisProfiles". The selected profile is the active one; Edit opens it in the profile
  /// edit dialog.
  /// </summary>
  internal class GeneralOptionPage : UserControl, IOptionPage
  {
    private readonly ProfileOptionGroup group;
    private readonly ListBox lbProfiles;
    private readonly Button btEdit;

    public GeneralOptionPage(IIocContainer container)
    {
      // A null group makes the constructor fail at Profiles below, and a group of another type
      // fails this cast.
      group = (ProfileOptionGroup)ServiceManager.Options.GetOptionGroup("CodeAnalysisProfiles");

      var lbHeader = new Label { Name = "lbHeader", Dock = DockStyle.Top, AutoSize = true, Text = CodeAnalysisSR.CodeAnalysisProfileOptionsPage_HeaderText };
      lbProfiles = new ListBox { Name = "lbProfiles", Dock = DockStyle.Fill };
      btEdit = new Button { Name = "btEdit", Dock = DockStyle.Bottom, Text = "&Edit..." };
      lbProfiles.Items.AddRange(group.Profiles.ToArray());
      // Set before the handler is attached, so this preselection does not write back to the group.
      lbProfiles.SelectedItem = group.ActiveProfile;
      lbProfiles.SelectedIndexChanged += (s, e) => group.ActiveProfile = lbProfiles.SelectedItem;
      btEdit.Click += btEdit_Click;
      // The Fill list is added first, so the top and bottom docked controls added after it take
      // their edges before it fills the rest.
      Controls.Add(lbProfiles);
      Controls.Add(lbHeader);
      Controls.Add(btEdit);
      Text = CodeAnalysisSR.CodeAnalysisCommonOptionPage;
    }

    private void btEdit_Click(object sender, EventArgs e)
    {
      var profile = lbProfiles.SelectedItem as CodeAnalysisProfile;
      if (profile == null)
        return;
      using (var dialog = new CodeAnalysisProfileEditDialog())
      {
        dialog.Profile = profile;
        dialog.ShowDialog(this);
      }
    }
  }
}
