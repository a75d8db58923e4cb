/*
 * A wizard form that adds a CloseFinishPage flag and keeps it in the registry next to the base
 * form's settings.
 */
using System;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.TestSupport.SqlServer.UI.Wizards
{
	internal class TestSupportWizardForm : WizardForm
	{
		private const string CloseFinishPageProperty = "CloseFinishPageProperty";

		public TestSupportWizardForm()
		{
			this.CloseFinishPage = false;
		}

		public  bool CloseFinishPage { get; set; }

		protected override void SaveRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
			key.SetValue(CloseFinishPageProperty, this.CloseFinishPage);
			base.SaveRegistryAdditionalInfo(key);
		}

		protected override void LoadRegistryAdditionalInfo(Microsoft.Win32.RegistryKey key)
		{
			// A missing value falls back to "True", so the flag is false after construction but
			// becomes true after a load that finds nothing stored.
			this.CloseFinishPage = Boolean.Parse(key.GetValue(CloseFinishPageProperty, "True").ToString());
			base.LoadRegistryAdditionalInfo(key);
		}
	}
}
