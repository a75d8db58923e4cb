using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer.Describe
{
	/// <summary>
	/// Reads the script of a test (its detailed content): the definitions of the procedures are
	/// read, and the one of the test's schema and name is kept on the test's model.
	/// </summary>
	internal class TestDefinitionReader : TestReaderBase
	{
		public TestDefinitionReader()
			: base("TestDefinition")
		{
		}

		public override string GetQuery(string databaseName)
		{
			return "SELECT SCHEMA_NAME(o.schema_id) [schema], o.name, m.definition FROM sys.objects o JOIN sys.sql_modules m ON m.object_id = o.object_id WHERE o.type = 'P';";
		}

		public override void Read(System.Data.IDataReader reader)
		{
			var test = (SqlProcedureModel)this.Context.Parent;
			if (reader.GetString(reader.GetOrdinal("schema")) == test.Parent.Name && reader.GetString(reader.GetOrdinal("name")) == test.Name)
				test.Definition = reader.GetString(reader.GetOrdinal("definition"));
		}
	}
}
