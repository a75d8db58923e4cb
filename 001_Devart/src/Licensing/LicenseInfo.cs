/*
 * Keeps one licence's values in plain fields that other code fills and reads directly, with
 * getters that only return them. A dictionary of named entries is refilled on request, and a
 * factory copies the owner's name and email into a separate object behind ILicenseOwner.
 */
using System;
using System.Collections.Generic;

namespace Licensing
{
	/// <summary>
	/// One licence as the licence manager reads it: its values and its entries by name.
	/// </summary>
	internal class LicenseInfo
	{
		private readonly Dictionary<string, object> licenseData = new Dictionary<string, object>();

		internal string Number = string.Empty;

		internal string Edition = string.Empty;

		internal bool Licensed;

		internal bool Trial;

		internal int VersionNumber;

		internal DateTime ExpiryDate;

		internal string HardwareId = string.Empty;

		internal bool Portal;

		internal string FirstName = string.Empty;

		internal string LastName = string.Empty;

		internal string Email = string.Empty;

		internal bool IsTrial()
		{
			return Trial;
		}

		internal int GetVersionNumber()
		{
			return VersionNumber;
		}

		internal int GetDaysRemaining()
		{
			// TimeSpan.Days truncates and negatives clamp to 0, so both an expired licence and one
			// ten hours from expiry report 0 days.
			return Math.Max(0, (ExpiryDate - DateTime.Now).Days);
		}

		internal bool PortalEnabled()
		{
			return Portal;
		}

		internal string GetHardwareId()
		{
			return HardwareId;
		}

		internal Dictionary<string, object> GetLicenseData()
		{
			return licenseData;
		}

		/// <summary>
		/// Refills the entries from the values: the licence number and the edition.
		/// </summary>
		internal void RebuildLicenseInfoDictionary()
		{
			// Cleared first, so after each call the instance GetLicenseData returns holds only
			// these two entries.
			licenseData.Clear();
			licenseData[StringLookup.GetString(32330)] = Number;
			licenseData[StringLookup.GetString(27778)] = Edition;
		}
	}

	internal interface ILicenseOwner
	{
		string FirstName { get; }

		string LastName { get; }

		string Email { get; }
	}

	internal static class LicenseOwnerFactory
	{
		internal static ILicenseOwner Create(LicenseInfo info)
		{
			// Copies the current strings; assigning new ones to info later does not change the
			// owner.
			return new LicenseOwner { FirstName = info.FirstName, LastName = info.LastName, Email = info.Email };
		}

		private class LicenseOwner : ILicenseOwner
		{
			public string FirstName { get; set; }

			public string LastName { get; set; }

			public string Email { get; set; }
		}
	}
}
