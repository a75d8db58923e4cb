// Stand-in for the maker's IDE shell framework (Devart.Shell.Common.AsyncOperation): operations
// that do their work on a worker thread and report their end on the shell's UI thread.
using System;
using System.ComponentModel;
using System.Threading;

namespace Devart.Shell.Common.AsyncOperation
{
	/// <summary>An operation whose work asks from time to time whether it should stop.</summary>
	public interface IAsyncOperation
	{
		bool CancelRequested { get; }
	}

	/// <summary>
	/// Runs DoWork on a worker thread. Completed is raised on the UI thread (ServiceManager.SyncInvoke)
	/// with the error the work ended with, if any, and whether it was cancelled.
	/// </summary>
	public abstract class AsyncUIOperation : IAsyncOperation
	{
		protected string name;
		private volatile bool cancelRequested;

		public event AsyncCompletedEventHandler Completed;

		public string StatusText { get; set; }

		public bool CancelRequested
		{
			get { return cancelRequested; }
		}

		/// <summary>Starts the work; with wait, returns when it is done (the work must not wait for this thread then).</summary>
		public void Start(bool wait)
		{
			cancelRequested = false;
			var thread = new Thread(Run) { IsBackground = true, Name = name };
			thread.Start();
			if (wait)
				thread.Join();
		}

		public void Cancel()
		{
			DoCancel();
		}

		protected abstract void DoWork();

		protected virtual void DoCancel()
		{
			cancelRequested = true;
		}

		private void Run()
		{
			Exception error = null;
			try
			{
				DoWork();
			}
			catch (OperationCanceledException)
			{
				cancelRequested = true;
			}
			catch (Exception e)
			{
				error = e;
			}
			AsyncCompletedEventHandler handler = Completed;
			if (handler == null)
				return;
			var args = new AsyncCompletedEventArgs(error, cancelRequested, null);
			ISynchronizeInvoke sync = ServiceManager.SyncInvoke;
			if (sync != null && sync.InvokeRequired)
				sync.BeginInvoke(handler, new object[] { this, args });
			else
				handler(this, args);
		}
	}
}

namespace Devart.Shell.Common.AsyncOperation
{
	public class AsyncOperationEventArgs : EventArgs
	{
	}

	public class AsyncExceptionEventArgs : EventArgs
	{
		public AsyncExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// An operation on a worker thread that reports, on the UI thread, Failed with the exception its
	/// work ended with, then Done; HasCompleted is true from then on.
	/// </summary>
	public abstract class AsyncOperation : AsyncUIOperation
	{
		protected AsyncOperation(string operationName)
		{
			name = operationName;
			Completed += (s, e) =>
			{
				if (e.Error != null)
					Failed?.Invoke(this, new AsyncExceptionEventArgs(e.Error));
				HasCompleted = true;
				Done?.Invoke(this, new AsyncOperationEventArgs());
			};
		}

		public bool HasCompleted { get; private set; }

		public event EventHandler<AsyncExceptionEventArgs> Failed;
		public event EventHandler<AsyncOperationEventArgs> Done;
	}
}
