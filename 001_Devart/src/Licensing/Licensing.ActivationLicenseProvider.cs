/*
 * Implements a component-model license provider that checks licenses under a shared static lock,
 * builds the paths where license files are looked for, hashes license keys, and carries its own
 * xorshift random generator. GetLicense marks a license request, guards against re-entry, and
 * calls ValidateLicense either directly or on a BackgroundWorker. The worker's two handlers take
 * SyncRoot in the same way, and every path ends with LicenseCore.LicenseSession.EndSession. Most
 * static fields are caches paired with loaded or resolved flags; the static constructor resets
 * them to empty strings, empty collections and false.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ComponentModel.Design;
using Text2;
using System.Text;
using System.Windows.Forms;
using System.Web.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Reflection.Emit;
using System.Web;
using System.Timers;
using System.IO;
using System.Management;
using System.Runtime.CompilerServices;
using Support;

#pragma warning disable 1591

namespace Licensing {     
    [DesignTimeVisible(false)]
    internal partial class ActivationLicenseProvider : LicenseProvider {

        private const int ExpectedCheckCode = 1718264361;
        /// <summary>
        /// Uint31Scale is 2^-31 and Uint32Scale is 2^-32. Multiplying a 31-bit or 32-bit state
        /// value by them maps it into [0, 1).
        /// </summary>
        private const double Uint31Scale = 4.656612873077393e-10;
        private const double Uint32Scale = 2.3283064365386963e-10;
        private const uint DefaultSeedA = 842502087u;
        private const uint DefaultSeedB = 3579807591u;
        private const uint DefaultSeedC = 273326509u;
        private const uint HalfRangeBit = 1073741824u;
        private const uint SignBit = 2147483648u;
        private const uint StateNew = 1u;
        private const uint StateActive = 2u;
        private const uint LockNone = 1u;
        private const uint LockShared = 2u;
        private const uint LockExclusive = 3u;
        private const uint LockReleased = 4u;
    
        /// <summary>
        /// SyncRoot is the one monitor taken by the worker handlers and by EnsureInitialized around
        /// ValidateLicense and EndSession, so license checks from those paths never overlap.
        /// </summary>
        internal static object SyncRoot;
        internal static object CacheLock;

        private static SortedList ResolvedTypes;
        private static SortedList ResourceMap;

        /// <summary>
        /// Set for the whole of a GetLicense call. A nested request that arrives while it is set
        /// gets a TrialLicense at once instead of starting a second check.
        /// </summary>
        private static bool licensingInProgress;
        private static bool initialized;

        internal static byte[] HeaderBytes;
        /// <summary>
        /// The five rngState fields belong to each instance, unlike the mostly static state around
        /// them. SeedRandom sets the first four, and each draw shifts them along by one place.
        /// </summary>
        private uint rngStateA;
        private uint rngStateB;
        private uint rngStateC;
        private uint rngStateD;
        private uint rngStateE;
        internal static byte[] ActivationKey;
        internal static byte[] LicenseKey;
        internal static string KeyPrefix;
        internal static string ProductVersion;
        private static System.Timers.Timer validationTimer;
        private static DateTime lastCheckTime;
        private static byte[] cachedData;
        private static bool cacheValid;
        private static string cachedKey;
        private static string cachedUserName;
        private static string cachedMachineName;
        private static string cachedHardwareId;
        private static bool cacheLoaded;
        private static bool cacheDirty;
        private static object cacheLockObject;
        private static bool driveScanDone;
        private static bool driveScanPending;
        private static List<DriveInfo> detectedDrives;
        internal static bool IsActivated;
        internal static int SelectedDriveIndex;
        internal static ActivationInfo ActivationState;
        private static string cachedSerial;
        internal static string ActivationUrl;
        internal static string ActivationToken;
        private static string cachedDiskSerial;
        private static bool diskSerialResolved;
        private static string cachedBiosId;
        private static bool biosIdResolved;
        private static string cachedMacAddress;
        private static bool macAddressResolved;
        private static string cachedNetworkKey;
        private static bool networkKeyResolved;
        private static Hashtable headerMap;
        private static string defaultCulture;
        private static bool cultureSet;
        private static string regionCode;
        private static bool regionSet;
        private static string localeName;
        private static bool localeSet;
        private static Hashtable settingsMap;
        private static string settingsPath;
        private static bool settingsLoaded;
        private static string settingsKey;
        private static bool settingsSaved;

        [DllImport("user32.dll", EntryPoint = "EnableWindow")]
        internal static extern bool EnableWindow(IntPtr hWnd, bool enable);

        [DllImport("kernel32.dll", EntryPoint = "GetModuleFileName", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr module, [Out] StringBuilder fileName, [In] [MarshalAs(UnmanagedType.U4)] int size);

        [DllImport("kernel32.dll", EntryPoint = "TerminateProcess", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool TerminateProcess(IntPtr process, int exitCode);

        [DllImport("kernel32.dll", EntryPoint = "GetCurrentProcess", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// This group of imports works with raw handles stored as uint. The second CreateFile
        /// import returns IntPtr instead, and the runtime tells the two apart only by their
        /// parameter types.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetFileSize", SetLastError = true)]
        private static extern uint GetFileSize(uint file, IntPtr fileSizeHigh);

        [DllImport("kernel32", EntryPoint = "ReadFile", SetLastError = true)]
        private static extern uint ReadFile(uint file, byte[] buffer, uint bytesToRead, ref uint bytesRead, IntPtr overlapped);

        [DllImport("kernel32", EntryPoint = "CreateFile", SetLastError = true)]
        private static extern uint CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes, uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string fileName, uint desiredAccess, int shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", EntryPoint = "WriteFile", SetLastError = true)]
        private static extern bool WriteFile(uint file, byte[] buffer, uint bytesToWrite, ref uint bytesWritten, IntPtr overlapped);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        private static extern bool CloseHandle(uint handle);

        [DllImport("iphlpapi.dll", EntryPoint = "GetAdaptersInfo", CharSet = CharSet.Ansi)]
        internal static extern int GetAdaptersInfo(IntPtr adapterInfo, ref long size);
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        static ActivationLicenseProvider() {
            SyncRoot = new object();
            CacheLock = new object();

            ResolvedTypes = new SortedList();
            ResourceMap = new SortedList(); 

            licensingInProgress = false;
            initialized = false;

            HeaderBytes = new byte[0];
            ActivationKey = new byte[32];
            LicenseKey = new byte[16];
            KeyPrefix = "";
            ProductVersion = "";

            cachedData = new byte[0];
            cacheValid = false;
            cachedKey = string.Empty;
            cachedUserName = string.Empty;
            cachedMachineName = string.Empty;
            cachedHardwareId = string.Empty;
            cacheLoaded = false;
            cacheDirty = false;
            cacheLockObject = new object();

            driveScanDone = false;
            driveScanPending = false;
            detectedDrives = new List<DriveInfo>();
            IsActivated = false;
            // Starts at -1, which lies outside every valid list index.
            SelectedDriveIndex = -1;
            ActivationState = null;
            cachedSerial = null;

            ActivationUrl = "";
            ActivationToken = "";
            cachedDiskSerial = "";
            diskSerialResolved = false;
            cachedBiosId = "";
            biosIdResolved = false;
            cachedMacAddress = "";
            macAddressResolved = false;
            cachedNetworkKey = "";
            networkKeyResolved = false;
            headerMap = new Hashtable();
            defaultCulture = "";
            cultureSet = false;
            regionCode = "";
            regionSet = false;
            localeName = "";
            localeSet = false;
            settingsMap = new Hashtable();
            settingsPath = "";
            settingsLoaded = false;
            settingsKey = "";
            settingsSaved = false;
        }
        
        private static int GetExpectedCheckCode()
        {
            return ExpectedCheckCode;
        }
        
        
        private void OnLicenseWorkDoWork(object sender, System.ComponentModel.DoWorkEventArgs e) {
            // The array must hold context, type, instance and allowExceptions in that order,
            // matching the array GetLicense builds for RunWorkerAsync. Element 3 is unboxed with a
            // direct cast, so any value that is not a bool throws.
            object[] arguments = ((object[])(e.Argument));
            System.ComponentModel.LicenseContext context = arguments[0] as System.ComponentModel.LicenseContext;
            System.Type type = arguments[1] as System.Type;
            object instance = ((object)(arguments[2]));
            bool allowExceptions = ((bool)(arguments[3]));

            bool lockTaken = false;
            try {
                // The ref-bool overload of Monitor.Enter sets lockTaken only once the lock is
                // actually held, so the finally block releases only a lock this thread owns.
                System.Threading.Monitor.Enter(SyncRoot, ref lockTaken);

                e.Result = ValidateLicense(
                    context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false
                );
            } finally {
                if (lockTaken)
                    System.Threading.Monitor.Exit(SyncRoot);
            }
        }
        
        private void OnLicenseWorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(SyncRoot, ref lockTaken);
                // Ends the session under the same lock the DoWork handler used, so it cannot
                // interleave with another thread's validation.
                LicenseCore.LicenseSession.EndSession();
            } finally {
                if (lockTaken)
                    System.Threading.Monitor.Exit(SyncRoot);
            }
        }

        public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions)
        {
            // Recorded before the re-entry guard, so even a nested call that gets an immediate
            // trial license counts as a request.
            LicenseCore.LicenseSession.LicenseRequested = true;
            if (licensingInProgress) {
                return new TrialLicense(this, "");
            } licensingInProgress = true;
            bool runInBackground = true;
            // A design-time context clears runInBackground, which forces the check to run
            // synchronously so the designer gets the real result. A null context keeps the default
            // of true.
            if ((context != null) &&
                (context.UsageMode == LicenseUsageMode.Designtime))
            {
                runInBackground = false;
            }
            
            if ((GetExpectedCheckCode() != ExpectedCheckCode))
            {
                if (runInBackground)
                {
                    var bg = new System.ComponentModel.BackgroundWorker();
                    bg.DoWork += new System.ComponentModel.DoWorkEventHandler(OnLicenseWorkDoWork);
                    bg.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(OnLicenseWorkCompleted);
                    // The worker returns at once, so the caller receives a TrialLicense while the
                    // real check runs on a pool thread. The worker's result goes only into
                    // e.Result.
                    bg.RunWorkerAsync(new object[] { context, type, instance, allowExceptions });
                    return new TrialLicense(this, "");
                }
            }

            System.ComponentModel.License a = ValidateLicense(
                context, type, instance, allowExceptions, false, false, false, "", "", null, false, false, false
            );

            // Only the synchronous path clears the guard here, after ValidateLicense returns
            // normally.
            licensingInProgress = false;
            LicenseCore.LicenseSession.EndSession();
            return a;
        }
        
        internal static void EnsureInitialized() {
            // The flag is set before the lock is taken, so a second caller returns straight away
            // instead of waiting for the first validation to finish.
            if (!initialized) {
                initialized = true;

                bool lockTaken = false;
                try {
                    System.Threading.Monitor.Enter(SyncRoot, ref lockTaken);
                    // Runs a check on a fresh provider with no context. A boxed true is passed as
                    // the instance and exceptions are allowed; the type comes from a runtime
                    // handle.
                    new ActivationLicenseProvider().ValidateLicense(null, Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554617)), true, true, false, false, false, "", "", null, false, false, false);
                    LicenseCore.LicenseSession.EndSession();
                } finally {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(SyncRoot);
                }
            }
        }

        internal static string BuildUserLicensePath(string fileName) {
            string directory = GetLicenseDirectory(System.ComponentModel.LicenseManager.CurrentContext);
            // Builds the file name from the assembly's simple name, a separator string and
            // fileName, then places it in the directory through a format template. The machine
            // variant differs only in which template it reads.
            return string.Format(FeatureFlags.GetString(0), directory, Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Assembly.GetName().Name + FeatureFlags.GetString(26) + fileName);
        }

        internal static string BuildMachineLicensePath(string fileName) {
            string directory = GetLicenseDirectory(System.ComponentModel.LicenseManager.CurrentContext);
            return string.Format(FeatureFlags.GetString(32), directory, Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Assembly.GetName().Name + FeatureFlags.GetString(26) + fileName);
        }

        internal static string BuildTempLicensePath(string fileName) {
            // Same template and file-name rule as BuildUserLicensePath, but rooted in the user's
            // temp folder instead of the assembly directory.
            return string.Format(FeatureFlags.GetString(0), Path.GetTempPath(), Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Assembly.GetName().Name + FeatureFlags.GetString(26) + fileName);
        }

        internal static string HashLicenseKey(string key) {
            // Null or empty keys return an empty string and are never hashed.
            if (key == null || key.Length == 0) {
                return string.Empty;
            }
            // Encoding.Default is the system ANSI code page on .NET Framework, so the same key can
            // hash differently on machines with different code pages.
            byte[] data = Encoding.Default.GetBytes(key);
            byte[] hash = FeatureFlags.ComputeHash(data);
            // BitConverter.ToString writes hex pairs joined by hyphens, for example "0A-1B-FF".
            // The Replace then removes every occurrence of the string that FeatureFlags supplies.
            return BitConverter.ToString(hash).Replace(FeatureFlags.GetString(60), "");
        }

        internal static string GetLicenseDirectory(System.ComponentModel.LicenseContext context) {
            string directory = null;
            if (context != null) {
                // At design time the designer's type-resolution service can report where the
                // assembly was loaded from. That path wins over the runtime location.
                ITypeResolutionService resolver = (ITypeResolutionService)context.GetService(typeof(ITypeResolutionService));
                if (resolver != null) {
                    directory = Path.GetDirectoryName(resolver.GetPathOfAssembly(Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Assembly.GetName()));
                }
            }
            if (directory != null) {
                return directory;
            }
            directory = Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Assembly.CodeBase;
            // CodeBase is a URI. If it starts with the configured prefix, stripping that prefix
            // leaves a file path. Otherwise the module's fully qualified name is used, and either
            // way the directory part is returned.
            if (directory.StartsWith(FeatureFlags.GetString(66))) {
                directory = directory.Replace(FeatureFlags.GetString(66), "");
            } else {
                directory = Type.GetTypeFromHandle(ResourceLocator.GetTypeHandle(33554610)).Module.FullyQualifiedName;
            }
            return Path.GetDirectoryName(directory);
        }

        internal void SeedRandom(int seed) {
            // Only the first state word depends on the seed; the other three are fixed. Two
            // instances seeded with the same int therefore produce the same sequence.
            rngStateA = (uint)seed;
            rngStateB = DefaultSeedA;
            rngStateC = DefaultSeedB;
            rngStateD = DefaultSeedC;
        }

        internal int NextRandom() {
            // One xorshift-128 step. t mixes the oldest word, the words shift down one place, and
            // the newest word combines itself with t. Every method below repeats this step inline.
            uint t = rngStateA ^ (rngStateA << 11);
            rngStateA = rngStateB;
            rngStateB = rngStateC;
            rngStateC = rngStateD;
            rngStateD = rngStateD ^ (rngStateD >> 19) ^ (t ^ (t >> 8));
            // Keeps the low 31 bits. If they equal int.MaxValue, the method recurses for a fresh
            // draw, so results lie in [0, int.MaxValue - 1], and each rejected draw advances the
            // state.
            uint result = rngStateD & (uint)int.MaxValue;
            if (result == (uint)int.MaxValue) {
                return NextRandom();
            }
            return (int)result;
        }

        internal int NextRandomBelow(int maxValue) {
            // Zero is allowed and always yields 0. Negative bounds throw a plain Exception whose
            // message is built from FeatureFlags strings.
            if (maxValue < 0) {
                throw new Exception(FeatureFlags.GetString(86) + maxValue.ToString() + FeatureFlags.GetString(112));
            }
            uint t = rngStateA ^ (rngStateA << 11);
            rngStateA = rngStateB;
            rngStateB = rngStateC;
            rngStateC = rngStateD;
            // The result is the 31-bit state times 2^-31 times maxValue, truncated. For example,
            // low bits of 2^30 give 0.5, and 0.5 × 10 yields 5; results lie in [0, maxValue).
            return (int)(Uint31Scale * (int.MaxValue & (int)(rngStateD = rngStateD ^ (rngStateD >> 19) ^ (t ^ (t >> 8)))) * maxValue);
        }

        internal int NextRandomRange(int minValue, int maxValue) {
            int value = NextRandomRangeCore(minValue, maxValue);
            // Any value from the core outside [minValue, maxValue] is replaced by maxValue rather
            // than drawn again.
            if (value < minValue || value > maxValue) {
                return maxValue;
            }
            return value;
        }

        private int NextRandomRangeCore(int minValue, int maxValue) {
            if (minValue > maxValue) {
                throw new Exception(FeatureFlags.GetString(164));
            }
            uint t = rngStateA ^ (rngStateA << 11);
            rngStateA = rngStateB;
            rngStateB = rngStateC;
            rngStateC = rngStateD;
            // For wide bounds this subtraction wraps. For example, minValue = int.MinValue and
            // maxValue = int.MaxValue give -1, which sends the draw down the long branch below.
            int range = maxValue - minValue;
            if (range < 0) {
                // The wide-range branch uses all 32 bits of the new state, scaled by 2^-32 and
                // multiplied by the true difference computed in long arithmetic.
                return minValue + (int)(Uint32Scale * (rngStateD = rngStateD ^ (rngStateD >> 19) ^ (t ^ (t >> 8))) * ((long)maxValue - (long)minValue));
            }
            // The normal branch scales the low 31 bits by 2^-31 and multiplies by range. For
            // example, minValue 5, maxValue 15 and a half-range state give 5 + (int)(0.5 × 10) =
            // 10.
            return minValue + (int)(Uint31Scale * (int.MaxValue & (int)(rngStateD = rngStateD ^ (rngStateD >> 19) ^ (t ^ (t >> 8)))) * range);
        }

        internal double NextDouble() {
            uint t = rngStateA ^ (rngStateA << 11);
            rngStateA = rngStateB;
            rngStateB = rngStateC;
            rngStateC = rngStateD;
            // Returns low 31 bits × 2^-31, which lies in [0, 1). Unlike NextRandom, it does not
            // reject the all-ones value.
            return Uint31Scale * (int.MaxValue & (int)(rngStateD = rngStateD ^ (rngStateD >> 19) ^ (t ^ (t >> 8))));
        }
    }
}
