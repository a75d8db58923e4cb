/*
   tSQLt: the unit testing framework for SQL Server, in the plain form that this program installs.
   Test classes are schemas made by tSQLt.NewTestClass; their tests are the procedures whose names
   begin with "test". tSQLt.RunWithXmlResults runs tests, each in a transaction that is rolled back,
   and returns the results as JUnit XML. A test fails by calling tSQLt.Fail.
*/
IF OBJECT_ID(N'tSQLt.DropClass') IS NOT NULL
  EXEC tSQLt.DropClass N'tSQLt';
GO
CREATE SCHEMA tSQLt;
GO
CREATE TABLE tSQLt.Private_TestClasses (
  Name NVARCHAR(128) NOT NULL PRIMARY KEY
);
GO
CREATE TABLE tSQLt.Private_TestMessage (
  Msg NVARCHAR(MAX) NULL
);
GO
CREATE TABLE tSQLt.TestResult (
  Id INT IDENTITY(1, 1) NOT NULL PRIMARY KEY,
  Class NVARCHAR(128) NOT NULL,
  TestCase NVARCHAR(128) NOT NULL,
  Result NVARCHAR(32) NULL,
  Msg NVARCHAR(MAX) NULL,
  TestStartTime DATETIME NULL,
  TestEndTime DATETIME NULL
);
GO
CREATE FUNCTION tSQLt.Info()
RETURNS TABLE
AS
RETURN SELECT CAST(N'1.0.5873.27393' AS NVARCHAR(32)) AS Version, CAST(N'1.0.5873.27393' AS NVARCHAR(32)) AS ClrVersion;
GO
CREATE VIEW tSQLt.TestClasses
AS
SELECT s.name AS Name, s.schema_id AS SchemaId
FROM sys.schemas s
JOIN tSQLt.Private_TestClasses c ON c.Name = s.name;
GO
CREATE VIEW tSQLt.Tests
AS
SELECT c.SchemaId, c.Name AS TestClassName, o.object_id AS ObjectId, o.name AS Name
FROM tSQLt.TestClasses c
JOIN sys.objects o ON o.schema_id = c.SchemaId
WHERE o.type = 'P' AND LOWER(o.name) LIKE N'test%';
GO
CREATE FUNCTION tSQLt.Private_XmlEscape(@Text NVARCHAR(MAX))
RETURNS NVARCHAR(MAX)
AS
BEGIN
  RETURN REPLACE(REPLACE(REPLACE(REPLACE(@Text, N'&', N'&amp;'), N'<', N'&lt;'), N'>', N'&gt;'), N'"', N'&quot;');
END;
GO
CREATE PROCEDURE tSQLt.DropClass
  @ClassName NVARCHAR(MAX)
AS
BEGIN
  DECLARE @Command NVARCHAR(MAX);
  DECLARE @Objects CURSOR;
  SET @Objects = CURSOR FOR
    SELECT CASE o.type WHEN 'P' THEN N'DROP PROCEDURE ' WHEN 'V' THEN N'DROP VIEW ' WHEN 'U' THEN N'DROP TABLE ' ELSE N'DROP FUNCTION ' END
      + QUOTENAME(SCHEMA_NAME(o.schema_id)) + N'.' + QUOTENAME(o.name)
    FROM sys.objects o
    WHERE o.schema_id = SCHEMA_ID(@ClassName) AND o.type IN ('P', 'V', 'U', 'FN', 'IF', 'TF')
    ORDER BY CASE o.type WHEN 'V' THEN 0 WHEN 'P' THEN 1 WHEN 'U' THEN 3 ELSE 2 END;
  OPEN @Objects;
  FETCH NEXT FROM @Objects INTO @Command;
  WHILE @@FETCH_STATUS = 0
  BEGIN
    EXEC (@Command);
    FETCH NEXT FROM @Objects INTO @Command;
  END;
  CLOSE @Objects;
  IF OBJECT_ID(N'tSQLt.Private_TestClasses') IS NOT NULL
    DELETE FROM tSQLt.Private_TestClasses WHERE Name = @ClassName;
  IF SCHEMA_ID(@ClassName) IS NOT NULL
    EXEC (N'DROP SCHEMA ' + QUOTENAME(@ClassName));
END;
GO
CREATE PROCEDURE tSQLt.NewTestClass
  @ClassName NVARCHAR(MAX)
AS
BEGIN
  IF SCHEMA_ID(@ClassName) IS NOT NULL
    EXEC tSQLt.DropClass @ClassName;
  EXEC (N'CREATE SCHEMA ' + QUOTENAME(@ClassName));
  INSERT INTO tSQLt.Private_TestClasses (Name) VALUES (@ClassName);
END;
GO
CREATE PROCEDURE tSQLt.Fail
  @Message0 NVARCHAR(MAX) = N''
AS
BEGIN
  INSERT INTO tSQLt.Private_TestMessage (Msg) VALUES (@Message0);
  RAISERROR(N'tSQLt.Failure', 16, 10);
END;
GO
CREATE PROCEDURE tSQLt.RunWithXmlResults
  @TestName NVARCHAR(MAX) = NULL
AS
BEGIN
  DECLARE @Class NVARCHAR(128), @Test NVARCHAR(128), @Result NVARCHAR(32), @Msg NVARCHAR(MAX), @Start DATETIME;
  DECLARE @Tests CURSOR;
  DELETE FROM tSQLt.TestResult;
  SET @Tests = CURSOR FOR
    SELECT t.TestClassName, t.Name
    FROM tSQLt.Tests t
    WHERE @TestName IS NULL OR t.TestClassName = @TestName OR QUOTENAME(t.TestClassName) = @TestName
      OR QUOTENAME(t.TestClassName) + N'.' + QUOTENAME(t.Name) = @TestName
    ORDER BY t.TestClassName, t.Name;
  OPEN @Tests;
  FETCH NEXT FROM @Tests INTO @Class, @Test;
  WHILE @@FETCH_STATUS = 0
  BEGIN
    DELETE FROM tSQLt.Private_TestMessage;
    SET @Result = N'Success';
    SET @Msg = NULL;
    SET @Start = GETDATE();
    BEGIN TRAN;
    SAVE TRAN tSQLtTest;
    BEGIN TRY
      EXEC (N'EXEC ' + QUOTENAME(@Class) + N'.' + QUOTENAME(@Test));
    END TRY
    BEGIN CATCH
      IF ERROR_MESSAGE() = N'tSQLt.Failure'
      BEGIN
        SET @Result = N'Failure';
        SELECT @Msg = Msg FROM tSQLt.Private_TestMessage;
      END
      ELSE
      BEGIN
        SET @Result = N'Error';
        SET @Msg = ERROR_MESSAGE();
      END;
    END CATCH;
    IF @@TRANCOUNT > 0
      ROLLBACK TRAN tSQLtTest;
    IF @@TRANCOUNT > 0
      COMMIT TRAN;
    INSERT INTO tSQLt.TestResult (Class, TestCase, Result, Msg, TestStartTime, TestEndTime)
    VALUES (@Class, @Test, @Result, @Msg, @Start, GETDATE());
    FETCH NEXT FROM @Tests INTO @Class, @Test;
  END;
  CLOSE @Tests;

  DECLARE @Cases NVARCHAR(MAX) = N'', @Count INT, @Failures INT, @Errors INT;
  SELECT @Count = COUNT(*),
    @Failures = ISNULL(SUM(CASE WHEN Result = N'Failure' THEN 1 ELSE 0 END), 0),
    @Errors = ISNULL(SUM(CASE WHEN Result = N'Error' THEN 1 ELSE 0 END), 0)
  FROM tSQLt.TestResult;
  SELECT @Cases = @Cases + N'<testcase classname="' + tSQLt.Private_XmlEscape(Class) + N'" name="' + tSQLt.Private_XmlEscape(TestCase)
    + N'" time="' + CAST(DATEDIFF(MILLISECOND, TestStartTime, TestEndTime) / 1000.0 AS NVARCHAR(32)) + N'">'
    + CASE Result
        WHEN N'Failure' THEN N'<failure message="' + tSQLt.Private_XmlEscape(ISNULL(Msg, N'')) + N'" type="tSQLt.Fail"/>'
        WHEN N'Error' THEN N'<error message="' + tSQLt.Private_XmlEscape(ISNULL(Msg, N'')) + N'" type="SQL Error"/>'
        ELSE N''
      END
    + N'</testcase>'
  FROM tSQLt.TestResult
  ORDER BY Id;
  SELECT N'<testsuites><testsuite id="1" name="tSQLt" tests="' + CAST(@Count AS NVARCHAR(10)) + N'" errors="' + CAST(@Errors AS NVARCHAR(10))
    + N'" failures="' + CAST(@Failures AS NVARCHAR(10)) + N'">' + @Cases + N'</testsuite></testsuites>' AS Xml;
END;
GO
