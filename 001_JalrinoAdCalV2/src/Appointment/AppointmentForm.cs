using System;
using System.Drawing;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Forms;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Dialog around the AppointmentEditor: first the customer is searched, picked or created,
	/// then the appointment is edited and saved. SavedAppt tells the caller whether it was saved.
	/// </summary>
	public class AppointmentForm : LocalizableForm
	{
		private AppointmentEditor apptEditor;
		private Panel pnlButtons;
		private Button btnOk;
		private Button btnCancel;
		private bool savedAppt = false;

		public AppointmentForm()
		{
			InitializeComponent();
			SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Appointment));
			this.Text = ResUtil.GetResourceString("AppointmentFormCaption", resMgr);
			this.btnOk.Click += new EventHandler(btnOk_Click);
		}

		/// <summary>
		/// Setting the appointment starts the dialog over: a stored appointment opens for editing,
		/// a new one in the customer search.
		/// </summary>
		public AppointmentRow CurrAppt
		{
			get { return apptEditor.CurrAppt; }
			set
			{
				savedAppt = false;
				apptEditor.CurrAppt = value;
				apptEditor.InitEditorState();
			}
		}

		public short MinTime
		{
			get { return (short)apptEditor.MinTime; }
			set { apptEditor.MinTime = value; }
		}

		public short MaxTime
		{
			get { return (short)apptEditor.MaxTime; }
			set { apptEditor.MaxTime = value; }
		}

		public DayCalEditor Mediator
		{
			get { return apptEditor.Mediator; }
			set { apptEditor.Mediator = value; }
		}

		public bool SavedAppt
		{
			get { return savedAppt; }
		}

		private void InitializeComponent()
		{
			this.apptEditor = new AppointmentEditor();
			this.pnlButtons = new Panel();
			this.btnOk = new Button();
			this.btnCancel = new Button();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// apptEditor
			// 
			this.apptEditor.Dock = DockStyle.Fill;
			this.apptEditor.Name = "apptEditor";
			this.apptEditor.TabIndex = 0;
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnOk);
			this.pnlButtons.Controls.Add(this.btnCancel);
			this.pnlButtons.Dock = DockStyle.Bottom;
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new Size(376, 36);
			this.pnlButtons.TabIndex = 1;
			// 
			// btnOk
			// 
			this.btnOk.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnOk.Location = new Point(208, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new Size(75, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnCancel.CausesValidation = false;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(291, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(75, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			// 
			// AppointmentForm
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(376, 364);
			this.Controls.Add(this.apptEditor);
			this.Controls.Add(this.pnlButtons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AppointmentForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// In the search, OK books the chosen customer and goes on to the appointment; there it
		/// checks the fields and saves.
		/// </summary>
		private void btnOk_Click(object sender, EventArgs e)
		{
			if(apptEditor.IsFindCustomerEditState())
			{
				apptEditor.SelectCustomer();
				return;
			}
			if(!apptEditor.ValidateFields() || !apptEditor.SaveAppointment())
			{
				return;
			}
			savedAppt = true;
			this.DialogResult = DialogResult.OK;
		}
	}
}
