/*
   Removes the tSQLt framework from the database. The test classes and their tests stay.
*/
IF OBJECT_ID(N'tSQLt.DropClass') IS NOT NULL
  EXEC tSQLt.DropClass N'tSQLt';
GO
