/*
 * Specializes the COM-visible SytaTorService for SQL Server by overriding two properties so that
 * it reports a fixed local named-pipe address and the executable name sytatorsql.exe.
 */
using System;
using System.Runtime.InteropServices;

using Devart.SytaTor.Wcf;
using Devart.Data.SqlServer;


namespace Devart.SytaTor.SqlServer
{
	[Guid("30E566DC-94A3-46B1-A91F-615AEE9AD8E0")]
	[ComVisible(true)]
	public class SqlServerSytaTorService : SytaTorService
	{
		/// <summary>
		/// The constant is public so other code can use the same address that ServiceUrl returns.
		/// </summary>
		public const string Url = "net.pipe://localhost/SytaTorSqlServerService";

		public SqlServerSytaTorService() : base()
		{
		}

		protected override string ServiceUrl
		{
			get
			{
				return Url;
			}
		}

		protected override string ApplicationExeName
		{
			get
			{
				return "sytatorsql.exe";
			}
		}
	}
}
