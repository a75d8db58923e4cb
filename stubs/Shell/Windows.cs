// Stand-in for the maker's IDE shell framework (Devart.Shell): tool windows. A tool window is a
// control that a module creates (IModule.CreateToolWindowControl) or that the program marks with
// ToolWindowAttribute; the main form shows it as a tab.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Devart.Shell
{
	public interface IWindow
	{
		string Caption { get; set; }
		bool Visible { get; }
		void Show();
		void Hide();
		void Activate();
		void Close();
	}

	public interface IToolWindow : IWindow
	{
		Guid Id { get; }
		IToolWindowControl Control { get; }
		/// <summary>The control shown in the window.</summary>
		Control HostedControl { get; }
		/// <summary>The object the window is shown for (e.g. the one a command was run on).</summary>
		object SelectedObject { get; set; }
		/// <summary>Shows the window and leaves the active one active.</summary>
		void ShowNoActivate();
	}

	/// <summary>The content of a tool window.</summary>
	public interface IToolWindowControl
	{
		Control Control { get; }
		IToolWindow Window { get; set; }
	}

	/// <summary>Marks a tool window control that the shell creates by the window id.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ToolWindowAttribute : Attribute
	{
		/// <summary>The name of the caption in the Resource class.</summary>
		public string Name { get; set; }
		public Type Resource { get; set; }
		public string Id { get; set; }
		public int ImageId { get; set; }
	}

	/// <summary>How the shell lays out a tool window at start.</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ToolWindowLayoutAttribute : Attribute
	{
		public bool RestoreVisibility { get; set; }
		public bool Pinned { get; set; }
	}

	public interface IWindowService
	{
		IToolWindow FindToolWindow(Guid id);
		IWin32Window DialogOwner { get; }
		IEnumerable<IToolWindow> ToolWindows { get; }
		/// <summary>Opens a window for the document and shows it, or returns the one it has.</summary>
		IDocumentWindow CreateDocumentWindow(IDocument document);
		/// <summary>Closes every tool window and returns to the layout of the start.</summary>
		bool ResetLayout();
	}

	internal sealed class ToolWindow : IToolWindow
	{
		private readonly WindowService owner;

		public ToolWindow(WindowService owner, Guid id, IToolWindowControl control, string caption)
		{
			this.owner = owner;
			Id = id;
			Control = control;
			Caption = caption;
			control.Window = this;
		}

		public Guid Id { get; private set; }
		public IToolWindowControl Control { get; private set; }
		public Control HostedControl { get { return Control.Control; } }
		public object SelectedObject { get; set; }
		public string Caption { get; set; }
		public bool Visible { get; internal set; }

		public void Show()
		{
			owner.Host.ShowWindow(this, false);
		}

		public void ShowNoActivate()
		{
			Show();
		}

		public void Activate()
		{
			owner.Host.ShowWindow(this, true);
		}

		public void Hide()
		{
			owner.Host.HideWindow(this);
		}

		public void Close()
		{
			Hide();
		}
	}

	/// <summary>What the main form does for the windows.</summary>
	internal interface IWindowHost
	{
		void ShowWindow(IToolWindow window, bool activate);
		void HideWindow(IToolWindow window);
		IWin32Window Owner { get; }
		/// <summary>The window of the selected tab.</summary>
		IWindow ActiveWindow { get; }
	}

	internal sealed class WindowService : IWindowService
	{
		private readonly Dictionary<Guid, ToolWindow> windows = new Dictionary<Guid, ToolWindow>();
		private readonly Assembly assembly;
		private readonly Func<IEnumerable<IModule>> modules;

		public WindowService(Assembly assembly, Func<IEnumerable<IModule>> modules)
		{
			this.assembly = assembly;
			this.modules = modules;
		}

		internal IWindowHost Host { get; set; }

		internal DocumentService Documents { get; set; }

		public IDocumentWindow CreateDocumentWindow(IDocument document)
		{
			if (document.Window == null)
			{
				var window = new DocumentWindow(this, document);
				var sql = document as SqlDocument;
				if (sql != null)
					sql.Window = window;
				var part = document as Document;
				if (part != null)
					part.Window = window;
				Documents.Add(document);
				window.Activate();
			}
			return document.Window;
		}

		internal void Close(IDocument document)
		{
			var sql = document as SqlDocument;
			if (sql != null)
				sql.Window = null;
			Documents.Remove(document);
			var part = document as Document;
			if (part != null)
			{
				SaveOptions options = SaveOptions.None;
				part.OnClosing(ref options);
				part.OnClose();
				part.Window = null;
				part.Dispose();
			}
		}

		public IWin32Window DialogOwner
		{
			get { return Host == null ? null : Host.Owner; }
		}

		public IEnumerable<IToolWindow> ToolWindows
		{
			get { return windows.Values; }
		}

		/// <summary>The window with the id; it is created on first use, hidden.</summary>
		public IToolWindow FindToolWindow(Guid id)
		{
			ToolWindow window;
			if (windows.TryGetValue(id, out window))
				return window;
			string caption = null;
			IToolWindowControl control = null;
			foreach (Type type in AssemblyTypes.Of(assembly))
			{
				var attribute = (ToolWindowAttribute)type.GetCustomAttributes(typeof(ToolWindowAttribute), false).FirstOrDefault();
				if (attribute != null && new Guid(attribute.Id) == id)
				{
					control = (IToolWindowControl)Activator.CreateInstance(type, true);
					caption = ResourceText(attribute.Resource, attribute.Name);
					break;
				}
			}
			if (control == null)
				control = modules().Select(m => CreateControl(m, id)).FirstOrDefault(c => c != null);
			if (control == null)
				return null;
			window = new ToolWindow(this, id, control, caption ?? control.Control.Text);
			windows.Add(id, window);
			return window;
		}

		/// <summary>The module's control of the window; a module that provides no tool windows may throw NotImplementedException.</summary>
		private static IToolWindowControl CreateControl(IModule module, Guid id)
		{
			try
			{
				return module.CreateToolWindowControl(id);
			}
			catch (NotImplementedException)
			{
				return null;
			}
		}

		/// <summary>Adds a window that the shell itself provides.</summary>
		internal IToolWindow Add(Guid id, IToolWindowControl control, string caption)
		{
			var window = new ToolWindow(this, id, control, caption);
			windows[id] = window;
			return window;
		}

		/// <summary>Reads a static text property of a resource class.</summary>
		internal static string ResourceText(Type resource, string name)
		{
			PropertyInfo property = resource == null || name == null ? null
				: resource.GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return property == null ? name : (string)property.GetValue(null, null);
		}

		public bool ResetLayout()
		{
			foreach (ToolWindow window in windows.Values.ToList())
				window.Hide();
			return true;
		}
	}
}

namespace Devart.Shell.Controls
{
	/// <summary>Base of the controls shown in tool windows.</summary>
	public class ToolWindowControl : UserControl, IToolWindowControl
	{
		Control IToolWindowControl.Control
		{
			get { return this; }
		}

		public IToolWindow Window { get; set; }

		/// <summary>The help topic of the window.</summary>
		public string HelpKeyword { get; set; }

		public virtual string ShortcutContext
		{
			get { return string.Empty; }
		}

		/// <summary>Runs a command the window handles; the base handles none.</summary>
		public virtual CommandStatus InvokeCommand(ICommand command, object parameter)
		{
			return CommandStatus.Unsupported;
		}

		public virtual CommandStatus UpdateCommand(ICommand command, object parameter)
		{
			return CommandStatus.Unsupported;
		}

		/// <summary>Takes the colours of the style.</summary>
		protected virtual void OnDefaultStyleChanged(IVisualStyleService visualStyleService)
		{
			BackColor = visualStyleService.GetColor(SkinColors.TSC_DocumentBackground);
		}
	}
}
