/*
 * Builds the context menu for the "ServerEventProfiler" group: start and stop trace buttons, an
 * "ExtractEventDataTo" popup that holds two scripting commands from the "Document" group, and the
 * standard select-all and copy commands.
 */
using System.Windows.Forms; 
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Data.SqlServer;
using Devart.Shell;
using Devart.Shell.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Devart.SytaTor.SqlServer.Trace
{
	internal class ProfilerPopupProvider : PopupProvider
	{
		public ProfilerPopupProvider()
			: base(null, "ServerEventProfiler", string.Empty)
		{
		}

		protected override void Initialize(string groupName, string displayGroupName)
		{
			base.Initialize(groupName, displayGroupName);

			RegisterCommandInfo("StartTrace", groupName, 1000, CommandBarControlType.Button);
			RegisterCommandInfo("StopTrace", groupName, 1020, CommandBarControlType.Button);

			RegisterCommandInfo("ExtractEventDataTo", groupName, 1100, CommandBarControlType.Popup);
			// Only a status handler is given and no execute handler, because the entry just opens
			// its submenu.
			RegisterCommandHandlers("ExtractEventDataTo", groupName, null, UpdateExtractEventDataPopup);

			// The extra "ExtractEventDataTo" argument places these two Document-group commands
			// inside the popup registered above.
			RegisterCommandInfo("ScriptChangesToQuery", "Document", "ExtractEventDataTo", groupName, 110, CommandBarControlType.Button);
			RegisterCommandInfo("ScriptChangesToClipboard", "Document", "ExtractEventDataTo", groupName, 120, CommandBarControlType.Button);

			RegisterCommandInfo("SelectAll", "Standard", 1220, CommandBarControlType.Button);
			RegisterCommandInfo("Copy", "Standard", 1230, CommandBarControlType.Button);
			RegisterCommandInfo("CopyCell", "Standard", 1240, CommandBarControlType.Button);
		}

		private void UpdateExtractEventDataPopup(ICommand command, ref CommandStatus status, object instance)
		{
			// The popup is shown and enabled whatever the instance is.
			command.Visible = command.Enabled = true;
		}

	}
}
