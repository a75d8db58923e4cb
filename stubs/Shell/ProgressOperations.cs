// Stand-in for the maker's IDE shell framework (Devart.Shell): operations that report progress
// while they work on a worker thread, and the target (the UI thread) that background jobs post to.
using System;
using System.ComponentModel;
using System.Threading;

namespace Devart.Shell
{
	public delegate void ProgressChangedHandler(int progress);

	public class OperationFailedEventArgs : EventArgs
	{
		public OperationFailedEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	/// <summary>Where background jobs post what the UI thread is to do.</summary>
	public interface IAsyncOperationService
	{
		ISynchronizeInvoke Target { get; }
	}

	internal sealed class AsyncOperationService : IAsyncOperationService
	{
		public ISynchronizeInvoke Target
		{
			get { return ServiceManager.SyncInvoke; }
		}
	}

	/// <summary>
	/// Runs DoWorkInternal on a worker thread: StartOperation before it, ProgressChanged as it
	/// reports, Failed with the exception it ends with, Done after it (all on the worker thread).
	/// </summary>
	public abstract class ProgressAsyncOperation
	{
		public event EventHandler StartOperation;
		public event ProgressChangedHandler ProgressChanged;
		public event EventHandler<OperationFailedEventArgs> Failed;
		public event EventHandler Done;

		/// <summary>The UI thread, to which handlers are posted.</summary>
		protected ISynchronizeInvoke Target
		{
			get { return ServiceManager.SyncInvoke; }
		}

		/// <summary>Starts the work; with wait, returns when it is done.</summary>
		public void Start(bool wait)
		{
			var thread = new Thread(Run) { IsBackground = true };
			thread.Start();
			if (wait)
				thread.Join();
		}

		protected abstract void DoWorkInternal();

		protected void OnProgressChanged(int progress)
		{
			ProgressChanged?.Invoke(progress);
		}

		/// <summary>Posts the handler to the UI thread.</summary>
		protected void FireAsync(Delegate handler, object sender, EventArgs e)
		{
			Target.BeginInvoke(handler, new[] { sender, e });
		}

		private void Run()
		{
			StartOperation?.Invoke(this, EventArgs.Empty);
			try
			{
				DoWorkInternal();
			}
			catch (Exception e)
			{
				Failed?.Invoke(this, new OperationFailedEventArgs(e));
			}
			finally
			{
				Done?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
