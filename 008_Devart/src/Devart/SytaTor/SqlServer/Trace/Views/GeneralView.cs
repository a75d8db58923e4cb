/*
 * Lets the user set the profiler trace's connection, template, trace file and stop time, mirroring
 * each control into the TraceViewModel taken from the TraceWizardController. OnReady copies the
 * model's values into the controls with the loading flag set, so the change handlers stay quiet,
 * and then applies them once. After that, every user change goes through Change, which writes the
 * model, refreshes the template description and calls Apply. Apply has the model update its state
 * and shows the trace file error. The Next button is enabled only when a connection is chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Presentation;
using ProfilerTemplates;
using TraceProfiler;

namespace Devart.SytaTor.SqlServer.Trace.Views
{
	/// <summary>
	/// The General page of the profiler wizard: the connection traced, the template whose events,
	/// actions, filters and columns the trace starts from, the trace file and the stop time.
	/// </summary>
	public class GeneralView : ScalableControl, IWizardStep, IWaitContainer
	{
		private readonly TableLayoutPanel layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, AutoSize = true };
		private readonly ComboBox cbConnection = new ComboBox { Name = "cbConnection", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill, DisplayMember = "Name" };
		private readonly Label lblConnectionError = new Label { Name = "lblConnectionError", AutoSize = true, ForeColor = Color.Red };
		private readonly CheckBox chkUseTemplate = new CheckBox { Name = "chkUseTemplate", AutoSize = true };
		private readonly ComboBox cbTemplate = new ComboBox { Name = "cbTemplate", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
		private readonly Label lblTemplateDescription = new Label { Name = "lblTemplateDescription", AutoSize = true };
		private readonly CheckBox chkUseTraceFile = new CheckBox { Name = "chkUseTraceFile", AutoSize = true };
		private readonly TextBox txtTraceFile = new TextBox { Name = "txtTraceFile", Dock = DockStyle.Fill };
		private readonly Button btnBrowse = new Button { Name = "btnBrowse", AutoSize = true };
		private readonly Label lblTraceFileError = new Label { Name = "lblTraceFileError", AutoSize = true, ForeColor = Color.Red };
		private readonly CheckBox chkStopTrace = new CheckBox { Name = "chkStopTrace", AutoSize = true };
		/// <summary>
		/// Uses the current culture's short date and long time patterns, so the stop time can be
		/// set as precisely as the long time pattern shows.
		/// </summary>
		private readonly DateTimePicker dtpStopAt = new DateTimePicker { Name = "dtpStopAt", Format = DateTimePickerFormat.Custom, CustomFormat = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + DateTimeFormatInfo.CurrentInfo.LongTimePattern };
		private TraceWizardController controller;
		private TraceViewModel settings;
		/// <summary>
		/// True while OnReady copies the model into the controls; Change ignores events during that
		/// time.
		/// </summary>
		private bool loading;

		public GeneralView()
		{
			Padding = new Padding(8);
			chkUseTemplate.Text = SqlTraceRes.GeneralView_chkUseTemplate_Text;
			chkUseTraceFile.Text = SqlTraceRes.GeneralView_chkUseTraceFile_Text;
			btnBrowse.Text = SqlTraceRes.GeneralView_btnBrowse_Text;
			chkStopTrace.Text = SqlTraceRes.GeneralView_chkStopTrace_Text;
			layout.ColumnStyles.Add(new ColumnStyle());
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			layout.ColumnStyles.Add(new ColumnStyle());
			// Row 0 holds the connection and row 1 its error; rows 2 and 3 hold the template and
			// its description; row 4 holds the trace file, with the browse button in the third
			// column; row 5 holds the file error and row 6 the stop time.
			layout.Controls.Add(new Label { Text = SqlTraceRes.GeneralView_lblConnection_Text, AutoSize = true }, 0, 0);
			layout.Controls.Add(cbConnection, 1, 0);
			layout.Controls.Add(lblConnectionError, 1, 1);
			layout.Controls.Add(chkUseTemplate, 0, 2);
			layout.Controls.Add(cbTemplate, 1, 2);
			layout.Controls.Add(lblTemplateDescription, 1, 3);
			layout.Controls.Add(chkUseTraceFile, 0, 4);
			layout.Controls.Add(txtTraceFile, 1, 4);
			layout.Controls.Add(btnBrowse, 2, 4);
			layout.Controls.Add(lblTraceFileError, 1, 5);
			layout.Controls.Add(chkStopTrace, 0, 6);
			layout.Controls.Add(dtpStopAt, 1, 6);
			Controls.Add(layout);

			cbConnection.SelectedIndexChanged += (s, e) => Change(() => settings.SetConnection((IDataConnection)cbConnection.SelectedItem));
			// The chained assignment stores the check in the model and enables the template box to
			// match; the file and stop-time handlers do the same for their controls.
			chkUseTemplate.CheckedChanged += (s, e) => Change(() => settings.UseTemplate = cbTemplate.Enabled = chkUseTemplate.Checked);
			cbTemplate.SelectedIndexChanged += (s, e) => Change(() => settings.SetSelectedTemplate((ProfilerTemplateItem)cbTemplate.SelectedItem));
			chkUseTraceFile.CheckedChanged += (s, e) => Change(() => settings.UseTraceFile = txtTraceFile.Enabled = btnBrowse.Enabled = chkUseTraceFile.Checked);
			txtTraceFile.TextChanged += (s, e) => Change(() => settings.TraceFileName = txtTraceFile.Text);
			// Setting the text after a file is chosen raises TextChanged, so Change runs again
			// inside this one, writes the same name back and calls Apply a second time.
			btnBrowse.Click += (s, e) => Change(() => { settings.ChooseTraceFile(); txtTraceFile.Text = settings.TraceFileName; });
			chkStopTrace.CheckedChanged += (s, e) => Change(() => settings.StopTraceEnabled = dtpStopAt.Enabled = chkStopTrace.Checked);
			dtpStopAt.ValueChanged += (s, e) => Change(() => settings.StopTraceAt = dtpStopAt.Value);

			WaitControl = WaitControl.PlaceStandardWaitControl(this, CommonServicesSR.PleaseWait);
		}

		public WaitControl WaitControl { get; private set; }

		bool IWaitContainer.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		TraceWizardController IWizardStep.WizardPresenter
		{
			set
			{
				controller = value;
				settings = value.GetTraceSettings();
				// Only the first page given these settings becomes their view.
				if (settings.GetView() == null)
					settings.SetView(this);
			}
		}

		public void ShowConnectionError(string text)
		{
			// Writes the text into the red label under the connection box; ClearConnectionError
			// empties it.
			lblConnectionError.Text = text;
		}

		public void ClearConnectionError()
		{
			lblConnectionError.Text = string.Empty;
		}

		/// <summary>The templates are loaded first; the page is ready then.</summary>
		void IWizardStep.OnEnter()
		{
			settings.RefreshTemplates();
		}

		void IWizardStep.OnLeave()
		{
		}

		/// <summary>
		/// Shows the settings: the saved connections with the wizard's, the templates for the
		/// connection's server (the chosen one, else the default), the trace file and the stop time;
		/// then the settings are applied.
		/// </summary>
		void IWizardStep.OnReady()
		{
			if (IsDisposed)
				return;
			loading = true;
			try
			{
				// A missing connection service gives an empty list. The wizard's connection is put
				// first when it is not among the saved ones, so it can always be selected.
				var connections = (ServiceManager.GetService<IDataConnectionService>() ?? Enumerable.Empty<IDataConnection>()).ToList();
				if (settings.GetConnection() != null && !connections.Contains(settings.GetConnection()))
					connections.Insert(0, settings.GetConnection());
				cbConnection.Items.Clear();
				cbConnection.Items.AddRange(connections.ToArray());
				cbConnection.SelectedItem = settings.GetConnection();

				List<ProfilerTemplateItem> templates = settings.GetAvailableTemplates();
				cbTemplate.Items.Clear();
				cbTemplate.Items.AddRange(templates.ToArray());
				// The previously chosen template is found again by name among the freshly loaded
				// ones. Failing that, the default is picked only when templates exist and the
				// model has a default; otherwise nothing is selected.
				ProfilerTemplateItem selected = templates.FirstOrDefault(t => settings.GetSelectedTemplate() != null && t.Name == settings.GetSelectedTemplate().Name)
					?? (templates.Count == 0 || settings.GetDefaultTemplate() == null ? null : settings.SelectDefaultTemplate(templates));
				// Stored back so the model holds the instance from the current list, or null.
				settings.SetSelectedTemplate(selected);
				cbTemplate.SelectedItem = selected;
				lblTemplateDescription.Text = selected == null ? string.Empty : selected.Description;
				chkUseTemplate.Checked = cbTemplate.Enabled = settings.UseTemplate;

				chkUseTraceFile.Checked = txtTraceFile.Enabled = btnBrowse.Enabled = settings.UseTraceFile;
				txtTraceFile.Text = settings.TraceFileName;
				chkStopTrace.Checked = dtpStopAt.Enabled = settings.StopTraceEnabled;
				// DateTimePicker throws ArgumentOutOfRangeException when the value lies outside
				// its MinDate and MaxDate.
				dtpStopAt.Value = settings.StopTraceAt;
			}
			finally
			{
				// Reset in finally, so an exception while loading does not leave every later
				// change ignored.
				loading = false;
			}
			// Applied once after loading, because the handlers skipped the changes made while
			// loading.
			Apply();
			controller.SetNextButtonEnabled(settings.GetConnection() != null);
		}

		private void Change(Action change)
		{
			// Also ignores events raised before WizardPresenter has supplied the settings.
			if (loading || settings == null)
				return;
			change();
			// Recomputed after every change, not only in the template handler, so an empty
			// selection always clears the description.
			lblTemplateDescription.Text = cbTemplate.SelectedItem == null ? string.Empty : ((ProfilerTemplateItem)cbTemplate.SelectedItem).Description;
			Apply();
		}

		/// <summary>The settings take effect: the file is checked, the connection opened, the template applied.</summary>
		private void Apply()
		{
			settings.UpdateState();
			// An empty error text clears the label.
			lblTraceFileError.Text = settings.TraceFileErrorText;
		}
	}
}
