/*
 * Edits one customer record in a two-tab panel built on Editor.RowEditor: customer details on the
 * first tab, and that customer's bookings for a chosen year on the second. UpdateFormFields copies
 * the CustomerRow held in the base class field row into the controls. SaveRow validates, writes
 * the controls back through UpdateFromForm, and then persists through UpdateDatabase. Booking rows
 * live in the list items' Tag, and editing a booking's comment changes that row in place and sets
 * its IsModified flag. That flag is what later decides whether a booking is written back by
 * SaveApptComments, either on save or when the user agrees to save before switching year.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

using log4net;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// Fills the base editor's hooks (load, clear, enable, read back, save, format) for a
	/// CustomerRow, and adds its own handling of the booking list.
	/// </summary>
	public class CustomerRowEditor : Editor.RowEditor
	{
        /// <summary>
        /// The constructor applies this limit to most text boxes, replacing the designer's 50, or
        /// 10 for txtAdr2; txtEmail and txtBirthYear keep their designer limits of 50 and 4.
        /// </summary>
        private const int MaxLengthTextFields = 45;

		private static readonly ILog logger = LogManager.GetLogger(typeof(CustomerRowEditor));

        /// <summary>
        /// Computed once, when the class is first used, and shared by every instance: the current
        /// year and the two before it. LoadAppointmentList casts the selected item back to
        /// DateTime.
        /// </summary>
        static object[] years = { DateTime.Now,
            DateTime.Now.AddYears(-1), 
            DateTime.Now.AddYears(-2) };

        /// <summary>
        /// These defaults are replaced by resource strings in the constructor.
        /// </summary>
        private string captionText = "Kund";
        private string SelectResourceText =  "- Välj resurs -";
        private string NoResourcesAvailable = "- Inga resurser tillgängliga -";
        /// <summary>
        /// Format placeholders used in SaveRow: {0} takes the existing customer's name and {1} that
        /// customer's mobile number.
        /// </summary>
        private string DublicateContactMsg = "Kund med samma mobilnummer finns redan i kundregistret.\nVill du hämta den befintliga kunden '{0}:{1}'?";
        private string DublicateContactMsgCaption = "Välj befintlig kund";
        private string AppointmentDateCol = "Bokningsdatum";
        private string BookedWithCol = "Bokad hos";
        private string ServiceCol = "Tjänst";
		private LorroDor.CustomControl.CTabControl tabControl1;
		private LorroDor.CustomControl.CTabPage tpMain;
		private LorroDor.CustomControl.CGroupBox gpMain;
		private LorroDor.CustomControl.CTextBox txtName;
		private LorroDor.CustomControl.CLabel lblName;
		private LorroDor.CustomControl.CGroupBox gpContactInfo;
		private LorroDor.CustomControl.CTextBox txtEmail;
		private LorroDor.CustomControl.CTextBox txtAdr3;
		private LorroDor.CustomControl.CTextBox txtAdr2;
		private LorroDor.CustomControl.CTextBox txtAdr1;
		private LorroDor.CustomControl.CLabel lblEmail;
		private LorroDor.CustomControl.CLabel lblAdr1;
		private LorroDor.CustomControl.CCheckBox chbNoAdvertising;
		private LorroDor.CustomControl.CTabPage tpApptHistory;
		private LorroDor.CustomControl.CTextBox txtSocialSecNo;
		private LorroDor.CustomControl.CLabel lblBirthYear;
		private LorroDor.CustomControl.CTextBox txtBirthYear;
		private LorroDor.CustomControl.CLabel lblResourceRef;
		private LorroDor.CustomControl.CTextBox txtMobilePhone;
		private LorroDor.CustomControl.CLabel lblMobile;
		private LorroDor.CustomControl.CLabel lblHomePhone;
		private LorroDor.CustomControl.CRadioButton rbSexFemale;
		private LorroDor.CustomControl.CRadioButton rbSexMale;
		private LorroDor.CustomControl.CLabel lblAdr2and3;
		private LorroDor.CustomControl.CGroupBox gpOther;
		private LorroDor.CustomControl.CGroupBox gbAppointments;
		private LorroDor.CustomControl.CLabel lblApptList;
		private LorroDor.CustomControl.CLabel lblYear;
		private LorroDor.CustomControl.CTextBox txtApptComments;
		private LorroDor.CustomControl.CComboBox cbResourceRef;
		private LorroDor.CustomControl.CComboBox cbApptYear;
		private CCustomerListView lvAppointments;
		private LorroDor.CustomControl.CTextBox txtOtherPhone;
		private LorroDor.CustomControl.CLabel lblApptComment;
		private LorroDor.CustomControl.CTextBox txtComments;
		private LorroDor.CustomControl.CLabel lblComments;
		private LorroDor.CustomControl.CCheckBox chbNoSpam;

        private System.ComponentModel.Container components = null;

		/// <summary>
		/// InitializeComponent must run first because every later step uses the controls it
		/// creates.
		/// </summary>
		public CustomerRowEditor()
		{
			InitializeComponent();

            lvAppointments.SelectedIndexChanged += new EventHandler(lvAppointments_SelectedIndexChanged);
            txtApptComments.TextChanged += new EventHandler(txtApptComments_TextChanged);

            // Localization is set before the resource strings below are read from resMgr.
            SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Customer));
            captionText = ResUtil.GetResourceString("captionText", resMgr);
            SelectResourceText = ResUtil.GetResourceString("SelectResourceText", resMgr);
            NoResourcesAvailable = ResUtil.GetResourceString("NoResourcesAvailable", resMgr);
            DublicateContactMsg = ResUtil.GetResourceString("DublicateContactMsg", resMgr);
            DublicateContactMsgCaption = ResUtil.GetResourceString("DublicateContactMsgCaption", resMgr);
            AppointmentDateCol = ResUtil.GetResourceString("AppointmentDateCol", resMgr);
            BookedWithCol = ResUtil.GetResourceString("BookedWithCol", resMgr);
            ServiceCol = ResUtil.GetResourceString("ServiceCol", resMgr);

            InitText(txtName, typeof(string), false);
            // Each MaxLength is set after InitText, so it is the value that stays in force.
            txtName.MaxLength = MaxLengthTextFields;
            txtName.TextBoxStyle = TextBoxStyles.ProperCase;
            txtName.BlockSqlChars = true;
            InitText(txtBirthYear, typeof(string), true);
            InitText(txtSocialSecNo, typeof(string), true);
            txtSocialSecNo.MaxLength = MaxLengthTextFields;
            InitText(txtOtherPhone, typeof(string), true);
            txtOtherPhone.MaxLength = MaxLengthTextFields;
            txtOtherPhone.BlockSqlChars = true;
            InitText(txtMobilePhone, typeof(string), true);
            txtMobilePhone.MaxLength = MaxLengthTextFields;
            txtMobilePhone.TextBoxStyle = TextBoxStyles.PhoneNumber;
            InitText(txtAdr1, typeof(string), true);
            txtAdr1.MaxLength = MaxLengthTextFields;
            txtAdr1.TextBoxStyle = TextBoxStyles.Address;
            InitText(txtAdr2, typeof(string), true);
            txtAdr2.MaxLength = MaxLengthTextFields;
            InitText(txtAdr3, typeof(string), true);
            txtAdr3.TextBoxStyle = TextBoxStyles.Address;
            txtAdr3.MaxLength = MaxLengthTextFields;
            InitText(txtEmail, typeof(string), true);
            InitRadioBtn(rbSexFemale);
            InitRadioBtn(rbSexMale);
            InitList(cbResourceRef);
            InitCheckBox(chbNoAdvertising);
            InitCheckBox(chbNoSpam);

            // appointmentlist year choice
            cbApptYear.SelectedIndexChanged  += new EventHandler(cbApptYear_SelectedIndexChanged);
            // The year handler is attached before the list is filled, so setting the index can
            // already call LoadAppointmentList; while row is null that call only clears and
            // disables the list.
            SetList(cbApptYear, years, "Year", "Year", 0);
            cbApptYear.SelectedIndex = 0;

            // Runs after the year list is set up; the columns do not depend on a load having
            // happened.
            InitApptList();

            InitText(txtComments, typeof(string), true);
            txtComments.ScrollBars = ScrollBars.Vertical;
            InitText(txtApptComments, typeof(string), true);
            txtApptComments.ScrollBars = ScrollBars.Vertical;
        }

        /// <summary>
        /// ClearColumns makes this safe to call again. The column order must match the sub-item
        /// order built in LoadAppointmentList: date, resource, treatment.
        /// </summary>
        private void InitApptList()
        {
            lvAppointments.ClearColumns();
            lvAppointments.AddColumn(AppointmentDateCol);
            lvAppointments.AddColumn(BookedWithCol);
            lvAppointments.AddColumn(ServiceCol);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                try
                {
                    // A failure here is logged and swallowed, so components and the base class are
                    // still disposed.
                    lvAppointments.Clear();
                }
                catch (Exception e)
                {
                    logger.Error("Clear appointment list failed", e);
                }

                if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.tabControl1 = new LorroDor.CustomControl.CTabControl();
            this.tpMain = new LorroDor.CustomControl.CTabPage();
            this.gpContactInfo = new LorroDor.CustomControl.CGroupBox();
            this.txtMobilePhone = new LorroDor.CustomControl.CTextBox();
            this.txtOtherPhone = new LorroDor.CustomControl.CTextBox();
            this.lblMobile = new LorroDor.CustomControl.CLabel();
            this.lblHomePhone = new LorroDor.CustomControl.CLabel();
            this.txtEmail = new LorroDor.CustomControl.CTextBox();
            this.txtAdr3 = new LorroDor.CustomControl.CTextBox();
            this.txtAdr2 = new LorroDor.CustomControl.CTextBox();
            this.txtAdr1 = new LorroDor.CustomControl.CTextBox();
            this.lblEmail = new LorroDor.CustomControl.CLabel();
            this.lblAdr2and3 = new LorroDor.CustomControl.CLabel();
            this.lblAdr1 = new LorroDor.CustomControl.CLabel();
            this.gpMain = new LorroDor.CustomControl.CGroupBox();
            this.txtSocialSecNo = new LorroDor.CustomControl.CTextBox();
            this.lblBirthYear = new LorroDor.CustomControl.CLabel();
            this.txtBirthYear = new LorroDor.CustomControl.CTextBox();
            this.txtName = new LorroDor.CustomControl.CTextBox();
            this.lblName = new LorroDor.CustomControl.CLabel();
            this.gpOther = new LorroDor.CustomControl.CGroupBox();
            this.lblComments = new LorroDor.CustomControl.CLabel();
            this.txtComments = new LorroDor.CustomControl.CTextBox();
            this.rbSexFemale = new LorroDor.CustomControl.CRadioButton();
            this.rbSexMale = new LorroDor.CustomControl.CRadioButton();
            this.cbResourceRef = new LorroDor.CustomControl.CComboBox();
            this.lblResourceRef = new LorroDor.CustomControl.CLabel();
            this.chbNoAdvertising = new LorroDor.CustomControl.CCheckBox();
            this.tpApptHistory = new LorroDor.CustomControl.CTabPage();
            this.gbAppointments = new LorroDor.CustomControl.CGroupBox();
            this.lblApptComment = new LorroDor.CustomControl.CLabel();
            this.txtApptComments = new LorroDor.CustomControl.CTextBox();
            this.lvAppointments = new CCustomerListView();
            this.cbApptYear = new LorroDor.CustomControl.CComboBox();
            this.lblApptList = new LorroDor.CustomControl.CLabel();
            this.lblYear = new LorroDor.CustomControl.CLabel();
            this.chbNoSpam = new LorroDor.CustomControl.CCheckBox();
            this.tabControl1.SuspendLayout();
            this.tpMain.SuspendLayout();
            this.gpContactInfo.SuspendLayout();
            this.gpMain.SuspendLayout();
            this.gpOther.SuspendLayout();
            this.tpApptHistory.SuspendLayout();
            this.gbAppointments.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.tpMain);
            this.tabControl1.Controls.Add(this.tpApptHistory);
            this.tabControl1.Location = new System.Drawing.Point(8, 8);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(440, 544);
            this.tabControl1.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tabControl1.TabIndex = 0;
            this.tabControl1.TabStop = false;
            // 
            // tpMain
            // 
            this.tpMain.Controls.Add(this.gpContactInfo);
            this.tpMain.Controls.Add(this.gpMain);
            this.tpMain.Controls.Add(this.gpOther);
            this.tpMain.Location = new System.Drawing.Point(4, 22);
            this.tpMain.Name = "tpMain";
            this.tpMain.Size = new System.Drawing.Size(432, 518);
            this.tpMain.TabIndex = 0;
            this.tpMain.Text = "Kundinfo";
            // 
            // gpContactInfo
            // 
            this.gpContactInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.gpContactInfo.Controls.Add(this.txtMobilePhone);
            this.gpContactInfo.Controls.Add(this.txtOtherPhone);
            this.gpContactInfo.Controls.Add(this.lblMobile);
            this.gpContactInfo.Controls.Add(this.lblHomePhone);
            this.gpContactInfo.Controls.Add(this.txtEmail);
            this.gpContactInfo.Controls.Add(this.txtAdr3);
            this.gpContactInfo.Controls.Add(this.txtAdr2);
            this.gpContactInfo.Controls.Add(this.txtAdr1);
            this.gpContactInfo.Controls.Add(this.lblEmail);
            this.gpContactInfo.Controls.Add(this.lblAdr2and3);
            this.gpContactInfo.Controls.Add(this.lblAdr1);
            this.gpContactInfo.Location = new System.Drawing.Point(5, 96);
            this.gpContactInfo.Name = "gpContactInfo";
            this.gpContactInfo.Size = new System.Drawing.Size(422, 172);
            this.gpContactInfo.TabIndex = 1;
            this.gpContactInfo.TabStop = false;
            this.gpContactInfo.Text = "Kontaktinfo";
            // 
            // txtMobilePhone
            // 
            this.txtMobilePhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMobilePhone.BlockSqlChars = false;
            this.txtMobilePhone.Location = new System.Drawing.Point(128, 24);
            this.txtMobilePhone.MaxLength = 50;
            this.txtMobilePhone.Name = "txtMobilePhone";
            this.txtMobilePhone.Size = new System.Drawing.Size(278, 20);
            this.txtMobilePhone.TabIndex = 3;
            this.txtMobilePhone.Text = "";
            this.txtMobilePhone.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // txtOtherPhone
            // 
            this.txtOtherPhone.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtOtherPhone.BlockSqlChars = false;
            this.txtOtherPhone.Location = new System.Drawing.Point(128, 52);
            this.txtOtherPhone.MaxLength = 50;
            this.txtOtherPhone.Name = "txtOtherPhone";
            this.txtOtherPhone.Size = new System.Drawing.Size(278, 20);
            this.txtOtherPhone.TabIndex = 4;
            this.txtOtherPhone.Text = "";
            this.txtOtherPhone.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // lblMobile
            // 
            this.lblMobile.Location = new System.Drawing.Point(16, 26);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.Size = new System.Drawing.Size(104, 16);
            this.lblMobile.TabIndex = 51;
            this.lblMobile.Text = "Mobilnr:";
            // 
            // lblHomePhone
            // 
            this.lblHomePhone.Location = new System.Drawing.Point(16, 54);
            this.lblHomePhone.Name = "lblHomePhone";
            this.lblHomePhone.Size = new System.Drawing.Size(104, 16);
            this.lblHomePhone.TabIndex = 50;
            this.lblHomePhone.Text = "Annat nr:";
            // 
            // txtEmail
            // 
            this.txtEmail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEmail.BlockSqlChars = false;
            this.txtEmail.Location = new System.Drawing.Point(128, 136);
            this.txtEmail.MaxLength = 50;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(278, 20);
            this.txtEmail.TabIndex = 8;
            this.txtEmail.Text = "";
            this.txtEmail.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // txtAdr3
            // 
            this.txtAdr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdr3.BlockSqlChars = false;
            this.txtAdr3.Location = new System.Drawing.Point(192, 108);
            this.txtAdr3.MaxLength = 50;
            this.txtAdr3.Name = "txtAdr3";
            this.txtAdr3.Size = new System.Drawing.Size(214, 20);
            this.txtAdr3.TabIndex = 7;
            this.txtAdr3.Text = "";
            this.txtAdr3.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // txtAdr2
            // 
            this.txtAdr2.BlockSqlChars = false;
            this.txtAdr2.Location = new System.Drawing.Point(128, 108);
            this.txtAdr2.MaxLength = 10;
            this.txtAdr2.Name = "txtAdr2";
            this.txtAdr2.Size = new System.Drawing.Size(56, 20);
            this.txtAdr2.TabIndex = 6;
            this.txtAdr2.Text = "";
            this.txtAdr2.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // txtAdr1
            // 
            this.txtAdr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAdr1.BlockSqlChars = false;
            this.txtAdr1.Location = new System.Drawing.Point(128, 80);
            this.txtAdr1.MaxLength = 50;
            this.txtAdr1.Name = "txtAdr1";
            this.txtAdr1.Size = new System.Drawing.Size(278, 20);
            this.txtAdr1.TabIndex = 5;
            this.txtAdr1.Text = "";
            this.txtAdr1.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // lblEmail
            // 
            this.lblEmail.Location = new System.Drawing.Point(16, 136);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new System.Drawing.Size(104, 16);
            this.lblEmail.TabIndex = 15;
            this.lblEmail.Text = "E-post:";
            // 
            // lblAdr2and3
            // 
            this.lblAdr2and3.Location = new System.Drawing.Point(16, 110);
            this.lblAdr2and3.Name = "lblAdr2and3";
            this.lblAdr2and3.Size = new System.Drawing.Size(104, 16);
            this.lblAdr2and3.TabIndex = 11;
            this.lblAdr2and3.Text = "Postnummer/Ort:";
            // 
            // lblAdr1
            // 
            this.lblAdr1.Location = new System.Drawing.Point(16, 82);
            this.lblAdr1.Name = "lblAdr1";
            this.lblAdr1.Size = new System.Drawing.Size(104, 16);
            this.lblAdr1.TabIndex = 10;
            this.lblAdr1.Text = "Gatuadress:";
            // 
            // gpMain
            // 
            this.gpMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpMain.Controls.Add(this.txtSocialSecNo);
            this.gpMain.Controls.Add(this.lblBirthYear);
            this.gpMain.Controls.Add(this.txtBirthYear);
            this.gpMain.Controls.Add(this.txtName);
            this.gpMain.Controls.Add(this.lblName);
            this.gpMain.Location = new System.Drawing.Point(5, 5);
            this.gpMain.Name = "gpMain";
            this.gpMain.Size = new System.Drawing.Size(422, 88);
            this.gpMain.TabIndex = 0;
            this.gpMain.TabStop = false;
            this.gpMain.Text = "Kund";
            // 
            // txtSocialSecNo
            // 
            this.txtSocialSecNo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSocialSecNo.BlockSqlChars = false;
            this.txtSocialSecNo.Location = new System.Drawing.Point(192, 54);
            this.txtSocialSecNo.MaxLength = 50;
            this.txtSocialSecNo.Name = "txtSocialSecNo";
            this.txtSocialSecNo.Size = new System.Drawing.Size(214, 20);
            this.txtSocialSecNo.TabIndex = 2;
            this.txtSocialSecNo.Text = "";
            this.txtSocialSecNo.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // lblBirthYear
            // 
            this.lblBirthYear.Location = new System.Drawing.Point(16, 56);
            this.lblBirthYear.Name = "lblBirthYear";
            this.lblBirthYear.Size = new System.Drawing.Size(104, 16);
            this.lblBirthYear.TabIndex = 31;
            this.lblBirthYear.Text = "Födelseår/Persnr:";
            // 
            // txtBirthYear
            // 
            this.txtBirthYear.BlockSqlChars = false;
            this.txtBirthYear.Location = new System.Drawing.Point(128, 54);
            this.txtBirthYear.MaxLength = 4;
            this.txtBirthYear.Name = "txtBirthYear";
            this.txtBirthYear.Size = new System.Drawing.Size(56, 20);
            this.txtBirthYear.TabIndex = 1;
            this.txtBirthYear.Text = "";
            this.txtBirthYear.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.BlockSqlChars = false;
            this.txtName.Location = new System.Drawing.Point(128, 24);
            this.txtName.MaxLength = 50;
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(278, 20);
            this.txtName.TabIndex = 0;
            this.txtName.Text = "";
            this.txtName.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(16, 26);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(136, 16);
            this.lblName.TabIndex = 3;
            this.lblName.Text = "Namn:";
            // 
            // gpOther
            // 
            this.gpOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gpOther.Controls.Add(this.chbNoSpam);
            this.gpOther.Controls.Add(this.lblComments);
            this.gpOther.Controls.Add(this.txtComments);
            this.gpOther.Controls.Add(this.rbSexFemale);
            this.gpOther.Controls.Add(this.rbSexMale);
            this.gpOther.Controls.Add(this.cbResourceRef);
            this.gpOther.Controls.Add(this.lblResourceRef);
            this.gpOther.Controls.Add(this.chbNoAdvertising);
            this.gpOther.Location = new System.Drawing.Point(5, 272);
            this.gpOther.Name = "gpOther";
            this.gpOther.Size = new System.Drawing.Size(422, 241);
            this.gpOther.TabIndex = 2;
            this.gpOther.TabStop = false;
            this.gpOther.Text = "Övrigt";
            // 
            // lblComments
            // 
            this.lblComments.Location = new System.Drawing.Point(16, 64);
            this.lblComments.Name = "lblComments";
            this.lblComments.Size = new System.Drawing.Size(104, 16);
            this.lblComments.TabIndex = 50;
            this.lblComments.Text = "Anteckningar:";
            // 
            // txtComments
            // 
            this.txtComments.AcceptsReturn = true;
            this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComments.BlockSqlChars = false;
            this.txtComments.Location = new System.Drawing.Point(128, 56);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(278, 112);
            this.txtComments.TabIndex = 10;
            this.txtComments.Text = "";
            this.txtComments.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // rbSexFemale
            // 
            this.rbSexFemale.Location = new System.Drawing.Point(72, 176);
            this.rbSexFemale.Name = "rbSexFemale";
            this.rbSexFemale.Size = new System.Drawing.Size(56, 16);
            this.rbSexFemale.TabIndex = 12;
            this.rbSexFemale.TabStop = true;
            this.rbSexFemale.Text = "Kvinna";
            // 
            // rbSexMale
            // 
            this.rbSexMale.Location = new System.Drawing.Point(16, 176);
            this.rbSexMale.Name = "rbSexMale";
            this.rbSexMale.Size = new System.Drawing.Size(56, 16);
            this.rbSexMale.TabIndex = 11;
            this.rbSexMale.TabStop = true;
            this.rbSexMale.Text = "Man";
            // 
            // cbResourceRef
            // 
            this.cbResourceRef.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbResourceRef.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbResourceRef.Location = new System.Drawing.Point(128, 24);
            this.cbResourceRef.Name = "cbResourceRef";
            this.cbResourceRef.Size = new System.Drawing.Size(278, 21);
            this.cbResourceRef.TabIndex = 9;
            // 
            // lblResourceRef
            // 
            this.lblResourceRef.Location = new System.Drawing.Point(16, 26);
            this.lblResourceRef.Name = "lblResourceRef";
            this.lblResourceRef.Size = new System.Drawing.Size(104, 16);
            this.lblResourceRef.TabIndex = 36;
            this.lblResourceRef.Text = "Kund hos:";
            // 
            // chbNoAdvertising
            // 
            this.chbNoAdvertising.Location = new System.Drawing.Point(16, 200);
            this.chbNoAdvertising.Name = "chbNoAdvertising";
            this.chbNoAdvertising.Size = new System.Drawing.Size(376, 16);
            this.chbNoAdvertising.TabIndex = 13;
            this.chbNoAdvertising.Text = "Skicka EJ påminnelser via SMS till denna kund ";
            // 
            // tpApptHistory
            // 
            this.tpApptHistory.Controls.Add(this.gbAppointments);
            this.tpApptHistory.Location = new System.Drawing.Point(4, 22);
            this.tpApptHistory.Name = "tpApptHistory";
            this.tpApptHistory.Size = new System.Drawing.Size(432, 518);
            this.tpApptHistory.TabIndex = 2;
            this.tpApptHistory.Text = "Bokningar";
            // 
            // gbAppointments
            // 
            this.gbAppointments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbAppointments.Controls.Add(this.lblApptComment);
            this.gbAppointments.Controls.Add(this.txtApptComments);
            this.gbAppointments.Controls.Add(this.lvAppointments);
            this.gbAppointments.Controls.Add(this.cbApptYear);
            this.gbAppointments.Controls.Add(this.lblApptList);
            this.gbAppointments.Controls.Add(this.lblYear);
            this.gbAppointments.Location = new System.Drawing.Point(5, 5);
            this.gbAppointments.Name = "gbAppointments";
            this.gbAppointments.Size = new System.Drawing.Size(422, 508);
            this.gbAppointments.TabIndex = 37;
            this.gbAppointments.TabStop = false;
            this.gbAppointments.Text = "Bokningsinfo";
            // 
            // lblApptComment
            // 
            this.lblApptComment.Location = new System.Drawing.Point(16, 320);
            this.lblApptComment.Name = "lblApptComment";
            this.lblApptComment.Size = new System.Drawing.Size(120, 16);
            this.lblApptComment.TabIndex = 52;
            this.lblApptComment.Text = "Anteckningar:";
            // 
            // txtApptComments
            // 
            this.txtApptComments.AcceptsReturn = true;
            this.txtApptComments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtApptComments.BlockSqlChars = false;
            this.txtApptComments.Location = new System.Drawing.Point(16, 336);
            this.txtApptComments.Multiline = true;
            this.txtApptComments.Name = "txtApptComments";
            this.txtApptComments.Size = new System.Drawing.Size(392, 156);
            this.txtApptComments.TabIndex = 2;
            this.txtApptComments.Text = "";
            this.txtApptComments.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Basic;
            // 
            // lvAppointments
            // 
            this.lvAppointments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvAppointments.FullRowSelect = true;
            this.lvAppointments.HideSelection = false;
            this.lvAppointments.Location = new System.Drawing.Point(16, 88);
            this.lvAppointments.MultiSelect = false;
            this.lvAppointments.Name = "lvAppointments";
            this.lvAppointments.Size = new System.Drawing.Size(392, 224);
            this.lvAppointments.Sorting = System.Windows.Forms.SortOrder.Descending;
            this.lvAppointments.TabIndex = 1;
            this.lvAppointments.View = System.Windows.Forms.View.Details;
            // 
            // cbApptYear
            // 
            this.cbApptYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbApptYear.Location = new System.Drawing.Point(16, 40);
            this.cbApptYear.Name = "cbApptYear";
            this.cbApptYear.Size = new System.Drawing.Size(128, 21);
            this.cbApptYear.TabIndex = 0;
            // 
            // lblApptList
            // 
            this.lblApptList.Location = new System.Drawing.Point(16, 72);
            this.lblApptList.Name = "lblApptList";
            this.lblApptList.Size = new System.Drawing.Size(128, 16);
            this.lblApptList.TabIndex = 51;
            this.lblApptList.Text = "Bokningar:";
            // 
            // lblYear
            // 
            this.lblYear.Location = new System.Drawing.Point(16, 24);
            this.lblYear.Name = "lblYear";
            this.lblYear.Size = new System.Drawing.Size(136, 16);
            this.lblYear.TabIndex = 48;
            this.lblYear.Text = "År:";
            // 
            // chbNoSpam
            // 
            this.chbNoSpam.Location = new System.Drawing.Point(16, 216);
            this.chbNoSpam.Name = "chbNoSpam";
            this.chbNoSpam.Size = new System.Drawing.Size(376, 16);
            this.chbNoSpam.TabIndex = 51;
            this.chbNoSpam.Text = "Skicka EJ reklam till denna kund ";
            // 
            // CustomerRowEditor
            // 
            this.Controls.Add(this.tabControl1);
            this.Name = "CustomerRowEditor";
            this.Size = new System.Drawing.Size(456, 560);
            this.tabControl1.ResumeLayout(false);
            this.tpMain.ResumeLayout(false);
            this.gpContactInfo.ResumeLayout(false);
            this.gpMain.ResumeLayout(false);
            this.gpOther.ResumeLayout(false);
            this.tpApptHistory.ResumeLayout(false);
            this.gbAppointments.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Uses a short-lived database context only to fetch the resource list for the combo box;
		/// all other values come from the current row.
		/// </summary>
		protected override void UpdateFormFields()
		{
            using (AdCalDb db = new AdCalDb())
            {
                CustomerRow cust = (CustomerRow)row;

                SetText(txtName, cust.NameProperCase);
                // A null birth year is shown as an empty box; a stored value is trimmed before
                // display.
                if (cust.BirthYear == null)
                {
                    SetText(txtBirthYear, "");
                }
                else
                {
                    SetText(txtBirthYear, cust.BirthYear.Trim());
                }
                SetText(txtSocialSecNo, cust.SocialSecNo);
                SetText(txtOtherPhone, cust.HomePhone);
                SetText(txtMobilePhone, cust.MobilePhone);
                SetText(txtAdr1, cust.HomeAdr1);
                SetText(txtAdr2, cust.HomeAdr2);
                SetText(txtAdr3, cust.HomeAdr3);
                SetText(txtEmail, cust.Email);
                // The list starts with default entries built from the two texts, and the item
                // whose ResId matches cust.ResIdRef is selected.
                SetList(cbResourceRef, db.ResourceCollection.GetAllWithDefault(SelectResourceText, 
                    NoResourcesAvailable), "ShortName", "ResId", cust.ResIdRef);

                // A null sex clears both buttons. Any non-null value other than Male is shown as
                // female.
                if (cust.IsSexNull)
                {
                    SetRadioBtn(rbSexFemale, 0);
                    SetRadioBtn(rbSexMale, 0);
                }
                else
                {
                    if (cust.Sex == SexEnum.Male)
                    {
                        SetRadioBtn(rbSexMale, 1);
                    }
                    else
                    {
                        SetRadioBtn(rbSexFemale, 1);
                    }
                }

                SetCheckBox(chbNoAdvertising, cust.NoAdvertisingBool);
                SetCheckBox(chbNoSpam, cust.NoSpamBool);

                SetText(txtComments, cust.Comments);

                // load appointment list
                LoadAppointmentList();
            }
		}

		/// <summary>
		/// Setting SelectedIndex to 0 needs cbResourceRef to hold at least one item;
		/// UpdateFormFields fills it with the default entries.
		/// </summary>
		protected override void ClearFormFields()
		{
            SetText(txtName, String.Empty);
            SetText(txtBirthYear, String.Empty);
            SetText(txtSocialSecNo, String.Empty);
            SetText(txtOtherPhone, String.Empty);
            SetText(txtMobilePhone, String.Empty);
            SetText(txtAdr1, String.Empty);
            SetText(txtAdr2, String.Empty);
            SetText(txtAdr3, String.Empty);
            SetText(txtEmail, String.Empty);
            cbResourceRef.SelectedIndex = 0;
            SetRadioBtn(rbSexFemale, 0);
            SetRadioBtn(rbSexMale, 0);
            SetCheckBox(chbNoAdvertising, false);
            SetCheckBox(chbNoSpam, false);
            SetText(txtComments, String.Empty);

            // load appointment list
            LoadAppointmentList();
		}

		/// <summary>
		/// When the panel is disabled it also switches back to the customer info tab, so the next
		/// edit starts there.
		/// </summary>
		protected override void EnableFields(bool enable)
		{
            tabControl1.Enabled = enable;

            // select main tab if disabled
            if (!enable)
            {
                tabControl1.SelectedIndex = 0; //tpMain;
            }
		}

		/// <summary>
		/// Every text value is trimmed before it is stored. Precondition: cbResourceRef has a
		/// selected item, otherwise indexing with SelectedIndex -1 throws.
		/// </summary>
		protected override void UpdateFromForm()
		{
            CustomerRow cust = (CustomerRow)row;

            cust.NameProperCase = txtName.Text.Trim();
            cust.BirthYear = txtBirthYear.Text.Trim();
            cust.SocialSecNo = txtSocialSecNo.Text.Trim();
            cust.MobilePhone = txtMobilePhone.Text.Trim();
            cust.HomePhone = txtOtherPhone.Text.Trim();
            cust.HomeAdr1 = txtAdr1.Text.Trim();
            cust.HomeAdr2 = txtAdr2.Text.Trim();
            cust.HomeAdr3 = txtAdr3.Text.Trim();
            cust.Email = txtEmail.Text.Trim();

            // When neither button is checked, cust.Sex is left as it was; this code never sets it
            // back to null.
            if (rbSexFemale.Checked || rbSexMale.Checked)
            {
                if (rbSexMale.Checked)
                {
                    cust.Sex = SexEnum.Male;
                }
                else
                {
                    cust.Sex = SexEnum.Female;
                }
            }            

            cust.ResIdRef = ((ResourceRow)cbResourceRef.Items[cbResourceRef.SelectedIndex]).ResId;
            cust.NoAdvertisingBool = chbNoAdvertising.Checked;
            cust.NoSpamBool = chbNoSpam.Checked;

            cust.Comments = txtComments.Text.Trim();
		}

        /// <summary>
        /// Opens its own database context and writes back only the loaded booking rows whose
        /// IsModified is true.
        /// </summary>
        private void SaveApptComments()
        {
            using (AdCalDb db = new AdCalDb())
            {
                // update appointment comments if needed
                foreach (ListViewItem item in lvAppointments.Items)
                {
                    AppointmentRow appt = (AppointmentRow)item.Tag;
                    if (appt.IsModified == true)
                    {
                        db.AppointmentCollection.Update(appt);
                    }
                }
            }
        }

		/// <summary>
		/// Returns true only when validation passes and the database update completes; every other
		/// path returns false, so the caller keeps the editor open.
		/// </summary>
		public override bool SaveRow()
		{
			try
			{
				if (ValidateFields())
				{
					UpdateFromForm();
					UpdateDatabase();
					return true;
				}
				else
				{
					// not valid fields
					return false;
				}
			}
            catch (DuplicateCustomerException dce)
            {
                // display existing customer, if user wants
                if (MessageBox.Show(this, String.Format(DublicateContactMsg, dce.existingCustomer.NameProperCase,
                    dce.existingCustomer.MobilePhone), DublicateContactMsgCaption, 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // change edited row, overshadow new customer with existing
                    row = dce.existingCustomer;
                    // The editor now holds the existing customer instead of the new one, and the
                    // form and booking list are reloaded from it. SaveRow still returns false,
                    // because nothing was saved.
                    UpdateFormFields();
                }

                return false;
            }
			catch (Exception ex)
			{
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}
		}

		/// <summary>
		/// The customer is saved first. If Save throws, for example the duplicate-customer
		/// exception handled in SaveRow, no booking comments are written.
		/// </summary>
		protected override void UpdateDatabase()
		{
            using (AdCalDb db = new AdCalDb())
            {
                db.CustomerCollection.Save((CustomerRow)row);

                // SaveApptComments opens a second context of its own while this one is still open.
                SaveApptComments();
            }
		}

		/// <summary>
		/// Formats only the three boxes that were given ProperCase or Address styles in the
		/// constructor.
		/// </summary>
		protected override void FormatTextInput()
		{
			txtName.FormatText();
			txtAdr1.FormatText();
			txtAdr3.FormatText();
		}

        /// <summary>
        /// The prompt must come before the reload, because LoadAppointmentList drops the current
        /// items and, with them, the modified rows; answering No discards those edits.
        /// </summary>
        private void cbApptYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ask user about new comments
            if (IsAppointmentCommentsChanged())
            {
                if (MessageBox.Show(this, "Spara ändrade anteckningar?", "Spara ändringar", MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveApptComments();
                };
            };

            LoadAppointmentList();
        }

        /// <summary>
        /// Both the list and the year selector are disabled while loading; the finally block
        /// restores the cursor and re-enables the year selector on every exit, including the early
        /// return for a null row and the rethrow.
        /// </summary>
        private void LoadAppointmentList()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                lvAppointments.Items.Clear();
                lvAppointments.Enabled = false;
                cbApptYear.Enabled = false;

                if (row == null)
                {
                    return;
                }

                AppointmentRow[] appts;             

                using (AdCalDb db = new AdCalDb())
                {
                    // get appointments, treatments & resources
                    appts = db.AppointmentCollection.GetByCustomerYear((DateTime)cbApptYear.SelectedItem,
                        ((CustomerRow)row).CustId);

                    // These calls fill appt.Treatment and appt.Resource, which the loop below
                    // reads for the second and third columns.
                    db.TreatmentCollection.SetAppointmentTreatments(appts);
                    db.ResourceCollection.SetAppointmentResources(appts);
                }                

                lvAppointments.BeginUpdate();

                foreach (AppointmentRow appt in appts)
                {
                    // skip textnotes
                    if (appt.IsTextNoteBool)
                        continue;

                    ListViewItem item = new ListViewItem(appt.StartTime.ToShortDateString());
                    item.Tag = appt;
                    item.SubItems.Add(appt.Resource.ShortName);
                    item.SubItems.Add(appt.Treatment.Description);
                    lvAppointments.Items.Add(item);
                }

                lvAppointments.EndUpdate();

                // enable appointmentlist if at least one appointment
                if (lvAppointments.Items.Count > 0)
                {
                    lvAppointments.Enabled = true;
                }

                // The list was just rebuilt with no selection, so this empties and disables the
                // comment box.
                UpdateAppointmentComment();
            }
            catch (Exception ex)
            {
                CalUtil.ShowDefaultError(logger, ex);
                throw;
            }
            finally
            {
                Cursor.Current = Cursors.Default;
                cbApptYear.Enabled = true;
            }
        }

        private void lvAppointments_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAppointmentComment();
        }

        /// <summary>
        /// Shows the first selected booking's comment, or empties and disables the box. Its SetText
        /// calls also raise txtApptComments_TextChanged, which the check in that handler treats as
        /// no edit.
        /// </summary>
        private void UpdateAppointmentComment()
        {
            if (lvAppointments.SelectedItems.Count > 0)
            {
                txtApptComments.Enabled = true;
                SetText(txtApptComments, ((AppointmentRow)lvAppointments.SelectedItems[0].Tag).Comments);
            }
            else
            {
                SetText(txtApptComments, "");
                txtApptComments.Enabled = false;
            }
        }
        
        /// <summary>
        /// True as soon as any loaded booking row is flagged, whether or not it is still selected.
        /// </summary>
        private bool IsAppointmentCommentsChanged()
        {
            foreach (ListViewItem item in lvAppointments.Items)
            {
                if (((AppointmentRow)item.Tag).IsModified == true)
                { 
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Ignores changes unless exactly one booking is selected, so clearing the box with no
        /// selection never touches a row.
        /// </summary>
        private void txtApptComments_TextChanged(object sender, EventArgs e)
        {
            // only change comment if only one selection
            if (lvAppointments.SelectedItems.Count == 1)
            {
                AppointmentRow appt = (AppointmentRow)lvAppointments.SelectedItems[0].Tag;
                // Loading a booking's comment through SetText sets the text it already has, which
                // is no edit. The save prompt and SaveApptComments both rely on this flag.
                if (txtApptComments.Text != (appt.Comments == null ? "" : appt.Comments))
                {
                    // The comparison uses the untrimmed text but stores trimmed text. Typing "abc
                    // " over a stored "abc" differs, so "abc" is stored again and the row is
                    // flagged.
                    appt.Comments = txtApptComments.Text.Trim();
                    appt.IsModified = true;
                }
            }
        }

        /// <summary>
        /// Switches to the main tab before focusing, because the name box cannot take focus while
        /// its tab is hidden. The caret is placed after any existing text.
        /// </summary>
        public override void SetFocusOnFirstField()
        {
            tabControl1.SelectedTab = tpMain;
            Select();
            txtName.SelectionStart = txtName.TextLength;
            txtName.Focus();
        }

        /// <summary>
        /// Adds the untrimmed name after the caption with " - " between them; an empty name gives
        /// only the caption.
        /// </summary>
        public override string GetCaptionText()
        {
            if (txtName.Text.Length > 0)
            {
                return (captionText + " - " + txtName.Text);
            }
            return captionText;
        }
	}
}
