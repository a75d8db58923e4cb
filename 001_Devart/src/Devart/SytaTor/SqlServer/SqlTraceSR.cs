/*
 * Holds the event profiler's texts as static properties, one per resource entry of SqlTraceSR.
 * Each property calls GetString on every read with the key equal to its own name. The result
 * therefore follows the thread's current UI culture at that moment and is null when the entry is
 * missing. Nothing is cached or formatted here, so callers receive the stored text as it is.
 */
using System.Resources;

namespace Devart.SytaTor.SqlServer
{
	/// <summary>
	/// Texts of the event profiler, read from the SqlTraceSR resources.
	/// </summary>
	internal static class SqlTraceSR
	{
		/// <summary>
		/// Built when the class is first used and shared by all properties; the type's assembly
		/// supplies the embedded resources.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.SqlServer.SqlTraceSR", typeof(SqlTraceSR).Assembly);

		internal static string ToolbarProfiler { get { return ResourceManager.GetString("ToolbarProfiler"); } }
		/// <summary>
		/// Commands come in pairs, a Text entry and a DisplayText entry under separate keys, each
		/// looked up on its own.
		/// </summary>
		internal static string ProfileServerEventsCommandText { get { return ResourceManager.GetString("ProfileServerEventsCommandText"); } }
		internal static string ProfileServerEventsCommandDisplayText { get { return ResourceManager.GetString("ProfileServerEventsCommandDisplayText"); } }
		/// <summary>
		/// The start and stop pairs are separate entries, so each of the four texts can be
		/// translated on its own.
		/// </summary>
		internal static string StartTraceCommandText { get { return ResourceManager.GetString("StartTraceCommandText"); } }
		internal static string StartTraceCommandDisplayText { get { return ResourceManager.GetString("StartTraceCommandDisplayText"); } }
		internal static string StopTraceCommandText { get { return ResourceManager.GetString("StopTraceCommandText"); } }
		internal static string StopTraceCommandDisplayText { get { return ResourceManager.GetString("StopTraceCommandDisplayText"); } }
		internal static string ExtractSqlToCommandText { get { return ResourceManager.GetString("ExtractSqlToCommandText"); } }
		internal static string ExtractSqlToCommandDisplayText { get { return ResourceManager.GetString("ExtractSqlToCommandDisplayText"); } }
		internal static string ChangeTracePropertiesCommandText { get { return ResourceManager.GetString("ChangeTracePropertiesCommandText"); } }
		internal static string ChangeTracePropertiesCommandDisplayText { get { return ResourceManager.GetString("ChangeTracePropertiesCommandDisplayText"); } }
		internal static string ClearTraceWindowCommandText { get { return ResourceManager.GetString("ClearTraceWindowCommandText"); } }
		internal static string ClearTraceWindowCommandDisplayText { get { return ResourceManager.GetString("ClearTraceWindowCommandDisplayText"); } }
		internal static string AutoScrollWindowCommandText { get { return ResourceManager.GetString("AutoScrollWindowCommandText"); } }
		internal static string AutoScrollWindowCommandDisplayText { get { return ResourceManager.GetString("AutoScrollWindowCommandDisplayText"); } }
		/// <summary>
		/// The wizard has one caption of its own plus a Caption and Description pair for each page:
		/// General, Events, Actions, Filters and Columns.
		/// </summary>
		internal static string ProfilerWizardCaption { get { return ResourceManager.GetString("ProfilerWizardCaption"); } }
		internal static string ProfilerGeneralPageCaption { get { return ResourceManager.GetString("ProfilerGeneralPageCaption"); } }
		internal static string ProfilerGeneralPageDescription { get { return ResourceManager.GetString("ProfilerGeneralPageDescription"); } }
		internal static string ProfilerEventsPageCaption { get { return ResourceManager.GetString("ProfilerEventsPageCaption"); } }
		internal static string ProfilerEventsPageDescription { get { return ResourceManager.GetString("ProfilerEventsPageDescription"); } }
		internal static string ProfilerActionsPageCaption { get { return ResourceManager.GetString("ProfilerActionsPageCaption"); } }
		internal static string ProfilerActionsPageDescription { get { return ResourceManager.GetString("ProfilerActionsPageDescription"); } }
		internal static string ProfilerFiltersPageCaption { get { return ResourceManager.GetString("ProfilerFiltersPageCaption"); } }
		internal static string ProfilerFiltersPageDescription { get { return ResourceManager.GetString("ProfilerFiltersPageDescription"); } }
		internal static string ProfilerColumnsPageCaption { get { return ResourceManager.GetString("ProfilerColumnsPageCaption"); } }
		internal static string ProfilerColumnsPageDescription { get { return ResourceManager.GetString("ProfilerColumnsPageDescription"); } }
		internal static string ProfilerDataFileFilter { get { return ResourceManager.GetString("ProfilerDataFileFilter"); } }
		internal static string ChooseTraceFile { get { return ResourceManager.GetString("ChooseTraceFile"); } }
		/// <summary>
		/// No property formats its text; any arguments are filled in by whoever reads it.
		/// </summary>
		internal static string WarningTextSpecifyName { get { return ResourceManager.GetString("WarningTextSpecifyName"); } }
		internal static string WarningTextInvalidChars { get { return ResourceManager.GetString("WarningTextInvalidChars"); } }
		internal static string WarningTextDirectoryNotExists { get { return ResourceManager.GetString("WarningTextDirectoryNotExists"); } }
		internal static string NoPermissionToWriteCreateFile { get { return ResourceManager.GetString("NoPermissionToWriteCreateFile"); } }
		/// <summary>
		/// The XEvent texts follow the same rule: the key equals the property name, is checked
		/// case-sensitively, and gives null when absent.
		/// </summary>
		internal static string ServerNotSupportXEvents { get { return ResourceManager.GetString("ServerNotSupportXEvents"); } }
		internal static string SelectXEvent { get { return ResourceManager.GetString("SelectXEvent"); } }
		internal static string CorrectXEventFilter { get { return ResourceManager.GetString("CorrectXEventFilter"); } }
		/// <summary>
		/// A culture-specific entry wins over the neutral one for the current UI culture, which is
		/// read at each access, so a culture change takes effect on the next read.
		/// </summary>
		internal static string CannotCreateEvent { get { return ResourceManager.GetString("CannotCreateEvent"); } }
		internal static string CannotCreatePredicate { get { return ResourceManager.GetString("CannotCreatePredicate"); } }
		internal static string PredicateIsUndefined { get { return ResourceManager.GetString("PredicateIsUndefined"); } }
		/// <summary>
		/// The last group holds the creation errors for events, predicates and actions; each is a
		/// single entry with no paired display text.
		/// </summary>
		internal static string CannotCreateAction { get { return ResourceManager.GetString("CannotCreateAction"); } }
	}
}
