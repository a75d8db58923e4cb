// Stand-in for the maker's IDE shell framework (Devart.Shell.Common.Utils): the icons of recent files.
namespace Devart.Shell.Common.Utils
{
	public class RecentFilesHelper
	{
		/// <summary>The image index of a file's icon; every file has the shell's document image here.</summary>
		public int GetIconIndexByFileName(string fileName)
		{
			return ServiceManager.Images.GetImageIndex(0);
		}
	}
}
