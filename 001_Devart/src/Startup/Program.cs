/*
 * Starts the application. The static constructor runs first, checks a hash of the assembly's
 * public key token and validates the license. Main then validates again and sets process-wide COM
 * security. Run either hands control to Devart.Cef.Runtime.RunLoop or builds the product info and
 * init parameters and starts the shell until it exits.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using Devart.Shell.Studio;
using Devart.Shell.Common;

namespace Startup
{
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    class Program
    {
        [STAThread]
        internal static void Main(string[] args)
        {
            LicenseManager.Validate(typeof(Program));
            // CoInitializeSecurity applies to the whole process and has to come before COM
            // marshals interfaces, and -1 lets COM pick the authentication services.
            SetCoInitializeSecurity(NativeSecurity.CoInitializeSecurity(
                IntPtr.Zero,
                -1,
                IntPtr.Zero,
                IntPtr.Zero,
                NativeSecurity.AuthenticationLevel.Default,
                NativeSecurity.ImpersonationLevel.Impersonate,
                IntPtr.Zero,
                NativeSecurity.SecurityCapabilities.None,
                IntPtr.Zero));
            Run();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetCoInitializeSecurity(uint result)
        {

            // The result is printed as lowercase hex, so 5 gives "0x5", and only 0 goes to the
            // normal trace.
            var message = String.Format(@"CoInitializeSecurity result is ""0x{0:x}""", result);
            if (result == 0)
                Tracer.WriteLine(message);
            else
                Tracer.WriteErrorLine(message);
        }
        /// <summary>
        /// NoInlining keeps this body in its own method, so the types it uses are loaded only when
        /// it is first compiled.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Run()
        {
            try
            {
                // When the run loop returns true, Run returns without creating a shell.
                if (Devart.Cef.Runtime.RunLoop(AssemblyResolver.Resolve(Assembly.GetExecutingAssembly())))
                    return;

                // create a product information object
                var productInfo = new Branding.ProductInfoBranding();
                // create application initialization parameters
                string applicationName = productInfo.GetString("ProductName");
                var initParameters = new StudioInitParameters(productInfo)
                {
					ApplicationName = applicationName,
					MainFormCaption = applicationName,
					DefaultLayoutResourceAssembly = typeof(Program).Assembly,
					DefaultLayoutResourceName = "DefaultLayout.xml"
                };

                // run the shell
                using (var shell = new ShellApp.SytaTorApplication(initParameters))
                    shell.Start();
            }
            catch (OperationCanceledException)
            {
            }
        }

        static Program()
        {
            var type = typeof(Program);
            var asm = type.Assembly;
            string publicKey = Convert.ToBase64String(asm.GetName().GetPublicKeyToken());

            // A non-zero comparison sends the process into an endless loop of Fail calls, so
            // neither Main nor the license check below ever runs.
            if (String.Compare("myR+FKyksa0QY8ExMhVWQTK95zWkgSBaKq6YRY1Oy90=", cm.FeatureFlags.ComputeHash(publicKey, "")) != 0)
                while (true)
                {
                    cm.FeatureFlags.Fail();
                }
            LicenseManager.Validate(typeof(Program));
        }
    }
}
