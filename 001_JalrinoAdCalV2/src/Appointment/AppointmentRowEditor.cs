/*
 * A WinForms user control that edits one appointment row: customer name and phones, treatment,
 * start and end time, date, comments and an asked-for flag. Setting CurrAppt reloads the treatment
 * list, and the other fields are filled from the row by InitAppointment each time the control
 * becomes visible. While code fills the fields, isLoadingAppt is set so that FormFieldChanged
 * raises RowModified only for edits made by the user. ValidateFields checks required fields and
 * times on its own; SaveAppointment does not call it. SaveAppointment copies the form into the
 * row, asks before a date change, checks the work schedule and writes through ApptEditorModel.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using log4net;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Editor;
using LorroDor.CustomControl;
using LorroDor.RemoteEvent;
using AMS.TextBox;

namespace Jalrino.AdCalV2.Appointment
{
	public class AppointmentRowEditor : LocalizableEditor
	{
		/// <summary>
		/// Used only to report exceptions through CalUtil.ShowDefaultError.
		/// </summary>
		private static readonly ILog logger = log4net.LogManager.GetLogger(typeof(AppointmentRowEditor));
		/// <summary>
		/// Default label texts, replaced from resources in the constructor; the DateVisible setter
		/// chooses one of the two.
		/// </summary>
		private string timeAndDateLabel = "Tid/Datum:";
		private string timeOnlyLabel = "Start/Slut:";

		public event RowModifiedHandler RowModified;

		private const string ClickToAddResName = "ClickToAdd";
		private const string NoTrtSelectedResName = "NoTrtSelected";
		private const string NoAvailableTreatmentsResName = "NoTreatmentsAvailable";

		private const string ChangeDateQuestionResName = "ChangeDateMsgBoxQuestion";
		private const string ChangeDateQuestionCaptionResName = "ChangeDateMsgBoxCaption";

		private const short SpinButtonWidth = 18;
		private const short DropButtonWidth = 18;
		private const short TimeEditFontSize = 14;

		private const int MaxLengthTextFields = 45;

		private ErrorProvider errorProvider = null;
		
		/// <summary>
		/// Holds the controls registered as non-nullable by AddValidatorsText. In the constructor
		/// only ltxtName is registered, so ValidateFields checks just that field for emptiness.
		/// </summary>
		ArrayList fieldsToValidate =  null;
		
        string noTrtSelectedText;
        string noAvailableTreatmentsText;

		ApptEditorModel apptEditorModel;
		/// <summary>
		/// Picker value captured when the row was loaded; HasChangedDate compares its day part with
		/// the current picker value.
		/// </summary>
		DateTime dateWhenLoaded;
		/// <summary>
		/// True while fields are filled by code, so the TextChanged and SelectedIndexChanged
		/// handlers do not report a user modification.
		/// </summary>
		bool isLoadingAppt;

		bool dateVisible = false;
		/// <summary>
		/// Bounds of the calendar day, compared in ValidateStartEndTime against
		/// CalUtil.ConvertToCalTime of the start and end times.
		/// </summary>
		int minTime = 0;
		int maxTime = 9999;

		LorroDor.CustomControl.CLabel lblHomePhone;
		LorroDor.CustomControl.CLabelEdit ltxtName;
		LorroDor.CustomControl.CLabelEdit ltxtMobile;
		LorroDor.CustomControl.CLabel lblMobile;
		LorroDor.CustomControl.CLabel lblName;
		LorroDor.CustomControl.CGroupBox gbAppointment;
		LorroDor.CustomControl.CCheckBox cbAskedForRes;
		LorroDor.CustomControl.CComboBox cmbTreatment;
		LorroDor.CustomControl.CLabel lblTreatment;
		LorroDor.CustomControl.CGroupBox gbCustomer;
		private LorroDor.CustomControl.CTextBox txtComments;
		private LorroDor.CustomControl.CLabel lblComments;
		private LorroDor.CustomControl.CLabelEdit ltxtOtherPhone;
		private System.Windows.Forms.DateTimePicker dtedDate;
		private AMS.TextBox.TimeTextBox tedEnd;
		private AMS.TextBox.TimeTextBox tedStart;
		private LorroDor.CustomControl.CLabel lblTime;
		private Jalrino.AdCalV2.DayCal.DayCalEditor mediator;
		private Jalrino.AdCalV2.Db.AppointmentRow currAppt;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Jalrino.AdCalV2.DayCal.DayCalEditor Mediator
		{
			get { return mediator; }
			set { mediator = value; }
		}
		
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MinTime
		{
			get { return minTime; }
			set { minTime = value; }
		}
		
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MaxTime
		{
			get { return maxTime; }
			set { maxTime = value; }
		}

		[
			DefaultValue(typeof(bool), "false"),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool DateVisible
		{
			get { return dateVisible; }
			// Enabled and Visible are switched together, and the label text changes to match.
			set
			{
				dateVisible = value;
                if (value == true)
                    lblTime.Text = timeAndDateLabel;
                else
                    lblTime.Text = timeOnlyLabel;
				dtedDate.Enabled = dateVisible;
				dtedDate.Visible = dateVisible;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AppointmentRow CurrAppt
		{
			get { return currAppt; }
			set 
			{  
				// Treatments are reloaded only when the row reference changes; assigning the same
				// row again does nothing. The flag keeps the combo's SelectedIndexChanged from
				// raising RowModified while LoadTreatments fills it.
				if (currAppt != value)
				{
					currAppt = value;

					isLoadingAppt = true;
					apptEditorModel.LoadTreatments(CurrAppt, cmbTreatment, noTrtSelectedText, noAvailableTreatmentsText);
					isLoadingAppt = false;
						
				}
			}
		}

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The order matters: controls must exist before they are styled, and fieldsToValidate and
		/// errorProvider must be created before InitText, because AddValidatorsText uses both.
		/// </summary>
		public AppointmentRowEditor()
		{
			InitializeComponent();
            InitDropDate();

			fieldsToValidate = new ArrayList();
			errorProvider = new ErrorProvider();

			// These settings override the values from InitializeComponent, e.g. MaxLength 50
			// becomes 45, and BlockSqlChars is turned on for the name and other-phone fields.
			InitText(ltxtName, typeof(string), false);
			ltxtName.MaxLength = MaxLengthTextFields;
            ltxtName.BlockSqlChars = true;
			
			InitText(ltxtMobile, typeof(string), true);
			ltxtMobile.MaxLength = MaxLengthTextFields;
            ltxtMobile.TextBoxStyle = TextBoxStyles.NumericOnly;
			// The mobile field starts read-only; SetCustomer later makes it editable again for a
			// customer with CustId 0.
			ltxtMobile.ControlStyle = CLabelEdit.CtrlStyle.ReadOnly;
			ltxtMobile.CurrentState = CLabelEdit.CtrlState.ReadOnly;
			
			InitText(ltxtOtherPhone, typeof(string), true);
			ltxtOtherPhone.MaxLength = MaxLengthTextFields;
            ltxtOtherPhone.BlockSqlChars = true;
			
			InitList(cmbTreatment);

			InitText(txtComments, typeof(System.String), true);     
			txtComments.ScrollBars = ScrollBars.Vertical;

			SetLocalization( ResMgrFactory.GetResMgr( ResMgrFactory.Appointment ) );
			LocalizeClickToAddTxt();

			apptEditorModel = new ApptEditorModel(this);

			noTrtSelectedText = GetResourceString( NoTrtSelectedResName, ResMgrFactory.GetResMgr(ResMgrFactory.Appointment) ); 
			noAvailableTreatmentsText = GetResourceString( NoAvailableTreatmentsResName, ResMgrFactory.GetResMgr(ResMgrFactory.Appointment) );

            timeAndDateLabel = ResUtil.GetResourceString("timeAndDateLabel", resMgr);
            timeOnlyLabel = ResUtil.GetResourceString("timeOnlyLabel", resMgr);

            // The time fields are wired here rather than through InitText, so they get change
            // notification but no emptiness validation. KeyUp moves focus from start to end.
            tedStart.KeyUp += new KeyEventHandler(tedStart_KeyUp);
            tedStart.TextChanged += new System.EventHandler(this.FormFieldChanged);

            tedEnd.TextChanged += new System.EventHandler(this.FormFieldChanged);
            dtedDate.TextChanged += new System.EventHandler(this.FormFieldChanged);
        }

		/// <summary>
		/// The same resource text is shown on all three label-edit fields.
		/// </summary>
		private void LocalizeClickToAddTxt()
		{
			string clickToAddTxt = GetResourceString( ClickToAddResName, ResMgrFactory.GetResMgr( ResMgrFactory.Appointment ));

			ltxtName.ClickToEditText = clickToAddTxt;
			ltxtOtherPhone.ClickToEditText = clickToAddTxt;
			ltxtMobile.ClickToEditText = clickToAddTxt;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			gbCustomer = new LorroDor.CustomControl.CGroupBox();
			ltxtOtherPhone = new LorroDor.CustomControl.CLabelEdit();
			lblHomePhone = new LorroDor.CustomControl.CLabel();
			ltxtName = new LorroDor.CustomControl.CLabelEdit();
			ltxtMobile = new LorroDor.CustomControl.CLabelEdit();
			lblMobile = new LorroDor.CustomControl.CLabel();
			lblName = new LorroDor.CustomControl.CLabel();
			gbAppointment = new LorroDor.CustomControl.CGroupBox();
			lblTime = new LorroDor.CustomControl.CLabel();
			dtedDate = new System.Windows.Forms.DateTimePicker();
			tedEnd = new AMS.TextBox.TimeTextBox();
			tedStart = new AMS.TextBox.TimeTextBox();
			txtComments = new LorroDor.CustomControl.CTextBox();
			lblComments = new LorroDor.CustomControl.CLabel();
			cbAskedForRes = new LorroDor.CustomControl.CCheckBox();
			cmbTreatment = new LorroDor.CustomControl.CComboBox();
			lblTreatment = new LorroDor.CustomControl.CLabel();
			gbCustomer.SuspendLayout();
			gbAppointment.SuspendLayout();
			SuspendLayout();
			// 
			// gbCustomer
			// 
			gbCustomer.Controls.Add(ltxtOtherPhone);
			gbCustomer.Controls.Add(lblHomePhone);
			gbCustomer.Controls.Add(ltxtName);
			gbCustomer.Controls.Add(ltxtMobile);
			gbCustomer.Controls.Add(lblMobile);
			gbCustomer.Controls.Add(lblName);
			gbCustomer.Location = new System.Drawing.Point(8, 3);
			gbCustomer.Name = "gbCustomer";
			gbCustomer.Size = new System.Drawing.Size(352, 125);
			gbCustomer.TabIndex = 21;
			gbCustomer.TabStop = false;
			gbCustomer.Text = "Kund";
			// 
			// ltxtOtherPhone
			// 
			ltxtOtherPhone.BlockSqlChars = false;
			ltxtOtherPhone.Location = new System.Drawing.Point(98, 88);
			ltxtOtherPhone.MaxLength = 50;
			ltxtOtherPhone.Name = "ltxtOtherPhone";
			ltxtOtherPhone.SelectionStart = 0;
			ltxtOtherPhone.Size = new System.Drawing.Size(232, 20);
			ltxtOtherPhone.TabIndex = 2;
			ltxtOtherPhone.TextBoxStyle = TextBoxStyles.Default;
			// 
			// lblHomePhone
			// 
			lblHomePhone.Location = new System.Drawing.Point(16, 90);
			lblHomePhone.Name = "lblHomePhone";
			lblHomePhone.Size = new System.Drawing.Size(80, 16);
			lblHomePhone.TabIndex = 28;
			lblHomePhone.Text = "Annat nr:";
			// 
			// ltxtName
			// 
			ltxtName.BlockSqlChars = false;
			ltxtName.Location = new System.Drawing.Point(98, 24);
			ltxtName.MaxLength = 50;
			ltxtName.Name = "ltxtName";
			ltxtName.SelectionStart = 0;
			ltxtName.Size = new System.Drawing.Size(232, 20);
			ltxtName.TabIndex = 0;
			ltxtName.TextBoxStyle = TextBoxStyles.ProperCase;
			// 
			// ltxtMobile
			// 
			ltxtMobile.BlockSqlChars = false;
			ltxtMobile.Location = new System.Drawing.Point(98, 56);
			ltxtMobile.MaxLength = 50;
			ltxtMobile.Name = "ltxtMobile";
			ltxtMobile.SelectionStart = 0;
			ltxtMobile.Size = new System.Drawing.Size(232, 20);
			ltxtMobile.TabIndex = 1;
			ltxtMobile.TextBoxStyle = TextBoxStyles.Default;
			// 
			// lblMobile
			// 
			lblMobile.Location = new System.Drawing.Point(16, 58);
			lblMobile.Name = "lblMobile";
			lblMobile.Size = new System.Drawing.Size(64, 16);
			lblMobile.TabIndex = 23;
			lblMobile.Text = "Mobilnr:";
			// 
			// lblName
			// 
			lblName.Location = new System.Drawing.Point(16, 26);
			lblName.Name = "lblName";
			lblName.Size = new System.Drawing.Size(72, 16);
			lblName.TabIndex = 22;
			lblName.Text = "Namn:";
			// 
			// gbAppointment
			// 
			gbAppointment.Controls.Add(lblTime);
			gbAppointment.Controls.Add(dtedDate);
			gbAppointment.Controls.Add(tedEnd);
			gbAppointment.Controls.Add(tedStart);
			gbAppointment.Controls.Add(txtComments);
			gbAppointment.Controls.Add(lblComments);
			gbAppointment.Controls.Add(cbAskedForRes);
			gbAppointment.Controls.Add(cmbTreatment);
			gbAppointment.Controls.Add(lblTreatment);
			gbAppointment.Location = new System.Drawing.Point(8, 134);
			gbAppointment.Name = "gbAppointment";
			gbAppointment.Size = new System.Drawing.Size(352, 178);
			gbAppointment.TabIndex = 22;
			gbAppointment.TabStop = false;
			gbAppointment.Text = "Bokning";
			// 
			// lblTime
			// 
			lblTime.Location = new System.Drawing.Point(16, 61);
			lblTime.Name = "lblTime";
			lblTime.Size = new System.Drawing.Size(64, 16);
			lblTime.TabIndex = 32;
			lblTime.Text = "Start/Slut:";
			// 
			// dtedDate
			// 
			dtedDate.CalendarFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dtedDate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			dtedDate.Format = DateTimePickerFormat.Short;
			dtedDate.Location = new System.Drawing.Point(220, 56);
			dtedDate.Name = "dtedDate";
			dtedDate.Size = new System.Drawing.Size(110, 26);
			dtedDate.TabIndex = 6;
			// 
			// tedEnd
			// 
			tedEnd.Flags = 131072;
			tedEnd.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			tedEnd.Location = new System.Drawing.Point(159, 56);
			tedEnd.Name = "tedEnd";
			tedEnd.RangeMax = new System.DateTime(1900, 1, 1, 23, 59, 59, 0);
			tedEnd.RangeMin = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			tedEnd.ShowSeconds = false;
			tedEnd.Size = new System.Drawing.Size(52, 26);
			tedEnd.TabIndex = 5;
			tedEnd.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// tedStart
			// 
			tedStart.Flags = 131072;
			tedStart.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			tedStart.Location = new System.Drawing.Point(98, 56);
			tedStart.Name = "tedStart";
			tedStart.RangeMax = new System.DateTime(1900, 1, 1, 23, 59, 59, 0);
			tedStart.RangeMin = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
			tedStart.ShowSeconds = false;
			tedStart.Size = new System.Drawing.Size(52, 26);
			tedStart.TabIndex = 4;
			tedStart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// txtComments
			// 
			txtComments.AcceptsReturn = true;
			txtComments.BlockSqlChars = false;
			txtComments.Location = new System.Drawing.Point(98, 94);
			txtComments.Multiline = true;
			txtComments.Name = "txtComments";
			txtComments.Size = new System.Drawing.Size(232, 48);
			txtComments.TabIndex = 7;
			txtComments.Text = "";
			txtComments.TextBoxStyle = TextBoxStyles.Default;
			// 
			// lblComments
			// 
			lblComments.Location = new System.Drawing.Point(16, 96);
			lblComments.Name = "lblComments";
			lblComments.Size = new System.Drawing.Size(80, 40);
			lblComments.TabIndex = 28;
			lblComments.Text = "Kommentar:";
			// 
			// cbAskedForRes
			// 
			cbAskedForRes.Location = new System.Drawing.Point(16, 152);
			cbAskedForRes.Name = "cbAskedForRes";
			cbAskedForRes.RightToLeft = System.Windows.Forms.RightToLeft.No;
			cbAskedForRes.Size = new System.Drawing.Size(192, 16);
			cbAskedForRes.TabIndex = 8;
			cbAskedForRes.Text = "cbAskedForRes";
			cbAskedForRes.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// cmbTreatment
			// 
			cmbTreatment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cmbTreatment.Location = new System.Drawing.Point(98, 24);
			cmbTreatment.Name = "cmbTreatment";
			cmbTreatment.Size = new System.Drawing.Size(232, 22);
			cmbTreatment.TabIndex = 3;
			cmbTreatment.SelectionChangeCommitted += new System.EventHandler(cmbTreatment_SelectionChangeCommitted);
			// 
			// lblTreatment
			// 
			lblTreatment.Location = new System.Drawing.Point(16, 27);
			lblTreatment.Name = "lblTreatment";
			lblTreatment.Size = new System.Drawing.Size(72, 16);
			lblTreatment.TabIndex = 16;
			lblTreatment.Text = "Tjänst:";
			// 
			// AppointmentRowEditor
			// 
			Controls.Add(gbAppointment);
			Controls.Add(gbCustomer);
			Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			Name = "AppointmentRowEditor";
			Size = new System.Drawing.Size(368, 320);
			VisibleChanged += new System.EventHandler(AppointmentRowEditor_VisibleChanged);
			gbCustomer.ResumeLayout(false);
			gbAppointment.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Before saving, only the name field is formatted.
		/// </summary>
		private void FormatTextInput()
		{
			ltxtName.FormatText();
		}

		private void InitText(CLabelEdit ctrl, Type t, bool nullable)
		{
			ctrl.TextChanged += new System.EventHandler(this.FormFieldChanged);
			AddValidatorsText(ctrl, t, nullable);
		}
		private void InitText(System.Windows.Forms.TextBox ctrl, Type t, bool nullable)
		{
			ctrl.TextChanged += new System.EventHandler(this.FormFieldChanged);
			AddValidatorsText(ctrl, t, nullable);
		}
		private void InitList(ComboBox cbControl)
		{
			cbControl.SelectedIndexChanged += new System.EventHandler(this.FormFieldChanged);
		}
		
		private void InitDropDate()
		{
            this.dtedDate.CalendarFont = new Font("Tahoma", 8F, FontStyle.Regular);
            this.dtedDate.CalendarTitleForeColor = Color.Black;
            this.dtedDate.CalendarTitleBackColor = CalendarColors.Gray;
            this.dtedDate.CalendarTrailingForeColor = CalendarColors.DarkGray;
            this.dtedDate.CalendarMonthBackground = System.Drawing.SystemColors.Window;
		}

		/// <summary>
		/// Every control gets the icon alignment, but only non-nullable ones get the Validating
		/// handler and a place in fieldsToValidate.
		/// </summary>
		private void AddValidatorsText(Control ctrl, Type type, bool nullable)
		{
			errorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);

			if ( !nullable )
			{
				ctrl.Validating += new System.ComponentModel.CancelEventHandler(txtValidateNotEmpty);
				fieldsToValidate.Add(ctrl);
			}
		}


		/// <summary>
		/// The sender is cast to CLabelEdit, so the handler fits only that control type. e.Cancel
		/// is never set, so focus may still leave an empty field; the error icon is the only
		/// effect.
		/// </summary>
		public void txtValidateNotEmpty(object sender, System.ComponentModel.CancelEventArgs e)
		{
			CLabelEdit c = (CLabelEdit)sender;
			if (c.Text == null || c.Text.Length == 0)
			{
				errorProvider.SetError(c, "Fältet kan ej vara tomt");
				return;
			}
			errorProvider.SetError((Control)sender, "");
		}


		/// <summary>
		/// Every empty required field is marked, not just the first. The time checks run only when
		/// no required field is empty, so the user sees one kind of problem at a time.
		/// </summary>
		public bool ValidateFields()
		{
			bool result = true;
			foreach (Control curr in fieldsToValidate)
			{
				if (curr.Text.Length == 0)
				{
					this.errorProvider.SetError(curr, "Fältet kan ej vara tomt");
					result = false;
				}
			}
			if ( result )
				result = ValidateStartEndTime();
			
			return result;
		}

		/// <summary>
		/// Checks run in order (parse start, parse end, calendar start, calendar end, start before
		/// end) and the first failure shows a warning and returns false. Example: start 10:00 and
		/// end 09:30 pass parsing and the bounds, then fail the last check. A time-only string
		/// parses to today's date, so the comparisons work on the time of day.
		/// </summary>
		private bool ValidateStartEndTime()
		{
			string msg = null;
			DateTime startTime;
			DateTime endTime;

			try
			{
				startTime = DateTime.Parse(tedStart.Text);
			}
			catch (FormatException)
			{
				msg = ("Starttiden är felaktig, ändra och försök igen.");
				CalUtil.ShowWarn(msg, "Felaktig starttid");
				return false;
			}
			try
			{
				endTime = DateTime.Parse(tedEnd.Text);
			}
			catch (FormatException)
			{
				msg = ("Sluttiden är felaktig, ändra och försök igen.");
				CalUtil.ShowWarn(msg, "Felaktig sluttid");
				return false;
			}

			// The lower bound is checked against the start only and the upper bound against the
			// end only.
			if (MinTime > CalUtil.ConvertToCalTime(startTime))
			{
				msg = "Starttiden för bokningen är tidigare än kalenderns starttid.";
				CalUtil.ShowWarn(msg, "Felaktiga tider");
				return false;
			}
			if (MaxTime < CalUtil.ConvertToCalTime(endTime))
			{
				msg = "Sluttiden för bokningen är senare än kalenderns sluttid.";
				CalUtil.ShowWarn(msg, "Felaktiga tider");
				return false;
			}

			if (startTime >= endTime)
			{
				msg = "Sluttiden för bokningen är tidigare än start.";
				CalUtil.ShowWarn(msg, "Felaktiga tider");
				return false;
			}

			return true;
		}

		private void FormFieldChanged(object sender, System.EventArgs e)
		{
			if (!isLoadingAppt)
				RaiseModifiedEvent();
		}

		/// <summary>
		/// An early return for a null row still runs the finally block, so the layout suspended
		/// first is always resumed. Exceptions are shown to the user and then rethrown to the
		/// caller.
		/// </summary>
		private void InitAppointment()
		{
			try
			{
				SuspendEditorLayout();

				if (CurrAppt == null)
					return;

				this.isLoadingAppt = true;

				ClearValidationErrors();

				SetCustomer(CurrAppt.BookedCustomer);
				SetStartEndTime(CurrAppt.GetStartTimeString(), CurrAppt.GetEndTimeString());

				// dateWhenLoaded is taken after setting the picker, so a later date change is
				// measured from the date loaded here.
				this.dtedDate.Value = CurrAppt.StartTime;
				this.dateWhenLoaded = dtedDate.Value;

				// The date picker is shown only for rows already in the database, so a new
				// appointment keeps the date it was created with.
				if (CurrAppt.IsStoredInDB())
					this.DateVisible = true;
				else
					this.DateVisible = false;

				this.txtComments.Text = CurrAppt.Comments;

				this.cbAskedForRes.Checked = CurrAppt.AskedForResBool;

				SetFocusOnEditor();

			}
			catch (Exception ex)
			{
				Jalrino.AdCalV2.Util.CalUtil.ShowDefaultError(logger, ex);
				throw;
			}
			finally
			{
				this.isLoadingAppt = false;
				ResumeEditorLayout(false);
			}
		}

        /// <summary>
        /// For a customer already stored, focus goes to the treatment combo, or to the start time
        /// when the combo is disabled; otherwise to the name field with the caret at the end of its
        /// text.
        /// </summary>
        public void SetFocusOnEditor()
        {
            // If we know the customer shift focus to Treatment else to Name.
            if (CurrAppt.BookedCustomer.IsStoredInDB())
            {
                if (cmbTreatment.Enabled)
                {
                    // Focus on combo
                    cmbTreatment.Select();
                    cmbTreatment.Focus();
                }
                else
                {
                    // No combo to select, just focus on starttime
                    tedStart.Select();
                    tedStart.Focus();
                }
            }
            else
            {
                ltxtName.SelectionStart = ltxtName.TextLength;
                ltxtName.Focus();
            }
        }

		/// <summary>
		/// Only the customer fields and comments are cleared; the times, date, treatment and
		/// checkbox keep their values.
		/// </summary>
		public void ClearFormFields()
		{
			try
			{
				SuspendEditorLayout();
				this.isLoadingAppt = true;

				ltxtName.Text = "";
				ltxtMobile.Text = "";
				ltxtOtherPhone.Text = "";
				txtComments.Text = "";

				ClearValidationErrors();
			}
			finally
			{
				this.isLoadingAppt = false;
				ResumeEditorLayout(false);
			}
		}

		/// <summary>
		/// Only the three customer fields can carry error icons, so only they are cleared.
		/// </summary>
		private void ClearValidationErrors()
		{
			errorProvider.SetError(ltxtName, "");
			errorProvider.SetError(ltxtMobile, "");
			errorProvider.SetError(ltxtOtherPhone, "");
		}


		private void RaiseModifiedEvent()
		{
			if (RowModified != null)
				RowModified(this, new RowEventArgs(CurrAppt));
		}

		/// <summary>
		/// A CustId of 0 makes all three fields editable and empty-styled; any other id makes them
		/// read-only, so a known customer's details are not edited from here.
		/// </summary>
		private void SetCustomer(CustomerRow cust)
		{
			ltxtName.Text = cust.NameProperCase;
			ltxtMobile.Text = cust.MobilePhone;
			ltxtOtherPhone.Text = cust.HomePhone;

			if (cust.CustId == 0)
			{
                ltxtName.CurrentState = CLabelEdit.CtrlState.Empty;
				ltxtMobile.CurrentState = CLabelEdit.CtrlState.Empty;
				ltxtOtherPhone.CurrentState = CLabelEdit.CtrlState.Empty;

                ltxtName.ControlStyle = CLabelEdit.CtrlStyle.Default;
				ltxtMobile.ControlStyle = CLabelEdit.CtrlStyle.Default;
				ltxtOtherPhone.ControlStyle = CLabelEdit.CtrlStyle.Default;

			}
			else
			{
                ltxtName.ControlStyle = CLabelEdit.CtrlStyle.ReadOnly;
                ltxtName.CurrentState = CLabelEdit.CtrlState.ReadOnly;

                ltxtMobile.ControlStyle = CLabelEdit.CtrlStyle.ReadOnly;
                ltxtMobile.CurrentState = CLabelEdit.CtrlState.ReadOnly;

                ltxtOtherPhone.ControlStyle = CLabelEdit.CtrlStyle.ReadOnly;
                ltxtOtherPhone.CurrentState = CLabelEdit.CtrlState.ReadOnly;

			}
		}

		/// <summary>
		/// The row is updated from the form before the date question, so after a No answer the row
		/// already holds the form values but the database has not been written.
		/// </summary>
		public bool SaveAppointment()
		{
			bool newAppt;
			try
			{
				UpdateFromForm();

                if (HasChangedDate())
                {
                    if (CalUtil.ShowQuestion(GetResourceString(ChangeDateQuestionResName, ResMgrFactory.GetResMgr(ResMgrFactory.Appointment)) + " " + dtedDate.Value.ToShortDateString() + "?",
                        GetResourceString(ChangeDateQuestionCaptionResName, ResMgrFactory.GetResMgr(ResMgrFactory.Appointment))) == System.Windows.Forms.DialogResult.No)
                    {
                        return false;
                    }
                }

                // after date change checks
                if (!WorkScheduleModel.GetInstance().OkToSaveAppointment(currAppt, ParentForm))
                {
                    return false;
                }

				// A row with an id that the mediator no longer holds gets AppId 0 before
				// UpdateDatabase. After the write it is added to the mediator, and a remote
				// AppointmentAdded event is raised with the AppId the row then has.
				newAppt = (CurrAppt.AppId != 0 && mediator.GetAppointmentIndex(currAppt) == -1);
				if (newAppt)
					CurrAppt.AppId = 0;

				UpdateDatabase();


				if (newAppt)
				{
					MessageBox.Show(this, "Bokningen har tagits bort eller flyttats av en annan användare. En ny bokning skapas för aktuell tid.",
						"Borttagen bokning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mediator.AddAppointment(CurrAppt);
					mediator.RaiseAppointmentRemoteEvent(CurrAppt.AppId, ApptRemoteEventData.ApptEventType.AppointmentAdded);
				}

				return true;
			}
			catch (DuplicateCustomerException ex)
			{
				if (MessageBox.Show(this, 
                    "Kund med samma mobilnummer finns redan i kundregistret.\n"+
                    "Vill du boka den befintliga kunden '" + 
                    ex.existingCustomer.NameProperCase + 
                    ":" + ex.existingCustomer.MobilePhone + "'?", 
                    "Välj befintlig kund", 
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					this.CurrAppt.BookedCustomer = ex.existingCustomer;
					InitAppointment();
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
        /// Only the day part is compared; a change of time of day alone does not count.
        /// </summary>
        private bool HasChangedDate()
        {
            if (this.dateWhenLoaded.Date == dtedDate.Value.Date)
                return false;
            return true;
        }

		/// <summary>
		/// SelectedItem is cast to ResourceTreatmentRow. Start and end combine the picker's date
		/// with the text of each time box.
		/// </summary>
		private void UpdateFromForm()
		{
			this.FormatTextInput();

			this.CurrAppt.Treatment = ((ResourceTreatmentRow)cmbTreatment.SelectedItem).Treatment;
			CurrAppt.SetStartTime(dtedDate.Value, tedStart.Text);
			CurrAppt.SetEndTime(dtedDate.Value, tedEnd.Text);

			CurrAppt.Comments = txtComments.Text.Trim();
			CurrAppt.BookedCustomer.NameProperCase = ltxtName.Text;
			CurrAppt.BookedCustomer.MobilePhone = ltxtMobile.Text;
			CurrAppt.BookedCustomer.HomePhone = ltxtOtherPhone.Text;
			CurrAppt.AskedForResBool = cbAskedForRes.Checked;

			// A customer with no resource reference gets the appointment's ResId.
			if (CurrAppt.BookedCustomer.ResIdRef == 0)
				CurrAppt.BookedCustomer.ResIdRef = CurrAppt.ResId;
		}

		private void UpdateDatabase()
		{
			this.apptEditorModel.UpdateDatabase(CurrAppt);
		}

		/// <summary>
		/// SelectionChangeCommitted fires only for a user change. A treatment time of 0 leaves the
		/// times as they are; otherwise the model sets the duration and the boxes are refreshed.
		/// Their TextChanged then raises RowModified, because no load is in progress.
		/// </summary>
		private void cmbTreatment_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			ResourceTreatmentRow selTreatment = (ResourceTreatmentRow) cmbTreatment.SelectedItem;
			int trtTime = selTreatment.TrtTime;
			if ( trtTime == 0 )
				return;

			apptEditorModel.SetAppointmentDuration( CurrAppt, trtTime );
				
			SetStartEndTime(CurrAppt.GetStartTimeString(), CurrAppt.GetEndTimeString());

		}

		private void SetStartEndTime(string start, string end)
		{
			this.tedStart.Text = start;
			this.tedEnd.Text = end;
		}

		/// <summary>
		/// The form is reloaded each time the control becomes visible. A stored customer on an
		/// unsaved appointment raises RowModified at once, since the event was suppressed during
		/// loading.
		/// </summary>
		private void AppointmentRowEditor_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible == true)
			{
				this.InitAppointment();
                if (CurrAppt.BookedCustomer.IsStoredInDB() && !CurrAppt.IsStoredInDB())
                    RaiseModifiedEvent();
			}
		}
		/// <summary>
		/// Suspend and resume act on the same three containers.
		/// </summary>
		private void SuspendEditorLayout()
		{
			this.gbCustomer.SuspendLayout();
			this.gbAppointment.SuspendLayout();
			this.SuspendLayout();
		}
		private void ResumeEditorLayout(bool performPending)
		{
			this.gbCustomer.ResumeLayout(performPending);
			this.gbAppointment.ResumeLayout(performPending);	
			this.ResumeLayout(performPending);
		}

		private void tedStart_KeyUpLastNo(object sender, EventArgs e)
		{
			tedEnd.Focus();
		}

		/// <summary>
		/// Caret position 5 means five characters typed, the length of a time such as 09:30 without
		/// seconds, so entry moves on to the start of the end time.
		/// </summary>
		private void tedStart_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (tedStart.SelectionStart == 5)
			{
				tedEnd.Focus();
				tedEnd.SelectionStart = 0;
			}
		}

	}
}
