/*
 * Drives the calendar's day view end to end on the test database. A fixture creates two calendar
 * groups, three resources, a treatment and a customer, hosts a CalendarEditor in a visible form,
 * and pulls out its day, month and grid controls. Ui reaches private fields and methods by
 * reflection and answers modal dialogs with timers that tick inside the dialog's own message loop,
 * so a handler must be registered before the call that opens the dialog. The fixture's guard timer
 * closes any modal form left open for ten seconds and records it. Each test then asserts that no
 * handler failed and that nothing unexpected appeared.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Jalrino.AdCalV2.Appointment;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using LorroDor.RemoteEvent;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Private members and modal dialogs of the calendar, reached as the program reaches them.
	/// </summary>
	internal static class Ui
	{
		/// <summary>
		/// Covers every member kind. DeclaredOnly is added per type in the loops below.
		/// </summary>
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Get<T>(object o, string name)
		{
			// The loop walks the type and each base type, because a private field declared in a
			// base class is not returned when asking the derived type.
			for(Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if(f != null) return (T)f.GetValue(o);
			}
			// A name that no type declares throws instead of yielding a default value.
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			for(Type t = o.GetType(); t != null; t = t.BaseType)
			{
				foreach(MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					// Matches by name and argument count only, taking the first match from the
					// most derived type. Overloads with the same count are not told apart.
					if(m.Name == name && m.GetParameters().Length == args.Length)
					{
						// The inner exception is rethrown, so a failed assertion or error inside
						// the called method reaches the test as itself, not wrapped in
						// TargetInvocationException.
						try { return m.Invoke(o, args); }
						catch(TargetInvocationException e) { throw e.InnerException; }
					}
				}
			}
			throw new MissingMethodException(o.GetType().Name, name);
		}

		/// <summary>What went wrong inside a dialog (the test asserts none).</summary>
		public static System.Collections.Generic.List<string> Failures = new System.Collections.Generic.List<string>();

		public static void Pump()
		{
			// Five rounds of DoEvents with 10 ms pauses, about 50 ms in total, let posted messages
			// and short timers run.
			for(int i = 0; i < 5; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
		}

		/// <summary>
		/// Acts on the next shown form of the given type (name) from inside its modal loop.
		/// </summary>
		public static void OnDialog(string typeName, Action<Form> act)
		{
			// A WinForms Timer ticks through the message loop, including the nested loop of a
			// modal dialog, so the action runs while ShowDialog blocks the caller.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate {
				foreach(Form f in Application.OpenForms)
				{
					if(f.GetType().Name == typeName && f.Visible)
					{
						// The timer is stopped and disposed before acting, so each registration
						// handles one dialog only. A second dialog needs another OnDialog.
						timer.Stop();
						timer.Dispose();
						try { act(f); }
						catch(Exception e) { Failures.Add(e.ToString()); f.DialogResult = DialogResult.Cancel; }
						return;
					}
				}
			};
			timer.Start();
		}

		public static void OnDialog<T>(Action<T> act) where T : Form
		{
			OnDialog(typeof(T).Name, delegate(Form f) { act((T)f); });
		}

		/// <summary>Answers the next message box (and notes its text).</summary>
		public static void Answer(DialogResult result, System.Collections.Generic.List<string> seen = null)
		{
			// Message boxes appear as forms of type MessageBoxForm. The list receives the box's
			// caption before the result closes it.
			OnDialog("MessageBoxForm", delegate(Form f) {
				if(seen != null) seen.Add(f.Text);
				f.DialogResult = result;
			});
		}
	}

	/// <summary>
	/// A calendar as MainForm holds it (CalendarEditor with its day, month, tab and search views) on a display,
	/// over two calendar groups of this test's own: Anna and Bo in the first, Cid in the second.
	/// </summary>
	public class DayCalFixture : IDisposable
	{
		public CalendarGroupRow Group, Group2;
		public ResourceRow Anna, Bo, Cid;
		public TreatmentRow Cut;
		public CustomerRow Eva;
		public Form Host;
		public CalendarEditor Cal;
		public DayCalEditor Day;
		public AxMULTIDAYLib.AxctMDay MDay;
		public MonthCalEditor Month;
		/// <summary>
		/// The tick count from its eleventh digit on is the fastest-changing part. It is appended
		/// to names and numbers so that rows from different runs differ.
		/// </summary>
		public readonly string Stamp = DateTime.Now.Ticks.ToString().Substring(10);
		/// <summary>Message boxes nobody expected (closed so that no test hangs).</summary>
		public System.Collections.Generic.List<string> Unexpected = new System.Collections.Generic.List<string>();
		private Timer guard = new Timer();
		/// <summary>
		/// Holds when a modal form was first seen open, or MaxValue while none is open.
		/// </summary>
		private DateTime boxSeen = DateTime.MaxValue;

		public DayCalFixture()
		{
			using(AdCalDb db = new AdCalDb())
			{
				Group = NewGroup(db, "Salon " + Stamp);
				Group2 = NewGroup(db, "Spa " + Stamp);
				Anna = NewResource(db, "Anna" + Stamp, Group);
				Bo = NewResource(db, "Bo" + Stamp, Group);
				Cid = NewResource(db, "Cid" + Stamp, Group2);
				Cut = new TreatmentRow();
				Cut.Description = "Cut " + Stamp;
				Cut.DefaultTime = 45;
				db.TreatmentCollection.Save(Cut);
				ResourceTreatmentRow rt = new ResourceTreatmentRow();
				rt.ResId = Anna.ResId;
				rt.TrtId = Cut.TrtId;
				rt.TrtTime = 45;
				rt.Price = 300;
				db.ResourceTreatmentCollection.Insert(rt);
				Anna.Comments = "Works late on Fridays";
				db.ResourceCollection.Save(Anna);
				Eva = new CustomerRow();
				Eva.NameProperCase = "Eva Ek" + Stamp;
				Eva.MobilePhone = "0701" + Stamp;
				Eva.HomePhone = "";
				db.CustomerCollection.Save(Eva);
			}
			guard.Interval = 200;
			// Every 200 ms the guard looks for a visible modal form other than Host and checks
			// only the first one found. A form still open 10 s after the first sighting is
			// recorded in Unexpected and closed: message boxes with No, other forms with Cancel.
			guard.Tick += delegate {
				foreach(Form f in Application.OpenForms)
				{
					if(f == Host || !f.Visible || !f.Modal) continue;
					if(boxSeen == DateTime.MaxValue) boxSeen = DateTime.Now;
					if(DateTime.Now - boxSeen > TimeSpan.FromSeconds(10))
					{
						Unexpected.Add(f.GetType().Name + " " + f.Text + ": " + Text(f));
						f.DialogResult = f.GetType().Name == "MessageBoxForm" ? DialogResult.No : DialogResult.Cancel;
						boxSeen = DateTime.MaxValue;
					}
					return;
				}
				// No modal form is open, so the clock resets and a later dialog gets its full 10
				// s.
				boxSeen = DateTime.MaxValue;
			};
			guard.Start();
			// The CalendarEditor fills a visible 1100 by 1000 host, which is where At computes its
			// screen positions.
			Host = new Form();
			Host.Size = new System.Drawing.Size(1100, 1000);
			Cal = new CalendarEditor();
			Cal.Dock = DockStyle.Fill;
			Host.Controls.Add(Cal);
			Host.Show();
			// The day editor, its grid control and the month editor are private fields, fetched
			// once for all tests.
			Day = Ui.Get<DayCalEditor>(Cal, "mDayCal1");
			MDay = Ui.Get<AxMULTIDAYLib.AxctMDay>(Day, "mDayCal");
			Month = Ui.Get<MonthCalEditor>(Cal, "monthCal1");
			Cal.CurrentCalGroup = Group;
			Ui.Pump();
		}

		/// <summary>
		/// Concatenates the texts of all child controls depth first, so Unexpected records what the
		/// closed dialog showed.
		/// </summary>
		static string Text(Control c)
		{
			string s = "";
			foreach(Control child in c.Controls) s += " " + child.Text + Text(child);
			return s;
		}

		static CalendarGroupRow NewGroup(AdCalDb db, string name)
		{
			CalendarGroupRow g = new CalendarGroupRow();
			g.Description = name;
			db.CalendarGroupCollection.Save(g);
			return g;
		}

		static ResourceRow NewResource(AdCalDb db, string name, CalendarGroupRow grp)
		{
			ResourceRow r = new ResourceRow();
			r.Name = name;
			r.ShortName = name;
			r.ShowInCal = 1;
			r.IsActive = 1;
			r.CalGrpId = grp.CalGrpId;
			db.ResourceCollection.Save(r);
			return r;
		}

		/// <summary>Anna works 8-17 that day.</summary>
		public void WorkDay(ResourceRow res, DateTime day)
		{
			using(AdCalDb db = new AdCalDb())
			{
				WorkScheduleRow ws = new WorkScheduleRow();
				ws.ResId = res.ResId;
				// Start 08:00 and end 17:00 for whichever resource is passed. Break start and
				// break end are both 12:00 with HasBreak 0, so the day has no break.
				ws.StartTime = day.Date.AddHours(8);
				ws.EndTime = day.Date.AddHours(17);
				ws.BreakStart = day.Date.AddHours(12);
				ws.BreakEnd = day.Date.AddHours(12);
				ws.HasBreak = 0;
				ws.IsWorking = true;
				db.WorkScheduleCollection.SaveRows(new WorkScheduleRow[] { ws }, res.ResId);
			}
		}

		/// <summary>Shows the day (a day of its own per test, in the future so that the search finds it).</summary>
		public DateTime Show(int daysAhead)
		{
			// The group is set before the day, so the view loads this day for the fixture's first
			// group.
			DateTime day = DateTime.Today.AddDays(daysAhead);
			Cal.CurrentCalGroup = Group;
			Cal.CurrentDay = day;
			Ui.Pump();
			return day;
		}

		public short Column(ResourceRow res)
		{
			// Columns run from 1 to HeaderCount, and a column's code is the resource id. -1 means
			// the resource has no column.
			for(short i = 1; i <= HeaderCount(); i++)
				if(MDay.get_ColumnCode(i) == res.ResId) return i;
			return -1;
		}

		public int ActiveCount(CalendarGroupRow grp)
		{
			using(AdCalDb db = new AdCalDb())
			{
				return db.ResourceCollection.GetActiveCalResources(grp.CalGrpId).Length;
			}
		}

		public int HeaderCount()
		{
			// Reads the grid's private headers list, one entry per shown column.
			return Ui.Get<System.Collections.IList>(MDay, "headers").Count;
		}

		/// <summary>Where the time (minutes) of the column is on the screen.</summary>
		public System.Drawing.Point At(short col, int time)
		{
			// Scrolls the view to start at 08:00 (minute 480) before converting, so every caller
			// gets the same scroll position.
			MDay.TopTime = 8 * 60;
			Ui.Pump();
			// The private ScreenView maps a column and a minute to pixels after SyncScroll. The
			// +12 and +3 move the point a little inside the cell instead of onto its corner.
			object view = Ui.Call(MDay, "ScreenView");
			Ui.Call(MDay, "SyncScroll", view);
			return new System.Drawing.Point((int)Ui.Call(view, "X", (int)col) + 12, (int)Ui.Call(view, "Y", time) + 3);
		}

		public void Mouse(string what, System.Drawing.Point p, MouseButtons button)
		{
			// Calls the grid's OnMouseDown, OnMouseMove or OnMouseUp directly, as one left-button
			// click at the point, with no real mouse involved.
			Ui.Call(MDay, "On" + what, new MouseEventArgs(button, 1, p.X, p.Y, 0));
		}

		/// <summary>A click on the column at the time, and a drag to the end time when it differs.</summary>
		public void Drag(short col, int time, short toCol, int toTime)
		{
			System.Drawing.Point from = At(col, time);
			System.Drawing.Point to = At(toCol, toTime);
			Mouse("MouseDown", from, MouseButtons.Left);
			// A first 5-pixel move below the press comes before the jump to the target, so the
			// grid sees motion starting at the press point.
			Mouse("MouseMove", new System.Drawing.Point(from.X, from.Y + 5), MouseButtons.Left);
			Mouse("MouseMove", to, MouseButtons.Left);
			Mouse("MouseUp", to, MouseButtons.Left);
			Ui.Pump();
		}

		public void Select(short col, int start, int lastSlot)
		{
			// lastSlot is the start of the last slot to include. Select(col, 780, 810) gives 13:00
			// to 14:00, as the Enter booking test expects with 30-minute slots.
			Drag(col, start, col, lastSlot);
		}

		public void DoubleClick()
		{
			Ui.Call(MDay, "OnDoubleClick", EventArgs.Empty);
			Ui.Pump();
		}

		public void Key(Keys key)
		{
			Ui.Call(MDay, "OnKeyDown", new KeyEventArgs(key));
			Ui.Pump();
		}

		public short Index(int apptId)
		{
			// Appointment indexes start at 1. Key IDs are strings and are compared with the id's
			// text; -1 means the appointment is not loaded.
			for(short i = 1; i <= MDay.Appointments(); i++)
				if(MDay.get_AppointKeyID(i) == apptId.ToString()) return i;
			return -1;
		}

		/// <summary>
		/// Stores a booked appointment of the given length straight in the database. Tests reload
		/// the day or send a remote event before it is looked up in the grid.
		/// </summary>
		public AppointmentRow Booked(ResourceRow res, DateTime start, int minutes, CustomerRow cust)
		{
			AppointmentRow a = new AppointmentRow();
			a.ResId = res.ResId;
			a.StartTime = start;
			a.EndTime = start.AddMinutes(minutes);
			a.BookedCustomer = cust;
			a.Comments = "";
			a.AppStatId = (int)AppStatusType.Booked;
			using(AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(a);
			}
			return a;
		}

		public AppointmentRow Stored(int apptId)
		{
			using(AdCalDb db = new AdCalDb())
			{
				return db.AppointmentCollection.GetByPrimaryKey(apptId);
			}
		}

		public void Dispose()
		{
			// The guard is stopped before the host closes, and then the host is disposed.
			guard.Stop();
			Host.Close();
			Host.Dispose();
		}
	}

	/// <summary>
	/// The day view's jobs as the calendar program joins them, on the test database.
	/// </summary>
	[Collection("Calendar")]
	public class DayCalTest : IClassFixture<DayCalFixture>
	{
		readonly DayCalFixture f;

		/// <summary>
		/// xUnit builds a new test class instance per test but shares the fixture, so the lists
		/// left by the previous test are cleared here.
		/// </summary>
		public DayCalTest(DayCalFixture fixture)
		{
			f = fixture;
			f.Unexpected.Clear();
			Ui.Failures.Clear();
		}

		void NoUnexpectedDialog()
		{
			Assert.Empty(Ui.Failures);
			Assert.Empty(f.Unexpected);
		}

		[Fact]
		public void PickADayInTheMonthCalendarAndScrollItsMonths()
		{
			f.Show(1);
			AxYEARLib.AxctYear year = Ui.Get<AxYEARLib.AxctYear>(f.Month, "axYear");
			DateTime pick = DateTime.Today.AddDays(70);
			// Setting the year control's Date as an OLE Automation day number is how a pick in the
			// month calendar arrives. The calendar and the grid must both move to that day.
			year.Date = (int)pick.ToOADate();
			Ui.Pump();
			Assert.Equal(pick, f.Cal.CurrentDay.Date);
			Assert.Equal((int)pick.ToOADate(), f.MDay.Date);
			System.Threading.Thread.Sleep(300);
			Ui.Pump();
			Assert.Equal(pick.Month, year.StartMonth);
			Assert.Equal(pick.Year, year.StartYear);

			// btnDown shows the months one ahead and btnUp one back, so down once and up twice
			// ends one month before the picked one. Scrolling leaves the current day unchanged.
			Ui.Get<Button>(f.Month, "btnDown").PerformClick();
			DateTime next = new DateTime(pick.Year, pick.Month, 1).AddMonths(1);
			Assert.Equal(next.Month, year.StartMonth);
			Assert.Equal(next.Year, year.StartYear);
			Ui.Get<Button>(f.Month, "btnUp").PerformClick();
			Ui.Get<Button>(f.Month, "btnUp").PerformClick();
			DateTime before = next.AddMonths(-2);
			Assert.Equal(before.Month, year.StartMonth);
			Assert.Equal(before.Year, year.StartYear);
			Assert.Equal(pick, f.Cal.CurrentDay.Date);

			// Today moves both the calendar day and the year control's selected date.
			Ui.Get<Button>(f.Month, "btnToday").PerformClick();
			Ui.Pump();
			Assert.Equal(DateTime.Today, f.Cal.CurrentDay.Date);
			Assert.Equal((int)DateTime.Today.ToOADate(), year.Date);
			NoUnexpectedDialog();
		}

		[Fact]
		public void PreviousNextAndTodayShowThatDaysAppointments()
		{
			DateTime day = f.Show(2);
			// The appointment lies on the day after the shown one, so it appears only after
			// stepping forward and disappears again after stepping back.
			AppointmentRow appt = f.Booked(f.Anna, day.AddDays(1).AddHours(10), 30, f.Eva);
			f.Cal.MoveForwardOneDay();
			Ui.Pump();
			Assert.Equal(day.AddDays(1), f.Cal.CurrentDay.Date);
			Assert.Equal((int)day.AddDays(1).ToOADate(), f.MDay.Date);
			Assert.NotEqual(-1, f.Index(appt.AppId));
			// Show(2) plus one day is three days ahead, hence "+3 days".
			Assert.Equal("+3 days", f.Cal.GetDayInfoText());
			f.Cal.MoveBackOneDay();
			Ui.Pump();
			Assert.Equal(day, f.Cal.CurrentDay.Date);
			Assert.Equal(-1, f.Index(appt.AppId));
			f.Cal.MoveToToday();
			Ui.Pump();
			Assert.Equal(DateTime.Today, f.Cal.CurrentDay.Date);
			Assert.Equal("Today", f.Cal.GetDayInfoText());
			NoUnexpectedDialog();
		}

		[Fact]
		public void SwitchingTheGroupTabShowsItsResources()
		{
			f.Show(3);
			// The grid has one column per active calendar resource of the group.
			Assert.Equal(f.ActiveCount(f.Group), f.HeaderCount());
			Assert.NotEqual(-1, f.Column(f.Anna));
			Assert.NotEqual(-1, f.Column(f.Bo));
			// Each tab carries its CalendarGroupRow in Tag. Selecting the second group's tab
			// switches the calendar to that group.
			Crownwood.Magic.Controls.TabControl tabs = Ui.Get<Crownwood.Magic.Controls.TabControl>(Ui.Get<CalendarGrpEditor>(f.Cal, "calGrpNav"), "tabControl1");
			foreach(Crownwood.Magic.Controls.TabPage page in tabs.TabPages)
				if(page.Tag.Equals(f.Group2)) tabs.SelectedTab = page;
			Ui.Pump();
			Assert.Equal(f.Group2.CalGrpId, f.Cal.CurrentCalGroup.CalGrpId);
			Assert.Equal(f.ActiveCount(f.Group2), f.HeaderCount());
			Assert.NotEqual(-1, f.Column(f.Cid));
			Assert.Equal(-1, f.Column(f.Anna));
			f.Cal.CurrentCalGroup = f.Group;
			Ui.Pump();
			// Setting the group in code moves the selected tab back as well.
			Assert.Equal(f.Group.CalGrpId, ((CalendarGroupRow)tabs.SelectedTab.Tag).CalGrpId);
			Assert.NotEqual(-1, f.Column(f.Anna));
			NoUnexpectedDialog();
		}

		[Fact]
		public void TheQuickNavigationSelectsTheResourceInItsTabAndShowsItsServices()
		{
			f.Show(4);
			ResQuickNavEditor nav = Ui.Get<ResQuickNavEditor>(f.Month, "resQuickNavEditor1");
			LinkLabel cid = null;
			foreach(Control c in nav.Controls)
				if(c is LinkLabel && ((ResourceRow)c.Tag).ResId == f.Cid.ResId) cid = (LinkLabel)c;
			Assert.NotNull(cid);
			cid.Focus();
			Ui.Pump();
			// The link of the second group's resource is clicked through its private handler after
			// focusing it. The calendar switches to that group and the current column lands on
			// that resource.
			Ui.Call(nav, "lnk_LinkClicked", cid, new LinkLabelLinkClickedEventArgs(null));
			Ui.Pump();
			Assert.Equal(f.Group2.CalGrpId, f.Cal.CurrentCalGroup.CalGrpId);
			Assert.Equal(f.Column(f.Cid), f.MDay.Column);

			foreach(Control c in nav.Controls)
				if(c is LinkLabel && ((ResourceRow)c.Tag).ResId == f.Anna.ResId) cid = (LinkLabel)c;
			VXPLibrary.VXPTooltipManager tips = Ui.Get<VXPLibrary.VXPTooltipManager>(nav, "vxpToolTip");
			string tip = Ui.Get<ToolTip>(tips, "toolTip").GetToolTip(cid);
			Assert.Contains(f.Anna.ShortName, tip);
			Assert.Contains("Works late on Fridays", tip);
			Assert.Contains(f.Cut.Description, tip);

			// a resource shown in the calendar since the links were made gets one when its change arrives
			ResourceRow dan = DbData.NewResource(0);
			// The new resource's change is raised on the calendar, after which the navigation must
			// hold a link tagged with it.
			f.Cal.RaiseResourceChangedEvent(dan);
			Ui.Pump();
			cid = null;
			foreach(Control c in nav.Controls)
				if(c is LinkLabel && ((ResourceRow)c.Tag).ResId == dan.ResId) cid = (LinkLabel)c;
			Assert.NotNull(cid);
			// The fixture is shared, so the first group is shown again for later tests.
			f.Cal.CurrentCalGroup = f.Group;
			NoUnexpectedDialog();
		}

		/// <summary>Books the first customer the search finds, then picks the treatment (0: none) and saves.</summary>
		void BookInDialog(string search, bool newCustomer, string mobile, int trtId)
		{
			// Registered before the double-click or Enter opens AppointmentForm. The search text
			// is typed; then either a new customer is started or OK takes the first hit, and the
			// editor must have left its find-customer state.
			Ui.OnDialog<AppointmentForm>(delegate(AppointmentForm form) {
				AppointmentEditor ed = Ui.Get<AppointmentEditor>(form, "apptEditor");
				Control searchEditor = Ui.Get<Control>(ed, "custSearchEditor");
				Ui.Get<TextBox>(searchEditor, "txtSearch").Text = search;
				Ui.Pump();
				if(newCustomer)
					Ui.Get<Button>(searchEditor, "btnNewCustomer").PerformClick();
				else
					Ui.Get<Button>(form, "btnOk").PerformClick();
				Ui.Pump();
				Assert.False(ed.IsFindCustomerEditState());
				Control rowEditor = Ui.Get<Control>(ed, "apptRowEditor");
				if(mobile != null)
					Ui.Get<Control>(rowEditor, "ltxtMobile").Text = mobile;
				if(trtId != 0)
				{
					ComboBox trt = Ui.Get<ComboBox>(rowEditor, "cmbTreatment");
					// Setting SelectedValue in code does not raise SelectionChangeCommitted, which
					// WinForms raises only for user picks, so the handler is called by hand to
					// apply the treatment.
					trt.SelectedValue = trtId;
					Ui.Call(rowEditor, "cmbTreatment_SelectionChangeCommitted", trt, EventArgs.Empty);
				}
				Ui.Get<Button>(form, "btnOk").PerformClick();
			});
		}

		short SelectedIndex()
		{
			// AppointSelect 0 means nothing is selected. A newly saved appointment must be left
			// selected.
			short idx = f.MDay.AppointSelect;
			Assert.NotEqual(0, idx);
			return idx;
		}

		[Fact]
		public void ANewAppointmentByDoubleClickBooksTheSearchedCustomerForTheTreatmentsDuration()
		{
			DateTime day = f.Show(5);
			f.WorkDay(f.Anna, day);
			short col = f.Column(f.Anna);
			// One slot at 09:00 (minute 540) is selected, yet the 45-minute treatment sets the
			// length. The booking must end at 09:45, minute 585 in the grid.
			f.Select(col, 9 * 60, 9 * 60);
			Assert.Equal(col, f.MDay.SelectColumn());
			BookInDialog(f.Eva.NameProperCase, false, null, f.Cut.TrtId);
			f.DoubleClick();

			short idx = SelectedIndex();
			AppointmentRow a = f.Stored(int.Parse(f.MDay.get_AppointKeyID(idx)));
			Assert.Equal(f.Eva.CustId, a.CustId);
			Assert.Equal(f.Anna.ResId, a.ResId);
			Assert.Equal(f.Cut.TrtId, a.TrtId);
			Assert.Equal(day.AddHours(9), a.StartTime);
			Assert.Equal(day.AddHours(9).AddMinutes(45), a.EndTime);
			Assert.Equal((int)AppStatusType.Booked, a.AppStatId);
			Assert.Equal(9 * 60, f.MDay.get_AppointTimeStart(idx));
			Assert.Equal(9 * 60 + 45, f.MDay.get_AppointTimeEnd(idx));
			Assert.Equal(col, f.MDay.SelectColumn());
			Assert.Contains(f.Eva.NameProperCase, f.MDay.get_AppointText(idx));
			Assert.Contains(f.Cut.Description, f.MDay.get_AppointText(idx));
			NoUnexpectedDialog();
		}

		[Fact]
		public void ANewAppointmentByEnterCreatesTheCustomer()
		{
			DateTime day = f.Show(6);
			f.WorkDay(f.Bo, day);
			f.Select(f.Column(f.Bo), 13 * 60, 13 * 60 + 30);
			string name = "Nils Nyman" + f.Stamp;
			// The name is new, so a customer is created with the typed mobile. Without a treatment
			// the selection gives the time: 13:00 to 14:00.
			BookInDialog(name, true, "0709" + f.Stamp, 0);
			f.Key(Keys.Enter);

			short idx = SelectedIndex();
			AppointmentRow a = f.Stored(int.Parse(f.MDay.get_AppointKeyID(idx)));
			Assert.NotEqual(0, a.CustId);
			Assert.Equal(name, a.BookedCustomer.NameProperCase);
			Assert.Equal("0709" + f.Stamp, a.BookedCustomer.MobilePhone);
			Assert.Equal(f.Bo.ResId, a.ResId);
			Assert.Equal(day.AddHours(13), a.StartTime);
			Assert.Equal(day.AddHours(14), a.EndTime);
			Assert.Contains(name, f.MDay.get_AppointText(idx));
			NoUnexpectedDialog();
		}

		[Fact]
		public void AnAppointmentIsOpenedAndEdited()
		{
			DateTime day = f.Show(7);
			f.WorkDay(f.Anna, day);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(10), 30, f.Eva);
			// The appointment was stored directly, so the day is reloaded before selecting it by
			// index.
			f.Day.LoadCurrentDay();
			f.MDay.AppointSelect = f.Index(appt.AppId);
			Ui.OnDialog<AppointmentForm>(delegate(AppointmentForm form) {
				AppointmentEditor ed = Ui.Get<AppointmentEditor>(form, "apptEditor");
				Assert.False(ed.IsFindCustomerEditState());
				Control rowEditor = Ui.Get<Control>(ed, "apptRowEditor");
				Assert.Equal(f.Eva.NameProperCase, Ui.Get<Control>(rowEditor, "ltxtName").Text);
				Ui.Get<Control>(rowEditor, "txtComments").Text = "Wants coffee";
				Ui.Get<Control>(rowEditor, "tedStart").Text = "10:30";
				Ui.Get<Control>(rowEditor, "tedEnd").Text = "11:15";
				Ui.Get<Button>(form, "btnOk").PerformClick();
			});
			// The Open item of the grid's context menu opens the selected appointment in the
			// dialog registered above.
			Ui.Get<MenuItem>(f.Day, "pmuOpen").PerformClick();
			Ui.Pump();

			AppointmentRow a = f.Stored(appt.AppId);
			Assert.Equal("Wants coffee", a.Comments);
			Assert.Equal(day.AddHours(10.5), a.StartTime);
			Assert.Equal(day.AddHours(11.25), a.EndTime);
			short idx = f.Index(appt.AppId);
			Assert.Equal(idx, f.MDay.AppointSelect);
			// 10:30 and 11:15 are stored and shown as minutes 630 and 675, and the appointment
			// stays selected.
			Assert.Equal(630, f.MDay.get_AppointTimeStart(idx));
			Assert.Equal(675, f.MDay.get_AppointTimeEnd(idx));
			NoUnexpectedDialog();
		}

		[Fact]
		public void AnAppointmentIsMovedAndResizedByDragging()
		{
			DateTime day = f.Show(8);
			f.WorkDay(f.Anna, day);
			f.WorkDay(f.Bo, day);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(10), 30, f.Eva);
			f.Day.LoadCurrentDay();
			// Dragging from 10:00 in the first column to 11:00 in the second changes resource and
			// start and keeps the 30-minute length.
			f.Drag(f.Column(f.Anna), 10 * 60, f.Column(f.Bo), 11 * 60);
			AppointmentRow a = f.Stored(appt.AppId);
			Assert.Equal(f.Bo.ResId, a.ResId);
			Assert.Equal(day.AddHours(11), a.StartTime);
			Assert.Equal(day.AddHours(11.5), a.EndTime);

			// Pressing 5 px above the bottom edge at 11:30 grabs the edge. Releasing 5 px above
			// 12:00 makes the end 12:00 (minute 720), while the start stays 11:00.
			System.Drawing.Point bottom = f.At(f.Column(f.Bo), 11 * 60 + 30);
			bottom.Y -= 5;
			f.Mouse("MouseDown", bottom, MouseButtons.Left);
			f.Mouse("MouseMove", new System.Drawing.Point(bottom.X, bottom.Y + 5), MouseButtons.Left);
			System.Drawing.Point to = f.At(f.Column(f.Bo), 12 * 60);
			f.Mouse("MouseMove", new System.Drawing.Point(bottom.X, to.Y - 5), MouseButtons.Left);
			f.Mouse("MouseUp", new System.Drawing.Point(bottom.X, to.Y - 5), MouseButtons.Left);
			Ui.Pump();
			a = f.Stored(appt.AppId);
			Assert.Equal(day.AddHours(11), a.StartTime);
			Assert.Equal(day.AddHours(12), a.EndTime);
			Assert.Equal(720, f.MDay.get_AppointTimeEnd(f.Index(appt.AppId)));
			NoUnexpectedDialog();
		}

		[Fact]
		public void AnAppointmentIsDeletedAfterTheQuestion()
		{
			DateTime day = f.Show(9);
			AppointmentRow appt = f.Booked(f.Bo, day.AddHours(15), 30, f.Eva);
			f.Day.LoadCurrentDay();
			f.MDay.AppointSelect = f.Index(appt.AppId);
			// The first question is answered No, so the appointment stays. The second, asked from
			// the context menu, is answered Yes and removes it from the database and the grid.
			Ui.Answer(DialogResult.No);
			f.Day.DeleteSelectedItem();
			Assert.NotNull(f.Stored(appt.AppId));
			Assert.NotEqual(-1, f.Index(appt.AppId));
			Ui.Answer(DialogResult.Yes);
			Ui.Get<MenuItem>(f.Day, "pmuDelete").PerformClick();
			Ui.Pump();
			Assert.Null(f.Stored(appt.AppId));
			Assert.Equal(-1, f.Index(appt.AppId));
			NoUnexpectedDialog();
		}

		[Fact]
		public void ATextNoteIsCreatedEditedAndDeleted()
		{
			DateTime day = f.Show(10);
			f.Select(f.Column(f.Bo), 8 * 60, 8 * 60);
			// The NoteForm handler fills in the text and closes with OK. A single 08:00 slot
			// becomes a note from 08:00 to 08:30.
			Ui.OnDialog<NoteForm>(delegate(NoteForm form) { form.Notes = "Staff meeting"; form.DialogResult = DialogResult.OK; });
			Ui.Get<MenuItem>(f.Day, "pmuNewNote").PerformClick();
			Ui.Pump();
			short idx = SelectedIndex();
			int id = int.Parse(f.MDay.get_AppointKeyID(idx));
			AppointmentRow a = f.Stored(id);
			Assert.True(a.IsTextNoteBool);
			Assert.Equal("Staff meeting", a.Comments);
			Assert.Equal(f.Bo.ResId, a.ResId);
			Assert.Equal(day.AddHours(8), a.StartTime);
			Assert.Equal(day.AddHours(8.5), a.EndTime);
			Assert.Equal("Staff meeting", f.MDay.get_AppointText(idx));
			// With a note selected, the booked-status command is not enabled.
			Assert.Equal(0, (int)(f.Day.GetState() & Jalrino.AdCalV2.MainGui.EditState.StatBookedEnabled));

			Ui.OnDialog<NoteForm>(delegate(NoteForm form) {
				Assert.Equal("Staff meeting", form.Notes);
				form.Notes = "Staff meeting at nine";
				form.DialogResult = DialogResult.OK;
			});
			// Enter on the selected note opens the NoteForm, already holding the stored text.
			f.Key(Keys.Enter);
			Assert.Equal("Staff meeting at nine", f.Stored(id).Comments);
			Assert.Equal("Staff meeting at nine", f.MDay.get_AppointText(f.Index(id)));

			// Escape clears the selection, so it is set again before deleting.
			f.Key(Keys.Escape);
			Assert.Equal(0, f.MDay.AppointSelect);
			f.MDay.AppointSelect = f.Index(id);
			Ui.Answer(DialogResult.Yes);
			f.Day.DeleteSelectedItem();
			Assert.Null(f.Stored(id));
			Assert.Equal(-1, f.Index(id));
			NoUnexpectedDialog();
		}

		uint BackColor(short idx)
		{
			// The private appts list starts at 0 while grid indexes start at 1, hence idx - 1.
			object item = Ui.Get<System.Collections.IList>(f.MDay, "appts")[idx - 1];
			return (uint)Ui.Get<uint?>(item, "BackColor");
		}

		uint StatusColor(AppStatusType status)
		{
			using(AdCalDb db = new AdCalDb())
			{
				// Each status keeps its colour as an RGB string, which is converted to the uint
				// the grid items hold.
				return Jalrino.AdCalV2.Util.ColorConverter.RGBStringToUInt(db.AppStatusCollection.GetByPrimaryKey((int)status).Color);
			}
		}

		[Fact]
		public void TheStatusBookedArrivedMissedIsSetWithItsColour()
		{
			DateTime day = f.Show(11);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(9), 30, f.Eva);
			f.Day.LoadCurrentDay();
			short idx = f.Index(appt.AppId);
			f.MDay.AppointSelect = idx;
			Assert.Equal(StatusColor(AppStatusType.Booked), BackColor(idx));
			// A booked appointment reports the booked-status command as checked.
			Assert.NotEqual(0, (int)(f.Cal.GetState() & Jalrino.AdCalV2.MainGui.EditState.StatBookedChecked));

			// The Arrived menu item stores the status, puts it in the grid item's data and
			// recolours the item.
			Ui.Get<MenuItem>(f.Day, "pmuStatusArrived").PerformClick();
			Assert.Equal((int)AppStatusType.Arrived, f.Stored(appt.AppId).AppStatId);
			Assert.Equal((int)AppStatusType.Arrived, f.MDay.get_AppointData(idx));
			Assert.Equal(StatusColor(AppStatusType.Arrived), BackColor(idx));
			Assert.NotEqual(0, (int)(f.Cal.GetState() & Jalrino.AdCalV2.MainGui.EditState.StatArrivedChecked));

			// Setting a status in code works like the menu, and Missed must have a colour
			// different from Arrived.
			f.Cal.SetSelectedApptStatus((int)AppStatusType.Missed);
			Assert.Equal((int)AppStatusType.Missed, f.Stored(appt.AppId).AppStatId);
			Assert.Equal(StatusColor(AppStatusType.Missed), BackColor(idx));
			Assert.NotEqual(StatusColor(AppStatusType.Arrived), StatusColor(AppStatusType.Missed));

			// a delivered reminder colours the task bar (not black)
			AppointmentRow sms = f.Booked(f.Bo, day.AddHours(10), 30, f.Eva);
			// A delivered SMS status is saved on the second booking; after the reload its grid
			// item has a non-zero TaskBarColor.
			sms.SmsStatus = (int)SmsMtaMessageStatus.Delivered;
			using(AdCalDb db = new AdCalDb()) { db.AppointmentCollection.Save(sms); }
			f.Day.LoadCurrentDay();
			object item = Ui.Get<System.Collections.IList>(f.MDay, "appts")[f.Index(sms.AppId) - 1];
			Assert.NotEqual(0u, (uint)Ui.Get<uint?>(item, "TaskBarColor"));
			NoUnexpectedDialog();
		}

		[Fact]
		public void TheToolbarSearchFindsBookedAppointmentsAndStepsThroughTheHits()
		{
			CustomerRow olle = new CustomerRow();
			olle.NameProperCase = "Olle Ost" + f.Stamp;
			olle.MobilePhone = "0733" + f.Stamp;
			olle.HomePhone = "";
			using(AdCalDb db = new AdCalDb()) { db.CustomerCollection.Save(olle); }
			DateTime day = f.Show(1);
			// Two bookings 12 and 13 days ahead, the second on the second group's resource, so
			// stepping through the hits must change both day and group.
			AppointmentRow first = f.Booked(f.Anna, DateTime.Today.AddDays(12).AddHours(9), 30, olle);
			AppointmentRow second = f.Booked(f.Cid, DateTime.Today.AddDays(13).AddHours(10), 30, olle);
			ListView list = Ui.Get<ListView>(Ui.Get<Control>(f.Cal, "searchApptCollectionEditor"), "lvCollection");

			// A search by mobile, by lowercase name and by mixed case each finds both bookings.
			f.Cal.SearchAppointments("0733" + f.Stamp);
			Assert.True(f.Cal.IsApptSearchResultActive);
			Assert.Equal(2, list.Items.Count);
			f.Cal.SearchAppointments("olle ost" + f.Stamp);
			Assert.Equal(2, list.Items.Count);
			f.Cal.SearchAppointments("Olle ost" + f.Stamp);
			Assert.Equal(2, list.Items.Count);
			// Selecting each hit, the later one first, takes the calendar to that hit's day and
			// group and selects the appointment in the grid.
			foreach(AppointmentRow hit in new AppointmentRow[] { second, first })
			{
				foreach(ListViewItem item in list.Items)
					item.Selected = ((AppointmentRow)item.Tag).AppId == hit.AppId;
				System.Threading.Thread.Sleep(300);
				Ui.Pump();
				Assert.Equal(hit.StartTime.Date, f.Cal.CurrentDay.Date);
				Assert.Equal(hit.Resource.CalGrpId, f.Cal.CurrentCalGroup.CalGrpId);
				Assert.Equal(f.Index(hit.AppId), f.MDay.AppointSelect);
			}
			f.Cal.ClearSearchAppointments();
			Assert.False(f.Cal.IsApptSearchResultActive);
			NoUnexpectedDialog();
		}

		[Fact]
		public void TheDaysScheduleIsPrintedForAllOrOneResource()
		{
			DateTime day = f.Show(14);
			f.Booked(f.Bo, day.AddHours(9), 30, f.Eva);
			f.Day.LoadCurrentDay();
			Ui.OnDialog<PrintScheduleForm>(delegate(PrintScheduleForm form) {
				// Printing for a single resource limits the print columns to that resource's
				// column and puts its name in the title.
				Ui.Get<RadioButton>(form, "rbSelectedResource").Checked = true;
				ComboBox res = Ui.Get<ComboBox>(form, "cmbSelectedResource");
				for(int i = 0; i < res.Items.Count; i++)
					if(((ResourceRow)res.Items[i]).ResId == f.Bo.ResId) res.SelectedIndex = i;
				Ui.Get<Button>(form, "btnOk").PerformClick();
			});
			f.Cal.PrintSelection();
			Assert.Equal(f.Column(f.Bo), f.MDay.PrintColumnStart);
			Assert.Equal(f.Column(f.Bo), f.MDay.PrintColumnEnd);
			Assert.Contains(f.Bo.Name, f.MDay.PrintTitle);

			// Plain OK prints all columns from 1 to HeaderCount, and the title then carries no
			// resource name.
			Ui.OnDialog<PrintScheduleForm>(delegate(PrintScheduleForm form) { Ui.Get<Button>(form, "btnOk").PerformClick(); });
			f.Cal.PrintSelection();
			Assert.Equal(1, f.MDay.PrintColumnStart);
			Assert.Equal(f.HeaderCount(), f.MDay.PrintColumnEnd);
			Assert.DoesNotContain(f.Bo.Name, f.MDay.PrintTitle);
			NoUnexpectedDialog();
		}

		void Remote(ApptRemoteEventData.ApptEventType type, DateTime day, int calGrpId, int apptId)
		{
			// Feeds an event as another calendar would send it straight into the private handler:
			// its kind, the day and group it concerns, and the appointment id.
			RemoteEventEventArgs e = new RemoteEventEventArgs();
			e.data = new ApptRemoteEventData(type, day, calGrpId, apptId);
			Ui.Call(f.Cal, "remoteEventClient_RemoteEvent", null, e);
			Ui.Pump();
		}

		[Fact]
		public void AChangeInAnotherCalendarAppearsInThisOne()
		{
			DateTime day = f.Show(15);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(14), 30, f.Eva);
			// The booking is stored but not loaded. The Added event makes the view fetch and show
			// it.
			Remote(ApptRemoteEventData.ApptEventType.AppointmentAdded, day, f.Group.CalGrpId, appt.AppId);
			short idx = f.Index(appt.AppId);
			Assert.NotEqual(-1, idx);
			Assert.Contains(f.Eva.NameProperCase, f.MDay.get_AppointText(idx));

			appt.StartTime = day.AddHours(15);
			appt.EndTime = day.AddHours(16);
			using(AdCalDb db = new AdCalDb()) { db.AppointmentCollection.Save(appt); }
			Remote(ApptRemoteEventData.ApptEventType.AppointmentChanged, day, f.Group.CalGrpId, appt.AppId);
			// After the Changed event the grid shows 15:00 to 16:00 as minutes 900 and 960.
			Assert.Equal(900, f.MDay.get_AppointTimeStart(f.Index(appt.AppId)));
			Assert.Equal(960, f.MDay.get_AppointTimeEnd(f.Index(appt.AppId)));

			Remote(ApptRemoteEventData.ApptEventType.AppointmentRemoved, day, f.Group.CalGrpId, appt.AppId);
			Assert.Equal(-1, f.Index(appt.AppId));
			NoUnexpectedDialog();
		}

		[Fact]
		public void ARemoteEventOfAnotherDayOrGroupLeavesTheCalendarAlone()
		{
			DateTime day = f.Show(16);
			AppointmentRow other = f.Booked(f.Anna, day.AddDays(1).AddHours(9), 30, f.Eva);
			// An event for the next day, or for the second group while the first is shown, adds
			// nothing to the grid.
			Remote(ApptRemoteEventData.ApptEventType.AppointmentAdded, day.AddDays(1), f.Group.CalGrpId, other.AppId);
			Assert.Equal(-1, f.Index(other.AppId));
			AppointmentRow cid = f.Booked(f.Cid, day.AddHours(9), 30, f.Eva);
			Remote(ApptRemoteEventData.ApptEventType.AppointmentAdded, day, f.Group2.CalGrpId, cid.AppId);
			Assert.Equal(-1, f.Index(cid.AppId));
			NoUnexpectedDialog();
		}

		[Fact]
		public void SavingOutsideTheWorkHoursAsksFirst()
		{
			DateTime day = f.Show(17);
			f.WorkDay(f.Anna, day);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(10), 30, f.Eva);
			f.Day.LoadCurrentDay();
			short col = f.Column(f.Anna);
			System.Collections.Generic.List<string> asked = new System.Collections.Generic.List<string>();
			// Work hours are 08:00 to 17:00. Dragging the 10:00 start to 17:00 brings up one
			// question, answered No, so nothing is saved and the grid still shows minute 600.
			Ui.Answer(DialogResult.No, asked);
			f.Drag(col, 10 * 60, col, 17 * 60);
			Assert.Single(asked);
			Assert.Equal(day.AddHours(10), f.Stored(appt.AppId).StartTime);
			Assert.Equal(600, f.MDay.get_AppointTimeStart(f.Index(appt.AppId)));

			// A move to 11:00, inside the hours, saves without asking.
			f.Drag(col, 10 * 60, col, 11 * 60);
			Assert.Single(asked);
			Assert.Equal(day.AddHours(11), f.Stored(appt.AppId).StartTime);

			// The second resource has no schedule that day. Moving there asks again, and Yes saves
			// the move.
			Ui.Answer(DialogResult.Yes, asked);
			f.Drag(f.Column(f.Anna), 11 * 60, f.Column(f.Bo), 11 * 60);
			Assert.Equal(2, asked.Count);
			Assert.Equal(f.Bo.ResId, f.Stored(appt.AppId).ResId);
			NoUnexpectedDialog();
		}

		[Fact]
		public void TheAppointmentTimesAreCheckedBeforeSaving()
		{
			DateTime day = f.Show(18);
			f.WorkDay(f.Anna, day);
			AppointmentRow appt = f.Booked(f.Anna, day.AddHours(10), 30, f.Eva);
			f.Day.LoadCurrentDay();
			f.MDay.AppointSelect = f.Index(appt.AppId);
			System.Collections.Generic.List<string> warned = new System.Collections.Generic.List<string>();
			bool saved = true;
			Ui.OnDialog<AppointmentForm>(delegate(AppointmentForm form) {
				Control rowEditor = Ui.Get<Control>(Ui.Get<AppointmentEditor>(form, "apptEditor"), "apptRowEditor");
				// An early morning time, an end before its start, and a zero length. Each attempt
				// must produce one warning.
				string[][] wrong = { new string[] { "04:30", "05:30" }, new string[] { "11:00", "10:30" }, new string[] { "11:00", "11:00" } };
				foreach(string[] times in wrong)
				{
					Ui.Get<Control>(rowEditor, "tedStart").Text = times[0];
					Ui.Get<Control>(rowEditor, "tedEnd").Text = times[1];
					// A new Answer is registered for every attempt, because each one handles a
					// single box. It is registered before OK is clicked.
					Ui.Answer(DialogResult.OK, warned);
					Ui.Get<Button>(form, "btnOk").PerformClick();
					Ui.Pump();
				}
				// After the three refusals nothing is saved. Cancel closes the dialog, and the
				// stored times stay 10:00 to 10:30.
				saved = form.SavedAppt;
				form.DialogResult = DialogResult.Cancel;
			});
			f.Day.CreateNewOrEditSelectedAppt();
			Assert.False(saved);
			Assert.Equal(3, warned.Count);
			Assert.Equal(day.AddHours(10), f.Stored(appt.AppId).StartTime);
			Assert.Equal(day.AddHours(10.5), f.Stored(appt.AppId).EndTime);
			NoUnexpectedDialog();
		}
	}
}
