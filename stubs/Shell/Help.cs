// Stand-in for the maker's IDE shell framework (Devart.Shell): the help service. No help is
// installed with this shell: asking for a topic says so, naming the topic that the keyword maps to.
using Devart.Shell.Common;

namespace Devart.Shell
{
	public interface IHelpService
	{
		void ShowHelpFromF1Keyword(string keyword);
		/// <summary>The web help topic of the keyword, or null when none is registered.</summary>
		string GetUrlFromKeyword(string keyword);
	}

	internal sealed class HelpService : IHelpService
	{
		public void ShowHelpFromF1Keyword(string keyword)
		{
			ServiceManager.Messages.ShowMessage(ServiceManager.Windows.DialogOwner, "No help is installed (topic: " + (GetUrlFromKeyword(keyword) ?? keyword) + ").");
		}

		public string GetUrlFromKeyword(string keyword)
		{
			return CommonHelpKeywords.GetWebKeyword(keyword);
		}
	}
}
