using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Studio;
using Devart.SytaTor;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SytaTor.Tests
{
	/// <summary>
	/// Starts the program's shell as Program.Run does behind the licence check, on its own UI
	/// thread, and closes it when disposed.
	/// </summary>
	internal sealed class RunningShell : IDisposable
	{
		private readonly Thread thread;
		private Exception failure;
		private bool closing;

		/// <param name="licensed">Puts the test's own validated licence state in place first, for the
		/// tests of the jobs that check the licence; Dispose takes it away.</param>
		public RunningShell(IProductInfo product = null, string[] commandLine = null, bool licensed = false)
		{
			Licensing.ActivationLicenseProvider.SetTestLicenseState(licensed);
			ConfigFolder = Path.Combine(Path.GetTempPath(), "sytator-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ConfigFolder);
			var started = new ManualResetEventSlim();
			MessageService.Showing += OnMessage;
			thread = new Thread(() =>
			{
				try
				{
					var productInfo = product ?? new Branding.ProductInfoBranding();
					var parameters = new StudioInitParameters(productInfo)
					{
						ApplicationName = productInfo.GetString("ProductName"),
						DefaultLayoutResourceAssembly = typeof(Startup.Program).Assembly,
						DefaultLayoutResourceName = "DefaultLayout.xml",
						ConfigFolder = ConfigFolder,
						CommandLine = commandLine ?? new string[0]
					};
					using (var shell = new ShellApp.SytaTorApplication(parameters))
					{
						shell.IdeStarted += (s, e) => started.Set();
						shell.Start();
						ExitCode = shell.ExitCode;
					}
				}
				catch (Exception e)
				{
					failure = e;
				}
				started.Set();
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			started.Wait(TimeSpan.FromSeconds(60));
			if (failure != null)
				throw new InvalidOperationException("The shell did not start.", failure);
			Form = ServiceManager.MainWindow;
		}

		public string ConfigFolder { get; private set; }

		/// <summary>What the shell's command-line provider returned.</summary>
		public int ExitCode { get; private set; }

		/// <summary>The messages the shell has shown, answered with yes (with no as it closes: its changed documents are not saved).</summary>
		public List<string> Messages { get; } = new List<string>();

		public Form Form { get; private set; }

		/// <summary>A connection string of a server of its own, which the script (written into the test's folder)
		/// seeds when the server is first opened; the string opens the database when one is named.</summary>
		public string SeededServer(string seed, string database = "Shop")
		{
			string script = Path.Combine(ConfigFolder, "seed.sql");
			File.WriteAllText(script, seed);
			return "Data Source=tests-" + Guid.NewGuid().ToString("N") + (database == null ? string.Empty : ";Initial Catalog=" + database) + ";Seed Script=" + script;
		}

		/// <summary>Adds the connection of the name to a server of its own seeded with the script (see
		/// SeededServer) and, unless asked not to, makes it the explorer's current one.</summary>
		public IDataConnection Connect(string seed, string name = "Shop", string database = "Shop", bool open = false, bool current = true)
		{
			string connectionString = SeededServer(seed, database);
			return Ui(() =>
			{
				IDataConnection connection = SytaTorUtils.CreateConnection(Constants.SqlProviderId, Guid.Empty, name, null, connectionString, null, ConnectionCreationOptions.None, open);
				if (current)
					ServiceManager.GetService<IExplorerService>().CurrentConnection = connection;
				return connection;
			});
		}

		/// <summary>Runs a function on the shell's UI thread.</summary>
		public T Ui<T>(Func<T> function)
		{
			return (T)Form.Invoke(function);
		}

		public void Ui(Action action)
		{
			Form.Invoke(action);
		}

		/// <summary>The menu entry reached by a path of item names, e.g. "CRDatabaseMenu", "TasksMenu".</summary>
		public ToolStripMenuItem MenuItem(params string[] path)
		{
			return Ui(() =>
			{
				ToolStripItemCollection items = Form.MainMenuStrip.Items;
				ToolStripMenuItem item = null;
				foreach (string name in path)
				{
					item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Name == name);
					if (item == null)
						return null;
					items = item.DropDownItems;
				}
				return item;
			});
		}

		private void OnMessage(object sender, MessageEventArgs e)
		{
			lock (Messages)
				Messages.Add(e.Text);
			e.Answer = !closing;
		}

		/// <summary>Polls on the UI thread until the probe returns a value.</summary>
		public T WaitFor<T>(Func<T> probe) where T : class
		{
			for (int i = 0; i < 600; i++)
			{
				T value = Ui(probe);
				if (value != null)
					return value;
				Thread.Sleep(100);
			}
			throw new TimeoutException("The shell did not get there.");
		}

		/// <summary>Waits for a shown form of the type, such as the dialog that a click opens.</summary>
		public T WaitForForm<T>() where T : Form
		{
			return WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
		}

		/// <summary>Waits until the form has closed and, when it was shown as a dialog, its loop has ended.</summary>
		public void WaitUntilClosed(Form form)
		{
			WaitFor(() => Application.OpenForms.Cast<Form>().Contains(form) || form.Modal ? null : form);
		}

		/// <summary>Clicks Tools > Options without waiting (the dialog is modal) and waits for the dialog.</summary>
		public Form OpenOptions()
		{
			Form.BeginInvoke((Action)MenuItem("CRToolsMenu", "Options").PerformClick);
			return WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Options"));
		}

		/// <summary>Clicks the wizard's Cancel (Close on its finish page; the shell says yes when it asks whether to
		/// cancel) and waits for the wizard to end.</summary>
		public void CloseWizard(Devart.Shell.Wizards.WizardForm wizard)
		{
			Ui(() => ((Button)wizard.CancelButton).PerformClick());
			WaitFor(() => wizard.IsDisposed ? wizard : null);
		}

		/// <summary>Waits for the next message the shell shows.</summary>
		public string WaitForMessage(int count = 1)
		{
			return WaitFor(() => { lock (Messages) return Messages.Count >= count ? Messages[count - 1] : null; });
		}

		public void Dispose()
		{
			closing = true;
			// A dialog that a test has just closed may still be waiting in its loop for its next message, and a main window
			// closed from inside that loop ends without ending the program's loop; so it is closed only from the program's
			// own loop, and asked again until the shell has ended.
			for (int i = 0; i < 60 && Form != null && !thread.Join(i == 0 ? 0 : 500); i++)
			{
				try
				{
					Ui(() =>
					{
						if (new System.Diagnostics.StackTrace().GetFrames().Count(f => f.GetMethod().Name == "RunLoop") == 1)
							Form.Close();
					});
				}
				catch (InvalidOperationException)
				{
					// The window is gone as the shell ends.
				}
			}
			MessageService.Showing -= OnMessage;
			Licensing.ActivationLicenseProvider.SetTestLicenseState(false);
			if (failure != null)
				throw new InvalidOperationException("The shell failed.", failure);
		}
	}

	internal static class ControlSearch
	{
		/// <summary>The first control of the type (and name) in the tree of a control, the control itself first.</summary>
		internal static T Find<T>(Control root, string name = null) where T : Control
		{
			return root is T && (name == null || root.Name == name) ? (T)root : root.Controls.Cast<Control>().Select(c => Find<T>(c, name)).FirstOrDefault(c => c != null);
		}
	}

	/// <summary>The shipped product information under another edition.</summary>
	internal sealed class EditionProductInfo : Devart.SytaTor.Trial.TrialProductInfo
	{
		private readonly string edition;

		public EditionProductInfo(string edition)
		{
			this.edition = edition;
		}

		public override string GetString(string name)
		{
			return name == "ProductEditionSite" ? edition : base.GetString(name);
		}
	}
}
