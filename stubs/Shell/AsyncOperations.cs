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

namespace Devart.Shell.Utils
{
	/// <summary>How an operation ended: the error its work ended with, if any, and whether it was cancelled.</summary>
	public class AsyncOperationEventArgs : EventArgs
	{
		public AsyncOperationEventArgs(Exception error, bool cancelled)
		{
			Error = error;
			Cancelled = cancelled;
		}

		public AsyncOperationEventArgs(AsyncOperation operation, Exception error, bool cancelled)
			: this(error, cancelled)
		{
			AsyncOperation = operation;
		}

		public Exception Error { get; private set; }
		public bool Cancelled { get; private set; }
		/// <summary>The operation that ended.</summary>
		public AsyncOperation AsyncOperation { get; private set; }
	}

	/// <summary>The exception an operation's work ended with.</summary>
	public class AsyncExceptionEventArgs : EventArgs
	{
		public AsyncExceptionEventArgs(Exception exception)
		{
			Exception = exception;
		}

		public Exception Exception { get; private set; }
	}

	/// <summary>
	/// An operation that is started on the UI thread (OnStart, which may cancel the start), does its
	/// work on a worker thread and ends on the UI thread (OnDone, which raises Failed when the work
	/// failed, then Done; HasCompleted is true from then on when the work neither failed nor was
	/// cancelled).
	/// </summary>
	public abstract class AsyncOperation : Common.AsyncOperation.AsyncUIOperation
	{
		protected AsyncOperation(object owner)
		{
			Completed += (s, e) => OnDone(new AsyncOperationEventArgs(this, e.Error, e.Cancelled));
		}

		public event EventHandler<AsyncOperationEventArgs> Done;
		public event EventHandler<AsyncExceptionEventArgs> Failed;

		/// <summary>True once the work has ended without an error and without being cancelled.</summary>
		public bool HasCompleted { get; private set; }

		public void Start()
		{
			var e = new CancelEventArgs();
			OnStart(e);
			if (!e.Cancel)
				Start(false);
		}

		protected virtual void OnStart(CancelEventArgs e)
		{
		}

		protected virtual void OnDone(AsyncOperationEventArgs e)
		{
			if (e.Error != null)
				Failed?.Invoke(this, new AsyncExceptionEventArgs(e.Error));
			HasCompleted = e.Error == null && !e.Cancelled;
			Done?.Invoke(this, e);
		}
	}
}
