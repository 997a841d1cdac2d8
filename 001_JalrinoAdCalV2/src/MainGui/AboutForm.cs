/*
 * Builds the About dialog directly in the constructor rather than in InitializeComponent. It holds
 * three labels and an OK button, with every text taken from the MainGui resources. The version
 * line fills a resource template with the executing assembly's version. The licence line fills
 * another template with the type, user and organisation from the AdCalLicense instance.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Jalrino.AdCalV2.Util;
using PelbeTec;

namespace Jalrino.AdCalV2.MainGui {
	/// <summary>
	/// Help > About: the program, its version and its licence.
	/// </summary>
	public class AboutForm : Form {
		private Label lblProduct;
		private Label lblVersion;
		private Label lblLicense;
		private Button btnOk;

		public AboutForm() {
			System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);
			AdCalLicense license = AdCalLicense.GetInstance();

			lblProduct = new Label();
			lblProduct.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
			lblProduct.Location = new Point(12, 12);
			lblProduct.Size = new Size(336, 28);
			lblProduct.Text = ResUtil.GetResourceString("SplashTitle", resMgr);

			lblVersion = new Label();
			lblVersion.Location = new Point(12, 44);
			lblVersion.Size = new Size(336, 20);
			// GetExecutingAssembly returns the assembly that holds this form, so the version shown
			// is that assembly's own.
			lblVersion.Text = string.Format(ResUtil.GetResourceString("AboutVersionText", resMgr), Assembly.GetExecutingAssembly().GetName().Version);

			lblLicense = new Label();
			lblLicense.Location = new Point(12, 68);
			lblLicense.Size = new Size(336, 36);
			// The template's placeholders receive, in order, {0} the licence type, {1} the user
			// and {2} the organisation.
			lblLicense.Text = string.Format(ResUtil.GetResourceString("AboutLicenseText", resMgr), license.Type, license.License.User, license.License.Organization);

			btnOk = new Button();
			btnOk.DialogResult = DialogResult.OK;
			btnOk.Location = new Point(264, 112);
			btnOk.Size = new Size(84, 24);
			btnOk.Text = ResUtil.GetResourceString("btnOk", resMgr);

			// The same button is both the accept and the cancel button, so Enter and Escape both
			// close the dialog with OK.
			AcceptButton = btnOk;
			CancelButton = btnOk;
			ClientSize = new Size(360, 146);
			Controls.Add(lblProduct);
			Controls.Add(lblVersion);
			Controls.Add(lblLicense);
			Controls.Add(btnOk);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = ResUtil.GetResourceString("AboutFormCaption", resMgr);
		}
	}
}
