/*
 * Defines help-keyword identifiers for three search-related windows. Register hands
 * CommonHelpKeywords a table that maps each identifier to a web topic name.
 */
#region

using System.Collections.Generic;
using Devart.Shell.Common;

#endregion

namespace Devart.SytaTor.SqlSearch
{
    public class SqlSearchHelpKeywords
    {
        public static readonly string SytaTorObjectSearchWindow = "Devart.SytaTor.ObjectSearch.Window";
        public static readonly string CustomAutoFilterWindow = "Devart.SytaTor.Custom.AutoFilter.Window";
        public static readonly string FilterEditorWindow = "Devart.SytaTor.FilterEditor.Window";

        public static void Register()
        {
            // The dictionary keys are the static fields above, so changing a field's value also
            // changes the key its topic is registered under.
            CommonHelpKeywords.AddWebKeywordTable(new Dictionary<string, string>
            {
                {SytaTorObjectSearchWindow, "SytaTor_Object_Search_Window"},
                {CustomAutoFilterWindow, "Custom_AutoFilter_Window"},
                {FilterEditorWindow, "Filter_Editor_Window"}
            });
        }
    }
}
