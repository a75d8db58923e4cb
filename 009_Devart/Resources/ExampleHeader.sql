/*
   The tSQLt sample database: a function that the sample tests test.
*/
CREATE DATABASE {0};
GO
USE {0};
GO
