/*
 * Registers the help keyword for the index manager options dialog. Its web keyword mapping is
 * added once, in the static constructor.
 */
using System.Collections.Generic;
using Devart.Shell;
using Devart.Shell.Common;

namespace Devart.SytaTor.IndexManager
{
	static class IndexManagerHelpKeywords
	{
		private const string Prefix = "Devart.SytaTor.IndexManager.";
		public static readonly string IndexManagerOptionsForm;

		static IndexManagerHelpKeywords()
		{
			IndexManagerHelpKeywords.IndexManagerOptionsForm = IndexManagerHelpKeywords.Prefix + "IndexManagerOptionsForm";
			// The web keyword table is skipped only when a shell exists and its IDE is not Visual
			// Studio; with no shell it is still added.
			if (ServiceManager.Shell != null && ServiceManager.Shell.IdeType != IdeType.VisualStudio)
			{
				return;
			}
			IndexManagerHelpKeywords.AddWebKeywords();
		}

		private static void AddWebKeywords()
		{
			CommonHelpKeywords.AddWebKeywordTable(new Dictionary<string, string>
				{
					{ IndexManagerHelpKeywords.IndexManagerOptionsForm, "Options_Dialog_Box_IM" },
				}
			);
	   }
	}
}
