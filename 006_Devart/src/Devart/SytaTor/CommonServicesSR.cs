/*
 * Gives the object search window and the script-changes commands their texts, looked up by name in
 * this assembly's Devart.SytaTor.CommonServicesSR resources. Each property asks the
 * ResourceManager on every read, so the text follows the current UI culture at that moment. A name
 * missing from the resources yields null rather than an error.
 */
using System.Resources;

namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the object search window, read from the CommonServicesSR resources. Public, as the result columns read their captions by property name.
	/// </summary>
	internal static class CommonServicesSR
	{
		/// <summary>
		/// The base name must match the embedded resource's namespace-qualified name, or every
		/// lookup throws MissingManifestResourceException.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.CommonServicesSR", typeof(CommonServicesSR).Assembly);

		/// <summary>
		/// Each property name equals its resource name, so renaming either side alone makes the
		/// getter return null.
		/// </summary>
		public static string SqlSearchTextBeforeSearch { get { return ResourceManager.GetString("SqlSearchTextBeforeSearch"); } }
		public static string SqlSearchNoMatchesFound { get { return ResourceManager.GetString("SqlSearchNoMatchesFound"); } }
		public static string SqlSearchFoundMatchesPattern { get { return ResourceManager.GetString("SqlSearchFoundMatchesPattern"); } }
		public static string NavigateToDataHint { get { return ResourceManager.GetString("NavigateToDataHint"); } }
		public static string NavigateToSourceHint { get { return ResourceManager.GetString("NavigateToSourceHint"); } }
		public static string SqlSearchName { get { return ResourceManager.GetString("SqlSearchName"); } }
		public static string SqlSearchBody { get { return ResourceManager.GetString("SqlSearchBody"); } }
		public static string SqlSearchColumnName { get { return ResourceManager.GetString("SqlSearchColumnName"); } }
		public static string SqlSearchColumnSchema { get { return ResourceManager.GetString("SqlSearchColumnSchema"); } }
		public static string SqlSearchColumnDatabase { get { return ResourceManager.GetString("SqlSearchColumnDatabase"); } }
		public static string SqlSearchColumnObjectType { get { return ResourceManager.GetString("SqlSearchColumnObjectType"); } }
		public static string SqlSearchColumnMatchesCount { get { return ResourceManager.GetString("SqlSearchColumnMatchesCount"); } }
		public static string SqlSearchColumnFoundIn { get { return ResourceManager.GetString("SqlSearchColumnFoundIn"); } }
		public static string PleaseWait { get { return ResourceManager.GetString("PleaseWait"); } }
		public static string ScriptChangesCmdText { get { return ResourceManager.GetString("ScriptChangesCmdText"); } }
		public static string ScriptChangesToQueryCmdText { get { return ResourceManager.GetString("ScriptChangesToQueryCmdText"); } }
		public static string ScriptChangesToQueryCmdTooltip { get { return ResourceManager.GetString("ScriptChangesToQueryCmdTooltip"); } }
		public static string ScriptChangesToClipboardCmdText { get { return ResourceManager.GetString("ScriptChangesToClipboardCmdText"); } }
		public static string ScriptChangesToClipboardCmdTooltip { get { return ResourceManager.GetString("ScriptChangesToClipboardCmdTooltip"); } }
	}
}
