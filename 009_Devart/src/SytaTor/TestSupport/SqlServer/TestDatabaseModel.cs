/*
 * Extends the SQL Server database model with a CLR version and a version, both kept in the
 * inherited Properties store under fixed byte keys instead of in fields.
 */
namespace Devart.SytaTor.TestSupport.SqlServer
{
	using System;
	using Devart.SytaTor.DbObjectModels;
	using Devart.SytaTor.DbObjectModels.SqlServer;

	internal class TestDatabaseModel : SqlDatabaseModel
	{
		public TestDatabaseModel(ObjectModelName name, ILocation location) :
			base(name, location)
		{
		}

		/// <summary>
		/// Each property reads and writes under its own key, so giving both the same number would
		/// make them overwrite each other.
		/// </summary>
		private const byte ClrVersionProperty = 254;
		private const byte VersionProperty = 255;

		public Version ClrVersion
		{
			get
			{
				return Properties.GetProperty<Version>(ClrVersionProperty);
			}
			set
			{
				Properties.SetProperty<Version>(ClrVersionProperty, value);
			}
		}

		public Version Version
		{
			get
			{
				return Properties.GetProperty<Version>(VersionProperty);
			}
			set
			{
				Properties.SetProperty<Version>(VersionProperty, value);
			}
		}
	}
}
