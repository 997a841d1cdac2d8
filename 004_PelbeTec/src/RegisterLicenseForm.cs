/*
 * Shows a license registration dialog that loads the current license from the AdCalLicense
 * singleton and lets the user enter a name, organization and serial to activate it. The
 * constructor builds the controls first, then sets button states and focus through updateForm, and
 * then replaces the message texts and several captions with localized strings. OK runs
 * ValidateFields, which needs all three fields to be non-blank after trimming, before passing the
 * trimmed values to RegisterLicense. The dialog closes with DialogResult.OK only when registration
 * succeeds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LorroDor;
using LorroDor.CustomControl;
using System.Resources;
using System.Reflection;

namespace PelbeTec
{
	public class RegisterLicenseForm : System.Windows.Forms.Form
	{
		private LorroDor.CustomControl.CButton btnCancel;
		private LorroDor.CustomControl.CButton btnOk;
		private LorroDor.CustomControl.CGroupBox gbLicenseDetails;
		private LorroDor.CustomControl.CLabel lblSerial;
		private LorroDor.CustomControl.CLabel lblOrganization;
		private LorroDor.CustomControl.CLabel lblName;
		private LorroDor.CustomControl.CTextBox txtSerial;
		private LorroDor.CustomControl.CTextBox txtOrganization;
		private LorroDor.CustomControl.CTextBox txtName;
		private LorroDor.CustomControl.CLabel lblInfo;
		private LorroDor.CustomControl.CButton btnUnregister;
		private LorroDor.CustomControl.CLabel lblSerialMask;
		
		/// <summary>
		/// Swedish defaults; the constructor overwrites each of these pairs from the LicenseStrings
		/// resources.
		/// </summary>
		private string NoNameMsg = "Inget namn angivet.";
		private string NoNameMsgCaption = "Ange namn";

		private string NoOrgMsg = "Organisation ej angivet.";
		private string NoOrgMsgCaption = "Ange organisation";

		private string NoSerialMsg = "Ingen licensnyckel angiven.";
		private string NoSerialMsgCaption = "Ange licensnyckel";

		private string ActivationDoneMsg = "Aktivering av licens slutförd.";
		private string ActivationDoneMsgCaption = "Aktiverad";

		private string ActivationFailMsg = "Ogiltig licens, kunde ej aktivera kalendern.";
		private string ActivationFailCaption = "Aktivering misslyckad";
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public RegisterLicenseForm()		
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, so this setting wins over the Visible value the
			// designer loaded from resources.
			btnUnregister.Visible = Settings.getBool( CalendarSettings.APP_SHOW_UNREGISTER_BUTTON );

			// Needs the controls created by InitializeComponent, so it cannot move above that
			// call.
			updateForm();

            
            ResourceManager rm = new ResourceManager("PelbeTec.LicenseStrings", Assembly.GetExecutingAssembly());
            NoNameMsg = rm.GetString("NoNameMsg");
            NoNameMsgCaption = rm.GetString("NoNameMsgCaption");

            NoOrgMsg = rm.GetString("NoOrgMsg");
            NoOrgMsgCaption = rm.GetString("NoOrgMsgCaption");

            NoSerialMsg = rm.GetString("NoSerialMsg");
            NoSerialMsgCaption = rm.GetString("NoSerialMsgCaption");

            ActivationDoneMsg = rm.GetString("ActivationDoneMsg");
            ActivationDoneMsgCaption = rm.GetString("ActivationDoneMsgCaption");

            ActivationFailMsg = rm.GetString("ActivationFailMsg");
            ActivationFailCaption = rm.GetString("ActivationFailCaption");

            // These lookups replace texts the designer already set, so the LicenseStrings table
            // takes priority over the form's own resources.
            gbLicenseDetails.Text= rm.GetString("gbLicenseDetails.Text");

            lblSerial.Text= rm.GetString("lblSerial.Text");
            lblOrganization.Text= rm.GetString("lblOrganization.Text");
            lblName.Text= rm.GetString("lblName.Text");

            lblInfo.Text= rm.GetString("lblInfo.Text");
            btnUnregister.Text= rm.GetString("btnUnregister.Text");

            lblSerialMask.Text= rm.GetString("lblSerialMask.Text");

            // Replaces the caption set from "$this.Text" in InitializeComponent.
            Text= rm.GetString("RegisterLicenseFormCaption");                  

            

		}
		
		/// <summary>
		/// Copies the stored license into the fields and sets the default buttons. A PRO license
		/// locks all three fields and OK, so Enter triggers Cancel. Any other type leaves the
		/// fields editable, focuses the name field and wires Enter to OK and Esc to Cancel.
		/// </summary>
		private void updateForm()
		{
			AdCalLicense license = AdCalLicense.GetInstance();

			txtName.Text = license.License.User;			
			txtOrganization.Text = license.License.Organization;
			txtSerial.Text = license.License.SerialNumber;			

			// Equals is case-sensitive, so "pro" falls into the editable branch.
			if (license.Type.Equals("PRO"))
			{
				txtName.Enabled = false;
				txtOrganization.Enabled = false;
				txtSerial.Enabled = false;
				btnOk.Enabled = false;
				this.AcceptButton = btnCancel;
				btnCancel.Select();
			}
			else
			{
				// Since a new license have not been registered yet we
				// will clear the displayed license-text.
				if (license.Type.Equals("TRIAL"))
				{
					// Only TRIAL clears the serial; other non-PRO types keep showing the stored
					// one.
					this.txtSerial.Text = "";
				}

				txtName.Select();
				this.AcceptButton = btnOk;
				this.CancelButton = btnCancel;
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(RegisterLicenseForm));
            this.btnCancel = new LorroDor.CustomControl.CButton();
            this.btnOk = new LorroDor.CustomControl.CButton();
            this.gbLicenseDetails = new LorroDor.CustomControl.CGroupBox();
            this.lblSerialMask = new LorroDor.CustomControl.CLabel();
            this.lblSerial = new LorroDor.CustomControl.CLabel();
            this.lblOrganization = new LorroDor.CustomControl.CLabel();
            this.lblName = new LorroDor.CustomControl.CLabel();
            this.txtSerial = new LorroDor.CustomControl.CTextBox();
            this.txtOrganization = new LorroDor.CustomControl.CTextBox();
            this.txtName = new LorroDor.CustomControl.CTextBox();
            this.lblInfo = new LorroDor.CustomControl.CLabel();
            this.btnUnregister = new LorroDor.CustomControl.CButton();
            this.gbLicenseDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
            this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
            this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
            this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
            this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
            this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
            this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
            this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
            this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
            this.btnCancel.Text = resources.GetString("btnCancel.Text");
            this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
            this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleDescription = resources.GetString("btnOk.AccessibleDescription");
            this.btnOk.AccessibleName = resources.GetString("btnOk.AccessibleName");
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
            this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
            this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
            this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
            this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
            this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
            this.btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.ImageAlign")));
            this.btnOk.ImageIndex = ((int)(resources.GetObject("btnOk.ImageIndex")));
            this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
            this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
            this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
            this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
            this.btnOk.Text = resources.GetString("btnOk.Text");
            this.btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.TextAlign")));
            this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gbLicenseDetails
            // 
            this.gbLicenseDetails.AccessibleDescription = resources.GetString("gbLicenseDetails.AccessibleDescription");
            this.gbLicenseDetails.AccessibleName = resources.GetString("gbLicenseDetails.AccessibleName");
            this.gbLicenseDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbLicenseDetails.Anchor")));
            this.gbLicenseDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbLicenseDetails.BackgroundImage")));
            this.gbLicenseDetails.Controls.Add(this.lblSerialMask);
            this.gbLicenseDetails.Controls.Add(this.lblSerial);
            this.gbLicenseDetails.Controls.Add(this.lblOrganization);
            this.gbLicenseDetails.Controls.Add(this.lblName);
            this.gbLicenseDetails.Controls.Add(this.txtSerial);
            this.gbLicenseDetails.Controls.Add(this.txtOrganization);
            this.gbLicenseDetails.Controls.Add(this.txtName);
            this.gbLicenseDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbLicenseDetails.Dock")));
            this.gbLicenseDetails.Enabled = ((bool)(resources.GetObject("gbLicenseDetails.Enabled")));
            this.gbLicenseDetails.Font = ((System.Drawing.Font)(resources.GetObject("gbLicenseDetails.Font")));
            this.gbLicenseDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbLicenseDetails.ImeMode")));
            this.gbLicenseDetails.Location = ((System.Drawing.Point)(resources.GetObject("gbLicenseDetails.Location")));
            this.gbLicenseDetails.Name = "gbLicenseDetails";
            this.gbLicenseDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbLicenseDetails.RightToLeft")));
            this.gbLicenseDetails.Size = ((System.Drawing.Size)(resources.GetObject("gbLicenseDetails.Size")));
            this.gbLicenseDetails.TabIndex = ((int)(resources.GetObject("gbLicenseDetails.TabIndex")));
            this.gbLicenseDetails.TabStop = false;
            this.gbLicenseDetails.Text = resources.GetString("gbLicenseDetails.Text");
            this.gbLicenseDetails.Visible = ((bool)(resources.GetObject("gbLicenseDetails.Visible")));
            // 
            // lblSerialMask
            // 
            this.lblSerialMask.AccessibleDescription = resources.GetString("lblSerialMask.AccessibleDescription");
            this.lblSerialMask.AccessibleName = resources.GetString("lblSerialMask.AccessibleName");
            this.lblSerialMask.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSerialMask.Anchor")));
            this.lblSerialMask.AutoSize = ((bool)(resources.GetObject("lblSerialMask.AutoSize")));
            this.lblSerialMask.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSerialMask.Dock")));
            this.lblSerialMask.Enabled = ((bool)(resources.GetObject("lblSerialMask.Enabled")));
            this.lblSerialMask.Font = ((System.Drawing.Font)(resources.GetObject("lblSerialMask.Font")));
            this.lblSerialMask.Image = ((System.Drawing.Image)(resources.GetObject("lblSerialMask.Image")));
            this.lblSerialMask.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSerialMask.ImageAlign")));
            this.lblSerialMask.ImageIndex = ((int)(resources.GetObject("lblSerialMask.ImageIndex")));
            this.lblSerialMask.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSerialMask.ImeMode")));
            this.lblSerialMask.Location = ((System.Drawing.Point)(resources.GetObject("lblSerialMask.Location")));
            this.lblSerialMask.Name = "lblSerialMask";
            this.lblSerialMask.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSerialMask.RightToLeft")));
            this.lblSerialMask.Size = ((System.Drawing.Size)(resources.GetObject("lblSerialMask.Size")));
            this.lblSerialMask.TabIndex = ((int)(resources.GetObject("lblSerialMask.TabIndex")));
            this.lblSerialMask.Text = resources.GetString("lblSerialMask.Text");
            this.lblSerialMask.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSerialMask.TextAlign")));
            this.lblSerialMask.Visible = ((bool)(resources.GetObject("lblSerialMask.Visible")));
            // 
            // lblSerial
            // 
            this.lblSerial.AccessibleDescription = resources.GetString("lblSerial.AccessibleDescription");
            this.lblSerial.AccessibleName = resources.GetString("lblSerial.AccessibleName");
            this.lblSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblSerial.Anchor")));
            this.lblSerial.AutoSize = ((bool)(resources.GetObject("lblSerial.AutoSize")));
            this.lblSerial.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblSerial.Dock")));
            this.lblSerial.Enabled = ((bool)(resources.GetObject("lblSerial.Enabled")));
            this.lblSerial.Font = ((System.Drawing.Font)(resources.GetObject("lblSerial.Font")));
            this.lblSerial.Image = ((System.Drawing.Image)(resources.GetObject("lblSerial.Image")));
            this.lblSerial.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSerial.ImageAlign")));
            this.lblSerial.ImageIndex = ((int)(resources.GetObject("lblSerial.ImageIndex")));
            this.lblSerial.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblSerial.ImeMode")));
            this.lblSerial.Location = ((System.Drawing.Point)(resources.GetObject("lblSerial.Location")));
            this.lblSerial.Name = "lblSerial";
            this.lblSerial.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblSerial.RightToLeft")));
            this.lblSerial.Size = ((System.Drawing.Size)(resources.GetObject("lblSerial.Size")));
            this.lblSerial.TabIndex = ((int)(resources.GetObject("lblSerial.TabIndex")));
            this.lblSerial.Text = resources.GetString("lblSerial.Text");
            this.lblSerial.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblSerial.TextAlign")));
            this.lblSerial.Visible = ((bool)(resources.GetObject("lblSerial.Visible")));
            // 
            // lblOrganization
            // 
            this.lblOrganization.AccessibleDescription = resources.GetString("lblOrganization.AccessibleDescription");
            this.lblOrganization.AccessibleName = resources.GetString("lblOrganization.AccessibleName");
            this.lblOrganization.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblOrganization.Anchor")));
            this.lblOrganization.AutoSize = ((bool)(resources.GetObject("lblOrganization.AutoSize")));
            this.lblOrganization.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblOrganization.Dock")));
            this.lblOrganization.Enabled = ((bool)(resources.GetObject("lblOrganization.Enabled")));
            this.lblOrganization.Font = ((System.Drawing.Font)(resources.GetObject("lblOrganization.Font")));
            this.lblOrganization.Image = ((System.Drawing.Image)(resources.GetObject("lblOrganization.Image")));
            this.lblOrganization.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOrganization.ImageAlign")));
            this.lblOrganization.ImageIndex = ((int)(resources.GetObject("lblOrganization.ImageIndex")));
            this.lblOrganization.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblOrganization.ImeMode")));
            this.lblOrganization.Location = ((System.Drawing.Point)(resources.GetObject("lblOrganization.Location")));
            this.lblOrganization.Name = "lblOrganization";
            this.lblOrganization.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblOrganization.RightToLeft")));
            this.lblOrganization.Size = ((System.Drawing.Size)(resources.GetObject("lblOrganization.Size")));
            this.lblOrganization.TabIndex = ((int)(resources.GetObject("lblOrganization.TabIndex")));
            this.lblOrganization.Text = resources.GetString("lblOrganization.Text");
            this.lblOrganization.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblOrganization.TextAlign")));
            this.lblOrganization.Visible = ((bool)(resources.GetObject("lblOrganization.Visible")));
            // 
            // lblName
            // 
            this.lblName.AccessibleDescription = resources.GetString("lblName.AccessibleDescription");
            this.lblName.AccessibleName = resources.GetString("lblName.AccessibleName");
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblName.Anchor")));
            this.lblName.AutoSize = ((bool)(resources.GetObject("lblName.AutoSize")));
            this.lblName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblName.Dock")));
            this.lblName.Enabled = ((bool)(resources.GetObject("lblName.Enabled")));
            this.lblName.Font = ((System.Drawing.Font)(resources.GetObject("lblName.Font")));
            this.lblName.Image = ((System.Drawing.Image)(resources.GetObject("lblName.Image")));
            this.lblName.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblName.ImageAlign")));
            this.lblName.ImageIndex = ((int)(resources.GetObject("lblName.ImageIndex")));
            this.lblName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblName.ImeMode")));
            this.lblName.Location = ((System.Drawing.Point)(resources.GetObject("lblName.Location")));
            this.lblName.Name = "lblName";
            this.lblName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblName.RightToLeft")));
            this.lblName.Size = ((System.Drawing.Size)(resources.GetObject("lblName.Size")));
            this.lblName.TabIndex = ((int)(resources.GetObject("lblName.TabIndex")));
            this.lblName.Text = resources.GetString("lblName.Text");
            this.lblName.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblName.TextAlign")));
            this.lblName.Visible = ((bool)(resources.GetObject("lblName.Visible")));
            // 
            // txtSerial
            // 
            this.txtSerial.AccessibleDescription = resources.GetString("txtSerial.AccessibleDescription");
            this.txtSerial.AccessibleName = resources.GetString("txtSerial.AccessibleName");
            this.txtSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtSerial.Anchor")));
            this.txtSerial.AutoSize = ((bool)(resources.GetObject("txtSerial.AutoSize")));
            this.txtSerial.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtSerial.BackgroundImage")));
            this.txtSerial.BlockSqlChars = false;
            this.txtSerial.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtSerial.Dock")));
            this.txtSerial.Enabled = ((bool)(resources.GetObject("txtSerial.Enabled")));
            this.txtSerial.Font = ((System.Drawing.Font)(resources.GetObject("txtSerial.Font")));
            this.txtSerial.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtSerial.ImeMode")));
            this.txtSerial.Location = ((System.Drawing.Point)(resources.GetObject("txtSerial.Location")));
            this.txtSerial.MaxLength = ((int)(resources.GetObject("txtSerial.MaxLength")));
            this.txtSerial.Multiline = ((bool)(resources.GetObject("txtSerial.Multiline")));
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.PasswordChar = ((char)(resources.GetObject("txtSerial.PasswordChar")));
            this.txtSerial.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtSerial.RightToLeft")));
            this.txtSerial.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtSerial.ScrollBars")));
            this.txtSerial.Size = ((System.Drawing.Size)(resources.GetObject("txtSerial.Size")));
            this.txtSerial.TabIndex = ((int)(resources.GetObject("txtSerial.TabIndex")));
            this.txtSerial.Text = resources.GetString("txtSerial.Text");
            this.txtSerial.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtSerial.TextAlign")));
            this.txtSerial.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.None;
            this.txtSerial.Visible = ((bool)(resources.GetObject("txtSerial.Visible")));
            this.txtSerial.WordWrap = ((bool)(resources.GetObject("txtSerial.WordWrap")));
            // 
            // txtOrganization
            // 
            this.txtOrganization.AccessibleDescription = resources.GetString("txtOrganization.AccessibleDescription");
            this.txtOrganization.AccessibleName = resources.GetString("txtOrganization.AccessibleName");
            this.txtOrganization.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtOrganization.Anchor")));
            this.txtOrganization.AutoSize = ((bool)(resources.GetObject("txtOrganization.AutoSize")));
            this.txtOrganization.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtOrganization.BackgroundImage")));
            this.txtOrganization.BlockSqlChars = false;
            this.txtOrganization.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtOrganization.Dock")));
            this.txtOrganization.Enabled = ((bool)(resources.GetObject("txtOrganization.Enabled")));
            this.txtOrganization.Font = ((System.Drawing.Font)(resources.GetObject("txtOrganization.Font")));
            this.txtOrganization.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtOrganization.ImeMode")));
            this.txtOrganization.Location = ((System.Drawing.Point)(resources.GetObject("txtOrganization.Location")));
            this.txtOrganization.MaxLength = ((int)(resources.GetObject("txtOrganization.MaxLength")));
            this.txtOrganization.Multiline = ((bool)(resources.GetObject("txtOrganization.Multiline")));
            this.txtOrganization.Name = "txtOrganization";
            this.txtOrganization.PasswordChar = ((char)(resources.GetObject("txtOrganization.PasswordChar")));
            this.txtOrganization.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtOrganization.RightToLeft")));
            this.txtOrganization.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtOrganization.ScrollBars")));
            this.txtOrganization.Size = ((System.Drawing.Size)(resources.GetObject("txtOrganization.Size")));
            this.txtOrganization.TabIndex = ((int)(resources.GetObject("txtOrganization.TabIndex")));
            this.txtOrganization.Text = resources.GetString("txtOrganization.Text");
            this.txtOrganization.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtOrganization.TextAlign")));
            this.txtOrganization.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.None;
            this.txtOrganization.Visible = ((bool)(resources.GetObject("txtOrganization.Visible")));
            this.txtOrganization.WordWrap = ((bool)(resources.GetObject("txtOrganization.WordWrap")));
            // 
            // txtName
            // 
            this.txtName.AccessibleDescription = resources.GetString("txtName.AccessibleDescription");
            this.txtName.AccessibleName = resources.GetString("txtName.AccessibleName");
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtName.Anchor")));
            this.txtName.AutoSize = ((bool)(resources.GetObject("txtName.AutoSize")));
            this.txtName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtName.BackgroundImage")));
            this.txtName.BlockSqlChars = false;
            this.txtName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtName.Dock")));
            this.txtName.Enabled = ((bool)(resources.GetObject("txtName.Enabled")));
            this.txtName.Font = ((System.Drawing.Font)(resources.GetObject("txtName.Font")));
            this.txtName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtName.ImeMode")));
            this.txtName.Location = ((System.Drawing.Point)(resources.GetObject("txtName.Location")));
            this.txtName.MaxLength = ((int)(resources.GetObject("txtName.MaxLength")));
            this.txtName.Multiline = ((bool)(resources.GetObject("txtName.Multiline")));
            this.txtName.Name = "txtName";
            this.txtName.PasswordChar = ((char)(resources.GetObject("txtName.PasswordChar")));
            this.txtName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtName.RightToLeft")));
            this.txtName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtName.ScrollBars")));
            this.txtName.Size = ((System.Drawing.Size)(resources.GetObject("txtName.Size")));
            this.txtName.TabIndex = ((int)(resources.GetObject("txtName.TabIndex")));
            this.txtName.Text = resources.GetString("txtName.Text");
            this.txtName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtName.TextAlign")));
            this.txtName.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.None;
            this.txtName.Visible = ((bool)(resources.GetObject("txtName.Visible")));
            this.txtName.WordWrap = ((bool)(resources.GetObject("txtName.WordWrap")));
            // 
            // lblInfo
            // 
            this.lblInfo.AccessibleDescription = resources.GetString("lblInfo.AccessibleDescription");
            this.lblInfo.AccessibleName = resources.GetString("lblInfo.AccessibleName");
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblInfo.Anchor")));
            this.lblInfo.AutoSize = ((bool)(resources.GetObject("lblInfo.AutoSize")));
            this.lblInfo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblInfo.Dock")));
            this.lblInfo.Enabled = ((bool)(resources.GetObject("lblInfo.Enabled")));
            this.lblInfo.Font = ((System.Drawing.Font)(resources.GetObject("lblInfo.Font")));
            this.lblInfo.Image = ((System.Drawing.Image)(resources.GetObject("lblInfo.Image")));
            this.lblInfo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfo.ImageAlign")));
            this.lblInfo.ImageIndex = ((int)(resources.GetObject("lblInfo.ImageIndex")));
            this.lblInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblInfo.ImeMode")));
            this.lblInfo.Location = ((System.Drawing.Point)(resources.GetObject("lblInfo.Location")));
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblInfo.RightToLeft")));
            this.lblInfo.Size = ((System.Drawing.Size)(resources.GetObject("lblInfo.Size")));
            this.lblInfo.TabIndex = ((int)(resources.GetObject("lblInfo.TabIndex")));
            this.lblInfo.Text = resources.GetString("lblInfo.Text");
            this.lblInfo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblInfo.TextAlign")));
            this.lblInfo.Visible = ((bool)(resources.GetObject("lblInfo.Visible")));
            // 
            // btnUnregister
            // 
            this.btnUnregister.AccessibleDescription = resources.GetString("btnUnregister.AccessibleDescription");
            this.btnUnregister.AccessibleName = resources.GetString("btnUnregister.AccessibleName");
            this.btnUnregister.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnUnregister.Anchor")));
            this.btnUnregister.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUnregister.BackgroundImage")));
            this.btnUnregister.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnUnregister.Dock")));
            this.btnUnregister.Enabled = ((bool)(resources.GetObject("btnUnregister.Enabled")));
            this.btnUnregister.Font = ((System.Drawing.Font)(resources.GetObject("btnUnregister.Font")));
            this.btnUnregister.Image = ((System.Drawing.Image)(resources.GetObject("btnUnregister.Image")));
            this.btnUnregister.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnregister.ImageAlign")));
            this.btnUnregister.ImageIndex = ((int)(resources.GetObject("btnUnregister.ImageIndex")));
            this.btnUnregister.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnUnregister.ImeMode")));
            this.btnUnregister.Location = ((System.Drawing.Point)(resources.GetObject("btnUnregister.Location")));
            this.btnUnregister.Name = "btnUnregister";
            this.btnUnregister.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnUnregister.RightToLeft")));
            this.btnUnregister.Size = ((System.Drawing.Size)(resources.GetObject("btnUnregister.Size")));
            this.btnUnregister.TabIndex = ((int)(resources.GetObject("btnUnregister.TabIndex")));
            this.btnUnregister.Text = resources.GetString("btnUnregister.Text");
            this.btnUnregister.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUnregister.TextAlign")));
            this.btnUnregister.Visible = ((bool)(resources.GetObject("btnUnregister.Visible")));
            this.btnUnregister.Click += new System.EventHandler(this.btnUnregister_Click);
            // 
            // RegisterLicenseForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.btnUnregister);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.gbLicenseDetails);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "RegisterLicenseForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.gbLicenseDetails.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region [ Events and event handling code ]
		/// <summary>
		/// Validation warnings and a failed registration both leave the dialog open, so the user
		/// can correct the input and try again.
		/// </summary>
		private void btnOk_Click(object sender, System.EventArgs e)
		{
		
			if (ValidateFields())
			{
				if (AdCalLicense.GetInstance().RegisterLicense(txtName.Text.Trim(), txtOrganization.Text.Trim(),txtSerial.Text.Trim()))
				{
					this.ShowInfo(ActivationDoneMsg, ActivationDoneMsgCaption);
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{
					this.ShowWarn(ActivationFailMsg, ActivationFailCaption);
				}
			}
		}

		private void ShowWarn( string text, string caption )
		{			
			MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		private void ShowInfo( string text, string caption )
		{			
			MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Checks run in the order name, organization, serial and stop at the first blank one, so
		/// only one warning shows per click. Whitespace-only input counts as blank.
		/// </summary>
		private bool ValidateFields()
		{
			if ( txtName.Text.Trim().Length == 0)
			{				
				ShowWarn(NoNameMsg, NoNameMsgCaption);
				return false;
			}
				
			if ( txtOrganization.Text.Trim().Length == 0)
			{				
                ShowWarn(NoOrgMsg, NoOrgMsgCaption);
				return false;
			}
			
			if ( txtSerial.Text.Trim().Length == 0)
			{				
                ShowWarn(NoSerialMsg, NoSerialMsgCaption);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Closes without setting DialogResult explicitly, unlike a successful OK.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Calls the static unregister only; the dialog stays open with its current field contents.
		/// </summary>
		private void btnUnregister_Click(object sender, EventArgs e)
		{
			AdCalLicense.UnregisterLicense();			
		}
		#endregion		
	}
}
