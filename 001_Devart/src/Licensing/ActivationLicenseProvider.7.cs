using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Threading;

namespace Licensing
{
	internal partial class ActivationLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Reads the stored licence (registry, the assembly's folder and the drives, common
		/// application data) and checks it: the record must be active and unexpired, the licence
		/// settings signed, and their key this machine's. When activate is set and no stored licence
		/// holds, the activation server is asked, over net.tcp or, with local, the key servers.
		/// Without a licence it refuses: a LicenseException when allowExceptions, else null.
		/// </summary>
		internal License ValidateLicense(LicenseContext context, Type type, object instance, bool allowExceptions, bool activate, bool silent, bool closeSessions, string registryPath, string fileName, NetworkCredential credential, bool useToken, bool secure, bool local)
		{
			ActivationInfo policy = ApplicationContext.GetInstance().GetSettings();
			ActionCodes.ActionCode action = ActionCodes.ActionCode.None;
			try
			{
				LicenseData data = null;
				ComputeLicenseKey(true);
				LoadUserLicense(ref data, registryPath.Length > 0 ? registryPath : null, useToken);
				ReadAssemblyLicense(ref data, type, fileName);
				LoadCommonLicense(ref data, null, useToken);
				bool disk = false, mac = false, bios = false, device = false, composite = false, wmi = false;
				if (data != null && data.IsActive && data.ExpiryDate >= DateTime.Now && policy.VerifyLicenseBlob(Convert.FromBase64String(policy.Signature))
					&& ValidateKeyMatch(policy.Level, policy, ref disk, ref mac, ref bios, ref device, ref composite, ref wmi))
				{
					return validatedLicense = new TrialLicense(this, policy.PurchaseUrl);
				}
				string sessionKey = "";
				if (activate && (local ? TryActivateLocal(ActivationKey, LicenseKey, HeaderBytes, policy, policy, ref action, silent)
					: TryActivateRemote(ActivationKey, LicenseKey, policy, policy, ref action, silent, closeSessions, out sessionKey, secure ? SecurityMode.Transport : SecurityMode.None, credential)))
				{
					return validatedLicense = new TrialLicense(this, sessionKey);
				}
			}
			catch
			{
			}
			LicenseCore.LicenseSession.GetInstance().SetAction(action);
			if (allowExceptions)
			{
				// GetLicense clears its guard only when this returns; a refusal must not leave it set.
				// Mono's (type, instance) constructor fails on a null instance.
				licensingInProgress = false;
				throw instance == null ? new LicenseException(type) : new LicenseException(type, instance);
			}
			return null;
		}

		/// <summary>
		/// The licence that a validation in this process passed with; null while none has.
		/// </summary>
		private static License validatedLicense;

		/// <summary>
		/// The check of a guarded job (TrialChecks, ILaysenseInfo): refuses as a failed validation
		/// does, with a LicenseException, unless a validation in this process has passed.
		/// </summary>
		internal static void CheckValidated(Type type)
		{
			if (validatedLicense == null)
			{
				throw new LicenseException(type);
			}
		}

		/// <summary>
		/// For tests of guarded jobs only (nothing in the program calls it): puts in place, or
		/// takes away, the state that a passing validation leaves. It makes no key and stores
		/// nothing, and the start's own checks don't read it.
		/// </summary>
		internal static void SetTestLicenseState(bool validated)
		{
			validatedLicense = validated ? new TrialLicense(null, string.Empty) : null;
		}

		/// <summary>
		/// Writes the record where the readers look for it under name (ActivationUrl when empty):
		/// the registry, the assembly's folder and common application data. update marks a newer
		/// record, since the readers keep the one with the highest Checksum. A failing place is
		/// skipped.
		/// </summary>
		internal static void StoreLicense(ref LicenseData data, Type type, bool update, string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				name = ActivationUrl;
			}
			if (update)
			{
				data.Checksum++;
			}
			string text = data.Encrypt(ActivationKey, LicenseKey);
			try
			{
				using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(LicenseDefaults.StoredValue01 + name + Text2.FeatureFlags.GetString(290)))
				{
					key.SetValue(Text2.FeatureFlags.GetString(296), text);
				}
			}
			catch
			{
			}
			try
			{
				TryWriteAsciiToShare(Path.GetDirectoryName(Text2.FeatureFlags.GetAssemblyPath(type.Assembly)), name, text);
			}
			catch
			{
			}
			try
			{
				WriteFileBytes(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + LicenseDefaults.StoredValue04 + name, Encoding.Unicode.GetBytes(text));
			}
			catch
			{
			}
		}

		internal partial class ActivationInfo
		{
			internal static bool VerifyServerBlob(byte[] blob)
			{
				return new ActivationInfo().VerifyLicenseBlob(blob);
			}
		}

		internal partial class LicenseSession
		{
			private static Dictionary<string, LicenseSession> activeSessions;

			internal string sessionKey;

			private ulong productId;

			private byte[] payload;

			private Guid sessionId;

			private int maxIdleSeconds;

			private string endpointName;

			private int retryLimit;

			private ActivationInfo options;

			private IActivationService serviceChannel;

			private ChannelFactory<IActivationService> channelFactory;

			private DateTime lastHeartbeat;

			private bool isReconnecting;

			internal Timer heartbeatTimer;

			internal string serviceUrl;

			internal NetTcpBinding binding;

			internal NetworkCredential credential;
		}

		/// <summary>
		/// Talks to one key server: sends a request and returns its reply.
		/// </summary>
		internal class RemoteKeyClient
		{
			private readonly string endpoint;

			public RemoteKeyClient(string endpoint)
			{
				this.endpoint = endpoint;
			}

			internal byte[] Exchange(byte[] request)
			{
				ChannelFactory<IActivationService> factory = new ChannelFactory<IActivationService>(new NetTcpBinding(SecurityMode.None), new EndpointAddress(endpoint));
				try
				{
					return factory.CreateChannel().Activate(request);
				}
				finally
				{
					factory.Abort();
				}
			}
		}

		/// <summary>
		/// A licence granted by a key server. Its timer confirms it with the server each interval;
		/// a reply that doesn't verify, or none, ends it as expired.
		/// </summary>
		internal class ActiveLicense
		{
			internal static ActiveLicense Current;

			internal Timer renewTimer;

			private readonly ulong id;

			private readonly byte[] key;

			private readonly Guid licenseId;

			private readonly string endpoint;

			private readonly ActivationInfo policy;

			public ActiveLicense(ulong id, byte[] key, Guid licenseId, int seatCount, string endpoint, int intervalSeconds, ActivationInfo policy)
			{
				this.id = id;
				this.key = key;
				this.licenseId = licenseId;
				this.endpoint = endpoint;
				this.policy = policy;
			}

			internal void OnRenew(object state)
			{
				if (!Send(1))
				{
					renewTimer.Dispose();
					HandleExpiredLicense(policy);
				}
			}

			internal void Close()
			{
				if (renewTimer != null)
				{
					renewTimer.Dispose();
				}
				Send(2);
			}

			/// <summary>
			/// Request layout as for a server session: the kind, the id, a nonce, the licence GUID,
			/// then the key. True when the reply verifies as the server session's heartbeat reply
			/// does: a signed blob whose echo starts with this call's nonce and the licence GUID.
			/// </summary>
			private bool Send(byte kind)
			{
				try
				{
					byte[] nonce = new byte[8];
					RandomNumberGenerator.Create().GetBytes(nonce);
					byte[] request = new byte[33 + key.Length];
					request[0] = kind;
					Array.Copy(BitConverter.GetBytes(id), 0, request, 1, 8);
					Array.Copy(nonce, 0, request, 9, 8);
					Array.Copy(licenseId.ToByteArray(), 0, request, 17, 16);
					Array.Copy(key, 0, request, 33, key.Length);
					byte[] reply = new RemoteKeyClient(endpoint).Exchange(request);
					if (reply == null || reply.Length < 8 || !ActivationInfo.VerifyServerBlob(reply))
					{
						return false;
					}
					using (BinaryReader reader = new BinaryReader(new MemoryStream(reply)))
					{
						byte[] signed = reader.ReadBytes(reader.ReadInt32());
						byte[] echo = reader.ReadBytes(reply.Length - 4 - signed.Length);
						return BytesMatchAt(nonce, echo, 0, 0, 8) && BytesMatchAt(licenseId.ToByteArray(), echo, 0, 8, 16);
					}
				}
				catch
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Rewrites the stored identity once, on a worker thread, after a load found one.
		/// </summary>
		private static class RefreshTimerHost
		{
			internal static Timer refreshTimer;

			internal static void OnRefreshTick(object state)
			{
				refreshTimer.Dispose();
				BackgroundWorker worker = new BackgroundWorker();
				worker.DoWork += OnBackgroundWork;
				worker.RunWorkerAsync();
			}
		}

		/// <summary>
		/// The head of the iphlpapi adapter record, up to the adapter address: fileAttributes is its
		/// length, uD2GLelnYT its bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct nSdUNSGNJAsufmXYig
		{
			internal IntPtr next;

			internal int comboIndex;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			internal string adapterName;

			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			internal string description;

			internal uint fileAttributes;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			internal byte[] uD2GLelnYT;
		}
	}
}
