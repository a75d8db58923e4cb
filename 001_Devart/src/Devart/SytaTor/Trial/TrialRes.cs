/*
 * Exposes the activation dialog's texts and the messages for activation and deactivation outcomes
 * as static properties, each looking up its own name in the TrialRes resources under the current
 * UI culture.
 */
using System.Resources;

namespace Devart.SytaTor.Trial
{
	/// <summary>
	/// Texts of activation, read from the TrialRes resources.
	/// </summary>
	internal static class TrialRes
	{
		/// <summary>
		/// Created once, on the class's first use; the base name includes the namespace and has to
		/// match the embedded resource exactly.
		/// </summary>
		private static readonly ResourceManager ResourceManager = new ResourceManager("Devart.SytaTor.Trial.TrialRes", typeof(TrialRes).Assembly);

		internal static string ActivationDialogCaption { get { return ResourceManager.GetString("ActivationDialogCaption"); } }
		internal static string ActivationDialogKey { get { return ResourceManager.GetString("ActivationDialogKey"); } }
		internal static string ActivationDialogActivate { get { return ResourceManager.GetString("ActivationDialogActivate"); } }
		internal static string ActivationDialogCancel { get { return ResourceManager.GetString("ActivationDialogCancel"); } }
		internal static string ActivationKeyMissing { get { return ResourceManager.GetString("ActivationKeyMissing"); } }
		internal static string ActivationRefused { get { return ResourceManager.GetString("ActivationRefused"); } }
		internal static string ActivationSucceeded { get { return ResourceManager.GetString("ActivationSucceeded"); } }
		internal static string DeactivationNotActivated { get { return ResourceManager.GetString("DeactivationNotActivated"); } }
		internal static string DeactivationSucceeded { get { return ResourceManager.GetString("DeactivationSucceeded"); } }
		/// <summary>
		/// Keys such as ErrorControl_lbErrorTitle_Text are matched letter for letter, underscores
		/// included, because the manager's IgnoreCase is left false.
		/// </summary>
		internal static string ErrorControl_lbErrorTitle_Text { get { return ResourceManager.GetString("ErrorControl_lbErrorTitle_Text"); } }
		internal static string LicenseInformation_lbInfoLine1_Text { get { return ResourceManager.GetString("LicenseInformation_lbInfoLine1_Text"); } }
	}
}
