/*
 * Wizard page where the user picks the connection and database to install the test framework into.
 * The constructor fills the destination control from the wizard's current connection and database.
 * Each later edit in that control is written back to the wizard, refreshes the buttons and starts
 * an asynchronous check. That check loads the chosen database through the wizard's repository. If
 * a database comes back, a warning says the framework is already installed or that its version
 * conflicts. Whether Continue is enabled always follows wizard.IsValid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors;
using Devart.SytaTor.Controls;
using Devart.SytaTor.SqlServer;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Control = System.Windows.Forms.Control;
using PictureBox = System.Windows.Forms.PictureBox;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages
{
	internal class TargetPage : WizardPage
	{
		private readonly InstallTestFrameworkWizard wizard;
		private IContainer components;
		private DatabaseDestinationControl databaseDestinationControl;
		private PictureBox icon;
		private LabelControl errorMessage;
		private LoadingCircle waitControl;
		private ConnectionErrorBox errorBox;

		public TargetPage(IWizard wizard)
			: base(wizard)
		{
			// The cast throws InvalidCastException if the page is hosted by any other wizard type.
			this.wizard = (InstallTestFrameworkWizard)wizard;

			InitializeComponent();
			if (this.wizard.ConnectionSupport != null)
			{
				var connection = this.wizard.ConnectionSupport.DataConnection;
				var database = this.wizard.Database;
				databaseDestinationControl.SetProperty(DestinationProperty.Connection, connection);
				// An empty database name is not pushed, so the control keeps its own default
				// choice.
				if (!String.IsNullOrEmpty(database))
				{
					databaseDestinationControl.SetProperty(DestinationProperty.Database, database);
				}
			}

			icon.Image = SystemIcons.Warning.ToBitmap();
			errorBox.DestinationControl = databaseDestinationControl;
		}

		/// <summary>
		/// Reads and writes go straight through to the wizard, so the page keeps no copy of the
		/// connection.
		/// </summary>
		private IDataConnectionSupport Connection
		{
			get
			{
				return wizard.ConnectionSupport;
			}
			set
			{
				wizard.ConnectionSupport = value;
			}
		}

		#region Overrides

		protected override bool CanContinue
		{
			get
			{
				return wizard.IsValid;
			}
			// Assignments are ignored; the page cannot override the wizard's validity.
			set
			{
			}
		}

		protected override void LoadStateInternal(bool reload)
		{
			base.LoadStateInternal(reload);
			UpdateButtons();
		}

		#endregion Overrides

		/// <summary>
		/// Runs as async void, so the caller does not wait for it. The lookup runs only with a
		/// database name, a connection and a supported connection type. Repository errors are shown
		/// to the user and then treated as no database.
		/// </summary>
		private async void BeginCheckVersion()
		{
			if (!String.IsNullOrEmpty(wizard.Database)
				&& Connection != null
				&& FrameworkUtils.IsSupportedConnection(Connection))
			{
				waitControl.Visible = true;
				TestDatabaseModel database;
				try
				{
					database = await wizard.Repository.GetDatabase(Connection, wizard.Database);
				}
				catch (Exception ex)
				{
					ServiceManager.Messages.ShowError(this, ex);
					database = null;
				}
				waitControl.Visible = false;
				// The warning icon and message appear only when a database was returned; a null
				// result or a failure hides them.
				icon.Visible = errorMessage.Visible = (database != null);

				if (database != null)
				{
				    errorMessage.Visible = true;
					// A compatible version means the framework is already there; any other version
					// is reported as a conflict.
					if (FrameworkUtils.IsVersionСompatible(database.Version))
					{
						errorMessage.Text = TestSupportSR.FrameworkAlreadyInstalled;
					}
					else
					{
						errorMessage.Text = TestSupportSR.VersionConflict;
					}
				}
			}
			else
			{
				icon.Visible = errorMessage.Visible = false;
			}
		}

		private void databaseDestinationControl_PropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			if (e.PropertyId == DestinationProperty.Connection)
			{
				// A connection change stores the selected connection's ConnectionSupport, not the
				// connection object itself.
				Connection = ((IDataConnection)databaseDestinationControl.GetProperty(e.PropertyId)).ConnectionSupport;
			} 
			else if (e.PropertyId == DestinationProperty.Database)
			{
				wizard.Database = (string)databaseDestinationControl.GetProperty(e.PropertyId);
			}
			// Buttons are refreshed before the slower version check starts, so Continue reflects
			// the new choice at once.
			UpdateButtons();

			BeginCheckVersion();
		}

		#region Dispose

		/// <summary>
		/// Disposes the designer component container before base disposal.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.databaseDestinationControl = new Devart.SytaTor.Controls.DatabaseDestinationControl();
			this.icon = new System.Windows.Forms.PictureBox();
			this.errorMessage = new DevExpress.XtraEditors.LabelControl();
			this.waitControl = new Devart.Shell.Controls.LoadingCircle();
			this.errorBox = new Devart.SytaTor.TestSupport.SqlServer.UI.Wizards.Pages.ConnectionErrorBox();
			// 
			// databaseDestinationControl
			// 
			this.databaseDestinationControl.AllowChangeDatabase = true;
			this.databaseDestinationControl.AutoHeight = true;
			this.databaseDestinationControl.AllowEditConnections = true;
			this.databaseDestinationControl.Dock = System.Windows.Forms.DockStyle.Top;
			this.databaseDestinationControl.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.databaseDestinationControl.Name = "databaseDestinationControl";
			this.databaseDestinationControl.ScaleControls = false;
			this.databaseDestinationControl.ShowConnectionButtons = false;
			this.databaseDestinationControl.ShowServerVersion = false;
			this.databaseDestinationControl.TabIndex = 1;
			this.databaseDestinationControl.PropertyChanged += new System.EventHandler<Devart.Shell.PropertyChangedEventArgs<Devart.SytaTor.Controls.DestinationProperty>>(this.databaseDestinationControl_PropertyChanged);
			// 
			// errorBox
			// 
			this.errorBox.Name = "errorBox";
			this.errorBox.Location = new System.Drawing.Point(8, 170);
			this.errorBox.Visible = false;
			// 
			// waitControl
			// 
			this.waitControl.Active = true;
			this.waitControl.InnerCircleRadius = 7;
			this.waitControl.Location = new System.Drawing.Point(250, 172);
			this.waitControl.Name = "waitControl";
			this.waitControl.NumberSpoke = 12;
			this.waitControl.OuterCircleRadius = 12;
			this.waitControl.RotationSpeed = 60;
			this.waitControl.Size = new System.Drawing.Size(32, 32);
			this.waitControl.SpokeThickness = 2;
			this.waitControl.TabIndex = 1;
			this.waitControl.Visible = false;
			// 
			// icon
			// 
			this.icon.Name = "icon";
			this.icon.Location = new System.Drawing.Point(8, 170);
			this.icon.Size = new System.Drawing.Size(34, 34);
			this.icon.Visible = false;
			// 
			// errorMessage
			// 
			this.errorMessage.Name = "errorMessage";
			this.errorMessage.Location = new System.Drawing.Point(48, 172);
			this.errorMessage.Visible = false;
			this.errorMessage.Size = new Size(490, 50);
			this.errorMessage.AutoSizeMode = LabelAutoSizeMode.Vertical;
			// 
			// TargetPage
			// 
			this.Padding = new System.Windows.Forms.Padding(8);
			this.Controls.Add(this.databaseDestinationControl);
			this.Controls.Add(this.icon);
			this.Controls.Add(errorMessage);
			this.Controls.Add(this.waitControl);
			this.Controls.Add(this.errorBox);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

		}

		#endregion Component Designer generated code

		#endregion Dispose
	}
}
