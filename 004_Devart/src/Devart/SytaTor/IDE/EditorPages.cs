using System.Windows.Forms;
using Devart.SytaTor.DbObjects;

namespace Devart.SytaTor.IDE
{
  /// <summary>Whether a page of an object editor holds changes of its own.</summary>
  public enum PageState
  {
    NotChanged,
    Changed
  }

  /// <summary>A page of an object editor: it shows the edited object and writes the user's changes to it.</summary>
  public interface IEditorPage
  {
    /// <summary>The name the editor registers the page under.</summary>
    string Id { get; }
    PageState State { get; set; }
    DbObjectEditor Editor { get; set; }
    Control Control { get; }
    /// <summary>Shows the object in the page's controls.</summary>
    void LoadToControls(DbObject localObject);
  }

  /// <summary>A document that shows database objects; an editor may be opened from one.</summary>
  public interface IDbObjectDocument
  {
    IDbObject DbObject { get; }
  }
}
