/*
 * Shows index maintenance options in spin editors and check boxes and copies them between an
 * options object and the controls. LoadOptions stores the object as the edit target and displays
 * it, or with asDefaults only displays its values. ReloadOptions redisplays the stored target, and
 * SaveOptions writes the controls back into it. The two threshold handlers keep the reorganize
 * threshold below the rebuild threshold, sharing the autoChange flag.
 */
using System;

using Devart.SytaTor.SqlServer;
using Devart.Shell.Controls;

namespace Devart.SytaTor.IndexManager
{
	internal partial class SqlIndexManagerOptionsControl : ScalableControl
	{
		#region Fields (2)

		private IndexManagerOptions options;
		/// <summary>
		/// Set while one threshold handler adjusts the other spin editor, so the second handler
		/// returns at once instead of correcting back.
		/// </summary>
		private bool autoChange;

		#endregion Fields

		#region Constructors (1)

		public SqlIndexManagerOptionsControl()
		{
			this.InitializeComponent();
			// Must follow InitializeComponent, because it overwrites texts on controls that call
			// creates.
			this.InitializeStrings();
		}

		#endregion Constructors

		#region Methods (7)

		// Public Methods (3)

		public void ReloadOptions()
		{
			this.LoadOptionsInternal(this.options);
		}

		/// <summary>
		/// With asDefaults the stored target is kept, so a later SaveOptions still writes into the
		/// earlier object.
		/// </summary>
		public void LoadOptions(IndexManagerOptions options, bool asDefaults = false)
		{
			if(asDefaults)
			{
				this.LoadOptionsInternal(options);
				return;
			}

			this.options = options;
			this.ReloadOptions();
		}

		/// <summary>
		/// Needs a prior LoadOptions call without asDefaults, since it writes into the stored
		/// object.
		/// </summary>
		public void SaveOptions()
		{
			this.options.ReorganizeThreshold = (int)this.spReorganizeThreshold.Value;
			this.options.RebuildThreshold = (int)this.spRebuildThreshold.Value;
			this.options.MinimumIndexSize = (int)this.spMinimumIndexSize.Value;
			this.options.SortInTempdb = this.chkSortInTempdb.Checked;
			this.options.Online = this.chkOnline.Checked;
		}

		// Private Methods (4)

		private void LoadOptionsInternal(IndexManagerOptions tmpOptions)
		{
			this.spReorganizeThreshold.Value = tmpOptions.ReorganizeThreshold;
			this.spRebuildThreshold.Value = tmpOptions.RebuildThreshold;
			this.spMinimumIndexSize.Value = tmpOptions.MinimumIndexSize;
			this.chkSortInTempdb.Checked = tmpOptions.SortInTempdb;
			this.chkOnline.Checked = tmpOptions.Online;
		}

		private void InitializeStrings()
		{
			this.gbFragmentation.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_gbFragmentation_Text;
			this.gbRebuild.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_gbRebuild_Text;
			this.lbReorganizeThreshold.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbReorganizeThreshold_Text;
			this.lbReorganizeThresholdFragmentation.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbReorganizeThresholdFragmentation_Text;
			this.lbRebuildThreshold.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbRebuildThreshold_Text;
			this.lbRebuildThresholdFragmentation.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbRebuildThresholdFragmentation_Text;
			this.lbMinimumIndexSize.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbMinimumIndexSize_Text;
			this.lbMinimumIndexSizePages.Text = SqlIndexManagerRes.SqlIndexManagerOptionsControl_lbMinimumIndexSizePages_Text;
			this.chkSortInTempdb.Properties.Caption = SqlIndexManagerRes.SqlIndexManagerOptionsControl_chkSortInTempdb_Properties_Caption;
			this.chkOnline.Properties.Caption = SqlIndexManagerRes.SqlIndexManagerOptionsControl_chkOnline_Properties_Caption;
		}

		private void spReorganizeThreshold_EditValueChanged(object sender, EventArgs e)
		{
			if(this.autoChange)
				return;

			// Raising reorganize to 30 while rebuild is 30 makes rebuild 31; reorganize's maximum
			// of 99 keeps the result within rebuild's maximum of 100.
			if(this.spReorganizeThreshold.Value >= this.spRebuildThreshold.Value)
			{
				this.autoChange = true;
				this.spRebuildThreshold.Value = (this.spReorganizeThreshold.Value + 1);
				this.autoChange = false;
			}
		}

		private void spRebuildThreshold_EditValueChanged(object sender, EventArgs e)
		{
			if(this.autoChange)
				return;

			// Lowering rebuild to 10 while reorganize is 10 makes reorganize 9; rebuild's minimum
			// of 1 gives reorganize 0 at the lowest.
			if(this.spRebuildThreshold.Value <= this.spReorganizeThreshold.Value)
			{
				this.autoChange = true;
				this.spReorganizeThreshold.Value = (this.spRebuildThreshold.Value - 1);
				this.autoChange = false;
			}
		}

		#endregion Methods
	}
}
