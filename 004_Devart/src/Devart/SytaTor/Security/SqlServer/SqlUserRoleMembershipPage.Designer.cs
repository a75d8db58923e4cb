using Devart.Shell.Controls;

namespace Devart.SytaTor.Security.SqlServer
{
  partial class SqlUserRoleMembershipPage
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.gridControl = new Devart.Shell.Controls.CustomGridControl();
      this.gridView = new Devart.Shell.Controls.CheckColumnGridView();
      this.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
      this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridControl.MainView = this.gridView;
      this.gridControl.Name = "gridControl";
      this.gridControl.TabIndex = 0;
      this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView});
      this.gridControl.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
      // 
      // gridView
      // 
      this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.gridView.GridControl = this.gridControl;
      this.gridView.Name = "gridView";
      this.gridView.OptionsBehavior.Editable = true;
      this.gridView.OptionsCustomization.AllowFilter = false;
      this.gridView.OptionsCustomization.AllowGroup = false;
      this.gridView.OptionsCustomization.AllowSort = false;
      this.gridView.OptionsMenu.EnableColumnMenu = false;
      this.gridView.OptionsMenu.EnableFooterMenu = false;
      this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridView.OptionsNavigation.AutoFocusNewRow = true;
      this.gridView.OptionsNavigation.UseTabKey = false;
      this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.gridView.OptionsView.ColumnAutoWidth = true;
      this.gridView.OptionsView.ShowGroupPanel = false;
      this.gridView.OptionsView.RowAutoHeight = true;
      this.gridView.OptionsView.ShowIndicator = false;
      this.gridView.HorzScrollVisibility = DevExpress.XtraGrid.Views.Base.ScrollVisibility.Never;
      this.gridView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      // 
      // SqlUserRoleMembershipPage
      // 
      this.Controls.Add(this.gridControl);
      this.Dock = System.Windows.Forms.DockStyle.Fill;
      this.Name = "SqlUserRoleMembershipPage";
      ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
      this.ResumeLayout(false);
    }
    private CustomGridControl gridControl;
    private CheckColumnGridView gridView;
    #endregion
  }
}
