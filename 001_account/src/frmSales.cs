/*
 * Runs a Sales Management window with two panels that swap in place: Grp1 lists every invoice
 * header from tblSIM in dgView, and Grp2 edits one invoice with its header fields and detail lines
 * from tblSID. New, Detail, Back and Reset switch between the panels. Whether txtNo is enabled
 * decides whether Save builds an INSERT or an UPDATE. Every call that changes data (save, delete)
 * ends by calling loaddata, so the list is rebuilt from the database afterwards. Each database
 * call opens its own connection from the "account" connection string, so no connection is kept
 * between calls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace account
{
	/// <summary>
	/// Summary description for frmSales.
	/// </summary>
	public class frmSales : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox Grp1;
		private System.Windows.Forms.Button cmdNew;
		/// <summary>
		/// Month abbreviations indexed by month number minus one; doShow uses them to format the
		/// invoice date, so a month value of 3 reads arrMonth[2], "Mar".
		/// </summary>
		public string[] arrMonth = new string[]{"Jan","Feb","Mar","Apr","May","Jun","Jul","Aug","Sep","Oct","Nov","Dec"};
		/// <summary>
		/// Detail-line table that cmdReset_Click clears; its columns exist only after
		/// BuildDataTableDetail has run.
		/// </summary>
		public System.Data.DataTable dtbUser = new DataTable("tblDetail");
		private System.Windows.Forms.DataGrid dgView;
		private System.Windows.Forms.Button cmdPrint;
		private System.Windows.Forms.GroupBox Grp2;
		private System.Windows.Forms.Button cmdClose;
		private System.Windows.Forms.Button cmdDetail;
		private System.Windows.Forms.Button cmdDelete;

		private System.Windows.Forms.Button cmdSave;
		private System.Windows.Forms.Button cmdBack;
		private System.Windows.Forms.Label lbTitle;
		private System.Windows.Forms.Label lbInv;
		private System.Windows.Forms.Label lbDate;
		private System.Windows.Forms.Label lbCust;
		private System.Windows.Forms.Label lbDescription;
		private System.Windows.Forms.Label lbFolio;
		private System.Windows.Forms.Label lbCurrency;
		private System.Windows.Forms.Label lbRate;
		private System.Windows.Forms.Label lbTerm;
		private System.Windows.Forms.TextBox txtNo;
		private System.Windows.Forms.MonthCalendar calDate;
		private System.Windows.Forms.Button cmdDate;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button cmdCust;
		private System.Windows.Forms.TextBox txtDesc;
		private System.Windows.Forms.TextBox txtFolio;
		private System.Windows.Forms.TextBox txtCurrency;
		private System.Windows.Forms.TextBox txtRate;
		private System.Windows.Forms.TextBox txtTerm;
		private System.Windows.Forms.DataGrid dgData;
		private System.Windows.Forms.Button cmdReset;
		private System.Windows.Forms.ListBox lstNo;
		private System.Windows.Forms.TextBox txtDate;
		private System.Windows.Forms.TextBox txtCS;
		private System.Windows.Forms.TextBox txtAmount;
		private System.Windows.Forms.Label lbAmount;
		private System.Windows.Forms.TextBox txtVAT;
		private System.Windows.Forms.Label lbVAT;
		private System.Windows.Forms.TextBox txtDisc;
		private System.Windows.Forms.Label lbDis;
		private System.Windows.Forms.TextBox txtTotal;
		private System.Windows.Forms.Label lbTotal;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Button cmdAddItem;
		private System.Windows.Forms.Button cmdAdd;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The caller's main form becomes the MDI parent, so this window opens as a child inside
		/// it.
		/// </summary>
		public frmSales(frmMain parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.MdiParent =parent;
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
			this.Grp1 = new System.Windows.Forms.GroupBox();
			this.cmdPrint = new System.Windows.Forms.Button();
			this.cmdDetail = new System.Windows.Forms.Button();
			this.cmdNew = new System.Windows.Forms.Button();
			this.dgView = new System.Windows.Forms.DataGrid();
			this.Grp2 = new System.Windows.Forms.GroupBox();
			this.cmdAdd = new System.Windows.Forms.Button();
			this.cmdRemove = new System.Windows.Forms.Button();
			this.cmdAddItem = new System.Windows.Forms.Button();
			this.txtTotal = new System.Windows.Forms.TextBox();
			this.lbTotal = new System.Windows.Forms.Label();
			this.txtDisc = new System.Windows.Forms.TextBox();
			this.lbDis = new System.Windows.Forms.Label();
			this.txtVAT = new System.Windows.Forms.TextBox();
			this.lbVAT = new System.Windows.Forms.Label();
			this.txtAmount = new System.Windows.Forms.TextBox();
			this.lbAmount = new System.Windows.Forms.Label();
			this.calDate = new System.Windows.Forms.MonthCalendar();
			this.lstNo = new System.Windows.Forms.ListBox();
			this.cmdReset = new System.Windows.Forms.Button();
			this.dgData = new System.Windows.Forms.DataGrid();
			this.txtTerm = new System.Windows.Forms.TextBox();
			this.txtRate = new System.Windows.Forms.TextBox();
			this.txtCurrency = new System.Windows.Forms.TextBox();
			this.txtFolio = new System.Windows.Forms.TextBox();
			this.txtDesc = new System.Windows.Forms.TextBox();
			this.cmdCust = new System.Windows.Forms.Button();
			this.txtCS = new System.Windows.Forms.TextBox();
			this.cmdDate = new System.Windows.Forms.Button();
			this.txtDate = new System.Windows.Forms.TextBox();
			this.txtNo = new System.Windows.Forms.TextBox();
			this.lbTerm = new System.Windows.Forms.Label();
			this.lbRate = new System.Windows.Forms.Label();
			this.lbCurrency = new System.Windows.Forms.Label();
			this.lbFolio = new System.Windows.Forms.Label();
			this.lbDescription = new System.Windows.Forms.Label();
			this.lbCust = new System.Windows.Forms.Label();
			this.lbDate = new System.Windows.Forms.Label();
			this.lbInv = new System.Windows.Forms.Label();
			this.lbTitle = new System.Windows.Forms.Label();
			this.cmdBack = new System.Windows.Forms.Button();
			this.cmdSave = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.cmdClose = new System.Windows.Forms.Button();
			this.cmdDelete = new System.Windows.Forms.Button();
			this.Grp1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgView)).BeginInit();
			this.Grp2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgData)).BeginInit();
			this.SuspendLayout();
			// 
			// Grp1
			// 
            this.Grp1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                               this.cmdPrint,
                                                                               this.cmdDetail,
                                                                               this.cmdNew,
                                                                               this.dgView});
			this.Grp1.Name = "Grp1";
			this.Grp1.Size = new System.Drawing.Size(595, 392);
			this.Grp1.TabIndex = 0;
			this.Grp1.TabStop = false;
			// 
			// cmdPrint
			// 
			this.cmdPrint.Location = new System.Drawing.Point(232, 364);
			this.cmdPrint.Name = "cmdPrint";
			this.cmdPrint.Size = new System.Drawing.Size(64, 24);
			this.cmdPrint.TabIndex = 9;
			this.cmdPrint.Text = "&Print";
			this.cmdPrint.Click += new System.EventHandler(this.cmdPrint_Click);
			// 
			// cmdDetail
			// 
			this.cmdDetail.Location = new System.Drawing.Point(160, 364);
			this.cmdDetail.Name = "cmdDetail";
			this.cmdDetail.Size = new System.Drawing.Size(64, 24);
			this.cmdDetail.TabIndex = 8;
			this.cmdDetail.Text = "&Detail";
			this.cmdDetail.Click += new System.EventHandler(this.cmdDetail_Click);
			// 
			// cmdNew
			// 
			this.cmdNew.Location = new System.Drawing.Point(16, 364);
			this.cmdNew.Name = "cmdNew";
			this.cmdNew.Size = new System.Drawing.Size(64, 24);
			this.cmdNew.TabIndex = 4;
			this.cmdNew.Text = "&New";
			this.cmdNew.Click += new System.EventHandler(this.cmdNew_Click);
			// 
			// dgView
			// 
			this.dgView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgView.CaptionText = "Sales Invoices";
			this.dgView.DataMember = "";
			this.dgView.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgView.Location = new System.Drawing.Point(16, 8);
			this.dgView.Name = "dgView";
			this.dgView.ReadOnly = true;
			this.dgView.Size = new System.Drawing.Size(560, 352);
			this.dgView.TabIndex = 3;
			// 
			// Grp2
			// 
            this.Grp2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                               this.cmdAdd,
                                                                               this.cmdRemove,
                                                                               this.cmdAddItem,
                                                                               this.txtTotal,
                                                                               this.lbTotal,
                                                                               this.txtDisc,
                                                                               this.lbDis,
                                                                               this.txtVAT,
                                                                               this.lbVAT,
                                                                               this.txtAmount,
                                                                               this.lbAmount,
                                                                               this.calDate,
                                                                               this.lstNo,
                                                                               this.cmdReset,
                                                                               this.dgData,
                                                                               this.txtTerm,
                                                                               this.txtRate,
                                                                               this.txtCurrency,
                                                                               this.txtFolio,
                                                                               this.txtDesc,
                                                                               this.cmdCust,
                                                                               this.txtCS,
                                                                               this.cmdDate,
                                                                               this.txtDate,
                                                                               this.txtNo,
                                                                               this.lbTerm,
                                                                               this.lbRate,
                                                                               this.lbCurrency,
                                                                               this.lbFolio,
                                                                               this.lbDescription,
                                                                               this.lbCust,
                                                                               this.lbDate,
                                                                               this.lbInv,
                                                                               this.lbTitle,
                                                                               this.cmdBack,
                                                                               this.cmdSave,
                                                                               this.button2});
			this.Grp2.Name = "Grp2";
			this.Grp2.Size = new System.Drawing.Size(595, 392);
			this.Grp2.TabIndex = 1;
			this.Grp2.TabStop = false;
			this.Grp2.Visible = false;
			// 
			// cmdAdd
			// 
			this.cmdAdd.Location = new System.Drawing.Point(160, 304);
			this.cmdAdd.Name = "cmdAdd";
			this.cmdAdd.Size = new System.Drawing.Size(64, 24);
			this.cmdAdd.TabIndex = 35;
			this.cmdAdd.Text = "&Add";
			// 
			// cmdRemove
			// 
			this.cmdRemove.Location = new System.Drawing.Point(88, 304);
			this.cmdRemove.Name = "cmdRemove";
			this.cmdRemove.Size = new System.Drawing.Size(64, 24);
			this.cmdRemove.TabIndex = 34;
			this.cmdRemove.Text = "&Remove";
			// 
			// cmdAddItem
			// 
			this.cmdAddItem.Location = new System.Drawing.Point(16, 304);
			this.cmdAddItem.Name = "cmdAddItem";
			this.cmdAddItem.Size = new System.Drawing.Size(64, 24);
			this.cmdAddItem.TabIndex = 33;
			this.cmdAddItem.Text = "&NewItem";
			// 
			// txtTotal
			// 
			this.txtTotal.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtTotal.Location = new System.Drawing.Point(312, 328);
			this.txtTotal.MaxLength = 10;
			this.txtTotal.Name = "txtTotal";
			this.txtTotal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.txtTotal.Size = new System.Drawing.Size(136, 20);
			this.txtTotal.TabIndex = 32;
			this.txtTotal.Text = "";
			// 
			// lbTotal
			// 
			this.lbTotal.Location = new System.Drawing.Point(232, 328);
			this.lbTotal.Name = "lbTotal";
			this.lbTotal.Size = new System.Drawing.Size(88, 16);
			this.lbTotal.TabIndex = 31;
			this.lbTotal.Text = "Total Amount";
			// 
			// txtDisc
			// 
			this.txtDisc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDisc.Location = new System.Drawing.Point(504, 328);
			this.txtDisc.MaxLength = 10;
			this.txtDisc.Name = "txtDisc";
			this.txtDisc.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.txtDisc.Size = new System.Drawing.Size(72, 20);
			this.txtDisc.TabIndex = 30;
			this.txtDisc.Text = "";
			// 
			// lbDis
			// 
			this.lbDis.Location = new System.Drawing.Point(456, 328);
			this.lbDis.Name = "lbDis";
			this.lbDis.Size = new System.Drawing.Size(48, 16);
			this.lbDis.TabIndex = 29;
			this.lbDis.Text = "Discount";
			// 
			// txtVAT
			// 
			this.txtVAT.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtVAT.Location = new System.Drawing.Point(504, 304);
			this.txtVAT.MaxLength = 10;
			this.txtVAT.Name = "txtVAT";
			this.txtVAT.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.txtVAT.Size = new System.Drawing.Size(72, 20);
			this.txtVAT.TabIndex = 28;
			this.txtVAT.Text = "";
			// 
			// lbVAT
			// 
			this.lbVAT.Location = new System.Drawing.Point(456, 304);
			this.lbVAT.Name = "lbVAT";
			this.lbVAT.Size = new System.Drawing.Size(40, 16);
			this.lbVAT.TabIndex = 27;
			this.lbVAT.Text = "V.A.T";
			// 
			// txtAmount
			// 
			this.txtAmount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtAmount.Location = new System.Drawing.Point(312, 304);
			this.txtAmount.MaxLength = 10;
			this.txtAmount.Name = "txtAmount";
			this.txtAmount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.txtAmount.Size = new System.Drawing.Size(136, 20);
			this.txtAmount.TabIndex = 26;
			this.txtAmount.Text = "";
			// 
			// lbAmount
			// 
			this.lbAmount.Location = new System.Drawing.Point(232, 304);
			this.lbAmount.Name = "lbAmount";
			this.lbAmount.Size = new System.Drawing.Size(88, 16);
			this.lbAmount.TabIndex = 25;
			this.lbAmount.Text = "Gross Amount";
			// 
			// calDate
			// 
			this.calDate.Location = new System.Drawing.Point(104, 104);
			this.calDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.calDate.MinDate = new System.DateTime(2000, 1, 1, 0, 0, 0, 0);
			this.calDate.Name = "calDate";
			this.calDate.TabIndex = 13;
			this.calDate.Visible = false;
			this.calDate.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.calDate_DateSelected);
			// 
			// lstNo
			// 
			this.lstNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lstNo.Location = new System.Drawing.Point(104, 128);
			this.lstNo.Name = "lstNo";
			this.lstNo.Size = new System.Drawing.Size(232, 106);
			this.lstNo.TabIndex = 22;
			this.lstNo.Visible = false;
			this.lstNo.SelectedIndexChanged += new System.EventHandler(this.lstNo_SelectedIndexChanged);
			// 
			// cmdReset
			// 
			this.cmdReset.Location = new System.Drawing.Point(160, 364);
			this.cmdReset.Name = "cmdReset";
			this.cmdReset.Size = new System.Drawing.Size(64, 24);
			this.cmdReset.TabIndex = 24;
			this.cmdReset.Text = "&Reset";
			this.cmdReset.Click += new System.EventHandler(this.cmdReset_Click);
			// 
			// dgData
			// 
			this.dgData.BackgroundColor = System.Drawing.SystemColors.Control;
			this.dgData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dgData.CaptionBackColor = System.Drawing.SystemColors.Desktop;
			this.dgData.CaptionText = "Invoice Details";
			this.dgData.DataMember = "";
			this.dgData.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dgData.Location = new System.Drawing.Point(16, 176);
			this.dgData.Name = "dgData";
			this.dgData.ReadOnly = true;
			this.dgData.SelectionBackColor = System.Drawing.SystemColors.ControlLight;
			this.dgData.Size = new System.Drawing.Size(560, 120);
			this.dgData.TabIndex = 23;
			// 
			// txtTerm
			// 
			this.txtTerm.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtTerm.Location = new System.Drawing.Point(400, 104);
			this.txtTerm.MaxLength = 10;
			this.txtTerm.Name = "txtTerm";
			this.txtTerm.Size = new System.Drawing.Size(96, 20);
			this.txtTerm.TabIndex = 21;
			this.txtTerm.Text = "";
			// 
			// txtRate
			// 
			this.txtRate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtRate.Location = new System.Drawing.Point(400, 80);
			this.txtRate.MaxLength = 10;
			this.txtRate.Name = "txtRate";
			this.txtRate.Size = new System.Drawing.Size(96, 20);
			this.txtRate.TabIndex = 20;
			this.txtRate.Text = "";
			// 
			// txtCurrency
			// 
			this.txtCurrency.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCurrency.Location = new System.Drawing.Point(400, 56);
			this.txtCurrency.MaxLength = 10;
			this.txtCurrency.Name = "txtCurrency";
			this.txtCurrency.Size = new System.Drawing.Size(96, 20);
			this.txtCurrency.TabIndex = 19;
			this.txtCurrency.Text = "";
			// 
			// txtFolio
			// 
			this.txtFolio.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtFolio.Location = new System.Drawing.Point(400, 32);
			this.txtFolio.MaxLength = 10;
			this.txtFolio.Name = "txtFolio";
			this.txtFolio.Size = new System.Drawing.Size(96, 20);
			this.txtFolio.TabIndex = 18;
			this.txtFolio.Text = "";
			// 
			// txtDesc
			// 
			this.txtDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDesc.Location = new System.Drawing.Point(104, 128);
			this.txtDesc.MaxLength = 100;
			this.txtDesc.Multiline = true;
			this.txtDesc.Name = "txtDesc";
			this.txtDesc.Size = new System.Drawing.Size(472, 40);
			this.txtDesc.TabIndex = 17;
			this.txtDesc.Text = "";
			// 
			// cmdCust
			// 
			this.cmdCust.Location = new System.Drawing.Point(200, 104);
			this.cmdCust.Name = "cmdCust";
			this.cmdCust.Size = new System.Drawing.Size(20, 20);
			this.cmdCust.TabIndex = 16;
			this.cmdCust.Text = "...";
			this.cmdCust.Click += new System.EventHandler(this.cmdCust_Click);
			// 
			// txtCS
			// 
			this.txtCS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtCS.Location = new System.Drawing.Point(104, 104);
			this.txtCS.MaxLength = 10;
			this.txtCS.Name = "txtCS";
			this.txtCS.Size = new System.Drawing.Size(96, 20);
			this.txtCS.TabIndex = 15;
			this.txtCS.Text = "";
			// 
			// cmdDate
			// 
			this.cmdDate.Location = new System.Drawing.Point(200, 80);
			this.cmdDate.Name = "cmdDate";
			this.cmdDate.Size = new System.Drawing.Size(20, 20);
			this.cmdDate.TabIndex = 14;
			this.cmdDate.Text = "...";
			this.cmdDate.Click += new System.EventHandler(this.cmdDate_Click);
			// 
			// txtDate
			// 
			this.txtDate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtDate.Location = new System.Drawing.Point(104, 80);
			this.txtDate.MaxLength = 10;
			this.txtDate.Name = "txtDate";
			this.txtDate.Size = new System.Drawing.Size(96, 20);
			this.txtDate.TabIndex = 12;
			this.txtDate.Text = "";
			// 
			// txtNo
			// 
			this.txtNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtNo.Location = new System.Drawing.Point(104, 56);
			this.txtNo.MaxLength = 10;
			this.txtNo.Name = "txtNo";
			this.txtNo.Size = new System.Drawing.Size(96, 20);
			this.txtNo.TabIndex = 11;
			this.txtNo.Text = "";
			// 
			// lbTerm
			// 
			this.lbTerm.Location = new System.Drawing.Point(312, 104);
			this.lbTerm.Name = "lbTerm";
			this.lbTerm.Size = new System.Drawing.Size(88, 16);
			this.lbTerm.TabIndex = 10;
			this.lbTerm.Text = "Payment Term";
			// 
			// lbRate
			// 
			this.lbRate.Location = new System.Drawing.Point(312, 80);
			this.lbRate.Name = "lbRate";
			this.lbRate.Size = new System.Drawing.Size(88, 16);
			this.lbRate.TabIndex = 9;
			this.lbRate.Text = "Exh.Rate";
			// 
			// lbCurrency
			// 
			this.lbCurrency.Location = new System.Drawing.Point(312, 56);
			this.lbCurrency.Name = "lbCurrency";
			this.lbCurrency.Size = new System.Drawing.Size(88, 16);
			this.lbCurrency.TabIndex = 8;
			this.lbCurrency.Text = "Currency";
			// 
			// lbFolio
			// 
			this.lbFolio.Location = new System.Drawing.Point(312, 32);
			this.lbFolio.Name = "lbFolio";
			this.lbFolio.Size = new System.Drawing.Size(88, 16);
			this.lbFolio.TabIndex = 7;
			this.lbFolio.Text = "FolioNo";
			// 
			// lbDescription
			// 
			this.lbDescription.Location = new System.Drawing.Point(16, 128);
			this.lbDescription.Name = "lbDescription";
			this.lbDescription.Size = new System.Drawing.Size(104, 16);
			this.lbDescription.TabIndex = 6;
			this.lbDescription.Text = "Description";
			// 
			// lbCust
			// 
			this.lbCust.Location = new System.Drawing.Point(16, 104);
			this.lbCust.Name = "lbCust";
			this.lbCust.Size = new System.Drawing.Size(88, 16);
			this.lbCust.TabIndex = 5;
			this.lbCust.Text = "Customer";
			// 
			// lbDate
			// 
			this.lbDate.Location = new System.Drawing.Point(16, 80);
			this.lbDate.Name = "lbDate";
			this.lbDate.Size = new System.Drawing.Size(72, 16);
			this.lbDate.TabIndex = 4;
			this.lbDate.Text = "Date of Issue";
			// 
			// lbInv
			// 
			this.lbInv.Location = new System.Drawing.Point(16, 56);
			this.lbInv.Name = "lbInv";
			this.lbInv.Size = new System.Drawing.Size(64, 16);
			this.lbInv.TabIndex = 3;
			this.lbInv.Text = "InvoiceNo";
			// 
			// lbTitle
			// 
			this.lbTitle.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lbTitle.ForeColor = System.Drawing.SystemColors.Desktop;
			this.lbTitle.Location = new System.Drawing.Point(16, 8);
			this.lbTitle.Name = "lbTitle";
			this.lbTitle.Size = new System.Drawing.Size(144, 24);
			this.lbTitle.TabIndex = 2;
			this.lbTitle.Text = "Sales Invoice";
			// 
			// cmdBack
			// 
			this.cmdBack.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdBack.Location = new System.Drawing.Point(232, 364);
			this.cmdBack.Name = "cmdBack";
			this.cmdBack.Size = new System.Drawing.Size(64, 24);
			this.cmdBack.TabIndex = 1;
			this.cmdBack.Text = "&Back";
			this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
			// 
			// cmdSave
			// 
			this.cmdSave.Location = new System.Drawing.Point(16, 364);
			this.cmdSave.Name = "cmdSave";
			this.cmdSave.Size = new System.Drawing.Size(64, 24);
			this.cmdSave.TabIndex = 0;
			this.cmdSave.Text = "&Save";
			this.cmdSave.Click += new System.EventHandler(this.cmdSave_Click);
			// 
			// button2
			// 
			this.button2.Location = new System.Drawing.Point(200, 80);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(16, 16);
			this.button2.TabIndex = 14;
			this.button2.Text = "button1";
			// 
			// cmdClose
			// 
			this.cmdClose.Location = new System.Drawing.Point(512, 364);
			this.cmdClose.Name = "cmdClose";
			this.cmdClose.Size = new System.Drawing.Size(64, 24);
			this.cmdClose.TabIndex = 8;
			this.cmdClose.Text = "&Close";
			this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click_1);
			// 
			// cmdDelete
			// 
			this.cmdDelete.Location = new System.Drawing.Point(88, 364);
			this.cmdDelete.Name = "cmdDelete";
			this.cmdDelete.Size = new System.Drawing.Size(64, 24);
			this.cmdDelete.TabIndex = 9;
			this.cmdDelete.Text = "&Delete";
			this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
			// 
			// frmSales
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 445);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cmdDelete,
                                                                          this.cmdClose,
                                                                          this.Grp1,
                                                                          this.Grp2});
			this.Name = "frmSales";
			this.Text = "Sales Management";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.frmSales_Load);
			this.Grp1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgView)).EndInit();
			this.Grp2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgData)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Switches to the editor in insert mode: an enabled txtNo is the flag cmdSave_Click reads
		/// to choose INSERT. Delete is disabled because no saved invoice is loaded yet.
		/// </summary>
		private void cmdNew_Click(object sender, System.EventArgs e)
		{
			Grp1.Visible =false;
			Grp2.Visible =true;
			cmdSave.Text ="&Save";
			txtNo.Enabled =true;
			cmdDelete.Enabled =false;
		}

		private void cmdClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Rebuilds the invoice list: fills a new DataSet on each call and rebinds dgView, so
		/// earlier rows and the grid position are replaced. InvoiceNo is the first column, which is
		/// why other handlers read the invoice number from column 0 of the current row.
		/// </summary>
		void loaddata()
		{
			string strSQL="SELECT InvoiceNo,InvoiceDate,CustomerNo,Amount,CurrencyCode as Currency,"
				+"ExchangeRate as Rate,VATAmount as VAT,GrandTotal as Total  "
				+" FROM tblSIM Order by InvoiceDate";
            SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);

			
            SqlDataAdapter sqlAd = new SqlDataAdapter(strSQL,sqlConn);

            DataSet dsMT = new DataSet();

            //put data into DataSet
            sqlAd.Fill(dsMT,"tblSIM");
			
            //put data into DataGrid
            dgView.SetDataBinding(dsMT,"tblSIM");
		}
		/// <summary>
		/// Fills the invoice list, then loads the customer picker with the distinct customer
		/// numbers already used on invoices. The picker is filled only here, so a customer first
		/// used on a new invoice appears in it only after the form is opened again.
		/// </summary>
		private void frmSales_Load(object sender, System.EventArgs e)
		{
			loaddata();
			SqlDataAdapter sqlAd = new SqlDataAdapter("SELECT DISTINCT CustomerNo FROM tblSIM Order by CustomerNo",System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
			DataTable dtCust = new DataTable();
			sqlAd.Fill(dtCust);
			foreach (DataRow row in dtCust.Rows)
				lstNo.Items.Add(row["CustomerNo"].ToString());
		}

		private void cmdDetail_Click(object sender, System.EventArgs e)
		{
			// Column 0 of the current row holds InvoiceNo. doShow runs before the panels switch,
			// so if it throws, the list stays on screen.
			doShow(dgView[dgView.CurrentCell.RowNumber,0].ToString());
			// Puts the editor in update mode: the caption changes, the invoice number is locked so
			// it keeps matching the WHERE key, and deleting the shown invoice becomes possible.
			cmdSave.Text ="&Update";
			txtNo.Enabled =false;
			Grp1.Visible =false;
			Grp2.Visible =true;	
			cmdDelete.Enabled =true;
		}

		/// <summary>
		/// Only the panels are swapped; the editor fields keep their values until Reset or another
		/// Detail overwrites them.
		/// </summary>
		private void cmdBack_Click(object sender, System.EventArgs e)
		{
			Grp2.Visible =false;
			Grp1.Visible =true;	
		}

		/// <summary>
		/// Toggles the calendar popup; choosing a date in calDate_DateSelected also hides it.
		/// </summary>
		private void cmdDate_Click(object sender, System.EventArgs e)
		{
			if (calDate.Visible ==true) 
				calDate.Visible =false;
			else
				calDate.Visible =true;
		}

		private void cmdCust_Click(object sender, System.EventArgs e)
		{
			if (lstNo.Visible ==true) 
				lstNo.Visible =false;
			else
				lstNo.Visible =true;
		}

		private void calDate_DateSelected(object sender, System.Windows.Forms.DateRangeEventArgs e)
		{
			// Writes the date in the current culture's short format. This text goes into the SQL
			// statement unchanged on save, just as the day-Mon-year text that doShow writes does.
			this.txtDate.Text =calDate.SelectionEnd.ToShortDateString();
			calDate.Visible =false;		
		}

		private void cmdDelete_Click(object sender, System.EventArgs e)
		{
			// Stops when the bound list has no rows, since no current row then exists to name in
			// the prompt.
			if (dgView.BindingContext[dgView.DataSource,dgView.DataMember].Count==0)
				return;
			string str="Do you want to Delete "+dgView[dgView.CurrentCell.RowNumber,0]+"?";
			if (MessageBox.Show(str, "Accounting System",MessageBoxButtons.YesNo,MessageBoxIcon.Question)== DialogResult.Yes)
			{
                            // cmdDelete sits outside both panels, so it can be pressed from either
                            // one. In the list it deletes the selected row; in the editor it
                            // deletes the invoice number shown in txtNo.
                            if (Grp1.Visible==true)
					doDelete(dgView[dgView.CurrentCell.RowNumber,0].ToString()); 
                            else
					doDelete(txtNo.Text);

			}
			// The list is reloaded even when the user answers No.
			loaddata();
		}

		private void doDelete(string InvoiceNo)
		{
			SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
			// Runs the stored procedure with a fixed first argument and the invoice number passed
			// as a parameter. The finally block closes the connection even when the procedure
			// fails.
			SqlCommand sqlCmd = new SqlCommand("EXEC sp_delSP 2,@InvoiceNo",sqlConn);
			sqlCmd.Parameters.AddWithValue("@InvoiceNo",InvoiceNo);

			sqlConn.Open();
			try
			{
				sqlCmd.ExecuteNonQuery();
			}
			finally
			{
				sqlConn.Close();
			}
		}

		/// <summary>
		/// Clears every editor field and the detail table, and returns to insert mode with Delete
		/// disabled, the same state cmdNew_Click sets.
		/// </summary>
		private void cmdReset_Click(object sender, System.EventArgs e)
		{
			txtNo.Text ="";
			txtDate.Text ="";
			txtCS.Text ="";
			txtDesc.Text ="";
			txtFolio.Text ="";
			txtCurrency.Text ="";
			txtRate.Text ="";
			txtTerm.Text ="";			
			txtAmount.Text ="";
			txtVAT.Text ="";
			txtDisc.Text ="";
			txtTotal.Text ="";
			cmdDelete.Enabled =false;
			cmdSave.Text ="&Save";
			txtNo.Enabled =true;
			dtbUser.Clear();
            
		}	
		/// <summary>
		/// Runs any statement text as given, with no parameters. If ExecuteNonQuery throws, the
		/// Close call is skipped.
		/// </summary>
		public void doSQL(string SQL)
		{
		    SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
			SqlCommand sqlCmd = new SqlCommand(SQL,sqlConn);

            sqlConn.Open();
			sqlCmd.ExecuteNonQuery();
			sqlConn.Close();
		}
		public void doPrint(string InvoiceNo)
		{
            SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
            
            // Runs a stored procedure with a fixed first argument and the invoice number;
            // cmdPrint_Click opens the report only after this returns.
            SqlCommand sqlCmd = new SqlCommand("EXEC sp_tranfer 0,@InvoiceNo",sqlConn);
            sqlCmd.Parameters.AddWithValue("@InvoiceNo",InvoiceNo);

            sqlConn.Open();
            try
            {
                sqlCmd.ExecuteNonQuery();
            }
            finally
            {
                sqlConn.Close();
            }
		}
		/// <summary>
		/// Counts the tblSIM rows whose InvoiceNo equals the text in txtNo. It returns 0 both when
		/// no row matches and when any exception occurs, so a caller cannot tell those cases apart.
		/// </summary>
		public int getNo
		{
			get
			{
				string strCount="Select count(*) from tblSIM where InvoiceNo=@InvoiceNo";
				int intRow=0;
				SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);

			
				SqlCommand mSQL = new SqlCommand(strCount,sqlConn);
				mSQL.Parameters.AddWithValue("@InvoiceNo",this.txtNo.Text);
				try 
				{
					sqlConn.Open();
					intRow=(int) mSQL.ExecuteScalar();
					sqlConn.Close();	
					return intRow;              
				}	
				catch(Exception)
				{
					if (sqlConn.State == System.Data.ConnectionState.Open)
						sqlConn.Close(); 
					return 0;
				}
			}
		}
		private void doShow(string InvoiceNo)
		{
			// An empty number only raises a message box; the fields and the panels are left as
			// they were.
			if (InvoiceNo=="") 
				MessageBox.Show("Invalid InvoiceNo, please enter valid InvoiceNo and try again!", "Accounting System");
			else
			{
				// The date comes back as separate day, month and year columns so the text can be
				// built as day-Mon-year, for example day 5 and month 3 give "5-Mar-…".
				string strSelect="SELECT FolioNo,InvoiceNo,day(InvoiceDate) as mDay, Month(InvoiceDate) as mMonth,Year(InvoiceDate) as mYear,"
					+"CustomerNo,Description,Amount,CurrencyCode as Currency,"
					+"ExchangeRate as Rate,PaymentTerm,VATAmount as VAT,DiscountAmount as Discount, GrandTotal as Total "
					+" FROM tblSIM where InvoiceNo=@InvoiceNo Order by InvoiceDate";
				SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);

				SqlCommand sqlCmd=new SqlCommand();
				sqlCmd.Connection=sqlConn;
				sqlCmd.CommandType =CommandType.Text;
				sqlCmd.CommandText=strSelect;
				sqlCmd.Parameters.AddWithValue("@InvoiceNo",InvoiceNo);
				try{
					sqlConn.Open();
					SqlDataReader dr=sqlCmd.ExecuteReader();
					//Assign value to texboxes---
					if (dr.Read())
					{
						txtNo.Text =dr["InvoiceNo"].ToString();
						// The month number is used as a 1-based index into arrMonth, so it must be
						// 1 through 12.
						txtDate.Text =dr["mDay"].ToString()+"-"+arrMonth[(int)dr["mMonth"]-1]+"-"+dr["mYear"].ToString();
						txtCS.Text=dr["CustomerNo"].ToString();
						txtDesc.Text=dr["Description"].ToString();		
						txtFolio.Text=dr["FolioNo"].ToString();
						txtCurrency.Text=dr["Currency"].ToString();
						txtRate.Text=dr["Rate"].ToString();					
						txtTerm.Text=dr["PaymentTerm"].ToString();	
						txtAmount.Text=dr["Amount"].ToString();
						txtVAT.Text=dr["VAT"].ToString();
						txtDisc.Text=dr["Discount"].ToString();
						txtTotal.Text=dr["Total"].ToString();
					}
					// Detail lines are loaded even when no header row matched, in which case the
					// header fields keep their earlier values. doShowDetail opens its own
					// connection, so the open reader here does not block it.
					doShowDetail(InvoiceNo);
				}
				catch(Exception ex)
				{
					// Any failure, including one thrown by doShowDetail, is rethrown with the
					// invoice number in the message and the original exception kept as the inner
					// exception.
					throw new Exception("The Account database could not be found by "+InvoiceNo+". ", ex);
				}
				finally
				{
					sqlConn.Close();
				}

			}
		}

		private void doShowDetail(string InvoiceNo)
		{
            SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
			try{
				sqlConn.Open();
				// Loads the invoice's detail lines from tblSID, with SubId shown as "No", into a
				// new DataSet bound to dgData, which replaces any lines shown before.
				string strSelect="Select SubId as No,ItemNo,Quantity,Price,VAT,IETax,Amount from tblSID where InvoiceNo=@InvoiceNo";

				SqlDataAdapter sqlAda = new SqlDataAdapter(strSelect,sqlConn);
				sqlAda.SelectCommand.Parameters.AddWithValue("@InvoiceNo",InvoiceNo);

				DataSet ds = new DataSet();

				//put data into DataSet
				sqlAda.Fill(ds,"tblSID");
			
				//put data into DataGrid
				dgData.SetDataBinding(ds,"tblSID");
			}
			catch(Exception ex)
			{
				throw new Exception("The Account database could not be found detail of InvoiceNo: "+InvoiceNo+". ", ex);
			}
			finally
			{
				sqlConn.Close();
			}
		}

		private void cmdPrint_Click(object sender, System.EventArgs e)
		{
            // Uses the invoice on the current list row, so Print needs a row selected in dgView;
            // the report form opens only after the procedure call returns.
            doPrint(dgView[dgView.CurrentCell.RowNumber,0].ToString());
			frmReport objRep= new frmReport();
			objRep.Show();

		}

		private void cmdSave_Click(object sender, System.EventArgs e)
		{
			// Checks run in order and only the first failure is reported. isNumber rejects empty
			// text, so Rate, Discount and VAT must be filled in even though the first check does
			// not list them.
			if (this.txtNo.Text=="" || this.txtDate.Text=="" || this.txtCS.Text=="" || this.txtFolio.Text=="")
				MessageBox.Show("Some of require fields are not null. Please enter valid InvoiceNo and try again!", "Accounting System");
			else if (isNumber(this.txtRate.Text)== false)
				MessageBox.Show("Exchange Rate is not Numeric. Please enter valid numeric and try again!", "Accounting System");
			else if (isNumber(this.txtDisc.Text)== false)
				MessageBox.Show("Discount Amount is not Numeric. Please enter valid numeric and try again!", "Accounting System");
			else if (isNumber(this.txtVAT.Text)== false)
				MessageBox.Show("V.A.T is not Numeric. Please enter valid numeric and try again!", "Accounting System");
			else
			{
				string str;
				// An enabled txtNo means insert mode (set by New and Reset); a disabled one means
				// update mode (set by Detail).
				if (this.txtNo.Enabled)
				{
					// Only FolioNo is passed as a parameter here; every other value is placed in
					// the statement as quoted text.
					str="INSERT INTO tblSIM (InvoiceNo,InvoiceDate,CustomerNo,Description,Amount,CurrencyCode,ExchangeRate,VATAmount,"
						+"DiscountAmount,GrandTotal,PaymentTerm,FolioNo) VALUES('"+this.txtNo.Text.Replace("'","''") +"','"+this.txtDate.Text+ "','"+this.txtCS.Text
						+"','"+this.txtDesc.Text.Replace("'","''")+"','"+this.txtAmount.Text +"','"+this.txtCurrency.Text+ "','"+this.txtRate.Text
						+"','"+this.txtVAT.Text+"','"+this.txtDisc.Text+"','"+this.txtTotal.Text+"','"+this.txtTerm.Text+"',@FolioNo)";
				}
				else
				{
					// The row to update is matched by the @InvoiceNo parameter, which doSave fills
					// from the locked txtNo.
					str="UPDATE tblSIM SET InvoiceDate='"+this.txtDate.Text+"',CustomerNo='"+this.txtCS.Text+"',"
						+"Description ='"+this.txtDesc.Text.Replace("'","''")+"',"
						+"Amount='"+this.txtAmount.Text+"',"
						+"CurrencyCode='"+this.txtCurrency.Text+"',ExchangeRate='"+this.txtRate.Text+"',"
						+"VATAmount='"+this.txtVAT.Text +"',DiscountAmount='"+this.txtDisc.Text+"',"
						+"GrandTotal='"+this.txtTotal.Text +"',PaymentTerm='"+this.txtTerm.Text +"',FolioNo=@FolioNo"
						+" WHERE InvoiceNo=@InvoiceNo";
				}
				doSave(str);
			}
		}

		public void doSave(string str)
		{
			SqlConnection sqlConn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["account"].ConnectionString);
			SqlCommand sqlCmd = new SqlCommand(str,sqlConn);
			sqlCmd.Parameters.AddWithValue("@InvoiceNo",this.txtNo.Text);
			sqlCmd.Parameters.AddWithValue("@FolioNo",this.txtFolio.Text);

			sqlConn.Open();
			sqlCmd.ExecuteNonQuery();
			sqlConn.Close();
			loaddata();
		}


		public bool isNumber(string strNum)
		{
			double y=0;
			try
			{
				// double.Parse uses the current culture; empty or non-numeric text throws
				// FormatException and yields false. Other exception types are not caught here.
				y = double.Parse( strNum );
				return true;
			}
			catch( FormatException )
			{
				return false;
			}
		}

		/// <summary>
		/// Copies the chosen customer number into the customer box and closes the popup list.
		/// </summary>
		private void lstNo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.txtCS.Text =this.lstNo.Text;
			this.lstNo.Visible =false;
		}

		/// <summary>
		/// Adds the eight detail columns to dtbUser: SubId as a non-null Int16, InvoiceNo and
		/// ItemNo as strings of at most 10 and 50 characters, and four Double columns. A second
		/// call would add duplicate column names, which DataTable rejects, so this must run at most
		/// once.
		/// </summary>
		public void BuildDataTableDetail()
		{
			//----------initialize the tblDetail -------
			
			// Create new DataColumn, data type is Int16.
			DataColumn myDataColumn0;
			DataColumn[] PrimaryKeyColumns = new DataColumn[1];

			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "SubId";
			myDataColumn0.DataType = System.Type.GetType("System.Int16");
			myDataColumn0.AllowDBNull = false;
			dtbUser.Columns.Add(myDataColumn0);
			PrimaryKeyColumns[0] = myDataColumn0;
			dtbUser.PrimaryKey = PrimaryKeyColumns;

			// Create second column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "InvoiceNo";
			myDataColumn0.DataType = System.Type.GetType("System.String");
			myDataColumn0.MaxLength=10;
			dtbUser.Columns.Add(myDataColumn0);
			PrimaryKeyColumns[0] = myDataColumn0;
			dtbUser.PrimaryKey = PrimaryKeyColumns;

			// Create third column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "ItemNo";
			myDataColumn0.MaxLength=50;
			myDataColumn0.DataType = System.Type.GetType("System.String");
			dtbUser.Columns.Add(myDataColumn0);
			PrimaryKeyColumns[0] = myDataColumn0;
			dtbUser.PrimaryKey = PrimaryKeyColumns;
			

			// Create fourth column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "Quantity";
			myDataColumn0.DataType = System.Type.GetType("System.Double");
			dtbUser.Columns.Add(myDataColumn0);
			// Create fifth column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "Price";
			myDataColumn0.DataType = System.Type.GetType("System.Double");
			dtbUser.Columns.Add(myDataColumn0);
			// Create 6th column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "VAT";
			myDataColumn0.DataType = System.Type.GetType("System.Double");
			dtbUser.Columns.Add(myDataColumn0);

			// Create 7th column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "IETax";
			myDataColumn0.DataType = System.Type.GetType("System.Double");
			dtbUser.Columns.Add(myDataColumn0);

			// Create 8th column.
			myDataColumn0 = new DataColumn();
			myDataColumn0.ColumnName = "Amount";
			myDataColumn0.DataType = System.Type.GetType("System.Double");
			dtbUser.Columns.Add(myDataColumn0);
		   
			
		}

		/// <summary>
		/// Closes the form; this is the handler wired to the Close button.
		/// </summary>
		private void cmdClose_Click_1(object sender, System.EventArgs e)
		{
			this.Close();
		}

	}
}
