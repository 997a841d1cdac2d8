/*
 * A Windows Forms control that combines a day calendar, a month calendar, a calendar-group tab
 * strip and a hidden search result list, and relays events between them and a MainForm. The
 * constructor hands this control to the three child editors through SetMediator so they can
 * subscribe to its events. The current day and calendar group are held here, and setting either
 * one raises DayChange or CalGrpChange only when the value really differs. Remote events from one
 * static client are sent by payload type to the day calendar, the group refresh event or the
 * security flag.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.MainGui;
using LorroDor.RemoteEvent;

using log4net;

namespace Jalrino.AdCalV2.DayCal {
	public class CalendarEditor : LocalizableEditor, ISupportsEdit {

		private static readonly ILog logger = LogManager.GetLogger(typeof(CalendarEditor));

		#region component designer variables
		private System.ComponentModel.IContainer components;
		#endregion

		#region Events
		public event AppSelectedHandler RowSelected;
		public event RowUnSelectedHandler RowUnSelected;
		public event EventHandler RefreshGroups;
		public event ResourceChangedHandler ResourceChanged;
		public event EventHandler ResourcesChanged;
		public event EventHandler CalGrpChanged;
		public event CalGrpChangeHandler CalGrpChange;
		public event DayChangeHandler DayChange;
		public event DayChangeHandler DayChanged;
		#endregion
		
		#region Member Variables
		private const string DayInfoTextResString = "DayInfoText";
		private const string DaysInfoTextResString = "DaysInfoText";
		private const string TodayInfoTextResString = "TodayInfoText";
		/// <summary>
		/// Shared by every instance, so each instance subscribes in the constructor and
		/// unsubscribes in Dispose; otherwise the static client would keep disposed editors
		/// reachable through its handler list.
		/// </summary>
		private static RemoteEventClient remoteEventClient = RemoteEventClient.GetInstance();	
		private MonthCalEditor monthCal1;
		private MainForm mediator;
		private System.Windows.Forms.Panel pnlCalendar;
		private DayCalEditor mDayCal1;
		private CalendarGrpEditor calGrpNav;
		private DateTime currentDay;
		private Jalrino.AdCalV2.MainGui.AppointmentCollectionEditor searchApptCollectionEditor;
		private System.Windows.Forms.Timer searchApptSelectTimer;
		private CalendarGroupRow currentCalGroup;
		private string todayInfoText;
		private string dayInfoText;
		private string daysInfoText;
		#endregion

		#region Properties
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime CurrentDay {
			get { return currentDay; }
			set {
				// Only the date part is compared, so a value on the same day raises nothing and
				// the stored time of day is kept.
				if(value.Date != currentDay.Date) {
					currentDay = value;
					RaiseDayChangeEvent();
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CalendarGroupRow CurrentCalGroup {
			get {
				// Read lazily from the tab strip. If no tab is selected, the empty row from
				// GetSelectedCalendarGroup is cached.
				if(currentCalGroup == null) { currentCalGroup = calGrpNav.GetSelectedCalendarGroup(); }
				return currentCalGroup;
			}
			set {
				// The null test comes first so Equals is never called on null. Assigning an equal
				// group raises no CalGrpChange, and this stops the tab strip and this property
				// from firing each other in a loop.
				if(currentCalGroup == null || !currentCalGroup.Equals(value)) {
					currentCalGroup = value;
					RaiseCalendarGroupChangeEvent(currentCalGroup);
				}
			}
		}

		#endregion
		
		#region Public methods
		public void SelectResource(ResourceRow res) {
			mDayCal1.SelectResource(res);
		}
		
		private void RaiseDayChangeEvent() {
			if(DayChange != null) {
				DayChange(this, new DayInfoEventArgs(currentDay));
			}
		}

		private void RaiseDayChangedEvent() {
			if(DayChanged != null) {
				DayChanged(this, new DayInfoEventArgs(currentDay));
			}
		}
		public void MoveBackOneDay() {
			CurrentDay = currentDay.AddDays(-1);
		}
		public void MoveForwardOneDay() {
			CurrentDay = currentDay.AddDays(1);
		}
		public void MoveToToday() {
			// If the current day is already today, no event is raised, because only dates are
			// compared.
			CurrentDay = DateTime.Now;
		}

		/// <summary>
		/// Each call adds the handlers again, so a second call would make each MainForm command run
		/// twice.
		/// </summary>
		public void SetMediator(MainForm me) {
			mediator = me;
			mediator.NewRow += new NewRowHandler(OnNewClicked);
			mediator.NewNoteRow += new NewNoteRowHandler(OnNewNoteRow);
			mediator.OpenRow += new OpenRowHandler(OnOpenClicked);
			mediator.DeleteRow += new DeleteRowHandler(OnDeleteClicked);
		}

		private bool IsActive() {
			return this.Visible;
		}

		private void OnNewNoteRow(object sender, EventArgs ea) {
			mDayCal1.CreateNewOrOpenTextNote();
		}

		private void OnNewClicked(object sender, EventArgs e) {
			mDayCal1.CreateNewOrEditSelectedAppt();
		}

		private void OnOpenClicked(object sender, EventArgs e) {
			mDayCal1.CreateNewOrEditSelectedAppt();
		}

		private void OnDeleteClicked(object sender, EventArgs e) {
			mDayCal1.DeleteSelectedItem();
		}

		public void SetSelectedApptStatus(int status) {
			mDayCal1.SetSelectedApptStatus(status);
		}

		public string GetDescriptionText() {
			return "Kalender";
		}

		public string GetInfoText() {
			return CalUtil.GetLongDayInfoText(currentDay);
		}

		/// <summary>
		/// For a span of 2 this returns "+2 " plus the plural text, and for -1 it returns "-1 "
		/// plus the singular text. Negative numbers already carry their sign from the int-to-string
		/// conversion, so only positive ones get a "+".
		/// </summary>
		public string GetDayInfoText() {
			int days = CalUtil.GetDaysTimeSpan(DateTime.Now, currentDay);
			if(days == 0) return todayInfoText;
			if(days == 1) return "+" + days + " " + dayInfoText;
			if(days == -1) return days + " " + dayInfoText;
			if(days > 1) return "+" + days + " " + daysInfoText;
			return days + " " + daysInfoText;
		}
		#endregion

		#region Construction and Disposal
		public CalendarEditor() {
			InitializeComponent();
			// The timer starts disabled. Each search-list selection restarts it, so only a
			// selection that stays unchanged for 200 ms is acted on.
			searchApptSelectTimer.Enabled = false;
			searchApptSelectTimer.Interval = 200;
			searchApptSelectTimer.Tick += new EventHandler(searchApptSelectTimer_Tick);

			dayInfoText = GetResourceString(DayInfoTextResString, ResMgrFactory.GetResMgr(ResMgrFactory.Calendar));
			daysInfoText = GetResourceString(DaysInfoTextResString, ResMgrFactory.GetResMgr(ResMgrFactory.Calendar));
			todayInfoText = GetResourceString(TodayInfoTextResString, ResMgrFactory.GetResMgr(ResMgrFactory.Calendar));
			
			mDayCal1.RowSelected += new AppSelectedHandler(OnRowSelected);
			mDayCal1.RowUnSelected += new RowUnSelectedHandler(OnRowUnSelected);
			mDayCal1.DayChanged += new DayChangeHandler(OnDayChanged);
			mDayCal1.CalGrpChanged += new EventHandler(mDayCal1_CalGrpChanged);
			this.mDayCal1.Leave += new EventHandler(mDayCal1_Leave);

			this.searchApptCollectionEditor.RowSelected += new RowSelectedHandler(searchApptCollectionEditor_RowSelected);

			mDayCal1.SetMediator(this);
			monthCal1.SetMediator(this);
			calGrpNav.SetMediator(this);

			// Assigned directly rather than through CurrentDay, so no DayChange fires during
			// construction; DayChanged is raised explicitly instead.
			currentDay = DateTime.Now;
			RaiseCalendarGroupChangeEvent(CurrentCalGroup);
			RaiseDayChangedEvent();
			remoteEventClient.RemoteEvent += new RemoteEventHandler(remoteEventClient_RemoteEvent);
		}
		
		private void OnRowSelected(object sender, EventArgs rce) {
			if(RowSelected != null) {
				RowSelected(sender, rce);
			}			
		}
		
		private void OnRowUnSelected(object sender, EventArgs rce) {
			RaiseRowUnSelectedEvent();
		}			
	
		private void RaiseRowUnSelectedEvent() {
			if(RowUnSelected != null) {
				RowUnSelected(this, EventArgs.Empty);
			}
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				// Removing a new delegate instance works because event removal matches the target
				// object and the method.
				remoteEventClient.RemoteEvent -= new RemoteEventHandler(remoteEventClient_RemoteEvent);
				if(components != null){
				components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion 

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.monthCal1 = new Jalrino.AdCalV2.DayCal.MonthCalEditor();
			this.pnlCalendar = new System.Windows.Forms.Panel();
			this.mDayCal1 = new Jalrino.AdCalV2.DayCal.DayCalEditor();
			this.calGrpNav = new Jalrino.AdCalV2.DayCal.CalendarGrpEditor();
			this.searchApptCollectionEditor = new Jalrino.AdCalV2.MainGui.AppointmentCollectionEditor();
			this.searchApptSelectTimer = new System.Windows.Forms.Timer(this.components);
			this.pnlCalendar.SuspendLayout();
			this.SuspendLayout();
			// 
			// monthCal1
			// 
			this.monthCal1.Dock = System.Windows.Forms.DockStyle.Right;
			this.monthCal1.Location = new System.Drawing.Point(493, 0);
			this.monthCal1.Name = "monthCal1";
			this.monthCal1.Size = new System.Drawing.Size(155, 512);
			this.monthCal1.TabIndex = 5;
			this.monthCal1.TabStop = false;
			// 
			// pnlCalendar
			// 
			this.pnlCalendar.Controls.Add(this.mDayCal1);
			this.pnlCalendar.Controls.Add(this.calGrpNav);
			this.pnlCalendar.Controls.Add(this.searchApptCollectionEditor);
			this.pnlCalendar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlCalendar.Location = new System.Drawing.Point(0, 0);
			this.pnlCalendar.Name = "pnlCalendar";
			this.pnlCalendar.Size = new System.Drawing.Size(493, 512);
			this.pnlCalendar.TabIndex = 6;
			// 
			// mDayCal1
			// 
			this.mDayCal1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDayCal1.Location = new System.Drawing.Point(0, 144);
			this.mDayCal1.Name = "mDayCal1";
			this.mDayCal1.Size = new System.Drawing.Size(493, 340);
			this.mDayCal1.TabIndex = 5;
			// 
			// calGrpNav
			// 
			this.calGrpNav.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.calGrpNav.Location = new System.Drawing.Point(0, 484);
			this.calGrpNav.Name = "calGrpNav";
			this.calGrpNav.Size = new System.Drawing.Size(493, 28);
			this.calGrpNav.TabIndex = 6;
			// 
			// searchApptCollectionEditor
			// 
			this.searchApptCollectionEditor.Dock = System.Windows.Forms.DockStyle.Top;
			this.searchApptCollectionEditor.Location = new System.Drawing.Point(0, 0);
			this.searchApptCollectionEditor.Name = "searchApptCollectionEditor";
			this.searchApptCollectionEditor.Size = new System.Drawing.Size(493, 144);
			this.searchApptCollectionEditor.TabIndex = 7;
			this.searchApptCollectionEditor.Visible = false;
			// 
			// searchApptSelectTimer
			// 
			this.searchApptSelectTimer.Interval = 200;
			// 
			// CalendarEditor
			// 
			this.Controls.Add(this.pnlCalendar);
			this.Controls.Add(this.monthCal1);
			this.Name = "CalendarEditor";
			this.Size = new System.Drawing.Size(648, 512);
			this.pnlCalendar.ResumeLayout(false);
			this.ResumeLayout(false);
		}	

		public void ShowResource(ResourceRow res) {
			mDayCal1.ShowResource(res);
		}
		private bool IsCurrentGroupSameAsResource(ResourceRow row) {
			return row.CalGrpId.Equals(CurrentCalGroup.CalGrpId);
		}

		/// <summary>
		/// If the resource belongs to another group, that group is loaded and made current, which
		/// raises CalGrpChange. The second check makes sure the switch really happened before
		/// printing. A failure is thrown and reported through ShowDefaultError like any other
		/// error.
		/// </summary>
		public void PrintResourceSchedule(ResourceRow row){	
			try {
				using(AdCalDb db = new AdCalDb()) {
					if(!IsCurrentGroupSameAsResource(row)) {
						CurrentCalGroup = db.CalendarGroupCollection.GetByPrimaryKey(row.CalGrpId);
					}
					if(!IsCurrentGroupSameAsResource(row)) {
						throw new Exception("Printing process failed. Could not set resource group for " + row.ShortName);
					}
					mDayCal1.PrintResource(row, currentDay);
				}
			}
			catch(Exception ex) {
				CalUtil.ShowDefaultError(logger, ex);
			}
		}

		public void PrintSelection(){			
			mDayCal1.PrintSelection(currentDay);
		}

		private void RaiseCalendarGroupChangeEvent(CalendarGroupRow grp) {
			if(CalGrpChange != null) {
				CalGrpChange(this, new CalGrpInfoEventArgs(grp));
			}
		}

		public void LoadCurrentDay() {
			mDayCal1.LoadCurrentDay();
		}

		public void RaiseRefreshGroupsEvent() {
			if(RefreshGroups != null) RefreshGroups(this, EventArgs.Empty);
		}
		
		public EditState GetState() {
			return mDayCal1.GetState();
		}
		
		private void OnDayChanged(object sender, DayInfoEventArgs dayInfo) {
			RaiseDayChangedEvent();
		}

		private void mDayCal1_Leave(object sender, EventArgs e) {
			RaiseRowUnSelectedEvent();
		}

		/// <summary>
		/// Compares dates only, so any start time on the current day counts.
		/// </summary>
		public bool IsAppointmentStartCurrentDay(AppointmentRow appt) {
			return currentDay.Date == appt.StartTime.Date;
		}

		public void ShowBookedCustomer() {
			mDayCal1.ShowBookedCustomer();
		}

		public void SearchAppointments(string searchStr) {
			// The search text is lowercased here; clearing passes an empty string to the same
			// search.
			searchApptCollectionEditor.DoSearch(searchStr.ToLower());
		}

		public void ClearSearchAppointments() {
			searchApptCollectionEditor.DoSearch(string.Empty);
		}

		/// <summary>
		/// Exceptions are logged and not passed back to the remote event client. The security
		/// branch calls mediator, so SetMediator must have run first.
		/// </summary>
		private void remoteEventClient_RemoteEvent(object sender, RemoteEventEventArgs rce) {
			try {
				if(rce.data is ApptRemoteEventData) {
					mDayCal1.HandleApptRemoteEvent((ApptRemoteEventData)rce.data);
				} else if(rce.data is ResourceRemoteEventData) {
					mDayCal1.HandleResourceRemoteEvent((ResourceRemoteEventData)rce.data);
				} else if(rce.data is CalGrpRemoteEventData) {
					RaiseRefreshGroupsEvent();
				} else if(rce.data is SecurityRemoteEventData) {
					SecurityRemoteEventData sEvent = (SecurityRemoteEventData)rce.data;
					// Only a value of 1 turns security on; any other value turns it off.
					Security.GetInstance().Active = sEvent.securityValue == 1;
					mediator.SetUIState(this);
				}
			}
			catch(Exception ex) {
				logger.Error("Error when recieving remote event", ex);
			}
		}

		public void RaiseResourceChangedEvent(ResourceRow res) {
			if(ResourceChanged != null) ResourceChanged(this, new RowEventArgs(res));
		}

		public void RaiseResourcesChangedEvent() {
			if(ResourcesChanged != null) ResourcesChanged(this, EventArgs.Empty);
		}

		private void mDayCal1_CalGrpChanged(object sender, EventArgs e) {
			if(CalGrpChanged != null) CalGrpChanged(sender, e);
		}

		private void searchApptCollectionEditor_RowSelected(object sender, RowEventArgs rce) {
			// Disabling and then re-enabling the timer resets its countdown, which debounces fast
			// changes in the search list.
			lock(searchApptSelectTimer) {
				this.searchApptSelectTimer.Enabled = false;
				this.searchApptSelectTimer.Enabled = true;
			}
		}

		private void FindAndSelectAppointment() {
			AppointmentRow row = (AppointmentRow)searchApptCollectionEditor.GetSelectedRow();
			if(row == null) return;
			// The day and group are switched first, so the day calendar already shows the
			// appointment's day and group when SelectAppointment runs.
			CurrentDay = row.StartTime;
			CurrentCalGroup = row.Resource.CalGroup;
			mDayCal1.SelectAppointment(row);
		}
		# region ISupportsEdit Members

		void ISupportsEdit.Show() {
			this.Show();
		}

		void ISupportsEdit.Hide() {
			this.Hide();
		}

		#endregion
		public bool IsApptSearchResultActive {
			get { return this.searchApptCollectionEditor.Visible; }
		}

		public void SelectApptSearchList() {
			// Focus moves to the search list only when it has a selected row.
			if(this.searchApptCollectionEditor.GetSelectedRow() != null) {
				this.searchApptCollectionEditor.Select();
				this.searchApptCollectionEditor.Focus();
			}
		}

		private void searchApptSelectTimer_Tick(object sender, EventArgs e) {
			lock(searchApptSelectTimer) {
				// Disabled before acting, so each burst of selections leads to exactly one lookup.
				this.searchApptSelectTimer.Enabled = false;
				FindAndSelectAppointment();
			}
		}
	}

}
