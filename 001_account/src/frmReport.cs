using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace account
{
	/// <summary>
	/// Shows the invoice that sp_tranfer has put into the print table: its heading and totals, and
	/// its lines.
	/// </summary>
	public class frmReport : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lbInvoice;
		private System.Windows.Forms.Label lbTotals;
		private System.Windows.Forms.DataGrid dgLines;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmReport()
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
			this.lbInvoice = new System.Windows.Forms.Label();
			this.lbTotals = new System.Windows.Forms.Label();
			this.dgLines = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dgLines)).BeginInit();
			this.SuspendLayout();
			// 
			// lbInvoice
			// 
			this.lbInvoice.Location = new System.Drawing.Point(16, 8);
			this.lbInvoice.Name = "lbInvoice";
			this.lbInvoice.Size = new System.Drawing.Size(560, 40);
			this.lbInvoice.TabIndex = 0;
			// 
			// dgLines
			// 
			this.dgLines.CaptionText = "Invoice Lines";
			this.dgLines.DataMember = "";
			this.dgLines.Location = new System.Drawing.Point(16, 56);
			this.dgLines.Name = "dgLines";
			this.dgLines.ReadOnly = true;
			this.dgLines.Size = new System.Drawing.Size(560, 200);
			this.dgLines.TabIndex = 1;
			// 
			// lbTotals
			// 
			this.lbTotals.Location = new System.Drawing.Point(16, 264);
			this.lbTotals.Name = "lbTotals";
			this.lbTotals.Size = new System.Drawing.Size(560, 24);
			this.lbTotals.TabIndex = 2;
			// 
			// frmReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 296);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lbInvoice,
																		  this.dgLines,
																		  this.lbTotals});
			this.Name = "frmReport";
			this.Text = "Sales Invoice";
			this.Load += new System.EventHandler(this.frmReport_Load);
			((System.ComponentModel.ISupportInitialize)(this.dgLines)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void frmReport_Load(object sender, System.EventArgs e)
		{
			string strSelect="SELECT InvoiceNo,InvoiceDate,CustomerNo,Description,CurrencyCode,Amount,VATAmount,DiscountAmount,GrandTotal FROM tblPrint;"
				+"SELECT SubId as No,ItemNo,Quantity,Price,LineAmount as Amount FROM tblPrint WHERE SubId IS NOT NULL Order by SubId";
			SqlDataAdapter sqlAd = new SqlDataAdapter(strSelect,System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);

			DataSet ds = new DataSet();

			//put data into DataSet: the invoice, then its lines
			sqlAd.Fill(ds,"tblPrint");
			if (ds.Tables[0].Rows.Count > 0)
			{
				DataRow dr = ds.Tables[0].Rows[0];
				lbInvoice.Text ="Invoice: "+dr["InvoiceNo"]+"    Date: "+((DateTime)dr["InvoiceDate"]).ToString("dd-MMM-yyyy")
					+"    Customer: "+dr["CustomerNo"]+"\n"+dr["Description"];
				lbTotals.Text ="Amount: "+dr["Amount"]+"    V.A.T: "+dr["VATAmount"]+"    Discount: "+dr["DiscountAmount"]
					+"    Total: "+dr["GrandTotal"]+" "+dr["CurrencyCode"];
			}

			//put data into DataGrid: read-only lines, so their list takes no new rows
			ds.Tables[1].DefaultView.AllowNew = false;
			dgLines.SetDataBinding(ds.Tables[1].DefaultView,"");
		}
	}
}
