/*
 * Derives machine-bound activation strings from hardware identifiers and supplies file, share and
 * signature helpers for the license provider. GetMachineKey and ComputeLicenseKey both pass their
 * input through EncryptToBase64, turn the first 16 bytes of the Base64 text into a formatted key,
 * and store the result in the shared ActivationToken and ActivationUrl fields. The hardware
 * lookups query WMI or the network stack once and cache the answer in static fields guarded by a
 * resolved flag, so later calls return the cached value and failures are not retried.
 * GetNetworkKey also fills headerMap, which IsKnownHash consults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		#region Private/Public Methods

		/// <summary>
		/// Encrypts the UTF-16 bytes of the text in CBC mode with a fixed 32-byte key and 16-byte
		/// IV, using the algorithm from Text2.FeatureFlags.avl(), and returns the ciphertext as
		/// Base64. CreateEncryptor throws if that algorithm does not accept these key and IV sizes.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static string EncryptToBase64(string encodedText)
		{
			string encrVerData = encodedText;
			byte[] key = new byte[32]; // 256 bit, KEY_PLACEHOLDER
			byte[] iv = new byte[16]; // 128 bit, IV_PLACEHOLDER

			SymmetricAlgorithm m = Text2.FeatureFlags.avl();
			m.Mode = CipherMode.CBC;

			ICryptoTransform encryptor = m.CreateEncryptor(key, iv);

			MemoryStream msEncrypt = new MemoryStream();
			CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

			byte[] encrTextData = UnicodeEncoding.Unicode.GetBytes(encrVerData);
			csEncrypt.Write(encrTextData, 0, encrTextData.Length);
			// FlushFinalBlock writes the last padded block; without it ToArray would miss the tail
			// of the ciphertext.
			csEncrypt.FlushFinalBlock();

			byte[] innerEncrTextData = msEncrypt.ToArray();

			msEncrypt.Close();
			csEncrypt.Close();

			string innerEncrVerData = Convert.ToBase64String(innerEncrTextData);

			return innerEncrVerData;
		}

		/// <summary>
		/// Builds a key from avo(1616), with KeyPrefix in front only when useMachineKey is set,
		/// then encrypts and formats it the same way GetMachineKey does. With useMachineKey,
		/// GetMachineKey runs first so ActivationToken is refreshed, and the result is also stored
		/// in ActivationUrl.
		/// </summary>
		internal static string ComputeLicenseKey(bool useMachineKey)
		{
			string temp;

			if (useMachineKey)
			{
				GetMachineKey();
			}

			temp = Text2.FeatureFlags.avo(1616);
			if (useMachineKey && KeyPrefix.Length > 0)
				temp = KeyPrefix + temp;
			temp = EncryptToBase64(temp);
			// Base64 characters are ASCII, so in UTF-16 each takes two bytes with the second one
			// zero; the 16 bytes read below cover the first 8 Base64 characters, e.g. 'Q' becomes
			// 0x51 then 0x00.
			byte[] tempVal = Encoding.Unicode.GetBytes(temp);
			temp = "";
			for (int i = 0; i < 16; i++)
			{
				// Each byte is formatted with the avo(1578) format string and appended, so the
				// body length depends on that format.
				temp += tempVal[i].ToString(Text2.FeatureFlags.avo(1578));
			}
			temp = Text2.FeatureFlags.avo(1700) + temp + Text2.FeatureFlags.avo(1706);
			// Each Insert index counts the separators already inserted, and the string must be at
			// least 24 characters long at the last insert or Insert throws
			// ArgumentOutOfRangeException.
			temp = temp.Insert(9, Text2.FeatureFlags.avo(60));
			temp = temp.Insert(14, Text2.FeatureFlags.avo(60));
			temp = temp.Insert(19, Text2.FeatureFlags.avo(60));
			temp = temp.Insert(24, Text2.FeatureFlags.avo(60));

			if (useMachineKey)
				ActivationUrl = temp;
			return temp;
		}


		/// <summary>
		/// Picks a hardware id. It uses the cached id if that has at least 29 characters; otherwise
		/// it takes the first of GetBiosId, ReadAdapterSerial and GetDiskSerial that does not
		/// throw, or an empty id if all three throw. The id, with the avo(1712) suffix and an
		/// optional KeyPrefix, is encrypted and formatted like ComputeLicenseKey, then kept in
		/// ActivationToken and returned.
		/// </summary>
		internal static string GetMachineKey()
		{
			ActivationToken = "";
			if (cachedHardwareId != null && cachedHardwareId.Length >= 29)
			{
				ActivationToken = cachedHardwareId;
			}
			else
			{
				try
				{
					// Only an exception moves on to the next source; GetBiosId catches its own WMI
					// failures and returns its cached value, so an empty id does not fall through.
					ActivationToken = GetBiosId();
				}
				catch
				{
					try
					{
						ActivationToken = ReadAdapterSerial();
					}
					catch
					{
						try
						{
							ActivationToken = GetDiskSerial();
						}
						catch
						{
							ActivationToken = "";
						}
					}
				}
			}
			ActivationToken = ActivationToken + Text2.FeatureFlags.avo(1712);
			if (KeyPrefix.Length > 0)
				ActivationToken = KeyPrefix + ActivationToken;
			ActivationToken = EncryptToBase64(ActivationToken);
			byte[] tempVal = Encoding.Unicode.GetBytes(ActivationToken);
			ActivationToken = "";
			for (int i = 0; i < 16; i++)
			{
				ActivationToken += tempVal[i].ToString(Text2.FeatureFlags.avo(1578));
			}
			ActivationToken = Text2.FeatureFlags.avo(1700) + ActivationToken + Text2.FeatureFlags.avo(1706);
			ActivationToken = ActivationToken.Insert(9, Text2.FeatureFlags.avo(60));
			ActivationToken = ActivationToken.Insert(14, Text2.FeatureFlags.avo(60));
			ActivationToken = ActivationToken.Insert(19, Text2.FeatureFlags.avo(60));
			ActivationToken = ActivationToken.Insert(24, Text2.FeatureFlags.avo(60));

			return ActivationToken;
		}


		/// <summary>
		/// Returns the byte count from WriteAsciiToShare, 33 when the write call reports failure,
		/// or 0 when any exception is thrown.
		/// </summary>
		internal static uint TryWriteAsciiToShare(string sharePath, string fileName, string text)
		{
			try
			{
				uint dataSize = WriteAsciiToShare(text, sharePath, fileName);
				return dataSize;
			}
			catch
			{
			}
			return 0;
		}


		/// <summary>
		/// Returns an empty string on any failure, including the exception ReadAsciiFromShare
		/// throws when the file cannot be opened.
		/// </summary>
		internal static string TryReadAsciiFromShare(string sharePath, string fileName)
		{
			try
			{
				return ReadAsciiFromShare(sharePath, fileName);
			}
			catch
			{
			}
			return "";
		}


		/// <summary>
		/// Creates the verifier with the given key size and loads the key from its XML form;
		/// exceptions from either step reach the caller.
		/// </summary>
		internal static RsaKeyVerifier CreateVerifier(string xmlKey, int keySize)
		{
			RsaKeyVerifier verifier = new RsaKeyVerifier(keySize);
			verifier.FromXmlString(xmlKey);
			return verifier;
		}


		internal static bool VerifySignature(RsaKeyVerifier verifier, byte[] data, byte[] signature)
		{
			return verifier.VerifyData(data, signature);
		}


		/// <summary>
		/// Reads the whole file. The loop is needed because Read may return fewer bytes than asked
		/// for. The length is cast to int, so files larger than int.MaxValue bytes overflow the
		/// cast.
		/// </summary>
		internal static byte[] ReadFileBytes(string path)
		{
			byte[] array;

			using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				int num = 0;
				long length = fileStream.Length;
				int i = (int)length;
				array = new byte[i];
				while (i > 0)
				{
					int num2 = fileStream.Read(array, num, i);
					num += num2;
					i -= num2;
				}
			}

			return array;
		}

		public static void WriteFileBytes(string path, byte[] data)
		{
			// FileMode.Create replaces any existing file, and FileShare.Read lets other readers
			// open it while it is being written.
			using (FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.Read))
			{
				fileStream.Write(data, 0, data.Length);
			}
		}


		private static string ReadAsciiFromShare(string sharePath, string fileName)
		{
			// The path is sharePath, the avo(1796) string and fileName joined. A handle equal to
			// uint.MaxValue means the open failed, and the method then throws with sharePath as
			// the message.
			uint num = CreateFile(sharePath + Text2.FeatureFlags.avo(1796) + fileName, 2147483648u, 1u, IntPtr.Zero, 3u, 0u, IntPtr.Zero);

			if (num != uint.MaxValue)
			{
				uint num2 = GetFileSize(num, IntPtr.Zero);
				byte[] data = new byte[num2];
				uint num3 = 0u;
				ReadFile(num, data, num2, ref num3, IntPtr.Zero);
				CloseHandle(num);
				// The buffer is sized from GetFileSize and decoded as ASCII as a whole.
				return Encoding.ASCII.GetString(data, 0, data.Length);
			}

			throw new Exception(sharePath);
		}


		private static uint WriteAsciiToShare(string text, string sharePath, string fileName)
		{
			uint num = 0;
			// Encoding.ASCII turns any non-ASCII character into '?', so only ASCII text survives
			// the round trip with ReadAsciiFromShare.
			byte[] bytes = Encoding.ASCII.GetBytes(text);
			uint num2 = CreateFile(sharePath + Text2.FeatureFlags.avo(1796) + fileName, 1073741824u, 2u, IntPtr.Zero, 2u, 0u, IntPtr.Zero);
			bool flag = WriteFile(num2, bytes, (uint)bytes.Length, ref num, IntPtr.Zero);
			CloseHandle(num2);
			if (!flag)
				return 33u;
			return num;
		}


		/// <summary>
		/// Looks up the avo(1884) property once, first through a WMI query and, if that query
		/// throws, through the instances of the avo(1910) class. The first instance with a
		/// non-empty value wins, and per-instance errors such as a null property are skipped.
		/// diskSerialResolved is set even when both attempts fail, so later calls return the cached
		/// value without retrying.
		/// </summary>
		private static string GetDiskSerial()
		{
			if (!diskSerialResolved)
			{
				try
				{
					string result = string.Empty;

					ManagementObjectCollection beni = new ManagementObjectSearcher(Text2.FeatureFlags.avo(1802)).Get();
					foreach (ManagementObject tjoz in beni.OfType<ManagementObject>())
					{
						if (result == string.Empty)
						{
							try
							{
								result = tjoz[Text2.FeatureFlags.avo(1884)].ToString();
								if (result.Length == 0)
									result = string.Empty;
								else
									break;
							}
							catch
							{
							}
						}
					}

					cachedDiskSerial = result;
				}
				catch (Exception)
				{
					try
					{
						string result = string.Empty;

						ManagementClass mangClassTool = new ManagementClass(Text2.FeatureFlags.avo(1910));
						ManagementObjectCollection managToolCol = mangClassTool.GetInstances();
						foreach (ManagementObject managementObject in managToolCol)
						{
							if (result == string.Empty)
							{
								try
								{
									result = managementObject.Properties[Text2.FeatureFlags.avo(1884)].Value.ToString();
									if (result.Length == 0)
										result = string.Empty;
									else
										break;
								}
								catch
								{
								}
							}
						}

						cachedDiskSerial = result;
					}
					catch (Exception)
					{
					}
				}
				diskSerialResolved = true;
			}

			if (cachedDiskSerial == string.Empty)
				cachedDiskSerial = "";
			return cachedDiskSerial;
		}


		/// <summary>
		/// Concatenates three properties read from the avo(1944) instances. A missing property
		/// contributes an empty string, so partial ids are possible. The resolved flag is set
		/// before the query, so a failing query is never repeated.
		/// </summary>
		private static string GetBiosId()
		{
			if (!biosIdResolved)
			{
				biosIdResolved = true;
				try
				{
					ManagementObjectCollection managBIOSDataCol = GetWmiInstances(Text2.FeatureFlags.avo(1944));

					cachedBiosId = GetWmiPropertyValue(managBIOSDataCol, Text2.FeatureFlags.avo(1978)) +
						GetWmiPropertyValue(managBIOSDataCol, Text2.FeatureFlags.avo(1996)) +
						GetWmiPropertyValue(managBIOSDataCol, Text2.FeatureFlags.avo(2024));
				}
				catch (Exception)
				{
				}

				if (cachedBiosId == string.Empty)
					cachedBiosId = "";
			}

			return cachedBiosId;
		}


		/// <summary>
		/// Caches its result after the first call. In the WMI scan, an adapter qualifies when its
		/// avo(2122) property is true and its avo(2144) value is non-empty; that value is
		/// upper-cased and stripped of avo(1796).
		/// </summary>
		private static string GetMacAddress()
		{
			if (!macAddressResolved)
			{
				try
				{
					// The WMI adapter scan runs only when ReadSmbiosSerial returns an empty string.
					string result = ReadSmbiosSerial();
					if (result.Length == 0)
					{
						result = string.Empty;
						ManagementClass mangNetworkAdapter = new ManagementClass(Text2.FeatureFlags.avo(2052));
						ManagementObjectCollection nics = mangNetworkAdapter.GetInstances();

						foreach (ManagementObject nic in nics)
						{
							// Stops at the first adapter that produced a value, so later adapters
							// are never read.
							if (result != string.Empty)
								break;

							try
							{
								if (nic[Text2.FeatureFlags.avo(2122)] != null && (bool)nic[Text2.FeatureFlags.avo(2122)] &&
									nic[Text2.FeatureFlags.avo(2144)] != null && nic[Text2.FeatureFlags.avo(2144)].ToString().Length > 0)
								{
									string macAddress = string.Empty;
									macAddress = nic[Text2.FeatureFlags.avo(2144)].ToString().ToUpper();
									macAddress = macAddress.Replace(Text2.FeatureFlags.avo(1796), "");
									result = macAddress;
								}
							}
							catch (Exception)
							{
							}
						}
					}

					cachedMacAddress = result;
				}
				catch (Exception)
				{
				}
				macAddressResolved = true;
			}

			if (cachedMacAddress == string.Empty)
				cachedMacAddress = "";
			return cachedMacAddress;
		}


		/// <summary>
		/// True when headerMap contains hash; GetNetworkKey adds entries to it built from two
		/// hex-formatted bytes.
		/// </summary>
		internal static bool IsKnownHash(string hash)
		{
			if (headerMap.Contains(hash))
				return true;

			return false;
		}

		/// <summary>
		/// Finds the network key once. WMI objects whose avo(2396) contains avo(2422) supply a list
		/// of addresses. Among Ethernet-type interfaces with IPv4, the one whose address is in that
		/// list and has the lowest IPv4 index is chosen, and its address is written as pairs joined
		/// by avo(60). If none matches or anything throws, GetMacAddress supplies the key.
		/// </summary>
		private static string GetNetworkKey()
		{
			if (!networkKeyResolved)
			{
				try
				{
					List<string> virtualMacs = new List<string>();

					ManagementObjectSearcher searcher = new ManagementObjectSearcher(Text2.FeatureFlags.avo(2168));

					foreach (ManagementObject mo in searcher.Get())
					{
						if (mo[Text2.FeatureFlags.avo(2396)].ToString().Contains(Text2.FeatureFlags.avo(2422)))
						{
							string hwID = mo[Text2.FeatureFlags.avo(2434)].ToString().Replace(Text2.FeatureFlags.avo(1796), "");
							virtualMacs.Add(hwID);
						}
					}

					int lowestIndex = int.MaxValue;
					string macAddress = "";

					foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
					{
						if (ni.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
							ni.NetworkInterfaceType == NetworkInterfaceType.FastEthernetFx ||
							ni.NetworkInterfaceType == NetworkInterfaceType.FastEthernetT)
						{
							if (ni.Supports(NetworkInterfaceComponent.IPv4))
							{
								string physicalAddress = ni.GetPhysicalAddress().ToString();

								try
								{
									if (physicalAddress != null && physicalAddress.Length > 0)
									{
										string formattedMAC = "";
										// Splits the hex address into pairs, e.g. "001A2B3C4D5E"
										// gives "00","1A","2B","3C","4D","5E" joined by avo(60);
										// because the loop runs Length / 2 times, an odd trailing
										// character is dropped.
										for (int i = 0; i < physicalAddress.Length / 2; i++)
										{
											if (i > 0)
												formattedMAC = formattedMAC + Text2.FeatureFlags.avo(60);
											formattedMAC = formattedMAC + physicalAddress.Substring(i * 2, 2);
										}

										// The entry key is the hex of bytes 3 and 11 of avm's
										// output. An error in this step, such as a too-short
										// output, is swallowed so the interface is still checked
										// against the list below.
										byte[] MACData = Text2.FeatureFlags.avm(Encoding.Unicode.GetBytes(formattedMAC));
										string keystr = MACData[3].ToString(Text2.FeatureFlags.avo(1578));
										keystr = keystr + MACData[11].ToString(Text2.FeatureFlags.avo(1578));

										headerMap.Add(keystr, keystr);
									}
								}
								catch
								{
								}

								if (virtualMacs.Contains(physicalAddress))
								{
									IPv4InterfaceProperties properties = ni.GetIPProperties().GetIPv4Properties();
									// A smaller IPv4 Index wins; on a tie, the interface seen
									// first is kept because the comparison is strict.
									if (properties != null && properties.Index < lowestIndex)
									{
										lowestIndex = properties.Index;
										macAddress = physicalAddress;
									}
								}
							}
						}
					}

					string macAddress2 = "";
					if (macAddress.Length > 0)
					{
						if (macAddress.Length > 0)
							for (int i = 0; i < macAddress.Length / 2; i++)
							{
								if (i > 0)
									macAddress2 = macAddress2 + Text2.FeatureFlags.avo(60);
								macAddress2 = macAddress2 + macAddress.Substring(i * 2, 2);
							}
						cachedNetworkKey = macAddress2;
					}
					else
					{
						cachedNetworkKey = GetMacAddress();
					}
				}
				catch
				{
					cachedNetworkKey = GetMacAddress();
				}
				// The flag is set after either path, so headerMap is filled only during the first
				// call.
				networkKeyResolved = true;
				if (cachedNetworkKey == string.Empty)
					cachedNetworkKey = "";
			}

			return cachedNetworkKey;
		}

		/// <summary>
		/// Returns the property of the first instance of className whose value converts to a
		/// string; a null value throws inside the loop and the next instance is tried. An empty
		/// value still ends the loop, and any failure to reach the class yields an empty string.
		/// </summary>
		internal static string QueryWmiProperty(string className, string propertyName)
		{
			string result = "";

			try
			{
				ManagementClass mangMotherboard = new ManagementClass(className);
				ManagementObjectCollection moboCol = mangMotherboard.GetInstances();
				foreach (ManagementObject managementObject in moboCol)
				{
					if (result == "")
					{
						try
						{
							result = managementObject[propertyName].ToString();
							break;
						}
						catch
						{
							result = "";
						}
					}
				}
			}
			catch
			{
				result = "";
			}
			return result;
		}


		/// <summary>
		/// Uses the same first-match rule as QueryWmiProperty, but over a collection the caller
		/// already fetched, so one query can serve several properties, as in GetBiosId.
		/// </summary>
		internal static string GetWmiPropertyValue(ManagementObjectCollection instances, string propertyName)
		{
			string result = "";

			try
			{
				foreach (ManagementObject managementObject in instances)
				{
					if (result == "")
					{
						try
						{
							result = managementObject[propertyName].ToString();
							break;
						}
						catch
						{
							result = "";
						}
					}
				}
			}
			catch
			{
				result = "";
			}
			return result;
		}


		/// <summary>
		/// Has no error handling, so exceptions from creating the class or fetching its instances
		/// reach the caller.
		/// </summary>
		internal static ManagementObjectCollection GetWmiInstances(string className)
		{
			ManagementClass mangClass = new ManagementClass(className);
			ManagementObjectCollection managCol = mangClass.GetInstances();
			return managCol;
		}
		#endregion

	}
}
