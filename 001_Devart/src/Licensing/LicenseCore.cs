using System;
using System.IO;

namespace Licensing
{
	/// <summary>
	/// The state of the licence check in this process. The provider's handlers and timers, which
	/// run after a check, report their outcome to it.
	/// </summary>
	internal static class LicenseCore
	{
		internal class LicenseSession
		{
			internal delegate void HostEventHandler();

			/// <summary>
			/// Raised by ReportLicenseFailure, just before a failed check ends the process.
			/// </summary>
			internal static event HostEventHandler HostClosing;

			internal static bool LicenseRequested;

			private static LicenseSession instance;

			/// <summary>
			/// True while the check that opened the session is still running; EndSession clears it,
			/// so later outcomes go to the host instead.
			/// </summary>
			internal bool lBRfagh8L4 = true;

			private ActionCodes.ActionCode action;

			private int useCount;

			private int trialDays;

			internal static LicenseSession GetInstance()
			{
				return instance ?? (instance = new LicenseSession());
			}

			internal static void EndSession()
			{
				GetInstance().lBRfagh8L4 = false;
			}

			internal static void ReportLicenseFailure()
			{
				HostClosing?.Invoke();
			}

			internal void SetAction(ActionCodes.ActionCode code)
			{
				action = code;
			}

			internal ActionCodes.ActionCode GetLicenseKey()
			{
				return action;
			}

			internal void SetUseCount(int count)
			{
				useCount = count;
			}

			internal void mdZnLLaawo(int days)
			{
				trialDays = days;
			}

			/// <summary>
			/// HDD when the licensed assembly was loaded from a file, ExternalAssembly when another
			/// assembly loaded it from memory.
			/// </summary>
			internal HostEnvironment.HostKind GetHostKind()
			{
				return string.IsNullOrEmpty(typeof(LicenseSession).Assembly.Location) ? HostEnvironment.HostKind.ExternalAssembly : HostEnvironment.HostKind.HDD;
			}

			/// <summary>
			/// Writes the outcome to the licence file in the temp folder; a failed write is ignored.
			/// </summary>
			internal void SaveToDisk(ActionCodes.ActionCode code)
			{
				try
				{
					File.WriteAllText(ActivationLicenseProvider.BuildTempLicensePath(nameof(ActionCodes)), code.ToString());
				}
				catch
				{
				}
			}

			/// <summary>
			/// Hands the outcome to the hosting assembly through the application domain's data.
			/// </summary>
			internal void SaveToAssembly(ActionCodes.ActionCode code)
			{
				AppDomain.CurrentDomain.SetData(nameof(ActionCodes), code);
			}
		}
	}

	internal static class ActionCodes
	{
		internal enum ActionCode
		{
			None,
			ServerActivationFail,
			ForbidReactivation,
			SessionExpired,
			RefreshRequired,
			Expired,
			ForcedExpiry,
			TrialExpired
		}
	}

	internal static class HostEnvironment
	{
		internal enum HostKind
		{
			HDD,
			ExternalAssembly
		}
	}
}
