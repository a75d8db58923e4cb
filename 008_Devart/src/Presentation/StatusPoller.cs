using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer;
using Devart.SytaTor.SqlServer.Trace.Views;
using Devart.Shell.Controls;

namespace Presentation
{
	/// <summary>
	/// Watches the wizard's connection while it opens: the wizard's navigation stays off and the
	/// General view waits until the connection is open or has failed; then the view is made ready
	/// (or the page shown by then is entered) and what waited for the connection goes on.
	/// </summary>
	internal class StatusPoller
	{
		private readonly IWizardStep view;
		private readonly TraceWizardController controller;
		private IDataConnection connection;
		private bool running;

		public StatusPoller(IWizardStep view, TraceWizardController controller)
		{
			this.view = view;
			this.controller = controller;
		}

		public bool IsRunning()
		{
			return running;
		}

		/// <summary>
		/// Starts watching the controller's current connection, opening it when it is closed; a
		/// connection that is open already is ready at once.
		/// </summary>
		public void Start()
		{
			if (running || controller.GetConnection() == null)
				return;
			controller.SetNavigationEnabled(false);
			connection = controller.GetConnection();
			running = true;
			view.BeginWaiting();
			IDataConnectionSupport support = connection.ConnectionSupport;
			if (support.IsOpen)
			{
				((Control)view).BeginInvoke((Action<Exception>)Done, (Exception)null);
				return;
			}
			support.OpenAsyncCompleted += OnOpenAsyncCompleted;
			if (!support.IsBusy)
				support.OpenAsync();
		}

		/// <summary>Comes on the thread that opened the connection; the rest goes on on the view's.</summary>
		private void OnOpenAsyncCompleted(object sender, AsyncCompletedEventArgs e)
		{
			((IDataConnectionSupport)sender).OpenAsyncCompleted -= OnOpenAsyncCompleted;
			var control = (Control)view;
			if (!control.IsDisposed)
				control.BeginInvoke((Action<Exception>)Done, e.Error);
		}

		private void Done(Exception error)
		{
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
			if (controller.GetTraceSettings().UpdateSupportState())
				controller.SetStartTraceEnabled(controller.CanApplySettings());
			else
				((GeneralView)controller.GetTraceSettings().GetView()).ShowConnectionError(SqlTraceSR.ServerNotSupportXEvents);
			// The user may have gone on meanwhile: the page shown then is entered now.
			IWizardStep current = controller.GetCurrentPageView();
			if (current == null || ReferenceEquals(current, view))
				view.OnReady();
			else
			{
				current.EndWaiting();
				current.OnEnter();
			}
			controller.ApplyPendingChanges();
		}
	}
}
