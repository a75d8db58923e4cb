using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Devart.Shell;

namespace Devart.SytaTor.Wcf
{
	/// <summary>
	/// The running program's side of the service: runs commands and opens and compiles objects for another
	/// program on the same machine. A provider's service gives its ids, its command parameters and its compilation.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, IncludeExceptionDetailInFaults = true)]
	public abstract class SytaTorWcfService : ISytaTorWcfService
	{
		/// <summary>
		/// Mono's WCF has no named-pipe channel (a net.pipe host fails with "Channel type IDuplexSessionChannel is
		/// not supported"), so a net.pipe address is served over TCP on this machine's loopback, at this port.
		/// </summary>
		private const int LoopbackPort = 8731;

		private ServiceHost host;

		/// <summary>The debugger of the provider's objects.</summary>
		protected abstract Guid DebuggerId { get; }

		/// <summary>The provider of the connections that the service makes.</summary>
		protected abstract Guid ProviderId { get; }

		/// <summary>The editor factory that opens the provider's objects.</summary>
		protected abstract Guid EditorFactoryId { get; }

		/// <summary>The provider's parameter of a command, its type given as the number of the provider's type.</summary>
		protected abstract IDataParameter CreateCommandParameter(string name, int type, ParameterDirection dir, object val);

		/// <summary>The number of a parameter's type, as CreateCommandParameter takes it; here its DbType.</summary>
		protected virtual int GetParameterType(IDbDataParameter parameter)
		{
			return (int)parameter.DbType;
		}

		protected abstract void Compile(IDbObject dbObject, bool debug);

		/// <summary>The binding of the service's address, for the service and its clients.</summary>
		internal static Binding CreateBinding()
		{
			return new NetTcpBinding(SecurityMode.None);
		}

		/// <summary>The address that serves a net.pipe url on this machine.</summary>
		internal static Uri GetAddress(string url)
		{
			return new UriBuilder(Uri.UriSchemeNetTcp, IPAddress.Loopback.ToString(), LoopbackPort, new Uri(url).AbsolutePath).Uri;
		}

		/// <summary>
		/// Serves the url until Close. When the address is taken (another instance of the program serves it), says so
		/// in the Output pane.
		/// </summary>
		public void Open(string url)
		{
			var serviceHost = new ServiceHost(this);
			serviceHost.AddServiceEndpoint(typeof(ISytaTorWcfService), CreateBinding(), GetAddress(url));
			try
			{
				serviceHost.Open();
				host = serviceHost;
			}
			catch (Exception e) when (e is SocketException || e is CommunicationException)
			{
				serviceHost.Abort();
				ServiceManager.Output.OutputErrorString(url + ": " + e.Message + Environment.NewLine);
			}
		}

		public void Close()
		{
			if (host != null)
				host.Close();
			host = null;
		}

		public CommandResult ExecuteCommand(string connectionString, string commandText, CommandParameter[] parameters)
		{
			IDataConnectionSupport connection = Connect(connectionString);
			try
			{
				connection.Open();
				using (IDbCommandExtension command = connection.CreateCommand(commandText))
				{
					foreach (CommandParameter parameter in parameters ?? new CommandParameter[0])
						command.Parameters.Add(CreateCommandParameter(parameter.Name, parameter.Type, parameter.Direction, parameter.Value));
					var rows = new List<object[]>();
					using (IDataReader reader = command.ExecuteReader())
						while (reader.Read())
						{
							var row = new object[reader.FieldCount];
							reader.GetValues(row);
							rows.Add(row.Select(NullOf).ToArray());
						}
					return new CommandResult
					{
						Rows = rows.ToArray(),
						Parameters = command.Parameters.Cast<IDbDataParameter>().Select(p => new CommandParameter
						{
							Name = p.ParameterName, Type = GetParameterType(p), Direction = p.Direction, Value = NullOf(p.Value)
						}).ToArray()
					};
				}
			}
			finally
			{
				connection.Close();
			}
		}

		public void OpenObject(string connectionString, string objectType, string objectName)
		{
			IDbObject dbObject = Connect(connectionString).CreateObjectByType(objectName, true, true, true, null, objectType);
			ServiceManager.SyncInvoke.Invoke(new Action(() => ServiceManager.UIShell.OpenEditor(DocumentUtils.GenerateObjectMoniker(dbObject), "Code",
				EditorFactoryId, null, null, null, true)), null);
		}

		public void Compile(string connectionString, string objectType, string objectName, bool debug)
		{
			Compile(Connect(connectionString).CreateObjectByType(objectName, true, true, true, null, objectType), debug);
		}

		/// <summary>A connection of the provider of its own, not saved among the user's connections.</summary>
		private IDataConnectionSupport Connect(string connectionString)
		{
			return SytaTorUtils.CreateConnection(ProviderId, Guid.Empty, null, null, connectionString, null, ConnectionCreationOptions.ForceIsolate, false)
				.ConnectionSupport;
		}

		/// <summary>A value as it crosses to the client: null for DBNull.</summary>
		private static object NullOf(object value)
		{
			return value is DBNull ? null : value;
		}
	}
}
