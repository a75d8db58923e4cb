using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;

namespace Devart.SytaTor.Wcf
{
	/// <summary>
	/// The entry through which another program on the same machine reaches the running program: a client of the
	/// service at ServiceUrl that starts the program (ApplicationExeName, beside this assembly) when nothing answers.
	/// </summary>
	public abstract class SytaTorService : ISytaTorWcfService
	{
		/// <summary>How long a program that this client started has to answer.</summary>
		private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(60);

		protected abstract string ServiceUrl { get; }

		protected abstract string ApplicationExeName { get; }

		public CommandResult ExecuteCommand(string connectionString, string commandText, CommandParameter[] parameters)
		{
			return Call(service => service.ExecuteCommand(connectionString, commandText, parameters));
		}

		public void OpenObject(string connectionString, string objectType, string objectName)
		{
			Call(service => { service.OpenObject(connectionString, objectType, objectName); return true; });
		}

		public void Compile(string connectionString, string objectType, string objectName, bool debug)
		{
			Call(service => { service.Compile(connectionString, objectType, objectName, debug); return true; });
		}

		/// <summary>
		/// Runs the operation on the service. When nothing answers, starts the program and tries again until its service
		/// answers, the program ends or StartTimeout passes.
		/// </summary>
		private T Call<T>(Func<ISytaTorWcfService, T> operation)
		{
			Process started = null;
			DateTime end = DateTime.UtcNow + StartTimeout;
			while (true)
			{
				var factory = new ChannelFactory<ISytaTorWcfService>(SytaTorWcfService.CreateBinding(),
					new EndpointAddress(SytaTorWcfService.GetAddress(ServiceUrl)));
				try
				{
					return operation(factory.CreateChannel());
				}
				catch (Exception e) when (e is EndpointNotFoundException || e is SocketException)
				{
					if (started != null && (started.HasExited || DateTime.UtcNow > end))
						throw new EndpointNotFoundException(string.Format("{0} did not answer at {1}{2}.", ApplicationExeName, ServiceUrl,
							started.HasExited ? "; it ended with exit code " + started.ExitCode : string.Empty), e);
				}
				finally
				{
					factory.Abort();
				}
				if (started == null)
					started = Process.Start(new ProcessStartInfo(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), ApplicationExeName))
					{
						UseShellExecute = false
					});
				Thread.Sleep(500);
			}
		}
	}
}
