CREATE TABLE dbo.Accelerator (
  ParticleId INT NOT NULL PRIMARY KEY,
  X DECIMAL(10, 2) NOT NULL,
  Y DECIMAL(10, 2) NOT NULL
);
GO
CREATE FUNCTION dbo.ParticleCount()
RETURNS INT
AS
BEGIN
  RETURN (SELECT COUNT(*) FROM dbo.Accelerator);
END;
GO
EXEC tSQLt.NewTestClass N'AcceleratorTests';
GO
CREATE PROCEDURE AcceleratorTests.[test ParticleCount is 0 when the accelerator is empty]
AS
BEGIN
  DELETE FROM dbo.Accelerator;
  IF dbo.ParticleCount() <> 0
    EXEC tSQLt.Fail N'ParticleCount should be 0 for an empty accelerator.';
END;
GO
CREATE PROCEDURE AcceleratorTests.[test ParticleCount counts the particles]
AS
BEGIN
  INSERT INTO dbo.Accelerator (ParticleId, X, Y) VALUES (1, 0.5, 0.5), (2, -0.5, 0.25);
  IF dbo.ParticleCount() <> 2
    EXEC tSQLt.Fail N'ParticleCount should count two particles.';
END;
GO
