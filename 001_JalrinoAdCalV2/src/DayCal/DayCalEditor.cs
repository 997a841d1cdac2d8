/*
 * Hosts a day-view calendar control with one column per resource, and drives booking and text-note
 * editing on it. The mediator passed to SetMediator supplies the current day and calendar group
 * and signals day and group changes, which reload resource columns, work schedules and
 * appointments into the control. User actions (double click, Enter, context menu, drag) pass a
 * signature check, open the appointment or note dialog, save through the models or the database,
 * redraw the item and then broadcast a remote event. Remote events from other clients are filtered
 * by day and group and marshalled onto the UI thread with BeginInvoke before the control is
 * touched. The control keeps each appointment's id as its key string and the note flag as item
 * data, so every lookup between control index and database row goes through those two values.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using PelbeTec;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Appointment;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Customer;
using LorroDor.RemoteEvent;

namespace Jalrino.AdCalV2.DayCal
{
	/// <summary>
	/// Day view calendar editor showing appointments per resource.
	/// </summary>
	public class DayCalEditor : System.Windows.Forms.UserControl, ISupportsEdit
	{
		static readonly log4net.ILog logger = log4net.LogManager.GetLogger(typeof(DayCalEditor));
		/// <summary>
		/// Minutes. A selection shorter than this gets this many minutes added to its end in
		/// SetStartEndTimeRegularAppt. The field is public static and not readonly, so other code
		/// can change it at runtime.
		/// </summary>
		public static int DefaultAppointmentDuration = 60;
		public static int DefaultTextNoteDuration = 30;

		/// <summary>
		/// Swedish fallback texts; the constructor overwrites both with resource strings from the
		/// Appointment resource manager before any delete prompt can appear.
		/// </summary>
		private string AskDeleteAppointmentText = "Vill du verkligen ta bort bokningen?";
		private string AskDeleteCaption = "Ta bort bokning";

		/// <summary>
		/// Number of resource columns the control shows at once; assigned to DisplayColumns in
		/// Init.
		/// </summary>
		private const int VisibleColumnCount = 7;
		/// <summary>
		/// Columns per printed page, passed to PrintColsPerPage in PrintDaySchedule.
		/// </summary>
		private const int PrintMaxColsPerPage = 10;

		/// <summary>
		/// The control's value for no appointment selected. GetAppointmentIndex scans control
		/// indexes from 1 upwards, so 0 never names a real appointment.
		/// </summary>
		public const short NotSelectedApptIndex = 0;

		#region events

		/// <summary>
		/// Raised by OnDayChange after the new day has been loaded, forwarding the mediator's
		/// DayInfoEventArgs unchanged.
		/// </summary>
		public event DayChangeHandler DayChanged;

		/// <summary>
		/// Raised at the end of a successful LoadCurrentDay, which runs on group changes and on
		/// resource remote events that need a full reload.
		/// </summary>
		public event EventHandler CalGrpChanged;

		// Specific to calendar
		public event AppSelectedHandler RowSelected;

		// Specific to calendar
		public event RowUnSelectedHandler RowUnSelected;

		#endregion

		#region delegates

		/// <summary>
		/// Delegate types used by the Invoke methods to queue work on the control's UI thread with
		/// BeginInvoke. Each signature must match the private method it wraps, and the signature is
		/// also what picks an overload, as with the one-argument UpdateTextNote.
		/// </summary>
		public delegate short AddAppointmentDelegate(AppointmentRow apptRow);
		public delegate void LoadCurrentDayDelegate();
		public delegate void UpdateAppointmentDelegate(AppointmentRow apptRow);
		public delegate void UpdateTextNoteDelegate(AppointmentRow apptRow);
		public delegate bool RemoveApptFromCalendarDelegate(short index);
		public delegate void SetColumnTextDelegate(short index, string name);

		#endregion

		#region components

		private System.Windows.Forms.ContextMenu popMenu;
		private System.Windows.Forms.MenuItem pmuOpen;
		private System.Windows.Forms.MenuItem pmuOpenCustomer;
		private System.Windows.Forms.MenuItem pmuNew;
		private System.Windows.Forms.MenuItem pmuNewNote;
		private System.Windows.Forms.MenuItem pmuSep1;
		private System.Windows.Forms.MenuItem pmuDelete;
		private System.Windows.Forms.MenuItem pmuSep2;
		private System.Windows.Forms.MenuItem pmuStatusBooked;
		private System.Windows.Forms.MenuItem pmuStatusArrived;
		private System.Windows.Forms.MenuItem pmuStatusMissed;

		#endregion
		#region control fields
		/// <summary>
		/// Source of CurrentDay and CurrentCalGroup. SetMediator must run before any day load,
		/// print or remote event, because those paths read it directly.
		/// </summary>
		private CalendarEditor mediator;
		/// <summary>
		/// ActiveX multi-day control that holds the visible appointments. It is also the lock
		/// object for adding and redrawing appointments.
		/// </summary>
		private AxMULTIDAYLib.AxctMDay mDayCal;
		private WorkScheduleModel workScheduleModel;
		private AppointmentModel appointmentModel;
		private ResourceModel resourceModel;
		/// <summary>
		/// One appointment dialog reused for every new and edited appointment; ShowAppointmentForm
		/// sets its appointment, time bounds and mediator again before each use.
		/// </summary>
		private AppointmentForm frmAppt;
		private System.Windows.Forms.ImageList appointmentImageList;
		/// <summary>
		/// Shared instance that decides whether a signature is required and validates it against a
		/// resource id.
		/// </summary>
		private Security security;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Edit mediator methods
		/// <summary>
		/// Subscribes to the mediator's day and group changes without removing earlier
		/// subscriptions, so a second call on the same mediator would reload the calendar twice per
		/// change.
		/// </summary>
		public void SetMediator(CalendarEditor me){
			this.mediator = me;
			me.DayChange += new DayChangeHandler(OnDayChange);
			me.CalGrpChange += new CalGrpChangeHandler(OnCalGrpChange);
		}
		#endregion

		#region popmenu
		/// <summary>
		/// Initializes the popup menu.
		/// </summary>
		private void InitPopMenu(){
			this.SuspendLayout();
			popMenu = new ContextMenu();
			pmuOpen = new MenuItem();
			pmuOpenCustomer = new MenuItem();
			pmuNew = new MenuItem();
			pmuNewNote = new MenuItem();
			pmuSep1 = new MenuItem();
			pmuDelete = new MenuItem ();
			pmuSep2 = new MenuItem();
			pmuStatusBooked = new MenuItem ();
			pmuStatusArrived = new MenuItem ();
			pmuStatusMissed = new MenuItem ();
			
			// Items are added in display order, and the Index values set below repeat that order.
			// Every clickable item shares pmuItem_Click, which tells them apart by reference.
			popMenu.MenuItems.AddRange(new MenuItem[]{
														 pmuNew,
														 pmuNewNote,
														 pmuOpen,
														 pmuOpenCustomer,
														 pmuSep1,
														 pmuDelete,
														 pmuSep2,
														 pmuStatusBooked,
														 pmuStatusArrived,
														 pmuStatusMissed
													 
													 });

			pmuNew.Index = 0;
			pmuNew.Text = "Ny bokning...";
			pmuNew.Click += new EventHandler(pmuItem_Click);

			pmuNewNote.Index = 1;
			pmuNewNote.Text = "Ny anteckning...";
			pmuNewNote.Click += new EventHandler(pmuItem_Click);

			pmuOpen.Index = 2;
			pmuOpen.Text = "Öppna...";
            pmuOpen.Click += new EventHandler(pmuItem_Click);

			pmuOpenCustomer.Index = 3;
			pmuOpenCustomer.Text = "Visa kundkort...";
			pmuOpenCustomer.Click+=new EventHandler(pmuItem_Click);

			// A text of "-" renders the item as a separator; separators get no Click handler.
			pmuSep1.Index=4;
			pmuSep1.Text="-";

			pmuDelete.Index = 5;
			pmuDelete.Text = "Ta bort";
			pmuDelete.Click +=new EventHandler(pmuItem_Click);

			pmuSep2.Index=6;
			pmuSep2.Text="-";

			pmuStatusBooked.Index=7;
			pmuStatusBooked.Text="Status bokad";
			pmuStatusBooked.Click += new EventHandler(pmuItem_Click);

			pmuStatusArrived.Index=8;
			pmuStatusArrived.Text="Status kommit";
			pmuStatusArrived.Click += new EventHandler(pmuItem_Click);

			pmuStatusMissed.Index=9;
			pmuStatusMissed.Text="Status missad";
			pmuStatusMissed.Click += new EventHandler(pmuItem_Click);
			
			// Enabled and checked states are recomputed from GetState each time the menu opens,
			// not when the selection changes.
			popMenu.Popup += new EventHandler(popMenu_Popup);

            this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Picks fonts and height offset from the primary screen height. A height of 1024 pixels or
		/// more gets 10/8 point fonts and offset 0; anything smaller, such as 768, gets 8/7 point
		/// fonts and offset -4. It needs mDayCal to exist, so it runs after InitializeComponent.
		/// </summary>
		private void SetCalendarSize(){
			int height = Screen.PrimaryScreen.Bounds.Height;
			if(height >= 1024){
				logger.Info("Adjusting calendar display to > 17' screen size.");
				mDayCal.HeightOffset = 0;
				mDayCal.HourFont = new Font("MS Sans Serif", 10F, FontStyle.Regular);
				mDayCal.Font = new Font("MS Sans Serif", 8F,FontStyle.Bold);
			}else{
                logger.Info("Adjusting calendar display to 15' screen size.");
				mDayCal.HeightOffset=-4;
				mDayCal.HourFont = new Font("MS Sans Serif", 8F, FontStyle.Regular);
				mDayCal.Font = new Font("MS Sans Serif", 7F,FontStyle.Bold);
			}
		}
		/// <summary>
		/// Order matters. InitializeComponent creates mDayCal, which SubscribeEvents, Init and
		/// SetCalendarSize then configure. InitPopMenu must create the menu items before the
		/// resource strings below overwrite their texts. Both models get this same control
		/// instance, so they read and write the same columns and appointments as the editor.
		/// </summary>
		public DayCalEditor()
		{
			InitializeComponent();
			SubscribeEvents();
			Init();
			SetCalendarSize();
            InitPopMenu();
			this.mDayCal.Dock = System.Windows.Forms.DockStyle.Fill;
			this.appointmentModel=new AppointmentModel(this.mDayCal);
			this.resourceModel = new ResourceModel(this.mDayCal);
			// The work schedule model comes from GetInstance rather than a constructor and is then
			// given this control through SetDayCal.
			this.workScheduleModel = WorkScheduleModel.GetInstance();
			this.workScheduleModel.SetDayCal(this.mDayCal);
			frmAppt = new AppointmentForm();
            security = Security.GetInstance();

			//Init resources
			System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Appointment);
			// Resource strings replace the Swedish texts from the field initializers and
			// InitPopMenu, so the visible language follows the resources.
			this.AskDeleteAppointmentText = ResUtil.GetResourceString("AskDeleteAppointmentText",resMgr);
			this.AskDeleteCaption = ResUtil.GetResourceString("AskDeleteCaption",resMgr);
			this.pmuOpen.Text = ResUtil.GetResourceString("pmuOpen",resMgr);
			this.pmuOpenCustomer.Text = ResUtil.GetResourceString("pmuOpenCustomer",resMgr);
			this.pmuNew.Text = ResUtil.GetResourceString("pmuNew",resMgr);
			this.pmuNewNote.Text = ResUtil.GetResourceString("pmuNewNote",resMgr);
			this.pmuDelete.Text = ResUtil.GetResourceString("pmuDelete",resMgr);
			this.pmuStatusBooked.Text = ResUtil.GetResourceString("pmuStatusBooked",resMgr);
			this.pmuStatusArrived.Text = ResUtil.GetResourceString("pmuStatusArrived",resMgr);
			this.pmuStatusMissed.Text = ResUtil.GetResourceString("pmuStatusMissed",resMgr);
		}
		/// <summary>
		/// Mirror of SubscribeEvents, called from Dispose. Each removal names the same handler
		/// method as its subscription, which is how the delegate is matched and removed.
		/// </summary>
		private void UnSubscribeEvents(){
			this.mDayCal.DblClick -= new System.EventHandler(this.mDayCal_DblClick);
			this.mDayCal.AppUnSelect -= new AxMULTIDAYLib._DMultiDayEvents_AppUnSelectEventHandler(this.mDayCal_AppUnSelect);
			this.mDayCal.AppSelect -= new AxMULTIDAYLib._DMultiDayEvents_AppSelectEventHandler(this.mDayCal_AppSelect);
			this.mDayCal.AppChanged -= new AxMULTIDAYLib._DMultiDayEvents_AppChangedEventHandler(this.mDayCal_AppChanged);
			this.mDayCal.KeyDownEvent -= new AxMULTIDAYLib._DMultiDayEvents_KeyDownEventHandler(this.mDayCal_KeyDownEvent);
			this.mDayCal.MouseDownEvent -= new AxMULTIDAYLib._DMultiDayEvents_MouseDownEventHandler(this.mDayCal_MouseDownEvent);
			this.mDayCal.AppPreDrop -= new AxMULTIDAYLib._DMultiDayEvents_AppPreDropEventHandler(this.mDayCal_AppPreDrop);
			this.mDayCal.TextChange -= new AxMULTIDAYLib._DMultiDayEvents_TextChangeEventHandler(this.mDayCal_TextChange);
		}

		/// <summary>
		/// Connects the control's events to this editor's handlers; called once from the
		/// constructor, right after InitializeComponent.
		/// </summary>
		private void SubscribeEvents(){
			this.mDayCal.DblClick += new System.EventHandler(this.mDayCal_DblClick);
			this.mDayCal.AppUnSelect += new AxMULTIDAYLib._DMultiDayEvents_AppUnSelectEventHandler(this.mDayCal_AppUnSelect);
			this.mDayCal.AppSelect += new AxMULTIDAYLib._DMultiDayEvents_AppSelectEventHandler(this.mDayCal_AppSelect);
			this.mDayCal.AppChanged += new AxMULTIDAYLib._DMultiDayEvents_AppChangedEventHandler(this.mDayCal_AppChanged);
			this.mDayCal.KeyDownEvent += new AxMULTIDAYLib._DMultiDayEvents_KeyDownEventHandler(this.mDayCal_KeyDownEvent);
			this.mDayCal.MouseDownEvent += new AxMULTIDAYLib._DMultiDayEvents_MouseDownEventHandler(this.mDayCal_MouseDownEvent);
			this.mDayCal.AppPreDrop += new AxMULTIDAYLib._DMultiDayEvents_AppPreDropEventHandler(this.mDayCal_AppPreDrop);
			this.mDayCal.TextChange += new AxMULTIDAYLib._DMultiDayEvents_TextChangeEventHandler(this.mDayCal_TextChange);
		}
		/// <summary>
		/// Initializes the calendar.
		/// </summary>
		private void Init(){
            //Set calendar properties
			//Set dispaly properties
			mDayCal.AppointMoveType = MULTIDAYLib.enumMoveType.Desk;
			// Display setup only: no all-day area, no date title, right-aligned headers without
			// borders, and 30-minute rows with hour labels.
			mDayCal.DisplayAllDay=false;
			mDayCal.TitleDate = false;
			mDayCal.DateOffset=2;
			mDayCal.HeaderAlign = MULTIDAYLib.enumAlign.Right;
			mDayCal.HeaderBorder=MULTIDAYLib.enumBorder.none;
			mDayCal.HeaderHeight = 20;
			mDayCal.BorderType=MULTIDAYLib.enumBorder.none;
			mDayCal.TitleBorder = MULTIDAYLib.enumBorder.none;
			mDayCal.TimeBorder = MULTIDAYLib.enumBorder.none;
			mDayCal.TimeTextWidth = 50;
			mDayCal.TimeUnits = MULTIDAYLib.enumUnits.Minutes30;
			mDayCal.TimeType = MULTIDAYLib.enumTimeType.TimeHours;
			//An empty AM designator indicates that the system is using military format
			System.Globalization.CultureInfo cultinfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
			// The two settings below always take opposite values: with an empty AM designator the
			// control shows 24-hour times without AM/PM, otherwise 12-hour times with AM/PM.
			bool isUsingMilitaryFormat = cultinfo.DateTimeFormat.AMDesignator.Length == 0;
			mDayCal.IncludeAmPm = !isUsingMilitaryFormat;
			mDayCal.MilitaryTime = isUsingMilitaryFormat;
			mDayCal.ColumnSepWidth = 5;
			mDayCal.TaskBars=true;
			mDayCal.TaskBarWidth = 6;
			mDayCal.BorderColor = Color.Gray;
			mDayCal.DefTaskColor = Color.Gray;
			
			// Times on the control are minutes after midnight. The grid runs from 300 (05:00) to
			// 1380 (23:00), and the view first opens at 480 (08:00).
			mDayCal.TimeStart = 5*60;
			mDayCal.TimeEnd = 23*60;
			mDayCal.PrimeTimeStart = 9*60;
			mDayCal.PrimeTimeEnd = 7*60;
			mDayCal.PrimeTimeColor = CalendarColors.DarkGray;
			mDayCal.NonPrimeColor = CalendarColors.DarkGray;
			mDayCal.TopTime = 8*60;
			//Businesses wants this behaviour.
            mDayCal.ColumnAppType = MULTIDAYLib.enumAppType.Column;
			// Shows VisibleColumnCount (7) resource columns at once.
			mDayCal.DisplayColumns = VisibleColumnCount;

			// Enter is acted on in mDayCal_KeyDownEvent, which creates or opens an appointment.
			mDayCal.EnterKey=MULTIDAYLib.enumEnterKey.NoEvent;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Handlers are detached from mDayCal before anything is disposed. The control itself
			// is a child in Controls, so base.Dispose disposes it.
			if( disposing )
			{
				UnSubscribeEvents();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Creates mDayCal and the 16x16 image list loaded from the embedded resource stream;
		/// BeginInit and EndInit bracket the ActiveX setup.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DayCalEditor));
			this.mDayCal = new AxMULTIDAYLib.AxctMDay();
			this.appointmentImageList = new System.Windows.Forms.ImageList(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mDayCal)).BeginInit();
			this.SuspendLayout();
			// 
			// mDayCal
			// 
			this.mDayCal.Location = new System.Drawing.Point(48, 64);
			this.mDayCal.Name = "mDayCal";
			this.mDayCal.Size = new System.Drawing.Size(416, 416);
			this.mDayCal.TabIndex = 0;
			// 
			// appointmentImageList
			// 
			this.appointmentImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.appointmentImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.appointmentImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("appointmentImageList.ImageStream")));
			this.appointmentImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// DayCalEditor
			// 
			this.Controls.Add(this.mDayCal);
			this.Name = "DayCalEditor";
			this.Size = new System.Drawing.Size(552, 552);
			((System.ComponentModel.ISupportInitialize)(this.mDayCal)).EndInit();
			this.ResumeLayout(false);
		}
		#region raise events
		/// <summary>
		/// Called on every mouse down and on the control's unselect event, so subscribers can get
		/// it repeatedly without a selection in between.
		/// </summary>
		private void RaiseUnselectedEvent(){
			if(RowUnSelected != null){
				RowUnSelected(this, EventArgs.Empty);
			}
		}
		#endregion

		#region mDayCal eventhandling
		/// <summary>
		/// Maps each EditState flag from GetState onto one menu item's Enabled or Checked. For a
		/// selected text note no status flags are set, so all three status items end up disabled
		/// and unchecked.
		/// </summary>
		private void EnablePopupMenu(){
			EditState currentState = GetState();
			pmuNew.Enabled = (currentState & EditState.NewEnabled) != 0;
			pmuNewNote.Enabled = (currentState & EditState.NewTextNoteEnabled) != 0;
			pmuOpen.Enabled = (currentState & EditState.OpenEnabled) != 0;
			pmuOpenCustomer.Enabled = (currentState & EditState.OpenCustomerEnabled) != 0;
			pmuDelete.Enabled = (currentState & EditState.DeleteEnabled) != 0;
			pmuStatusArrived.Enabled = (currentState & EditState.StatArrivedEnabled) != 0;
			pmuStatusBooked.Enabled = (currentState & EditState.StatBookedEnabled) != 0;
			pmuStatusMissed.Enabled = (currentState & EditState.StatMissedEnabled) != 0;

			pmuStatusArrived.Checked = (currentState & EditState.StatArrivedChecked) != 0;
			pmuStatusBooked.Checked = (currentState & EditState.StatBookedChecked) != 0;
			pmuStatusMissed.Checked = (currentState & EditState.StatMissedChecked) != 0;

		}

		/// <summary>
		/// Add appointment state flags
		/// </summary>
		/// <param name="editState"></param>
		private void SetApptStatusEditState(ref EditState editState){
			// Adds to the caller's flags instead of replacing them, which is why the parameter is
			// ref. An Unknown status, meaning no selection or a text note, leaves the flags
			// untouched. Otherwise all three status items are enabled and the one matching the
			// status is checked; for example Arrived checks only the arrived item. A status
			// outside the three cases enables the items but checks none.
			int status = GetSelectedApptStatus();
            if(status == (int)AppStatusType.Unknown){
				return;
			}
			editState|=EditState.StatBookedEnabled;
			editState|=EditState.StatArrivedEnabled;
			editState|=EditState.StatMissedEnabled;
		
			switch(status){
				case (int)AppStatusType.Booked:
                    editState|=EditState.StatBookedChecked;
					break;
				case (int)AppStatusType.Arrived:
					editState|=EditState.StatArrivedChecked;
					break;
				case (int)AppStatusType.Missed:
					editState|=EditState.StatMissedChecked;
					break;
			}
		}
		/// <summary>
		/// Popupmenu is being shown.
		/// </summary>
		private void popMenu_Popup(object sender, EventArgs e)
		{
			EnablePopupMenu();
		}

		/// <summary>
		/// Handles clicks on the popup menu.
		/// </summary>
		private void pmuItem_Click(object sender, EventArgs e)
		{
			// New and Open both go to CreateNewOrEditSelectedAppt, which chooses create or edit
			// from the selection. GetState enables New only without a selection and Open only with
			// one, so each item gets its intended branch.
			MenuItem menu = (MenuItem)sender;
			if(menu == pmuNew){
                CreateNewOrEditSelectedAppt();
			}else if(menu == pmuNewNote){
				CreateNewOrOpenTextNote();
			}else if(menu == pmuOpen){
                CreateNewOrEditSelectedAppt();
			}else if(menu == pmuOpenCustomer){
				ShowBookedCustomer();
			}else if(menu == pmuDelete){
                DeleteSelectedItem();
			}else if(menu == pmuStatusBooked){
                SetAppointmentStatus((int)AppStatusType.Booked);
			}else if(menu == pmuStatusArrived){
                SetAppointmentStatus((int)AppStatusType.Arrived);
			}else if(menu == pmuStatusMissed){
                SetAppointmentStatus((int)AppStatusType.Missed);
			}
		}
		private void SetAppointmentStatus(int apptStatusId){
			SetSelectedApptStatus(apptStatusId);
		}
		/// <summary>
		/// Runs after the user moves or resizes an item in the control. The key id holds the
		/// appointment id as text, so a non-numeric key throws in int.Parse and an id of 0 is
		/// rejected; both end in the error dialog without saving.
		/// </summary>
		private void mDayCal_AppChanged(object sender, AxMULTIDAYLib._DMultiDayEvents_AppChangedEvent e)
		{
			try{

				int apptId = int.Parse(e.cKeyID);
				if(apptId==0){
					throw new NullReferenceException("Parsing appointmentid failed for appt with index "+e.nIndex);
				}
				// The row is loaded from the model and then given the target column's resource and
				// the new start and end before any check runs.
				AppointmentRow apptRow = appointmentModel.GetAppointment(apptId);
				this.InitAppointment(apptRow, e.nColumn, e.nStart, e.nEnd);
				// Text notes skip the work-schedule check. When the check refuses a regular
				// appointment, it is redrawn from the model and nothing is saved or broadcast.
				if(!apptRow.IsTextNoteBool && 
					!workScheduleModel.OkToSaveAppointment(apptRow,this.ParentForm)){
					UpdateAppointment(appointmentModel.GetAppointment(apptId));
					return;
				}
				// Saves through the model, redraws at the index the event reported, then notifies
				// other clients of the change.
				this.appointmentModel.SaveAppointment(apptRow);
				if(apptRow.IsTextNoteBool){
					UpdateTextNote(apptRow, e.nIndex);
				}else{
					UpdateAppointment(apptRow, e.nIndex);
				}
			    this.RaiseAppointmentRemoteEvent(apptId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		
		}
		/// <summary>
		/// Double click follows the same path as Enter and the New and Open menu items.
		/// </summary>
		private void mDayCal_DblClick(object sender, EventArgs e)
		{
			try{
                CreateNewOrEditSelectedAppt();
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		#endregion

		#region ISupportEdit methods

		/// <summary>
		/// Builds the flags behind the context menu and the ISupportsEdit state. A selected
		/// appointment allows open and delete, and only a regular appointment adds the customer and
		/// status flags. With nothing selected, the New items are allowed only when
		/// IsCalendarSelected holds. PrintEnabled depends only on the resource count: with zero
		/// resources it is never set, whatever the selection.
		/// </summary>
		public EditState GetState(){
			EditState currState = EditState.None;
			if(IsAppointmentSelected()){
				currState|=EditState.OpenEnabled;
				currState|=EditState.DeleteEnabled;
				if(!IsTextNoteSelected()){
					currState|=EditState.OpenCustomerEnabled;
					SetApptStatusEditState(ref currState);
				}
			}else if(IsCalendarSelected()){
				currState |= EditState.NewEnabled;
				currState |= EditState.NewTextNoteEnabled;
		    }
			if(this.resourceModel.GetCurrentResourceCount()>0){
				currState|=EditState.PrintEnabled;
			}
			return currState;
		}


		/// <summary>
		/// Always throws NotSupportedException, so callers holding this editor through
		/// ISupportsEdit must not call it.
		/// </summary>
		public string GetInfoText()
		{
			throw new NotSupportedException();
		}

        
		/// <summary>
		/// Raises row selected event to the anyone interested
		/// </summary>
		private void mDayCal_AppSelect(object sender, AxMULTIDAYLib._DMultiDayEvents_AppSelectEvent e)
		{
			// RowSelected fires only when the control reports a selected appointment index, not
			// merely whenever the select event arrives.
			if(IsAppointmentSelected() && RowSelected != null){
			    RowSelected(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises row unselected event to the anyone interested
		/// </summary>
		private void mDayCal_AppUnSelect(object sender, AxMULTIDAYLib._DMultiDayEvents_AppUnSelectEvent e)
		{
			RaiseUnselectedEvent();
		}
		/// <summary>
		/// Create/edit appointment when user press Enter
		/// </summary>		
		private void mDayCal_KeyDownEvent(object sender, AxMULTIDAYLib._DMultiDayEvents_KeyDownEvent e)
		{
			// keyCode arrives as a short, so Keys values are cast before comparing. Escape clears
			// the selection only when a text note is selected; a selected regular appointment
			// stays selected.
			switch(e.keyCode){
				case (short)Keys.Enter:
                    CreateNewOrEditSelectedAppt();
					break;
				case (short)Keys.Escape:
					UnselectTextNote();	
					break;
			}
		}

		#endregion ISupportsEdit
		/// <summary>
		/// Scrolls into view and selects the provided appointment. 
		/// </summary>
		/// <param name="appt">The appointment to select.</param>
		public void SelectAppointment(AppointmentRow appt){
			// Scrolls first and then selects, so the selected item is already in view. The index
			// comes from GetAppointmentIndex, which scans the control's key ids.
			short apptIndex = GetAppointmentIndex(appt);
			ScrollIntoView(apptIndex);
            this.mDayCal.AppointSelect=apptIndex;
		}
		/// <summary>
		/// Selects the resource
		/// </summary>
		/// <param name="res">The resource to select</param>
		public void SelectResource(ResourceRow res){
			// A null resource and a resource without a column (index -1) are both ignored. Control
			// errors are logged, not shown to the user.
			try{
				if(res == null){
					return;
				}
                short colIndex = this.resourceModel.GetColumnIndex(res.ResId);
				if(colIndex!=-1){
					this.mDayCal.Column = colIndex;
				}
			}catch(Exception ex){
				logger.Error("Could not select resource "+res.ShortName, ex);
			}
		}

		/// <summary>
		/// Sets the top of the view two hours before the appointment start, but never above
		/// TimeStart. A start of 600 (10:00) gives 480 (08:00). A start of 360 (06:00) would give
		/// 240, which is below the 300 grid start, so the view opens at 300.
		/// </summary>
		private void ScrollIntoView(short apptIndex){
			short topTime;
			if(this.mDayCal.get_AppointTimeStart(apptIndex) - (2*60)<this.mDayCal.TimeStart){
				topTime = this.mDayCal.TimeStart;
			}else{
				topTime = (short)(this.mDayCal.get_AppointTimeStart(apptIndex) - (2*60));
			}
			this.mDayCal.SetTopTime=topTime;
		}
		
		#region appointment status specific
        /// <summary>
        /// Set status on the currently selected appointment
        /// </summary>
        /// <param name="apptStatusId">The status to use</param>
		public void SetSelectedApptStatus(int apptStatusId){
			// Loads the status row by id, sets it on the selected regular appointment, saves
			// directly through the database collection, redraws the item and broadcasts the
			// change. No selection is logged and ignored, and a selected text note is left
			// unchanged without a message.
			try{
				using(AdCalDb db = new AdCalDb()){
					AppStatusRow row = db.AppStatusCollection.GetByPrimaryKey(apptStatusId);
					AppointmentRow apptRow = this.GetSelectedAppointment();
					if(apptRow == null){
						logger.Error("Could not get selected appointment when setting status on appointment. Could be caused by an appointment change remote event that unselects appointment.");
						return;
					}
					if (apptRow.IsTextNoteBool)
						return;
					apptRow.AppStatus=row;
					db.AppointmentCollection.Save(apptRow);
					UpdateAppointment(apptRow);
				    this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}
		/// <summary>
		/// Gets the current status of the selected appointment
		/// </summary>
		/// <returns>AppStatusId of the selected appointment, 0 if no appointment is selected.</returns>
		public int GetSelectedApptStatus(){
			// The status id is read from the control's per-appointment data slot, which
			// UpdateAppointment fills with AppStatId. It is not reloaded from the database, so it
			// is as current as the last redraw.
			short apptIndex = GetSelectedAppointmentIndex();
			if(apptIndex == NotSelectedApptIndex || IsTextNote(apptIndex) ){
				return (int)AppStatusType.Unknown;
			}
			return this.mDayCal.get_AppointData(apptIndex);
		}
		#endregion

		#region user interaction events
		/// <summary>
		/// Vetoes a drop before the control applies it. New items dragged in are always cancelled.
		/// Moves are cancelled when a required signature fails; moves that pass continue unchanged.
		/// </summary>
		private void mDayCal_AppPreDrop(object sender, AxMULTIDAYLib._DMultiDayEvents_AppPreDropEvent e)
		{
			if(e.bNewApp){
				//Create new appointment instead, dragging from palette not supported
				this.mDayCal.CancelDrop();
				return;
			}
			// VerifySignature checks the resource of the currently selected column.
			if(!VerifySignature()){
				this.mDayCal.CancelDrop();
				return;
			}
		}
		/// <summary>
		/// Mousedownevent
		/// 1. Raise unselectedevent
		/// 2. Display popup menu
		/// </summary>
		private void mDayCal_MouseDownEvent(object sender, AxMULTIDAYLib._DMultiDayEvents_MouseDownEvent e)
		{
			// The unselected event is raised for every button, before the right-button test;
			// button 2 is the right button in the control's numbering.
			this.RaiseUnselectedEvent();
			if(e.button==2){
				// The menu opens at the click point in this UserControl's coordinates, and its
				// Popup handler refreshes item states before it is shown.
				popMenu.Show(this,new Point(e.x,e.y));
			}
		}
		private void mDayCal_TextChange(object sender, AxMULTIDAYLib._DMultiDayEvents_TextChangeEvent e)
		{

			// Only edits that come with a key (anything but knkNoKey) are saved, and only for text
			// notes. Regular appointment text is always rebuilt from data in UpdateAppointment.
			if(e.nKey!=(int)MULTIDAYLib.enumTextChangeKey.knkNoKey){
               if(IsTextNote(e.nIndex)){
                  SaveTextNoteChanges(e.nIndex);
			   } 
			}
		}
		#endregion
		#region print functionality
		public string GetDescriptionText()
		{
			throw new NotSupportedException("DayCalEditor.GetDescriptionText() not implemented");
		}
		#endregion
		#region Reload/Refresh
		/// <summary>
		/// The control's Date is an integer OLE Automation day number, so the date part is
		/// converted with ToOADate and truncated. Work schedules are updated for the columns
		/// already shown, because the group is unchanged. Appointments are then reloaded and
		/// DayChanged raised, with the lite-version check running last on the resource count. The
		/// cursor is restored in finally even when loading fails.
		/// </summary>
		private void OnDayChange(object calendar,DayInfoEventArgs dayInfo){
			try{
				Cursor.Current = Cursors.WaitCursor;
				this.mDayCal.Date = (int)dayInfo.currentDay.Date.ToOADate();
				ResourceRow[] currentResources = resourceModel.GetCurrentResources();
				this.workScheduleModel.UpdateWorkShedule(currentResources,this.mediator.CurrentDay);
				this.LoadAppointments();
				if(DayChanged!=null){
					DayChanged(this,dayInfo);
				}
                AdCalLicense.IsLiteVersionLimitExeeded(currentResources.Length);
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}finally{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Clears the selection before rebuilding, because clearing the control replaces every
		/// appointment index.
		/// </summary>
		private void LoadAppointments(){
			AppointmentRow[] apptRows = appointmentModel.GetAppointments(this.mediator.CurrentDay,this.mediator.CurrentCalGroup.CalGrpId);
			mDayCal.Selected=NotSelectedApptIndex;
			this.UpdateAppointments(apptRows);
		}
		
		/// <summary>
		/// Replaces rather than merges: the control is emptied first, so an empty array leaves an
		/// empty day.
		/// </summary>
		private void UpdateAppointments(AppointmentRow[] apptRows){
			mDayCal.ClearAppointments();
			foreach(AppointmentRow  row in apptRows){
                AddAppointment(row);
			}
		}

		/// <summary>
		/// Callable from threads other than the UI thread, as remote event handling does.
		/// BeginInvoke queues AddAppointment and returns at once, so the new index is discarded.
		/// </summary>
		public void InvokeAddAppointment(AppointmentRow row){
			object[] args = new object[]{row};
			BeginInvoke(new AddAppointmentDelegate(AddAppointment), args);
		}
		/// <summary>
		/// Adds the row with empty text and the appointment id as its key string, then fills in
		/// times, colours and text through UpdateTextNote or UpdateAppointment. Returns the control
		/// index, or -1 after showing an error.
		/// </summary>
		public short AddAppointment(AppointmentRow apptRow)
		{
			try{
				lock(this.mDayCal){
					// The selection index read before adding is written back afterwards when
					// something was selected (nonzero).
					short selectedIndex = this.mDayCal.AppointSelect;
					short apptIndex = this.mDayCal.AddKeyAppointment(apptRow.GetCalStartTime(),apptRow.GetCalEndTime(),
																this.mDayCal.Date, 
																string.Empty, //Text in the appointment
																apptRow.AppId.ToString() //A string preserved through all communication        
																); //Appointment index
					if(selectedIndex!=0){
						this.mDayCal.AppointSelect=selectedIndex;
					}
					if(apptRow.IsTextNoteBool){
						UpdateTextNote(apptRow,apptIndex);
					}else{
						UpdateAppointment(apptRow, apptIndex);
					}
					return apptIndex;
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return -1;
			}
		}

		public void InvokeUpdateAppointment(AppointmentRow row){
			object[] args = new object[]{row};
			BeginInvoke(new UpdateAppointmentDelegate(UpdateAppointment), args);
		}
       
		/// <summary>
		/// Writes a note into one control index: key, note flag as item data, times, resource code,
		/// time text, comment text, note colours and read-only. CalendarIndex is set on the row
		/// first, so callers can find where it was drawn.
		/// </summary>
		private void UpdateTextNote(AppointmentRow apptRow, short apptIndex){
			try{
				lock(this.mDayCal){
					apptRow.CalendarIndex=apptIndex;
					this.mDayCal.set_AppointKeyID(apptIndex, apptRow.AppId.ToString());
					this.mDayCal.set_AppointItemData(apptIndex,apptRow.IsTextNote.ToString());
					short startTime = apptRow.GetCalStartTime();
					short endTime = apptRow.GetCalEndTime();
					this.mDayCal.set_AppointTimeStart(apptIndex,startTime);
					this.mDayCal.set_AppointTimeEnd(apptIndex,endTime);
					short actualStartTime = this.mDayCal.get_AppointTimeStart(apptIndex);
					short actualEndTime = this.mDayCal.get_AppointTimeEnd(apptIndex);
					// RefreshAppointment removes the item and adds it again at a new index, which
					// redraws it through this method. The early return stops the remaining writes
					// to the old index.
					if(actualStartTime!=startTime || actualEndTime!=endTime){
						//The calendar don't like our values, possibly the appointmemts fall outside the range configured for time on the calendar. Apparently setting the time to something outside the range throws away the value and reverts to the previous one for some reason
						RefreshAppointment(apptRow);
                        return;
					}
					this.mDayCal.set_AppointCode(apptIndex ,apptRow.ResId);
					this.mDayCal.set_AppointLocateText(apptIndex ,apptRow.GetStartEndTimeShortString());
					this.mDayCal.set_AppointText(apptIndex ,apptRow.Comments);
                    this.mDayCal.set_AppointBackColor(apptIndex,CalendarColors.TextNoteUint);
					this.mDayCal.set_TaskBarColor(apptIndex,CalendarColors.MessageNotSentUint);
                	this.mDayCal.set_AppointReadOnly(apptIndex ,true);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

        /// <summary>
        /// Removes the item found by id and adds it again, giving it a new index. AddAppointment's
        /// redraw updates the row's CalendarIndex.
        /// </summary>
        private void RefreshAppointment(AppointmentRow appt){
			this.RemoveApptFromCalendar(GetAppointmentIndex(appt));
            AddAppointment(appt);
		}
        /// <summary>
        /// Redraws a regular appointment at a known index. It stores the status id in the data slot
        /// that GetSelectedApptStatus reads, and builds the text from the customer's name, the
        /// mobile phone or, if that is empty, the home phone, and the treatment description when
        /// TrtId is not 0. For example, name X with an empty mobile, home phone Y and treatment Z
        /// gives "X Y Z".
        /// </summary>
        private void UpdateAppointment(AppointmentRow apptRow, short apptIndex){
			try{
				lock(this.mDayCal){
					this.mDayCal.set_AppointReadOnly(apptIndex ,true);
					this.mDayCal.set_AppointCode(apptIndex ,apptRow.ResId);
					apptRow.CalendarIndex=apptIndex;
					this.mDayCal.set_AppointItemData(apptIndex,apptRow.IsTextNote.ToString());
					short startTime = apptRow.GetCalStartTime();
					short endTime = apptRow.GetCalEndTime();
					this.mDayCal.set_AppointTimeStart(apptIndex,startTime);
					this.mDayCal.set_AppointTimeEnd(apptIndex,endTime);
					short actualStartTime = this.mDayCal.get_AppointTimeStart(apptIndex);
					short actualEndTime = this.mDayCal.get_AppointTimeEnd(apptIndex);
					if(actualStartTime!=startTime || actualEndTime!=endTime){
						//The calendar don't like our values, possibly the appointmemts fall outside the range configured for time on the calendar. Apparently setting the time to something outside the range throws away the value and reverts to the previous one for some reason
						RefreshAppointment(apptRow);
						return;
					}
                    // Status is set before the text and colours, after the time check, so an item
                    // that falls back to RefreshAppointment gets its status from the re-add.
                    this.mDayCal.set_AppointData(apptIndex,apptRow.AppStatId);
					this.mDayCal.set_AppointLocateText(apptIndex ,apptRow.GetStartEndTimeShortString());
					CustomerRow cust = apptRow.BookedCustomer;
					string text = cust.NameProperCase;
					if(cust.MobilePhone.Length>0){
						text+=" "+cust.MobilePhone;
					}else if(cust.HomePhone.Length>0){
					    text+=" "+cust.HomePhone;
					}
					if(apptRow.Treatment.TrtId!=0){
						text+= " "+apptRow.Treatment.Description;
					}
					this.mDayCal.set_AppointText(apptIndex ,text);
					// Background colour comes from the status row's RGB string, so each status
					// draws in its own colour.
					this.mDayCal.set_AppointBackColor(apptIndex,Util.ColorConverter.RGBStringToUInt(apptRow.AppStatus.Color));

					SetTaskBarColor(apptRow, apptIndex);
					AddAppointmentImages(apptRow, apptIndex);
			   }
			 }catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			 }
		}

		/// <summary>
		/// Slot 2 shows the favourite image when AskedForResBool is set, and slot 1 the note image
		/// when comments are non-empty. Both branches write the slot, so a redraw overwrites any
		/// image index set by an earlier draw.
		/// </summary>
		private void AddAppointmentImages(AppointmentRow apptRow, short apptIndex){
            if(apptRow.AskedForResBool){
				this.mDayCal.set_AppointImageList2(apptIndex, (short)ApptImageIndex.Favourite);
			}else{
				this.mDayCal.set_AppointImageList2(apptIndex, -1);
			}
            if(apptRow.Comments.Length>0){
				 this.mDayCal.set_AppointImageList1(apptIndex, (short)ApptImageIndex.Note);
			}else{
                this.mDayCal.set_AppointImageList1(apptIndex, -1);
			}
		}
		/// <summary>
		/// Maps the SMS status to a task bar colour. Pending, and any value outside the four cases,
		/// keep the not-sent colour set before the switch.
		/// </summary>
		private void SetTaskBarColor(AppointmentRow apptRow, short apptIndex){
			uint color = CalendarColors.MessageNotSentUint;
			switch(apptRow.SmsStatus){
				case  (int)SmsMtaMessageStatus.Pending:
					color = CalendarColors.MessageNotSentUint;
					break;
				case (int)SmsMtaMessageStatus.Sent:
					color = CalendarColors.MessageSentUint;
					break;
				case (int)SmsMtaMessageStatus.Delivered:
					color = CalendarColors.MessageDeliveredUint;
					break;
				case (int)SmsMtaMessageStatus.Failed:
					color = CalendarColors.MessageFailedUint;
					break;
			}
			this.mDayCal.set_TaskBarColor(apptIndex,color);
		}
		#endregion
		#region calendar utils
		/// <summary>
		/// Ask user to input signature if security is enabled and validates the
		/// signature with the currently selected resource. Resorts to
		/// no security if it is disabled.
		/// </summary>
		/// <returns>True if correct security or no security at all</returns>
		public bool VerifySignature(){
			// Passes at once when no signature is asked for. Otherwise it validates against the
			// resource of the selected column, not of the selected appointment.
			if(!this.security.AskForSignature()){
				return true;
			}
			int resourceid = this.GetSelectedResourceId();
			return this.security.ValidateResource(resourceid);
		}
		/// <summary>
		/// Checks to see if a valid appointment is selected.
		/// </summary>
		/// <returns>True if appointment is selected, else false.</returns>
		public bool IsAppointmentSelected(){
            return GetSelectedAppointmentIndex()!=NotSelectedApptIndex;
		}
		public bool IsTextNoteSelected(){
			if(!IsAppointmentSelected()){
				return false;
			}
			return IsTextNote(GetSelectedAppointmentIndex());
		}
		/// <summary>
		/// Gets the index of the selected appointment.
		/// </summary>
		/// <returns>NotSelectedApptIndex if no appointment is selected, index of appointment if there is one selected.</returns>
		public short GetSelectedAppointmentIndex(){	
			// AppointSelect is 0 (NotSelectedApptIndex) when nothing is selected.
			return this.mDayCal.AppointSelect;
		}

		public short GetAppointmentIndex(AppointmentRow appt){
			return GetAppointmentIndex(appt.AppId);
		}

		/// <summary>
		/// Scans control indexes 1 to Appointments(), comparing parsed key ids, and returns the
		/// first match or -1 when none matches. A key that fails to parse ends the scan in the
		/// catch, which also returns -1. The cost grows with the number of appointments on the day.
		/// </summary>
		private short GetAppointmentIndex(int apptId){
			try{
				short apptIndex = -1;
				bool found = false;
				for(short i = 1; i <= this.mDayCal.Appointments(); i++){
					if(int.Parse(this.mDayCal.get_AppointKeyID(i)) == apptId){
						found = true;
						apptIndex = i;
						break;
					}
				}
				if(!found){
					logger.Error("Could not locate appointment with id: "+apptId+" returns -1");
				}
				return apptIndex;
			}catch(Exception ex){
			    logger.Error("Could not locate appointment with id: "+apptId+" returns -1",ex);
				return -1;
			}
		}
        /// <summary>
		/// Get selected resource at the time when this function is called.
		/// </summary>
		/// <returns>Id of the selected resource.</returns>
		private int GetSelectedResourceId(){
			// The column code holds the resource id of that column, as InitAppointment and
			// SelectResource also use it.
			short colIndex = this.mDayCal.SelectColumn();
			return this.mDayCal.get_ColumnCode(colIndex);
		}

		/// <summary>
		/// Returns 0 when the key cannot be read or parsed; mDayCal_AppChanged treats 0 as no valid
		/// id.
		/// </summary>
		private int GetAppointmentId(short index){
			try{
		    string appointmentId = this.mDayCal.get_AppointKeyID(index);
			return int.Parse(appointmentId);
			}catch(Exception ex){
                logger.Error("Could not get appointmentid for appointment with index: "+index, ex);
				return 0;
			}

		}
		#endregion

		#region add/update appointment to/in calendar
		/// <summary>
		/// Chooses the minimum-duration rule from the row's note flag, so IsTextNoteBool must be
		/// set before this is called.
		/// </summary>
		private void SetSelectedStartEndTime(AppointmentRow apptRow){
			if(apptRow.IsTextNoteBool){
				SetStartEndTimeTextNote(apptRow);
			}else{
                SetStartEndTimeRegularAppt(apptRow);
			}
		}
		/// <summary>
		/// Sets start and end time on the provided appointment from the selection in the calendar.
		/// A selection shorter than the default duration gets the default duration added to its end.
		/// </summary>
		/// <param name="apptRow">The appointment to set times on</param>
		private void SetStartEndTimeRegularAppt(AppointmentRow apptRow){
		   // Durations are in minutes. A drag from 540 to 630 (90 minutes) is kept as is. A
		   // selection from 540 to 570 is shorter than 60, so its end moves by 60 to 630: the
		   // default is added to the end, not used as the total length.
		   if(this.mDayCal.SelectEndTime() - this.mDayCal.SelectStartTime() >= DefaultAppointmentDuration){
				apptRow.SetStartTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectStartTime());
				apptRow.SetEndTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectEndTime());
		   }else{
				apptRow.SetStartTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectStartTime());
				apptRow.SetEndTimeFromDayCalTime(this.mDayCal.Date,(this.mDayCal.SelectEndTime()+DefaultAppointmentDuration));
			}
		}

		/// <summary>
		/// Same rule with the 30-minute note default: 600 to 645 is kept, while 600 to 615 becomes
		/// 600 to 645.
		/// </summary>
		private void SetStartEndTimeTextNote(AppointmentRow apptRow){
			if(this.mDayCal.SelectEndTime() - this.mDayCal.SelectStartTime() >= DefaultTextNoteDuration){
                apptRow.SetStartTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectStartTime());
				apptRow.SetEndTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectEndTime());
			}else{
                apptRow.SetStartTimeFromDayCalTime(this.mDayCal.Date,this.mDayCal.SelectStartTime());
				apptRow.SetEndTimeFromDayCalTime(this.mDayCal.Date,(this.mDayCal.SelectEndTime()+DefaultTextNoteDuration));
			}
		}
		/// <summary>
		/// Sets resource on the provided appointment
		/// </summary>
		/// <param name="apptRow">The appointment</param>
		private void SetSelectedResource(AppointmentRow apptRow){
		
			// The resource comes from the selected column, not from any selected appointment.
			apptRow.ResId = GetSelectedResourceId();
		}
		#endregion
		/// <summary>
		/// Looks up the current index by id first, for callers that only have the row.
		/// </summary>
		private void UpdateAppointment(AppointmentRow appt){
			UpdateAppointment(appt, GetAppointmentIndex(appt));
		}
		/// <summary>
		/// Turns an index into an id through the key string, then into a row through the model. An
		/// unparsable key gives id 0, which is passed to the model as is.
		/// </summary>
		private AppointmentRow GetAppointmentByIndex(short index){
			return this.appointmentModel.GetAppointment(GetAppointmentId(index));
		}
		/// <summary>
		/// Queues the one-argument UpdateTextNote overload on the UI thread; the delegate signature
		/// selects that overload.
		/// </summary>
		public void InvokeUpdateTextNote(AppointmentRow row)
		{
			object[] args = new object[]{row};
			BeginInvoke(new UpdateTextNoteDelegate(UpdateTextNote), args);
		}
		/// <summary>
		/// Finds the note's current index by id before redrawing it.
		/// </summary>
		private void UpdateTextNote(AppointmentRow apptRow){
		    short apptIndex =GetAppointmentIndex(apptRow);
			this.UpdateTextNote(apptRow,apptIndex);
		}
		/// <summary>
		/// Returns null when nothing is selected; otherwise loads the row through the model using
		/// the selected item's key.
		/// </summary>
		private AppointmentRow GetSelectedAppointment(){
			short index = GetSelectedAppointmentIndex();
			if(index==NotSelectedApptIndex){
				return null;
			}
			return this.GetAppointmentByIndex(index);
		}


		/// <summary>
		/// Applies a move or resize from the control to the row: resource from the target column's
		/// code, start and end from control minutes on the control's current date.
		/// </summary>
		private void InitAppointment(AppointmentRow apptRow, short columnIndex, short nStart, short nEnd){
			int resId = this.mDayCal.get_ColumnCode(columnIndex);
			apptRow.ResId = resId;
			apptRow.SetStartTimeFromDayCalTime(this.mDayCal.Date,nStart);
			apptRow.SetEndTimeFromDayCalTime(this.mDayCal.Date,nEnd);
		}

		/// <summary>
		/// Returns the row whether or not the dialog saved. After a save the row is redrawn at a
		/// freshly looked-up index, because the dialog may have changed its time or resource. After
		/// a cancel its CalendarIndex is set to the index it was opened from.
		/// </summary>
		private AppointmentRow OpenAndEditAppointment(short index){
			AppointmentRow apptRow =this.appointmentModel.GetAppointment(GetAppointmentId(index)) ;
			if(ShowAppointmentForm(apptRow)){
				UpdateAppointment(apptRow, GetAppointmentIndex(apptRow));
			}else{
                apptRow.CalendarIndex = index; //Seems to have worked without this line of code before, might need some squashing
			}
			return apptRow;

		}

        /// <summary>
        /// Edits the currently selected note through the note dialog. If its id is no longer among
        /// the control's keys after the dialog, AppId is set to 0 before saving, a warning is
        /// shown, the note is added again and broadcast as added. Otherwise it is saved, redrawn
        /// and broadcast as changed.
        /// </summary>
        private void EditTextNote(short index){
			try{
			AppointmentRow apptRow = GetSelectedAppointment();
			if(ShowNoteForm(apptRow)){

				// -1 from GetAppointmentIndex means the id is not among the control's keys, for
				// example after a removal during the dialog.
				bool apptDeleted = GetAppointmentIndex(apptRow) == -1;
				if(apptDeleted){
                    apptRow.AppId=0;
				}
				using(AdCalDb db = new AdCalDb()){
					db.AppointmentCollection.Save(apptRow);
				}
				if(apptDeleted){
					MessageBox.Show(this,
						"Anteckningen har tagits bort eller flyttats av en annan användare. En ny anteckning skapas för aktuell tid.",
						"Borttagen anteckning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					AddAppointment(apptRow);
					this.RaiseAppointmentRemoteEvent(apptRow.AppId, ApptRemoteEventData.ApptEventType.AppointmentAdded);
				}else{
					//notify other views
					UpdateTextNote(apptRow);
					this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
			    }
			}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}
		/// <summary>
		/// A saved edit that moves the appointment to another day is broadcast as removed, the
		/// mediator is moved to the new start date, and it is broadcast again as added.
		/// RaiseAppointmentRemoteEvent stamps each event with the mediator's current day, so this
		/// order makes the removal name the old day and the addition the new one.
		/// </summary>
		private void EditAppointment(short index){
			try{
			AppointmentRow apptRow = OpenAndEditAppointment(index);
			if(!this.mediator.IsAppointmentStartCurrentDay(apptRow)){
			         this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentRemoved);
					//Implies date change, set other cal viewers on correct date
                    this.mediator.CurrentDay = apptRow.StartTime;
				     this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentAdded);
			}else{
			        this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
			}
			// Reselects by id, since a redraw or a day change can change the item's index.
			this.mDayCal.AppointSelect = GetAppointmentIndex(apptRow);
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		/// <summary>
		/// Clears the selection only when a note is selected, writing Selected rather than
		/// AppointSelect.
		/// </summary>
		public void UnselectTextNote(){
			if(IsAppointmentSelected()){
				short index = GetSelectedAppointmentIndex();
				if(IsTextNote(index)){
				    this.mDayCal.Selected=NotSelectedApptIndex;
				}
			}
		}
		/// <summary>
		/// Selects the new item at the index AddAppointment stored in CalendarIndex and broadcasts
		/// it as added. A cancelled dialog returns null and nothing else happens.
		/// </summary>
		private void CreateNewAppointment(){
			try{
				AppointmentRow appt = OpenNewAppointmentForm();
				if(appt!=null){
					this.mDayCal.AppointSelect=appt.CalendarIndex;
					this.RaiseAppointmentRemoteEvent(appt.AppId,ApptRemoteEventData.ApptEventType.AppointmentAdded);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		/// <summary>
		/// A new row takes the selected column's resource and the selection's times under the
		/// minimum-duration rule. It is added to the control only when the dialog reports a saved
		/// appointment.
		/// </summary>
		private AppointmentRow OpenNewAppointmentForm(){
			try{
				AppointmentRow apptRow = new AppointmentRow();
				this.SetSelectedResource(apptRow);
				SetSelectedStartEndTime(apptRow);
				if(!ShowAppointmentForm(apptRow)){
					return null;
				}
                AddAppointment(apptRow);
				return apptRow;
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return null;
			}
		}

		/// <summary>
		/// Reached from the note menu item, which GetState enables only when nothing is selected,
		/// so from the menu it always creates a note. With a selection it opens the selected item
		/// as a note.
		/// </summary>
		public void CreateNewOrOpenTextNote(){
			try{
				if(!VerifySignature()){
					return;
				}
				if(IsAppointmentSelected()){
					EditTextNote(this.GetSelectedAppointmentIndex());	
				}else{
                    CreateNewTextNote();
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		/// <summary>
		/// The note flag is set before the times, so the 30-minute note default applies. The note
		/// is saved to the database here, before it is added to the control, selected and broadcast
		/// as added.
		/// </summary>
		private void CreateNewTextNote(){
			try{
                AppointmentRow apptRow = new AppointmentRow();
				apptRow.IsTextNoteBool = true;
				this.SetSelectedResource(apptRow);
				SetSelectedStartEndTime(apptRow);
				if(ShowNoteForm(apptRow)){
					using(AdCalDb db = new AdCalDb()){
						db.AppointmentCollection.Save(apptRow);
					}
					short index = AddAppointment(apptRow);
					this.mDayCal.AppointSelect = index;
				    this.RaiseAppointmentRemoteEvent(apptRow.AppId,ApptRemoteEventData.ApptEventType.AppointmentAdded);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		/// <summary>
		/// Opens the shared dialog modally, owned by the active form, with times limited from the
		/// grid start to 1440 (midnight), and returns the dialog's SavedAppt flag. Any exception is
		/// shown and counts as not saved.
		/// </summary>
		private bool ShowAppointmentForm(AppointmentRow appt){
			try{
				Cursor.Current = Cursors.WaitCursor;
				this.frmAppt.CurrAppt = appt;
				this.frmAppt.MinTime = this.mDayCal.TimeStart;
				this.frmAppt.MaxTime = 1440;
                Form activeForm = Form.ActiveForm;
                this.frmAppt.Mediator=this;
				this.frmAppt.ShowDialog(activeForm);
				// The owner form loses TopMost once the dialog has closed.
				if(activeForm!=null){
					activeForm.TopMost=false;
				}
				//Workaround for strange calendar behaviour (tiny appointments pops up at different places)
				this.mDayCal.Select();
				this.mDayCal.Focus();
				if(this.frmAppt.SavedAppt){
					return true;
				}
				return false;
				
		    }catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}finally{
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Comments are copied into a fresh dialog and copied back only on OK; on cancel the row is
		/// left untouched and false is returned.
		/// </summary>
		private bool ShowNoteForm(AppointmentRow appt){
			try{
				Cursor.Current = Cursors.WaitCursor;
				using(NoteForm noteForm = new NoteForm()){
					noteForm.Notes = appt.Comments;
					if(noteForm.ShowDialog(this)==DialogResult.OK){
						appt.Comments = noteForm.Notes;
						return true;
					}
				}
				return false;
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}finally{
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Saves changes to appointment made in calender itself.
		/// </summary>
		/// <param name="index">The index of the appointment</param>
		public void SaveTextNoteChanges(short index){
			// Saves text typed directly into a note on the control. The row is reloaded by index,
			// its comments are replaced with the control's text, and it is saved and broadcast as
			// changed.
			try{
				using(AdCalDb db = new AdCalDb()){
					AppointmentRow appt = this.GetAppointmentByIndex(index);
					if(appt == null){
						return;
					}
					appt.Comments = this.mDayCal.get_AppointText(index);
					db.AppointmentCollection.Save(appt);
				    this.RaiseAppointmentRemoteEvent(appt.AppId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}
		}
		/// <summary>
		/// Indicates wether an appointment points to a textnote or not
		/// </summary>
		/// <param name="index">The index of the appointment to check</param>
		/// <returns>True if the appointment  points to a textnote, false if not</returns>
		private bool IsTextNote(short index){
			// Reads the flag that UpdateTextNote and UpdateAppointment store as item data, and
			// treats only a parsed value of 1 as a note. Index 0, a null string or a string that
			// fails to parse all give false.
			try{
				if(index==NotSelectedApptIndex){
					return false;
				}
				bool isTextNote = false;
				string seltext = this.mDayCal.get_AppointItemData(index);
				if(seltext==null){
					return false;
				}
			    isTextNote = int.Parse(seltext) == 1;
				return isTextNote;
			}catch(Exception ex){
				logger.Error("Failed to check appointment is textnote", ex);
				return false;
			}
		}
		/// <summary>
		/// Create new or edit the currently selected appointment
		/// Appointment is created if none is selected, edited if there is one selected.
		/// </summary>
		public void CreateNewOrEditSelectedAppt(){
			// Shared entry for Enter, double click and the New and Open menu items. The signature
			// check comes first, so a refused signature opens no dialog at all. The selection then
			// chooses note edit, appointment edit or a new appointment.
			if(!VerifySignature()){
				return;
			}
			if(IsAppointmentSelected()){
				if(this.IsTextNoteSelected()){
					EditTextNote(GetSelectedAppointmentIndex());	
				}else{
					EditAppointment(GetSelectedAppointmentIndex());
				}
			}else{
                CreateNewAppointment();
			}
		}

		/// <summary>
		/// True only when the control has focus, has a time selection (Selected is not -1) and has
		/// no appointment selected; GetState uses this to enable the New items.
		/// </summary>
		private bool IsCalendarSelected(){
			if(this.mDayCal.Focused && this.mDayCal.Selected!=-1 && this.mDayCal.AppointSelect == NotSelectedApptIndex){
				return true;
			}
			return false;
		}
		/// <summary>
		/// The confirmation comes before the signature check, so the user confirms before signing.
		/// The row is deleted from the database first and removed from the control only if that
		/// succeeds. The removal is broadcast only when the control removal also succeeds.
		/// </summary>
		private bool DeleteAppointment(short index){
			try{
				using(AdCalDb db = new AdCalDb()){
					if(!AskDelete()){
						return false;
					}
					if(!VerifySignature()){
						return false;
					}
						AppointmentRow appt  = this.appointmentModel.GetAppointment(this.GetAppointmentId(index));
						if(db.AppointmentCollection.Delete(appt)){
							bool ok = RemoveApptFromCalendar(index);
							if(ok){
								this.RaiseAppointmentRemoteEvent(appt.AppId,ApptRemoteEventData.ApptEventType.AppointmentRemoved);
							}
							return ok;
						}
				}
				return false;
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}
		}

		/// <summary>
		/// Queues the removal on the UI thread; remote handling looks up the index on its own
		/// thread before calling this.
		/// </summary>
		public void InvokeRemoveApptFromCalendar(short index){
			object[] args = new object[]{index};
			BeginInvoke(new RemoveApptFromCalendarDelegate(RemoveApptFromCalendar), args);
		}

		/// <summary>
		/// The selected row is captured before the delete and reselected by a fresh id lookup
		/// afterwards, rather than assuming its old index still holds.
		/// </summary>
		private bool RemoveApptFromCalendar(short index){
			try{
				AppointmentRow row= null;
				if(this.mDayCal.AppointSelect ==NotSelectedApptIndex){
					row = null;
				}else{
					row = this.GetSelectedAppointment();
				}
				bool ok  = this.mDayCal.DeleteAppointment(index);
				if(row!=null){
				 this.mDayCal.AppointSelect =GetAppointmentIndex(row);
				}
                return ok;
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}
		}

		/// <summary>
		/// The default button is No, so pressing Enter in the prompt keeps the appointment.
		/// </summary>
		private bool AskDelete(){
			if(MessageBox.Show(Form.ActiveForm, 
				AskDeleteAppointmentText,
				AskDeleteCaption,
                MessageBoxButtons.YesNo,MessageBoxIcon.Warning, 
				MessageBoxDefaultButton.Button2) == DialogResult.Yes){
      			return true;
			}
            return false;
		}

		/// <summary>
		/// Uses the selected index directly; the Delete item is enabled only when an appointment is
		/// selected.
		/// </summary>
		public void DeleteSelectedItem(){
			DeleteAppointment(GetSelectedAppointmentIndex());
		}

		/// <summary>
		/// Edits the selected appointment's customer in a modal dialog. On OK the appointment is
		/// redrawn, because its text shows the customer's name and phone, and the change is
		/// broadcast.
		/// </summary>
		public void ShowBookedCustomer(){
			if(!this.VerifySignature()){
				return;
			}
            AppointmentRow appt = GetSelectedAppointment();
			using(CustomerEditForm frmEdit = new CustomerEditForm()){
				frmEdit.Row = appt.BookedCustomer;
				if (frmEdit.ShowDialog(Form.ActiveForm) == DialogResult.OK ) {
					UpdateAppointment(appt, GetAppointmentIndex(appt));
					this.RaiseAppointmentRemoteEvent(appt.AppId,ApptRemoteEventData.ApptEventType.AppointmentChanged);
	            }
			}
		}

		#region print
		/// <summary>
		/// Prints the day schedule for the chosen resource or for all resources.
		/// </summary>
		public void PrintSelection(DateTime day){

			// After OK, a null SelectedResource means every resource column is printed.
			using(PrintScheduleForm frmPrint = new PrintScheduleForm()){

					try{
						frmPrint.CurrentGroup=this.mediator.CurrentCalGroup;
						DialogResult result = frmPrint.ShowDialog();

						if (result == DialogResult.OK){
							if(frmPrint.SelectedResource!=null){
								PrintResource(frmPrint.SelectedResource,day);
							}else{
								PrintAll(day);
							}
						} 

					}catch(Exception ex){
						CalUtil.ShowDefaultError(logger, ex);
					}finally{
						frmPrint.Dispose();
					}

			}
		
		}
		/// <summary>
		/// Print columns are counted from 1 here, up to the number of resources currently shown.
		/// </summary>
		private void PrintAll(DateTime currentDay){
            this.mDayCal.PrintColumnStart = 1;
			this.mDayCal.PrintColumnEnd = (short)this.resourceModel.GetCurrentResourceCount();
			string title = "Dagschema för "+CalUtil.GetLongDayInfoText(currentDay);
			PrintDaySchedule(title);
		}
		/// <summary>
		/// Throws IndexOutOfRangeException when the resource has no column; PrintSelection catches
		/// it and shows the error dialog.
		/// </summary>
		public void PrintResource(ResourceRow row, DateTime currentDay){
			short idx = this.resourceModel.GetColumnIndex(row.ResId);
			if(idx == -1){
				throw new System.IndexOutOfRangeException("Resource not present. Could not finish print process for resource:"+row.ShortName);
			}
			this.mDayCal.PrintColumnStart = idx;
			this.mDayCal.PrintColumnEnd = idx;
			string title = "Dagschema för "+row.Name+" "+CalUtil.GetLongDayInfoText(currentDay);
			PrintDaySchedule(title);
		}
		/// <summary>
		/// Sets every print property before PrintSchedule, so each print uses the same layout: 420
		/// (07:00) to 1260 (21:00) in 30-minute rows, whatever the on-screen range.
		/// </summary>
		private void PrintDaySchedule(string title){
			this.mDayCal.PrintTitle = title;
			this.mDayCal.PrintSubTitle = "Utskriven "+CalUtil.GetLongDayInfoText(DateTime.Now);
			this.mDayCal.PrintTitleFont = new Font("Areal",14,FontStyle.Bold);
			this.mDayCal.PrintColsPerPage = DayCalEditor.PrintMaxColsPerPage; //Always print maximum amount of columns per page
			this.mDayCal.PrintTimeStart = 7*60;
			this.mDayCal.PrintTimeEnd = 21*60;
			this.mDayCal.PrintTimeWidth = 50;
			this.mDayCal.PrintTimeStats = false;
			this.mDayCal.PrintTitleAlign = MULTIDAYLib.enumAlign.Left;
			this.mDayCal.PrintFont = new Font("Areal", 10, FontStyle.Regular);
			this.mDayCal.PrintOffset = -10;
			this.mDayCal.PrintTimeUnits = (short)MULTIDAYLib.enumUnits.Minutes30;
			this.mDayCal.PrintSchedule();
		}
		#endregion

		#region public functionality
		/// <summary>
		/// The work schedule is refreshed only when the resource dialog returns OK.
		/// </summary>
		public void ShowResource(ResourceRow res){
			//OK resource modification, update the workshedule
			if(this.resourceModel.ShowResource(res) == DialogResult.OK){
			this.workScheduleModel.UpdateWorkSchedule(res,this.mediator.CurrentDay);
			}
		}

		#endregion
		#region remote events
		/// <summary>
		/// Handles another client's appointment change. Events for another day, or for another
		/// group unless the group id is -1, are ignored. Database reads run on the calling thread,
		/// and only the control updates are queued with BeginInvoke. Any failure is logged as a
		/// warning and never shown to the user.
		/// </summary>
		public void HandleApptRemoteEvent(ApptRemoteEventData apptData){
			try{
				logger.Debug("Handle Appt RemoteEvent for day:"+apptData.day.ToShortDateString()+" calendarGroupId: "+apptData.calGrpId);
				if(!IsCurrentDay(apptData.day) || (apptData.calGrpId!=-1 && !this.IsCurrentCalGrp(apptData.calGrpId))){
                    return;
				}
					
				if(apptData.eventType == ApptRemoteEventData.ApptEventType.AppointmentAdded){
					using(AdCalDb db = new AdCalDb()){
						AppointmentRow apptRow = db.AppointmentCollection.GetByPrimaryKey(apptData.apptId);
						this.InvokeAddAppointment(apptRow);
					}
				}else if(apptData.eventType == ApptRemoteEventData.ApptEventType.AppointmentChanged){
					using(AdCalDb db = new AdCalDb()){
						AppointmentRow apptRow = db.AppointmentCollection.GetByPrimaryKey(apptData.apptId);
						// Even when the event's group matched or was -1, the appointment's own
						// resource group is compared with the current group before the item is
						// redrawn.
						if(apptRow.Resource.CalGrpId !=mediator.CurrentCalGroup.CalGrpId){
							logger.Debug("SmsMta modified status for appointment not in current group appointment group: "+apptRow.Resource.CalGrpId+" current group:"+mediator.CurrentCalGroup.CalGrpId+" exits without updating appointment");
							return;
						}
                        logger.Debug("Modified appointment in current group and day, proceed with updates");
						if(apptRow.IsTextNoteBool){
							this.InvokeUpdateTextNote(apptRow);
						}else{
							this.InvokeUpdateAppointment(apptRow);
						}
					}
				}else if(apptData.eventType == ApptRemoteEventData.ApptEventType.AppointmentRemoved){
					// The index is looked up on the calling thread before queueing, and is -1 when
					// the appointment is not shown.
					this.InvokeRemoveApptFromCalendar(GetAppointmentIndex(apptData.apptId));
				}
			}catch(Exception ex){
				logger.Warn("Handle Appointment remote event failed for appointment with id: "+apptData.apptId+" (could be due to cancelling appt form when appt is removed). Message: "+ex.Message,ex);
			}
		}
		/// <summary>
		/// An added resource triggers a full reload only if it is shown in the calendar and belongs
		/// to the current group. A modified resource without a column gets a full reload; one with
		/// a column has its settings, header text and work schedule updated in place. A modified
		/// resource that is hidden or in another group is removed, and a deleted resource is
		/// removed after the mediator is told. Failures are only logged.
		/// </summary>
		public void HandleResourceRemoteEvent(ResourceRemoteEventData resData){
			try{
				using(AdCalDb db = new AdCalDb()){
					if(resData.eventType.Equals(ResourceRemoteEventData.ResourceEventType.ResourceAdded)){
						ResourceRow row = db.ResourceCollection.GetByPrimaryKey(resData.resId);
						this.mediator.RaiseResourcesChangedEvent();
						if(row.ShowInCalBool && IsCurrentCalGrp(row.CalGrpId)){
							this.InvokeLoadCurrentDay();
						}
                    }else if(resData.eventType.Equals(ResourceRemoteEventData.ResourceEventType.ResourceModified)){
						ResourceRow row = db.ResourceCollection.GetByPrimaryKey(resData.resId);
						this.mediator.RaiseResourceChangedEvent(row);
						if(row.ShowInCalBool && IsCurrentCalGrp(row.CalGrpId)){
							short colNo = this.resourceModel.GetColumnIndex(row.ResId);
								if(colNo == -1){
                                    this.InvokeLoadCurrentDay();
								}else{
                                  this.resourceModel.ReloadResourceSettings(row);
								  this.InvokeSetColumnText(colNo,row.ShortName);
								  this.workScheduleModel.InvokeUpdateWorkSchedule(row,this.mediator.CurrentDay,this);
								}
						}else{
                            this.resourceModel.InvokeRemoveResourceFromCalendar(resData.resId,this.mediator.CurrentCalGroup,this);
						}
					}else if(resData.eventType.Equals(ResourceRemoteEventData.ResourceEventType.ResourceDeleted)){
						this.mediator.RaiseResourcesChangedEvent();
						this.resourceModel.InvokeRemoveResourceFromCalendar(resData.resId,this.mediator.CurrentCalGroup,this);
					}
				}
			}catch(Exception ex){
				logger.Warn("Handle remote remote event failed for resource with id: "+resData.resId+" message "+ex.Message,ex);
			}
		}

		/// <summary>
		/// Queues the column header update on the UI thread.
		/// </summary>
		public void InvokeSetColumnText(short index, string name){
			object[] args = new object[]{index,name};
			BeginInvoke(new SetColumnTextDelegate(SetColumnText), args);
		}

		private void SetColumnText(short index, string name){
			try{
				this.mDayCal.set_ColumnText(index,name);
			}catch(Exception ex){
				logger.Error("Could not update resource name",ex);
			}
		}

		/// <summary>
		/// Compares date parts only, so any time of day on the current date matches.
		/// </summary>
		private bool IsCurrentDay(DateTime day){
			DateTime dayParam = day.Date;
			return dayParam.Equals(this.mediator.CurrentDay.Date);
		}

		private bool IsCurrentCalGrp(int calGrpId){
		    return calGrpId.Equals(this.mediator.CurrentCalGroup.CalGrpId);
		}


		/// <summary>
		/// A group change needs a full reload, since the set of resource columns changes.
		/// </summary>
		private void OnCalGrpChange(object calGrp,CalGrpInfoEventArgs calGrpInfo){
			this.LoadCurrentDay();
		}

		/// <summary>
		/// Queues LoadCurrentDay on the UI thread for resource remote events.
		/// </summary>
		public void InvokeLoadCurrentDay(){
			BeginInvoke(new LoadCurrentDayDelegate(LoadCurrentDay));
		}

		/// <summary>
		/// Unlike OnDayChange, this also rebuilds the resource columns for the current group before
		/// loading work schedules and appointments, and it raises CalGrpChanged rather than
		/// DayChanged.
		/// </summary>
		public void LoadCurrentDay(){
			try{
				Cursor.Current = Cursors.WaitCursor;
				this.mDayCal.Date = (int)this.mediator.CurrentDay.Date.ToOADate();
				this.resourceModel.UpdateResources(this.mediator.CurrentCalGroup);
				this.workScheduleModel.UpdateWorkShedule(resourceModel.GetCurrentResources(),this.mediator.CurrentDay);
				this.LoadAppointments();
				if(this.CalGrpChanged!=null){
					this.CalGrpChanged(this,EventArgs.Empty);
				}
			}catch(Exception ex){
				CalUtil.ShowDefaultError(logger, ex);
			}finally{
				Cursor.Current = Cursors.Default;
			}
		}
		/// <summary>
		/// Every broadcast carries the mediator's current day and group rather than the
		/// appointment's own, and receivers filter on these in HandleApptRemoteEvent.
		/// </summary>
		public void RaiseAppointmentRemoteEvent(int apptId,ApptRemoteEventData.ApptEventType type){
            RemoteEventUtil.RaiseAppointmentRemoteEvent(apptId,type,this.mediator.CurrentDay,this.mediator.CurrentCalGroup.CalGrpId);
		}
		#endregion
	}
}
