-- Northwind catalog for the stand-in SQL Server: only the tables and columns the parts use,
-- with rows of the project's own making.
CREATE TABLE Customers (
	CustomerID nchar(5) NOT NULL PRIMARY KEY,
	CompanyName nvarchar(40) NOT NULL,
	ContactName nvarchar(30) NULL,
	Country nvarchar(15) NULL
);
CREATE TABLE Products (
	ProductID int NOT NULL PRIMARY KEY,
	ProductName nvarchar(40) NOT NULL,
	UnitPrice money NULL
);
CREATE TABLE Employees (
	EmployeeID int NOT NULL PRIMARY KEY,
	LastName nvarchar(20) NOT NULL,
	FirstName nvarchar(10) NOT NULL,
	TitleOfCourtesy nvarchar(25) NULL,
	City nvarchar(15) NULL,
	Country nvarchar(15) NULL
);
CREATE TABLE Orders (
	OrderID int NOT NULL PRIMARY KEY,
	CustomerID nchar(5) NULL REFERENCES Customers (CustomerID),
	OrderDate datetime NULL
);
CREATE TABLE [Order Details] (
	OrderID int NOT NULL REFERENCES Orders (OrderID),
	ProductID int NOT NULL REFERENCES Products (ProductID),
	UnitPrice money NOT NULL,
	Quantity int NOT NULL,
	PRIMARY KEY (OrderID, ProductID)
);
GO
INSERT INTO Customers VALUES ('ZIEGL', 'Ziegler Lebensmittel', 'Marta Ziegler', 'Germany');
INSERT INTO Customers VALUES ('HARBR', 'Harbour Provisions', 'Emily Clarke', 'UK');
INSERT INTO Customers VALUES ('BERGS', 'Bergmann Feinkost', 'Anna Bergmann', 'Germany');
INSERT INTO Customers VALUES ('LUMIE', 'Lumiere Epicerie', 'Claire Dubois', 'France');
INSERT INTO Customers VALUES ('KOEHL', 'Koehler Handel', 'Lukas Koehler', 'Germany');
INSERT INTO Customers VALUES ('ALPEN', 'Alpenblick Markt', 'Jonas Huber', 'Austria');

INSERT INTO Products VALUES (1, 'Harbour Tea', 18);
INSERT INTO Products VALUES (2, 'Mountain Honey', 9.5);
INSERT INTO Products VALUES (3, 'Rye Crackers', 4.25);
INSERT INTO Products VALUES (4, 'Smoked Trout', 26);
INSERT INTO Products VALUES (5, 'Oat Biscuits', 7.75);
INSERT INTO Products VALUES (6, 'Seasonal Jam', NULL);

INSERT INTO Employees VALUES (1, 'Carter', 'Nora', 'Ms.', 'London', 'UK');
INSERT INTO Employees VALUES (2, 'Reyes', 'Daniel', 'Mr.', 'Seattle', 'USA');
INSERT INTO Employees VALUES (3, 'Wells', 'Oliver', 'Mr.', 'Manchester', 'UK');

INSERT INTO Orders VALUES (10001, 'BERGS', '2026-03-02');
INSERT INTO Orders VALUES (10002, 'HARBR', '2026-03-05');
INSERT INTO Orders VALUES (10003, 'ZIEGL', '2026-03-09');
INSERT INTO Orders VALUES (10004, 'LUMIE', '2026-03-12');
INSERT INTO Orders VALUES (10005, 'KOEHL', '2026-03-16');
INSERT INTO Orders VALUES (10006, 'ALPEN', '2026-03-20');

INSERT INTO [Order Details] VALUES (10001, 1, 18, 10);
INSERT INTO [Order Details] VALUES (10001, 3, 4.25, 6);
INSERT INTO [Order Details] VALUES (10002, 4, 26, 2);
INSERT INTO [Order Details] VALUES (10003, 2, 9.5, 12);
INSERT INTO [Order Details] VALUES (10005, 5, 7.75, 20);
INSERT INTO [Order Details] VALUES (10006, 1, 18, 4);
GO
-- The rollback test: deleting the order alone is refused while it has details, and nothing changes.
CREATE PROCEDURE sp_TransTest1_SQL @OrderId int
AS
DELETE Orders WHERE OrderID = @OrderId;
GO
-- The commit test: the order's details, then the order.
CREATE PROCEDURE sp_TransTest2_SQL @OrderId int
AS
DELETE [Order Details] WHERE OrderID = @OrderId;
DELETE Orders WHERE OrderID = @OrderId;
GO
