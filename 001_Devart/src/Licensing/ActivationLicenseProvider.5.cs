/*
 * Keeps a registry of license sessions that send heartbeats to an activation service, plus
 * timer-driven handlers that enforce expiry, clock-date and elapsed-day trial limits. Each
 * LicenseSession sits in the shared activeSessions dictionary, and static helpers lock that
 * dictionary to stop, notify, close or clear sessions. ValidateWithServer sends a request, checks
 * that the reply echoes its nonce and session id, and ends the session once the idle limit passes.
 * ExpiryHandler, DateCheckHandler and UsageCheckHandler each count one violation and compare it
 * with TrialCounters. They then record an action, persist the license key by host kind, may show a
 * message, report failure and may terminate the process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		internal partial class LicenseSession
		{
			/// <summary>
			/// Stops the heartbeat timer of the session under key while holding the activeSessions
			/// lock; an unknown key is ignored.
			/// </summary>
			internal static void StopHeartbeatByKey(string key)
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					// Monitor.Enter with the ref flag means the finally block releases the lock
					// only if it was actually taken.
					Monitor.Enter(dictionary = activeSessions, ref flag);
					if (activeSessions.ContainsKey(key))
					{
						activeSessions[key].StopHeartbeat();
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// Returns the number of registered sessions; reads Count without taking the
			/// activeSessions lock.
			/// </summary>
			internal static int GetSessionCount()
			{
				return activeSessions.Count;
			}

			/// <summary>
			/// Closes every session's channel and then empties the registry under one lock, so the
			/// other locked helpers see either all sessions or none.
			/// </summary>
			internal static void CloseAllSessions()
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					Monitor.Enter(dictionary = activeSessions, ref flag);
					foreach (KeyValuePair<string, LicenseSession> item in activeSessions)
					{
						item.Value.CloseChannel();
					}
					// Clearing after the loop, not inside it, avoids changing the dictionary
					// during enumeration, which would throw.
					activeSessions.Clear();
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// Closes and removes one session; ValidateWithServer calls this with its own
			/// sessionKey on idle timeout.
			/// </summary>
			internal static void CloseSession(string key)
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					Monitor.Enter(dictionary = activeSessions, ref flag);
					if (activeSessions.ContainsKey(key))
					{
						activeSessions[key].CloseChannel();
						activeSessions.Remove(key);
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// Empties the registry without closing any channel, unlike CloseAllSessions.
			/// </summary>
			internal static void ClearSessions()
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					Monitor.Enter(dictionary = activeSessions, ref flag);
					activeSessions.Clear();
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// Adds without taking the lock; Dictionary.Add throws ArgumentException when the key
			/// is already present.
			/// </summary>
			internal static void RegisterSession(string key, LicenseSession session)
			{
				activeSessions.Add(key, session);
			}

			/// <summary>
			/// Creates the shared dictionary before any static helper or instance can use it.
			/// </summary>
			static LicenseSession()
			{
				activeSessions = new Dictionary<string, LicenseSession>();
			}

			/// <summary>
			/// Stores the connection and identity data used by heartbeats; lastHeartbeat starts at
			/// construction time, so the idle limit counts from here.
			/// </summary>
			public LicenseSession(ulong productId, byte[] payload, Guid sessionId, int maxIdleSeconds, string endpointName, int retryLimit, ActivationInfo options, IActivationService serviceChannel, ChannelFactory<IActivationService> channelFactory)
			{
				// sessionKey is a new GUID string used by CloseSession, separate from sessionId,
				// which is what goes to the server.
				sessionKey = Guid.NewGuid().ToString();
				this.productId = productId;
				this.payload = payload;
				this.sessionId = sessionId;
				this.maxIdleSeconds = maxIdleSeconds;
				this.endpointName = endpointName;
				this.retryLimit = retryLimit;
				this.options = options;
				this.serviceChannel = serviceChannel;
				lastHeartbeat = DateTime.Now;
				this.channelFactory = channelFactory;
			}

			/// <summary>
			/// Returns at once when no timer exists; Change(-1, -1) stops further callbacks before
			/// disposal, and any exception is swallowed.
			/// </summary>
			public void StopHeartbeat()
			{
				if (heartbeatTimer == null)
				{
					return;
				}
				try
				{
					heartbeatTimer.Change(-1, -1);
					heartbeatTimer.Dispose();
					heartbeatTimer = null;
				}
				catch
				{
				}
			}

			/// <summary>
			/// Close throws on a faulted channel, so a faulted channel is aborted instead, and a
			/// failing Close also falls back to Abort. serviceChannel is nulled in finally on every
			/// path, so the next ValidateWithServer reconnects.
			/// </summary>
			internal void CloseChannel()
			{
				IChannel channel = null;
				try
				{
					try
					{
						if (serviceChannel != null)
						{
							// A proxy from ChannelFactory.CreateChannel implements IChannel, which
							// exposes State, Close and Abort.
							channel = (IChannel)serviceChannel;
							if (channel.State != CommunicationState.Faulted)
							{
								channel.Close();
							}
							else
							{
								channel.Abort();
							}
						}
					}
					catch
					{
						if (channel != null)
						{
							channel.Abort();
						}
					}
				}
				catch
				{
				}
				finally
				{
					serviceChannel = null;
				}
			}

			/// <summary>
			/// Tries the existing factory first; if that throws, it builds a new factory from
			/// binding and serviceUrl, sets the Windows credential when present, and replaces
			/// channelFactory. If the second attempt also fails, serviceChannel stays as it was.
			/// </summary>
			internal void Reconnect()
			{
				isReconnecting = true;
				try
				{
					serviceChannel = channelFactory.CreateChannel();
				}
				catch
				{
					try
					{
						ChannelFactory<IActivationService> factory = new ChannelFactory<IActivationService>(binding, new EndpointAddress(new Uri(serviceUrl)));
						if (credential != null)
						{
							factory.Credentials.Windows.ClientCredential = credential;
						}
						channelFactory = factory;
						serviceChannel = channelFactory.CreateChannel();
					}
					catch
					{
					}
				}
				// Reached on every path because both attempts swallow their exceptions, so
				// isReconnecting cannot stay set.
				isReconnecting = false;
			}

			/// <summary>
			/// Has the timer-callback shape and forwards state unchanged to ValidateWithServer for
			/// each registered session while holding the lock.
			/// </summary>
			internal static void NotifyAllSessions(object state)
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					Monitor.Enter(dictionary = activeSessions, ref flag);
					foreach (KeyValuePair<string, LicenseSession> item in activeSessions)
					{
						item.Value.ValidateWithServer(state);
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// Same as NotifyAllSessions for a single session; an unknown key is ignored.
			/// </summary>
			internal static void NotifySession(object state, string key)
			{
				bool flag = false;
				Dictionary<string, LicenseSession> dictionary = default(Dictionary<string, LicenseSession>);
				try
				{
					Monitor.Enter(dictionary = activeSessions, ref flag);
					if (activeSessions.ContainsKey(key))
					{
						activeSessions[key].ValidateWithServer(state);
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(dictionary);
					}
				}
			}

			/// <summary>
			/// The request is 33 + payload.Length bytes: a mode byte, productId at 1–8, a random
			/// nonce at 9–16, sessionId at 17–32, then the payload. A 10-byte payload gives 43
			/// bytes. A reply counts as a heartbeat only if it passes VerifyServerBlob and echoes
			/// the nonce and sessionId.
			/// </summary>
			internal void ValidateWithServer(object state)
			{
				// A call that arrives while Reconnect runs returns at once and skips even the idle
				// check.
				if (isReconnecting)
				{
					return;
				}
				if (serviceChannel == null)
				{
					Reconnect();
				}
				if (serviceChannel != null)
				{
					try
					{
						byte[] bytes = BitConverter.GetBytes(productId);
						RandomNumberGenerator random = RandomNumberGenerator.Create();
						byte[] array = new byte[8];
						random.GetBytes(array);
						byte[] array2 = new byte[33 + payload.Length];
						// Boolean true selects mode 2; any other state, including null, selects
						// mode 1.
						if (state is bool && (bool)state)
						{
							array2[0] = 2;
						}
						else
						{
							array2[0] = 1;
						}
						Array.Copy(bytes, 0, array2, 1, 8);
						Array.Copy(array, 0, array2, 9, 8);
						Array.Copy(sessionId.ToByteArray(), 0, array2, 17, 16);
						Array.Copy(payload, 0, array2, 33, payload.Length);
						byte[] array3 = serviceChannel.Activate(array2);
						// A null reply or one shorter than 8 bytes is ignored, and lastHeartbeat
						// is not updated, so the idle clock keeps running.
						if (array3 != null && array3.Length >= 8)
						{
							byte[] array4 = array3;
							if (ActivationInfo.VerifyServerBlob(array4))
							{
								MemoryStream input = new MemoryStream(array4);
								BinaryReader binaryReader = new BinaryReader(input);
								input.Position = 0L;
								// Reply layout: an Int32 length N, N bytes, then the remaining
								// Length - 4 - N bytes. A 100-byte reply with N = 60 leaves 36
								// bytes; bytes 0–7 must equal the nonce and bytes 8–23 the
								// sessionId.
								byte[] array5 = binaryReader.ReadBytes(binaryReader.ReadInt32());
								byte[] right = binaryReader.ReadBytes((int)(input.Length - 4 - array5.Length));
								binaryReader.Close();
								if (BytesMatchAt(array, right, 0, 0, 8) && BytesMatchAt(sessionId.ToByteArray(), right, 0, 8, 16))
								{
									lastHeartbeat = DateTime.Now;
								}
							}
						}
					}
					catch
					{
						// Any failure during the exchange closes and rebuilds the channel; the
						// idle check below still runs.
						try
						{
							CloseChannel();
						}
						catch
						{
						}
						try
						{
							Reconnect();
						}
						catch
						{
						}
					}
				}
				// With maxIdleSeconds 300, a last matching reply 301 seconds ago expires the
				// session. When lBRfagh8L4 is true, SessionExpired is only set as the action;
				// otherwise it is saved to disk or to the assembly, depending on host kind.
				if ((DateTime.Now - lastHeartbeat).TotalSeconds > maxIdleSeconds)
				{
					if (LicenseCore.LicenseSession.GetInstance().lBRfagh8L4)
					{
						LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.SessionExpired);
					}
					else
					{
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.HDD)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToDisk(ActionCodes.ActionCode.SessionExpired);
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.ExternalAssembly)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToAssembly(ActionCodes.ActionCode.SessionExpired);
						}
					}
					// Stops the timer so no further callbacks fire, removes this session from the
					// registry, ends the LicenseCore session, then passes options to
					// HandleExpiredLicense.
					StopHeartbeat();
					CloseSession(sessionKey);
					LicenseCore.LicenseSession.EndSession();
					HandleExpiredLicense(options);
				}
			}
		}

		/// <summary>
		/// Timer target for a fixed expiry; violations must be assigned before the timer fires,
		/// because HandleExpiry increments it outside any try block.
		/// </summary>
		private class ExpiryHandler
		{
			internal static ExpiryHandler Instance;

			/// <summary>
			/// Ensures each handler instance adds at most one violation, even if the callback runs
			/// again.
			/// </summary>
			private bool isCounted;

			private ActivationInfo policy;

			private Assembly assembly;

			internal Timer checkTimer;

			internal TrialCounters violations;

			public ExpiryHandler(ActivationInfo policy, Assembly assembly)
			{
				this.assembly = assembly;
				this.policy = policy;
			}

			/// <summary>
			/// Disposes the timer if one exists and clears the static Instance slot.
			/// </summary>
			public void Release()
			{
				if (checkTimer != null)
				{
					checkTimer.Dispose();
				}
				Instance = null;
			}

			/// <summary>
			/// Disposes its own timer first so enforcement happens once. With EnableCheck01, the
			/// count must reach maxViolations; without it, any violation enforces. With
			/// maxViolations 3 and a count of 1, only the count changes.
			/// </summary>
			internal void HandleExpiry(object state)
			{
				try
				{
					checkTimer.Dispose();
				}
				catch
				{
				}
				if (!isCounted)
				{
					violations.violationCount++;
					isCounted = true;
				}
				try
				{
					if (policy.EnableCheck01 && violations.maxViolations <= violations.violationCount || !policy.EnableCheck01 && violations.violationCount > 0)
					{
						if (policy != null && policy.ForceRefresh)
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.RefreshRequired);
						}
						else
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.Expired);
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.HDD)
						{
							// Persists the current license key, not an action code as
							// ValidateWithServer does.
							LicenseCore.LicenseSession.GetInstance().SaveToDisk(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.ExternalAssembly)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToAssembly(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						// With EnableCheck04 also set, the main window is disabled and, when
						// activated, a ReminderTimer is scheduled with SelectedDriveIndex as its
						// due time and a 30,000 ms period before WelcomeText is shown.
						if (policy.EnableCheck09)
						{
							if (policy.EnableCheck04)
							{
								if (ActivationLicenseProvider.IsActivated)
								{
									ReminderTimer.shutdownTimer = new Timer(new ReminderTimer().OnShutdownTimer, null, SelectedDriveIndex, 30000);
								}
								try
								{
									EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch
								{
								}
							}
							string e = policy.WelcomeText;
							ActivationLicenseProvider.ShowMessage(e);
						}
						// Failure is reported before the optional TerminateProcess call with exit
						// code 1.
						LicenseCore.LicenseSession.ReportLicenseFailure();
						if (policy.EnableCheck04)
						{
							try
							{
								TerminateProcess(GetCurrentProcess(), 1);
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Its callback disposes the static timer, reports the failure and terminates with exit
		/// code 1, so it normally runs once despite its period.
		/// </summary>
		private class ReminderTimer
		{
			internal static Timer shutdownTimer;

			internal void OnShutdownTimer(object state)
			{
				shutdownTimer.Dispose();
				LicenseCore.LicenseSession.ReportLicenseFailure();
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Clock-based trial check that serializes on SyncRoot, stores the latest observed time and
		/// enforces once that time reaches NextCheckDate.
		/// </summary>
		private class DateCheckHandler
		{
			internal static DateCheckHandler Instance;

			private bool isCounted;

			internal TrialCounters violations;

			private ActivationInfo policy;

			private LicenseData state;

			private Type checkType;

			internal Timer checkTimer;

			private byte[] primaryData;

			private byte[] secondaryData;

			public DateCheckHandler(ActivationInfo policy, LicenseData state, Type checkType, byte[] primaryData, byte[] secondaryData)
			{
				this.primaryData = new byte[0];
				this.secondaryData = new byte[0];
				this.policy = policy;
				this.state = state;
				this.checkType = checkType;
				this.primaryData = primaryData;
				this.secondaryData = secondaryData;
			}

			public void Release()
			{
				if (checkTimer != null)
				{
					checkTimer.Dispose();
				}
				Instance = null;
			}

			internal void OnDateCheck(object timerState)
			{
				bool flag = false;
				object obj = default(object);
				try
				{
					Monitor.Enter(obj = SyncRoot, ref flag);
					// InstallDate only moves forward: it is replaced and stored only when now is
					// at or after it, so setting the clock back does not lower it.
					if (DateTime.Compare(DateTime.Now, state.InstallDate) >= 0)
					{
						state.InstallDate = DateTime.Now;
						StoreLicense(ref state, checkType, true, null);
					}
					// Returns without counting while the stored date is still before
					// NextCheckDate.
					if (state.InstallDate < policy.NextCheckDate)
					{
						return;
					}
					if (!isCounted)
					{
						violations.violationCount++;
						isCounted = true;
					}
					// The same threshold rule as ExpiryHandler, negated: returns unless the count
					// reaches maxViolations (EnableCheck01) or is positive (otherwise).
					if ((!policy.EnableCheck01 || violations.maxViolations > violations.violationCount) && (policy.EnableCheck01 || violations.violationCount <= 0))
					{
						return;
					}
					try
					{
						if (policy != null && policy.ForceRefresh)
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.RefreshRequired);
						}
						else
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.Expired);
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.HDD)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToDisk(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.ExternalAssembly)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToAssembly(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						// Disposed inside the lock so a later tick cannot enforce again.
						checkTimer.Dispose();
						if (policy.EnableCheck07)
						{
							string text = policy.MessageBody;
							// Placeholder StoredValue19 becomes NextCheckDate and StoredValue20
							// the current time.
							text = text.Replace(LicenseDefaults.StoredValue19, policy.NextCheckDate.ToString());
							text = text.Replace(LicenseDefaults.StoredValue20, DateTime.Now.ToString());
							if (policy.EnableCheck04)
							{
								if (ActivationLicenseProvider.IsActivated)
								{
									ReminderTimer.shutdownTimer = new Timer(new ReminderTimer().OnShutdownTimer, null, SelectedDriveIndex, 30000);
								}
								try
								{
									EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch
								{
								}
							}
							ActivationLicenseProvider.ShowMessage(text);
						}
						LicenseCore.LicenseSession.ReportLicenseFailure();
						if (!policy.EnableCheck04)
						{
							return;
						}
						try
						{
							TerminateProcess(GetCurrentProcess(), 1);
						}
						catch
						{
						}
						return;
					}
					catch
					{
						return;
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		/// <summary>
		/// Elapsed-day trial check that serializes on SyncRoot, adds whole days since LastCheckDate
		/// to TrialDays, and enforces once TrialDays exceeds GraceDays.
		/// </summary>
		private class UsageCheckHandler
		{
			internal static UsageCheckHandler Instance;

			private bool isCounted;

			private ActivationInfo policy;

			private LicenseData state;

			private Type checkType;

			internal Timer checkTimer;

			internal TrialCounters violations;

			private byte[] primaryData;

			private byte[] secondaryData;

			public UsageCheckHandler(ActivationInfo policy, LicenseData state, Type checkType, byte[] primaryData, byte[] secondaryData)
			{
				this.primaryData = new byte[0];
				this.secondaryData = new byte[0];
				this.policy = policy;
				this.state = state;
				this.checkType = checkType;
				this.primaryData = primaryData;
				this.secondaryData = secondaryData;
			}

			public void Release()
			{
				if (checkTimer != null)
				{
					checkTimer.Dispose();
				}
				Instance = null;
			}

			internal void OnUsageCheck(object timerState)
			{
				bool flag = false;
				object obj = default(object);
				try
				{
					Monitor.Enter(obj = SyncRoot, ref flag);
					int trialDays = state.TrialDays;
					// True whenever at least one whole day has passed in either direction. Days
					// are added only when now is later, but LastCheckDate is reset in both cases,
					// so moving the clock back subtracts nothing. TrialDays 5 with LastCheckDate 3
					// days 2 hours ago becomes 8.
					if (trialDays != state.TrialDays + Math.Abs(DateTime.Now.Subtract(state.LastCheckDate).Days))
					{
						DateTime now = DateTime.Now;
						if (now.CompareTo(state.LastCheckDate) > 0)
						{
							state.TrialDays += Math.Abs(DateTime.Now.Subtract(state.LastCheckDate).Days);
						}
						state.LastCheckDate = (now = DateTime.Now);
						// Passes the new TrialDays to the LicenseCore session through mdZnLLaawo
						// before storing the license.
						LicenseCore.LicenseSession.GetInstance().mdZnLLaawo(state.TrialDays);
						StoreLicense(ref state, checkType, true, null);
					}
					// TrialDays equal to GraceDays still passes; enforcement starts at GraceDays +
					// 1.
					if (state.TrialDays <= policy.GraceDays)
					{
						return;
					}
					if (!isCounted)
					{
						violations.violationCount++;
						isCounted = true;
					}
					if ((!policy.EnableCheck01 || violations.maxViolations > violations.violationCount) && (policy.EnableCheck01 || violations.violationCount <= 0))
					{
						return;
					}
					try
					{
						if (policy != null && policy.ForceRefresh)
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.RefreshRequired);
						}
						else
						{
							LicenseCore.LicenseSession.GetInstance().SetAction(ActionCodes.ActionCode.Expired);
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.HDD)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToDisk(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						if (LicenseCore.LicenseSession.GetInstance().GetHostKind() == HostEnvironment.HostKind.ExternalAssembly)
						{
							LicenseCore.LicenseSession.GetInstance().SaveToAssembly(LicenseCore.LicenseSession.GetInstance().GetLicenseKey());
						}
						checkTimer.Dispose();
						if (policy.EnableCheck06)
						{
							// Remaining days are clamped at zero: GraceDays 30 and TrialDays 32
							// give 0. These fill StoredValue15 (used), StoredValue18 (grace) and
							// StoredValue16 (remaining) in MessageTitle.
							int num = policy.GraceDays - state.TrialDays;
							if (num < 0)
							{
								num = 0;
							}
							string text = policy.MessageTitle;
							text = text.Replace(LicenseDefaults.StoredValue15, state.TrialDays.ToString());
							text = text.Replace(LicenseDefaults.StoredValue18, policy.GraceDays.ToString());
							text = text.Replace(LicenseDefaults.StoredValue16, num.ToString());
							if (policy.EnableCheck04)
							{
								if (ActivationLicenseProvider.IsActivated)
								{
									ReminderTimer.shutdownTimer = new Timer(new ReminderTimer().OnShutdownTimer, null, SelectedDriveIndex, 30000);
								}
								try
								{
									EnableWindow(Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch
								{
								}
							}
							ActivationLicenseProvider.ShowMessage(text);
						}
						LicenseCore.LicenseSession.ReportLicenseFailure();
						if (!policy.EnableCheck04)
						{
							return;
						}
						try
						{
							TerminateProcess(GetCurrentProcess(), 1);
						}
						catch
						{
						}
						return;
					}
					catch
					{
						return;
					}
				}
				finally
				{
					if (flag)
					{
						Monitor.Exit(obj);
					}
				}
			}
		}

		private partial class LaunchCheckHandler
		{
			internal static LaunchCheckHandler Instance;

			private ActivationInfo policy;

			private LicenseData state;

			internal TrialCounters Counters;

			private bool counted;

			private Type checkType;

			private byte[] primaryData;

			private byte[] secondaryData;

			internal Timer ExpiryTimer;

			/// <summary>
			/// Disposes ExpiryTimer if one exists and clears the static Instance slot.
			/// </summary>
			public void Release()
			{
				if (ExpiryTimer != null)
				{
					ExpiryTimer.Dispose();
				}
				Instance = null;
			}

			/// <summary>
			/// The stored arrays are the caller's references, not copies.
			/// </summary>
			public LaunchCheckHandler(ActivationInfo policy, LicenseData state, Type checkType, byte[] primaryData, byte[] secondaryData)
			{
				this.primaryData = new byte[0];
				this.secondaryData = new byte[0];
				this.policy = policy;
				this.state = state;
				this.checkType = checkType;
				this.primaryData = primaryData;
				this.secondaryData = secondaryData;
			}
		}

		/// <summary>
		/// Being a class, one instance assigned to several handlers would accumulate their counts
		/// together.
		/// </summary>
		private class TrialCounters
		{
			/// <summary>
			/// Read only when policy.EnableCheck01 is set; otherwise a single violation is enough.
			/// </summary>
			internal int maxViolations;

			internal int violationCount;
		}
	}
}
