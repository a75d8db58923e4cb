/*
 * Shows the profiler wizard's actions as a grid bound to the actions panel of a
 * TraceWizardController. The wizard sets WizardPresenter, then OnEnter loads the actions and
 * OnReady binds them; OnReady and the reset button both need WizardPresenter to have been set.
 * Focusing a row shows its description below the grid.
 */
using System;
using System.Windows.Forms;
using ActionMenus;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Devart.Shell.Controls;
using Presentation;

namespace Devart.SytaTor.SqlServer.Trace.Views
{
	/// <summary>
	/// The Actions page of the profiler wizard: the actions of the server, each a global field that
	/// the trace collects with every event when checked.
	/// </summary>
	public class ActionsView : ScalableControl, IWizardStep, IWaitContainer
	{
		private readonly GridControl gridControl = new GridControl { Name = "gridControl", Dock = DockStyle.Fill };
		private readonly GridView gridView = new GridView();
		private readonly GroupBox groupControl = new GroupBox { Dock = DockStyle.Bottom, Height = 80 };
		private readonly Label labelDescription = new Label { Name = "labelDescription", Dock = DockStyle.Fill, AutoEllipsis = true };
		private readonly Button btnResetToDefault = new Button { Name = "btnResetToDefault", Dock = DockStyle.Bottom, AutoSize = true };
		private TraceWizardController model;

		public ActionsView()
		{
			Padding = new Padding(8);
			gridView.GridControl = gridControl;
			gridView.OptionsView.ShowGroupPanel = false;
			// A row that is not an ActionMenuItem, or no row at all, clears the description.
			gridView.FocusedRowChanged += (s, e) =>
			{
				var item = gridView.GetRow(e.FocusedRowHandle) as ActionMenuItem;
				labelDescription.Text = item == null ? string.Empty : item.Description;
			};
			groupControl.Text = SqlTraceRes.ActionsView_groupControl_Text;
			btnResetToDefault.Text = SqlTraceRes.ActionsView_btnResetToDefault_Text;
			btnResetToDefault.Click += (s, e) =>
			{
				// Rebinds after the reset so the grid shows the panel's restored Actions.
				model.GetActionsPanel().ResetToDefaultSettings();
				Rebind();
			};
			groupControl.Controls.Add(labelDescription);
			Controls.Add(gridControl);
			Controls.Add(groupControl);
			Controls.Add(btnResetToDefault);
			// Placed over this control; the IWaitContainer.Enabled below lets the wait logic
			// disable the page through the base Enabled.
			WaitControl = WaitControl.PlaceStandardWaitControl(this, CommonServicesSR.PleaseWait);
		}

		public WaitControl WaitControl { get; private set; }

		bool IWaitContainer.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>The panel keeps the first view attached to it.</summary>
		TraceWizardController IWizardStep.WizardPresenter
		{
			set
			{
				model = value;
				// Only the first view is attached; a later view keeps the controller, but the
				// panel keeps the view it already has.
				if (model.GetActionsPanel().View() == null)
					model.GetActionsPanel().SetView(this);
			}
		}

		/// <summary>The actions are loaded for the connection unless they are.</summary>
		void IWizardStep.OnEnter()
		{
			model.GetActionsPanel().LoadActions();
		}

		void IWizardStep.OnLeave()
		{
		}

		/// <summary>Shows the loaded actions, their check in an editable column.</summary>
		void IWizardStep.OnReady()
		{
			// OnReady can arrive after the page has been disposed; a disposed view does nothing.
			if (IsDisposed)
				return;
			Rebind();
			// Resetting is only offered while the trace uses a template.
			btnResetToDefault.Enabled = model.GetTraceSettings().UseTemplate;
		}

		private void Rebind()
		{
			// Clearing the source and the columns first makes the grid build its columns anew from
			// the current list.
			gridControl.DataSource = null;
			gridView.Columns.Clear();
			gridControl.DataSource = model.GetActionsPanel().Actions;
			foreach (DevExpress.XtraGrid.Columns.GridColumn column in gridView.Columns)
				column.OptionsColumn.AllowEdit = column.FieldName == "Checked";
			gridView.Columns["Checked"].ColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			gridView.BestFitColumns();
		}
	}
}
