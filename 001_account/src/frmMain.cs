using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace account
{
	/// <summary>
	/// Main window of the Accounting System: the MDI parent of Sales Management.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.MenuItem mnuSales;
		private System.Windows.Forms.MenuItem mnuSalesManagement;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmMain()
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
			this.mnuMain = new System.Windows.Forms.MainMenu();
			this.mnuSales = new System.Windows.Forms.MenuItem();
			this.mnuSalesManagement = new System.Windows.Forms.MenuItem();
			// 
			// mnuMain
			// 
			this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuSales});
			// 
			// mnuSales
			// 
			this.mnuSales.Index = 0;
			this.mnuSales.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuSalesManagement});
			this.mnuSales.Text = "&Sales";
			// 
			// mnuSalesManagement
			// 
			this.mnuSalesManagement.Index = 0;
			this.mnuSalesManagement.Text = "Sales &Management";
			this.mnuSalesManagement.Click += new System.EventHandler(this.mnuSalesManagement_Click);
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 560);
			this.IsMdiContainer = true;
			this.Menu = this.mnuMain;
			this.Name = "frmMain";
			this.Text = "Accounting System";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmMain());
		}

		private void mnuSalesManagement_Click(object sender, System.EventArgs e)
		{
			frmSales objSales= new frmSales(this);
			objSales.Show();
		}
	}
}
