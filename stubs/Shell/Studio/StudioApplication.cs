// Stand-in for the maker's IDE shell framework (Devart.Shell.Studio): the studio application. It
// fills ServiceManager, installs the edition's features, loads the program's modules and IoC
// registrations, builds the command bars and runs the main form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Devart.Shell.Integration.Interfaces;

namespace Devart.Shell.Studio
{
	/// <summary>What the studio is started with.</summary>
	public class StudioInitParameters
	{
		public StudioInitParameters(IProductInfo productInfo)
		{
			ProductInfo = productInfo;
		}

		public IProductInfo ProductInfo { get; private set; }
		public string ApplicationName { get; set; }
		public string MainFormCaption { get; set; }
		public Assembly DefaultLayoutResourceAssembly { get; set; }
		public string DefaultLayoutResourceName { get; set; }
		/// <summary>The user's settings folder; by default a folder named after the application in the user's application data.</summary>
		public string ConfigFolder { get; set; }
		/// <summary>The command line; by default the process's.</summary>
		public string[] CommandLine { get; set; }
	}

	public class StudioApplication : IShell, IModuleService, IDisposable
	{
		/// <summary>The shell's start page tool window.</summary>
		public static readonly Guid StartPageId = new Guid("22FAD0BA-CC6D-49EE-9C0C-0A12BA977E93");

		/// <summary>The object search tool window.</summary>
		public static readonly Guid SqlSearchId = new Guid("B40D5583-8019-491C-B9F3-C558019EA512");

		private readonly StudioInitParameters parameters;
		private readonly Dictionary<Guid, IModule> modules = new Dictionary<Guid, IModule>();
		private readonly ShellCommandTarget commandTarget = new ShellCommandTarget();
		private CommandService commands;
		private CommandBarService commandBars;
		private WindowService windows;
		private MainForm mainForm;

		protected StudioApplication(StudioInitParameters parameters)
		{
			this.parameters = parameters;
		}

		public event IdeClosingEventHandler IdeClosing;

		/// <summary>Raised once the main window is shown and the start's layout applied.</summary>
		public event EventHandler IdeStarted;

		public IProductInfo ProductInfo
		{
			get { return parameters.ProductInfo; }
		}

		public IdeType IdeType
		{
			get { return IdeType.SytaTorStudio; }
		}

		public string ConfigFolder
		{
			get { return parameters.ConfigFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), parameters.ApplicationName ?? "Studio"); }
		}

		public CultureInfo LocaleInfo
		{
			get { return CultureInfo.CurrentUICulture; }
		}

		public string GetRegistryRoot()
		{
			return @"Software\" + (parameters.ApplicationName ?? "Studio");
		}

		public string GetRegistryRoot(Microsoft.Win32.RegistryHive hive)
		{
			return GetRegistryRoot() + @"\";
		}

		/// <summary>Where the shell's own handlers are registered.</summary>
		protected ICommandTarget CommandTarget
		{
			get { return commandTarget; }
		}

		/// <summary>The modules of the program, by id.</summary>
		protected IEnumerable<IModule> Modules
		{
			get { return modules.Values; }
		}

		public bool IsModuleRegistered(Guid id)
		{
			return modules.ContainsKey(id);
		}

		public IModule LoadModule(Guid id)
		{
			IModule module;
			return modules.TryGetValue(id, out module) ? module : null;
		}

		public object GetModuleService(Guid serviceId)
		{
			return modules.Values.Select(m => m.GetService(serviceId)).FirstOrDefault(s => s != null);
		}

		/// <summary>Installs the features of the edition.</summary>
		protected virtual void InitializeFeatures(IFeaturesContainer featuresContainer)
		{
		}

		/// <summary>Adds the standard menus, toolbars and the shell's own commands.</summary>
		public virtual void RegisterCommands(ICommandsIntegration commandsIntegration)
		{
			ICommandBarService bars = ServiceManager.CommandBars;
			bars.AddCommandBar(CommandBarType.Menu, "CRMainMenu", null, null, 0, true, null, null, Guid.Empty);
			string[,] menus =
			{
				{ "CRFileMenu", "&File" }, { "CREditMenu", "&Edit" }, { "CRViewMenu", "&View" }, { "CRDatabaseMenu", "&Database" },
				{ "CRSqlMenu", "&SQL" }, { "CRToolsMenu", "&Tools" }, { "CRWindowMenu", "&Window" }, { "CRHelpMenu", "&Help" }
			};
			for (int i = 0; i < menus.GetLength(0); i++)
				bars.AddCommandBar(CommandBarType.Menu, menus[i, 0], menus[i, 1], "CRMainMenu", (i + 1) * 100, true, null, null, Guid.Empty);
			bars.AddCommandBar(CommandBarType.Menu, "CRFileNew", "&New", "CRFileMenu", 10, true, null, null, Guid.Empty);
			bars.AddCommandBar(CommandBarType.Menu, "TasksMenu", "&Tasks", "CRDatabaseMenu", 1000, true, null, null, Guid.Empty);
			bars.AddCommandBar(CommandBarType.ToolBar, "ToolbarStandard", "Standard", null, 1, true, null, null, Guid.Empty);

			AddShellCommand("Open", "&Open...", "CRFileMenu", 20, (ICommand c, ref CommandStatus s, object i) => OpenFile(i as string));
			AddShellCommand("Save", "&Save", "CRFileMenu", 30, (ICommand c, ref CommandStatus s, object i) => SaveDocument(false, i as string));
			AddShellCommand("SaveAs", "Save &As...", "CRFileMenu", 35, (ICommand c, ref CommandStatus s, object i) => SaveDocument(true, i as string));
			AddShellCommand("Exit", "E&xit", "CRFileMenu", 9000, (ICommand c, ref CommandStatus s, object i) => mainForm.Close());
			AddShellCommand("ShowStartPage", "&Start Page", "CRViewMenu", 10, (ICommand c, ref CommandStatus s, object i) => ShowStartPage());
			AddShellCommand("ObjectSearch", "Object &Search", "CRViewMenu", 15, (ICommand c, ref CommandStatus s, object i) => ShowToolWindow(SqlSearchId));
			AddShellCommand("ShowOutput", "&Output", "CRViewMenu", 20, (ICommand c, ref CommandStatus s, object i) => ServiceManager.Output.Window.Activate());
			AddShellCommand("ShowErrorList", "&Error List", "CRViewMenu", 25, (ICommand c, ref CommandStatus s, object i) => ServiceManager.ErrorList.Window.Activate());
			AddShellCommand("Options", "&Options...", "CRToolsMenu", 9000, (ICommand c, ref CommandStatus s, object i) => { using (var form = new OptionsForm()) form.ShowDialog(mainForm); });
			AddShellCommand("ResetWindowsLayout", "&Reset Window Layout", "CRWindowMenu", 10, (ICommand c, ref CommandStatus s, object i) => ResetWindowLayout());
			// The shell's edit commands that documents handle and place (a context menu's Copy and Select All).
			commands.AddCommand("Copy", "Standard", "Shell", "&Copy", null, -1);
			commands.AddCommand("SelectAll", "Standard", "Shell", "Select &All", null, -1);
		}

		/// <summary>Adds a command of the shell's Standard group to a bar, handled by the shell.</summary>
		protected void AddShellCommand(string name, string text, string bar, int order, CommandHandler invoke)
		{
			AddShellCommand("Standard", name, text, bar, order, invoke);
		}

		/// <summary>Adds a command of a group to a bar, handled by the shell.</summary>
		protected void AddShellCommand(string group, string name, string text, string bar, int order, CommandHandler invoke)
		{
			commands.AddCommand(name, group, "Shell", text, null, -1);
			commandTarget.RegisterCommandHandlers(name, group, invoke, null);
			ServiceManager.CommandBars.AddBarControl(CommandBarControlType.Menu, name, group, bar, order);
		}

		/// <summary>Registers the handlers of the shell's own commands.</summary>
		protected virtual void RegisterCommandHandlers()
		{
		}

		/// <summary>What the command-line provider returned, when the studio ran one.</summary>
		public int ExitCode { get; private set; }

		/// <summary>
		/// Builds the shell, then runs the command line's provider when the command line names one,
		/// else opens the main window and runs it until it is closed.
		/// </summary>
		public void Start()
		{
			ServiceManager.Reset();
			ServiceManager.Shell = this;
			ServiceManager.Modules = this;
			ServiceManager.Messages = new MessageService(parameters.ApplicationName);
			ServiceManager.VisualStyle = new VisualStyleService();
			ServiceManager.AddService<IVisualStyleService>(ServiceManager.VisualStyle);
			ServiceManager.AddService<IErrorReportService>(new ErrorReportService());
			Assembly assembly = GetType().Assembly;

			var features = new FeaturesContainer();
			InitializeFeatures(features);
			ServiceManager.Features = features;

			var container = new IocContainer();
			ServiceManager.Container = container;
			foreach (string feature in features.Names)
				container.RegisterName(typeof(IFeature), feature);
			container.RegisterModules(assembly);

			foreach (Type type in AssemblyTypes.Of(assembly).Where(t => typeof(IModule).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.GetConstructor(Type.EmptyTypes) != null))
				modules[type.GUID] = (IModule)Activator.CreateInstance(type);

			commands = new CommandService(Targets, id => LoadModule(id) as ICommandTarget);
			commandBars = new CommandBarService(commands);
			ServiceManager.Commands = commands;
			ServiceManager.CommandBars = commandBars;
			ServiceManager.AddService<IUIContextsService>(commandBars);
			windows = new WindowService(assembly, () => modules.Values);
			ServiceManager.Windows = windows;
			var options = new OptionService(() => modules.Values.OfType<IOptionProvider>());
			Type shellOptions = AssemblyTypes.Of(assembly).FirstOrDefault(t => typeof(StudioShellOptionGroup).IsAssignableFrom(t) && !t.IsAbstract);
			options.Add(shellOptions == null ? new StudioShellOptionGroup() : (IOptionGroup)Activator.CreateInstance(shellOptions, true));
			ServiceManager.Options = options;
			ServiceManager.Images = new ImageService();
			ServiceManager.AddService<IImageRepository>(ServiceManager.Images);
			ServiceManager.Output = new OutputService(windows);
			ServiceManager.ErrorList = new ErrorListService(windows);
			ServiceManager.Help = new HelpService();
			ServiceManager.Documents = new DocumentService(windows);
			ServiceManager.UIShell = new UIShell(assembly);
			ServiceManager.Wait = new WaitService();
			ServiceManager.StatusBar = new StatusBarService();
			var shortcuts = new ShortcutService(assembly);
			ServiceManager.AddService<IShortcutService>(shortcuts);

			RegisterCommands(commands);
			// A module that fails to attach (e.g. refused by the licence) is reported and left out.
			foreach (KeyValuePair<Guid, IModule> module in modules.ToList())
				try
				{
					module.Value.Attach();
				}
				catch (Exception e)
				{
					modules.Remove(module.Key);
					ServiceManager.Output.OutputString(string.Format("The module {0} was not loaded: {1}{2}", module.Value.GetType().Name, e.Message, Environment.NewLine));
				}
			RegisterCommandHandlers();
			foreach (IModule module in modules.Values)
				module.SetupUI();

			var commandLine = new CommandLine(parameters.CommandLine ?? Environment.GetCommandLineArgs().Skip(1).ToArray());
			if (commandLine.Argument != null)
			{
				Environment.ExitCode = ExitCode = RunCommandLine(assembly, commandLine);
				return;
			}

			using (mainForm = new MainForm(commandBars, commands, parameters.MainFormCaption ?? parameters.ApplicationName, ProductInfo.Icon))
			{
				ServiceManager.MainWindow = mainForm;
				ServiceManager.SyncInvoke = mainForm;
				windows.Host = mainForm;
				mainForm.Shown += (s, e) => OnShown();
				mainForm.FormClosing += (s, e) => { bool cancel = !SaveDocuments(); if (!cancel) IdeClosing?.Invoke(ref cancel); e.Cancel = cancel; if (!cancel) CloseDocuments(); };
				// An exception that a part's control lets out of its event is shown as the shell shows errors.
				System.Threading.ThreadExceptionEventHandler report = (s, e) => ServiceManager.HandleException(mainForm, e.Exception);
				Application.ThreadException += report;
				try
				{
					Application.Run(mainForm);
				}
				finally
				{
					Application.ThreadException -= report;
				}
			}
			foreach (IModule module in modules.Values)
				module.Detach();
		}

		/// <summary>Hands the command line to the provider registered for its argument.</summary>
		private static int RunCommandLine(Assembly assembly, CommandLine commandLine)
		{
			Type type = AssemblyTypes.Of(assembly).FirstOrDefault(t => typeof(ICommandLineProvider).IsAssignableFrom(t)
				&& t.GetCustomAttributes(typeof(CommandLineProviderAttribute), false).Cast<CommandLineProviderAttribute>().Any(a => string.Equals(a.Argument, commandLine.Argument, StringComparison.OrdinalIgnoreCase)));
			if (type == null)
			{
				Console.Error.WriteLine("Unknown command-line argument: /" + commandLine.Argument);
				return 2;
			}
			var provider = (ICommandLineProvider)Activator.CreateInstance(type, true);
			try
			{
				return provider.DoWork(commandLine);
			}
			catch (CommandLineUsageException e)
			{
				Console.Error.WriteLine(e.Message);
				foreach (var option in provider.GetOptionsDescription(commandLine.Argument, CommandLineOutputFormatType.Console))
					Console.Error.WriteLine("  /{0}: {1}", option.Key, option.Value);
				return 2;
			}
		}

		private void OnShown()
		{
			ApplyDefaultLayout();
			if (Equals(ServiceManager.Options.GetValue("Shell", "StartupAction"), StartupAction.ShowStartPage))
				ShowStartPage();
			EventHandler started = IdeStarted;
			if (started != null)
				started(this, EventArgs.Empty);
			// Mono's WindowsFormsSynchronizationContext posts to the first UI thread of the process (and
			// each new control installs it again), so once the shell has started, its UI thread posts to
			// the shell's own main window. Set before IdeStarted, it kept the service host (opened then)
			// from closing.
			WindowsFormsSynchronizationContext.AutoInstall = false;
			System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowSynchronizationContext(mainForm));
		}

		private void ShowStartPage()
		{
			ShowToolWindow(StartPageId);
		}

		private void ShowToolWindow(Guid id)
		{
			IToolWindow window = windows.FindToolWindow(id);
			if (window != null)
				window.Activate();
		}

		/// <summary>Shows the tool windows that the default layout lists.</summary>
		private void ApplyDefaultLayout()
		{
			Assembly assembly = parameters.DefaultLayoutResourceAssembly;
			Stream stream = assembly == null ? null : assembly.GetManifestResourceStream(parameters.DefaultLayoutResourceName ?? string.Empty);
			if (stream == null)
				return;
			using (stream)
				foreach (XElement element in XDocument.Load(stream).Descendants("ToolWindow"))
				{
					IToolWindow window = windows.FindToolWindow(new Guid((string)element.Attribute("Id")));
					if (window != null)
						window.Show();
				}
		}

		/// <summary>Resets the window layout through the user settings that the program exports.</summary>
		private void ResetWindowLayout()
		{
			foreach (IUserSettings settings in UserSettings.Load(GetType().Assembly))
				settings.Reset();
		}

		/// <summary>Opens the file (asked for when none is given) in a document of the factory of its extension.</summary>
		private void OpenFile(string fileName)
		{
			if (fileName == null)
				using (var dialog = new OpenFileDialog { Filter = ServiceManager.Documents.FileFilter })
				{
					if (dialog.ShowDialog(mainForm) != DialogResult.OK)
						return;
					fileName = dialog.FileName;
				}
			if (ServiceManager.Documents.OpenDocument(fileName) == null)
				ServiceManager.Messages.ShowError(mainForm, string.Format("No document opens the file '{0}'.", fileName));
		}

		/// <summary>Saves the active document to the file given, to its own file, or to one asked for (always with Save As); false when the file dialog is cancelled.</summary>
		private bool SaveDocument(bool saveAs, string fileName)
		{
			var document = mainForm.ActiveDocument as IPersistentDocument;
			if (document == null)
				return true;
			if (fileName == null && !saveAs)
				fileName = document.FileName;
			if (fileName == null)
				using (var dialog = new SaveFileDialog { Filter = ServiceManager.Documents.FileFilter })
				{
					if (dialog.ShowDialog(mainForm) != DialogResult.OK)
						return false;
					fileName = dialog.FileName;
				}
			document.Save(fileName);
			document.Window.OnDocumentStateChanged();
			return true;
		}

		/// <summary>
		/// As the main window closes, saves each changed document that a file keeps (or will) when the user says so;
		/// false when a save is cancelled, which keeps the window open with its documents.
		/// </summary>
		private bool SaveDocuments()
		{
			foreach (IDocument document in ServiceManager.Documents.ToList())
			{
				var persistent = document as IPersistentDocument;
				if (persistent != null && persistent.Modified && ServiceManager.Messages.AskQuestionFormatted(mainForm, "Save the changes of {0}?", document.Name))
				{
					document.Window.Activate();
					if (!SaveDocument(false, null))
						return false;
				}
			}
			return true;
		}

		/// <summary>Closes the documents as the main window closes (their tabs go with it).</summary>
		private void CloseDocuments()
		{
			foreach (IDocument document in ServiceManager.Documents.ToList())
				windows.Close(document);
		}

		/// <summary>The command targets in routing order: the active window, the modules, the shell.</summary>
		private IEnumerable<ICommandTarget> Targets()
		{
			if (mainForm != null && mainForm.ActiveTarget != null)
				yield return mainForm.ActiveTarget;
			foreach (ICommandTarget target in modules.Values.OfType<ICommandTarget>())
				yield return target;
			yield return commandTarget;
		}

		public void Dispose()
		{
			Dispose(true);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>Runs posted work on the UI thread of a window.</summary>
		private sealed class WindowSynchronizationContext : System.Threading.SynchronizationContext
		{
			private readonly Control window;

			public WindowSynchronizationContext(Control window)
			{
				this.window = window;
			}

			public override void Post(System.Threading.SendOrPostCallback d, object state)
			{
				window.BeginInvoke(d, state);
			}

			public override void Send(System.Threading.SendOrPostCallback d, object state)
			{
				window.Invoke(d, state);
			}

			public override System.Threading.SynchronizationContext CreateCopy()
			{
				return this;
			}
		}

		/// <summary>The shell's target: registering a handler here defines the command.</summary>
		private sealed class ShellCommandTarget : CommandTargetHelper
		{
			public override void RegisterCommandHandlers(string commandName, string commandGroup, CommandHandler invoke, CommandHandler update)
			{
				base.RegisterCommandHandlers(commandName, commandGroup, invoke, update);
				if (ServiceManager.Commands.FindCommand(commandGroup, commandName) == null)
					ServiceManager.Commands.AddCommand(commandName, commandGroup, "Shell", commandName, null, -1);
			}
		}
	}
}
