/*
 * Test dialog that picks a simulated license state. The radio buttons choose an edition, and the
 * clicked button chooses trial, expired trial or licensed. OnButtonClick maps that pair to a
 * TestType value and closes the form. The caller reads TestType after the form has closed. The
 * designer layout is built first, then resource strings replace the designer's literal texts.
 */
using System;
using System.Windows.Forms;
using Devart.SytaTor;

namespace Devart.Trial.Test
{
	/// <summary>
	/// Test selection form.
	/// </summary>
	public class TestSelectioForm : Form
	{
		/// <summary>
		/// Stays default(TestType) until a button is clicked with a radio button checked.
		/// </summary>
		private 	TestType 						testType;
		/// <summary>
		/// InitializeComponent never assigns this field, so it remains null and Dispose skips it.
		/// </summary>
		private 	System.ComponentModel.IContainer components			= null;
		private 	TableLayoutPanel 				tableLayoutPanel1;
		private 	Label 							label1;
		private 	RadioButton 					rbEnt;
		private 	RadioButton 					rbPro;
		private 	RadioButton 					rbStd;
		private 	TableLayoutPanel 				tableLayoutPanel2;
		private 	Button 							btnClose;
		private 	Button 							btnTrialExpired;
		private 	Button 							btnLicense;

		////////////////////////////////////////////////////////////////////////
		// Constructors / destructors
		////////////////////////////////////////////////////////////////////////

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TestSelectioForm"/> class.
		/// </summary>
		public TestSelectioForm()
		{
			InitializeComponent();
			// Must follow InitializeComponent, because it writes to the controls created there.
			LocalizeForm();
			btnLicense.Text = Errors.ActivateNow;
			btnTrialExpired.Text = Errors.TrialTimeExpired;
			btnClose.Text = "Close";
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		// Properties
		////////////////////////////////////////////////////////////////////////

		#region Properties

		/// <summary>
		/// Gets the test type.
		/// </summary>
		public TestType TestType
		{
			get { return testType; }
			private set { testType = value; }
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		// Event handlers
		////////////////////////////////////////////////////////////////////////

		#region Event Handlers

		private void OnButtonClick(object sender, EventArgs e)
		{
			// Example: with Pro checked, clicking btnTrialExpired sets TrialProExpired. The three
			// radio buttons share one panel, so only one can be checked, and rbEnt starts checked.
			if (sender == btnClose)
			{
				if (rbEnt.Checked)
					TestType = TestType.TrialEnt;
				else if (rbPro.Checked)
					TestType = TestType.TrialPro;
				else if (rbStd.Checked)
					TestType = TestType.TrialStd;
			}
			else if (sender == btnTrialExpired)
			{
				if (rbEnt.Checked)
					TestType = TestType.TrialEntExpired;
				else if (rbPro.Checked)
					TestType = TestType.TrialProExpired;
				else if (rbStd.Checked)
					TestType = TestType.TrialStdExpired;
			}
			else if (sender == btnLicense)
			{
				if (rbEnt.Checked)
					TestType = TestType.Enterprise;
				else if (rbPro.Checked)
					TestType = TestType.Professional;
				else if (rbStd.Checked)
					TestType = TestType.Standard;
			}
			// Every button closes the form, even when TestType was not set.
			Close();
		}

		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposes the component container only on an explicit dispose; the base class handles
			// the controls.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		////////////////////////////////////////////////////////////////////////
		// Methods
		////////////////////////////////////////////////////////////////////////

		#region Private methods

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.tableLayoutPanel2 = new TableLayoutPanel();
			this.rbEnt = new RadioButton();
			this.rbPro = new RadioButton();
			this.rbStd = new RadioButton();
			this.label1 = new Label();
			this.btnLicense = new Button();
			this.btnClose = new Button();
			this.btnTrialExpired = new Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.ColumnCount = 2;
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.btnLicense, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.btnClose, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.btnTrialExpired, 1, 2);
			this.tableLayoutPanel1.Dock = DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(43, 39);
			this.tableLayoutPanel1.Margin = new Padding(4);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 7;
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(345, 433);
			this.tableLayoutPanel1.TabIndex = 4;
			
			this.tableLayoutPanel2.AutoSize = true;
			this.tableLayoutPanel2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.tableLayoutPanel2.ColumnCount = 3;
			this.tableLayoutPanel1.SetColumnSpan(this.tableLayoutPanel2, 2);
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.rbEnt, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.rbPro, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.rbStd, 2, 0);
			this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 45);
			this.tableLayoutPanel2.Margin = new Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel2.Size = new System.Drawing.Size(217, 41);
			this.tableLayoutPanel2.TabIndex = 5;
			
			this.rbEnt.AutoSize = true;
			this.rbEnt.Checked = true;
			this.rbEnt.Location = new System.Drawing.Point(11, 10);
			this.rbEnt.Margin = new Padding(11, 10, 11, 10);
			this.rbEnt.Name = "rbEnt";
			this.rbEnt.Size = new System.Drawing.Size(50, 21);
			this.rbEnt.TabIndex = 7;
			this.rbEnt.TabStop = true;
			this.rbEnt.Text = "Ent";
			this.rbEnt.UseVisualStyleBackColor = true;
			
			this.rbPro.AutoSize = true;
			this.rbPro.Location = new System.Drawing.Point(83, 10);
			this.rbPro.Margin = new Padding(11, 10, 11, 10);
			this.rbPro.Name = "rbPro";
			this.rbPro.Size = new System.Drawing.Size(51, 21);
			this.rbPro.TabIndex = 7;
			this.rbPro.TabStop = true;
			this.rbPro.Text = "Pro";
			this.rbPro.UseVisualStyleBackColor = true;
			
			this.rbStd.AutoSize = true;
			this.rbStd.Location = new System.Drawing.Point(156, 10);
			this.rbStd.Margin = new Padding(11, 10, 11, 10);
			this.rbStd.Name = "rbStd";
			this.rbStd.Size = new System.Drawing.Size(50, 21);
			this.rbStd.TabIndex = 7;
			this.rbStd.TabStop = true;
			this.rbStd.Text = "Std";
			this.rbStd.UseVisualStyleBackColor = true;
			
			this.label1.AutoSize = true;
			this.tableLayoutPanel1.SetColumnSpan(this.label1, 2);
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.label1.Location = new System.Drawing.Point(11, 10);
			this.label1.Margin = new Padding(11, 10, 11, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(155, 25);
			this.label1.TabIndex = 5;
			this.label1.Text = "Choose test mode:";
			
			this.btnLicense.Location = new System.Drawing.Point(11, 150);
			this.btnLicense.Margin = new Padding(11, 10, 11, 10);
			this.btnLicense.Name = "btnLicense";
			this.btnLicense.Size = new System.Drawing.Size(150, 34);
			this.btnLicense.TabIndex = 2;
			this.btnLicense.UseVisualStyleBackColor = true;
			this.btnLicense.Click += new EventHandler(this.OnButtonClick);
			
			this.btnClose.Location = new System.Drawing.Point(11, 96);
			this.btnClose.Margin = new Padding(11, 10, 11, 10);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(150, 34);
			this.btnClose.TabIndex = 2;
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new EventHandler(this.OnButtonClick);
			
			this.btnTrialExpired.Location = new System.Drawing.Point(183, 96);
			this.btnTrialExpired.Margin = new Padding(11, 10, 11, 10);
			this.btnTrialExpired.Name = "btnTrialExpired";
			this.btnTrialExpired.Size = new System.Drawing.Size(150, 34);
			this.btnTrialExpired.TabIndex = 2;
			this.btnTrialExpired.UseVisualStyleBackColor = true;
			this.btnTrialExpired.Click += new EventHandler(this.OnButtonClick);
			
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.ClientSize = new System.Drawing.Size(431, 511);
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new Padding(4);
			this.Name = "TestSelectioForm";
			this.Padding = new Padding(43, 39, 43, 39);
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Test Installation";
			
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel2.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Localizes the form.
		/// </summary>
		private void LocalizeForm()
		{
			this.Text = TrialRes.TestSelectioForm_this_Text;
			rbEnt.Text = TrialRes.TestSelectioForm_rbEnt_Text;
			rbPro.Text = TrialRes.TestSelectioForm_rbPro_Text;
			rbStd.Text = TrialRes.TestSelectioForm_rbStd_Text;
			label1.Text = TrialRes.TestSelectioForm_label1_Text;
		}

		#endregion
	}
}
