using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.IDE;
using DevExpress.XtraTab;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// Shows the pages of an object editor as tabs: each registered tab holds the editor's page of the same name,
  /// created when the tab is first shown. When the tabs show no headers, a bar of the pages' buttons leads to them.
  /// </summary>
  public abstract class DbSecurityEditorControl : UserControl, IDbSecurityEditor
  {
    protected XtraTabControl tabControl;
    protected XtraTabPage tpGeneral;
    protected ISecurityManager securityManager;
    protected CommandTargetHelper commandHelper;
    private readonly Dictionary<XtraTabPage, string> tabNames = new Dictionary<XtraTabPage, string>();
    private readonly ToolStrip pageBar = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Name = "pageBar", Visible = false };
    private DbObjectEditor objectEditor;

    protected DbSecurityEditorControl(IIocContainer container, ISecurityManager securityManager)
    {
      IocContainer = container;
      this.securityManager = securityManager;
      tabControl = new XtraTabControl { Dock = DockStyle.Fill, Name = "tabControl" };
      tpGeneral = new XtraTabPage { Name = "tpGeneral", Text = Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityEditorControl_tpGeneral_Text, AutoScroll = true };
      if (ServiceManager.Images != null)
        tabControl.ImageList = ServiceManager.Images.ImageList;
      tabControl.TabPages.Add(tpGeneral);
      tabControl.SelectedIndexChanged += (s, e) => ShowPage(tabControl.SelectedTabPage);
      Controls.Add(tabControl);
      Controls.Add(pageBar);
      Dock = DockStyle.Fill;
      RegisterTabPage("General", 1400, tpGeneral);
    }

    public IIocContainer IocContainer { get; private set; }

    public Control Control => this;

    /// <summary>The editor of the shown object, created on first use.</summary>
    public DbObjectEditor DbObjectEditor => objectEditor ?? (objectEditor = CreateObjectEditor());

    protected abstract DbObjectEditor CreateObjectEditor();

    /// <summary>Shows the editor's page of the name in the tab, with the image.</summary>
    protected void RegisterTabPage(string name, int imageId, XtraTabPage tabPage)
    {
      tabNames[tabPage] = name;
      if (ServiceManager.Images != null)
        tabPage.ImageIndex = ServiceManager.Images.GetImageIndex(imageId);
    }

    protected void RemoveTab(XtraTabPage tabPage)
    {
      if (tabControl.TabPages.Contains(tabPage))
        tabControl.TabPages.Remove(tabPage);
    }

    /// <summary>Shows the tabs that the object has.</summary>
    public virtual void UpdateTabPages(DbObject dbObject)
    {
    }

    public void ShowObject(IDbObject dbObject)
    {
      UpdateTabPages((DbObject)dbObject);
      UpdatePageBar();
      DbObjectEditor.Initialize(dbObject, null);
      ShowPage(tabControl.SelectedTabPage ?? tpGeneral);
    }

    /// <summary>Opens the object permissions page at the object.</summary>
    public virtual void ShowPrivileges(IDbObject dbObject)
    {
      var page = ShowPage(tabControl.SelectedTabPage) as DbObjectPrivilegeEditorPage;
      if (page != null)
        page.SelectObject(dbObject);
    }

    /// <summary>The page of the tab, created and laid in it when first shown.</summary>
    protected IEditorPage ShowPage(XtraTabPage tabPage)
    {
      string name;
      if (tabPage == null || !tabNames.TryGetValue(tabPage, out name) || DbObjectEditor.LocalObject == null)
        return null;
      IEditorPage page = DbObjectEditor.GetPage(name);
      if (page == null)
        return null;
      if (page.Control.Parent != tabPage)
      {
        page.Control.Dock = DockStyle.Fill;
        tabPage.Controls.Add(page.Control);
      }
      DbObjectEditor.ActiveEditorPage = page;
      return page;
    }

    /// <summary>A button for each page shown, when the tab control shows no headers.</summary>
    private void UpdatePageBar()
    {
      pageBar.Items.Clear();
      pageBar.ImageList = tabControl.ImageList;
      pageBar.Visible = tabControl.ShowTabHeader == DevExpress.Utils.DefaultBoolean.False;
      foreach (XtraTabPage tabPage in tabControl.TabPages)
      {
        XtraTabPage page = tabPage;
        var button = new ToolStripButton(page.Text) { ImageIndex = page.ImageIndex, Enabled = page.Enabled };
        button.Click += (s, e) => tabControl.SelectedTabPage = page;
        pageBar.Items.Add(button);
      }
    }

    /// <summary>Shows the tab of the page name and returns its page.</summary>
    internal IEditorPage SelectTab(string name)
    {
      XtraTabPage tabPage = tabNames.Where(p => p.Value == name).Select(p => p.Key).FirstOrDefault(t => tabControl.TabPages.Contains(t));
      if (tabPage == null)
        return null;
      tabControl.SelectedTabPage = tabPage;
      return ShowPage(tabPage);
    }
  }
}
