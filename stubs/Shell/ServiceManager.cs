// Stand-in for the maker's IDE shell framework (Devart.Shell): the service locator through which
// every part reaches the running shell. The studio application fills it at start.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Devart.Shell.Integration.Interfaces
{
	/// <summary>What the shell hands to the product while it registers its commands.</summary>
	public interface ICommandsIntegration
	{
	}
}

namespace Devart.Shell
{
	/// <summary>Runs delegates on the shell's UI thread.</summary>
	public interface ISynchronizeInvokeEx : ISynchronizeInvoke
	{
	}

	public static class ServiceManager
	{
		private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

		public static IShell Shell { get; internal set; }
		public static IFeatureService Features { get; internal set; }
		public static ICommandService Commands { get; internal set; }
		public static ICommandBarService CommandBars { get; internal set; }
		public static IocContainer Container { get; internal set; }
		public static IModuleService Modules { get; internal set; }
		public static IWindowService Windows { get; internal set; }
		public static IMessageService Messages { get; internal set; }
		public static IOptionService Options { get; internal set; }
		public static IImageRepository Images { get; internal set; }
		public static IOutputService Output { get; internal set; }
		public static IErrorListService ErrorList { get; internal set; }
		public static IDocumentService Documents { get; internal set; }
		public static IUIShell UIShell { get; internal set; }
		public static IWaitService Wait { get; internal set; }
		public static Form MainWindow { get; internal set; }
		public static ISynchronizeInvokeEx SyncInvoke { get; internal set; }
		public static IHelpService Help { get; internal set; }
		public static IAsyncOperationService AsyncOperations { get; } = new AsyncOperationService();
		public static IStatusBarService StatusBar { get; internal set; }
		/// <summary>The shell's skin: the default style, whose colours are the system's.</summary>
		public static IVisualStyleService VisualStyle { get; internal set; }

		/// <summary>Shows an exception that a part did not expect, on the UI thread; a cancellation is not shown.</summary>
		public static void HandleExceptionThreadSafe(object sender, Exception exception)
		{
			if (exception is OperationCanceledException)
				return;
			Action show = () => Messages.ShowError(Windows == null ? null : Windows.DialogOwner, exception);
			if (SyncInvoke != null && SyncInvoke.InvokeRequired)
				SyncInvoke.Invoke(show, null);
			else
				show();
		}

		/// <summary>The container of a data provider; here every provider shares the shell's container.</summary>
		public static IIocContainer GetContainer(Guid providerId)
		{
			return Container;
		}

		public static void TraceException(object sender, Exception exception)
		{
			Common.Tracer.WriteException(exception);
		}

		/// <summary>Shows an error that a handler has caught.</summary>
		public static void HandleException(object sender, Exception exception)
		{
			if (Messages != null)
				Messages.ShowError(sender as IWin32Window, exception);
		}

		public static T GetService<T>() where T : class
		{
			return TryGetService<T>();
		}

		public static T TryGetService<T>() where T : class
		{
			object service;
			if (services.TryGetValue(typeof(T), out service))
				return (T)service;
			if (Container != null && Container.IsRegistered<T>())
				return Container.Resolve<T>();
			return Modules == null ? null : Modules.GetModuleService(typeof(T).GUID) as T;
		}

		public static void AddService<T>(T service) where T : class
		{
			services[typeof(T)] = service;
		}

		internal static void Reset()
		{
			services.Clear();
			Shell = null;
			Features = null;
			Commands = null;
			CommandBars = null;
			Container = null;
			Modules = null;
			Windows = null;
			Messages = null;
			Options = null;
			Images = null;
			Output = null;
			ErrorList = null;
			Documents = null;
			UIShell = null;
			Wait = null;
			MainWindow = null;
			SyncInvoke = null;
			StatusBar = null;
			Help = null;
		}
	}
}
