-- Seed script for the SQL Server stand-in (stubs/SqlServer): the README's example server.
-- A connection string names it, e.g. "Data Source=example;Initial Catalog=Shop;Seed Script=stubs/SqlServer/example-seed.sql".
CREATE DATABASE Shop;
GO
USE Shop;
GO
CREATE TABLE dbo.Customers (
  CustomerId INT IDENTITY(1, 1) NOT NULL,
  Name NVARCHAR(100) NOT NULL,
  City NVARCHAR(60) NULL,
  CONSTRAINT PK_Customers PRIMARY KEY CLUSTERED (CustomerId)
);
CREATE TABLE dbo.Orders (
  OrderId INT IDENTITY(1, 1) NOT NULL CONSTRAINT PK_Orders PRIMARY KEY,
  CustomerId INT NOT NULL CONSTRAINT FK_Orders_Customers REFERENCES dbo.Customers (CustomerId),
  OrderDate DATETIME NOT NULL CONSTRAINT DF_Orders_OrderDate DEFAULT (GETDATE()),
  Total DECIMAL(10, 2) NOT NULL
);
CREATE NONCLUSTERED INDEX IX_Orders_CustomerId ON dbo.Orders (CustomerId) INCLUDE (Total);
GO
INSERT INTO dbo.Customers (Name, City) VALUES (N'Alice', N'Berlin'), (N'Bob', N'Paris'), (N'Carol', N'Berlin');
INSERT INTO dbo.Orders (CustomerId, Total) VALUES (1, 120.50), (1, 35.00), (2, 99.90);
GO
CREATE VIEW dbo.CustomerOrders
AS
SELECT c.Name, c.City, o.OrderId, o.Total
FROM dbo.Customers c
INNER JOIN dbo.Orders o ON o.CustomerId = c.CustomerId;
GO
-- Returns a customer's orders, and the number of them as an OUTPUT parameter.
CREATE PROCEDURE dbo.GetCustomerOrders
  @Name NVARCHAR(100),
  @Count INT = NULL OUTPUT
AS
BEGIN
  SET NOCOUNT ON;
  SELECT OrderId, Total FROM dbo.CustomerOrders WHERE Name = @Name ORDER BY OrderId;
  SELECT @Count = COUNT(*) FROM dbo.CustomerOrders WHERE Name = @Name;
  RETURN 0;
END
GO
CREATE SCHEMA Sales AUTHORIZATION dbo;
GO
CREATE FUNCTION Sales.OrderTotal (@CustomerId INT)
RETURNS DECIMAL(10, 2)
AS
BEGIN
  RETURN (SELECT ISNULL(SUM(Total), 0) FROM dbo.Orders WHERE CustomerId = @CustomerId);
END
GO
CREATE USER ShopReader WITHOUT LOGIN;
GO
CREATE DATABASE Inventory;
GO
USE Inventory;
GO
CREATE TABLE dbo.Items (ItemId INT NOT NULL PRIMARY KEY, Title NVARCHAR(200) NOT NULL, Stock INT NOT NULL DEFAULT 0);
INSERT INTO dbo.Items (ItemId, Title, Stock) VALUES (1, N'Keyboard', 12), (2, N'Mouse', 40);
GO
