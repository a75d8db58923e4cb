/*
 * Declares the ole32 CoInitializeSecurity import and the three enums its level and capability
 * arguments use, each naming one value.
 */
using System;
using System.Runtime.InteropServices;

namespace Startup
{
	/// <summary>
	/// Sets the process-wide COM security.
	/// </summary>
	internal static class NativeSecurity
	{
		public enum AuthenticationLevel : uint
		{
			Default = 0
		}

		public enum ImpersonationLevel : uint
		{
			Impersonate = 3
		}

		[Flags]
		public enum SecurityCapabilities : uint
		{
			None = 0
		}

		/// <summary>
		/// The uint result is an HRESULT; COM accepts this call once per process, before any
		/// marshalling, and later calls fail with RPC_E_TOO_LATE.
		/// </summary>
		[DllImport("ole32.dll")]
		public static extern uint CoInitializeSecurity(IntPtr securityDescriptor, int authServicesCount, IntPtr authServices, IntPtr reserved1, AuthenticationLevel authenticationLevel, ImpersonationLevel impersonationLevel, IntPtr authList, SecurityCapabilities capabilities, IntPtr reserved3);
	}
}
