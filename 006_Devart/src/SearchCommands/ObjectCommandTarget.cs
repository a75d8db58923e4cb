/*
 * Ties the search results menu's Find in explorer, Delete and Clear all commands to the view. For
 * each command, one handler runs it on the view and the other sets its Enabled state.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.SytaTor;
using SearchViews;

namespace SearchCommands
{
    /// <summary>
    /// The commands of the search results' popup menu, run on the objects the menu was shown for.
    /// </summary>
    internal class ObjectCommandTarget : CommandTargetHelper
    {
        public ObjectCommandTarget(IObjectSearchView view)
        {
            // The parameter i carries the menu's target. The as cast gives null when the target is
            // not a sequence of database objects, and the view receives that null.
            RegisterCommandHandlers(Commands.FindInDbExplorer, CommandGroups.Standard,
                (ICommand c, ref CommandStatus s, object i) => view.NavigateToExplorer(i as IEnumerable<IDbObject>),
                (ICommand c, ref CommandStatus s, object i) => c.Enabled = view.CanNavigateToSource());
            RegisterCommandHandlers(Commands.Delete, CommandGroups.Standard,
                (ICommand c, ref CommandStatus s, object i) => view.DeleteObjects(i as IEnumerable<IDbObject>),
                (ICommand c, ref CommandStatus s, object i) => c.Enabled = view.CanDeleteObjects(i as IEnumerable<IDbObject>));
            // Clear all ignores the target and acts on the whole view.
            RegisterCommandHandlers(Commands.ClearAll, CommandGroups.Standard,
                (ICommand c, ref CommandStatus s, object i) => view.Clear(),
                (ICommand c, ref CommandStatus s, object i) => c.Enabled = view.CanClearAll());
        }
    }
}
