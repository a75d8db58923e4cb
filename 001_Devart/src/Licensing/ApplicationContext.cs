using System.Configuration;

namespace Licensing
{
	/// <summary>
	/// The program's licence context: the licence settings that the checks and the hardware id
	/// use. The activation server's address comes from the ActivationServer setting and is this
	/// machine when it is not set.
	/// </summary>
	internal sealed class ApplicationContext
	{
		private static readonly ApplicationContext instance = new ApplicationContext();

		private readonly ActivationLicenseProvider.ActivationInfo settings = new ActivationLicenseProvider.ActivationInfo();

		private ApplicationContext()
		{
			string server = ConfigurationManager.AppSettings["ActivationServer"];
			settings.ProductName = settings.ProductVersion = string.IsNullOrEmpty(server) ? "net.tcp://localhost/" : server;
		}

		internal static ApplicationContext GetInstance()
		{
			return instance;
		}

		internal ActivationLicenseProvider.ActivationInfo GetSettings()
		{
			return settings;
		}
	}

	/// <summary>
	/// The machine's hardware id: the licence key built from this machine's hardware with the
	/// sources that the licence settings choose.
	/// </summary>
	internal static class HardwareIdService
	{
		private static string hardwareId = string.Empty;

		internal static void Update(ActivationLicenseProvider.ActivationInfo settings)
		{
			hardwareId = ActivationLicenseProvider.BuildLicenseKey(settings.LogEvents, settings.AutoRenew, settings.ShowDialog, settings.ShowWarnings, settings.ReportErrors, settings.EncryptData);
		}

		internal static string GetHardwareId()
		{
			return hardwareId;
		}
	}
}
