/*
 * Drives the Accounting System's windows as a user would: private controls are reached by field
 * name through Harness.Field, and buttons are clicked through Harness.Answering, whose result the
 * tests read as the messages shown during the click, each as caption and text. Harness.StartServer
 * runs before each test, and each test gets a new main window and Sales Management form. Results
 * are checked on screen and also straight in the database through Scalar, which opens a connection
 * of its own. The list checks leave out rows that other tests add or remove.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using account;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Accounting System on the stand-in's account catalog: the main window, Sales Management
    /// as its child, and the report window. INV001 to INV004 are seeded; INV002 is updated, INV004
    /// deleted and INV900 and INV902 added by the tests.
    /// </summary>
    public class AccountTests : IDisposable
    {
        private readonly frmMain main = new frmMain();
        private readonly frmSales sales;

        /// <summary>
        /// The server is started before frmSales is built, because the list test reads the grid
        /// without clicking anything, so the invoices are already loaded once the form is shown.
        /// </summary>
        public AccountTests()
        {
            Harness.StartServer();
            main.Show();
            sales = new frmSales(main);
            sales.Show();
        }

        public void Dispose()
        {
            // Only main is disposed here. The tests treat sales as its MDI child, since closing
            // sales empties main.MdiChildren. The print tests dispose their report windows
            // themselves.
            main.Dispose();
        }

        /// <summary>
        /// Reads the sales form's private field of that name as type T.
        /// </summary>
        private T Control<T>(string name)
        {
            return Harness.Field<T>(sales, name);
        }

        /// <summary>
        /// Clicks the named button and returns the messages the click showed. The answer is what
        /// any dialog receives: OK unless a test needs Yes or No.
        /// </summary>
        private List<string> Click(string button, DialogResult answer = DialogResult.OK)
        {
            return Harness.Answering(() => Control<Button>(button).PerformClick(), answer);
        }

        /// <summary>
        /// Gives the invoice numbers in the row order of the tblSIM table bound to dgView; an
        /// invoice's index here is the row that Select moves to.
        /// </summary>
        private List<string> Invoices()
        {
            return ((DataSet)Control<DataGrid>("dgView").DataSource).Tables["tblSIM"].Rows.Cast<DataRow>().Select(r => (string)r["InvoiceNo"]).ToList();
        }

        /// <summary>
        /// The invoice must be in the list, because IndexOf gives -1 for one that is not.
        /// </summary>
        private void Select(string invoiceNo)
        {
            Control<DataGrid>("dgView").CurrentCell = new DataGridCell(Invoices().IndexOf(invoiceNo), 0);
        }

        /// <summary>
        /// The two arrays match by position. The caller sets the first seven boxes; the last five
        /// (description, currency, term, amount, total) always get the same values, so each test
        /// changes only what it checks.
        /// </summary>
        private void Fill(string no, string date, string customer, string folio, string rate, string discount, string vat)
        {
            var values = new[] { no, date, customer, folio, rate, discount, vat, "Paper", "USD", "30 days", "50", "55" };
            var boxes = new[] { "txtNo", "txtDate", "txtCS", "txtFolio", "txtRate", "txtDisc", "txtVAT", "txtDesc", "txtCurrency", "txtTerm", "txtAmount", "txtTotal" };
            for (int i = 0; i < boxes.Length; i++) Control<TextBox>(boxes[i]).Text = values[i];
        }

        private static object Scalar(string sql, string invoiceNo)
        {
            using (var conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString))
            {
                var cmd = new SqlCommand(sql, conn);
                cmd.Parameters.AddWithValue("@InvoiceNo", invoiceNo);
                conn.Open();
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void TheMainWindowOpensSalesManagementAsItsChild()
        {
            // Uses a window of its own rather than the fixture's main, which already holds sales
            // as a child, so Assert.Single sees only the child the menu opens.
            using (var start = new frmMain())
            {
                start.Show();
                Harness.Field<MenuItem>(start, "mnuSalesManagement").PerformClick();
                var child = Assert.IsType<frmSales>(Assert.Single(start.MdiChildren));
                Assert.Equal("Sales Management", child.Text);
                Assert.Equal("Accounting System - [Sales Management]", start.Text);
            }
        }

        [Fact]
        public void TheListShowsTheInvoicesByDate()
        {
            Assert.Equal("Sales Invoices", Control<DataGrid>("dgView").CaptionText);
            // Only rows before INV004 are compared, because other tests delete INV004 and add
            // later invoices; the three seeded invoices must appear in this order.
            Assert.Equal(new[] { "INV001", "INV002", "INV003" }, Invoices().Where(n => n.CompareTo("INV004") < 0));
        }

        [Fact]
        public void DetailShowsTheInvoiceAndItsLines()
        {
            Select("INV003");
            // An empty list means Detail showed no message box.
            Assert.Empty(Click("cmdDetail"));
            Assert.Equal("INV003", Control<TextBox>("txtNo").Text);
            Assert.Equal("11-Feb-2008", Control<TextBox>("txtDate").Text);
            Assert.Equal("C200", Control<TextBox>("txtCS").Text);
            // The total comes back with four decimals, so 990 reads as 990.0000.
            Assert.Equal("990.0000", Control<TextBox>("txtTotal").Text);
            var lines = ((DataSet)Control<DataGrid>("dgData").DataSource).Tables["tblSID"];
            // The detail rows are sorted before comparing, so only which items appear is checked,
            // not their order.
            Assert.Equal(new[] { "CHAIR-02", "CHAIR-MAT" }, lines.Rows.Cast<DataRow>().Select(r => (string)r["ItemNo"]).OrderBy(i => i));
            // The save button reads &Update while an existing invoice is open; the reset test
            // expects &Save again afterwards.
            Assert.Equal("&Update", Control<Button>("cmdSave").Text);
        }

        [Fact]
        public void NewAndSaveAddsTheInvoice()
        {
            Click("cmdNew");
            // The date is entered month first, so 12/14/2009 must be stored as 14 December 2009,
            // as checked below.
            Fill("INV900", "12/14/2009", "C400", "F90", "1", "0", "5");
            Assert.Empty(Click("cmdSave"));
            // getNo is 1 after this successful save; the validation test expects 0 after each
            // refused save.
            Assert.Equal(1, sales.getNo);
            // INV900 is dated 14 December 2009 and INV902 (from another test) 13 December, so in
            // date order INV900 stays last whichever test ran first.
            Assert.Equal("INV900", Invoices().Last());
            Assert.Equal(new DateTime(2009, 12, 14), Scalar("SELECT InvoiceDate FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV900"));
            Assert.Equal("F90", Scalar("SELECT FolioNo FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV900"));
        }

        [Fact]
        public void SaveChecksTheFieldsAndSavesNothingWhenOneIsWrong()
        {
            Click("cmdNew");
            var cases = new[]
            {
                new[] { "", "Some of require fields are not null" },
                new[] { "rate", "Exchange Rate is not Numeric" },
                new[] { "discount", "Discount Amount is not Numeric" },
                new[] { "vat", "V.A.T is not Numeric" },
            };
            foreach (var c in cases)
            {
                // All cases run on the one New form, and each Fill overwrites all twelve boxes, so
                // exactly one field is wrong per pass. For example, in the "rate" pass the rate is
                // x while customer, discount and VAT stay valid; the "" pass blanks the customer.
                Fill("INV901", "12/15/2009", c[0] == "" ? "" : "C400", "F91", c[0] == "rate" ? "x" : "1", c[0] == "discount" ? "x" : "0", c[0] == "vat" ? "x" : "5");
                // Each refused save shows exactly one message, titled Accounting System.
                var shown = Assert.Single(Click("cmdSave"));
                Assert.StartsWith("Accounting System: " + c[1], shown);
                Assert.Equal(0, sales.getNo);
            }
        }

        [Fact]
        public void UpdateChangesThatInvoiceOnly()
        {
            Select("INV002");
            Click("cmdDetail");
            // Only description, total and folio change. The checks below prove the loaded date was
            // kept and that INV001 was not touched.
            Control<TextBox>("txtDesc").Text = "Brass desk lamps";
            Control<TextBox>("txtTotal").Text = "170";
            Control<TextBox>("txtFolio").Text = "F21";
            Assert.Empty(Click("cmdSave"));
            Assert.Equal("F21", Scalar("SELECT FolioNo FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV002"));
            Assert.Equal("Brass desk lamps", Scalar("SELECT Description FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV002"));
            // GrandTotal is read back as a decimal, so 170 is compared as 170m.
            Assert.Equal(170m, Scalar("SELECT GrandTotal FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV002"));
            Assert.Equal(new DateTime(2008, 1, 20), Scalar("SELECT InvoiceDate FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV002"));
            Assert.Equal("Printer paper", Scalar("SELECT Description FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV001"));
        }

        [Fact]
        public void DeleteAsksThenRemovesTheInvoiceAndItsLines()
        {
            Select("INV004");
            // Answering No shows the question once and must leave the invoice listed.
            Assert.Equal(new[] { "Accounting System: Do you want to Delete INV004?" }, Click("cmdDelete", DialogResult.No));
            Assert.Contains("INV004", Invoices());
            // INV004 is selected again so the Yes click acts on it, whatever row the refused click
            // left current.
            Select("INV004");
            Click("cmdDelete", DialogResult.Yes);
            Assert.DoesNotContain("INV004", Invoices());
            // The invoice's detail lines in tblSID must be gone as well as its header.
            Assert.Equal(0, Scalar("SELECT count(*) FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV004"));
            Assert.Equal(0, Scalar("SELECT count(*) FROM tblSID WHERE InvoiceNo=@InvoiceNo", "INV004"));
        }

        [Fact]
        public void PrintOpensTheReportOfTheSelectedInvoice()
        {
            Select("INV003");
            Assert.Empty(Click("cmdPrint"));
            // The report is a separate form, found through Application.OpenForms, and is disposed
            // at the end because the fixture disposes only main.
            var report = Assert.Single(Application.OpenForms.OfType<frmReport>());
            Assert.Contains("Invoice: INV003", Harness.Field<Label>(report, "lbInvoice").Text);
            Assert.Contains("Customer: C200", Harness.Field<Label>(report, "lbInvoice").Text);
            // The report must match Detail for INV003: the same total and two lines.
            Assert.Contains("Total: 990.0000", Harness.Field<Label>(report, "lbTotals").Text);
            var lines = (DataView)Harness.Field<DataGrid>(report, "dgLines").DataSource;
            Assert.Equal(2, lines.Count);
            report.Dispose();
        }

        [Fact]
        public void PrintOpensTheReportOfAnInvoiceSavedWithoutLines()
        {
            // An invoice saved straight from New has no detail lines. Back returns to the list so
            // that Select can find INV902.
            Click("cmdNew");
            Fill("INV902", "12/13/2009", "C400", "F92", "1", "0", "5");
            Click("cmdSave");
            Click("cmdBack");
            Select("INV902");
            Assert.Empty(Click("cmdPrint"));
            var report = Assert.Single(Application.OpenForms.OfType<frmReport>());
            Assert.Contains("Invoice: INV902", Harness.Field<Label>(report, "lbInvoice").Text);
            // The report must open with no message and show no rows.
            Assert.Equal(0, Harness.Field<DataGrid>(report, "dgLines").VisibleRowCount);
            report.Dispose();
        }

        [Fact]
        public void ThePickedDateFillsTheDateField()
        {
            Click("cmdNew");
            Click("cmdDate");
            var calendar = Control<MonthCalendar>("calDate");
            Assert.True(calendar.Visible);
            calendar.SetDate(new DateTime(2009, 5, 17));
            // The expected text is built with ToShortDateString in the same culture the test runs
            // in, so the check does not depend on the date format.
            Assert.Equal(new DateTime(2009, 5, 17).ToShortDateString(), Control<TextBox>("txtDate").Text);
            Assert.False(calendar.Visible);
        }

        [Fact]
        public void ThePickedCustomerFillsTheCustomerField()
        {
            Click("cmdNew");
            Click("cmdCust");
            var list = Control<ListBox>("lstNo");
            Assert.True(list.Visible);
            var customers = list.Items.Cast<string>().ToList();
            // Comparing the list with its distinct, ordinally sorted copy checks both that each
            // customer appears once and that they are in order.
            Assert.Equal(customers.Distinct().OrderBy(c => c, StringComparer.Ordinal), customers);
            Assert.Contains("C300", customers);
            // Setting SelectedIndex, with no click, must fill the customer box and hide the list.
            list.SelectedIndex = customers.IndexOf("C300");
            Assert.Equal("C300", Control<TextBox>("txtCS").Text);
            Assert.False(list.Visible);
        }

        [Fact]
        public void ResetClearsBackReturnsAndCloseCloses()
        {
            Select("INV001");
            Click("cmdDetail");
            // Reset must empty the boxes, turn the button back to &Save and enable txtNo again for
            // a new number.
            Click("cmdReset");
            Assert.Equal("", Control<TextBox>("txtNo").Text);
            Assert.Equal("", Control<TextBox>("txtCS").Text);
            Assert.Equal("&Save", Control<Button>("cmdSave").Text);
            Assert.True(Control<TextBox>("txtNo").Enabled);
            // Back must show the list group Grp1 and hide the detail group Grp2.
            Click("cmdBack");
            Assert.True(Control<GroupBox>("Grp1").Visible);
            Assert.False(Control<GroupBox>("Grp2").Visible);
            // Close must remove sales from main's MDI children.
            Click("cmdClose");
            Assert.Empty(main.MdiChildren);
        }

        [Fact]
        public void ThePublicCallsCountCheckRunAndBuild()
        {
            Assert.True(sales.isNumber("12.5"));
            Assert.False(sales.isNumber("12,5x"));
            // doSQL runs the statement text as given; the change is read back through a separate
            // connection.
            sales.doSQL("UPDATE tblSIM SET PaymentTerm='60 days' WHERE InvoiceNo='INV001'");
            Assert.Equal("60 days", Scalar("SELECT PaymentTerm FROM tblSIM WHERE InvoiceNo=@InvoiceNo", "INV001"));
            // BuildDataTableDetail must give dtbUser these eight columns in this order.
            sales.BuildDataTableDetail();
            Assert.Equal(new[] { "SubId", "InvoiceNo", "ItemNo", "Quantity", "Price", "VAT", "IETax", "Amount" },
                sales.dtbUser.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }
    }
}
