// Stand-in for the maker's IDE shell framework (Devart.Shell.Wizards): wizards. A wizard registers
// its pages; its form shows one page at a time under a header (the page's caption and description)
// with Back, Next, the wizard's action button and Cancel. Leaving a page forward asks the page and
// the wizard whether it is valid; the action runs the wizard on its progress page, and the result
// shows on its finish page, or the form closes. Cancel before the run ends the wizard cancelled.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell.Wizards;
using Microsoft.Win32;

namespace Devart.Shell
{
	public interface IWizard
	{
		WizardResult Execute();
	}

	/// <summary>What a page of a wizard lets the user do.</summary>
	[Flags]
	public enum UISequenceSteps
	{
		None = 0,
		Back = 1,
		/// <summary>Next; on the last page of input it runs the wizard.</summary>
		Next = 2,
		/// <summary>The wizard's action button runs the wizard.</summary>
		Execute = 4,
		/// <summary>The wizard is finished here: Cancel closes it.</summary>
		Final = 8,
		PageCompleted = 16,
		UserDefined = 32,
		Progress = 64,
		/// <summary>Names of the same steps: a page of input, the progress page, the result.</summary>
		Page = UserDefined | Back | Next | Execute,
		Secondary = Page,
		NextStep = Page,
		BeginProgress = Progress,
		Object = Progress,
		Result = Final,
		Close = Final
	}
}

namespace Devart.Shell.Wizards
{
	[Flags]
	public enum WizardButtons
	{
		Previous = 1,
		Next = 2,
		Finish = 4,
		Cancel = 8,
		All = Previous | Next | Finish | Cancel
	}

	[Flags]
	public enum WizardResultState
	{
		Empty = 0,
		Success = 1,
		Successful = Success,
		Finish = Success,
		Warning = 2,
		Error = 4,
		Failed = Error,
		InternalError = 8,
		Cancelled = 16
	}

	/// <summary>How the progress page shows progress: a bar that moves on its own, or the percentage.</summary>
	public enum ProgressType
	{
		Marquee,
		ProgressBar
	}

	public class WizardResult
	{
		public WizardResultState State { get; set; }
		public string Summary { get; set; }
		public string Description { get; set; }
	}

	public class WizardProgressEventArgs : EventArgs
	{
		public WizardProgressEventArgs(int progress, string text)
		{
			Progress = progress;
			Text = text;
		}

		/// <summary>Percent done.</summary>
		public int Progress { get; private set; }
		public string Text { get; private set; }
	}

	public class WizardExecutionDoneEventArgs : EventArgs
	{
		public WizardExecutionDoneEventArgs()
		{
		}

		/// <param name="close">Close the wizard instead of showing its finish page.</param>
		public WizardExecutionDoneEventArgs(Exception exception, bool close)
		{
			Exception = exception;
			Close = close;
		}

		public Exception Exception { get; private set; }
		public bool Close { get; private set; }
	}

	/// <summary>A wizard: its pages in the order they are registered, then its progress and finish pages.</summary>
	public abstract class Wizard : IWizard
	{
		private sealed class PageInfo
		{
			public Type Type;
			public string Id, Caption, Description;
			public WizardPage Page;
		}

		private readonly List<PageInfo> pages = new List<PageInfo>();
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		private WizardButtons enabledButtons = WizardButtons.All;
		private bool navigationPanelEnabled = true;
		private bool executionDone;
		private PageInfo current;

		/// <summary>The text of the action button.</summary>
		protected string actionText = "&Finish";
		/// <summary>Whether the finish page offers Back, to run the wizard again.</summary>
		protected bool allowBackOut = true;
		protected bool needsNavigationButtons = true;
		protected WizardResult wizardResult = new WizardResult();

		public string Name { get; set; }
		public string Caption { get; set; }
		public Image HeaderImage { get; set; }
		/// <summary>Added to the smallest size of the form.</summary>
		public Point MinimalSizeCorrection { get; set; }
		/// <summary>The data provider the wizard works with.</summary>
		public Guid Provider { get; set; }
		public WizardForm Form { get; private set; }

		public IWin32Window Window
		{
			get { return Form != null ? Form : (IWin32Window)ServiceManager.MainWindow; }
		}

		public bool IsModal
		{
			get { return Form != null && Form.Modal; }
		}

		public virtual bool Sizable
		{
			get { return false; }
		}

		/// <summary>Whether the form lists the pages for going to one directly.</summary>
		public virtual bool IsNavigationSupported
		{
			get { return false; }
		}

		protected virtual bool AllowNavigation
		{
			get { return true; }
		}

		public bool NavigationPanelEnabled
		{
			get { return navigationPanelEnabled; }
			set
			{
				navigationPanelEnabled = value;
				UpdateButtons();
			}
		}

		/// <summary>Whether the run goes on after DoExecuteInternal returns, until OnExecutionDone.</summary>
		protected virtual bool IsAsynchronous
		{
			get { return false; }
		}

		/// <summary>The wizard runs as soon as its form shows (DoExecute was called before).</summary>
		public bool ImmediateExecution { get; private set; }
		public bool ExecutionStarted { get; private set; }
		public bool Aborted { get; private set; }

		public string CurrentPageId
		{
			get { return current == null ? null : current.Id; }
		}

		public WizardPage CurrentPage
		{
			get { return current == null ? null : current.Page; }
		}

		internal WizardResult Result
		{
			get { return wizardResult; }
		}

		/// <summary>Shows the wizard's form until the wizard ends; returns its result.</summary>
		public WizardResult Execute()
		{
			if (pages.Count == 0)
				RegisterPages();
			using (Form = CreateWizardForm())
			{
				Form.Attach(this, actionText);
				Form.ShowDialog(ServiceManager.Windows == null ? null : ServiceManager.Windows.DialogOwner);
			}
			AfterWork(executionDone && !Aborted);
			return wizardResult;
		}

		protected virtual WizardForm CreateWizardForm()
		{
			return new WizardForm();
		}

		protected abstract void RegisterPages();

		/// <param name="helpKeyword">The page's help topic or icon; the stand-in shows neither.</param>
		protected void RegisterPage(Type type, string id, string caption, string description, object helpKeyword)
		{
			pages.Add(new PageInfo { Type = type, Id = id, Caption = caption, Description = description });
		}

		/// <summary>The page with the id, once it has been shown.</summary>
		public WizardPage GetPage(string id)
		{
			PageInfo page = pages.FirstOrDefault(p => p.Id == id);
			return page == null ? null : page.Page;
		}

		protected virtual bool CanShowPage(bool forward, string currentPageId, string candidateId)
		{
			return true;
		}

		protected virtual bool IsPageValid(string pageId)
		{
			return true;
		}

		protected virtual bool IsWizardValid()
		{
			return true;
		}

		protected virtual bool CanExecuteNow()
		{
			return true;
		}

		protected virtual bool PreExecute()
		{
			return true;
		}

		protected abstract void DoExecuteInternal();

		/// <summary>Called once the form has closed; completed when the run ended and was not aborted.</summary>
		protected virtual void AfterWork(bool completed)
		{
		}

		/// <summary>A page of input: Back and Next where there is a page to go to, and the action.</summary>
		protected virtual UISequenceSteps GetUISequenceStep(string pageId)
		{
			PageInfo page = pages.First(p => p.Id == pageId);
			if (typeof(ProgressPage).IsAssignableFrom(page.Type))
				return UISequenceSteps.Progress;
			if (typeof(FinishPage).IsAssignableFrom(page.Type))
				return UISequenceSteps.Final;
			List<PageInfo> input = InputPages.ToList();
			int index = input.IndexOf(page);
			return (index > 0 ? UISequenceSteps.Back : 0) | (index < input.Count - 1 ? UISequenceSteps.Next : 0) | UISequenceSteps.Execute;
		}

		public virtual bool IsPropertySupported(string propertyName)
		{
			return properties.ContainsKey(propertyName);
		}

		public virtual object GetProperty(string propertyName)
		{
			object value;
			properties.TryGetValue(propertyName, out value);
			return value;
		}

		public virtual void SetProperty(string propertyName, object value)
		{
			properties[propertyName] = value;
		}

		public void SetButtonsState(WizardButtons buttons, bool enabled)
		{
			enabledButtons = enabled ? enabledButtons | buttons : enabledButtons & ~buttons;
			UpdateButtons();
		}

		/// <summary>Runs the wizard now, or as soon as its form shows when it has none yet.</summary>
		protected void DoExecute()
		{
			if (Form == null)
			{
				ImmediateExecution = true;
				return;
			}
			ExecutionStarted = true;
			executionDone = false;
			PageInfo progress = pages.FirstOrDefault(p => typeof(ProgressPage).IsAssignableFrom(p.Type));
			if (progress != null && CanShowPage(true, CurrentPageId, progress.Id))
				ShowPage(progress);
			else
				UpdateButtons();
			DoExecuteInternal();
			if (!IsAsynchronous)
				OnExecutionDone(new WizardExecutionDoneEventArgs());
		}

		protected virtual void OnExecutionBegun(EventArgs e)
		{
			ExecutionStarted = true;
		}

		protected void OnProgress(WizardProgressEventArgs e)
		{
			if (Invoke(() => OnProgress(e)))
				return;
			var page = CurrentPage as ProgressPage;
			if (page != null)
				page.SetProgress(e.Progress, e.Text);
		}

		/// <summary>Ends the run: the form closes, or shows the finish page with the result.</summary>
		protected void OnExecutionDone(WizardExecutionDoneEventArgs e)
		{
			if (Invoke(() => OnExecutionDone(e)))
				return;
			executionDone = true;
			PageInfo finish = pages.FirstOrDefault(p => typeof(FinishPage).IsAssignableFrom(p.Type));
			if (Form == null || Form.IsDisposed)
				return;
			if (e.Close || finish == null)
			{
				Form.Finish(DialogResult.OK);
				return;
			}
			enabledButtons = WizardButtons.All;
			ShowPage(finish);
		}

		/// <summary>Back to the first page, to run the wizard again.</summary>
		public virtual void ExecuteAgain()
		{
			ExecutionStarted = executionDone = Aborted = ImmediateExecution = false;
			enabledButtons = WizardButtons.All;
			PageInfo first = InputPages.FirstOrDefault(p => CanShowPage(true, CurrentPageId, p.Id));
			if (Form != null && !Form.IsDisposed && first != null)
				ShowPage(first);
		}

		public virtual void Abort()
		{
			Abort(false);
		}

		/// <summary>Ends the wizard cancelled; a run in progress ends it itself unless forced.</summary>
		protected virtual void Abort(bool force)
		{
			Aborted = true;
			if (ExecutionStarted && !executionDone && !force)
				return;
			if (!executionDone)
				wizardResult.State = WizardResultState.Cancelled;
			if (Form != null)
				Form.Finish(DialogResult.Cancel);
		}

		/// <summary>Lists again the pages that can be shown.</summary>
		public void UpdatePages()
		{
			if (Form != null && current != null && IsNavigationSupported)
				Form.ShowPages(InputPages.Where(p => p == current || CanShowPage(true, CurrentPageId, p.Id)).Select(p => Tuple.Create(p.Id, p.Caption)), CurrentPageId);
		}

		private IEnumerable<PageInfo> InputPages
		{
			get { return pages.Where(p => !typeof(ProgressPage).IsAssignableFrom(p.Type) && !typeof(FinishPage).IsAssignableFrom(p.Type)); }
		}

		/// <summary>Runs the action on the form's thread; true when it was handed over.</summary>
		private bool Invoke(Action action)
		{
			if (Form == null || Form.IsDisposed || !Form.InvokeRequired)
				return false;
			Form.BeginInvoke(action);
			return true;
		}

		/// <summary>The next (or previous) page of input that can be shown.</summary>
		private PageInfo Neighbour(bool forward)
		{
			List<PageInfo> input = InputPages.ToList();
			int index = input.IndexOf(current);
			for (int i = index + (forward ? 1 : -1); i >= 0 && i < input.Count; i += forward ? 1 : -1)
				if (CanShowPage(forward, CurrentPageId, input[i].Id))
					return input[i];
			return null;
		}

		private void ShowPage(PageInfo page)
		{
			if (current != null && current.Page != null)
				current.Page.SaveState();
			if (page.Page == null)
				page.Page = (WizardPage)Activator.CreateInstance(page.Type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { this }, null);
			current = page;
			Form.ShowPage(page.Page, page.Caption, page.Description);
			page.Page.LoadState();
			UpdatePages();
			UpdateButtons();
		}

		/// <summary>Whether the page may be left forward: the page and the wizard say so.</summary>
		private bool ValidateCurrent()
		{
			return Check(() => current.Page.Continue && IsPageValid(current.Id));
		}

		/// <summary>The check's answer; false when it is cancelled, or fails (the error shown).</summary>
		private bool Check(Func<bool> check)
		{
			try
			{
				return check();
			}
			catch (OperationCanceledException)
			{
				return false;
			}
			catch (Exception e)
			{
				ServiceManager.Messages.ShowError(Form, e);
				return false;
			}
		}

		internal void Start()
		{
			PageInfo first = ImmediateExecution ? null : Neighbour(true);
			if (first != null)
				ShowPage(first);
		}

		internal void StartImmediately()
		{
			if (ImmediateExecution && !ExecutionStarted)
				DoExecute();
		}

		internal void Back()
		{
			if (executionDone)
			{
				ExecuteAgain();
				return;
			}
			PageInfo previous = Neighbour(false);
			if (previous != null)
				ShowPage(previous);
		}

		internal void Next()
		{
			if (!ValidateCurrent())
				return;
			PageInfo next = Neighbour(true);
			if (next != null)
				ShowPage(next);
			else
				Run();
		}

		/// <summary>The action: the wizard runs once the page and the wizard are valid.</summary>
		internal void Run()
		{
			if (ValidateCurrent() && Check(() => PreExecute() && IsWizardValid()))
				DoExecute();
		}

		internal void Cancel()
		{
			if (executionDone || (current != null && (GetUISequenceStep(current.Id) & UISequenceSteps.Final) != 0))
				Form.Finish(DialogResult.OK);
			else
				Abort();
		}

		/// <summary>Goes to a page chosen in the list; going forward needs the page left to be valid.</summary>
		internal void GoTo(string id)
		{
			List<PageInfo> input = InputPages.ToList();
			PageInfo target = input.FirstOrDefault(p => p.Id == id);
			if (target == null || target == current)
				return;
			if (input.IndexOf(target) < input.IndexOf(current) || ValidateCurrent())
				ShowPage(target);
			else
				UpdatePages();
		}

		internal void UpdateButtons()
		{
			if (Form == null || Form.IsDisposed || current == null || Invoke(UpdateButtons))
				return;
			UISequenceSteps step = GetUISequenceStep(current.Id);
			bool running = ExecutionStarted && !executionDone;
			bool input = InputPages.Contains(current);
			bool final = executionDone || (step & UISequenceSteps.Final) != 0;
			bool repeat = IsPropertySupported("RepeatTextVisible") && Equals(GetProperty("RepeatTextVisible"), true);
			Button back = Form.BackButton, next = Form.NextButton, finish = Form.FinishButton, cancel = (Button)Form.CancelButton;
			back.Visible = needsNavigationButtons && (input || (executionDone && allowBackOut));
			back.Enabled = (enabledButtons & WizardButtons.Previous) != 0 && (input ? (step & UISequenceSteps.Back) != 0 && Neighbour(false) != null : executionDone);
			back.Text = !input && repeat ? (string)GetProperty("RepeatText") : "< &Back";
			next.Visible = needsNavigationButtons && input;
			next.Enabled = (enabledButtons & WizardButtons.Next) != 0 && (step & UISequenceSteps.Next) != 0 && !running && current.Page.Continue;
			finish.Visible = input && (step & UISequenceSteps.Execute) != 0;
			finish.Enabled = (enabledButtons & WizardButtons.Finish) != 0 && !running && current.Page.Continue && CanExecuteNow();
			cancel.Enabled = (enabledButtons & WizardButtons.Cancel) != 0;
			cancel.Text = final ? "&Close" : "Cancel";
			Form.SetNavigation(IsNavigationSupported, NavigationPanelEnabled && AllowNavigation && input && !running);
		}
	}

	/// <summary>A page of a wizard.</summary>
	public class WizardPage : UserControl
	{
		private bool canContinue = true;

		public WizardPage(IWizard wizard)
		{
			Wizard = wizard;
		}

		public IWizard Wizard { get; private set; }

		/// <summary>Whether Next and the action are open on this page.</summary>
		protected virtual bool CanContinue
		{
			get { return canContinue; }
			set
			{
				canContinue = value;
				UpdateButtons();
			}
		}

		/// <summary>True while the page loads its state.</summary>
		protected bool IsLoading { get; private set; }

		internal bool Continue
		{
			get { return CanContinue; }
		}

		/// <summary>Called with true each time the page shows, to load its state into its controls.</summary>
		protected virtual void LoadStateInternal(bool loadFlag)
		{
		}

		/// <summary>Called when the page is left.</summary>
		public virtual void SaveState()
		{
		}

		protected void UpdateButtons()
		{
			var wizard = Wizard as Wizard;
			if (wizard != null)
				wizard.UpdateButtons();
		}

		internal void LoadState()
		{
			IsLoading = true;
			try
			{
				LoadStateInternal(true);
			}
			finally
			{
				IsLoading = false;
			}
		}
	}

	/// <summary>The page on which the wizard runs: its progress and what it is doing.</summary>
	public class ProgressPage : WizardPage
	{
		private readonly ProgressBar bar = new ProgressBar { Name = "progress", Dock = DockStyle.Top, Maximum = 100 };
		private readonly Label status = new Label { Name = "status", Dock = DockStyle.Top, AutoSize = false, Height = 40 };

		public ProgressPage(IWizard wizard)
			: base(wizard)
		{
			Padding = new Padding(8);
			Controls.Add(bar);
			Controls.Add(status);
			var owner = wizard as Wizard;
			if (owner != null && owner.IsPropertySupported("ProgressType") && Equals(owner.GetProperty("ProgressType"), ProgressType.Marquee))
				bar.Style = ProgressBarStyle.Marquee;
		}

		internal void SetProgress(int progress, string text)
		{
			bar.Value = Math.Max(0, Math.Min(100, progress));
			if (text != null)
				status.Text = text;
		}
	}

	/// <summary>The page that shows the result of the run.</summary>
	public class FinishPage : WizardPage
	{
		private readonly Label summary = new Label { Name = "summary", Dock = DockStyle.Top, AutoSize = false, Height = 24 };
		private readonly Label description = new Label { Name = "description", Dock = DockStyle.Fill, AutoSize = false };

		public FinishPage(IWizard wizard)
			: base(wizard)
		{
			Padding = new Padding(8);
			summary.Font = new Font(Font, FontStyle.Bold);
			Controls.Add(description);
			Controls.Add(summary);
		}

		protected override void LoadStateInternal(bool reload)
		{
			WizardResult result = ((Wizard)Wizard).Result;
			summary.Text = result.Summary;
			description.Text = result.Description;
		}
	}

	/// <summary>The form of a wizard: a header, the page, the list of pages, and the buttons.</summary>
	public class WizardForm : Form
	{
		private readonly Label title = new Label { Name = "title", Dock = DockStyle.Top, AutoSize = false, Height = 22 };
		private readonly Label description = new Label { Name = "description", Dock = DockStyle.Fill, AutoSize = false };
		private readonly PictureBox image = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.Zoom };
		private readonly Panel body = new Panel { Name = "body", Dock = DockStyle.Fill };
		private readonly ListBox navigation = new ListBox { Name = "pages", Dock = DockStyle.Left, Width = 150, Visible = false, DisplayMember = "Item2", ValueMember = "Item1" };
		private Wizard wizard;
		private bool finishing, listing;

		public WizardForm()
		{
			BackButton = new Button { Name = "back", AutoSize = true };
			NextButton = new Button { Name = "next", AutoSize = true, Text = "&Next >" };
			FinishButton = new Button { Name = "finish", AutoSize = true };
			var cancel = new Button { Name = "cancel", AutoSize = true };
			var header = new Panel { Dock = DockStyle.Top, Height = 60, Padding = new Padding(8), BackColor = SystemColors.Window };
			title.Font = new Font(Font, FontStyle.Bold);
			header.Controls.Add(description);
			header.Controls.Add(image);
			header.Controls.Add(title);
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(4) };
			buttons.Controls.AddRange(new Control[] { cancel, FinishButton, NextButton, BackButton });
			Controls.Add(body);
			Controls.Add(navigation);
			Controls.Add(header);
			Controls.Add(buttons);
			CancelButton = cancel;
			cancel.DialogResult = DialogResult.None;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			BackButton.Click += (s, e) => wizard.Back();
			NextButton.Click += (s, e) => wizard.Next();
			FinishButton.Click += (s, e) => wizard.Run();
			cancel.Click += (s, e) => wizard.Cancel();
			navigation.SelectedIndexChanged += (s, e) => { if (!listing && navigation.SelectedValue != null) wizard.GoTo((string)navigation.SelectedValue); };
		}

		public Button BackButton { get; private set; }
		public Button NextButton { get; private set; }
		/// <summary>The action: runs the wizard; it shows the wizard's action text.</summary>
		public Button FinishButton { get; private set; }

		internal void Attach(Wizard wizard, string actionText)
		{
			this.wizard = wizard;
			Text = wizard.Caption;
			image.Image = wizard.HeaderImage;
			FinishButton.Text = actionText;
			FormBorderStyle = wizard.Sizable ? FormBorderStyle.Sizable : FormBorderStyle.FixedDialog;
			MinimumSize = new Size(560 + wizard.MinimalSizeCorrection.X, 420 + wizard.MinimalSizeCorrection.Y);
			Size = new Size(Math.Max(640, MinimumSize.Width), Math.Max(480, MinimumSize.Height));
		}

		internal void ShowPage(WizardPage page, string caption, string text)
		{
			body.Controls.Clear();
			page.Dock = DockStyle.Fill;
			body.Controls.Add(page);
			title.Text = caption;
			description.Text = text;
		}

		internal void ShowPages(IEnumerable<Tuple<string, string>> pages, string currentId)
		{
			listing = true;
			navigation.DataSource = pages.ToList();
			navigation.SelectedValue = currentId;
			listing = false;
		}

		internal void SetNavigation(bool visible, bool enabled)
		{
			navigation.Visible = visible;
			navigation.Enabled = enabled;
		}

		/// <summary>Closes the form as the wizard ends.</summary>
		internal void Finish(DialogResult result)
		{
			finishing = true;
			DialogResult = result;
			Close();
		}

		/// <summary>The user's settings of the wizard's form (HKCU\registry root\Wizards\name).</summary>
		private RegistryKey OpenKey()
		{
			string root = ServiceManager.Shell == null ? "Software" : ServiceManager.Shell.GetRegistryRoot();
			return Registry.CurrentUser.CreateSubKey(root + @"\Wizards\" + (wizard.Name ?? wizard.GetType().Name));
		}

		protected virtual void LoadRegistryAdditionalInfo(RegistryKey key)
		{
		}

		protected virtual void SaveRegistryAdditionalInfo(RegistryKey key)
		{
		}

		protected override void OnLoad(EventArgs e)
		{
			using (RegistryKey key = OpenKey())
				LoadRegistryAdditionalInfo(key);
			base.OnLoad(e);
			wizard.Start();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			wizard.StartImmediately();
		}

		/// <summary>Closing the window is Cancel until the wizard ends.</summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!finishing && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				BeginInvoke((Action)wizard.Cancel);
			}
			else
				using (RegistryKey key = OpenKey())
					SaveRegistryAdditionalInfo(key);
			base.OnFormClosing(e);
		}
	}
}
