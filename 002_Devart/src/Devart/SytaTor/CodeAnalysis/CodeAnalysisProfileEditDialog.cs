/*
 * Edits a code analysis profile in a two-level tree: group nodes on top and rule nodes beneath,
 * each with a check box for enabled and a combo cell for status. On each profile change the tree
 * is rebuilt from the profile's browsable rules, group statuses are derived from their children,
 * and Select All is synced. Edits stay in the tree cells until OK, which copies each rule node's
 * check state and status text back to its rule. A group whose children disagree holds a null
 * status, shown as "<Mixed>".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;
using HelpKeywords;

namespace Devart.SytaTor.CodeAnalysis
{
	public class CodeAnalysisProfileEditDialog : OptionsProfileEditDialog<CodeAnalysisProfile>
	{
		/// <summary>
		/// Rule of the focused node, or null when a group is focused; the documentation hyperlink
		/// shows help for it.
		/// </summary>
		private CodeAnalysisRule codeAnalysisRule;
		private CheckEdit chbSelectAll;
		private LabelControl lbDocumentation;
		private RepositoryItemComboBox repositoryRuleStatus;

		#region Designer generated code

		private IContainer components;
		private TableLayoutPanel generalLayoutPanel;
		private TableLayoutPanel footerLayoutPanel;
		private TableLayoutPanel headerLayoutPanel;
		private XtraTabControl tabControl;
		private XtraTabPage tabDescriptioPage;
		private XtraTabPage tabParametersPage;
		private SimpleButton btCancel;
		private SimpleButton btOk;
		private SimpleButton btHelp;
		CustomTreeList tlRules;
		private Devart.Shell.Controls.FilterControl filterableControl;

		#endregion

		public CodeAnalysisProfileEditDialog()
		{
			InitializeComponent();
			InitializeControls();
			InitializeTreeList();
			tlRules.OptionsFind.FindFilterColumns = "Name";
			HelpKeyword = HelpKeywordInitializer.EditProfileHelpKeyword;
		}

		protected override string RegistryBranch => "CodeAnalysisEditProfileDialog";

		protected override string Feature => CodeAnalysisSR.EditRuleProfileDialog_CaptionFeatureName;

		/// <summary>
		/// The tree is rebuilt first so that IsAllChecked reads the new nodes; Select All is set
		/// inside a BeginInit/EndInit bracket, as in tlRules_AfterCheckNode.
		/// </summary>
		protected override void OnProfileChanged()
		{
			base.OnProfileChanged();
			FillTreeList();
			chbSelectAll.BeginInit();
			chbSelectAll.Checked = IsAllChecked;
			chbSelectAll.EndInit();
			tlRules.ExpandAll();
			tlRules.BestFitColumns(true);
		}

		private void InitializeTreeList()
		{
			tlRules.BeginUpdate();

			tlRules.Columns.Add();
			tlRules.Columns[0].Caption = "Name";
			tlRules.Columns[0].VisibleIndex = 0;
			tlRules.Columns[0].OptionsColumn.AllowEdit = false;
			tlRules.Columns[0].OptionsColumn.AllowFocus = false;

			// The status column edits through the shared combo, whose items are the category
			// display texts.
			tlRules.Columns.Add();
			tlRules.Columns[1].Caption = "Status";
			tlRules.Columns[1].VisibleIndex = 1;
			FillComboBox();
			tlRules.Columns[1].ColumnEdit = repositoryRuleStatus;
			tlRules.Columns[1].OptionsColumn.FixedWidth = true;
			tlRules.EndUpdate();
		}

		private void FillComboBox()
		{
			repositoryRuleStatus.Items.AddRange(GetErrorCategoryDescriptions());
		}

		/// <summary>
		/// Walks the enum in value order and skips categories without display text, so the combo
		/// offers only named categories.
		/// </summary>
		private List<string> GetErrorCategoryDescriptions()
		{
			var descriptions = new List<string>();
			foreach (ErrorCategory errorCategory in Enum.GetValues(typeof(ErrorCategory)))
			{
				var description = errorCategory.GetDisplayText();
				if (description != null)
					descriptions.Add(description);
			}
			return descriptions;
		}

		/// <summary>
		/// Reverse of GetErrorCategoryDescriptions, matched case-insensitively; a null or unmatched
		/// name reaches the throw.
		/// </summary>
		private ErrorCategory GetErrorCategoryByName(string name)
		{
			foreach (ErrorCategory errorCategory in Enum.GetValues(typeof(ErrorCategory)))
			{
				var description = errorCategory.GetDisplayText();
				if (description != null && string.Equals(name, description, StringComparison.InvariantCultureIgnoreCase))
					return errorCategory;
			}
			throw new ArgumentException("Unknow status name");
		}
		/// <summary>
		/// The nodes list holds only group nodes, so each rule is placed under the first group node
		/// whose Tag equals its group, creating it on first sight. Group statuses are computed
		/// after the load ends, once all children exist.
		/// </summary>
		private void FillTreeList()
		{
			var nodes = new List<TreeListNode>();
			tlRules.BeginUnboundLoad();
			foreach (var rule in profile.GetRules(delegate (CodeAnalysisRule _rule, OptionInfo _optionInfo)
			  {
				  return _optionInfo.Browsable;
			  }))
			{
				var ruleNode = nodes.Find(n => (CodeAnalysisRuleGroup)n.Tag == rule.Group);
				if (ruleNode == null)
				{
					ruleNode = AddRuleGroupNode(null, rule);
					nodes.Add(ruleNode);
				}
				AddRuleNode(ruleNode, rule);
			}
			tlRules.EndUnboundLoad();
			nodes.ForEach(delegate (TreeListNode node)
			{
				RefreshStatus(node);
			});
		}

		private TreeListNode AddRuleNode(TreeListNode parent, CodeAnalysisRule rule)
		{
			var newNode = tlRules.AppendNode(new object[] { rule.Name, rule.Status.GetDisplayText() }, parent);
			newNode.Tag = rule;
			// Passing true applies the rule's enabled state recursively through the tree's check
			// handling.
			tlRules.SetNodeCheckState(newNode, rule.Enabled ? CheckState.Checked : CheckState.Unchecked, true);
			return newNode;
		}

		private TreeListNode AddRuleGroupNode(TreeListNode parent, CodeAnalysisRule rule)
		{
			// The group starts with None's text as a placeholder; FillTreeList replaces it via
			// RefreshStatus.
			var newNode = tlRules.AppendNode(new object[] { rule.Group.GetDisplayText(), ErrorCategory.None.GetDisplayText() }, parent);
			newNode.Tag = rule.Group;
			return newNode;
		}

		/// <summary>
		/// Looks only at top-level group nodes; an empty tree gives true.
		/// </summary>
		private bool IsAllChecked
		{
			get
			{
				bool result = true;
				foreach (TreeListNode node in tlRules.Nodes)
					result &= node.Checked;
				return result;
			}
		}

		/// <summary>
		/// Depth-first write to every descendant; the parent itself is not written, since its cell
		/// already holds the edited value.
		/// </summary>
		private void SetStatus(TreeListNode parent, string status)
		{
			foreach (TreeListNode node in parent.Nodes)
			{
				SetStatus(node, status);
				node["Status"] = status;
			}
		}

		private void tlRules_AfterCheckNode(object sender, NodeEventArgs e)
		{
			tlRules.FocusedNode = e.Node;
			chbSelectAll.BeginInit();
			// An unchecked node alone settles Select All as false; otherwise every node at every
			// level must be checked.
			if (!e.Node.Checked)
				chbSelectAll.Checked = false;
			else
			{
				var result = true;
				tlRules.NodesIterator.DoOperation(delegate(TreeListNode x)
				{
					result &= x.Checked;
				});
				chbSelectAll.Checked = result;
			}
			chbSelectAll.EndInit();
			UpdateFormTitle();
		}

		/// <summary>
		/// Applies to all nodes at once, which in turn raises AfterCheckNode.
		/// </summary>
		private void chbSelectAll_CheckStateChanged(object sender, EventArgs e)
		{
			if (chbSelectAll.Checked)
				tlRules.CheckAll();
			else
				tlRules.UncheckAll();
		}

		private void lbDocumentation_HyperlinkClick(object sender, HyperlinkClickEventArgs e)
		{
			HelpKeywordInitializer.ShowRuleHelp(codeAnalysisRule);
		}

		/// <summary>
		/// The label allows HTML, so the href tag built from the rule Id becomes the hyperlink
		/// handled by lbDocumentation_HyperlinkClick.
		/// </summary>
		private void tlRules_AfterFocusNode(object sender, NodeEventArgs e)
		{
			codeAnalysisRule = e.Node.Tag as CodeAnalysisRule;
			if (codeAnalysisRule == null)
				lbDocumentation.Text = ((CodeAnalysisRuleGroup)e.Node.Tag).GetDescriptionText();
			else
				lbDocumentation.Text = codeAnalysisRule.Description + string.Format("\r\n<href={0}>{1}</href>", codeAnalysisRule.Id, CodeAnalysisSR.DocumentationLink);
		}

		/// <summary>
		/// Posting the combo value at once raises CellValueChanged without waiting for the cell to
		/// lose focus.
		/// </summary>
		private void repositoryRuleStatus_EditValueChanged(object sender, EventArgs e)
		{
			tlRules.PostEditor();
		}

		/// <summary>
		/// A group edit is pushed down to all its children; a rule edit recomputes its parent, so
		/// the two levels stay consistent.
		/// </summary>
		private void tlRules_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			if (e.Column.Caption == "Status")
			{
				if (!(e.Node.Tag is CodeAnalysisRule))
					SetStatus(e.Node, (string)e.Value);
				else
					RefreshStatus(e.Node.ParentNode);
				UpdateFormTitle();
			}
		}

		/// <summary>
		/// Compares each child's status with the first child's. Children Warning, Warning, Error
		/// give null (shown as "&lt;Mixed&gt;"); all Warning gives Warning. No children leaves
		/// status null.
		/// </summary>
		private void RefreshStatus(TreeListNode parentNode)
		{
			bool isSame = true;
			string status = null;
			tlRules.NodesIterator.DoLocalOperation(delegate(TreeListNode x)
			{
				if (status == null)
					status = (string)x["Status"];
				else
					isSame &= (string)x["Status"] == status;
			}, parentNode.Nodes);

			parentNode["Status"] = isSame ? status : null;
		}

		private void tlRules_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
		{
			// Group names are drawn in bold to set them apart from rules.
			if (e.Column.FieldName == "Name" && e.Node.Tag is CodeAnalysisRuleGroup)
				e.Appearance.Font = VisualStyleConstants.FontUIBold;
		}
		/// <summary>
		/// Only the children of top-level nodes are visited, which is where rule nodes sit; the
		/// dialog closes through the button's OK result.
		/// </summary>
		private void btOk_Click(object sender, EventArgs e)
		{
			foreach (TreeListNode node in tlRules.Nodes)
				tlRules.NodesIterator.DoLocalOperation(UpdateRule, node.Nodes);
		}

		/// <summary>
		/// Group nodes carry no rule and are skipped. A rule node's status text is turned back into
		/// a category.
		/// </summary>
		private void UpdateRule(TreeListNode node)
		{
			var rule = node.Tag as CodeAnalysisRule;
			if (rule == null)
				return;
			rule.Enabled = node.Checked;
			rule.Status = GetErrorCategoryByName((string)node.GetValue("Status"));
		}
		private void btHelp_Click(object sender, EventArgs e)
		{
			ServiceManager.Help.ShowHelpFromF1Keyword(HelpKeyword);
		}

		private void filterableControl_ApplyFilter(object sender, ApplyFilterEventArgs e)
		{
			// The view scrolls back to the top so the filtered results start in sight.
			ApplyFilterHandler(tlRules, e);
			tlRules.TopVisibleNodeIndex = 0;
		}

		private void tlRules_FilterNode(object sender, FilterNodeEventArgs e)
		{
			// Top-level group nodes stay visible under any filter; only rule nodes are filtered.
			if (e.Node.Level == 0)
			{
				e.Node.Visible = true;
				e.Handled = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl = new DevExpress.XtraTab.XtraTabControl();
			this.tabDescriptioPage = new DevExpress.XtraTab.XtraTabPage();
			this.lbDocumentation = new DevExpress.XtraEditors.LabelControl();
			this.tabParametersPage = new DevExpress.XtraTab.XtraTabPage();
			this.btCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btOk = new DevExpress.XtraEditors.SimpleButton();
			this.btHelp = new DevExpress.XtraEditors.SimpleButton();
			this.chbSelectAll = new DevExpress.XtraEditors.CheckEdit();
			this.tlRules = new Devart.Shell.Controls.CustomTreeList();
			this.filterableControl = new Devart.Shell.Controls.FilterControl();
			this.generalLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.footerLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.headerLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.repositoryRuleStatus = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
			this.tabControl.SuspendLayout();
			this.tabDescriptioPage.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.chbSelectAll)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.chbSelectAll.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tlRules)).BeginInit();
			this.generalLayoutPanel.SuspendLayout();
			this.footerLayoutPanel.SuspendLayout();
			this.headerLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.repositoryRuleStatus)).BeginInit();
			this.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Location = new System.Drawing.Point(3, 397);
			this.tabControl.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.tabControl.MultiLine = DevExpress.Utils.DefaultBoolean.False;
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedTabPage = this.tabDescriptioPage;
			this.tabControl.Size = new System.Drawing.Size(762, 114);
			this.tabControl.TabIndex = 1;
			this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabDescriptioPage,
            this.tabParametersPage});
			// 
			// tabDescriptioPage
			// 
			this.tabDescriptioPage.Controls.Add(this.lbDocumentation);
			this.tabDescriptioPage.Margin = new System.Windows.Forms.Padding(0);
			this.tabDescriptioPage.Name = "tabDescriptioPage";
			this.tabDescriptioPage.Padding = new System.Windows.Forms.Padding(8);
			this.tabDescriptioPage.Size = new System.Drawing.Size(756, 86);
			this.tabDescriptioPage.Text = "Description";
			// 
			// lbDocumentation
			// 
			this.lbDocumentation.AllowHtmlString = true;
			this.lbDocumentation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
			this.lbDocumentation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lbDocumentation.Location = new System.Drawing.Point(8, 8);
			this.lbDocumentation.Name = "lbDocumentation";
			this.lbDocumentation.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this.lbDocumentation.Size = new System.Drawing.Size(740, 0);
			this.lbDocumentation.TabIndex = 1;
			this.lbDocumentation.HyperlinkClick += new DevExpress.Utils.HyperlinkClickEventHandler(this.lbDocumentation_HyperlinkClick);
			// 
			// tabParametersPage
			// 
			this.tabParametersPage.Name = "tabParametersPage";
			this.tabParametersPage.Padding = new System.Windows.Forms.Padding(3);
			this.tabParametersPage.PageVisible = false;
			this.tabParametersPage.Size = new System.Drawing.Size(772, 141);
			this.tabParametersPage.Text = "Parameters";
			// 
			// btCancel
			// 
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(693, 0);
			this.btCancel.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 0;
			this.btCancel.Text = "&Cancel";
			// 
			// btOk
			// 
			this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOk.Location = new System.Drawing.Point(610, 0);
			this.btOk.Margin = new System.Windows.Forms.Padding(0);
			this.btOk.Name = "btOk";
			this.btOk.Size = new System.Drawing.Size(75, 23);
			this.btOk.TabIndex = 1;
			this.btOk.Text = "&OK";
			this.btOk.Click += new System.EventHandler(this.btOk_Click);
			// 
			// btHelp
			// 
			this.btHelp.Location = new System.Drawing.Point(0, 0);
			this.btHelp.Margin = new System.Windows.Forms.Padding(0);
			this.btHelp.Name = "btHelp";
			this.btHelp.Size = new System.Drawing.Size(75, 23);
			this.btHelp.TabIndex = 2;
			this.btHelp.Text = "&Help";
			this.btHelp.Click += new System.EventHandler(this.btHelp_Click);
			// 
			// chbSelectAll
			// 
			this.chbSelectAll.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.chbSelectAll.Location = new System.Drawing.Point(249, 4);
			this.chbSelectAll.Margin = new System.Windows.Forms.Padding(4);
			this.chbSelectAll.Name = "chbSelectAll";
			this.chbSelectAll.Properties.AutoWidth = true;
			this.chbSelectAll.Properties.Caption = "Select All";
			this.chbSelectAll.Size = new System.Drawing.Size(65, 19);
			this.chbSelectAll.TabIndex = 2;
			this.chbSelectAll.CheckStateChanged += new System.EventHandler(this.chbSelectAll_CheckStateChanged);
			// 
			// tlRules
			// 
			this.tlRules.Appearance.FocusedCell.Options.UseBackColor = true;
			this.tlRules.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tlRules.HorzScrollVisibility = DevExpress.XtraTreeList.ScrollVisibility.Never;
			this.tlRules.Location = new System.Drawing.Point(0, 28);
			this.tlRules.Margin = new System.Windows.Forms.Padding(0);
			this.tlRules.Name = "tlRules";
			this.tlRules.OptionsBehavior.AllowRecursiveNodeChecking = true;
			this.tlRules.OptionsBehavior.EnableFiltering = true;
			this.tlRules.OptionsFind.FindMode = DevExpress.XtraTreeList.FindMode.Always;
			this.tlRules.OptionsView.ShowCheckBoxes = true;
			this.tlRules.OptionsView.ShowColumns = false;
			this.tlRules.OptionsView.ShowHorzLines = false;
			this.tlRules.OptionsView.ShowIndicator = false;
			this.tlRules.OptionsView.ShowVertLines = false;
			this.tlRules.Size = new System.Drawing.Size(768, 366);
			this.tlRules.TabIndex = 0;
			this.tlRules.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.tlRules.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.tlRules_NodeCellStyle);
			this.tlRules.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.tlRules_AfterFocusNode);
			this.tlRules.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.tlRules_AfterCheckNode);
			this.tlRules.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tlRules_CellValueChanged);
			this.tlRules.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.tlRules_FilterNode);
			// 
			// filterableControl
			// 
			this.filterableControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterableControl.DoubleBuffered = true;
			this.filterableControl.EditorBorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.filterableControl.Location = new System.Drawing.Point(0, 4);
			this.filterableControl.Margin = new System.Windows.Forms.Padding(0, 4, 4, 4);
			this.filterableControl.Name = "filterableControl";
			this.filterableControl.ShowCount = true;
			this.filterableControl.Size = new System.Drawing.Size(241, 20);
			this.filterableControl.TabIndex = 0;
			this.filterableControl.ApplyFilter += new System.EventHandler<Devart.Shell.Controls.ApplyFilterEventArgs>(this.filterableControl_ApplyFilter);
			// 
			// generalLayoutPanel
			// 
			this.generalLayoutPanel.AutoSize = true;
			this.generalLayoutPanel.ColumnCount = 1;
			this.generalLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.generalLayoutPanel.Controls.Add(this.tabControl, 0, 2);
			this.generalLayoutPanel.Controls.Add(this.tlRules, 0, 1);
			this.generalLayoutPanel.Controls.Add(this.footerLayoutPanel, 0, 3);
			this.generalLayoutPanel.Controls.Add(this.headerLayoutPanel, 0, 0);
			this.generalLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalLayoutPanel.Location = new System.Drawing.Point(8, 8);
			this.generalLayoutPanel.Name = "generalLayoutPanel";
			this.generalLayoutPanel.RowCount = 4;
			this.generalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.generalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.generalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.generalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.generalLayoutPanel.Size = new System.Drawing.Size(768, 545);
			this.generalLayoutPanel.TabIndex = 0;
			// 
			// footerLayoutPanel
			// 
			this.footerLayoutPanel.AutoSize = true;
			this.footerLayoutPanel.ColumnCount = 3;
			this.footerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.footerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.footerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.footerLayoutPanel.Controls.Add(this.btCancel, 2, 0);
			this.footerLayoutPanel.Controls.Add(this.btOk, 1, 0);
			this.footerLayoutPanel.Controls.Add(this.btHelp, 0, 0);
			this.footerLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.footerLayoutPanel.Location = new System.Drawing.Point(0, 522);
			this.footerLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 8, 0, 0);
			this.footerLayoutPanel.Name = "footerLayoutPanel";
			this.footerLayoutPanel.RowCount = 1;
			this.footerLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.footerLayoutPanel.Size = new System.Drawing.Size(768, 23);
			this.footerLayoutPanel.TabIndex = 2;
			// 
			// headerLayoutPanel
			// 
			this.headerLayoutPanel.AutoSize = true;
			this.headerLayoutPanel.ColumnCount = 3;
			this.headerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.headerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.headerLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.headerLayoutPanel.Controls.Add(this.filterableControl, 0, 0);
			this.headerLayoutPanel.Controls.Add(this.chbSelectAll, 1, 0);
			this.headerLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.headerLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.headerLayoutPanel.Name = "headerLayoutPanel";
			this.headerLayoutPanel.RowCount = 1;
			this.headerLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.headerLayoutPanel.Size = new System.Drawing.Size(318, 28);
			this.headerLayoutPanel.TabIndex = 3;
			// 
			// repositoryRuleStatus
			// 
			this.repositoryRuleStatus.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryRuleStatus.Name = "repositoryRuleStatus";
			this.repositoryRuleStatus.NullText = "<Mixed>";
			this.repositoryRuleStatus.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryRuleStatus.EditValueChanged += new System.EventHandler(this.repositoryRuleStatus_EditValueChanged);
			// 
			// CodeAnalysisProfileEditDialog
			// 
			this.AcceptButton = this.btOk;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.CancelButton = this.btCancel;
			this.ClientSize = new System.Drawing.Size(784, 561);
			this.Controls.Add(this.generalLayoutPanel);
			this.MaximizeBox = true;
			this.MinimumSize = new System.Drawing.Size(640, 480);
			this.Name = "CodeAnalysisProfileEditDialog";
			this.Padding = new System.Windows.Forms.Padding(8);
			((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
			this.tabControl.ResumeLayout(false);
			this.tabDescriptioPage.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.chbSelectAll.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.chbSelectAll)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tlRules)).EndInit();
			this.generalLayoutPanel.ResumeLayout(false);
			this.generalLayoutPanel.PerformLayout();
			this.footerLayoutPanel.ResumeLayout(false);
			this.headerLayoutPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.repositoryRuleStatus)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// Called after InitializeComponent, replacing the designer's literal texts with resource
		/// strings.
		/// </summary>
		private void InitializeControls()
		{
			this.tabDescriptioPage.Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_tabDescriptioPage_Text;
			this.tabParametersPage.Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_tabParametersPage_Text;
			this.btCancel.Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_btCancel_Text;
			this.btOk.Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_btOk_Text;
			this.btHelp.Text = CodeAnalysisRes.CodeAnalysisProfileEditDialog_btHelp_Text;
			this.chbSelectAll.Properties.Caption = CodeAnalysisRes.CodeAnalysisProfileEditDialog_chbSelectAll_Properties_Caption;
		}

		#endregion
	}
}
