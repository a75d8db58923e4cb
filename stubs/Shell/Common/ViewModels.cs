// Stand-in for the maker's IDE shell framework (Devart.Shell.Common): the bases of the WPF view
// models and commands, and the shell's link opener.
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Devart.Shell.Common
{
	public abstract class ViewModelBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}

	/// <summary>A command of a view; Execute raises Executed.</summary>
	public abstract class CommandBase : System.Windows.Input.ICommand
	{
		public event EventHandler CanExecuteChanged;

		public event EventHandler Executed;

		public virtual bool CanExecute(object parameter)
		{
			return true;
		}

		public virtual void Execute(object parameter)
		{
			EventHandler handler = Executed;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
	}
}

namespace Devart.Shell.Common.Utils
{
	/// <summary>A link about to open; a listener may open it instead of the browser.</summary>
	public sealed class LinkEventArgs : EventArgs
	{
		public string Url { get; internal set; }
		public string Target { get; internal set; }
		public bool Handled { get; set; }
	}

	public static partial class MiscUtils
	{
		/// <summary>Raised before a link opens; setting Handled keeps the browser from starting.</summary>
		public static event EventHandler<LinkEventArgs> LinkOpening;

		/// <summary>Opens a link in a new browser window; target names the page's section, if any.</summary>
		public static void OpenLinkNewWindow(string url, string target = null)
		{
			var e = new LinkEventArgs { Url = url, Target = target };
			EventHandler<LinkEventArgs> handler = LinkOpening;
			if (handler != null)
				handler(null, e);
			if (!e.Handled)
				Process.Start(new ProcessStartInfo(url.Trim()) { UseShellExecute = true });
		}
	}
}
