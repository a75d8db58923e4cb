/*
 * Lets the user pick, add and edit the working-folder repositories kept by the version control
 * service. The presenter fills a combo box from the view model's list and writes the user's choice
 * back to it. Its New and Edit actions open the editor dialog, which copies the typed name and
 * folder into the repository only on a valid OK. The list is then saved and the combo box rebuilt.
 * The presenter needs its ViewModel set before any of these calls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.VersionControl.UI
{
	/// <summary>Edits a repository: its name, its kind (the working folder) and the folder that holds it.</summary>
	internal class RepositoryEditorForm : SizeableDialog
	{
		/// <summary>
		/// This is the same object the caller passed in, and the one the service list holds; it is
		/// changed in place, and only after every check has passed.
		/// </summary>
		private readonly WorkingFolderRepositoryInfo repository;
		private readonly TextEdit edName = new TextEdit { Name = "edName", Dock = DockStyle.Fill };
		private readonly TextEdit edSourceControlSystem = new TextEdit { Name = "edSourceControlSystem", Dock = DockStyle.Fill, Enabled = false };
		private readonly TextEdit edRepositoryFolder = new TextEdit { Name = "edRepositoryFolder", Dock = DockStyle.Fill };
		private readonly SimpleButton btOk = new SimpleButton { Name = "btOk", Text = "OK" };
		/// <summary>
		/// Cancel carries DialogResult.Cancel and closes the dialog by itself; OK has no result of
		/// its own, so the dialog stays open until OnOkClick sets one.
		/// </summary>
		private readonly SimpleButton btCancel = new SimpleButton { Name = "btCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

		public RepositoryEditorForm(WorkingFolderRepositoryInfo repository)
		{
			this.repository = repository;
			Text = VersionControlRes.RepositoryEditorForm_this_Text;
			ClientSize = new Size(420, 130);
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layout.Controls.Add(new LabelControl { Text = VersionControlRes.RepositoryEditorForm_lbName_Text }, 0, 0);
			layout.Controls.Add(edName, 1, 0);
			layout.Controls.Add(new LabelControl { Text = VersionControlRes.RepositoryEditorForm_lbSourceControlSystem_Text }, 0, 1);
			layout.Controls.Add(edSourceControlSystem, 1, 1);
			layout.Controls.Add(new LabelControl { Text = VersionControlRes.RepositoryEditorForm_lbRepositoryFolder_Text }, 0, 2);
			layout.Controls.Add(edRepositoryFolder, 1, 2);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
			buttons.Controls.AddRange(new Control[] { btCancel, btOk });
			layout.Controls.Add(buttons, 0, 3);
			layout.SetColumnSpan(buttons, 2);
			Controls.Add(layout);
			AcceptButton = btOk;
			CancelButton = btCancel;
			edName.Text = repository.Name;
			edSourceControlSystem.Text = VersionControlUtils.GetVersionControlTypeDisplayName(repository.VersionControl);
			edRepositoryFolder.Text = repository.RepositoryFolder;
			btOk.Click += OnOkClick;
		}

		/// <summary>Takes the values when they are valid; otherwise says what is wrong and stays open.</summary>
		private void OnOkClick(object sender, EventArgs e)
		{
			try
			{
				// Validation runs on a trimmed copy, so a rejected entry leaves the repository
				// untouched; only Name and RepositoryFolder are written back, and other fields
				// such as LocalFolder keep their values.
				var edited = new WorkingFolderRepositoryInfo { Name = edName.Text.Trim(), RepositoryFolder = edRepositoryFolder.Text.Trim() };
				UIUtils.ValidateRepositoryInfo(edited);
				// The name clash test skips this repository by reference and ignores case: with an
				// existing Main, typing ' main ' trims to main, matches, and shows the
				// RepositoryNameUsed warning.
				IRepositoryInfo other = ServiceManager.Container.Resolve<IVersionControlService>().Repositories
					.FirstOrDefault(r => r != repository && string.Equals(r.Name, edited.Name, StringComparison.OrdinalIgnoreCase));
				if (other != null)
					throw new MessageException(string.Format(CultureInfo.CurrentCulture, VersionControlSR.RepositoryNameUsed, edited.Name));
				repository.Name = edited.Name;
				repository.RepositoryFolder = Path.GetFullPath(edited.RepositoryFolder);
				DialogResult = DialogResult.OK;
			}
			catch (MessageException x)
			{
				ServiceManager.Messages.ShowWarning(this, x.Message);
			}
		}
	}

}

namespace Devart.SytaTor.VersionControl
{
	using Devart.SytaTor.VersionControl.UI;

	public static class UIUtils
	{
		/// <summary>Throws a MessageException that says what the repository lacks.</summary>
		public static void ValidateRepositoryInfo(IRepositoryInfo repositoryInfo)
		{
			// A name of only spaces passes this test, but the editor form trims before calling,
			// which turns it into an empty name that fails. The folder is required only for the
			// working-folder kind.
			if (string.IsNullOrEmpty(repositoryInfo.Name))
				throw new MessageException(VersionControlSR.RepositoryNameRequired);
			var folder = repositoryInfo as WorkingFolderRepositoryInfo;
			if (folder != null && string.IsNullOrEmpty(folder.RepositoryFolder))
				throw new MessageException(VersionControlSR.RepositoryFolderRequired);
		}

		/// <summary>The control that shows two texts side by side, for the language's texts.</summary>
		public static ITextCompareControl CreateTextComparerControl(string languageServiceId)
		{
			return new TextCompareControl();
		}
	}
}

namespace Devart.SytaTor.VersionControl.ViewModels
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using Devart.SytaTor.VersionControl.UI;
	using DevExpress.XtraEditors.Controls;

	/// <summary>A repository as the selector shows it.</summary>
	public class RepositoryViewModel
	{
		public RepositoryViewModel(IRepositoryInfo repositoryInfo)
		{
			RepositoryInfo = repositoryInfo;
		}

		public IRepositoryInfo RepositoryInfo { get; private set; }

		public string Name
		{
			get { return RepositoryInfo.Name; }
		}
	}

	/// <summary>The repositories the user has and the one chosen.</summary>
	public class RepositoryManagerViewModel : INotifyPropertyChanged
	{
		private RepositoryViewModel repositoryViewModel;

		public RepositoryManagerViewModel()
		{
			// A snapshot of wrappers taken at construction: later additions to the service list
			// appear here only through AddRepository, which updates both.
			Repositories = ServiceManager.Container.Resolve<IVersionControlService>().Repositories.Select(r => new RepositoryViewModel(r)).ToList();
		}

		public event PropertyChangedEventHandler PropertyChanged;

		public IList<RepositoryViewModel> Repositories { get; private set; }

		public RepositoryViewModel RepositoryViewModel
		{
			get { return repositoryViewModel; }
			set
			{
				// Setting the same instance again raises nothing, so when LoadItems writes the
				// selection back into the combo box, no change is fired for an unchanged choice.
				if (repositoryViewModel == value)
					return;
				repositoryViewModel = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("RepositoryViewModel"));
			}
		}

		/// <summary>Adds a repository the user made, keeps it and chooses it.</summary>
		public void AddRepository(IRepositoryInfo repositoryInfo)
		{
			// The repository is stored and written to disk before it is wrapped and selected, so a
			// failing Save leaves it in the service list but not in this view model.
			IVersionControlService service = ServiceManager.Container.Resolve<IVersionControlService>();
			service.Repositories.Add(repositoryInfo);
			service.Save();
			var model = new RepositoryViewModel(repositoryInfo);
			Repositories.Add(model);
			RepositoryViewModel = model;
		}
	}

	/// <summary>
	/// Shows the repositories in a combo box and chooses one; its Plus button (and its active item)
	/// makes a new repository, its Ellipsis button edits the chosen one.
	/// </summary>
	public class VersionControlSelectorPresenter
	{
		private readonly ImageComboBoxWithActiveItem control;
		private RepositoryManagerViewModel viewModel;

		public VersionControlSelectorPresenter(ImageComboBoxWithActiveItem control)
		{
			this.control = control;
			// Every change of the combo box value becomes the view model's selection; changes made
			// before a ViewModel is assigned are dropped.
			control.EditValueChanged += (s, e) =>
			{
				if (viewModel != null)
					viewModel.RepositoryViewModel = (RepositoryViewModel)control.EditValue;
			};
		}

		public RepositoryManagerViewModel ViewModel
		{
			get { return viewModel; }
			set
			{
				viewModel = value;
				LoadItems();
			}
		}

		public void NewRepository()
		{
			var repository = new WorkingFolderRepositoryInfo();
			// On any result but OK the new blank repository is discarded; nothing has been added
			// or saved at that point.
			using (var form = new RepositoryEditorForm(repository))
				if (form.ShowDialog(control.FindForm()) != DialogResult.OK)
					return;
			viewModel.AddRepository(repository);
			LoadItems();
		}

		public void EditRepository()
		{
			if (viewModel.RepositoryViewModel == null)
				return;
			// The editor changes the chosen repository in place, so after OK only Save is needed;
			// the cast means only working-folder repositories can be edited here.
			using (var form = new RepositoryEditorForm((WorkingFolderRepositoryInfo)viewModel.RepositoryViewModel.RepositoryInfo))
				if (form.ShowDialog(control.FindForm()) != DialogResult.OK)
					return;
			ServiceManager.Container.Resolve<IVersionControlService>().Save();
			LoadItems();
		}

		public void OnRepository_ActiveItemPressed()
		{
			NewRepository();
		}

		private void LoadItems()
		{
			// The selection is read before the items are cleared and put back afterwards. Item
			// values are the view-model wrappers themselves, so the restored EditValue matches the
			// rebuilt item by reference, and a renamed repository shows its new name.
			RepositoryViewModel selected = viewModel.RepositoryViewModel;
			control.Properties.Items.Clear();
			foreach (RepositoryViewModel repository in viewModel.Repositories)
				control.Properties.Items.Add(new ImageComboBoxItem(repository.Name, repository, -1));
			// The active item carries a null value and is the entry whose press runs
			// NewRepository.
			control.ActiveItem = new ImageComboBoxItem(VersionControlSR.NewRepositoryItem, null, -1);
			control.EditValue = selected;
		}
	}
}
