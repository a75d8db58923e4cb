/*
 * A header strip for a source-control document view that shows two text lines, an image and an
 * optional tooltip for each of a source side and a target side, plus refresh and settings buttons.
 * The text, image and tooltip properties read and write the designer-created controls directly,
 * and button clicks are re-raised as RefreshClick and SettingsClick. CategoryImage is kept in the
 * source image label's Tag and drawn over that label by a painter during its Paint event, placed
 * relative to the second source text line.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using Devart.SytaTor.Controls;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Utils;

namespace Devart.SytaTor.SourceControl.Views
{
	public partial class DocumentTopPanel : ScalableControl
	{
		#region Constructors

		public DocumentTopPanel()
		{
			InitializeComponent();
			// Runs after InitializeComponent so the resource tooltips replace the designer's
			// literal "Refresh" and "Settings" strings.
			InitializeResources();
			SourceTargetPanelCategoryPainter = new SourceTargetPanelCategoryPainter();
			Devart.Shell.IImageRepository repository = ServiceManager.GetService<Devart.Shell.IImageRepository>();
			// When no image repository service is registered, neither button is given an image
			// list or index here.
			if (repository != null)
			{
				(btnRefresh).ImageList = repository.ImageList;
				(btnRefresh).ImageIndex = repository.GetImageIndex(4308);
				(btnSettings).ImageList = Devart.Shell.ServiceManager.Images.ImageList;
				(btnSettings).ImageIndex = Devart.Shell.ServiceManager.Images.GetImageIndex(4309);
			}
			lbSourceLine2.Font = VisualStyleConstants.FontUIBold;
			lbTargetLine2.Font = VisualStyleConstants.FontUIBold;
		}

		#endregion
		#region Refresh Event

		public event EventHandler RefreshClick;

		void btnRefresh_Click(object sender, EventArgs e)
		{
			// With no subscribers a click does nothing.
			if (RefreshClick != null)
				RefreshClick(sender, e);
		}

		#endregion
		#region Setting Event

		public event EventHandler SettingsClick;

		void btnSettings_Click(object sender, EventArgs e)
		{
			if (SettingsClick != null)
				SettingsClick(sender, e);
		}

		#endregion
		#region Properties

		#region SourceLine1

		public string SourceLine1
		{
			get { return lbSourceLine1.Text; }
			set { lbSourceLine1.Text = value; }
		}

		#endregion
		#region SourceLine2

		public string SourceLine2
		{
			get { return lbSourceLine2.Text; }
			set { lbSourceLine2.Text = value; }
		}

		#endregion
		#region TargetLine1

		public string TargetLine1
		{
			get { return lbTargetLine1.Text; }
			set { lbTargetLine1.Text = value; }
		}

		#endregion
		#region TargetLine2

		public string TargetLine2
		{
			get { return lbTargetLine2.Text; }
			set { lbTargetLine2.Text = value; }
		}

		#endregion
		#region CategoryImage

		/// <summary>
		/// Assigning this only stores the image in Tag; it does not invalidate the label, so the
		/// image appears at its next paint.
		/// </summary>
		public Image CategoryImage
		{
			get { return (Image)imageSource.Tag; }
			set { imageSource.Tag = value; }
		}

		#endregion
		#region SourceImage

		public Image SourceImage
		{
			get { return imageSource.Appearance.Image; }
			set { imageSource.Appearance.Image = value; }
		}

		#endregion
		#region TargetImage

		public Image TargetImage
		{
			get { return imageTarget.Appearance.Image; }
			set { imageTarget.Appearance.Image = value; }
		}

		#endregion
		#region SourceSuperTip

		public SuperToolTip SourceSuperTip
		{
			get { return imageSource.SuperTip; }
			set { imageSource.SuperTip = value; }
		}

		#endregion
		#region TargetSuperTip

		public SuperToolTip TargetSuperTip
		{
			get { return imageTarget.SuperTip; }
			set { imageTarget.SuperTip = value; }
		}

		#endregion
		#region AllowRefresh

		public bool AllowRefresh
		{
			get { return btnRefresh.Enabled; }
			set { btnRefresh.Enabled = value; }
		}

		#endregion
		#endregion
		#region Category Image Painting

		SourceTargetPanelCategoryPainter SourceTargetPanelCategoryPainter;

		void imageSource_Paint(object sender, PaintEventArgs e)
		{
			Control categoryControl = (Control)sender;
			// Only a Bitmap is drawn; any other Image kind stored through CategoryImage is
			// ignored.
			Bitmap image = categoryControl.Tag as Bitmap;
			if (image != null)
			{
				// Vertically centers the image on the second source line, then shifts it down 3
				// pixels; e.g. Top 39, Height 13, image 16 high gives 39 + (-3)/2 + 3 = 39 - 1 + 3
				// = 41, since integer division truncates toward zero.
				int top = this.lbSourceLine2.Top + (this.lbSourceLine2.Height - image.Height) / 2 + 3;
				SourceTargetPanelCategoryPainter.DrawCategory(e.Graphics, image,
					categoryControl.Bounds, top);
			}
		}

		#endregion
		#region Resources

		private void InitializeResources()
		{
			this.btnRefresh.ToolTip = Devart.SytaTor.SourceControlRes.DocumentTopPanel_btnRefresh_ToolTip;
			this.btnSettings.ToolTip = Devart.SytaTor.SourceControlRes.DocumentTopPanel_btnSettings_ToolTip;
		}

		#endregion
	}
}
