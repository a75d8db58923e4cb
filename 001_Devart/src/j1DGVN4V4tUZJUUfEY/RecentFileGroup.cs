using System.Collections.Generic;
using j5RT7bblv5F0XUwNDn;

namespace j1DGVN4V4tUZJUUfEY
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
		public List<GroupItem> uvR6yEOyOj()
		{
			return items;
		}
	}
}
