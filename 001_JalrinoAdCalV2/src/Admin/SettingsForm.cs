/*
 * Shows a fixed dialog for changing the admin and power-user passwords and for switching security
 * on or off. The constructor builds the controls and then replaces their designer texts with
 * strings from the Admin resource manager. It then calls SetActiveSecrityBtnText, so the toggle
 * button and the status label match the current Security state. The toggle handler flips the
 * shared Security instance and refreshes those same two controls. Each password button opens a
 * ChangePassword dialog set to its password kind.
 */
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Admin
{
    public class SettingsForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Panel pnlBotton;
        private LorroDor.CustomControl.CButton btnActivateSecurity;
        private LorroDor.CustomControl.CButton btnChangeAdminPw;
        private LorroDor.CustomControl.CButton btnChangePowerUserPw;
        private LorroDor.CustomControl.CLabel lblAdminSignatureInfo;
        private LorroDor.CustomControl.CLabel lblSecurityActiveInfo;
        private LorroDor.CustomControl.CLabel lblActive;
        private LorroDor.CustomControl.CButton btnClose;
        private LorroDor.CustomControl.CGroupBox gbChangeAdminSignature;
        private LorroDor.CustomControl.CGroupBox gbSecurity;
        /// <summary>
        /// These four texts are fallbacks. The constructor overwrites them from resources, and
        /// SetActiveSecrityBtnText chooses between the two pairs depending on whether security is
        /// active.
        /// </summary>
        private string ActivateSecurityBtnText = "Aktivera...";
        private string DeActivateSecurityBtnText = "Avaktivera...";
        private string NotActiveInfoText = "Ej aktiv";
        private string ActiveInfoText = "Aktiv";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public SettingsForm()
        {
            InitializeComponent();

            // This must run after InitializeComponent, because the designer assigns default texts
            // to the same controls. Done in the other order, the built-in texts would win.
            System.Resources.ResourceManager oResMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Admin);
            this.ActivateSecurityBtnText = ResUtil.GetResourceString("ActivateSecurityBtnText", oResMgr);
            this.DeActivateSecurityBtnText = ResUtil.GetResourceString("DeActivateSecurityBtnText", oResMgr);
            this.NotActiveInfoText = ResUtil.GetResourceString("NotActiveInfoText", oResMgr);
            this.ActiveInfoText = ResUtil.GetResourceString("ActiveInfoText", oResMgr);

            this.gbChangeAdminSignature.Text = ResUtil.GetResourceString("gbChangeAdminSignature", oResMgr);
            this.gbSecurity.Text = ResUtil.GetResourceString("gbSecurity", oResMgr);
            this.btnClose.Text = ResUtil.GetResourceString("btnClose", oResMgr);
            this.btnChangeAdminPw.Text = ResUtil.GetResourceString("btnChangeAdminPw", oResMgr);
            this.btnChangePowerUserPw.Text = ResUtil.GetResourceString("btnChangePowerUserPw", oResMgr);
            this.lblAdminSignatureInfo.Text = ResUtil.GetResourceString("lblAdminSignatureInfo", oResMgr);
            this.lblSecurityActiveInfo.Text = ResUtil.GetResourceString("lblSecurityActiveInfo", oResMgr);
            this.Text = ResUtil.GetResourceString("SettingsFormCaption", oResMgr);

            // Runs only after the resource strings are loaded, so the button and the label get
            // translated texts for the current state rather than the field defaults.
            SetActiveSecrityBtnText();

            // Escape now closes the form through btnClose.
            this.CancelButton = this.btnClose;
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
            this.btnClose = new LorroDor.CustomControl.CButton();
            this.gbChangeAdminSignature = new LorroDor.CustomControl.CGroupBox();
            this.lblAdminSignatureInfo = new LorroDor.CustomControl.CLabel();
            this.btnChangeAdminPw = new LorroDor.CustomControl.CButton();
            this.btnChangePowerUserPw = new LorroDor.CustomControl.CButton();
            this.gbSecurity = new LorroDor.CustomControl.CGroupBox();
            this.lblActive = new LorroDor.CustomControl.CLabel();
            this.lblSecurityActiveInfo = new LorroDor.CustomControl.CLabel();
            this.btnActivateSecurity = new LorroDor.CustomControl.CButton();
            this.pnlBotton.SuspendLayout();
            this.gbChangeAdminSignature.SuspendLayout();
            this.gbSecurity.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBotton
            // 
            this.pnlBotton.Controls.Add(this.btnClose);
            this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBotton.Location = new System.Drawing.Point(0, 255);
            this.pnlBotton.Name = "pnlBotton";
            this.pnlBotton.Size = new System.Drawing.Size(336, 32);
            this.pnlBotton.TabIndex = 3;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(248, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(80, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "&Stäng";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gbChangeAdminSignature
            // 
            this.gbChangeAdminSignature.Controls.Add(this.lblAdminSignatureInfo);
            this.gbChangeAdminSignature.Controls.Add(this.btnChangeAdminPw);
            this.gbChangeAdminSignature.Controls.Add(this.btnChangePowerUserPw);
            this.gbChangeAdminSignature.Location = new System.Drawing.Point(8, 8);
            this.gbChangeAdminSignature.Name = "gbChangeAdminSignature";
            this.gbChangeAdminSignature.Size = new System.Drawing.Size(320, 112);
            this.gbChangeAdminSignature.TabIndex = 5;
            this.gbChangeAdminSignature.TabStop = false;
            this.gbChangeAdminSignature.Text = "Ändra administratörs-signatur";
            // 
            // lblAdminSignatureInfo
            // 
            this.lblAdminSignatureInfo.Location = new System.Drawing.Point(16, 24);
            this.lblAdminSignatureInfo.Name = "lblAdminSignatureInfo";
            this.lblAdminSignatureInfo.Size = new System.Drawing.Size(288, 40);
            this.lblAdminSignatureInfo.TabIndex = 0;
            this.lblAdminSignatureInfo.Text = "Använd knappen nedan för att ändra signatur för administratör. Lösenordet är \"admi" +
                "n\" från början vid installation.";
            // 
            // btnChangeAdminPw
            // 
            this.btnChangeAdminPw.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeAdminPw.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChangeAdminPw.Location = new System.Drawing.Point(168, 72);
            this.btnChangeAdminPw.Name = "btnChangeAdminPw";
            this.btnChangeAdminPw.Size = new System.Drawing.Size(136, 24);
            this.btnChangeAdminPw.TabIndex = 0;
            this.btnChangeAdminPw.Text = "Administratör...";
            this.btnChangeAdminPw.Click += new System.EventHandler(this.btnChangeAdminPw_Click);
            // 
            // btnChangePowerUserPw
            // 
            this.btnChangePowerUserPw.Location = new System.Drawing.Point(16, 72);
            this.btnChangePowerUserPw.Name = "btnChangePowerUserPw";
            this.btnChangePowerUserPw.Size = new System.Drawing.Size(136, 24);
            this.btnChangePowerUserPw.TabIndex = 1;
            this.btnChangePowerUserPw.Click += new System.EventHandler(this.btnChangePowerUserPw_Click);
            // 
            // gbSecurity
            // 
            this.gbSecurity.Controls.Add(this.lblActive);
            this.gbSecurity.Controls.Add(this.lblSecurityActiveInfo);
            this.gbSecurity.Controls.Add(this.btnActivateSecurity);
            this.gbSecurity.Location = new System.Drawing.Point(8, 128);
            this.gbSecurity.Name = "gbSecurity";
            this.gbSecurity.Size = new System.Drawing.Size(320, 120);
            this.gbSecurity.TabIndex = 4;
            this.gbSecurity.TabStop = false;
            this.gbSecurity.Text = "Säkerhet (singnaturkontroll)";
            // 
            // lblActive
            // 
            this.lblActive.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActive.Location = new System.Drawing.Point(16, 80);
            this.lblActive.Name = "lblActive";
            this.lblActive.Size = new System.Drawing.Size(152, 24);
            this.lblActive.TabIndex = 6;
            this.lblActive.Text = "Aktiv";
            this.lblActive.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSecurityActiveInfo
            // 
            this.lblSecurityActiveInfo.Location = new System.Drawing.Point(16, 24);
            this.lblSecurityActiveInfo.Name = "lblSecurityActiveInfo";
            this.lblSecurityActiveInfo.Size = new System.Drawing.Size(288, 40);
            this.lblSecurityActiveInfo.TabIndex = 5;
            this.lblSecurityActiveInfo.Text = "Aktivera eller avaktivera säkerhet genom att klicka på knappen nedan.";
            // 
            // btnActivateSecurity
            // 
            this.btnActivateSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnActivateSecurity.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnActivateSecurity.Location = new System.Drawing.Point(168, 80);
            this.btnActivateSecurity.Name = "btnActivateSecurity";
            this.btnActivateSecurity.Size = new System.Drawing.Size(136, 24);
            this.btnActivateSecurity.TabIndex = 2;
            this.btnActivateSecurity.Text = "Aktivera säkerhet...";
            this.btnActivateSecurity.Click += new System.EventHandler(this.btnActivateSecurity_Click);
            // 
            // SettingsForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(336, 287);
            this.Controls.Add(this.gbChangeAdminSignature);
            this.Controls.Add(this.gbSecurity);
            this.Controls.Add(this.pnlBotton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Kalenderinställningar";
            this.pnlBotton.ResumeLayout(false);
            this.gbChangeAdminSignature.ResumeLayout(false);
            this.gbSecurity.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Opens the password dialog for the Admin kind, modal to this form. The using block
        /// disposes it once ShowDialog returns, and its result is not read.
        /// </summary>
        private void btnChangeAdminPw_Click(object sender, System.EventArgs e)
        {
            using (ChangePassword oChp = new ChangePassword())
            {
                oChp.PasswordType = ChangePassword.Password.Admin;
                oChp.ShowDialog(this);
            }
        }

        /// <summary>
        /// Asks Security.GetInstance() for the state on every call instead of keeping it, so the
        /// controls always follow the shared state. For example, when Active is true the button
        /// offers deactivation and the label shows the active text in green. Otherwise the button
        /// offers activation and the label is black.
        /// </summary>
        private void SetActiveSecrityBtnText()
        {
            Security oSecurity = Security.GetInstance();

            if (oSecurity.Active)
            {
                this.btnActivateSecurity.Text = this.DeActivateSecurityBtnText;
                this.lblActive.Text = this.ActiveInfoText;
                this.lblActive.ForeColor = System.Drawing.Color.Green;
                
            }
            else
            {
                this.btnActivateSecurity.Text = this.ActivateSecurityBtnText;
                this.lblActive.Text = this.NotActiveInfoText;
                this.lblActive.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// The state is toggled first and the controls are refreshed after. Without the refresh,
        /// the button would still offer the action that was just performed.
        /// </summary>
        private void btnActivateSecurity_Click(object sender, System.EventArgs e)
        {
            Security oSecurity = Security.GetInstance();

            oSecurity.ToggleActive();

            SetActiveSecrityBtnText();
        }

        /// <summary>
        /// Same as the admin button, but the dialog is set to the PowerUser password kind.
        /// </summary>
        private void btnChangePowerUserPw_Click(object sender, System.EventArgs e)
        {
            using (ChangePassword oChp = new ChangePassword())
            {
                oChp.PasswordType = ChangePassword.Password.PowerUser;
                oChp.ShowDialog(this);
            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }


    }
}
