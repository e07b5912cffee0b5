using System;
using System.Windows.Forms;
using fenreria.BeginningCSharpDatabases.Chapter3;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 012's Transactions window on the stand-in's Northwind, through its buttons. Each test takes
    /// an order of its own: 10001, 10003 and 10006 have details, 10002 and 10005 too, and are
    /// deleted.
    /// </summary>
    public class TransactionsTests : IDisposable
    {
        private readonly Form1 form = new Form1();

        public TransactionsTests()
        {
            Harness.StartServer();
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private System.Collections.Generic.List<string> Click(string button, string orderId, string box = "txtOrderId")
        {
            // The ADO.NET buttons are on the second tab.
            Harness.Field<TabControl>(form, "tabControl1").SelectedIndex = box == "txtOrderId2" ? 1 : 0;
            Harness.Field<TextBox>(form, box).Text = orderId;
            return Harness.Answering(() => Harness.Field<Button>(form, button).PerformClick());
        }

        private string StillExists(string orderId)
        {
            // The existence check must show no message; its answer, Yes or No, is read from
            // txtResult.
            Assert.Empty(Click("cmdOrderStillExists", orderId));
            return Harness.Field<TextBox>(form, "txtResult").Text;
        }

        [Fact]
        public void TestRollbackShowsTheErrorAndKeepsTheOrder()
        {
            // The shown foreign key error and the order still existing afterwards together show
            // that the failed delete was rolled back.
            var shown = Click("cmdRollbackSQL", "10001");
            Assert.Single(shown);
            Assert.StartsWith("Rollback Transaction: ", shown[0]);
            Assert.Contains("FOREIGN KEY", shown[0]);
            Assert.Equal("Yes", StillExists("10001"));
        }

        [Fact]
        public void TestCommitDeletesTheOrderAndItsDetails()
        {
            // The order is checked first, so the No afterwards proves that this click deleted it.
            Assert.Equal("Yes", StillExists("10002"));
            var shown = Click("cmdCommitSQL", "10002");
            Assert.Equal(new[] { "Commit Transaction: Transaction Committed\nOrder and Order Details have been successfully deleted" }, shown);
            Assert.Equal("No", StillExists("10002"));
        }

        [Fact]
        public void DeleteOrderAloneRollsBackAndKeepsTheOrder()
        {
            // The ADO.NET pair reads its id from txtOrderId2, so Click switches to the second tab.
            var shown = Click("cmdRollbackADONET", "10003", "txtOrderId2");
            Assert.Single(shown);
            Assert.StartsWith("Rollback Transaction: Error-TRANSACTION ROLLED BACK", shown[0]);
            Assert.Equal("Yes", StillExists("10003"));
        }

        [Fact]
        public void DeleteOrderWithItsDetailsCommits()
        {
            var shown = Click("cmdCommitADONET", "10005", "txtOrderId2");
            Assert.Equal(new[] { "Commit Transaction: Transaction Committed\nOrder and Order Details have been successfully deleted" }, shown);
            Assert.Equal("No", StillExists("10005"));
        }

        [Fact]
        public void WithNoServerAnsweringBothADONETButtonsShowTheError()
        {
            // With the server stopped, both ADO.NET buttons must show the same rollback message,
            // including the commit button.
            Harness.StopServer();
            foreach (var button in new[] { "cmdRollbackADONET", "cmdCommitADONET" })
            {
                var shown = Click(button, "10004", "txtOrderId2");
                Assert.Single(shown);
                Assert.StartsWith("Rollback Transaction: Error-TRANSACTION ROLLED BACK", shown[0]);
            }
            // The pool holds the failed connect for a while; the next test's server is a new one.
            System.Data.SqlClient.SqlConnection.ClearAllPools();
        }

        [Fact]
        public void NonNumericOrderIdIsASystemError()
        {
            // "ten" is not a number, so the form reports a system error; 10006 is then checked to
            // confirm that no order was deleted.
            var shown = Click("cmdRollbackSQL", "ten");
            Assert.Single(shown);
            Assert.StartsWith("Error: System Error", shown[0]);
            Assert.Equal("Yes", StillExists("10006"));
        }
    }
}
