/*
 * Edits note text in a fixed dialog. The caller sets Notes, shows the dialog, and reads Notes back
 * when it returns OK. OK and Cancel close it through their DialogResult values, and Escape maps to
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Jalrino.AdCalV2.Forms;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Dialog for the text of a note in the day calendar.
	/// </summary>
	public class NoteForm : LocalizableForm
	{
		private TextBox txtNotes;
		private Panel pnlButtons;
		private Button btnOk;
		private Button btnCancel;

		public NoteForm()
		{
			InitializeComponent();
			SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Appointment));
			this.Text = ResUtil.GetResourceString("NoteFormCaption", resMgr);
		}

		public string Notes
		{
			get { return txtNotes.Text; }
			set { txtNotes.Text = value; }
		}

		private void InitializeComponent()
		{
			this.txtNotes = new TextBox();
			this.pnlButtons = new Panel();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// txtNotes
			// 
			this.txtNotes.AcceptsReturn = true;
			this.txtNotes.Dock = DockStyle.Fill;
			this.txtNotes.Multiline = true;
			this.txtNotes.Name = "txtNotes";
			this.txtNotes.ScrollBars = ScrollBars.Vertical;
			this.txtNotes.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnOk);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = DockStyle.Bottom;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new Size(304, 36);
			this.pnlButtons.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOk.DialogResult = DialogResult.OK;
			this.btnOk.Location = new Point(136, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(219, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// NoteForm
			// 
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(304, 196);
			this.Controls.Add(this.txtNotes);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoteForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
