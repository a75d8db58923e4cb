using System.Collections.Generic;

namespace StartPage.ViewModels
{
	/// <summary>
	/// A group of pinned items of the start page.
	/// </summary>
	internal class RecentFileGroup
	{
		private readonly List<GroupItem> items = new List<GroupItem>();

		/// <summary>
		/// Gets the items of the group.
		/// </summary>
		public List<GroupItem> GetItems()
		{
			return items;
		}
	}
}
