/*
 * Activates the application from the command line. The "key" option supplies the activation key.
 * DoWork validates the command line first, so ActivationKey is set before anything else. It then
 * builds an activator for the shell's product and waits for its asynchronous activation while
 * still pumping Windows messages. Finally it prints an outcome based on the license manager's
 * state afterwards. CancelAsync cancels the running activation through the shared token source,
 * which is non-null only while DoWork is inside its try block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Devart.SytaTor.Configuration;
using Devart.Shell;
using ProductActivation;
using Licensing;
using LicenseActivation;

namespace Devart.SytaTor.Trial
{
	[CommandLineProvider("activate")]
	public class AcivateCommandLineProvider : ICommandLineProvider, ITrialCommandLineProvider
	{
		/// <summary>
		/// Token source shared by DoWork and CancelAsync. It is null outside an activation, so
		/// CancelAsync does nothing then.
		/// </summary>
		private CancellationTokenSource cts;

		private string ActivationKey { get; set; }

		#region Implementation of ICommandLineProvider

		public string OperationDescription
		{
			get { return Titles.ActivateApplication; }
		}

		public void CancelAsync()
		{
			cts?.Cancel();
		}

		public int DoWork(ICommandLine commandLine)
		{
			ValidateCommamdLine(commandLine);

			Console.WriteLine(Titles.ActivateApplication);

			var productInfo = ServiceManager.Shell.ProductInfo;
			ProductLicense.CreateLicenseActivator(productInfo);
			var activator = ProductLicense.CreateActivator();
			cts = new CancellationTokenSource();
			try
			{
				var task = activator.ActivateAsync(productInfo, ActivationKey, cts.Token, true);
				
				// Polls every 10 ms while processing pending window messages, so the calling
				// thread keeps dispatching messages until the task finishes.
				while (!task.IsCompleted)
				{
					Application.DoEvents();
					System.Threading.Thread.Sleep(10);
				}
				// Read only after completion, so this never blocks. A faulted task throws
				// AggregateException here.
				var result = task.Result;
				
				PrintActivationResult(result);
			}
			finally
			{
				// Cleared even when activation throws, so a later CancelAsync cannot cancel a
				// finished source.
				cts = null;
			}
			return 1;
		}

		public IDictionary<string, string> GetArgumentsDescription()
		{
			return new Dictionary<string, string>() { { "/activate", Titles.ActivateApplication } };
		}

		public IDictionary<string, string> GetOptionsDescription(string argument, CommandLineOutputFormatType formatType)
		{
			return new Dictionary<string, string> { { "key", Titles.ActicationKey } };
		}

		public string GetSamples(string argumentName, string optionName, CommandLineOutputFormatType formatType)
		{
			return Titles.ActivationSample;
		}

		public void ValidateCommamdLine(ICommandLine commandLine)
		{
			// When several "key" options are given, the first one wins.
			var option = commandLine.Options.Where(o => o.Name == "key").FirstOrDefault();
			// The key is assigned before the check. A present option with an empty value passes
			// unchecked.
			ActivationKey = option?.Value;
			if (option == null)
			{
				throw new CommandLineUsageException(string.Format(CultureInfo.CurrentCulture, ErrorsRes.CmdLineInvalidSwitch, "key"));
			}
		}

		private void PrintActivationResult(ProductActivationResult result)
		{
			// Success is judged from LicenseManager, not from the result. For example, a failed
			// activation that leaves a trial license still prints the error block, and the result
			// supplies only the optional error message.
			if (!LicenseManager.Licensed || LicenseManager.IsTrial())
			{
				Console.WriteLine(TrialRes.ErrorControl_lbErrorTitle_Text);
				Console.WriteLine(Titles.ErrorActivate);
				if (!string.IsNullOrEmpty(result.ErrorMessage))
				{
					Console.WriteLine(result.ErrorMessage);
				}
				return;
			}
			
			ILicenseOwner owner = LicenseManager.GetLicenseOwner();
			Console.WriteLine(TrialRes.LicenseInformation_lbInfoLine1_Text);
			Console.WriteLine(String.Format(CultureInfo.InvariantCulture, Titles.ActivateSuccess, owner.FirstName + " " + owner.LastName, owner.Email));
		}
		#endregion
	}
}
