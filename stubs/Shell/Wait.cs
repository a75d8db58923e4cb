// Stand-in for the maker's IDE shell framework (Devart.Shell.Controls): controls that wait for work
// in the background, showing their wait box and taking no input meanwhile.
using System.Windows.Forms;

namespace Devart.Shell.Controls
{
	public interface IWaitContainer
	{
		bool Enabled { get; set; }
		WaitControl WaitControl { get; }
	}

	public static class WaitControlExtension
	{
		/// <summary>Shows the wait box over the container, which takes no input until EndWaiting.</summary>
		public static void BeginWaiting(this IWaitContainer container)
		{
			SetWaiting(container, true);
		}

		public static void EndWaiting(this IWaitContainer container)
		{
			SetWaiting(container, false);
		}

		private static void SetWaiting(IWaitContainer container, bool waiting)
		{
			WaitControl wait = container.WaitControl;
			if (wait == null || wait.IsDisposed)
				return;
			container.Enabled = !waiting;
			wait.Visible = waiting;
			if (waiting)
				wait.BringToFront();
		}
	}
}
