/*
 * Holds a product, its activation key and the dialog result of an activation dialog.
 */
using System.Windows.Forms;
using Devart.Shell;

namespace ActivationDialogs
{
	internal class ActivationResult
	{
		public IProductInfo Product { get; set; }

		public string ActivationKey { get; set; }

		public DialogResult DialogResult { get; set; }
	}
}
