/*
 * Holds the encrypted license record, the activation settings and the machine-identity readers for
 * the activation license provider. LicenseDefaults fills its static name strings once, before
 * first use. LicenseData writes those names and its field values into a delimited UTF-16 string
 * and encrypts it with a caller-supplied key and IV; Decrypt reverses the steps and matches fields
 * by name. ActivationInfo carries defaults for activation behaviour and text, and checks a signed
 * blob. The static Read* methods query WMI or a native adapter call and store each result in
 * static fields, so a query normally runs at most once per process even when it fails.
 */
using Text2;
using Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Management;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Set to 1 by the constructor.
		/// </summary>
		private uint licenseVersion;

        /// <summary>
        /// Static name strings shared by LicenseData and ActivationInfo. The *Key fields are the
        /// record field names that Encrypt writes and Decrypt matches. StoredValue14 supplies
        /// ActivationInfo.PurchaseUrl.
        /// </summary>
        internal class LicenseDefaults
		{
			internal static string StoredValue01;

			internal static string StoredValue02;

			internal static string StoredValue03;

			internal static string StoredValue04;

			internal static string StoredValue05;

			internal static string StoredValue06;

			internal static string StoredValue07;

			internal static string StoredValue08;

			internal static string StoredValue09;

			internal static string StoredValue10;

			internal static string StoredValue11;

			internal static string StoredValue12;

			internal static string StoredValue13;

			internal static string StoredValue14;

			internal static string StoredValue15;

			internal static string StoredValue16;

			internal static string StoredValue17;

			internal static string StoredValue18;

			internal static string StoredValue19;

			internal static string StoredValue20;

			internal static string StoredValue21;

			internal static string StoredValue22;

			internal static string StoredValue23;

			internal static string StoredValue24;

			internal static string StoredValue25;

			internal static string StoredValue26;

			/// <summary>
			/// LaunchCountKey through EmailKey are twelve names, one for each persisted LicenseData
			/// field. Two keys with equal text would make Decrypt route both values to whichever
			/// branch it tests first.
			/// </summary>
			internal static string LaunchCountKey;

			internal static string UseCountKey;

			internal static string TrialDaysKey;

			internal static string FlagsKey;

			internal static string ChecksumKey;

			internal static string InstallDateKey;

			internal static string LastCheckDateKey;

			internal static string UserNameKey;

			internal static string ExpiryDateKey;

			internal static string IsActiveKey;

			internal static string CompanyKey;

			internal static string EmailKey;

			internal static string StoredValue39;

			internal static string StoredValue40;

			/// <summary>
			/// All state is static, so an instance adds nothing beyond the Bootstrapper call.
			/// </summary>
			public LicenseDefaults()
			{
				Bootstrapper.SLV0fFIsptsZtjvFft17();
			}

			/// <summary>
			/// The runtime runs this once, before the first access to any static field. Any reader
			/// therefore sees every string filled, and the Bootstrapper call comes before the first
			/// FeatureFlags lookup.
			/// </summary>
			static LicenseDefaults()
			{
				Bootstrapper.SLV0fFIsptsZtjvFft17();
				StoredValue01 = FeatureFlags.avo(3004);
				StoredValue02 = FeatureFlags.avo(3050);
				StoredValue03 = FeatureFlags.avo(3066);
				StoredValue04 = FeatureFlags.avo(3116);
				StoredValue05 = FeatureFlags.avo(3156);
				StoredValue06 = FeatureFlags.avo(3194);
				StoredValue07 = FeatureFlags.avo(3226);
				StoredValue08 = FeatureFlags.avo(3264);
				StoredValue09 = FeatureFlags.avo(3306);
				StoredValue10 = FeatureFlags.avo(3348);
				StoredValue11 = FeatureFlags.avo(3386);
				StoredValue12 = FeatureFlags.avo(3424);
				StoredValue13 = FeatureFlags.avo(3470);
				StoredValue14 = FeatureFlags.avo(3504);
				StoredValue15 = FeatureFlags.avo(3566);
				StoredValue16 = FeatureFlags.avo(3598);
				StoredValue17 = FeatureFlags.avo(3624);
				StoredValue18 = FeatureFlags.avo(3654);
				StoredValue19 = FeatureFlags.avo(3678);
				StoredValue20 = FeatureFlags.avo(3716);
				StoredValue21 = FeatureFlags.avo(3748);
				StoredValue22 = FeatureFlags.avo(3790);
				StoredValue23 = FeatureFlags.avo(3826);
				StoredValue24 = FeatureFlags.avo(3864);
				StoredValue25 = FeatureFlags.avo(3898);
				StoredValue26 = FeatureFlags.avo(3934);
				LaunchCountKey = FeatureFlags.avo(3962);
				UseCountKey = FeatureFlags.avo(3968);
				TrialDaysKey = FeatureFlags.avo(3974);
				FlagsKey = FeatureFlags.avo(3980);
				ChecksumKey = FeatureFlags.avo(3986);
				InstallDateKey = FeatureFlags.avo(3992);
				LastCheckDateKey = FeatureFlags.avo(3998);
				UserNameKey = FeatureFlags.avo(4004);
				ExpiryDateKey = FeatureFlags.avo(4010);
				IsActiveKey = FeatureFlags.avo(4016);
				CompanyKey = FeatureFlags.avo(4022);
				EmailKey = FeatureFlags.avo(4028);
				StoredValue39 = FeatureFlags.avo(4034);
				StoredValue40 = FeatureFlags.avo(4042);
			}
		}

		/// <summary>
		/// In-memory license record. Fields not found in decrypted text keep their constructor
		/// defaults, and Encrypt always writes all twelve of them.
		/// </summary>
		internal class LicenseData
		{
			internal System.DateTime InstallDate;

			internal System.DateTime LastCheckDate;

			internal System.DateTime ExpiryDate;

			internal int LaunchCount;

			internal int UseCount;

			internal int TrialDays;

			internal ulong Checksum;

			internal int Flags;

			internal string UserName;

			internal bool IsActive;

			internal string Company;

			internal string Email;

			/// <summary>
			/// Working buffer for Encrypt. AppendSeparator and AppendValue add to it, so the record
			/// is well formed only when they are called in pairs after Encrypt clears it. After
			/// Encrypt it holds the base64 result.
			/// </summary>
			private string serializedBuffer;

			/// <summary>
			/// Defaults apply to any field that a decrypted record omits. ExpiryDate is set far in
			/// the past (1 January 1700), TrialDays is 1 and IsActive is true.
			/// </summary>
			public LicenseData()
			{
				Bootstrapper.SLV0fFIsptsZtjvFft17();
				InstallDate = System.DateTime.Now;
				LastCheckDate = System.DateTime.Now;
				ExpiryDate = new System.DateTime(1700, 1, 1);
				TrialDays = 1;
				UserName = "";
				IsActive = true;
				Company = "";
				Email = "";
				serializedBuffer = "";
			}

			/// <summary>
			/// Decodes base64, decrypts in CBC mode with the algorithm from FeatureFlags.avl and
			/// the given key and IV, reads the bytes as UTF-16, then assigns the name/value pairs.
			/// It returns false only when converting a pair's value throws. Bad base64, a wrong key
			/// or bad padding throw before the try and reach the caller. On a false return, fields
			/// parsed before the failing pair have already been changed.
			/// </summary>
			internal bool Decrypt(string data, byte[] key, byte[] iv)
			{
				byte[] array = Convert.FromBase64String(data);
				SymmetricAlgorithm symmetricAlgorithm = FeatureFlags.avl();
				symmetricAlgorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = symmetricAlgorithm.CreateDecryptor(key, iv);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				cryptoStream.Write(array, 0, array.Length);
				// Completes the last block and strips padding. Without this call the final block
				// stays inside the transform and the text comes out truncated.
				cryptoStream.FlushFinalBlock();
				byte[] array2 = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				// Encoding.Unicode is UTF-16 little-endian, the same encoding Encrypt uses before
				// encrypting.
				data = Encoding.Unicode.GetString(array2, 0, array2.Length);
				string[] array3;
				int i;
				try
				{
					// Even-indexed parts are names and the following part is the value. The loop
					// runs Length/2 times, so a trailing unpaired part is ignored: "A|1|B|2|C" has
					// 5 parts and gives 2 pairs. Unknown names are skipped, and a repeated name
					// keeps its last value.
					array3 = data.Split('|');
					i = 0;
					while (i < array3.Length / 2)
					{
						if (array3[i * 2] == LicenseDefaults.LaunchCountKey)
						{
							LaunchCount = ParseInt(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.UseCountKey)
						{
							UseCount = ParseInt(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.TrialDaysKey)
						{
							TrialDays = ParseInt(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.FlagsKey)
						{
							Flags = ParseInt(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.ChecksumKey)
						{
							Checksum = ParseULong(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.InstallDateKey)
						{
							InstallDate = ParseDate(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.LastCheckDateKey)
						{
							LastCheckDate = ParseDate(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.ExpiryDateKey)
						{
							ExpiryDate = ParseDate(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.IsActiveKey)
						{
							IsActive = ParseBool(array3[i * 2 + 1]);
						}
						else if (array3[i * 2] == LicenseDefaults.UserNameKey)
						{
							UserName = array3[i * 2 + 1];
						}
						else if (array3[i * 2] == LicenseDefaults.CompanyKey)
						{
							Company = array3[i * 2 + 1];
						}
						else if (array3[i * 2] == LicenseDefaults.EmailKey)
						{
							Email = array3[i * 2 + 1];
						}
						i++;
					}
				}
				catch
				{
					return false;
				}
				return true;
			}

			/// <summary>
			/// Returns true only on an exact match with the string AppendValue writes for true. Any
			/// other text, including the string written for false, gives false.
			/// </summary>
			internal bool ParseBool(string value)
			{
				if (value == FeatureFlags.avo(296))
				{
					return true;
				}
				return false;
			}

			/// <summary>
			/// Convert.ToInt32 returns 0 for null and throws on non-numeric or out-of-range text.
			/// Inside Decrypt that throw becomes a false return.
			/// </summary>
			internal int ParseInt(string value)
			{
				return Convert.ToInt32(value);
			}

			internal ulong ParseULong(string value)
			{
				return Convert.ToUInt64(value);
			}

			/// <summary>
			/// Reads fixed positions: year 0-3, month 4-5, day 6-7, and hour and minute 8-11 only
			/// when the value is longer than 8 characters. For "202403151230" it yields 15 March
			/// 2024 12:30. Seconds are always 0. Text shorter than 8 characters, or 9 to 11
			/// characters long, throws in Substring.
			/// </summary>
			internal System.DateTime ParseDate(string value)
			{
				string text = value.Substring(0, 4);
				string text2 = value.Substring(4, 2);
				string text3 = value.Substring(6, 2);
				string text4 = FeatureFlags.avo(4048);
				string text5 = FeatureFlags.avo(296);
				if (value.Length > 8)
				{
					text4 = value.Substring(8, 2);
					text5 = value.Substring(10, 2);
				}
				// A value ending in this suffix is read as UTC and converted to local time.
				// Otherwise the result has unspecified kind. AppendValue never writes the suffix.
				bool flag = value.EndsWith(FeatureFlags.avo(4054));
				if (flag)
				{
					return new System.DateTime(Convert.ToInt32(text), Convert.ToInt32(text2), Convert.ToInt32(text3), Convert.ToInt32(text4), Convert.ToInt32(text5), 0, System.DateTimeKind.Utc).ToLocalTime();
				}
				return new System.DateTime(Convert.ToInt32(text), Convert.ToInt32(text2), Convert.ToInt32(text3), Convert.ToInt32(text4), Convert.ToInt32(text5), 0);
			}

			/// <summary>
			/// Clears the buffer, writes twelve name/value pairs in a fixed order, encodes them as
			/// UTF-16, encrypts with the same algorithm and mode as Decrypt, and returns base64.
			/// Decrypt matches by name, so the write order does not affect reading.
			/// </summary>
			internal string Encrypt(byte[] key, byte[] iv)
			{
				serializedBuffer = "";
				AppendSeparator(LicenseDefaults.LaunchCountKey);
				AppendValue(LaunchCount);
				AppendSeparator(LicenseDefaults.UseCountKey);
				AppendValue(UseCount);
				AppendSeparator(LicenseDefaults.TrialDaysKey);
				AppendValue(TrialDays);
				AppendSeparator(LicenseDefaults.FlagsKey);
				AppendValue(Flags);
				AppendSeparator(LicenseDefaults.ChecksumKey);
				AppendValue(Checksum);
				AppendSeparator(LicenseDefaults.InstallDateKey);
				AppendValue(InstallDate);
				AppendSeparator(LicenseDefaults.LastCheckDateKey);
				AppendValue(LastCheckDate);
				AppendSeparator(LicenseDefaults.ExpiryDateKey);
				AppendValue(ExpiryDate);
				AppendSeparator(LicenseDefaults.IsActiveKey);
				AppendValue(IsActive);
				AppendSeparator(LicenseDefaults.UserNameKey);
				AppendValue(UserName);
				AppendSeparator(LicenseDefaults.CompanyKey);
				AppendValue(Company);
				AppendSeparator(LicenseDefaults.EmailKey);
				AppendValue(Email);
				byte[] bytes = Encoding.Unicode.GetBytes(serializedBuffer);
				SymmetricAlgorithm symmetricAlgorithm = FeatureFlags.avl();
				symmetricAlgorithm.Mode = CipherMode.CBC;
				ICryptoTransform transform = symmetricAlgorithm.CreateEncryptor(key, iv);
				MemoryStream memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				cryptoStream.Write(bytes, 0, bytes.Length);
				cryptoStream.FlushFinalBlock();
				byte[] array = memoryStream.ToArray();
				memoryStream.Close();
				cryptoStream.Close();
				serializedBuffer = Convert.ToBase64String(array);
				return serializedBuffer;
			}

			/// <summary>
			/// Adds the delimiter only when the buffer already has content, so the first name has
			/// no leading delimiter. Together with AppendValue this produces name1 D value1 D name2
			/// D value2, where D is the FeatureFlags.avo(4064) string.
			/// </summary>
			internal void AppendSeparator(string name)
			{
				if (serializedBuffer.Length > 0)
				{
					serializedBuffer += FeatureFlags.avo(4064);
				}
				serializedBuffer += name;
			}

			/// <summary>
			/// Chooses the format by runtime type: int, DateTime, ulong, string or bool. Any other
			/// type throws. A null string also throws, because the is test fails for null.
			/// </summary>
			internal void AppendValue(object value)
			{
				serializedBuffer += FeatureFlags.avo(4064);
				if (value is int)
				{
					serializedBuffer += ((int)value).ToString();
				}
				else if (value is System.DateTime)
				{
					// Joins year, month, day, hour and minute, each formatted with a FeatureFlags
					// format string. No seconds and no UTC suffix are written, so ParseDate reads
					// the value back with seconds zero and unspecified kind.
					LicenseData obj = this;
					string str = obj.serializedBuffer;
					string[] array = new string[6];
					array[0] = str;
					int num = ((System.DateTime)value).Year;
					array[1] = num.ToString(FeatureFlags.avo(4070));
					int num2 = ((System.DateTime)value).Month;
					array[2] = num2.ToString(FeatureFlags.avo(4078));
					int num3 = ((System.DateTime)value).Day;
					array[3] = num3.ToString(FeatureFlags.avo(4078));
					int num4 = ((System.DateTime)value).Hour;
					array[4] = num4.ToString(FeatureFlags.avo(4078));
					int num5 = ((System.DateTime)value).Minute;
					array[5] = num5.ToString(FeatureFlags.avo(4078));
					obj.serializedBuffer = string.Concat(array);
				}
				else if (value is ulong)
				{
					serializedBuffer += ((ulong)value).ToString();
				}
				else if (value is string)
				{
					serializedBuffer += value.ToString();
				}
				else if (value is bool)
				{
					// Uses the same true string ParseBool checks for. The false string is simply
					// something other than that.
					if ((bool)value)
					{
						serializedBuffer += FeatureFlags.avo(296);
					}
					else
					{
						serializedBuffer += FeatureFlags.avo(4048);
					}
				}
				else
				{
					throw new Exception(FeatureFlags.avo(4086));
				}
			}
		}

		internal partial class ActivationInfo
		{
			/// <summary>
			/// Flat settings record for activation behaviour, URLs and message text. The
			/// constructor sets the defaults, and no other member here reads most of these fields.
			/// </summary>
			internal string Identifier;

			internal ArrayList Entries;

			internal bool ShowPrompt;

			internal bool AllowOffline;

			internal bool CheckClock;

			internal bool CheckHardware;

			internal bool AllowTrial;

			internal string ProductName;

			internal string ProductVersion;

			internal bool UseNetwork;

			internal bool ValidateSignature;

			internal bool ShowWarnings;

			internal bool LogEvents;

			internal bool AutoRenew;

			internal bool ReportErrors;

			internal bool EncryptData;

			internal bool RequireKey;

			internal bool ForceRefresh;

			internal string ContactEmail;

			internal bool ShowDialog;

			internal bool RetryOnFailure;

			internal bool ClearCache;

			internal string SupportUrl;

			internal bool CompressData;

			internal int TrialPeriodDays;

			internal string PurchaseUrl;

			internal int MaxRetries;

			internal int RetryDelaySeconds;

			internal bool AllowDowngrade;

			internal bool StrictMode;

			internal int GraceDays;

			internal bool AllowNewInstall;

			internal System.DateTime NextCheckDate;

			internal bool IsCheckScheduled;

			internal int MaxOfflineDays;

			internal bool AllowMigration;

			internal int WarningDays;

			internal bool RequireSignedData;

			internal int CacheMinutes;

			internal bool SyncEnabled;

			internal int Level;

			internal bool UseProxy;

			internal bool EnableCheck01;

			internal bool EnableCheck02;

			internal bool EnableCheck03;

			internal bool EnableCheck04;

			internal bool EnableCheck05;

			internal bool EnableCheck06;

			internal bool EnableCheck07;

			internal bool EnableCheck08;

			internal bool EnableCheck09;

			internal bool EnableCheck10;

			internal bool EnableCheck11;

			internal bool EnableCheck12;

			internal bool EnableCheck13;

			internal bool EnableCheck14;

			internal bool EnableCheck15;

			internal bool EnableCheck16;

			internal string MessageTitle;

			internal string MessageBody;

			internal string HelpText;

			internal string ErrorText;

			internal string ExpiredText;

			internal string TrialText;

			internal string WelcomeText;

			internal string RegisterText;

			internal string SupportText;

			internal string UpdateText;

			internal string FooterText;

			internal bool ShowBanner;

			internal int ReminderDays;

			internal string Signature;

			internal string Delimiter;

			internal Hashtable Tokens;

			/// <summary>
			/// Static and shared by all instances. No code here assigns it.
			/// </summary>
			internal static RsaKeyVerifier SharedOptions;

			/// <summary>
			/// Numeric defaults: 28 trial days, 5 retries, 31 grace days, 20 offline days, 10
			/// warning days, 60 cache minutes, 90 reminder days and level 1. NextCheckDate is one
			/// day after construction.
			/// </summary>
			public ActivationInfo()
			{
				Bootstrapper.SLV0fFIsptsZtjvFft17();
				Identifier = "";
				Entries = new ArrayList();
				ShowPrompt = true;
				AllowOffline = true;
				ProductName = "";
				ProductVersion = "";
				ShowWarnings = true;
				ReportErrors = true;
				ContactEmail = "";
				ShowDialog = true;
				SupportUrl = FeatureFlags.avo(4122);
				TrialPeriodDays = 28;
				// Reading StoredValue14 makes the LicenseDefaults static constructor run, if it
				// has not run yet.
				PurchaseUrl = LicenseDefaults.StoredValue14;
				MaxRetries = 5;
				GraceDays = 31;
				NextCheckDate = System.DateTime.Now.AddDays(1.0);
				MaxOfflineDays = 20;
				WarningDays = 10;
				CacheMinutes = 60;
				Level = 1;
				EnableCheck01 = true;
				EnableCheck02 = true;
				EnableCheck03 = true;
				EnableCheck04 = true;
				EnableCheck05 = true;
				EnableCheck06 = true;
				EnableCheck07 = true;
				EnableCheck08 = true;
				EnableCheck09 = true;
				EnableCheck10 = true;
				EnableCheck11 = true;
				EnableCheck12 = true;
				// EnableCheck13 is not assigned, so it stays false while the other fifteen
				// EnableCheck flags are true.
				EnableCheck14 = true;
				EnableCheck15 = true;
				EnableCheck16 = true;
				MessageTitle = FeatureFlags.avo(4140);
				MessageBody = FeatureFlags.avo(4452);
				HelpText = FeatureFlags.avo(4674);
				ErrorText = FeatureFlags.avo(5102);
				ExpiredText = FeatureFlags.avo(5372);
				TrialText = FeatureFlags.avo(5546);
				WelcomeText = FeatureFlags.avo(5880);
				RegisterText = FeatureFlags.avo(5934);
				SupportText = FeatureFlags.avo(6096);
				UpdateText = FeatureFlags.avo(6288);
				FooterText = FeatureFlags.avo(6474);
				ShowBanner = true;
				ReminderDays = 90;
				Signature = "";
				Delimiter = FeatureFlags.avo(6584);
				Tokens = new Hashtable();
			}

			/// <summary>
			/// Expects this layout: a 4-byte little-endian Int32 count, then count bytes passed as
			/// the third VerifySignature argument, then everything left as the signed data. A
			/// 300-byte blob with count 256 gives 256 bytes and 300-4-256 = 40 data bytes. Any
			/// exception, such as a blob under 4 bytes or a negative count, returns false.
			/// </summary>
			internal bool VerifyLicenseBlob(byte[] blob)
			{
				try
				{
					MemoryStream input = new MemoryStream(blob);
					BinaryReader binaryReader = new BinaryReader(input);
					input.Position = 0L;
					int count = binaryReader.ReadInt32();
					byte[] rgbIV = binaryReader.ReadBytes(count);
					// If count runs past the end, ReadBytes returns what remains and this length
					// works out to 0, so the data is empty rather than an error.
					byte[] data = binaryReader.ReadBytes((int)(input.Length - 4 - rgbIV.Length));
					binaryReader.Close();
					// A new verifier is built on every call from a FeatureFlags string with 2048
					// as the second argument. The result is true only if VerifySignature accepts
					// the data.
					if (ActivationLicenseProvider.VerifySignature(ActivationLicenseProvider.CreateVerifier(FeatureFlags.avo(410), 2048), data, rgbIV))
					{
						return true;
					}
					return false;
				}
				catch
				{
					return false;
				}
			}

			/// <summary>
			/// Reads a one-byte length (0-255) at offset, copies that many following bytes and
			/// moves offset past both. With offset 5 and buffer[5] = 3, it copies bytes 6-8 and
			/// leaves offset at 9. Reading past the end throws.
			/// </summary>
			private static byte[] ReadLengthPrefixed(ref int offset, byte[] buffer)
			{
				byte[] array = new byte[(int)buffer[offset]];
				Array.Copy(buffer, offset + 1, array, 0, array.Length);
				offset += 1 + array.Length;
				return array;
			}
		}

		/// <summary>
		/// Sets only licenseVersion. The static identity caches are separate from any instance.
		/// </summary>
		public ActivationLicenseProvider()
		{
			licenseVersion = 1u;
        }

        /// <summary>
        /// Concatenates four property values from one WMI instance collection. cultureSet is set
        /// before the query, so a failing query is not retried: this and later calls return "".
        /// </summary>
        private static string ReadCompositeId()
        {
            if (!cultureSet)
            {
                try
                {
                    cultureSet = true;
                    ManagementObjectCollection wmi = GetWmiInstances(FeatureFlags.avo(2458));
                    defaultCulture = GetWmiPropertyValue(wmi, FeatureFlags.avo(1996)) + GetWmiPropertyValue(wmi, FeatureFlags.avo(2482)) + GetWmiPropertyValue(wmi, FeatureFlags.avo(2520)) + GetWmiPropertyValue(wmi, FeatureFlags.avo(2546));
                }
                catch
                {
                    defaultCulture = "";
                }
            }
            return defaultCulture;
        }

        /// <summary>
        /// Same caching as ReadCompositeId, but for a single WMI property value. It is also cached
        /// as "" when the query throws.
        /// </summary>
        private static string ReadWmiValue()
        {
            if (!regionSet)
            {
                try
                {
                    regionSet = true;
                    regionCode = QueryWmiProperty(FeatureFlags.avo(2564), FeatureFlags.avo(2024));
                }
                catch
                {
                    regionCode = "";
                }
            }
            return regionCode;
        }

        /// <summary>
        /// Runs two WMI searches. The first keeps the avo(2672) value of each object whose
        /// avo(2692) property is present and not one of two excluded values. The second returns the
        /// trimmed avo(2024) value of the first object whose avo(2814) matches a kept value, tried
        /// in the order they were kept.
        /// </summary>
        private static string ReadAdapterSerial()
        {
            if (localeSet)
            {
                return localeName;
            }
            localeSet = true;
            localeName = "";
            try
            {
                ArrayList arrayList = new ArrayList();
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(FeatureFlags.avo(2610));
                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    if (managementObject[FeatureFlags.avo(2672)] != null && managementObject[FeatureFlags.avo(2692)] != null && managementObject[FeatureFlags.avo(2692)].ToString() != FeatureFlags.avo(2722) && managementObject[FeatureFlags.avo(2692)].ToString() != FeatureFlags.avo(2732))
                    {
                        arrayList.Add(managementObject[FeatureFlags.avo(2672)].ToString());
                    }
                }
                managementObjectSearcher = new ManagementObjectSearcher(FeatureFlags.avo(2744));
                ManagementObjectCollection wmi2 = managementObjectSearcher.Get();
                foreach (string text in arrayList)
                {
                    foreach (ManagementObject managementObject in wmi2)
                    {
                        if (managementObject[FeatureFlags.avo(2814)] != null)
                        {
                            string a = managementObject[FeatureFlags.avo(2814)].ToString();
                            if (!(a == text))
                            {
                                continue;
                            }
                            if (managementObject[FeatureFlags.avo(2024)] != null)
                            {
                                object obj = managementObject[FeatureFlags.avo(2024)];
                                // An empty value, or one starting with character 31, stops the
                                // inner scan for this candidate only. The outer loop then tries
                                // the next kept value.
                                if (obj == null || obj.ToString() == string.Empty || obj.ToString()[0] == Convert.ToChar(31))
                                {
                                    break;
                                }
                                localeName = obj.ToString().Trim();
                                return localeName;
                            }
                        }
                    }
                }
            }
            catch
            {
                localeName = "";
            }
            // No match, or an exception, leaves localeName as "". Because localeSet is already
            // true, later calls return "" without querying again.
            return "";
        }

        /// <summary>
        /// ReadPrimaryId adds entries to settingsMap. The answer is an exact string lookup.
        /// </summary>
        internal static bool IsKnownId(string id)
        {
            if (settingsMap.Contains(id))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses the same two searches and filter as ReadAdapterSerial. It maps each candidate to
        /// its trimmed non-empty avo(2024) value and marks some candidates as excluded using the
        /// avo(2824) tests. During matching, every candidate that has a value adds a short tag to
        /// settingsMap. The first candidate that is not excluded becomes the cached result. If
        /// every match is excluded, it returns "".
        /// </summary>
        private static string ReadPrimaryId()
        {
            if (settingsLoaded)
            {
                return settingsPath;
            }
            settingsLoaded = true;
            settingsPath = "";
            bool flag2 = false;
            try
            {
                ArrayList arrayList = new ArrayList();
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(FeatureFlags.avo(2610));
                Hashtable hashtable = new Hashtable();
                foreach (ManagementObject managementObject in managementObjectSearcher.Get())
                {
                    if (managementObject[FeatureFlags.avo(2672)] != null && managementObject[FeatureFlags.avo(2692)] != null && managementObject[FeatureFlags.avo(2692)].ToString() != FeatureFlags.avo(2722) && managementObject[FeatureFlags.avo(2692)].ToString() != FeatureFlags.avo(2732))
                    {
                        bool flag = true;
                        // A candidate is excluded when avo(2824) equals one value or, in upper
                        // case, contains either of two substrings. Exclusion only matters for
                        // candidates that have a stored value, because only those go into the
                        // hashtable.
                        if (managementObject[FeatureFlags.avo(2824)] != null && managementObject[FeatureFlags.avo(2824)].ToString() == FeatureFlags.avo(2846))
                        {
                            flag = false;
                        }
                        if (flag && managementObject[FeatureFlags.avo(2824)] != null)
                        {
                            string text = managementObject[FeatureFlags.avo(2824)].ToString().ToUpper();
                            if (text.IndexOf(FeatureFlags.avo(2880)) >= 0 || text.IndexOf(FeatureFlags.avo(2904)) >= 0)
                            {
                                flag = false;
                            }
                        }
                        arrayList.Add(managementObject[FeatureFlags.avo(2672)].ToString());
                        if (managementObject[FeatureFlags.avo(2024)] != null && managementObject[FeatureFlags.avo(2024)].ToString().Trim().Length > 0)
                        {
                            dictionary[managementObject[FeatureFlags.avo(2672)].ToString()] = managementObject[FeatureFlags.avo(2024)].ToString().Trim();
                            if (!flag)
                            {
                                // Hashtable.Add throws on a duplicate key. The outer catch then
                                // ends the whole scan, and the result stays "" unless a match had
                                // already been chosen.
                                hashtable.Add(managementObject[FeatureFlags.avo(2672)].ToString(), managementObject[FeatureFlags.avo(2672)].ToString());
                            }
                        }
                    }
                }
                managementObjectSearcher = new ManagementObjectSearcher(FeatureFlags.avo(2744));
                ManagementObjectCollection wmi = managementObjectSearcher.Get();
                foreach (string text2 in arrayList)
                {
                    foreach (ManagementObject managementObject in wmi)
                    {
                        if (managementObject[FeatureFlags.avo(2814)] != null)
                        {
                            string text3 = managementObject[FeatureFlags.avo(2814)].ToString();
                            if (!(text3 == text2) || !dictionary.ContainsKey(text3))
                            {
                                continue;
                            }
                            // The tag is bytes 3 and 11 of the FeatureFlags.avm output, each
                            // formatted with a FeatureFlags format and joined. If that output is
                            // shorter than 12 bytes the indexing throws, and the outer catch ends
                            // the scan.
                            byte[] bytes = FeatureFlags.avm(Encoding.Unicode.GetBytes(dictionary[text3]));
                            string text4 = bytes[3].ToString(FeatureFlags.avo(1578));
                            text4 += bytes[11].ToString(FeatureFlags.avo(1578));
                            settingsMap.Add(text4, text4);
                            // After the first non-excluded match, later matches still add tags but
                            // no longer change settingsPath.
                            if (flag2 || hashtable.ContainsKey(text3))
                            {
                                continue;
                            }
                            flag2 = true;
                            settingsPath = dictionary[text3];
                        }
                    }
                }
            }
            catch
            {
            }
            if (flag2)
            {
                return settingsPath;
            }
            return "";
        }

        /// <summary>
        /// Scans instances of a WMI class for the first one with a non-null avo(2960) value that
        /// does not contain a marker substring and whose avo(2692) is not one of the excluded
        /// values. It keeps only the text after the last backslash: "A\B\C" becomes "C". The result
        /// is cached in settingsKey, including "" on failure.
        /// </summary>
        private static string ReadDeviceKey()
        {
            if (!settingsSaved)
            {
                settingsSaved = true;
                try
                {
                    string text = string.Empty;
                    ManagementClass managementClass = new ManagementClass(FeatureFlags.avo(2926));
                    ManagementObjectCollection instances = managementClass.GetInstances();
                    foreach (ManagementObject managementObject in instances)
                    {
                        try
                        {
                            // Once text holds a value the loop breaks, so this guard mainly skips
                            // instances that lack a usable property.
                            if (!(text == string.Empty) || !(managementObject.Properties[FeatureFlags.avo(2960)] != null) || !(managementObject.Properties[FeatureFlags.avo(2960)].Value != null))
                            {
                                continue;
                            }
                            text = managementObject.Properties[FeatureFlags.avo(2960)].Value.ToString();
                            if (text.Length > 0 && text.IndexOf(FeatureFlags.avo(2986)) >= 0)
                            {
                                text = "";
                            }
                            if (managementObject.Properties[FeatureFlags.avo(2692)] != null && managementObject.Properties[FeatureFlags.avo(2692)].Value != null)
                            {
                                if (managementObject.Properties[FeatureFlags.avo(2692)].Value.ToString() == FeatureFlags.avo(2722))
                                {
                                    text = "";
                                }
                                if (managementObject.Properties[FeatureFlags.avo(2692)].Value.ToString() == FeatureFlags.avo(2732))
                                {
                                    text = "";
                                }
                            }
                            // A rejected value is reset and the scan goes on. The first accepted
                            // value ends the loop.
                            if (text.Length == 0)
                            {
                                text = string.Empty;
                                continue;
                            }
                            break;
                        }
                        catch
                        {
                        }
                    }
                    if (text == string.Empty)
                    {
                        text = "";
                    }
                    settingsKey = text;
                    if (settingsKey.Length > 0)
                    {
                        // Split on a string with no backslash returns the whole string, so such a
                        // value is kept unchanged.
                        string[] array = settingsKey.Split('\\');
                        settingsKey = array[array.Length - 1];
                    }
                }
                catch
                {
                    settingsKey = "";
                }
            }
            return settingsKey;
        }

        /// <summary>
        /// Not cached: every call asks GetAdaptersInfo again. The buffer starts at the size of one
        /// nSdUNSGNJAsufmXYig. A result of 111 makes it grow the buffer to the size the call wrote
        /// back into size, then retry once. Only a result of 0 is read.
        /// </summary>
        internal static string ReadSmbiosSerial()
        {
            string text = string.Empty;
            try
            {
                long size = Marshal.SizeOf(typeof(nSdUNSGNJAsufmXYig));
                IntPtr intPtr = Marshal.AllocHGlobal(new IntPtr(size));
                int num = GetAdaptersInfo(intPtr, ref size);
                if (num == 111)
                {
                    intPtr = Marshal.ReAllocHGlobal(intPtr, new IntPtr(size));
                    num = GetAdaptersInfo(intPtr, ref size);
                }
                if (num == 0)
                {
                    IntPtr ptr = intPtr;
                    // Only the first structure in the buffer is read. Its first fileAttributes
                    // bytes of uD2GLelnYT are each formatted with a FeatureFlags format and
                    // joined, so fileAttributes 6 gives six formatted bytes.
                    nSdUNSGNJAsufmXYig adapterInfo = (nSdUNSGNJAsufmXYig)Marshal.PtrToStructure(ptr, typeof(nSdUNSGNJAsufmXYig));
                    for (int i = 0; i < (long)adapterInfo.fileAttributes; i++)
                    {
                        text += adapterInfo.uD2GLelnYT[i].ToString(FeatureFlags.avo(1578));
                    }
                    Marshal.FreeHGlobal(intPtr);
                }
                else
                {
                    Marshal.FreeHGlobal(intPtr);
                }
            }
            catch
            {
            }
            // Any failure, or a zero count, returns "".
            if (text == string.Empty)
            {
                text = "";
            }
            return text;
        }

        /// <summary>
        /// This and the five methods below take no input and each returns a fixed value, so any
        /// check made through them gives the same answer every time.
        /// </summary>
        internal static bool AlwaysValid()
        {
            return true;
        }

        internal static bool NeverValid()
        {
            return false;
        }

        internal static bool AlwaysValidAlt()
        {
            return true;
        }

        internal static bool NeverValidAlt()
        {
            return false;
        }

        internal static bool AlwaysValidThird()
        {
            return true;
        }

        internal static bool NeverValidThird()
        {
            return false;
        }
	}
}
