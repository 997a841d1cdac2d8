/*
 * Modal dialog that checks a typed signature in one of three modes. The caller sets ValidateMethod
 * and either Signature or Resource, plus RootSignature for Admin, and Load builds the prompt from
 * these. Ok disables the controls, runs ValidateSignature, and on success sets DialogResult.OK and
 * closes. Whatever the outcome, the controls are then re-enabled and the box is cleared. Results
 * come back through Valid and, in AnyResource mode, through Resource. Typing switches the Enter
 * button between Cancel and Ok.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;
using Jalrino;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Forms;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// SignatureForm.
	/// </summary>
	public class SignatureForm : LocalizableForm
	{
        /// <summary>
        /// Passed to CalUtil.ShowDefaultError when validation throws.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(typeof(SignatureForm));
        /// <summary>
        /// Resource compares against one expected signature, AnyResource searches all resources by
        /// the typed text, and Admin also accepts RootSignature.
        /// </summary>
        public enum Method { Resource, AnyResource, Admin}

		#region WinForm uncode

        /// <summary>
        /// Built-in prompt texts; the constructor replaces each of them with a localized resource
        /// string.
        /// </summary>
        private string VerifyResourceInfoText = "Ange signatur för";
        private string VerifyAnyResourceInfoText = "Ange din signatur:";
        private string VerifyAdminInfoText = "Ange admin-signatur (admin):";
        private string ValidateFailedText = "Felaktig signatur, försök igen";
        private string ValidateFailedCaption = "Felaktig signatur";
        private string ValidateUserText = "Är du";
        private string ValidateUserCaption = "Bekräfta signatur";

        private Method validateMethod;
        private ResourceRow resource;
        /// <summary>
        /// Expected signature; if it is still null at validation, it is filled from
        /// Resource.SecSignature.
        /// </summary>
        private string signature;

        private System.Windows.Forms.Panel pnlBotton;

        protected LorroDor.CustomControl.CButton btnCancel;

        protected LorroDor.CustomControl.CButton btnOk;
        private CTextBox txtSignature;
        /// <summary>
        /// Alternative accepted value, checked only in Admin mode and only after Signature fails to
        /// match.
        /// </summary>
        private string rootSignature;
        /// <summary>
        /// Outcome of the most recent ValidateSignature run, exposed through Valid.
        /// </summary>
        private bool valid;

        /// <summary>
        /// Need the designer
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private CLabel lblInfo;

        #endregion

        #region
        public Method ValidateMethod
        {
            get { return validateMethod; }
            set { validateMethod = value; }
        }

        /// <summary>
        /// Needed for the Resource-mode prompt and as the fallback source of Signature; in
        /// AnyResource mode it is replaced by the confirmed match.
        /// </summary>
        public ResourceRow Resource
        {
            get { return resource; }
            set { resource = value; }
        }

        public string Signature
        {
            get { return signature; }
			set { signature = value;}
        }

        public string RootSignature
        {
            get { return rootSignature; }
            set { rootSignature = value; }
        }

        public bool Valid
        {
            get { return valid; }
            set { valid = value; }
        }

        #endregion
		
		#region construct destruct
        /// <summary>
        /// Constructor.
        /// </summary>
        public SignatureForm()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // resource manager
            resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Util);  
          
            // Set messages
            Text = ResUtil.GetResourceString("SignatureFormCaption", resMgr);
            // These lookups run after InitializeComponent, so they overwrite the designer's texts.
            btnCancel.Text = ResUtil.GetResourceString("btnCancel", resMgr);
            btnOk.Text = ResUtil.GetResourceString("btnOk", resMgr);
            VerifyResourceInfoText = ResUtil.GetResourceString("VerifyResourceInfoText", resMgr);
            VerifyAnyResourceInfoText = ResUtil.GetResourceString("VerifyAnyResourceInfoText", resMgr);
            VerifyAdminInfoText = ResUtil.GetResourceString("VerifyAdminInfoText", resMgr);
            ValidateFailedText = ResUtil.GetResourceString("ValidateFailedText", resMgr);
            ValidateFailedCaption = ResUtil.GetResourceString("ValidateFailedCaption", resMgr);
            ValidateUserText = ResUtil.GetResourceString("ValidateUserText", resMgr);
            ValidateUserCaption = ResUtil.GetResourceString("ValidateUserCaption", resMgr);

            ShowInTaskbar = false;

			// Starts with an empty box and Cancel as the Enter button; the TextChanged handler
			// switches to Ok once text exists.
			ResetSignature();

			// Set textbox props
			txtSignature.BlockSqlChars = true;

			// Events
			txtSignature.TextChanged += new EventHandler(txtSignature_TextChanged);
			// The prompt is chosen on Load because ValidateMethod and Resource can only be set
			// after the constructor returns.
			Load += new EventHandler(SignatureForm_Load);
        }

		/// <summary>
		/// Enter and Esc both trigger Cancel, so an empty box cannot be submitted with Enter.
		/// </summary>
		private void SetCancelBtnAsDefault()
		{
			this.AcceptButton = btnCancel;
			this.CancelButton = btnCancel;
		}
		/// <summary>
		/// Enter now submits through Ok, while Esc still cancels.
		/// </summary>
		private void SetOkBtnAsDefault()
		{
			this.CancelButton = btnCancel;
			this.AcceptButton = btnOk;
		}

        #endregion

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only the designer container is released here; the base form disposes its controls.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion

        #region Designer code

        /// <summary>
        /// Form init.
        /// </summary>
        private void InitializeComponent()
        {
			this.pnlBotton = new System.Windows.Forms.Panel();
			this.btnCancel = new LorroDor.CustomControl.CButton();
			this.btnOk = new LorroDor.CustomControl.CButton();
			this.txtSignature = new LorroDor.CustomControl.CTextBox();
			this.lblInfo = new LorroDor.CustomControl.CLabel();
			this.pnlBotton.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBotton
			// 
			this.pnlBotton.Controls.Add(this.btnCancel);
			this.pnlBotton.Controls.Add(this.btnOk);
			this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBotton.Location = new System.Drawing.Point(0, 55);
			this.pnlBotton.Name = "pnlBotton";
			this.pnlBotton.Size = new System.Drawing.Size(186, 32);
			this.pnlBotton.TabIndex = 3;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(96, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Avbryt";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.btnOk.Location = new System.Drawing.Point(8, 2);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// txtSignature
			// 
			this.txtSignature.BlockSqlChars = false;
			this.txtSignature.Location = new System.Drawing.Point(8, 24);
			this.txtSignature.Name = "txtSignature";
			this.txtSignature.PasswordChar = '*';
			this.txtSignature.Size = new System.Drawing.Size(168, 20);
			this.txtSignature.TabIndex = 5;
			this.txtSignature.Text = "";
			this.txtSignature.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// lblInfo
			// 
			this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblInfo.Location = new System.Drawing.Point(8, 8);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(168, 16);
			this.lblInfo.TabIndex = 8;
			this.lblInfo.Text = "label1 ";
			// 
			// SignatureForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(186, 87);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.txtSignature);
			this.Controls.Add(this.pnlBotton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SignatureForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Signera";
			this.pnlBotton.ResumeLayout(false);
			this.ResumeLayout(false);

        }

        #endregion

        #region View Signature

		/// <summary>
		/// Runs at construction and after every Ok attempt, so a failed or refused entry leaves an
		/// empty, focused box. It sets Cancel as default directly instead of relying on
		/// TextChanged.
		/// </summary>
		private void ResetSignature()
		{
			// Clear textbox
			txtSignature.Text = "";

			// Set focus
			txtSignature.Focus();
			// Select also marks the box as the form's active control, which holds even before the
			// form is shown, when Focus has no effect.
			txtSignature.Select();

			// Set cancel as default
			SetCancelBtnAsDefault();
		}

		private void txtSignature_TextChanged(object sender, EventArgs e)
		{
			// Any character, even a space, makes Ok the default, although validation trims the
			// text.
			if (txtSignature.TextLength > 0)
			{
				SetOkBtnAsDefault();
			}
			else
			{
				SetCancelBtnAsDefault();
			}
		}

        #endregion

		#region Ok

		/// <summary>
		/// Greys out the input and both buttons while a validation and its message boxes run.
		/// </summary>
		private void EnableForm(bool enable)
		{
			txtSignature.Enabled = enable;
			btnCancel.Enabled = enable;
			btnOk.Enabled = enable;
		}
        private void btnOk_Click(object sender, System.EventArgs e)
        {
			try
			{
				EnableForm(false);

				// On failure or refusal the form stays open; the finally block re-enables it and
				// clears the box for another try.
				if (ValidateSignature())
				{
					// All ok
					DialogResult = DialogResult.OK;
					// The finally block still runs after Close and resets the closing form.
					Close();
				}
			}
			finally
			{
				EnableForm(true);
				ResetSignature();
			}
        }
		
        private void ShowValidateFailedMsgBox()
		{
			MessageBox.Show(Owner, ValidateFailedText, ValidateFailedCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

        private DialogResult ShowVerifyMsgBox(string userName)
        {
            // Builds the question as ValidateUserText, a space, the name and a question mark.
            return MessageBox.Show(Owner, ValidateUserText + " " + userName + "?", ValidateUserCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Returns the outcome and also stores it in Valid. AnyResource mode searches the database
        /// for the trimmed text; the other modes compare it with Signature, and Admin mode also
        /// with RootSignature. Any exception is reported and counts as failure.
        /// </summary>
        private bool ValidateSignature()
        {
            try
            {
                using (AdCalDb db = new AdCalDb())
                {
                    if (ValidateMethod == Method.AnyResource)
                    {
                        // Any resource
                        ResourceRow[] resources = db.ResourceCollection.GetBySignature(txtSignature.Text.Trim());
                        // No match shows the failure box; with several matches, only the first is
                        // offered for confirmation.
                        if (resources.Length == 0)
                        {
                            // Failed
                            Valid = false;
                            ShowValidateFailedMsgBox();
                        }
                        else
                        {
                            // Ask if user is correct
                            if (ShowVerifyMsgBox(resources[0].Name) == DialogResult.Yes)
                            {
                                // Correct
                                Valid = true;
                                Resource = resources[0];
                            }
                            else
                            {
                                // User was not correct, exit
                                Valid = false;
                                // A No answer fails without the failure box; the using block still
                                // disposes the database on this early return.
                                return Valid;
                            }
                        }
                    }
                    else
                    {
                        // Ok, match, or admin
                        SetSignature();

                        // Only the typed text is trimmed, not Signature. For example, a stored ab
                        // matches a typed " ab ". Because this check comes first, Admin mode also
                        // accepts the resource's own signature.
                        if (Signature.Equals(txtSignature.Text.Trim()))
                        {
                            // Ok
                            Valid = true;
                        }
                        else if (ValidateMethod == Method.Admin && RootSignature.Equals(txtSignature.Text.Trim()))
                        {
                            // Admin ok
                            Valid = true;
                        }
                        else
                        {
                            // Failed
                            Valid = false;

                            ShowValidateFailedMsgBox();
                        }
                    }

                    return Valid;
                }
            }
            catch (Exception ex)
            {
				// Reached for database errors and for the exception from SetSignature; the dialog
				// stays open and Valid keeps its previous value.
				CalUtil.ShowDefaultError(logger, ex);
                return false;
            }
        }
		/// <summary>
		/// Set signature based on method
		/// </summary>
		private void SetSignature()
		{
			// Take from resource
			if (Signature == null)
			{
				// With neither Signature nor Resource set, validation cannot go on;
				// ValidateSignature catches this exception.
				if (Resource == null)
				{
					throw new Exception("SignatureForm.SetSignature Resource not set.");
				}
				// Cached in Signature, so later attempts reuse it even if Resource changes.
				Signature = Resource.SecSignature;
			}
		}
        #endregion

        #region Cancel

        /// <summary>
        /// The designer gives this button DialogResult.Cancel, so closing here reports Cancel.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

		#endregion

		#region Load

		private void SignatureForm_Load(object sender, EventArgs e)
		{
			if (ValidateMethod == Method.AnyResource)
			{
				lblInfo.Text = VerifyAnyResourceInfoText;
			}
			else if (ValidateMethod == Method.Admin)
			{
				lblInfo.Text = VerifyAdminInfoText;
			}
			else if (ValidateMethod == Method.Resource)
			{
				// Resource mode reads Resource.ShortName, so Resource must be set before the form
				// loads.
				lblInfo.Text = VerifyResourceInfoText + " " + Resource.ShortName + ":";
			}
		}

		#endregion

    }
}
