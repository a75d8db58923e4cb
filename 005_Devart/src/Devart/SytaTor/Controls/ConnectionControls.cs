/*
 * Lays out a job's source and target side by side, each as an image beside a two-line server and
 * database label, with an arrow image filling the space between them; a separate painter draws a
 * category image at a given position.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using DevExpress.XtraEditors.Controls;

namespace Devart.SytaTor.Controls
{
	/// <summary>The source and the target of a job side by side: their images, servers and databases, with an arrow between them.</summary>
	public class SourceTargetPanelLarge : ScalableControl
	{
		private readonly PictureBox source = new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Left, Width = 40 };
		private readonly PictureBox arrow = new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Fill };
		private readonly PictureBox target = new PictureBox { SizeMode = PictureBoxSizeMode.CenterImage, Dock = DockStyle.Right, Width = 40 };
		private readonly Label sourceText = new Label { Name = "source", Dock = DockStyle.Left, Width = 180, TextAlign = ContentAlignment.MiddleRight };
		private readonly Label targetText = new Label { Name = "target", Dock = DockStyle.Right, Width = 180, TextAlign = ContentAlignment.MiddleLeft };
		private string sourceServer, sourceDatabase, targetServer, targetDatabase;

		public SourceTargetPanelLarge()
		{
			// Docking runs from the last control added to the first, so the labels take the outer
			// edges, the images sit just inside them, and the fill arrow, added first, takes the
			// middle.
			Controls.AddRange(new Control[] { arrow, source, target, sourceText, targetText });
		}

		public Image SourceImage { get { return source.Image; } set { source.Image = value; } }
		public Image TargetImage { get { return target.Image; } set { target.Image = value; } }
		public Image ArrowImage { get { return arrow.Image; } set { arrow.Image = value; } }
		/// <summary>
		/// Each server or database setter redraws its side's label from both stored values, so the
		/// text comes out the same whichever of the two is set first.
		/// </summary>
		public string SourceServer { get { return sourceServer; } set { sourceServer = value; Show(sourceText, sourceServer, sourceDatabase); } }
		public string SourceDatabase { get { return sourceDatabase; } set { sourceDatabase = value; Show(sourceText, sourceServer, sourceDatabase); } }
		public string TargetServer { get { return targetServer; } set { targetServer = value; Show(targetText, targetServer, targetDatabase); } }
		public string TargetDatabase { get { return targetDatabase; } set { targetDatabase = value; Show(targetText, targetServer, targetDatabase); } }

		private static void Show(Label label, string server, string database)
		{
			// The server is on the first line and the database on the second; a null value is
			// concatenated as empty text.
			label.Text = server + Environment.NewLine + database;
		}
	}

	/// <summary>Draws the image of a connection's category beside the source of a panel.</summary>
	public class SourceTargetPanelCategoryPainter
	{
		public void DrawCategory(Graphics graphics, Image image, Rectangle bounds, int top)
		{
			// The image's left edge is at bounds.Left, and its top is top less bounds.Top: bounds
			// at (10, 20) with top 50 draws it at (10, 30).
			graphics.DrawImage(image, bounds.Left, top - bounds.Top);
		}
	}
}
