using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.Shell.Controls;

namespace Presentation
{
	/// <summary>
	/// Watches the wizard's connection while it opens: the wizard's navigation stays off and the
	/// General view waits until the connection is open or has failed; then the view is made ready
	/// and what waited for the connection goes on.
	/// </summary>
	internal class StatusPoller
	{
		private readonly IWizardStep view;
		private readonly TraceWizardController controller;
		private readonly Timer timer = new Timer { Interval = 100 };
		private IDataConnection connection;
		private Exception error;
		private bool running;

		public StatusPoller(IWizardStep view, TraceWizardController controller)
		{
			this.view = view;
			this.controller = controller;
			timer.Tick += OnTick;
		}

		public bool IsRunning()
		{
			return running;
		}

		/// <summary>
		/// Starts watching the controller's current connection, opening it when it is closed.
		/// </summary>
		public void Start()
		{
			if (running || controller.GetConnection() == null)
				return;
			controller.SetNavigationEnabled(false);
			connection = controller.GetConnection();
			error = null;
			running = true;
			view.BeginWaiting();
			IDataConnectionSupport support = connection.ConnectionSupport;
			if (!support.IsOpen && !support.IsBusy)
			{
				support.OpenAsyncCompleted += OnOpenAsyncCompleted;
				support.OpenAsync();
			}
			timer.Start();
		}

		private void OnOpenAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			((IDataConnectionSupport)sender).OpenAsyncCompleted -= OnOpenAsyncCompleted;
			error = e.Error;
		}

		private void OnTick(object sender, EventArgs e)
		{
			if (connection.ConnectionSupport.IsBusy)
				return;
			timer.Stop();
			running = false;
			view.EndWaiting();
			if (controller.IsLoaded() || ((Control)view).IsDisposed)
				return;
			if (error != null)
			{
				controller.SetNavigationEnabled(true);
				controller.ShowErrorDialog(view, error);
				return;
			}
			controller.GetTraceSettings().UpdateSupportState();
			view.OnReady();
			controller.ApplyPendingChanges();
		}
	}
}
