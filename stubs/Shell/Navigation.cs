// Stand-in for the maker's IDE shell framework (Devart.Shell): navigation, the way the shell brings
// the user to an item named by a path.
using System.Collections.Generic;
using System.Linq;

namespace Devart.Shell
{
	/// <summary>Something that can bring the user to the item a path names.</summary>
	public interface INavigable
	{
		NavigationResult Navigate(NavigationPath path, object context);
	}

	/// <summary>The way to an item: its owners from the outermost, the item itself last.</summary>
	public class NavigationPath
	{
		public NavigationPath(IEnumerable<object> items)
		{
			Items = items.ToList().AsReadOnly();
		}

		public IList<object> Items { get; private set; }
	}

	public enum NavigationStatus
	{
		Found,
		NotFound
	}

	public class NavigationResult
	{
		public NavigationResult(NavigationStatus status, string message)
		{
			Status = status;
			Message = message;
		}

		public NavigationStatus Status { get; private set; }
		/// <summary>Why the item was not found, for the user.</summary>
		public string Message { get; private set; }
	}
}
