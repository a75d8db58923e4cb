/*
 * Options page that shows the "SourceControl" option group in an editable grid with descriptions.
 * LoadToControls opens that group for editing and hands it to the grid. ApplyChanges later closes
 * the same edit and commits it by passing true; DiscardChanges closes it and drops it by passing
 * false. The grid shows no buttons and hides the category header when there is only one.
 */
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using Devart.SytaTor.SourceControl;

namespace Devart.SytaTor.SourceControl
{
  public class SourceControlOptionsPage : BaseOptionsControl
  {
    private OptionsEditControl optionsPage;
    private LabelControl lbCaption;

    public SourceControlOptionsPage()
    {
      InitializeComponent();
      // Runs after InitializeComponent so the localized caption replaces the designer's default
      // text.
      InitializeLocalization();
    }

    public override string HelpKeyword
    {
      get { return HelpTopics.AddOptinsSourceContrl; }
    }

    public override void LoadToControls()
    {
      base.LoadToControls();

      IOptionGroup group = ServiceManager.Options.StartEditGroup("SourceControl");
      optionsPage.LoadOptionsGroup(group, null);
    }

    public override void ApplyChanges()
    {
      base.ApplyChanges();
      ServiceManager.Options.FinishEditGroup("SourceControl", true);
    }

    public override void DiscardChanges()
    {
      base.DiscardChanges();
      ServiceManager.Options.FinishEditGroup("SourceControl", false);
    }

    private void InitializeComponent()
    {
      this.optionsPage = new OptionsEditControl();
      this.lbCaption = new LabelControl();
      this.SuspendLayout();
      this.optionsPage.Margin = new Padding(8);
      this.optionsPage.Dock = DockStyle.Fill;
      this.optionsPage.GridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
      this.optionsPage.VisibleButtons = OptionsEditControl.DefaultButtons.None;
      this.optionsPage.ShowDescription = true;
      this.optionsPage.HideSingleCategory = true;
      this.lbCaption.Name = "lbCaption";
      this.lbCaption.Location = new Point(8, 13);
      this.lbCaption.Text = "Default Source Control options:";
      this.Controls.Add(this.lbCaption);
      this.Controls.Add(this.optionsPage);
      this.Name = "SourceControlOptionsPage";
      this.ResumeLayout(false);
    }

    private void InitializeLocalization()
    {
      this.lbCaption.Text = SourceControlRes.SourceControlOptionsPage_lbCaption_Text;
    }
  }
}
