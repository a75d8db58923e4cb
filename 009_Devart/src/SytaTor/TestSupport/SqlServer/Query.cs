/*
 * Holds T-SQL text templates for tSQLt test maintenance, with numbered placeholders for composite
 * formatting such as string.Format. Names are inserted verbatim inside brackets or N'' quotes.
 */
namespace Devart.SytaTor.TestSupport.SqlServer
{
	internal static class Query
	{
		/// <summary>
		/// {0} is the database, {1} the schema and {2} the procedure. USE comes first because DROP
		/// PROCEDURE accepts no database qualifier.
		/// </summary>
		public static string DropTest = @"USE [{0}]
DROP PROCEDURE [{1}].[{2}];";

		/// <summary>
		/// The database prefixes the tSQLt schema instead of a USE statement, so this text stays a
		/// single batch.
		/// </summary>
		public static string DropTestClass = @"EXEC [{0}].tSQLt.DropClass N'{1}';";

		public static string RenameTestClass = @"EXEC [{0}].tSQLt.RenameClass N'{1}', N'{2}';";

		/// <summary>
		/// GO is a batch separator for client tools, not T-SQL, so this text only runs through a
		/// runner that splits on it.
		/// </summary>
		public static string NewTestClass = @"
USE [{0}];
GO
EXEC tSQLt.NewTestClass @ClassName=N'{1}';
GO";

		/// <summary>
		/// {1} is the verb placed before PROCEDURE, for example CREATE or ALTER. The generated body
		/// calls tSQLt.Fail, so a new test reports failure until it is written.
		/// </summary>
		public static string TestProcedure = @"USE [{0}];
GO
SET ANSI_NULLS ON
GO
SET QUOTED_IDENTIFIER ON
GO
--  Comments here are associated with the test.
--  For test case examples, see: http://tsqlt.org/user-guide/tsqlt-tutorial/
{1} PROCEDURE [{2}].[{3}]
AS
BEGIN
  --Assemble
  --  This section is for code that sets up the environment. It often
  --  contains calls to methods such as tSQLt.FakeTable and tSQLt.SpyProcedure
  --  along with INSERTs of relevant data.
  --  For more information, see http://tsqlt.org/user-guide/isolating-dependencies/

  --Act
  --  Execute the code under test like a stored procedure, function or view
  --  and capture the results in variables or tables.

  --Assert
  --  Compare the expected and actual values, or call tSQLt.Fail in an IF statement.
  --  Available Asserts: tSQLt.AssertEquals, tSQLt.AssertEqualsString, tSQLt.AssertEqualsTable
  --  For a complete list, see: http://tsqlt.org/user-guide/assertions/
  EXEC tSQLt.Fail 'TODO:Implement this test.'

END;";
	}
}
