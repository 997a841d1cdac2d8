/*
 * Dialog that shows the licence type and an information text, with its caption, label and button
 * texts loaded from the PelbeTec.LicenseStrings resources. OK and Cancel close it with the
 * matching DialogResult, and Enter and Esc do the same.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using LorroDor.CustomControl;

namespace PelbeTec
{
	/// <summary>
	/// Shows the state of the licence at start-up. The calendar goes on when the user confirms
	/// (OK) and stops when the dialog is closed otherwise.
	/// </summary>
	public class LicenseInfoForm : System.Windows.Forms.Form
	{
		private LorroDor.CustomControl.CLabel lblInfo;
		private LorroDor.CustomControl.CLabel lblType;
		private LorroDor.CustomControl.CButton btnOk;
		private LorroDor.CustomControl.CButton btnCancel;

		/// <summary>
		/// A format with a {0} slot for the type; the constructor replaces it with the resource
		/// text before LicenseType is first set.
		/// </summary>
		private string typeText = "Licence: {0}";

		public LicenseInfoForm()
		{
			InitializeComponent();

			ResourceManager rm = new ResourceManager("PelbeTec.LicenseStrings", Assembly.GetExecutingAssembly());
			Text = rm.GetString("LicenseInfoFormCaption");
			lblInfo.Text = rm.GetString("lblTrialInfo.Text");
			typeText = rm.GetString("lblLicenseType.Text");
			btnOk.Text = rm.GetString("btnContinue.Text");
			btnCancel.Text = rm.GetString("btnExit.Text");

			// Must come after typeText is loaded, or the label would use the built-in format.
			LicenseType = AdCalLicense.TRIAL;
		}

		/// <summary>
		/// The licence type shown, e.g. TRIAL.
		/// </summary>
		public string LicenseType
		{
			// Write-only; each set rebuilds the label text from typeText.
			set { lblType.Text = string.Format(typeText, value); }
		}

		private void InitializeComponent()
		{
			this.lblInfo = new LorroDor.CustomControl.CLabel();
			this.lblType = new LorroDor.CustomControl.CLabel();
			this.btnOk = new LorroDor.CustomControl.CButton();
			this.btnCancel = new LorroDor.CustomControl.CButton();
			this.SuspendLayout();
			// 
			// lblType
			// 
			this.lblType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
			this.lblType.Location = new System.Drawing.Point(12, 12);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(336, 24);
			this.lblType.TabIndex = 2;
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(12, 40);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(336, 64);
			this.lblInfo.TabIndex = 3;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(172, 112);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(84, 24);
			this.btnOk.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(264, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(84, 24);
			this.btnCancel.TabIndex = 1;
			// 
			// LicenseInfoForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 146);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.lblType);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LicenseInfoForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
	}
}
