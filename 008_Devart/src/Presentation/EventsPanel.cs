using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Devart;
using Devart.SytaTor;
using Devart.SytaTor.SqlServer.Trace.Template;
using Devart.Shell.Controls;
using Enums;
using ExtendedEventsCatalog;

namespace Presentation
{
	/// <summary>
	/// The events of the wizard's Events page: loads the server's events on a background worker,
	/// keeps the checks across reloads and checks the events a template names.
	/// </summary>
	internal class EventsPanel : INotifyPropertyChanged
	{
		private readonly TraceWizardController presenter;
		private readonly BackgroundWorker worker;
		private IWizardStep view;
		private IDataConnection loadedConnection;
		private bool showOnlyCheckedEvents;

		public EventsPanel(TraceWizardController presenter)
		{
			Guard.ArgumentNotNull(presenter, "presenter");
			this.presenter = presenter;
			Events = new BindingList<EventItem>();
			worker = new BackgroundWorker { WorkerSupportsCancellation = true };
			worker.DoWork += OnDoWork;
			worker.RunWorkerCompleted += OnRunWorkerCompleted;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The events of the server once loaded; before that, the events a template or a saved
		/// session names. The list stays the same object, so the other pages may hold it.
		/// </summary>
		public BindingList<EventItem> Events { get; private set; }

		public bool ShowOnlyCheckedEvents
		{
			get { return showOnlyCheckedEvents; }
			set
			{
				if (showOnlyCheckedEvents == value)
					return;
				showOnlyCheckedEvents = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ShowOnlyCheckedEvents"));
			}
		}

		public IWizardStep GetAssociatedView()
		{
			return view;
		}

		public void SetAssociatedView(IWizardStep value)
		{
			view = value;
		}

		/// <summary>
		/// True once the events of the current connection are loaded from the server.
		/// </summary>
		public bool AreEventsLoaded()
		{
			return loadedConnection != null && ReferenceEquals(loadedConnection, presenter.GetConnection());
		}

		/// <summary>
		/// Whether the page has shown the server's events, so that its checks count.
		/// </summary>
		public bool IsActivateGroup()
		{
			return AreEventsLoaded();
		}

		public bool HasCheckedEvents()
		{
			return Events.Any(e => e.Checked);
		}

		public bool IsLoading()
		{
			return worker.IsBusy;
		}

		public void CancelLoading()
		{
			if (worker.IsBusy)
				worker.CancelAsync();
		}

		public void UncheckAll()
		{
			foreach (EventItem item in Events)
				item.Checked = false;
		}

		/// <summary>
		/// The event of the same package and name; the module is not compared.
		/// </summary>
		public EventItem FindEvent(XmlEvent xmlEvent)
		{
			string package = xmlEvent.Package == null ? null : xmlEvent.Package.Name;
			return Events.FirstOrDefault(e => string.Equals(e.GetPackageName(), package, StringComparison.Ordinal)
				&& string.Equals(e.SystemName, xmlEvent.Name, StringComparison.Ordinal));
		}

		/// <summary>
		/// Loads the server's events when they are not loaded for the connection, then checks the
		/// active template's events again; the view is made ready when done.
		/// </summary>
		public void CheckOwnEvents()
		{
			if (AreEventsLoaded())
			{
				ResetToDefaultSettings();
				Ready();
			}
			else
				LoadEvents();
		}

		/// <summary>
		/// Loads the server's events unless they are loaded for the connection.
		/// </summary>
		public void LoadEvents()
		{
			if (AreEventsLoaded())
			{
				Ready();
				return;
			}
			if (worker.IsBusy)
				return;
			view.BeginWaiting();
			presenter.SetNextButtonEnabled(false);
			worker.RunWorkerAsync(presenter.GetConnection());
		}

		/// <summary>
		/// Next is enabled while some event is checked, Start while the settings can be applied.
		/// </summary>
		public void PerformEventGroupChecking()
		{
			presenter.SetNextButtonEnabled(HasCheckedEvents());
			presenter.SetStartTraceEnabled(presenter.CanApplySettings());
		}

		/// <summary>
		/// Checks only the events of the active template, or else of the default template.
		/// </summary>
		internal void ResetToDefaultSettings()
		{
			ProfilerTemplate template = presenter.IsTemplateActive() ? (ProfilerTemplate)presenter.GetTraceSettings().GetSelectedTemplate()
				: presenter.GetTraceSettings().GetDefaultTemplate();
			if (template == null)
				return;
			UncheckAll();
			foreach (XmlEvent xmlEvent in template.Session.Events)
			{
				EventItem item = FindEvent(xmlEvent);
				if (item != null)
					item.Checked = true;
			}
		}

		private void Ready()
		{
			PerformEventGroupChecking();
			view.OnReady();
		}

		private void OnDoWork(object sender, DoWorkEventArgs e)
		{
			var connection = (IDataConnection)e.Argument;
			if (!connection.ConnectionSupport.IsOpen)
				connection.ConnectionSupport.Open();
			e.Result = new ExtendedEventsRepository(connection.ConnectionSupport).GetEvents().ToList();
			loadedConnection = connection;
			e.Cancel = ((BackgroundWorker)sender).CancellationPending;
		}

		/// <summary>
		/// The server's events replace the list, sorted by name; one that was checked before, by
		/// package and name, stays checked.
		/// </summary>
		private void OnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Cancelled || presenter.IsLoaded())
				return;
			view.EndWaiting();
			if (e.Error != null)
			{
				loadedConnection = null;
				presenter.ShowErrorDialog(view, e.Error);
				return;
			}
			var checkedEvents = Events.Where(i => i.Checked).ToList();
			Events.RaiseListChangedEvents = false;
			Events.Clear();
			foreach (EventKey key in ((List<EventKey>)e.Result).OrderBy(k => k.Name, StringComparer.Ordinal))
			{
				Events.Add(new EventItem(key, presenter.GetTemplateCatalog())
				{
					Checked = checkedEvents.Any(c => string.Equals(c.GetPackageName(), key.GetPackage().Name, StringComparison.Ordinal)
						&& string.Equals(c.SystemName, key.Name, StringComparison.Ordinal))
				});
			}
			Events.RaiseListChangedEvents = true;
			Events.ResetBindings();
			Ready();
		}
	}
}
