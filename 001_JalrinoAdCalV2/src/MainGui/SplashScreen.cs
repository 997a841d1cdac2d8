using System;
using System.Drawing;
using System.Windows.Forms;

using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.MainGui {
	/// <summary>
	/// The window shown while the calendar starts. It runs on the start-up thread and is closed
	/// when the main window has loaded.
	/// </summary>
	public class SplashScreen : Form {
		private static SplashScreen splashForm = null;

		private Label lblTitle;
		private Label lblInfo;

		private SplashScreen() {
			System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);

			lblTitle = new Label();
			lblTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold);
			lblTitle.ForeColor = Color.White;
			lblTitle.TextAlign = ContentAlignment.MiddleCenter;
			lblTitle.Dock = DockStyle.Fill;
			lblTitle.Text = ResUtil.GetResourceString("SplashTitle", resMgr);

			lblInfo = new Label();
			lblInfo.ForeColor = Color.White;
			lblInfo.TextAlign = ContentAlignment.MiddleCenter;
			lblInfo.Dock = DockStyle.Bottom;
			lblInfo.Height = 32;
			lblInfo.Text = ResUtil.GetResourceString("SplashInfoText", resMgr);

			BackColor = CalendarColors.Gray;
			ClientSize = new Size(360, 160);
			Controls.Add(lblTitle);
			Controls.Add(lblInfo);
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = lblTitle.Text;
		}

		/// <summary>
		/// The splash window, or null when none is shown.
		/// </summary>
		public static Form SplashForm {
			get { return splashForm; }
		}

		public static void ShowSplashScreen() {
			if (splashForm == null) {
				splashForm = new SplashScreen();
				splashForm.Show();
				splashForm.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Closes the splash window; does nothing when none is shown.
		/// </summary>
		public static void CloseForm() {
			if (splashForm != null) {
				Form frm = splashForm;
				splashForm = null;
				frm.Close();
				frm.Dispose();
			}
		}
	}
}
