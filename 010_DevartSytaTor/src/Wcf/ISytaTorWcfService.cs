using System;
using System.Data;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Devart.SytaTor.Wcf
{
	/// <summary>
	/// What another program on the same machine asks of the running program.
	/// </summary>
	[ServiceContract]
	public interface ISytaTorWcfService
	{
		/// <summary>
		/// Runs the command on a connection of the program's provider, with the parameters; gives back the rows it read
		/// and the parameters with their values after the run.
		/// </summary>
		[OperationContract]
		CommandResult ExecuteCommand(string connectionString, string commandText, CommandParameter[] parameters);

		/// <summary>Opens the object of the type and full name (e.g. [Shop].[dbo].[Orders]) in the program's editor.</summary>
		[OperationContract]
		void OpenObject(string connectionString, string objectType, string objectName);

		/// <summary>Compiles the object of the type and full name, for debugging when debug is true.</summary>
		[OperationContract]
		void Compile(string connectionString, string objectType, string objectName, bool debug);
	}

	/// <summary>
	/// A parameter of a command; its type is the number of the provider's own type.
	/// </summary>
	[DataContract]
	public class CommandParameter
	{
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public int Type { get; set; }

		[DataMember]
		public ParameterDirection Direction { get; set; } = ParameterDirection.Input;

		[DataMember]
		public object Value { get; set; }
	}

	/// <summary>
	/// What a command gave: the rows it read and its parameters after the run.
	/// </summary>
	[DataContract]
	public class CommandResult
	{
		[DataMember]
		public object[][] Rows { get; set; }

		[DataMember]
		public CommandParameter[] Parameters { get; set; }
	}
}
