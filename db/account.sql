-- account catalog for the stand-in SQL Server: sales invoices (tblSIM), their lines (tblSID) and
-- the print table that sp_tranfer fills for the report window, with invoices of the project's own
-- making.
CREATE TABLE tblSIM (
	InvoiceNo nvarchar(10) NOT NULL PRIMARY KEY,
	InvoiceDate datetime NOT NULL,
	CustomerNo nvarchar(10) NOT NULL,
	Description nvarchar(100) NULL,
	FolioNo nvarchar(10) NULL,
	Amount money NULL,
	CurrencyCode nvarchar(10) NULL,
	ExchangeRate float NULL,
	VATAmount money NULL,
	DiscountAmount money NULL,
	GrandTotal money NULL,
	PaymentTerm nvarchar(10) NULL
);
CREATE TABLE tblSID (
	SubId int NOT NULL,
	InvoiceNo nvarchar(10) NOT NULL REFERENCES tblSIM (InvoiceNo),
	ItemNo nvarchar(50) NOT NULL,
	Quantity float NULL,
	Price money NULL,
	VAT money NULL,
	IETax money NULL,
	Amount money NULL,
	PRIMARY KEY (InvoiceNo, SubId)
);
CREATE TABLE tblPrint (
	InvoiceNo nvarchar(10) NOT NULL,
	InvoiceDate datetime NOT NULL,
	CustomerNo nvarchar(10) NOT NULL,
	Description nvarchar(100) NULL,
	CurrencyCode nvarchar(10) NULL,
	Amount money NULL,
	VATAmount money NULL,
	DiscountAmount money NULL,
	GrandTotal money NULL,
	SubId int NULL,
	ItemNo nvarchar(50) NULL,
	Quantity float NULL,
	Price money NULL,
	LineAmount money NULL
);
GO
INSERT INTO tblSIM VALUES ('INV003', '2008-02-11', 'C200', 'Office chairs', 'F12', 900, 'USD', 1, 90, 0, 990, '30 days');
INSERT INTO tblSIM VALUES ('INV001', '2007-11-05', 'C100', 'Printer paper', 'F10', 200, 'USD', 1, 20, 10, 210, '30 days');
INSERT INTO tblSIM VALUES ('INV002', '2008-01-20', 'C300', 'Desk lamps', 'F11', 150, 'EUR', 1.5, 15, 0, 165, '14 days');
INSERT INTO tblSIM VALUES ('INV004', '2009-06-01', 'C100', 'Toner', 'F13', 80, 'USD', 1, 8, 0, 88, '30 days');

INSERT INTO tblSID VALUES (1, 'INV001', 'PAPER-A4', 40, 5, 2, 0, 200);
INSERT INTO tblSID VALUES (1, 'INV002', 'LAMP-01', 3, 50, 5, 0, 150);
INSERT INTO tblSID VALUES (1, 'INV003', 'CHAIR-02', 4, 200, 8, 0, 800);
INSERT INTO tblSID VALUES (2, 'INV003', 'CHAIR-MAT', 4, 25, 2, 0, 100);
INSERT INTO tblSID VALUES (1, 'INV004', 'TONER-K', 2, 40, 4, 0, 80);
GO
-- Deletes an invoice's lines and the invoice; @Type is the caller's kind of document.
CREATE PROCEDURE sp_delSP @Type int, @InvoiceNo nvarchar(10)
AS
DELETE tblSID WHERE InvoiceNo = @InvoiceNo;
DELETE tblSIM WHERE InvoiceNo = @InvoiceNo;
GO
-- Empties the print table and copies an invoice and its lines into it, one row a line.
CREATE PROCEDURE sp_tranfer @Type int, @InvoiceNo nvarchar(10)
AS
DELETE tblPrint;
INSERT INTO tblPrint
	SELECT m.InvoiceNo, m.InvoiceDate, m.CustomerNo, m.Description, m.CurrencyCode, m.Amount, m.VATAmount,
		m.DiscountAmount, m.GrandTotal, d.SubId, d.ItemNo, d.Quantity, d.Price, d.Amount
	FROM tblSIM m LEFT JOIN tblSID d ON d.InvoiceNo = m.InvoiceNo
	WHERE m.InvoiceNo = @InvoiceNo;
GO
