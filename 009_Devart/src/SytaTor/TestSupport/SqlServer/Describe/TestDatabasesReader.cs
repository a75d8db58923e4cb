/*
 * Finds every online SQL Server database that has the tSQLt framework installed and turns each one
 * into a test database model that hangs under the server. GetQuery returns one batch that walks
 * the online databases with a cursor. Where tSQLt.Info exists in a database, the batch runs it
 * there and gathers the name, version and CLR version into a table variable. Read then builds one
 * model per result row and adds it to the shared reader context.
 */
using Devart.SytaTor.DbObjectModels;
using Devart.SytaTor.DbObjectModels.SqlServer;

namespace Devart.SytaTor.TestSupport.SqlServer.Describe
{
  internal class TestDatabasesReader : TestReaderBase 
  {
    public TestDatabasesReader()
			: base("TestDatabase")
    {}
    public override string GetQuery(string databaseName)
    {
			// The database name is escaped twice: once with doubled quotes for the string literal,
			// and once with QUOTENAME for the identifier, whose quotes are doubled again because
			// it sits inside the OBJECT_ID literal. An error in one database is only printed by
			// the CATCH block, so the loop goes on to the next one.
			return @"DECLARE @result AS TABLE (
  name SYSNAME,
  version NVARCHAR(32),
  clrversion NVARCHAR(32)
);

DECLARE
  @cur_db CURSOR,
  @db SYSNAME,
  @forString SYSNAME,
  @quetedForString SYSNAME,
  @withBraces SYSNAME;

SET @cur_db = CURSOR FOR SELECT name FROM sys.databases d WHERE d.state = 0 ORDER BY name;
OPEN @cur_db;
FETCH NEXT FROM @cur_db INTO @db;
WHILE @@fetch_status = 0
BEGIN
  SET @forString = REPLACE(@db, '''', '''''');
  SET @withBraces = QUOTENAME(@db);
  SET @quetedForString = REPLACE(@withBraces, '''', '''''');
BEGIN TRY
  INSERT @result EXECUTE (
  'IF OBJECT_ID(N''' + @quetedForString + '.tSQLt.Info'') IS NOT NULL
         SELECT N''' + @forString + ''' as name, Version, ClrVersion FROM ' + @withBraces + '.tSQLt.Info();');
END TRY
BEGIN CATCH
  PRINT 'Error. Database ' + '[' + @db + '], Code ' + CAST(ERROR_NUMBER() AS VARCHAR) + ': ' + ERROR_MESSAGE()
END CATCH;
  FETCH NEXT FROM @cur_db INTO @db;
END;
CLOSE @cur_db;

SELECT * FROM @result;"; 
    }
    public override void Read(System.Data.IDataReader reader)
    {
			TestDatabaseModel model = new TestDatabaseModel(new ObjectModelName(this.NameConverter), this.Location)
      {
        Name = reader.GetString(reader.GetOrdinal("name")),
				ClrVersion = new System.Version(reader.GetString(reader.GetOrdinal("clrversion"))),
        Version = new System.Version(reader.GetString(reader.GetOrdinal("version"))),
        Parent = new DbObjectReference{ Name = string.Empty, Type = DbObjectType.Server }
      };
			model.Members.AddLoadUpType(DbObjectType.Schema);
			this.Context.AddModel(model);
    }
  }
}
