using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.IDE;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// A page of a security editor. LoadToControls shows the object; while it loads (Loading) the controls' events
  /// change nothing. A page that changes the object sets WasChanged, which the editor and the manager are told of.
  /// </summary>
  public class SecurityEditorPage : UserControl, IEditorPage
  {
    private DbObject localObject;
    private IIocContainer iocContainer;
    private int loading;

    public SecurityEditorPage()
    {
      Dock = DockStyle.Fill;
    }

    /// <summary>Raised when the page has changed the object.</summary>
    public event EventHandler DbObjectChanged;

    public virtual string Id => "General";

    public PageState State { get; set; }

    public DbObjectEditor Editor { get; set; }

    public Control Control => this;

    public IIocContainer IocContainer
    {
      get { return iocContainer ?? (Editor != null ? Editor.IocContainer : ServiceManager.GetContainer(Devart.Shell.Constants.SqlProviderId)); }
      set { iocContainer = value; }
    }

    /// <summary>The object the page shows and changes.</summary>
    public DbObject LocalObject => localObject;

    /// <summary>True while the page shows an object.</summary>
    public bool Loading => loading > 0;

    /// <summary>Whether the page holds changes; setting it tells the editor.</summary>
    public bool WasChanged
    {
      get { return State == PageState.Changed; }
      set
      {
        State = value ? PageState.Changed : PageState.NotChanged;
        if (!value)
          return;
        DbObjectChanged?.Invoke(this, EventArgs.Empty);
        if (Editor != null)
          Editor.OnPageChanged(this);
      }
    }

    protected ISchemaObjectNameConverter NameConverter => IocContainer.Resolve<ISchemaObjectNameConverter>();

    public void LoadToControls(DbObject dbObject)
    {
      BeginLoading();
      try
      {
        localObject = dbObject;
        LoadToControlsInternal(dbObject);
        State = PageState.NotChanged;
      }
      finally
      {
        EndLoading();
      }
      UpdateControls();
    }

    protected virtual void LoadToControlsInternal(DbObject localObject)
    {
      this.localObject = localObject;
    }

    /// <summary>Enables the controls as the object and the page's state allow.</summary>
    public virtual void UpdateControls()
    {
    }

    /// <summary>Whether the changes can be applied; a page that refuses tells the user why.</summary>
    public virtual bool ValidateChanges()
    {
      return true;
    }

    protected void BeginLoading()
    {
      loading++;
    }

    protected void EndLoading()
    {
      loading--;
    }
  }

  /// <summary>The General page of a principal: its name, and its password typed twice.</summary>
  public class DbUserEditorPage : SecurityEditorPage
  {
    public delegate void ActionDelegate();

    protected LabelControl lbName;
    protected TextEdit edPrivilegeGroupName;
    protected LabelControl lbPassword;
    protected TextEdit edPassword;
    protected LabelControl lbConfirmPassword;
    protected TextEdit edConfirmPassword;
    /// <summary>True once the user has typed a password.</summary>
    protected bool passwordWasChanged;

    public DbUserEditorPage()
    {
      lbName = new LabelControl { Name = "lbName", Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbUserEditorPage_lbName_Text, Location = new Point(16, 12) };
      edPrivilegeGroupName = new TextEdit { Name = "edPrivilegeGroupName", Location = new Point(136, 8), Size = new Size(256, 20) };
      lbPassword = new LabelControl { Name = "lbPassword", Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbUserEditorPage_lbPassword_Text, Location = new Point(16, 44) };
      edPassword = new TextEdit { Name = "edPassword", Location = new Point(136, 40), Size = new Size(256, 20), UseSystemPasswordChar = true };
      lbConfirmPassword = new LabelControl { Name = "lbConfirmPassword", Text = Devart.SytaTor.SqlServer.SqlObjectEditorsRes.DbUserEditorPage_lbConfirmPassword_Text, Location = new Point(16, 76) };
      edConfirmPassword = new TextEdit { Name = "edConfirmPassword", Location = new Point(136, 72), Size = new Size(256, 20), UseSystemPasswordChar = true };
      edPrivilegeGroupName.TextChanged += (s, e) => SetPropertyByAction(() => LocalObject.Name = edPrivilegeGroupName.Text);
      edPassword.TextChanged += OnPasswordChanged;
      edConfirmPassword.TextChanged += OnPasswordChanged;
      AddControls();
    }

    /// <summary>Lays the name and password controls out on the page.</summary>
    protected virtual void AddControls()
    {
      Controls.AddRange(new Control[] { lbName, edPrivilegeGroupName, lbPassword, edPassword, lbConfirmPassword, edConfirmPassword });
    }

    protected override void LoadToControlsInternal(DbObject localObject)
    {
      base.LoadToControlsInternal(localObject);
      edPrivilegeGroupName.Text = localObject.Name;
      edPassword.Text = edConfirmPassword.Text = string.Empty;
      passwordWasChanged = false;
      edPrivilegeGroupName.Enabled = lbName.Enabled = !localObject.IsSystem;
    }

    /// <summary>Runs the action that writes a control's value to the object, unless the page is loading, and marks the page changed.</summary>
    protected virtual void SetPropertyByAction(ActionDelegate action)
    {
      if (Loading || LocalObject == null)
        return;
      action();
      WasChanged = true;
    }

    /// <summary>Gives the principal the password.</summary>
    protected virtual void SetPasswordToEntity(string password)
    {
      var principal = LocalObject as DbPrincipal;
      if (principal != null)
        principal.Password = password;
    }

    /// <summary>The password is the principal's once the two boxes hold the same text.</summary>
    private void OnPasswordChanged(object sender, EventArgs e)
    {
      if (Loading || LocalObject == null)
        return;
      passwordWasChanged = true;
      if (edPassword.Text == edConfirmPassword.Text)
        SetPasswordToEntity(edPassword.Text);
      WasChanged = true;
    }
  }

  /// <summary>A General page whose labels and editors are laid out in rows: the name, the password, then what a subclass adds.</summary>
  public class DbUserEditorPageWithLayout : DbUserEditorPage
  {
    private readonly List<Control[]> rows = new List<Control[]>();
    private TableLayoutPanel layout;

    protected override void AddControls()
    {
      layout = new TableLayoutPanel { Name = "layout", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      Controls.Add(layout);
      AddPairToTableLayout(lbName, edPrivilegeGroupName);
      AddPairToTableLayout(lbPassword, edPassword);
      AddPairToTableLayout(lbConfirmPassword, edConfirmPassword);
    }

    /// <summary>Adds a row of a label (or none) and its editor, at the row given or last.</summary>
    protected void AddPairToTableLayout(Control label, Control control, int row = -1)
    {
      rows.Insert(row < 0 || row > rows.Count ? rows.Count : row, new[] { label, control });
      layout.SuspendLayout();
      layout.Controls.Clear();
      layout.RowStyles.Clear();
      layout.RowCount = rows.Count;
      for (int i = 0; i < rows.Count; i++)
      {
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        if (rows[i][0] != null)
        {
          rows[i][0].Anchor = AnchorStyles.Left;
          layout.Controls.Add(rows[i][0], 0, i);
        }
        rows[i][1].Anchor = AnchorStyles.Left | AnchorStyles.Right;
        layout.Controls.Add(rows[i][1], 1, i);
      }
      layout.ResumeLayout();
    }
  }
}
