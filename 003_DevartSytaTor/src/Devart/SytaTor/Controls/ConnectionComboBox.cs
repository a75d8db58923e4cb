using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// A box of the user's connections (of the provider, when one is set); its EditValue is the
	/// chosen IDataConnection.
	/// </summary>
	public class ConnectionComboBox : ComboBoxEdit
	{
		public ConnectionComboBox()
		{
			DisplayMember = "Name";
			DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		}

		public bool CanBeEmpty { get; set; }
		/// <summary>Held only: the box lists no active item to clear the choice on.</summary>
		public bool ClearOnActiveItem { get; set; }
		/// <summary>Held only: the page that holds the box binds its value.</summary>
		public bool UseBinding { get; set; }
		/// <summary>True once the connections are listed.</summary>
		public bool Initialized { get; set; }
		public Guid Provider { get; set; }
		/// <summary>Gives the connections to list instead of the user's, when set.</summary>
		public Func<IEnumerable<IDataConnection>> ObjectsGetter { get; set; }

		public void InitializeConnections()
		{
			IEnumerable<IDataConnection> connections = ObjectsGetter != null ? ObjectsGetter()
				: (IEnumerable<IDataConnection>)ServiceManager.GetService<IDataConnectionService>() ?? Enumerable.Empty<IDataConnection>();
			Items.Clear();
			foreach (IDataConnection connection in connections.Where(c => Provider == Guid.Empty || c.Provider == Provider))
				Items.Add(connection);
			Initialized = true;
		}
	}

	/// <summary>
	/// A box of the databases of a connection, read from the server the first time it drops down; the
	/// database's name is its text.
	/// </summary>
	public class DatabaseComboBox : ComboBoxEdit
	{
		private IDataConnectionSupport connectionSupport;
		private bool listing;

		public bool CanBeEmpty { get; set; }
		/// <summary>Held only: the box lists no active item to clear the choice on.</summary>
		public bool ClearOnActiveItem { get; set; }
		/// <summary>Held only: the page that holds the box binds its value.</summary>
		public bool UseBinding { get; set; }
		/// <summary>True once the databases are listed.</summary>
		public bool Initialized { get; set; }
		/// <summary>Gives the databases to list instead of the server's, when set.</summary>
		public Func<IEnumerable<string>> ObjectsGetter { get; set; }

		/// <summary>A new connection empties the list; it is read again when the box drops down.</summary>
		public IDataConnectionSupport ConnectionSupport
		{
			get { return connectionSupport; }
			set
			{
				connectionSupport = value;
				Items.Clear();
				Initialized = false;
			}
		}

		protected override void OnDropDown(EventArgs e)
		{
			if (!Initialized && (connectionSupport != null || ObjectsGetter != null))
			{
				string text = Text;
				if (ObjectsGetter == null)
					connectionSupport.Open();
				Items.AddRange((ObjectsGetter != null ? ObjectsGetter() : connectionSupport.GetDatabaseNames(false)).ToArray<object>());
				Initialized = true;
				listing = true;
				Text = text;
				listing = false;
			}
			base.OnDropDown(e);
		}

		/// <summary>Listing the databases keeps the chosen one: the selection that puts its text back is no change.</summary>
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			if (!listing)
				base.OnSelectedIndexChanged(e);
		}
	}
}
