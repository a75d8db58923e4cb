/*
 * Reports licensing status from a single stored LicenseInfo that SetLicenseInfo installs and that
 * most members read without a null check, so it must be set first. Licensed combines the license's
 * own flag with either a trial edition check or matching hardware id and edition. The expected and
 * current editions are held separately through setters and used in those checks. GetHardwareId
 * refreshes the service from application settings before reading, and the license owner is built
 * lazily and dropped whenever the license changes.
 */
using System;
using Devart.Shell;

namespace Licensing
{
	internal static class LicenseManager
	{
		private static ILicenseOwner licenseOwner;

		private static LicenseInfo licenseInfo;

		private static string expectedEdition;

		private static string currentEdition;

		/// <summary>
		/// Returns false for a trial whose version number is above 500, so such trials do not count
		/// as trials here; for example a trial at version 600 gives false, while one at version 400
		/// gives true.
		/// </summary>
		public static bool IsTrial()
		{
			bool result = false;
			if (!IsTrialOfNewVersion())
			{
				result = licenseInfo.IsTrial();
			}
			return result;
		}

		public static string GetHardwareId()
		{
			UpdateHardwareId();
			return HardwareIdService.GetHardwareId();
		}

		public static string LicenseNumber
		{
			get
			{
				// Gives an empty string when the license data has no entry for that key.
				if (!licenseInfo.GetLicenseData().ContainsKey(StringLookup.GetString(32330)))
				{
					return string.Empty;
				}
				return licenseInfo.GetLicenseData()[StringLookup.GetString(32330)].ToString();
			}
		}

		public static string GetEdition()
		{
			if (licenseInfo == null)
			{
				return string.Empty;
			}
			return licenseInfo.Edition;
		}

		public static string GetExpectedEdition()
		{
			return expectedEdition;
		}

		public static void SetExpectedEdition(string edition)
		{
			expectedEdition = edition;
		}

		public static string GetCurrentEdition()
		{
			return currentEdition;
		}

		public static void SetCurrentEdition(string edition)
		{
			currentEdition = edition;
		}

		public static bool Licensed
		{
			get
			{
				// Also tolerates an unset license, unlike most members here.
				if (licenseInfo == null || !licenseInfo.Licensed)
				{
					return false;
				}
				if (IsTrial())
				{
					// A trial is accepted when its data names the expected edition, ignoring
					// hardware id and current edition.
					return EqualityPreviewLicenseInfo();
				}
				return EqualityHardwareId() && EqualityEdition();
			}
		}

		public static int GetVersionNumber()
		{
			return licenseInfo.GetVersionNumber();
		}

		public static bool IsTrialExpired()
		{
			return licenseInfo.IsTrial() && !licenseInfo.Licensed;
		}

		public static int GetDaysRemaining()
		{
			return licenseInfo.GetDaysRemaining();
		}

		public static bool IsTrialOfNewVersion()
		{
			return licenseInfo.IsTrial() && GetVersionNumber() > 500;
		}

		public static ILicenseOwner GetLicenseOwner()
		{
			// Returns null without building an owner unless the license is valid and owner lookup
			// is enabled.
			if (!Licensed || !IsOwnerAvailable())
			{
				return null;
			}
			if (licenseOwner == null)
			{
				licenseOwner = LicenseOwnerFactory.Create(licenseInfo);
			}
			return licenseOwner;
		}

		public static bool IsOwnerAvailable()
		{
			return licenseInfo.PortalEnabled();
		}

		internal static LicenseInfo GetLicenseInfo()
		{
			return licenseInfo;
		}

		internal static void SetLicenseInfo(LicenseInfo info)
		{
			// Refreshes the hardware id before the new license is installed, rebuilds its data
			// dictionary, and clears the cached owner so the next GetLicenseOwner call creates one
			// for the new license.
			UpdateHardwareId();
			licenseInfo = info;
			licenseInfo.RebuildLicenseInfoDictionary();
			licenseOwner = null;
		}

		private static bool EqualityHardwareId()
		{
			return GetHardwareId() == licenseInfo.GetHardwareId();
		}

		private static bool EqualityEdition()
		{
			return GetCurrentEdition() == licenseInfo.Edition;
		}

		private static bool EqualityPreviewLicenseInfo()
		{
			bool result = false;
			if (licenseInfo.GetLicenseData().ContainsKey(StringLookup.GetString(27778)))
			{
				// The comparison ignores case and culture, so an entry differing from the expected
				// edition only in letter case still matches.
				result = string.Compare(licenseInfo.GetLicenseData()[StringLookup.GetString(27778)].ToString(), GetExpectedEdition(), StringComparison.InvariantCultureIgnoreCase) == 0;
			}
			return result;
		}

		private static void UpdateHardwareId()
		{
			HardwareIdService.Update(ApplicationContext.GetInstance().GetSettings());
		}
	}
}
