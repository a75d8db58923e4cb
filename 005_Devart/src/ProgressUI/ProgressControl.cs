namespace ProgressUI
{
    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Devart.Shell;
    using SourceControlProgress;
    using TaskModels;

    /// <summary>
    /// Shows the steps of a running source control job with their state, under the job's title; its
    /// button cancels the job, or, once the job asks for it (OK mode), confirms its end.
    /// </summary>
    internal class ProgressControl : UserControl
    {
        private readonly Label title = new Label { Name = "title", Dock = DockStyle.Top, Height = 24, Font = new Font(SystemFonts.MessageBoxFont, FontStyle.Bold) };
        private readonly DataGridView steps = new DataGridView
        {
            Name = "steps", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            ColumnHeadersVisible = false, AutoGenerateColumns = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly Button button = new Button { Name = "button", Dock = DockStyle.Bottom, Text = "Cancel" };
        private TaskProgressPresenter presenter;
        private bool okMode;

        public ProgressControl()
        {
            steps.Columns.Add(new DataGridViewImageColumn { DataPropertyName = TaskItem.ImagePropertyName, Width = 20, FillWeight = 5 });
            steps.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = TaskItem.DescriptionPropertyName, FillWeight = 95 });
            steps.DataError += (s, e) => e.ThrowException = false;
            button.Click += OnButtonClick;
            Controls.Add(steps);
            Controls.Add(title);
            Controls.Add(button);
            Visible = false;
        }

        /// <summary>Raised when the user confirms the end of the job in OK mode.</summary>
        public event EventHandler Confirmed;

        /// <summary>The steps of the job, as the presenter lists them.</summary>
        public DataGridView Steps
        {
            get { return steps; }
        }

        public void BindModel(TaskProgressPresenter model)
        {
            presenter = model;
            steps.DataSource = model.GetItems();
        }

        public void SetTitleText(string text)
        {
            title.Text = text;
            okMode = false;
            button.Text = "Cancel";
        }

        public void SetCancelEnabled(bool enabled)
        {
            button.Enabled = enabled || okMode;
        }

        /// <summary>Stops showing the steps while the presenter replaces them.</summary>
        public void ClearGridData()
        {
            steps.SuspendLayout();
        }

        public void EndProcessChange()
        {
            steps.ResumeLayout();
            steps.Refresh();
        }

        /// <summary>Turns the button into OK, which confirms the end of the job.</summary>
        public void SwitchToOkMode()
        {
            okMode = true;
            button.Text = "OK";
            button.Enabled = true;
        }

        public void ApplyVisualStyle(IVisualStyleService visualStyleService)
        {
            BackColor = visualStyleService.GetColor(SkinColors.ContentAreaBackColor);
            ForeColor = visualStyleService.GetColor(SkinColors.TextControlForeColor);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            if (okMode)
            {
                if (Confirmed != null)
                    Confirmed(this, EventArgs.Empty);
            }
            else if (presenter != null)
                presenter.ResetProgress();
        }
    }
}
