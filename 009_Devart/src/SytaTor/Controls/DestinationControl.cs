/*
 * Lets a user choose a target connection, and in DatabaseDestinationControl also a database, and
 * reports each choice through PropertyChanged with a DestinationProperty. The first selection is
 * the explorer's current connection. It is made before the selection handler is attached, so
 * OnLoad raises the events instead, unless SetProperty has already picked a connection. The
 * derived control refills its databases before the base raises its events, so the list is filled
 * by the time handlers run.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Names which choice changed in PropertyChanged, and which value GetProperty and SetProperty
	/// read or write.
	/// </summary>
	public enum DestinationProperty
	{
		/// <summary>The chosen connection (IDataConnection).</summary>
		Connection,
		/// <summary>The chosen database (string).</summary>
		Database,
		/// <summary>The connection, raised after Connection once it is chosen (IDataConnection).</summary>
		DataConnection
	}

	/// <summary>
	/// Picks where a job goes: one of the user's connections, starting on the current one (told to
	/// the handlers as the control shows, unless a connection was set before).
	/// </summary>
	public class DestinationControl : UserControl
	{
		private readonly ComboBox connectionBox = new ComboBox { Name = "connection", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
		private readonly Label versionLabel = new Label { Name = "serverVersion", Dock = DockStyle.Top, AutoSize = true };
		private bool showServerVersion;
		private bool connectionSet;

		public DestinationControl()
		{
			// Top-docked controls are laid out from the last one added, so the caption label ends
			// up on top, then the connection box, then the version label.
			Controls.Add(versionLabel);
			Controls.Add(connectionBox);
			Controls.Add(new Label { Text = SR.DestinationControl_Connection, Dock = DockStyle.Top, AutoSize = true });
			var connections = ServiceManager.GetService<IDataConnectionService>();
			if (connections != null)
				connectionBox.Items.AddRange(connections.Cast<object>().ToArray());
			connectionBox.DisplayMember = "Name";
			IExplorerService explorer = ServiceManager.GetService<IExplorerService>();
			connectionBox.SelectedItem = explorer == null ? null : explorer.CurrentConnection;
			// Attached after the initial selection, so that selection raises no events here.
			connectionBox.SelectedIndexChanged += (s, e) => OnConnectionChanged();
			UpdateVersion();
		}

		public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> PropertyChanged;

		public bool AutoHeight { get; set; }
		public bool ScaleControls { get; set; }
		public bool ShowConnectionButtons { get; set; }
		public bool UseCustomActiveControlTracking { get; set; }

		/// <summary>Shows the version of the chosen connection's server (once it has been opened).</summary>
		public bool ShowServerVersion
		{
			get { return showServerVersion; }
			set
			{
				showServerVersion = value;
				UpdateVersion();
			}
		}

		protected IDataConnection Connection
		{
			get { return connectionBox.SelectedItem as IDataConnection; }
		}

		public virtual object GetProperty(DestinationProperty property)
		{
			// The base control has no database, so Database reads null; Connection and
			// DataConnection both return the selected connection.
			return property == DestinationProperty.Database ? null : Connection;
		}

		public virtual void SetProperty(DestinationProperty property, object value)
		{
			if (property == DestinationProperty.Database)
				return;
			// Any non-database property sets the connection and marks it as set, so OnLoad does
			// not raise the events again; the selection handler raises them if the item actually
			// changes.
			connectionSet = true;
			connectionBox.SelectedItem = value;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!connectionSet && Connection != null)
				OnConnectionChanged();
		}

		protected virtual void OnConnectionChanged()
		{
			UpdateVersion();
			OnPropertyChanged(DestinationProperty.Connection);
			OnPropertyChanged(DestinationProperty.DataConnection);
		}

		protected void OnPropertyChanged(DestinationProperty property)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs<DestinationProperty>(property));
		}

		private void UpdateVersion()
		{
			IDataConnectionSupport support = Connection == null ? null : Connection.ConnectionSupport;
			// Shown only when the flag is on and the connection is open; the text is updated even
			// while the label is hidden.
			versionLabel.Visible = showServerVersion && support != null && support.IsOpen;
			versionLabel.Text = support == null ? string.Empty : support.ServerVersion;
		}
	}

	/// <summary>
	/// Picks a connection and one of its server's databases (or a name typed in, when
	/// AllowChangeDatabase).
	/// </summary>
	public class DatabaseDestinationControl : DestinationControl
	{
		private readonly ComboBox databaseBox = new ComboBox { Name = "database", Dock = DockStyle.Top };

		public DatabaseDestinationControl()
		{
			Controls.Add(databaseBox);
			// Child index 0 is docked last, so the database box sits below everything, with its
			// label at index 1 directly above it.
			Controls.SetChildIndex(databaseBox, 0);
			var label = new Label { Text = SR.DestinationControl_Database, Dock = DockStyle.Top, AutoSize = true };
			Controls.Add(label);
			Controls.SetChildIndex(label, 1);
			// Every text change, whether typed or picked from the list, raises Database.
			databaseBox.TextChanged += (s, e) => OnPropertyChanged(DestinationProperty.Database);
			FillDatabases();
		}

		public bool AllowChangeDatabase
		{
			get { return databaseBox.DropDownStyle != ComboBoxStyle.DropDownList; }
			set { databaseBox.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList; }
		}

		public bool AllowEditConnections { get; set; }

		public override object GetProperty(DestinationProperty property)
		{
			// An empty text reads as null.
			return property == DestinationProperty.Database ? (string.IsNullOrEmpty(databaseBox.Text) ? null : databaseBox.Text) : base.GetProperty(property);
		}

		public override void SetProperty(DestinationProperty property, object value)
		{
			if (property == DestinationProperty.Database)
				databaseBox.Text = (string)value;
			else
				base.SetProperty(property, value);
		}

		protected override void OnConnectionChanged()
		{
			// Filling first opens the connection, so the base's UpdateVersion can then show the
			// server version.
			FillDatabases();
			base.OnConnectionChanged();
		}

		/// <summary>The databases of the chosen connection's server; the connection is opened to read them.</summary>
		private void FillDatabases()
		{
			databaseBox.Items.Clear();
			if (Connection == null)
				return;
			IDataConnectionSupport support = Connection.ConnectionSupport;
			// Nothing here catches an exception from opening or listing, so it reaches the
			// constructor or the selection change that started the fill.
			support.Open();
			databaseBox.Items.AddRange(support.GetDatabaseNames(true));
		}
	}
}
