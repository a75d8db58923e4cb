/*
 * Shows a small fixed-size modal form with one text box and Activate and Cancel buttons, and hands
 * back the trimmed text together with the way the form was closed.
 */
using System.Drawing;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.Trial;

namespace ActivationDialogs
{
	/// <summary>
	/// Asks for the activation key of a product.
	/// </summary>
	internal class ActivationDialog : Form
	{
		private readonly TextBox tbKey = new TextBox { Name = "tbKey", Location = new Point(12, 32), Width = 360 };

		public ActivationDialog()
		{
			Text = TrialRes.ActivationDialogCaption;
			ClientSize = new Size(384, 100);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MaximizeBox = MinimizeBox = false;
			var btnActivate = new Button { Name = "btnActivate", Text = TrialRes.ActivationDialogActivate, DialogResult = DialogResult.OK, Location = new Point(216, 64) };
			var btnCancel = new Button { Name = "btnCancel", Text = TrialRes.ActivationDialogCancel, DialogResult = DialogResult.Cancel, Location = new Point(297, 64) };
			Controls.AddRange(new Control[] { new Label { Text = TrialRes.ActivationDialogKey, Location = new Point(12, 12), AutoSize = true }, tbKey, btnActivate, btnCancel });
			// Enter presses Activate and Esc presses Cancel; each button's DialogResult closes the
			// modal form with that result.
			AcceptButton = btnActivate;
			CancelButton = btnCancel;
		}

		/// <summary>
		/// Shows the dialog and returns the key entered and how it was closed.
		/// </summary>
		public static ActivationResult Ask(IProductInfo product)
		{
			using (var dialog = new ActivationDialog())
			{
				DialogResult result = dialog.ShowDialog(ServiceManager.Windows.DialogOwner);
				// The text box is read inside the using block, before the form is disposed; the
				// key is returned even on Cancel, so callers check DialogResult.
				return new ActivationResult { Product = product, ActivationKey = dialog.tbKey.Text.Trim(), DialogResult = result };
			}
		}
	}
}
