/*
 * Manages license activation and locally stored license state. A xorshift generator over four
 * shared state words produces random bytes, integers and single bits. Two activation paths each
 * send a request carrying a fresh 8-byte nonce and accept a verified reply only when its payload
 * echoes that nonce: one goes through RemoteKeyClient with CBC decryption, the other through a WCF
 * NetTcp channel. Failures set an action code and, unless silenced, show a message, report failure
 * and may end the process. The stored-license readers share a ref LicenseData and keep the
 * candidate with the highest Checksum.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Security.Cryptography;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Fills the whole buffer with the same step as Marsaglia's xorshift128, writing each
		/// 32-bit output low byte first. The state is copied into locals and written back at the
		/// end. The loop bound Length-3 makes the loop run only while four bytes remain. For
		/// example, length 10 gives a bound of 7, so the loop writes bytes 0-7 and one tail step
		/// writes bytes 8 and 9. A partial tail still uses up a whole step. An empty array leaves
		/// the state unchanged.
		/// </summary>
		internal void FillRandomBytes(byte[] c)
		{
			uint e = rngStateA;
			uint f = rngStateB;
			uint l = rngStateC;
			uint o = rngStateD;
			int t = 0;
			uint @as;
			int by = (c.Length - 3);
			while (t < by)
			{
				@as = e ^ (e << 11);
				e = f;
				f = l;
				l = o;
				o = o ^ (o >> 19) ^ (@as ^ (@as >> 8));
				c[t++] = (byte)(o);
				c[t++] = (byte)(o >> 8);
				c[t++] = (byte)(o >> 16);
				c[t++] = (byte)(o >> 24);
			}

			if (t < c.Length)
			{
				@as = e ^ (e << 11);
				e = f;
				f = l;
				l = o;
				o = o ^ (o >> 19) ^ (@as ^ (@as >> 8));
				c[t++] = (byte)(o);
				if (t < c.Length)
				{
					c[t++] = (byte)(o >> 8);
					if (t < c.Length)
					{
						c[t++] = (byte)(o >> 16);
						if (t < c.Length)
						{
							c[t] = (byte)(o >> 24);
						}
					}
				}
			}

			rngStateA = e;
			rngStateB = f;
			rngStateC = l;
			rngStateD = o;
		}

		/// <summary>
		/// Advances the shared state by one xorshift step and returns the new fourth word. It is
		/// the same step used by FillRandomBytes, so calls to the two methods interleave on one
		/// sequence.
		/// </summary>
		internal uint NextUInt()
		{
			uint c = rngStateA ^ (rngStateA << 11);
			rngStateA = rngStateB;
			rngStateB = rngStateC;
			rngStateC = rngStateD;
			return rngStateD = rngStateD ^ (rngStateD >> 19) ^ (c ^ (c >> 8));
		}

		/// <summary>
		/// Performs one generator step and clears the sign bit, so the result lies in
		/// 0..Int32.MaxValue. For example, an output of 0xFFFFFFFF yields 2147483647.
		/// </summary>
		internal int NextPositiveInt()
		{
			uint c = rngStateA ^ (rngStateA << 11);
			rngStateA = rngStateB;
			rngStateB = rngStateC;
			rngStateC = rngStateD;
			return Int32.MaxValue & (int)(rngStateD = rngStateD ^ (rngStateD >> 19) ^ (c ^ (c >> 8)));
		}

		/// <summary>
		/// Hands out the bits of one generated word, highest bit first, using licenseVersion as a
		/// single-bit mask and rngStateE as the current word. When the mask has reached 1, a new
		/// word is drawn and the mask resets to 0x80000000. Otherwise the mask shifts right by one.
		/// Each word therefore serves 32 calls. The method returns true when the selected bit is
		/// clear.
		/// </summary>
		internal bool NextBoolBit()
		{
			if (licenseVersion == 1)
			{
				uint c = rngStateA ^ (rngStateA << 11);
				rngStateA = rngStateB;
				rngStateB = rngStateC;
				rngStateC = rngStateD;
				rngStateE = rngStateD = rngStateD ^ (rngStateD >> 19) ^ (c ^ (c >> 8));
				licenseVersion = 2147483648;
				return (rngStateE & licenseVersion) == 0;
			}

			return (rngStateE & (licenseVersion = (licenseVersion >> 1))) == 0;
		}

		/// <summary>
		/// Timer callback. File time counts 100-nanosecond units, so 10000000 is one second. If
		/// less than a second has passed since the previous tick by the wall clock, the process is
		/// terminated with exit code 1. Either way, the current time becomes the new reference.
		/// </summary>
		private static void OnClockCheckTick(object c, System.Timers.ElapsedEventArgs e)
		{
			if (Math.Abs(DateTime.Now.ToFileTimeUtc() - ActivationLicenseProvider.lastCheckTime.ToFileTimeUtc()) < 10000000)
			{
				ActivationLicenseProvider.TerminateProcess(ActivationLicenseProvider.GetCurrentProcess(), 1);
			}

			ActivationLicenseProvider.lastCheckTime = DateTime.Now;
		}

		/// <summary>
		/// Compares o bytes of c starting at offset f with e starting at offset l. It returns false
		/// at once if either range would run past its array, so a short response can never throw
		/// here. With o = 0 and in-range offsets, it returns true.
		/// </summary>
		private static bool BytesMatchAt(byte[] c, byte[] e, int f, int l, int o)
		{
			if (((f + o) > c.Length) || ((l + o) > e.Length))
			{
				return false;
			}

			for (int t = 0; t < o; t++)
			{
				if (c[f + t] != e[l + t])
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// When EnableCheck14 is set, SupportText is shown. If EnableCheck04 is also set, the main
		/// window is disabled first. In addition, when IsActivated is true, a shutdown timer starts
		/// with SelectedDriveIndex as its due time and a 30-second period. The failure is reported
		/// regardless of the flags. Termination follows only with EnableCheck04. Errors from the
		/// window and termination calls are swallowed.
		/// </summary>
		private static void HandleInvalidLicense(ActivationLicenseProvider.ActivationInfo c)
		{
			if (c.EnableCheck14)
			{
				string e = c.SupportText;
				if (c.EnableCheck04)
				{
					if (ActivationLicenseProvider.IsActivated)
					{
						ActivationLicenseProvider.ReminderTimer.shutdownTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ActivationLicenseProvider.ReminderTimer().OnShutdownTimer), null, ActivationLicenseProvider.SelectedDriveIndex, 30000);
					}

					try
					{
						ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}

				ShowMessage(e);
			}

			LicenseCore.LicenseSession.ReportLicenseFailure();
			if (c.EnableCheck04)
			{
				try
				{
					ActivationLicenseProvider.TerminateProcess(ActivationLicenseProvider.GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Mirrors HandleInvalidLicense, but is gated by EnableCheck16 and shows FooterText. It
		/// uses the same window-disable, shutdown-timer, failure-report and termination steps, all
		/// keyed on EnableCheck04.
		/// </summary>
		private static void HandleExpiredLicense(ActivationLicenseProvider.ActivationInfo c)
		{
			if (c.EnableCheck16)
			{
				string e = c.FooterText;
				if (c.EnableCheck04)
				{
					if (ActivationLicenseProvider.IsActivated)
					{
						ActivationLicenseProvider.ReminderTimer.shutdownTimer = new System.Threading.Timer(new System.Threading.TimerCallback(new ActivationLicenseProvider.ReminderTimer().OnShutdownTimer), null, ActivationLicenseProvider.SelectedDriveIndex, 30000);
					}

					try
					{
						ActivationLicenseProvider.EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
					}
					catch
					{
					}
				}

				ShowMessage(e);
			}

			LicenseCore.LicenseSession.ReportLicenseFailure();
			if (c.EnableCheck04)
			{
				try
				{
					ActivationLicenseProvider.TerminateProcess(ActivationLicenseProvider.GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		internal static bool TryActivateLocal(byte[] c, byte[] e, byte[] f, ActivationLicenseProvider.ActivationInfo l, ActivationLicenseProvider.ActivationInfo o, ref ActionCodes.ActionCode t, bool @as)
		{
			try
			{
				RandomNumberGenerator by = RandomNumberGenerator.Create();
				byte[] @do = new byte[8];
				by.GetBytes(@do);
				ulong id = BitConverter.ToUInt64(@do, 0);
				byte[] @if;
				// The composed key is the default identity. A non-empty version tag replaces it
				// unless that tag equals the string from GetString(230).
				@if = System.Text.Encoding.Unicode.GetBytes(ActivationLicenseProvider.ComposeKeyTertiary(true, true, true, true, true, true, true));
				string @in = ActivationLicenseProvider.GetVersionTag();
				if (((@in != null) && (@in.Length > 0)) && (@in != Text2.FeatureFlags.GetString(230)))
				{
					@if = System.Text.Encoding.Unicode.GetBytes(@in);
				}

				byte[] @is = BitConverter.GetBytes(f.Length);
				byte[] on = new byte[(14 + @if.Length) + f.Length];
				on[0] = 0;
				Array.Copy(@do, 0, on, 1, 8);
				on[9] = Convert.ToByte(@if.Length);
				Array.Copy(@is, 0, on, 10, 4);
				Array.Copy(@if, 0, on, 14, @if.Length);
				Array.Copy(f, 0, on, 14 + @if.Length, f.Length);
				byte[] @or = null;
				string @add = l.ProductName;
				// When the string from GetString(284) occurs after the first character,
				// ProductName is treated as a ';'-separated list of endpoints. They are tried in
				// order, and the first non-empty reply wins; @add records which endpoint gave it.
				// If no endpoint replied and at least one threw, the last exception is rethrown,
				// and the outer catch turns it into ServerActivationFail.
				if (l.ProductName.IndexOf(Text2.FeatureFlags.GetString(284)) > 0)
				{
					var adds = l.ProductName.Split(';');

					global::System.Exception bjd = null;
					foreach (var tmp in adds)
					{
						try
						{
							string bjf = tmp.Trim();
							ActivationLicenseProvider.RemoteKeyClient bjg = new ActivationLicenseProvider.RemoteKeyClient(bjf);
							@or = bjg.Exchange(on);
							if (((@or != null) && (@or.Length > 0)))
							{
								@add = bjf;
								break;
							}
						}
						catch (global::System.Exception bjh)
						{
							bjd = bjh;
						}
					}

					if ((((@or == null) || (@or.Length == 0)) && (bjd != null)))
					{
						throw bjd;
					}
				}
				else
				{
					ActivationLicenseProvider.RemoteKeyClient bji = new ActivationLicenseProvider.RemoteKeyClient(l.ProductName);
					@or = bji.Exchange(on);
				}

				// A reply whose first byte is 1 means the server refused reactivation, so this
				// returns ForbidReactivation and follows the expired path. Only non-empty replies
				// with another first byte go on to decryption.
				if ((((@or != null) && (@or.Length > 0)) && (@or[0] == 1)))
				{
					t = ActionCodes.ActionCode.ForbidReactivation;
					if (!@as)
					{
						ActivationLicenseProvider.HandleExpiredLicense(o);
					}

					return false;
				}

				if (((@or == null) || (@or.Length == 0)))
				{
					t = ActionCodes.ActionCode.ServerActivationFail;
					if (!@as)
					{
						ActivationLicenseProvider.HandleInvalidLicense(o);
					}

					return false;
				}

				byte[] bjj = new byte[0];
				// Decrypts the reply in CBC mode with key c and IV e. A padding or length error
				// throws and ends in the outer catch as ServerActivationFail.
				System.Security.Cryptography.SymmetricAlgorithm bjk = Text2.FeatureFlags.CreateCipher();
				bjk.Mode = System.Security.Cryptography.CipherMode.CBC;
				using (System.Security.Cryptography.ICryptoTransform bjl = bjk.CreateDecryptor(c, e))
				{
					using (System.IO.MemoryStream bjm = new System.IO.MemoryStream())
					{
						using (System.Security.Cryptography.CryptoStream bjn = new System.Security.Cryptography.CryptoStream(bjm, bjl, System.Security.Cryptography.CryptoStreamMode.Write))
						{
							bjn.Write(@or, 0, @or.Length);
							bjn.FlushFinalBlock();
							bjj = bjm.ToArray();
							bjm.Close();
							bjn.Close();
						}
					}
				}

				if ((o.VerifyLicenseBlob(bjj) == true))
				{
					byte[] bjs = null;
					using (MemoryStream responseStream = new MemoryStream(bjj))
					{
						using (BinaryReader responseReader = new BinaryReader(responseStream))
						{
							// The decrypted blob is an int32 signature length, the signature, and
							// the payload, which takes up the rest. For example, a 128-byte blob
							// with a 64-byte signature leaves 128-4-64 = 60 payload bytes. The
							// payload reads below need at least 33 bytes; a shorter one throws and
							// is caught as a failure.
							responseStream.Position = 0;
							byte[] signature = responseReader.ReadBytes(responseReader.ReadInt32());
							byte[] payload = responseReader.ReadBytes((int)((responseStream.Length - 4) - signature.Length));
							responseReader.Close();
							if ((((payload.Length > 0) && (payload[0] == 0))))
							{
								// Payload layout: byte 0 = 0 (accepted), bytes 1-8 = echoed nonce,
								// 9-24 = license Guid, 25-28 = seat count, 29-32 = renewal
								// interval in seconds. A nonce mismatch counts as invalid, while a
								// non-zero status byte counts as expired.
								if (BytesMatchAt(@do, payload, 0, 1, 8))
								{
									bjs = new byte[16];
									Array.Copy(payload, 9, bjs, 0, 16);
									var licenseId = new System.Guid(bjs);
									int seatCount = BitConverter.ToInt32(payload, 25);
									int intervalSeconds = BitConverter.ToInt32(payload, 29);
									// Only one ActiveLicense is current at a time, so the previous
									// one is closed before it is replaced. The renew timer then
									// fires every intervalSeconds*1000 milliseconds. If that
									// product overflows to a negative value, the Timer constructor
									// throws after Current has already been replaced, and the
									// method reports ServerActivationFail.
									if (ActivationLicenseProvider.ActiveLicense.Current != null)
									{
										ActivationLicenseProvider.ActiveLicense.Current.Close();
									}

									ActivationLicenseProvider.ActiveLicense.Current = new ActivationLicenseProvider.ActiveLicense(id, @if, licenseId, seatCount, @add, intervalSeconds, o);
									ActivationLicenseProvider.ActiveLicense.Current.renewTimer = new System.Threading.Timer(new System.Threading.TimerCallback(ActivationLicenseProvider.ActiveLicense.Current.OnRenew), null, intervalSeconds * 1000, intervalSeconds * 1000);
									return true;
								}
								else
								{
									t = ActionCodes.ActionCode.ServerActivationFail;
									if ((@as == false))
									{
										HandleInvalidLicense(o);
									}

									return false;
								}
							}
							else
							{
								t = ActionCodes.ActionCode.ForbidReactivation;
								if ((@as == false))
								{
									HandleExpiredLicense(o);
								}

								return false;
							}
						}
					}
				}
				else
				{
					t = ActionCodes.ActionCode.ServerActivationFail;
					if ((@as == false))
					{
						HandleInvalidLicense(o);
					}

					return false;
				}
			}
			catch (Exception)
			{
				t = ActionCodes.ActionCode.ServerActivationFail;
				if (!@as)
				{
					HandleInvalidLicense(o);
				}

				return false;
			}
		}

		/// <summary>
		/// On process exit, passes true to NotifyAllSessions for every registered session. Any
		/// exception is swallowed so that shutdown is never interrupted.
		/// </summary>
		private static void OnProcessExit(object c, System.EventArgs e)
		{
			try
			{
				ActivationLicenseProvider.LicenseSession.NotifyAllSessions(true);
			}
			catch
			{
			}
		}

		internal static bool TryActivateRemote(byte[] c, byte[] e, ActivationLicenseProvider.ActivationInfo f, ActivationLicenseProvider.ActivationInfo l, ref ActionCodes.ActionCode o, bool t, bool @as, out string by, global::System.ServiceModel.SecurityMode @do, global::System.Net.NetworkCredential id)
		{
			by = "";
			try
			{
				if ((ActivationLicenseProvider.cacheValid == false))
				{
					ActivationLicenseProvider.cacheValid = true;
					AppDomain.CurrentDomain.ProcessExit += new System.EventHandler(ActivationLicenseProvider.OnProcessExit);
				}

				RandomNumberGenerator @if = RandomNumberGenerator.Create();
				byte[] @in = new byte[8];
				@if.GetBytes(@in);
				ulong @is = BitConverter.ToUInt64(@in, 0);
				byte[] on;
				on = System.Text.Encoding.Unicode.GetBytes(ActivationLicenseProvider.ComposeKeyTertiary(true, true, true, true, true, true, true));
				string @or = ActivationLicenseProvider.GetVersionTag();
				if (((@or != null) && (@or.Length > 0)) && (@or != Text2.FeatureFlags.GetString(230)))
				{
					on = System.Text.Encoding.Unicode.GetBytes(@or);
				}

				byte[] @add = System.Text.Encoding.Unicode.GetBytes(Environment.MachineName);
				byte[] @and = new byte[((11 + on.Length) + @add.Length)];
				@and[0] = 0;
				Array.Copy(@in, 0, @and, 1, 8);
				@and[9] = Convert.ToByte(on.Length);
				Array.Copy(on, 0, @and, 10, on.Length);
				@and[10 + on.Length] = Convert.ToByte(@add.Length);
				Array.Copy(@add, 0, @and, 11 + on.Length, @add.Length);
				// f.ProductVersion serves as the NetTcp endpoint URI, and the binding uses the
				// caller's security mode. Windows credentials are attached only when id is given.
				// The reply goes straight to VerifyServerBlob without decryption. It uses the same
				// status, nonce and payload layout as TryActivateLocal.
				var bjd = new global::System.ServiceModel.EndpointAddress(new Uri(f.ProductVersion));
				var bje = new global::System.ServiceModel.NetTcpBinding(@do);
				bje.MaxConnections = 4500;
				var bjf = new System.ServiceModel.ChannelFactory<IActivationService>(bje, bjd);
				if (id != null)
				{
					bjf.Credentials.Windows.ClientCredential = id;
				}

				var bjg = bjf.CreateChannel();
				byte[] bjh = bjg.Activate(@and);
				if ((((bjh != null) && (bjh.Length > 0)) && (bjh[0] == 1)))
				{
					o = ActionCodes.ActionCode.ForbidReactivation;
					if ((t == false))
					{
						ActivationLicenseProvider.HandleExpiredLicense(l);
					}

					return false;
				}
				else if (((bjh == null) || (bjh.Length == 0)))
				{
					o = ActionCodes.ActionCode.ServerActivationFail;
					if ((t == false))
					{
						ActivationLicenseProvider.HandleInvalidLicense(l);
					}

					return false;
				}
				else
				{
					byte[] bji = new byte[0];
					bji = bjh;
					if ((ActivationLicenseProvider.ActivationInfo.VerifyServerBlob(bji) == true))
					{
						byte[] bjs = null;
						using (MemoryStream responseStream = new MemoryStream(bji))
						{
							using (BinaryReader responseReader = new BinaryReader(responseStream))
							{
								responseStream.Position = 0;
								byte[] signature = responseReader.ReadBytes(responseReader.ReadInt32());
								byte[] payload = responseReader.ReadBytes((int)((responseStream.Length - 4) - signature.Length));
								responseReader.Close();
								if ((((payload.Length > 0) && (payload[0] == 0))))
								{
									if (BytesMatchAt(@in, payload, 0, 1, 8))
									{
										bjs = new byte[16];
										Array.Copy(payload, 9, bjs, 0, 16);
										var licenseId = new System.Guid(bjs);
										int seatCount = BitConverter.ToInt32(payload, 25);
										int intervalSeconds = BitConverter.ToInt32(payload, 29);
										if ((@as == true))
										{
											ActivationLicenseProvider.LicenseSession.CloseAllSessions();
										}

										// The session keeps the channel and factory it was
										// activated with, plus a fresh binding with the same
										// settings and the credential. This lets it reconnect
										// later. It is registered under its sessionKey, and a
										// heartbeat timer calls ValidateWithServer every interval.
										// The key is returned through by.
										ActivationLicenseProvider.LicenseSession bjr = new ActivationLicenseProvider.LicenseSession(@is, on, licenseId, seatCount, f.ProductVersion, intervalSeconds, l, bjg, bjf);
										bjr.serviceUrl = f.ProductVersion;
										bjr.binding = new global::System.ServiceModel.NetTcpBinding(@do);
										bjr.binding.MaxConnections = 4500;
										bjr.credential = id;
										ActivationLicenseProvider.LicenseSession.RegisterSession(bjr.sessionKey, bjr);
										bjr.heartbeatTimer = new System.Threading.Timer(new System.Threading.TimerCallback(bjr.ValidateWithServer), null, intervalSeconds * 1000, intervalSeconds * 1000);
										by = bjr.sessionKey;
										return true;
									}
									else
									{
										o = ActionCodes.ActionCode.ServerActivationFail;
										if ((t == false))
										{
											ActivationLicenseProvider.HandleInvalidLicense(l);
										}

										return false;
									}
								}
								else
								{
									o = ActionCodes.ActionCode.ForbidReactivation;
									if ((t == false))
									{
										ActivationLicenseProvider.HandleExpiredLicense(l);
									}

									return false;
								}
							}
						}
					}
					else
					{
						o = ActionCodes.ActionCode.ServerActivationFail;
						if ((t == false))
						{
							ActivationLicenseProvider.HandleInvalidLicense(l);
						}

						return false;
					}
				}
			}
			catch (Exception)
			{
				o = ActionCodes.ActionCode.ServerActivationFail;
				if ((t == false))
				{
					ActivationLicenseProvider.HandleInvalidLicense(l);
				}

				return false;
			}
		}

		/// <summary>
		/// Background worker entry point. It always forces a full refresh, bypassing the
		/// cacheLoaded guard.
		/// </summary>
		private static void OnBackgroundWork(object c, System.ComponentModel.DoWorkEventArgs e)
		{
			ActivationLicenseProvider.RefreshLicenseState(true);
		}

		internal static void RefreshLicenseState(bool c)
		{
			if (((ActivationLicenseProvider.cacheLoaded == false) || (c == true)))
			{
				ActivationLicenseProvider.cacheLoaded = true;
				string e = "";
				bool f = false;
				ActivationLicenseProvider.LicenseData l = null;
				try
				{
					e = ActivationLicenseProvider.ComputeLicenseKey(false);
					ActivationLicenseProvider.ReadRegistryLicense(ref l, null, e);
					ActivationLicenseProvider.ReadAssemblyLicense(ref l, Type.GetTypeFromHandle(Support.ResourceLocator.GetTypeHandle(33554617)), e);
					ActivationLicenseProvider.ReadCommonFileLicense(ref l, null, e);
					if ((((c == false) && (l != null)) && (l.Company != null) && (l.Company.Length > 0)))
					{
						string[] o = l.Company.Split(new[]{'\\'}, StringSplitOptions.RemoveEmptyEntries);
						ActivationLicenseProvider.cachedKey = o[0].Trim();
						ActivationLicenseProvider.cachedUserName = o[1].Trim();
						ActivationLicenseProvider.cachedMachineName = o[2].Trim();
						ActivationLicenseProvider.cachedHardwareId = System.Text.Encoding.Unicode.GetString(Convert.FromBase64String(l.Email));
						f = true;
					}
				}
				catch
				{
				}

				// If GetExpectedCheckCode returns this value, the stored identity is discarded and
				// the identity is regenerated, even when loading succeeded.
				if (GetExpectedCheckCode() == 1718264361)
				{
					f = false;
				}

				// Regeneration composes fresh key parts. The hardware id comes from the first
				// non-empty source among the BIOS id, localeName and the disk serial; when all are
				// empty, the previous value is kept. The joined identity and the encoded id are
				// then written back through StoreLicense.
				if ((f == false))
				{
					ActivationLicenseProvider.cachedKey = ActivationLicenseProvider.ComposeKeyPrimary(true, true, true, true, true, true, false);
					ActivationLicenseProvider.cachedUserName = ActivationLicenseProvider.ComposeKeySecondary(true, true, true, true, true, true, false);
					ActivationLicenseProvider.cachedMachineName = ActivationLicenseProvider.ComposeKeyTertiary(true, true, true, true, true, true, false);
					if ((((ActivationLicenseProvider.cachedBiosId != null) && (ActivationLicenseProvider.cachedBiosId.Length > 0))))
					{
						ActivationLicenseProvider.cachedHardwareId = ActivationLicenseProvider.cachedBiosId;
					}
					else if ((((ActivationLicenseProvider.localeName != null) && (ActivationLicenseProvider.localeName.Length > 0))))
					{
						ActivationLicenseProvider.cachedHardwareId = ActivationLicenseProvider.localeName;
					}
					else if ((((ActivationLicenseProvider.cachedDiskSerial != null) && (ActivationLicenseProvider.cachedDiskSerial.Length > 0))))
					{
						ActivationLicenseProvider.cachedHardwareId = ActivationLicenseProvider.cachedDiskSerial;
					}

					if ((l == null))
					{
						l = new ActivationLicenseProvider.LicenseData();
					}

					l.Company = ActivationLicenseProvider.cachedKey + (Text2.FeatureFlags.GetString(290)) + ActivationLicenseProvider.cachedUserName + (Text2.FeatureFlags.GetString(290)) + ActivationLicenseProvider.cachedMachineName;
					l.Email = Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(ActivationLicenseProvider.cachedHardwareId));
					ActivationLicenseProvider.StoreLicense(ref l, Type.GetTypeFromHandle(Support.ResourceLocator.GetTypeHandle(33554617)), false, e);
				}

				object lockTarget = null;
				bool to = false;
				try
				{
					// The lock together with cacheDirty makes the 500 ms refresh timer and the
					// HostClosing subscription start at most once. They start only on an unforced
					// run that restored a stored identity.
					System.Threading.Monitor.Enter(lockTarget = ActivationLicenseProvider.cacheLockObject, ref to);
					if ((c == false))
					{
						if (((f == true) && (ActivationLicenseProvider.cacheDirty == false)))
						{
							ActivationLicenseProvider.cacheDirty = true;
							ActivationLicenseProvider.RefreshTimerHost.refreshTimer = new System.Threading.Timer(new System.Threading.TimerCallback(ActivationLicenseProvider.RefreshTimerHost.OnRefreshTick), null, 500, 500);
							LicenseCore.LicenseSession.HostClosing += new LicenseCore.LicenseSession.HostEventHandler(ActivationLicenseProvider.DetachRefreshHandler);
						}
					}
				}
				finally
				{
					if (to) System.Threading.Monitor.Exit(lockTarget);
				}
			}
		}

		/// <summary>
		/// Runs when the host closes and removes itself from HostClosing. driveScanDone makes any
		/// later calls do nothing.
		/// </summary>
		private static void DetachRefreshHandler()
		{
			if ((ActivationLicenseProvider.driveScanDone == false))
			{
				ActivationLicenseProvider.driveScanDone = true;
				try
				{
					LicenseCore.LicenseSession.HostClosing -= new LicenseCore.LicenseSession.HostEventHandler(ActivationLicenseProvider.DetachRefreshHandler);
				}
				catch
				{
				}
			}
		}

		internal static bool ValidateKeyMatch(int c, ActivationLicenseProvider.ActivationInfo e, ref bool f, ref bool l, ref bool o, ref bool t, ref bool @as, ref bool by)
		{
			f = false;
			l = false;
			o = false;
			t = false;
			@as = false;
			by = false;
			string @do = ActivationLicenseProvider.ComposeKeyTertiary(e.LogEvents, e.AutoRenew, e.ShowDialog, e.ShowWarnings, e.ReportErrors, e.EncryptData, true);
			if ((@do.Length == 29))
			{
				int id = 0;
				if ((e.ReportErrors == true))
				{
					if (e.PurchaseUrl.Substring(0, 4) != @do.Substring(0, 4))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(0, 4) == @do.Substring(0, 4))
				{
					@as = true;
				}

				if ((e.LogEvents == true))
				{
					if (e.PurchaseUrl.Substring(5, 4) != @do.Substring(5, 4))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(5, 4) == @do.Substring(5, 4))
				{
					f = true;
				}

				// Group 10 also passes when IsKnownHash accepts the group, and group 20 when
				// IsKnownId accepts it. These exceptions apply only to the tertiary key; the
				// fallback keys below compare strictly.
				if ((e.AutoRenew == true))
				{
					if ((e.PurchaseUrl.Substring(10, 4) != @do.Substring(10, 4)) && (!ActivationLicenseProvider.IsKnownHash(e.PurchaseUrl.Substring(10, 4))))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(10, 4) == @do.Substring(10, 4))
				{
					l = true;
				}
				else if ((ActivationLicenseProvider.IsKnownHash(e.PurchaseUrl.Substring(10, 4)) == true))
				{
					l = true;
				}

				if ((e.ShowDialog == true))
				{
					if (e.PurchaseUrl.Substring(15, 4) != @do.Substring(15, 4))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(15, 4) == @do.Substring(15, 4))
				{
					o = true;
				}

				if ((e.ShowWarnings == true))
				{
					if ((e.PurchaseUrl.Substring(20, 4) != @do.Substring(20, 4)) && (!ActivationLicenseProvider.IsKnownId(e.PurchaseUrl.Substring(20, 4))))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(20, 4) == @do.Substring(20, 4))
				{
					t = true;
				}
				else if ((ActivationLicenseProvider.IsKnownId(e.PurchaseUrl.Substring(20, 4)) == true))
				{
					t = true;
				}

				if ((e.EncryptData == true))
				{
					if (e.PurchaseUrl.Substring(25, 4) != @do.Substring(25, 4))
					{
						id = (id + 1);
					}
				}

				if (e.PurchaseUrl.Substring(25, 4) == @do.Substring(25, 4))
				{
					by = true;
				}

				// If the mismatches exceed RetryDelaySeconds, the count is redone against the
				// secondary key, then against the primary key. As a last resort, a version tag
				// equal to PurchaseUrl (and not the GetString(230) string) resets the count to 0.
				// For example, with RetryDelaySeconds 1, two tertiary mismatches lead to the
				// secondary key, and zero mismatches there pass. A fallback key that is not 29
				// characters long leaves the previous count in place.
				if ((e.RetryDelaySeconds - id) < 0)
				{
					@do = ActivationLicenseProvider.ComposeKeySecondary(e.LogEvents, e.AutoRenew, e.ShowDialog, e.ShowWarnings, e.ReportErrors, e.EncryptData, true);
					if ((@do.Length == 29))
					{
						id = 0;
						if ((e.ReportErrors == true))
						{
							if (e.PurchaseUrl.Substring(0, 4) != @do.Substring(0, 4))
							{
								id = (id + 1);
							}
						}

						if ((e.LogEvents == true))
						{
							if (e.PurchaseUrl.Substring(5, 4) != @do.Substring(5, 4))
							{
								id = (id + 1);
							}
						}

						if ((e.AutoRenew == true))
						{
							if (e.PurchaseUrl.Substring(10, 4) != @do.Substring(10, 4))
							{
								id = (id + 1);
							}
						}

						if ((e.ShowDialog == true))
						{
							if (e.PurchaseUrl.Substring(15, 4) != @do.Substring(15, 4))
							{
								id = (id + 1);
							}
						}

						if ((e.ShowWarnings == true))
						{
							if (e.PurchaseUrl.Substring(20, 4) != @do.Substring(20, 4))
							{
								id = (id + 1);
							}
						}

						if ((e.EncryptData == true))
						{
							if (e.PurchaseUrl.Substring(25, 4) != @do.Substring(25, 4))
							{
								id = (id + 1);
							}
						}
					}

					if ((e.RetryDelaySeconds - id) < 0)
					{
						@do = ActivationLicenseProvider.ComposeKeyPrimary(e.LogEvents, e.AutoRenew, e.ShowDialog, e.ShowWarnings, e.ReportErrors, e.EncryptData, true);
						if ((@do.Length == 29))
						{
							id = 0;
							if ((e.ReportErrors == true))
							{
								if (e.PurchaseUrl.Substring(0, 4) != @do.Substring(0, 4))
								{
									id = (id + 1);
								}
							}

							if ((e.LogEvents == true))
							{
								if (e.PurchaseUrl.Substring(5, 4) != @do.Substring(5, 4))
								{
									id = (id + 1);
								}
							}

							if ((e.AutoRenew == true))
							{
								if (e.PurchaseUrl.Substring(10, 4) != @do.Substring(10, 4))
								{
									id = (id + 1);
								}
							}

							if ((e.ShowDialog == true))
							{
								if (e.PurchaseUrl.Substring(15, 4) != @do.Substring(15, 4))
								{
									id = (id + 1);
								}
							}

							if ((e.ShowWarnings == true))
							{
								if (e.PurchaseUrl.Substring(20, 4) != @do.Substring(20, 4))
								{
									id = (id + 1);
								}
							}

							if ((e.EncryptData == true))
							{
								if (e.PurchaseUrl.Substring(25, 4) != @do.Substring(25, 4))
								{
									id = (id + 1);
								}
							}
						}

						if ((e.RetryDelaySeconds - id) < 0)
						{
							@do = ActivationLicenseProvider.GetVersionTag();
							if ((((e.PurchaseUrl == @do) && (@do != Text2.FeatureFlags.GetString(230)))))
							{
								id = 0;
							}
						}
					}
				}

				// The overall check passes when the allowed count c is at least the final mismatch
				// count. For example, c = 1 with one mismatch passes, while c = 0 fails.
				if ((c - id) < 0)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reads the ActivationToken entry first, when f is set, and then the ActivationUrl entry
		/// into the same result. Because the higher Checksum wins and ties keep the earlier entry,
		/// a token entry found first wins a tie.
		/// </summary>
		internal static void LoadUserLicense(ref ActivationLicenseProvider.LicenseData c, string e, bool f)
		{
			if ((f == true))
			{
				ActivationLicenseProvider.ReadRegistryLicense(ref c, e, ActivationLicenseProvider.ActivationToken);
			}

			ActivationLicenseProvider.ReadRegistryLicense(ref c, e, ActivationLicenseProvider.ActivationUrl);
		}

		/// <summary>
		/// Checks four hives in order: CurrentUser, ClassesRoot, Users, LocalMachine. Each hive
		/// opens the subkey base + f + the GetString(290) string. With no base path e,
		/// StoredValue01 is tried before StoredValue03. The value named by GetString(296) is
		/// decrypted, and errors in one hive do not stop the others.
		/// </summary>
		internal static void ReadRegistryLicense(ref ActivationLicenseProvider.LicenseData c, string e, string f)
		{
			for (int l = 0; l < 4; l++)
			{
				try
				{
					string o = ActivationLicenseProvider.LicenseDefaults.StoredValue01;
					string t = ActivationLicenseProvider.LicenseDefaults.StoredValue03;
					string @as = f + (Text2.FeatureFlags.GetString(290));
					Microsoft.Win32.RegistryKey by = null;
					switch (l)
					{
						case 0:
							by = Microsoft.Win32.Registry.CurrentUser;
							break;
						case 1:
							by = Microsoft.Win32.Registry.ClassesRoot;
							break;
						case 2:
							by = Microsoft.Win32.Registry.Users;
							break;
						case 3:
							by = Microsoft.Win32.Registry.LocalMachine;
							break;
						default:
							by = Microsoft.Win32.Registry.CurrentUser;
							break;
					}

					Microsoft.Win32.RegistryKey @do = null;
					if ((e == null))
					{
						@do = by.OpenSubKey(o + @as, false);
						if ((@do == null))
						{
							@do = by.OpenSubKey(t + @as, false);
						}
					}
					else
					{
						@do = by.OpenSubKey(e + @as, false);
					}

					if ((@do != null))
					{
						ActivationLicenseProvider.LicenseData id = new ActivationLicenseProvider.LicenseData();
						id.Decrypt((string)@do.GetValue(Text2.FeatureFlags.GetString(296)), ActivationLicenseProvider.ActivationKey, ActivationLicenseProvider.LicenseKey);
						if ((c == null))
						{
							c = id;
						}

						if ((id.Checksum > c.Checksum))
						{
							c = id;
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The entry name is f when it is non-empty, and ActivationUrl otherwise. The folder of the
		/// assembly is read first. Then a starting letter is derived from the name's first UTF-8
		/// byte: above 26 only the low 4 bits are kept, and 64 is added. For example, 'L' (76)
		/// gives 12+64 = 76, and 'a' (97) gives 1+64 = 65. An empty name makes the indexing throw,
		/// which skips the drive scan.
		/// </summary>
		internal static void ReadAssemblyLicense(ref ActivationLicenseProvider.LicenseData c, Type e, string f)
		{
			string l = ActivationLicenseProvider.ActivationUrl;
			if ((f != null) && (f.Length > 0))
			{
				l = f;
			}

			try
			{
				if ((Text2.FeatureFlags.GetAssemblyPath(e.Assembly).ToString().Length > 0) && (File.Exists(Text2.FeatureFlags.GetAssemblyPath(e.Assembly).ToString()) == true))
				{
					ActivationLicenseProvider.LicenseData o = new ActivationLicenseProvider.LicenseData();
					string t = ActivationLicenseProvider.TryReadAsciiFromShare(Path.GetDirectoryName(Text2.FeatureFlags.GetAssemblyPath(e.Assembly).ToString()), l);
					if ((t != null) && (t.Length > 0))
					{
						o.Decrypt(t, ActivationLicenseProvider.ActivationKey, ActivationLicenseProvider.LicenseKey);
						if ((c == null))
						{
							c = o;
						}

						if ((o.Checksum > c.Checksum))
						{
							c = o;
						}
					}
				}
			}
			catch
			{
			}

			try
			{
				int @as = System.Text.Encoding.UTF8.GetBytes(l)[0];
				@as &= 255;
				if ((@as > 26))
				{
					@as &= 15;
				}

				@as += 64;
				// The Personal folder is scanned before the drive roots. A failure on one drive
				// does not stop the scan of the others.
				ActivationLicenseProvider.ScanDriveForLicense(Environment.GetFolderPath(Environment.SpecialFolder.Personal), l, @as, ref c);
				var by = ActivationLicenseProvider.GetFixedDrives();
				foreach (var @do in by)
				{
					try
					{
						ActivationLicenseProvider.ScanDriveForLicense(@do.Name, l, @as, ref c);
					}
					catch
					{
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// The drive list is built once per process and then returned as is, so drives added or
		/// removed later are not seen. A drive whose check throws is left out.
		/// </summary>
		internal static List<DriveInfo> GetFixedDrives()
		{
			if ((ActivationLicenseProvider.driveScanPending == true))
			{
				return ActivationLicenseProvider.detectedDrives;
			}

			ActivationLicenseProvider.driveScanPending = true;
			var c = DriveInfo.GetDrives();
			foreach (var e in c)
			{
				try
				{
					if ((ActivationLicenseProvider.IsDriveUsable(e) == true))
					{
						ActivationLicenseProvider.detectedDrives.Add(e);
					}
				}
				catch
				{
				}
			}

			return ActivationLicenseProvider.detectedDrives;
		}

		/// <summary>
		/// Takes object so it can serve as a Task factory delegate. A drive qualifies only when it
		/// is ready and both its format and its upper-cased drive type name equal the strings from
		/// GetString(302) and GetString(314).
		/// </summary>
		internal static bool IsReadyNtfsDrive(object c)
		{
			var e = (DriveInfo)c;
			if (e.IsReady && e.DriveFormat == Text2.FeatureFlags.GetString(302) && ((object)e.DriveType).ToString().ToUpper() == Text2.FeatureFlags.GetString(314))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Waits at most 100 ms for the drive check, so a slow drive counts as unusable while its
		/// task keeps running. If the task faulted, reading Result throws, and GetFixedDrives
		/// catches it.
		/// </summary>
		internal static bool IsDriveUsable(DriveInfo c)
		{
			var e = System.Threading.Tasks.Task<bool>.Factory.StartNew(ActivationLicenseProvider.IsReadyNtfsDrive, c);
			e.Wait(100);
			return e.IsCompleted && e.Result;
		}

		/// <summary>
		/// Tries up to 26 letters, each one after the previous, wrapping from 'Z' (90) to 'A' (65).
		/// For example, f = 76 starts at 'M' (77), and f = 90 starts at 'A'. Each letter plus the
		/// GetString(328) string is used as a directory search pattern under c. At the first letter
		/// with any match, only the first matching directory is read, and the scan stops whether or
		/// not reading succeeded.
		/// </summary>
		private static void ScanDriveForLicense(string c, string e, int f, ref ActivationLicenseProvider.LicenseData l)
		{
			try
			{
				var o = (byte)f;
				for (int t = 0; t < 26; t++)
				{
					o++;
					if ((o > 90))
					{
						o = 65;
					}

					string[] @as = Directory.GetDirectories(c, System.Text.Encoding.ASCII.GetString(new[]{o}) + (Text2.FeatureFlags.GetString(328)));
					if ((@as != null) && (@as.Length > 0))
					{
						try
						{
							ActivationLicenseProvider.LicenseData by = new ActivationLicenseProvider.LicenseData();
							string @do = ActivationLicenseProvider.TryReadAsciiFromShare(@as[0], e);
							if ((@do != null) && (@do.Length > 0))
							{
								by.Decrypt(@do, ActivationLicenseProvider.ActivationKey, ActivationLicenseProvider.LicenseKey);
								if ((l == null))
								{
									l = by;
								}

								if ((by.Checksum > l.Checksum))
								{
									l = by;
								}
							}

							break;
						}
						catch
						{
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unlike LoadUserLicense, this reads the ActivationUrl entry before the optional
		/// ActivationToken entry, so on equal Checksum the ActivationUrl data is kept.
		/// </summary>
		internal static void LoadCommonLicense(ref ActivationLicenseProvider.LicenseData c, string e, bool f)
		{
			ActivationLicenseProvider.ReadCommonFileLicense(ref c, e, ActivationLicenseProvider.ActivationUrl);
			if ((f == true))
			{
				ActivationLicenseProvider.ReadCommonFileLicense(ref c, e, ActivationLicenseProvider.ActivationToken);
			}
		}

		/// <summary>
		/// The file path is CommonApplicationData followed by the base (e, or StoredValue04 when e
		/// is null) and the entry name, joined with no separator added. The file bytes are decoded
		/// as UTF-16 before decryption, and any error leaves c unchanged.
		/// </summary>
		internal static void ReadCommonFileLicense(ref ActivationLicenseProvider.LicenseData c, string e, string f)
		{
			try
			{
				string l = ActivationLicenseProvider.LicenseDefaults.StoredValue04;
				if ((e != null))
				{
					l = e;
				}

				if ((File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + l + f) == true))
				{
					ActivationLicenseProvider.LicenseData o = new ActivationLicenseProvider.LicenseData();
					o.Decrypt(System.Text.Encoding.Unicode.GetString(ActivationLicenseProvider.ReadFileBytes(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + l + f)), ActivationLicenseProvider.ActivationKey, ActivationLicenseProvider.LicenseKey);
					if ((c == null))
					{
						c = o;
					}

					if ((o.Checksum > c.Checksum))
					{
						c = o;
					}
				}
			}
			catch
			{
			}
		}
	}
}
