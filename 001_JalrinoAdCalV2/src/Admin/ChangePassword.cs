/*
 * A fixed dialog that replaces one stored signature, either the admin one or the power-user one,
 * chosen through PasswordType before the form is shown. The constructor fills the labels and
 * message texts from the Admin resource set and wires each text box so that the first edit makes
 * Ok the default button. Pressing Ok reads the current signature of the chosen kind from Security
 * and checks the three fields against it. Only when all checks pass does it store the trimmed new
 * signature, report success and close. An exception on that path is logged and shown through
 * CalUtil.ShowDefaultError rather than propagating.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using Jalrino.AdCalV2.Util;
using LorroDor.CustomControl;

namespace Jalrino.AdCalV2.Admin
{
    public class ChangePassword : System.Windows.Forms.Form
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(ChangePassword));
        private static System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Admin);

        private System.Windows.Forms.Panel pnlBotton;
        private CButton btnCancel;
        private CButton btnOk;
        private CLabel lblOldPw;
        private CLabel lblNewSignatureAgain;
        private CTextBox txtOldPassword;
        private CTextBox txtNewPassword;
        private CTextBox txtVerifyNewPassword;
        private CLabel lblNewSignature;

        /// <summary>
        /// Window captions for the two signature kinds. These defaults are static, so the resource
        /// lookups in every constructor overwrite them for all instances, and the last form built
        /// decides the texts every open form uses.
        /// </summary>
        private static string changeAdminSignatureCaption = "Ändra Admin-signatur";
        private static string changePowerSignatureCaption = "Ändra Receptions-signatur";


        /// <summary>
        /// Texts and captions for the Show...Message helpers, replaced from resources in the
        /// constructor just like the captions above.
        /// </summary>
        private static string newSignatureSavedText = "Ny signatur har sparats.";
        private static string newSignatureSavedCaption = "Signatur ändrad";
        private static string signNotSameAsVerifiedText = "Ny signatur stämmer inte med verifierad ny signatur.";
        private static string signNotSameAsVerifiedCaption = "Fel vid verifiering";
        private static string signWrongText = "Fel signatur, ändra gammal signatur och försök igen.";
        private static string signWrongCaption = "Fel signatur";
        private static string signNotValidText = "Felaktig ny signatur, ange minst fyra tecken.";
        private static string signNotValidCaption = "Felaktig signatur";

        /// <summary>
        /// Selects which stored signature the dialog changes; every value other than Admin is
        /// handled as the power-user signature.
        /// </summary>
        public enum Password
        {
            Admin,
            PowerUser
        }


        private Password password;
        /// <summary>
        /// Assigning this stores the kind and retitles the window, and the attribute keeps the
        /// designer from writing it into generated code. Until it is assigned, the field holds
        /// Admin, the first enum member, but the caption keeps the designer's text, because
        /// InitForm runs only from this setter.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Password PasswordType
        {
            get { return password; }
            set
            {
                password = value;
                this.InitForm();
            }
        }

        private void InitForm()
        {
            if (password == Password.Admin)
                this.Text = changeAdminSignatureCaption;
            else
                this.Text = changePowerSignatureCaption;
        }

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first, since every following line uses controls it creates.
        /// </summary>
        public ChangePassword()
        {
            InitializeComponent();

            this.lblNewSignature.Text = ResUtil.GetResourceString("lblNewSignature", resMgr);
            this.lblNewSignatureAgain.Text = ResUtil.GetResourceString("lblNewSignatureAgain", resMgr);
            this.lblOldPw.Text = ResUtil.GetResourceString("lblOldPw", resMgr);
            this.btnOk.Text = ResUtil.GetResourceString("btnOk", resMgr);
            this.btnCancel.Text = ResUtil.GetResourceString("btnCancel", resMgr);

            changeAdminSignatureCaption = ResUtil.GetResourceString("changeAdminSignatureCaption", resMgr);
            changePowerSignatureCaption = ResUtil.GetResourceString("changePowerSignatureCaption", resMgr);


            newSignatureSavedText = ResUtil.GetResourceString("newSignatureSavedText", resMgr);
            newSignatureSavedCaption = ResUtil.GetResourceString("newSignatureSavedCaption", resMgr);
            signNotSameAsVerifiedText = ResUtil.GetResourceString("signNotSameAsVerifiedText", resMgr);
            signNotSameAsVerifiedCaption = ResUtil.GetResourceString("signNotSameAsVerifiedCaption", resMgr);
            signWrongText = ResUtil.GetResourceString("signWrongText", resMgr);
            signWrongCaption = ResUtil.GetResourceString("signWrongCaption", resMgr);
            signNotValidText = ResUtil.GetResourceString("signNotValidText", resMgr);
            signNotValidCaption = ResUtil.GetResourceString("signNotValidCaption", resMgr);
            // Cancel starts as both the Accept and the Cancel button, so pressing Enter on an
            // untouched form dismisses it rather than submitting.
            this.SetCancelBtnAsDefault();
            this.txtOldPassword.Focus();
            // The handlers are attached after InitializeComponent has set the boxes' initial text,
            // so only later edits make Ok the default. Nothing ever switches the default back to
            // Cancel.
            this.txtOldPassword.TextChanged += new System.EventHandler(this.FormField_TextChanged);
            this.txtNewPassword.TextChanged += new System.EventHandler(this.FormField_TextChanged);
            this.txtVerifyNewPassword.TextChanged += new System.EventHandler(this.FormField_TextChanged);
        }

        /// <summary>
        /// Enter and Escape both trigger Cancel.
        /// </summary>
        private void SetCancelBtnAsDefault()
        {
            AcceptButton = btnCancel;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Enter now triggers Ok while Escape still triggers Cancel.
        /// </summary>
        private void SetOkBtnAsDefault()
        {
            CancelButton = btnCancel;
            AcceptButton = btnOk;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBotton = new System.Windows.Forms.Panel();
            this.btnOk = new LorroDor.CustomControl.CButton();
            this.btnCancel = new LorroDor.CustomControl.CButton();
            this.lblOldPw = new LorroDor.CustomControl.CLabel();
            this.txtOldPassword = new LorroDor.CustomControl.CTextBox();
            this.txtNewPassword = new LorroDor.CustomControl.CTextBox();
            this.lblNewSignatureAgain = new LorroDor.CustomControl.CLabel();
            this.txtVerifyNewPassword = new LorroDor.CustomControl.CTextBox();
            this.lblNewSignature = new LorroDor.CustomControl.CLabel();
            this.pnlBotton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnOk,
            this.btnCancel});
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 119);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(264, 32);
            this.pnlBotton.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnOk.Location = new System.Drawing.Point(88, 2);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(80, 24);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "&Ok";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.Location = new System.Drawing.Point(176, 2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Avbryt";
            // 
            // lblOldPw
            // 
            this.lblOldPw.Location = new System.Drawing.Point(8, 10);
            this.lblOldPw.Name = "lblOldPw";
            this.lblOldPw.Size = new System.Drawing.Size(96, 16);
            this.lblOldPw.TabIndex = 5;
            this.lblOldPw.Text = "Gammal signatur:";
            // 
            // txtOldPassword
            // 
            this.txtOldPassword.Location = new System.Drawing.Point(104, 8);
            this.txtOldPassword.Name = "txtOldPassword";
            this.txtOldPassword.PasswordChar = '*';
            this.txtOldPassword.Size = new System.Drawing.Size(152, 20);
            this.txtOldPassword.TabIndex = 0;
            this.txtOldPassword.Text = "";
            this.txtOldPassword.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.String;
            // 
            // txtNewPassword
            // 
            this.txtNewPassword.Location = new System.Drawing.Point(104, 48);
            this.txtNewPassword.Name = "txtNewPassword";
            this.txtNewPassword.PasswordChar = '*';
            this.txtNewPassword.Size = new System.Drawing.Size(152, 20);
            this.txtNewPassword.TabIndex = 1;
            this.txtNewPassword.Text = "";
            this.txtNewPassword.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.String;
            // 
            // lblNewSignatureAgain
            // 
            this.lblNewSignatureAgain.Location = new System.Drawing.Point(8, 82);
            this.lblNewSignatureAgain.Name = "lblNewSignatureAgain";
            this.lblNewSignatureAgain.Size = new System.Drawing.Size(88, 16);
            this.lblNewSignatureAgain.TabIndex = 9;
            this.lblNewSignatureAgain.Text = "Ny igen:";
            // 
            // txtVerifyNewPassword
            // 
            this.txtVerifyNewPassword.Location = new System.Drawing.Point(104, 80);
            this.txtVerifyNewPassword.Name = "txtVerifyNewPassword";
            this.txtVerifyNewPassword.PasswordChar = '*';
            this.txtVerifyNewPassword.Size = new System.Drawing.Size(152, 20);
            this.txtVerifyNewPassword.TabIndex = 2;
            this.txtVerifyNewPassword.Text = "";
            this.txtVerifyNewPassword.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.String;
            // 
            // lblNewSignature
            // 
            this.lblNewSignature.Location = new System.Drawing.Point(8, 50);
            this.lblNewSignature.Name = "lblNewSignature";
            this.lblNewSignature.Size = new System.Drawing.Size(88, 16);
            this.lblNewSignature.TabIndex = 10;
            this.lblNewSignature.Text = "Ny signatur:";
            // 
            // ChangePassword
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(264, 151);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.lblNewSignature,
            this.lblNewSignatureAgain,
            this.txtVerifyNewPassword,
            this.txtNewPassword,
            this.lblOldPw,
            this.txtOldPassword,
            this.pnlBotton});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ändra signatur";
            this.pnlBotton.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Private helper methods

        /// <summary>
        /// Only a successful validation stores the signature and closes the form. On a failed check
        /// the validator has already shown its message and focused the field to correct, and the
        /// dialog stays open for another try.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this.password == Password.Admin)
                {
                    if (this.ValidateAdmin())
                    {
                        // The stored value is the trimmed text, so an entry of "  abcd " is saved
                        // as "abcd"; the power-user branch below does the same.
                        Security.GetInstance().SetAdminSignature(txtNewPassword.Text.Trim());
                        this.ShowPasswordShangedMessage();
                        this.Close();
                    }
                }
                else if (this.ValidatePowerUser())
                {
                    Security.GetInstance().SetPowerUserSignature(txtNewPassword.Text.Trim());
                    this.ShowPasswordShangedMessage();
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                CalUtil.ShowDefaultError(logger, ex);
            }
        }

        /// <summary>
        /// Returns true only when all three checks pass, in this order: old signature, length of
        /// the new one, then match with the verification box. The first failure shows its message,
        /// focuses the box to fix and returns false. Both sides of every comparison are trimmed and
        /// compared case-sensitively with Equals. An exception, such as a null oldSignature
        /// reaching Trim, is shown and yields false.
        /// </summary>
        private bool ValidateSignature(string oldSignature)
        {
            try
            {
                Security securityInstance = Security.GetInstance();

                // The old field is accepted if it matches either the current signature of the
                // chosen kind or the root user signature from Security.
                if (!oldSignature.Trim().Equals(txtOldPassword.Text.Trim()) &&
                    !securityInstance.GetRootUserSignature().Equals(txtOldPassword.Text.Trim()))
                {
                    this.ShowWrongPasswordMessage();
                    this.txtOldPassword.Focus();
                    return false;
                }
                else if (txtNewPassword.Text.Trim().Length < 4)
                {
                    // Example: a new entry of " abc " trims to three characters and is rejected
                    // here, while "abcd" goes on to the verification check.
                    this.ShowPasswordEmptyMessage();
                    this.txtNewPassword.Focus();
                    return false;
                }
                else if (!txtNewPassword.Text.Trim().Equals(txtVerifyNewPassword.Text.Trim()))
                {
                    this.ShowNotSamePasswordMessage();
                    this.txtNewPassword.Focus();
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                CalUtil.ShowDefaultError(logger, ex);
                return false;
            }
        }

        /// <summary>
        /// Checks the form against the current admin signature. Because this method has its own
        /// catch, an exception from Security is shown here and the click handler simply sees false.
        /// </summary>
        private bool ValidateAdmin()
        {
            try
            {
                Security securityInstance = Security.GetInstance();
                string oldSignature = securityInstance.GetAdminSignature();
                return this.ValidateSignature(oldSignature);
            }
            catch (Exception ex)
            {
                CalUtil.ShowDefaultError(logger, ex);
                return false;
            }
        }

        private void ShowPasswordShangedMessage()
        {
            System.Windows.Forms.MessageBox.Show(this,
                newSignatureSavedText,
                newSignatureSavedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }

        private void ShowNotSamePasswordMessage()
        {
            System.Windows.Forms.MessageBox.Show(this,
                signNotSameAsVerifiedText,
                signNotSameAsVerifiedCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        private void ShowWrongPasswordMessage()
        {
            System.Windows.Forms.MessageBox.Show(this,
                signWrongText,
                signWrongCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        private void ShowPasswordEmptyMessage()
        {
            System.Windows.Forms.MessageBox.Show(this,
                signNotValidText,
                signNotValidCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Same as ValidateAdmin, but compares against the power-user signature.
        /// </summary>
        private bool ValidatePowerUser()
        {
            try
            {
                Security securityInstance = Security.GetInstance();
                string oldSignature = securityInstance.GetPowerUserSignature();
                return this.ValidateSignature(oldSignature);
            }
            catch (Exception ex)
            {
                CalUtil.ShowDefaultError(logger, ex);
                return false;
            }
        }

        /// <summary>
        /// Shared by all three text boxes, so the first edit in any of them makes Ok the default.
        /// </summary>
        private void FormField_TextChanged(object sender, EventArgs e)
        {
            this.SetOkBtnAsDefault();
        }

        #endregion
    }
}
