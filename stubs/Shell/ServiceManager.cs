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
		public static IImageService Images { get; internal set; }
		public static IOutputService Output { get; internal set; }
		public static IErrorListService ErrorList { get; internal set; }
		public static IDocumentService Documents { get; internal set; }
		public static IUIShell UIShell { get; internal set; }
		public static IWaitService Wait { get; internal set; }
		public static Form MainWindow { get; internal set; }
		public static ISynchronizeInvoke SyncInvoke { get; internal set; }

		/// <summary>The shell's skin; this shell has none, so it is null and controls keep the system's colours.</summary>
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

		/// <summary>Records an exception that was handled, for those who trace the program.</summary>
		public static void TraceException(object sender, Exception exception)
		{
			System.Diagnostics.Trace.WriteLine(string.Format("{0}: {1}", sender == null ? null : sender.GetType().FullName, exception));
		}

		/// <summary>The container of a data provider; here every provider shares the shell's container.</summary>
		public static IIocContainer GetContainer(Guid providerId)
		{
			return Container;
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
			return Container != null && Container.IsRegistered<T>() ? Container.Resolve<T>() : null;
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
		}
	}
}
