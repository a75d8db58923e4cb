/*
 * Reads the tSQLt tests of the database the query runs in and adds each test as a procedure model.
 * Its parent chain is the test class, typed as a schema, and then the database.
 */
using System;
using System.Text;
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer
{
	internal class TestsReader : TestReaderBase
	{
        public TestsReader()
			: base("Test")
    { }

		/// <summary>
		/// Once the tests are read, Procedure is removed from the load-up types of every member of
		/// the object two levels up the context, before the base post-processing runs.
		/// </summary>
		public override void AfterFetch()
		{
			foreach (IDbObjectModel schema in Context.Parent.Parent.Object.Members.GetMembers())
			{
				schema.Members.RemoveLoadUpType(DbObjectType.Procedure);
			}

			base.AfterFetch();
		}

    public override string GetQuery(string databaseName)
		{
			// DB_NAME() returns the database the query runs in, and that name becomes the parent
			// of each test's class.
			return "SELECT t.Name name, t.TestClassName class, DB_NAME() [database] FROM tSQLt.Tests t;"; 
		}

    public override void Read(System.Data.IDataReader reader)
    {
			SqlProcedureModel model = new SqlProcedureModel(new ObjectModelName(this.NameConverter), this.Location)
      {
        Name = reader.GetString(reader.GetOrdinal("name")),
        Parent = new DbObjectReference
        {
          Name = reader.GetString(reader.GetOrdinal("class")),
					Type = DbObjectType.Schema,
          Parent = new DbObjectReference
          {
            Name = reader.GetString(reader.GetOrdinal("database")),
            Type = DbObjectType.Database
          } 
        }
      };
			this.Context.AddModel(model);
    }
	}
}
