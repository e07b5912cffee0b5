/*
 * A Windows Forms window that runs order deletions inside database transactions, using the
 * "Northwind" connection string. On the first tab, an order id is passed to stored procedures that
 * handle their own commit or rollback, and a count query reports whether the order row remains. On
 * the second tab, the transaction is run from the client: the handler opens a connection, begins a
 * SqlTransaction, attaches it to each command, and commits it or rolls it back depending on
 * whether a SqlException occurs. Each click handler creates, opens and closes its own connection,
 * so nothing about the database is kept between clicks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
namespace fenreria.BeginningCSharpDatabases.Chapter3 
{
	/// <summary>
	/// Summary description for Form1.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{

		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		/// <summary>
		/// Read by all three first-tab handlers; empty or non-numeric text makes Convert.ToInt32
		/// throw, which the general catch reports as a System Error.
		/// </summary>
		private System.Windows.Forms.TextBox txtOrderId;
		private System.Windows.Forms.TextBox txtResult;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button cmdRollbackSQL;
		private System.Windows.Forms.Button cmdCommitSQL;
		private System.Windows.Forms.Button cmdOrderStillExists;
		private System.Windows.Forms.Label label2;
		/// <summary>
		/// Order id source for the second tab's two ADO.NET transaction handlers.
		/// </summary>
		private System.Windows.Forms.TextBox txtOrderId2;
		private System.Windows.Forms.Button cmdCommitADONET;
		private System.Windows.Forms.Button cmdRollbackADONET;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer container is disposed only on an explicit Dispose, not when called from
			// a finalizer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cmdOrderStillExists = new System.Windows.Forms.Button();
			this.cmdCommitSQL = new System.Windows.Forms.Button();
			this.cmdRollbackSQL = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.txtResult = new System.Windows.Forms.TextBox();
			this.txtOrderId = new System.Windows.Forms.TextBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.txtOrderId2 = new System.Windows.Forms.TextBox();
			this.cmdCommitADONET = new System.Windows.Forms.Button();
			this.cmdRollbackADONET = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.tabPage1,
																					  this.tabPage2});
			this.tabControl1.Location = new System.Drawing.Point(16, 16);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(400, 248);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.cmdOrderStillExists,
																				   this.cmdCommitSQL,
																				   this.cmdRollbackSQL,
																				   this.label1,
																				   this.txtResult,
																				   this.txtOrderId});
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size(392, 222);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "SQL-Transactions";
			// 
			// cmdOrderStillExists
			// 
			this.cmdOrderStillExists.Location = new System.Drawing.Point(24, 120);
			this.cmdOrderStillExists.Name = "cmdOrderStillExists";
			this.cmdOrderStillExists.Size = new System.Drawing.Size(104, 23);
			this.cmdOrderStillExists.TabIndex = 5;
			this.cmdOrderStillExists.Text = "Order Still Exists?";
			this.cmdOrderStillExists.Click += new System.EventHandler(this.cmdOrderStillExists_Click);
			// 
			// cmdCommitSQL
			// 
			this.cmdCommitSQL.Location = new System.Drawing.Point(128, 80);
			this.cmdCommitSQL.Name = "cmdCommitSQL";
			this.cmdCommitSQL.Size = new System.Drawing.Size(160, 23);
			this.cmdCommitSQL.TabIndex = 4;
			this.cmdCommitSQL.Text = "Test Commit (Delete Order)";
			this.cmdCommitSQL.Click += new System.EventHandler(this.cmdCommitSQL_Click);
			// 
			// cmdRollbackSQL
			// 
			this.cmdRollbackSQL.Location = new System.Drawing.Point(24, 80);
			this.cmdRollbackSQL.Name = "cmdRollbackSQL";
			this.cmdRollbackSQL.Size = new System.Drawing.Size(88, 23);
			this.cmdRollbackSQL.TabIndex = 3;
			this.cmdRollbackSQL.Text = "Test Rollback";
			this.cmdRollbackSQL.Click += new System.EventHandler(this.cmdRollbackSQL_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(24, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "OrderID";
			// 
			// txtResult
			// 
			this.txtResult.Location = new System.Drawing.Point(144, 120);
			this.txtResult.Name = "txtResult";
			this.txtResult.TabIndex = 1;
			this.txtResult.Text = "";
			// 
			// txtOrderId
			// 
			this.txtOrderId.Location = new System.Drawing.Point(96, 40);
			this.txtOrderId.Name = "txtOrderId";
			this.txtOrderId.TabIndex = 0;
			this.txtOrderId.Text = "";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.txtOrderId2,
																				   this.cmdCommitADONET,
																				   this.cmdRollbackADONET,
																				   this.label2});
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Size = new System.Drawing.Size(392, 222);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "ADO.NET Transactions";
			// 
			// txtOrderId2
			// 
			this.txtOrderId2.Location = new System.Drawing.Point(112, 32);
			this.txtOrderId2.Name = "txtOrderId2";
			this.txtOrderId2.TabIndex = 3;
			this.txtOrderId2.Text = "";
			// 
			// cmdCommitADONET
			// 
			this.cmdCommitADONET.Location = new System.Drawing.Point(160, 64);
			this.cmdCommitADONET.Name = "cmdCommitADONET";
			this.cmdCommitADONET.Size = new System.Drawing.Size(88, 32);
			this.cmdCommitADONET.TabIndex = 2;
			this.cmdCommitADONET.Text = "Delete Order (Commit)";
			this.cmdCommitADONET.Click += new System.EventHandler(this.cmdCommitADONET_Click);
			// 
			// cmdRollbackADONET
			// 
			this.cmdRollbackADONET.Location = new System.Drawing.Point(48, 64);
			this.cmdRollbackADONET.Name = "cmdRollbackADONET";
			this.cmdRollbackADONET.Size = new System.Drawing.Size(96, 32);
			this.cmdRollbackADONET.TabIndex = 1;
			this.cmdRollbackADONET.Text = "Delete Order (Rollback)";
			this.cmdRollbackADONET.Click += new System.EventHandler(this.cmdRollbackADONET_Click);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(48, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 0;
			this.label2.Text = "OrderId";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 277);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabControl1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "Form1";
			this.Text = "Transactions";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop on this STA thread until the form closes.
			Application.Run(new Form1());
		}

		/// <summary>
		/// No message is shown on success; a SqlException raised by the procedure is shown under
		/// the Rollback Transaction title.
		/// </summary>
		private void cmdRollbackSQL_Click(object sender, System.EventArgs e)
		{
			string strCon;
			strCon = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

			SqlConnection conn = new SqlConnection(strCon);

			// The command is bound to the connection now, but the connection is opened only after
			// the parameter is set.
			SqlCommand cmd = conn.CreateCommand();

			try
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "sp_TransTest1_SQL";

				// set up stored proc input parameter
				SqlParameter objParam = cmd.Parameters.Add("@OrderId", SqlDbType.Int);
				objParam.Direction = ParameterDirection.Input; 
				// Parsing happens before Open, so an id that is not a valid Int32, such as an
				// empty box, fails without a connection ever being opened.
				objParam.Value = Convert.ToInt32(txtOrderId.Text);

				conn.Open();

				// test rollback of transaction
				cmd.ExecuteNonQuery();
			}          
			catch(SqlException xSQL)
			{
				// transaction failed - handle errors here
				MessageBox.Show(xSQL.Message, "Rollback Transaction");
			}         
			catch(Exception xGeneral)
			{
				// some other system error
				MessageBox.Show("System Error \n" + xGeneral.Message, "Error");
			}
			finally
			{
				// close connection - transaction ended
				conn.Close();
			}
		}

		private void cmdCommitSQL_Click(object sender, System.EventArgs e)
		{
			string strCon;
			strCon = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

			SqlConnection conn = new SqlConnection(strCon);

			SqlCommand cmd = conn.CreateCommand();

			try
			{
				cmd.CommandType = CommandType.StoredProcedure;
				cmd.CommandText = "sp_TransTest2_SQL";

				// set up stored proc input parameter
				SqlParameter objParam = cmd.Parameters.Add("@OrderId", SqlDbType.Int);
				objParam.Direction = ParameterDirection.Input; 
				objParam.Value = Convert.ToInt32(txtOrderId.Text);

				conn.Open();

				// test commit of transaction
				cmd.ExecuteNonQuery();

				// Shown whenever ExecuteNonQuery returns without an exception, whatever number of
				// rows was affected.
				MessageBox.Show("Transaction Committed\n" +
					"Order and Order Details have been successfully deleted", "Commit Transaction");
			}         
			catch(SqlException xSQL)
			{
				// transaction failed - handle errors here
				MessageBox.Show("Error \n" + xSQL.Message, "Commit Transaction");
			}         
			catch(Exception xGeneral)
			{
				// some other system error
				MessageBox.Show("System Error \n" + xGeneral.Message, "Error");
			}
			finally
			{
				// close connection - transaction ended
				conn.Close();
			}
		}

		private void cmdOrderStillExists_Click(object sender, System.EventArgs e)
		{
			string strCon;
			strCon = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

			SqlConnection conn = new SqlConnection(strCon);

			SqlCommand cmd = conn.CreateCommand();

			try
			{
				cmd.CommandType = CommandType.Text;
				cmd.CommandText = "SELECT count(OrderId) FROM Orders "
					+ "WHERE OrderId=@OrderId";
				// Passing the id as a parameter keeps the typed value out of the SQL text itself.
				cmd.Parameters.Add("@OrderId", SqlDbType.Int).Value = Convert.ToInt32(txtOrderId.Text);

				conn.Open();

				// COUNT comes back as a boxed int, so the direct cast works; the result for an
				// order id is 0 when the row is absent.
				int intRes = (int)cmd.ExecuteScalar();

				// Only a count of exactly 1 shows "Yes"; 0, or any other count, shows "No".
				if (intRes == 1) 
					txtResult.Text = "Yes";
				else
					txtResult.Text = "No";
			}          
			catch(SqlException xSQL)
			{
				// transaction failed - handle errors here
				MessageBox.Show("Error \n" + xSQL.Message, "Error");
			}          
			catch(Exception xGeneral)
			{
				// some other system error
				MessageBox.Show("System Error \n" + xGeneral.Message, "Error");
			}
			finally
			{
				// close connection
				conn.Close();
			}
		}

		private void cmdRollbackADONET_Click(object sender, System.EventArgs e)
		{
			// Create a Tranaction and initiate it by calling BeginTransaction
			// Explicitly enlist the Connection object in the transaction
			// Then execute SQL statements doomed to either commit or rollback changes. 
			string strCon;
			strCon = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

			SqlConnection conn = new SqlConnection(strCon);
			// Left null until BeginTransaction succeeds, so the SqlException catch can tell
			// whether there is a transaction to roll back, for example when Open itself failed.
			SqlTransaction sqlTran = null;

			try
			{
				// Opening inside try lets a connection failure reach the catches.
				conn.Open();

				// BeginTransaction needs an open connection, which is why it follows Open.
				sqlTran = conn.BeginTransaction();

				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// Only the Orders row is deleted; if the server rejects the statement, the
				// SqlException path rolls the transaction back.
				cmd.CommandText = "DELETE Orders WHERE OrderId=@OrderId";
				cmd.Parameters.Add("@OrderId", SqlDbType.Int).Value = Convert.ToInt32(txtOrderId2.Text);

				// Assign transaction object for a pending local transaction
				cmd.Transaction = sqlTran;

				// test rollback of transaction
				cmd.ExecuteNonQuery();

				// Reached only after the delete succeeded, so committing makes it permanent.
				sqlTran.Commit();
				MessageBox.Show("Transaction Committed\n" +
					"Order and Order Details have been successfully deleted", "Commit Transaction");
			}
			catch(SqlException xSQL)
			{
				// A non-SQL exception, such as a bad id after BeginTransaction, skips this
				// Rollback; the transaction is then still uncommitted when the finally block
				// closes the connection.
				if (sqlTran != null) sqlTran.Rollback();
				// transaction failed - handle errors here
				MessageBox.Show("Error-TRANSACTION ROLLED BACK \n" + xSQL.Message, "Rollback Transaction");
			}
			catch(Exception xGeneral)
			{
				// some other system error
				MessageBox.Show("System Error \n" + xGeneral.Message, "Error");
			}
			finally
			{
				// close connection - transaction ended
				conn.Close();
			}
		}

		/// <summary>
		/// Deletes the child rows and then the parent row in one transaction, so either both
		/// deletes are committed or neither is.
		/// </summary>
		private void cmdCommitADONET_Click(object sender, System.EventArgs e)
		{
			// Create a Tranaction and initiate it by calling BeginTransaction
			// Explicitly enlist the Connection object in the transaction
			// Then execute SQL statements doomed to either commit or rollback changes. 
			string strCon;
			strCon = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

			SqlConnection conn = new SqlConnection(strCon);
			SqlTransaction sqlTran = null;

			try
			{
				conn.Open();

				sqlTran = conn.BeginTransaction();

				SqlCommand cmd = conn.CreateCommand();
				cmd.CommandType = CommandType.Text;
				// The Order Details rows go first because they refer to the order being removed.
				cmd.CommandText = "DELETE [Order Details] WHERE OrderId=@OrderId";
				cmd.Parameters.Add("@OrderId", SqlDbType.Int).Value = Convert.ToInt32(txtOrderId2.Text);

				// Assign transaction object for a pending local transaction
				cmd.Transaction = sqlTran;

				// test commit of transaction
				cmd.ExecuteNonQuery();

				// delete from the Orders table
				cmd.CommandText = "DELETE Orders WHERE OrderId=@OrderId";

				// The same command is reused, so it keeps its @OrderId value and its transaction;
				// only the text changes.
				cmd.ExecuteNonQuery();

				sqlTran.Commit();
				MessageBox.Show("Transaction Committed\n" +
					"Order and Order Details have been successfully deleted", "Commit Transaction");
			}
			catch(SqlException xSQL)
			{
				// Rolling back here also undoes the Order Details delete if the Orders delete is
				// the one that failed.
				if (sqlTran != null) sqlTran.Rollback();
				// transaction failed - handle errors here
				MessageBox.Show("Error-TRANSACTION ROLLED BACK \n" + xSQL.Message, "Rollback Transaction");
			}
			catch(Exception xGeneral)
			{
				// some other system error
				MessageBox.Show("System Error \n" + xGeneral.Message, "Error");
			}
			finally
			{
				// close connection - transaction ended
				conn.Close();
			}
		}
	}
}
