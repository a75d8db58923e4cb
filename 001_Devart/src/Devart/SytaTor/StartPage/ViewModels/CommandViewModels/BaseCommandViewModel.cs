/*
 * Wraps a start-page link model for binding. Text, Description and EditionLabel read through to
 * the model on every access, so they track it, and ExecuteCommand runs the link itself before the
 * base command's Execute.
 */
using Devart.Shell.Common;
using Devart.SytaTor.Shell.StartPage.Model;

namespace Devart.SytaTor.StartPage.ViewModels.CommandViewModels
{
	/// <summary>
	/// A link of the start page as its view shows it.
	/// </summary>
	internal class BaseCommandViewModel
	{
		private sealed class LinkCommand : CommandBase
		{
			private readonly CommandLinkModel link;

			public LinkCommand(CommandLinkModel link)
			{
				this.link = link;
			}

			public override void Execute(object parameter)
			{
				// The link runs first, so if it throws, base.Execute is not reached.
				link.Execute();
				base.Execute(parameter);
			}
		}

		public BaseCommandViewModel(CommandLinkModel link)
		{
			Link = link;
			ExecuteCommand = new LinkCommand(link);
		}

		public CommandLinkModel Link { get; private set; }

		public string Text { get { return Link.Text; } }

		public string Description { get { return Link.Description; } }

		public string EditionLabel { get { return Link.EditionLabel; } }

		public System.Windows.Input.ICommand ExecuteCommand { get; private set; }
	}
}
