using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.IDE;

namespace Devart.SytaTor.Security
{
  /// <summary>
  /// The editor of a security object in a Security Manager: its General page is the principal's name and password
  /// unless a subclass gives it another.
  /// </summary>
  public class DbSecurityEditor : DbObjectEditor
  {
    public DbSecurityEditor(IIocContainer container)
      : base(container)
    {
      editorPages.Add("General", new EditorPageInfo("General", Devart.SytaTor.SqlServer.SqlSecurityManagerRes.DbSecurityEditorControl_tpGeneral_Text, null, 1400, typeof(DbUserEditorPage)));
    }

    public ISecurityManager SecurityManager { get; set; }

    /// <summary>The control that shows the editor's pages.</summary>
    public DbSecurityEditorControl EditorControl { get; set; }

    public override IHierarchy Hierarchy => SecurityManager == null ? null : SecurityManager.Hierarchy;

    /// <summary>The pages shown must accept their changes.</summary>
    public override bool ConfirmApplyChanges()
    {
      return editorPages.Values.Select(p => p.EditorPage).OfType<SecurityEditorPage>().All(p => p.ValidateChanges());
    }
  }
}
