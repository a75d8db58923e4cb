/*
 * Specializes SytaTorWcfService for SQL Server by supplying debugger, provider and editor-factory
 * GUIDs, and by building SqlParameter objects from an integer type code and mapping them back to
 * it. Instance creates one shared object on first access, although the public constructor still
 * allows separate instances. Compile is empty.
 */
using System;
using System.Data;
using Devart.Data.SqlServer;
using System.Runtime.InteropServices;
using Devart.SytaTor.Wcf;
using Devart.Shell;

namespace Devart.SytaTor.Wcf.SqlServer
{
	public class SqlServerWcfService: SytaTorWcfService
	{
		static SqlServerWcfService mInstance;

		public static SqlServerWcfService Instance 
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new SqlServerWcfService( );
				}
				return mInstance;
			}
		}

		public SqlServerWcfService()
		{

		}

		protected override Guid DebuggerId
		{
			get { return Constants.SqlServerDebuggerId; }
		}

		protected override Guid ProviderId
		{
			get { return Constants.SqlProviderId; }
		}

		protected override Guid EditorFactoryId
		{
			get { return DocumentFactories.SqlServerCommonDocumentIdGuid; }
		}

		protected override IDataParameter CreateCommandParameter(string name, int type, ParameterDirection dir, object val)
		{
			var param = new SqlParameter();
			param.ParameterName = name;
			// The integer is cast straight to SqlType, so callers must pass a SqlType value;
			// GetParameterType performs the reverse cast.
			param.SqlType = (SqlType)type;
			param.Direction = dir;
			param.Value = val;
			return param;
		}

		protected override int GetParameterType( IDbDataParameter parameter )
		{
			if( parameter is SqlParameter )
				return ( int )( ( SqlParameter )parameter ).SqlType;

			// Parameters that are not SqlParameter fall back to the base class's mapping.
			return base.GetParameterType( parameter );
		}

		protected override void Compile(IDbObject dbObject, bool debug)
		{
		}

	}


}
