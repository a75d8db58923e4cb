using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Devart.SytaTor.StartPage;
using Devart.SytaTor.StartPage.ViewModels.CommandViewModels;
using StartPage.ViewModels;

namespace Devart.SytaTor.Shell.StartPage.Model
{
	/// <summary>
	/// The start page: pages of links, and the view that shows them.
	/// </summary>
	internal sealed class StudioStartPageModel : IDisposable
	{
		private readonly List<KeyValuePair<string, CommandLinkModel[]>> pages = new List<KeyValuePair<string, CommandLinkModel[]>>();
		private IDisposable viewModel;

		/// <summary>
		/// Gets the pages: a caption and its links.
		/// </summary>
		public IList<KeyValuePair<string, CommandLinkModel[]>> Pages
		{
			get { return pages; }
		}

		/// <summary>
		/// Gets the link with the name, or null.
		/// </summary>
		public CommandLinkModel FindLink(string name)
		{
			return pages.SelectMany(p => p.Value).FirstOrDefault(l => l.Name == name);
		}

		public void AddPage(string caption, params CommandLinkModel[] links)
		{
			pages.Add(new KeyValuePair<string, CommandLinkModel[]>(caption, links));
		}

		/// <summary>
		/// Creates the WPF view of the page in a host control. It throws where WPF can't load.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Control CreateView()
		{
			var startPage = new StartPageViewModel();
			viewModel = startPage;
			foreach (var page in pages)
				startPage.Pages.Add(new TabGroupInfo { Name = page.Key, Caption = page.Key, CommandViewModels = page.Value.Select(l => new BaseCommandViewModel(l)).ToList() });
			return new ElementHost { Dock = DockStyle.Fill, Child = (System.Windows.UIElement)startPage.View };
		}

		public void Dispose()
		{
			if (viewModel != null)
				viewModel.Dispose();
		}
	}
}
