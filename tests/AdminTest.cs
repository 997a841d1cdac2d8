/*
 * Drives the administration windows against the test database with xUnit facts that open real
 * forms modally and script them as a user would. AdminUi's 100 ms Windows Forms timer polls the
 * open forms on every tick. Message boxes get the current Answer and their captions are collected.
 * The one awaited form type gets its delegate on each tick until the delegate returns true. A test
 * calls Expect before the action that opens the dialog, because that action blocks in a nested
 * modal loop until the dialog closes, and checks stored rows through AdCalDb only after the
 * windows have closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Jalrino.AdCalV2.Admin;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using LorroDor.CustomControl;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Works an admin window as a user does: a script runs inside the window's modal loop and does
	/// what its menu does; the dialogs it opens get the action expected for them, and message boxes
	/// get Answer (their captions are noted). After two minutes all is closed (boxes answered No).
	/// </summary>
	internal class AdminUi : IDisposable
	{
		/// <summary>
		/// A Windows Forms timer ticks on the UI thread inside whatever modal loop is running, so
		/// Tick still reaches forms opened with ShowDialog while the script that opened them is
		/// blocked.
		/// </summary>
		private readonly Timer timer = new Timer();
		/// <summary>
		/// Fixed when the object is built: past this point Tick winds every window up, so a stuck
		/// test ends on its assertions instead of hanging.
		/// </summary>
		private readonly DateTime deadline = DateTime.Now.AddMinutes(2);
		/// <summary>
		/// The simple type name of the form to act on, or null once act has returned true. Forms of
		/// that type are then left alone until Expect is called again.
		/// </summary>
		private string expected;
		private Func<Form, bool> act;
		/// <summary>
		/// Guards against re-entry: act may open a modal dialog whose loop runs further ticks
		/// before act returns.
		/// </summary>
		private bool busy;
		/// <summary>
		/// Given to every message box seen before the deadline; tests switch it between steps, for
		/// example to Yes just before a delete.
		/// </summary>
		public DialogResult Answer = DialogResult.OK;
		public readonly List<string> Messages = new List<string>();

		public AdminUi()
		{
			timer.Interval = 100;
			timer.Tick += new EventHandler(Tick);
			timer.Start();
		}

		/// <summary>
		/// The next shown T gets act, every tick until act returns true (done).
		/// </summary>
		public void Expect<T>(Func<T, bool> act) where T : Form
		{
			// A later Expect replaces a pending one, so only one form type is awaited at a time.
			expected = typeof(T).Name;
			// Wrapped so Tick can call it with a plain Form; Tick calls it only for a form whose
			// type name equals expected.
			this.act = delegate(Form f) { return act((T)f); };
		}

		private void Tick(object sender, EventArgs e)
		{
			// Copied first because closing a form inside the loop changes Application.OpenForms.
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				// Hidden forms, such as an owner under a modal dialog, are never acted on.
				if (!f.Visible || f.IsDisposed)
					continue;
				// Past the deadline, boxes are answered No and other forms are closed. Every
				// nested modal loop then unwinds.
				if (DateTime.Now > deadline && f.GetType().Name == "MessageBoxForm")
					f.DialogResult = DialogResult.No;
				else if (DateTime.Now > deadline)
					f.Close();
				else if (f.GetType().Name == "MessageBoxForm")
				{
					// The caption is what tests compare, in the order the boxes appeared.
					Messages.Add(f.Text);
					f.DialogResult = Answer;
				}
				else if (f.GetType().Name == expected && !busy)
				{
					// Set before act so a tick raised from a loop that act opens skips this form.
					busy = true;
					try
					{
						// Only true ends the waiting; false leaves act to run again on the next
						// tick.
						if (act(f))
							expected = null;
					}
					finally
					{
						// Reset even when act throws, so a failing act does not block every later
						// tick.
						busy = false;
					}
				}
			}
		}

		/// <summary>
		/// Shows window modally, runs script in it, then closes it; a failure in the script is thrown here.
		/// </summary>
		public static void Run(Form window, MethodInvoker script)
		{
			ExceptionDispatchInfo failure = null;
			// Runs the script after the window is displayed and inside ShowDialog's own loop, so
			// dialogs it opens are nested loops the AdminUi timer can drive.
			window.Shown += delegate {
				window.BeginInvoke((MethodInvoker)delegate {
					// Close in finally ends ShowDialog whether the script passes or fails.
					try { script(); }
					catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
					finally { window.Close(); }
				});
			};
			// Blocks until the script, or the AdminUi deadline, closes the window.
			window.ShowDialog();
			// Rethrows the captured failure on the test thread with its original stack trace,
			// after the modal loop has ended.
			if (failure != null)
				failure.Throw();
		}

		public static void Type(Control parent, string name, string text)
		{
			// Setting Text raises TextChanged but not Validating or Validated; Leave is used where
			// a field's Validated handlers must run.
			UiDriver.Find(parent, name).Text = text;
		}

		/// <summary>
		/// Clicks after the tick (the click may open a dialog of its own), once the button is
		/// enabled and no message box is open, as a user would.
		/// </summary>
		public static void Click(Form f, string button)
		{
			// The cast throws if the named control is not a Button.
			Button b = (Button)UiDriver.Find(f, button);
			// A separate 50 ms timer lets Click return at once. The calling act delegate can then
			// finish and clear busy before the click opens a dialog of its own.
			Timer wait = new Timer();
			wait.Interval = 50;
			wait.Tick += delegate {
				// Waits while any message box is visible, so a click never comes before a pending
				// box has been answered.
				foreach (Form open in Application.OpenForms)
					if (open.GetType().Name == "MessageBoxForm" && open.Visible)
						return;
				// A disabled button is waited on only while its form is not disposed.
				if (!b.Enabled && !f.IsDisposed)
					return;
				// Stopped before PerformClick: the click may run a modal loop, and a live timer
				// would tick again in it and click a second time.
				wait.Stop();
				wait.Dispose();
				b.PerformClick();
			};
			wait.Start();
		}

		/// <summary>
		/// Leaves a field: its Validated handlers run.
		/// </summary>
		public static void Leave(Control c)
		{
			// Calls the protected OnValidated directly, which raises Validated without moving
			// focus; Validating is not raised.
			Ui.Call(c, "OnValidated", EventArgs.Empty);
		}

		public static ListView List(Control editor)
		{
			return Ui.Get<ListView>(editor, "lvCollection");
		}

		/// <summary>
		/// Selects the list row of the row with the given id (property idName), as a click on it does.
		/// </summary>
		public static void Select(Control editor, string idName, int id)
		{
			foreach (ListViewItem item in List(editor).Items)
			{
				// Each item's Tag holds a row object. The id property is read by name and cast to
				// int, so idName must name an int property.
				if ((int)item.Tag.GetType().GetProperty(idName).GetValue(item.Tag, null) == id)
				{
					item.Selected = true;
					return;
				}
			}
			// Thrown when no listed row has the id.
			throw new ArgumentException(idName + " " + id + " is not listed");
		}

		public void Dispose()
		{
			// Ends all driving: dialogs still open after this get no more answers.
			timer.Stop();
			timer.Dispose();
		}
	}

	/// <summary>
	/// Administration (the Admin menu and Tools > Settings): staff with work schedules and services,
	/// the resource card, services, calendar tabs and the signatures, on the test database.
	/// </summary>
	public class AdminTest
	{
		/// <summary>
		/// The staff editor once its work schedule is in the grid.
		/// </summary>
		private static ResourceRowEditor Loaded(ResourceEditForm f)
		{
			// Returns null while the private loadingSchedule flag is set or the grid is still
			// empty; act delegates return false then and retry on the next tick.
			ResourceRowEditor editor = Ui.Get<ResourceRowEditor>(f, "resourceRowEditorControl1");
			if (Ui.Get<bool>(editor, "loadingSchedule") || Grid(editor).DataRows.Count == 0)
				return null;
			return editor;
		}

		private static CDataGrid Grid(ResourceRowEditor editor)
		{
			return Ui.Get<CDataGrid>(editor, "workSchedGrid");
		}

		private static void SelectGroup(Control editor, int calGrpId)
		{
			ComboBox groups = (ComboBox)UiDriver.Find(editor, "cbCalGrp");
			// Leaves the selection as it was when no group has the id.
			for (int i = 0; i < groups.Items.Count; i++)
				if (((CalendarGroupRow)groups.Items[i]).CalGrpId == calGrpId)
					groups.SelectedIndex = i;
		}

		private static ResourceRow Resource(int resId)
		{
			// A fresh AdCalDb reads the stored state, not the form's copy of the row; a deleted
			// row reads as null.
			using (AdCalDb db = new AdCalDb())
			{
				return db.ResourceCollection.GetByPrimaryKey(resId);
			}
		}

		[Fact]
		public void StaffAreAddedEditedAndDeletedInTheStaffWindow()
		{
			// A new calendar group and random texts keep these names apart from rows left by
			// earlier runs, since duplicates are refused.
			int calGrpId = DbData.NewCalendarGroup();
			string name = "Anna" + DbData.Text(6), shortName = DbData.Text(8), signature = DbData.Text(5);
			ResourceRow added = null;
			string listedName = null;
			List<string> messages;
			using (AdminUi ui = new AdminUi())
			using (ResourceAdmin admin = new ResourceAdmin())
			{
				Control staff = Ui.Get<Control>(admin, "resourceCollectionEditor1");
				AdminUi.Run(admin, delegate {
					// Set before RaiseNewRowEvent, which opens the edit dialog modally and returns
					// only after it closes.
					ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
						if (Loaded(f) == null)
							return false;
						AdminUi.Type(f, "txtName", name);
						AdminUi.Type(f, "txtShortName", shortName);
						AdminUi.Type(f, "txtSecSignature", signature);
						AdminUi.Type(f, "txtMobilePhone", "0701234567");
						SelectGroup(f, calGrpId);
						((CheckBox)UiDriver.Find(f, "chbUseDefaultApptLengt")).Checked = true;
						((ComboBox)UiDriver.Find(f, "cbDefaultApptLength")).SelectedItem = 45;
						AdminUi.Click(f, "btnOk");
						return true;
					});
					Ui.Call(admin, "RaiseNewRowEvent");
					// After the dialog closes, the editor has the new row selected.
					added = (ResourceRow)((Jalrino.AdCalV2.Editor.CollectionEditor)staff).GetSelectedRow();

					ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
						if (Loaded(f) == null)
							return false;
						Assert.Equal(name, UiDriver.Find(f, "txtName").Text);
						AdminUi.Type(f, "txtName", name + "B");
						AdminUi.Click(f, "btnOk");
						return true;
					});
					// Opens the selected row, the one just added, for the rename.
					Ui.Call(admin, "RaiseOpenRowEvent");
					// Read while the window is still open, so it shows the list as refreshed after
					// the edit.
					listedName = AdminUi.List(staff).SelectedItems[0].Text;
				});
				messages = ui.Messages;
			}
			// Any validation or error box would have been captured here.
			Assert.Empty(messages);
			ResourceRow stored = Resource(added.ResId);
			Assert.Equal(name + "B", stored.Name);
			Assert.Equal(name + "B", listedName);
			Assert.Equal(shortName, stored.ShortName);
			Assert.Equal(signature, stored.SecSignature);
			Assert.Equal("0701234567", stored.MobilePhone);
			Assert.Equal(calGrpId, stored.CalGrpId);
			Assert.Equal(45, stored.DefaultApptLength);
			// The test never ticks this, so it is expected as the new row's default.
			Assert.True(stored.ShowInCalBool);

			// delete: the toolbar's question, then the warning that all is deleted, both answered Yes
			List<string> asked = null;
			using (AdminUi ui = new AdminUi())
			using (ResourceAdmin admin = new ResourceAdmin())
			{
				Control staff = Ui.Get<Control>(admin, "resourceCollectionEditor1");
				// Yes answers both confirmation boxes of the delete.
				ui.Answer = DialogResult.Yes;
				AdminUi.Run(admin, delegate {
					AdminUi.Select(staff, "ResId", added.ResId);
					Ui.Call(admin, "DeleteSelectedRow");
				});
				asked = ui.Messages;
			}
			// Exactly these two boxes, in this order.
			Assert.Equal(new string[] { "Delete \"" + name + "B\"", "Confirm the permanent deletion of \"" + name + "B\"" }, asked.ToArray());
			Assert.Null(Resource(added.ResId));
		}
		private static Xceed.Grid.DataRow Day(CDataGrid grid, DateTime day)
		{
			foreach (Xceed.Grid.DataRow row in grid.DataRows)
				if ((DateTime)row.Cells["Day"].Value == day)
					return row;
			// Thrown when the day is not in the loaded schedule.
			throw new ArgumentException(day + " is not in the grid");
		}

		private static WorkScheduleRow Stored(int resId, DateTime day)
		{
			using (AdCalDb db = new AdCalDb())
			{
				WorkScheduleRow[] rows = db.WorkScheduleCollection.GetResourceDaySchedule(resId, day);
				// The first stored row of the day, or null when none is stored.
				return rows.Length == 0 ? null : rows[0];
			}
		}

		[Fact]
		public void AYearsWorkScheduleIsCreatedEditedInTheGridAndSaved()
		{
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			// Next year, so the test switches the year box. It also stays clear of today's rest of
			// year, which a new schedule fills.
			int year = DateTime.Now.Year + 1;
			DateTime newYear = new DateTime(year, 1, 1), epiphany = new DateTime(year, 1, 6), monday = new DateTime(year, 1, 7);
			// Finds the first Monday on or after the 7th: if the 7th is a Thursday, monday is the
			// 11th, sunday the 10th and tuesday the 12th.
			while (monday.DayOfWeek != DayOfWeek.Monday)
				monday = monday.AddDays(1);
			DateTime sunday = monday.AddDays(-1), tuesday = monday.AddDays(1);
			string newYearDesc = null;
			bool sundayWorking = true, mondayWorking = false;
			string mondayStart = null;
			// Remembers that the year has been switched, because this delegate runs again on later
			// ticks.
			int phase = 0;
			using (AdminUi ui = new AdminUi())
			using (ResourceEditForm form = new ResourceEditForm())
			{
				form.Row = res;
				ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
					ResourceRowEditor editor = Loaded(f);
					if (editor == null)
						return false;
					CDataGrid grid = Grid(editor);
					if (phase == 0)
					{
						// the year list: this year, then the next
						phase = 1;
						((ComboBox)UiDriver.Find(f, "cmbYear")).SelectedIndex = 1;
						// False keeps the delegate expected until the grid has reloaded the other
						// year.
						return false;
					}
					// The first row is newYear only once next year's schedule has loaded.
					if ((DateTime)grid.DataRows[0].Cells["Day"].Value != newYear)
						return false;
					// Captured before any edit: the generated values for a holiday, a Sunday and a
					// weekday.
					newYearDesc = (string)Day(grid, newYear).Cells["HolidayDesc"].Value;
					sundayWorking = (bool)Day(grid, sunday).Cells["IsWorking"].Value;
					mondayWorking = (bool)Day(grid, monday).Cells["IsWorking"].Value;
					mondayStart = (string)Day(grid, monday).Cells["StartTimeAsString"].Value;

					Xceed.Grid.DataRow mon = Day(grid, monday);
					// Edited as text through the cell's string column, as a user types it.
					mon.Cells["StartTimeAsString"].Value = "09:00";
					mon.Cells["HasBreakBool"].Value = true;
					// A holiday made a working day; it is expected in the database afterwards.
					Day(grid, epiphany).Cells["IsWorking"].Value = true;
					// the Monday copied once onto the Tuesday after it, on the work schedule's tab
					((TabControl)UiDriver.Find(f, "tabControl1")).SelectedTab = (TabPage)UiDriver.Find(f, "tpWorkSchedule");
					// The grid's inner DataGridView, read from its private field. Only Monday's
					// row is selected so the copy applies to it alone.
					DataGridView view = Ui.Get<DataGridView>(grid, "view");
					view.ClearSelection();
					view.Rows[mon.Index].Selected = true;
					// Each click waits on its own timer, so this delegate returns first. The copy
					// click is scheduled before OK.
					AdminUi.Click(f, "btnCopyOnce");
					AdminUi.Click(f, "btnOk");
					return true;
				});
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				Assert.Empty(ui.Messages);
			}
			Assert.Equal("New Year's Day", newYearDesc);
			Assert.False(sundayWorking);
			Assert.True(mondayWorking);
			// The default start formatted in the current culture, as the string column shows it.
			Assert.Equal(new DateTime(1, 1, 1, 8, 0, 0).ToShortTimeString(), mondayStart);

			// the day view's working hours come from these rows
			Assert.Null(Stored(res.ResId, newYear));
			Assert.Null(Stored(res.ResId, sunday));
			Assert.NotNull(Stored(res.ResId, epiphany));
			foreach (DateTime day in new DateTime[] { monday, tuesday })
			{
				WorkScheduleRow stored = Stored(res.ResId, day);
				Assert.Equal(day.AddHours(9), stored.StartTime);
				Assert.Equal(day.AddHours(17), stored.EndTime);
				Assert.True(stored.HasBreakBool);
				Assert.Equal(day.AddHours(12), stored.BreakStart);
			}
		}

		[Fact]
		public void TheServicesAStaffMemberGivesKeepTheirOwnPriceAndTime()
		{
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			// Saved directly with a default price of 300 and time of 30, so the form's per-staff
			// fields start from these.
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Massage " + DbData.Text(6);
			trt.DefaultPrice = 300;
			trt.DefaultTime = 30;
			using (AdCalDb db = new AdCalDb())
			{
				db.TreatmentCollection.Save(trt);
			}
			string shownPrice = null;
			using (AdminUi ui = new AdminUi())
			using (ResourceEditForm form = new ResourceEditForm())
			{
				form.Row = res;
				ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
					if (Loaded(f) == null)
						return false;
					CheckedListBox services = (CheckedListBox)UiDriver.Find(f, "lbTreatments");
					int i = 0;
					// Throws once past the end if the new service is not listed.
					while (((TreatmentRow)services.Items[i]).TrtId != trt.TrtId)
						i++;
					services.SelectedIndex = i;
					// Selecting and checking the service shows its per-staff price and time
					// fields.
					services.SetItemChecked(i, true);
					shownPrice = UiDriver.Find(f, "txtTreatmentPrice").Text;
					AdminUi.Type(f, "txtTreatmentPrice", "450");
					// Leave after each field runs its Validated handlers before the next field and
					// OK.
					AdminUi.Leave(UiDriver.Find(f, "txtTreatmentPrice"));
					AdminUi.Type(f, "txtTreatmentTime", "40");
					AdminUi.Leave(UiDriver.Find(f, "txtTreatmentTime"));
					AdminUi.Click(f, "btnOk");
					return true;
				});
				Assert.Equal(DialogResult.OK, form.ShowDialog());
				Assert.Empty(ui.Messages);
			}
			Assert.Equal(300m, decimal.Parse(shownPrice));
			using (AdCalDb db = new AdCalDb())
			{
				ResourceTreatmentRow given = db.ResourceTreatmentCollection.GetByPrimaryKey(res.ResId, trt.TrtId);
				Assert.Equal(450m, given.Price);
				Assert.Equal(40, given.TrtTime);
				// The per-staff price does not change the service's own default.
				Assert.Equal(300m, db.TreatmentCollection.GetByPrimaryKey(trt.TrtId).DefaultPrice);
			}
		}

		[Fact]
		public void TheResourceCardShowsTheScheduleAndServicesButNotTheDetails()
		{
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			// Tomorrow, which the generated schedule for the rest of the year contains in most
			// cases.
			DateTime day = DateTime.Today.AddDays(1);
			ArrayList tabs = new ArrayList();
			DialogResult result;
			using (AdminUi ui = new AdminUi())
			{
				ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
					ResourceRowEditor editor = Loaded(f);
					if (editor == null)
						return false;
					// Records the tab names to show the card has only the schedule and services
					// tabs.
					foreach (TabPage page in ((TabControl)UiDriver.Find(f, "tabControl1")).TabPages)
						tabs.Add(page.Name);
					Day(Grid(editor), day).Cells["EndTimeAsString"].Value = "15:30";
					Day(Grid(editor), day).Cells["IsWorking"].Value = true;
					AdminUi.Click(f, "btnOk");
					return true;
				});
				// ShowResource opens the edit form modally and returns its DialogResult, so the
				// Expect above must already be set.
				result = new Jalrino.AdCalV2.DayCal.ResourceModel(new AxMULTIDAYLib.AxctMDay()).ShowResource(res);
				Assert.Empty(ui.Messages);
			}
			Assert.Equal(DialogResult.OK, result);
			Assert.Equal(new string[] { "tpWorkSchedule", "tpTreatments" }, tabs.ToArray());
			// The 15:30 typed into the grid is stored as day plus 15.5 hours.
			Assert.Equal(day.AddHours(15.5), Stored(res.ResId, day).EndTime);
			// The details were not editable, so the name stays as created.
			Assert.Equal(res.Name, Resource(res.ResId).Name);
		}
		[Fact]
		public void AScheduleThatFailsToLoadIsReportedAndItsFieldsComeBack()
		{
			// no staff member in the card: loading the schedule fails on its worker thread
			bool check = Control.CheckForIllegalCrossThreadCalls, enabled = false;
			int ticks = 0;
			List<string> messages;
			// Static and process-wide: with it on, a control touched from the worker thread
			// throws. It is restored in finally.
			Control.CheckForIllegalCrossThreadCalls = true;
			try
			{
				using (AdminUi ui = new AdminUi())
				using (ResourceEditForm form = new ResourceEditForm())
				{
					ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
						// Waits while loading, but at most 50 ticks, about five seconds at 100 ms.
						if (Ui.Get<bool>(Ui.Get<ResourceRowEditor>(f, "resourceRowEditorControl1"), "loadingSchedule") && ++ticks < 50)
							return false;
						enabled = UiDriver.Find(f, "gbFilter").Enabled;
						// Setting DialogResult closes the modal form.
						f.DialogResult = DialogResult.Cancel;
						return true;
					});
					form.ShowDialog();
					messages = ui.Messages;
				}
			}
			finally
			{
				Control.CheckForIllegalCrossThreadCalls = check;
			}
			// The failure is reported by exactly one box captioned Error.
			Assert.Equal(new string[] { "Error" }, messages.ToArray());
			Assert.True(enabled);
		}

		private static TreatmentRow Service(int trtId)
		{
			using (AdCalDb db = new AdCalDb())
			{
				return db.TreatmentCollection.GetByPrimaryKey(trtId);
			}
		}

		/// <summary>
		/// Types a service into its edit dialog and clicks OK.
		/// </summary>
		private static bool TypeService(TreatmentEditForm f, string description, string time, string price)
		{
			AdminUi.Type(f, "txtDescription", description);
			AdminUi.Type(f, "txtDefaultTime", time);
			AdminUi.Type(f, "txtDefaultPrice", price);
			AdminUi.Click(f, "btnOk");
			// True lets callers end an act delegate with this call.
			return true;
		}

		[Fact]
		public void ServicesAreAddedEditedAndDeletedAndTheirDescriptionIsUnique()
		{
			string description = "Pedicure " + DbData.Text(6);
			TreatmentRow added = null;
			string[] defaults = null;
			int listed = -1;
			List<string> messages;
			using (AdminUi ui = new AdminUi())
			using (TreatmentAdmin admin = new TreatmentAdmin())
			{
				Control services = Ui.Get<Control>(admin, "treatmentCollectionEditor1");
				AdminUi.Run(admin, delegate {
					ui.Expect<TreatmentEditForm>(delegate(TreatmentEditForm f) {
						// The defaults shown for a new service before anything is typed.
						defaults = new string[] { UiDriver.Find(f, "txtDefaultTime").Text, UiDriver.Find(f, "txtDefaultPrice").Text };
						return TypeService(f, description, "50", "520");
					});
					Ui.Call(admin, "RaiseNewRowEvent");
					added = (TreatmentRow)((Jalrino.AdCalV2.Editor.CollectionEditor)services).GetSelectedRow();

					// the same description again: told, the dialog stays open until cancelled (and
					// the typing not saved)
					ui.Answer = DialogResult.No;
					ui.Expect<TreatmentEditForm>(delegate(TreatmentEditForm f) {
						// Tag marks this dialog: the first tick types and clicks OK, and later
						// ticks wait for the box.
						if (f.Tag == null)
						{
							f.Tag = "typed";
							// The negated true keeps the delegate expected. Upper case tests that
							// the duplicate check ignores case.
							return !TypeService(f, description.ToUpper(), "10", "100");
						}
						// Cancels only after the box has been seen.
						if (ui.Messages.Count == 0)
							return false;
						AdminUi.Click(f, "btnCancel");
						return true;
					});
					Ui.Call(admin, "RaiseNewRowEvent");
					// Compared with the stored count below, showing the cancelled dialog saved
					// nothing.
					listed = AdminUi.List(services).Items.Count;
					ui.Answer = DialogResult.OK;

					AdminUi.Select(services, "TrtId", added.TrtId);
					ui.Expect<TreatmentEditForm>(delegate(TreatmentEditForm f) {
						AdminUi.Type(f, "txtDefaultPrice", "560");
						AdminUi.Click(f, "btnOk");
						return true;
					});
					Ui.Call(admin, "RaiseOpenRowEvent");
				});
				messages = new List<string>(ui.Messages);
			}
			Assert.Equal(new string[] { "60", "450" }, defaults);
			Assert.Equal("The service already exists", messages[0]);
			// Apart from the duplicate box, only boxes captioned Save may appear.
			Assert.Empty(messages.FindAll(delegate(string m) { return m != "The service already exists" && m != "Save"; }));
			TreatmentRow stored = Service(added.TrtId);
			Assert.Equal(description, stored.Description);
			Assert.Equal(50, stored.DefaultTime);
			Assert.Equal(560m, stored.DefaultPrice);
			using (AdCalDb db = new AdCalDb())
			{
				Assert.Equal(listed, db.TreatmentCollection.GetAll().Length);
			}

			using (AdminUi ui = new AdminUi())
			using (TreatmentAdmin admin = new TreatmentAdmin())
			{
				ui.Answer = DialogResult.Yes;
				AdminUi.Run(admin, delegate {
					AdminUi.Select(Ui.Get<Control>(admin, "treatmentCollectionEditor1"), "TrtId", added.TrtId);
					Ui.Call(admin, "DeleteSelectedRow");
				});
				// Deleting a service asks once.
				Assert.Equal(new string[] { "Delete " + description }, ui.Messages.ToArray());
			}
			Assert.Null(Service(added.TrtId));
		}

		[Fact]
		public void CalendarTabsAreAddedRenamedAndDeletedAndTheirNameIsUnique()
		{
			string name = "Salon " + DbData.Text(6);
			CalendarGroupRow added = null;
			List<string> messages;
			using (AdminUi ui = new AdminUi())
			using (CalGrpAdminForm admin = new CalGrpAdminForm())
			{
				Control tabs = Ui.Get<Control>(admin, "calendarGroupCollectionEditor1");
				AdminUi.Run(admin, delegate {
					ui.Expect<CalGrpEditForm>(delegate(CalGrpEditForm f) {
						AdminUi.Type(f, "txtDescription", name);
						AdminUi.Click(f, "btnOk");
						return true;
					});
					Ui.Call(admin, "RaiseNewRowEvent");
					added = (CalendarGroupRow)((Jalrino.AdCalV2.Editor.CollectionEditor)tabs).GetSelectedRow();

					ui.Answer = DialogResult.No;
					ui.Expect<CalGrpEditForm>(delegate(CalGrpEditForm f) {
						// Same pattern as the service test, but with the name typed exactly.
						if (f.Tag == null)
						{
							f.Tag = "typed";
							AdminUi.Type(f, "txtDescription", name);
							AdminUi.Click(f, "btnOk");
							return false;
						}
						if (ui.Messages.Count == 0)
							return false;
						AdminUi.Click(f, "btnCancel");
						return true;
					});
					Ui.Call(admin, "RaiseNewRowEvent");
					ui.Answer = DialogResult.OK;

					AdminUi.Select(tabs, "CalGrpId", added.CalGrpId);
					ui.Expect<CalGrpEditForm>(delegate(CalGrpEditForm f) {
						AdminUi.Type(f, "txtDescription", name + " 2");
						AdminUi.Click(f, "btnOk");
						return true;
					});
					Ui.Call(admin, "RaiseOpenRowEvent");
					// Asserted inside the script; a failure goes through Run's rethrow.
					Assert.Equal(name + " 2", AdminUi.List(tabs).SelectedItems[0].Text);

					ui.Answer = DialogResult.Yes;
					Ui.Call(admin, "DeleteSelectedRow");
				});
				messages = new List<string>(ui.Messages);
			}
			// Removes only the first Save caption, if any.
			messages.Remove("Save");
			Assert.Equal(new string[] { "Calendar tab already exists", "Delete " + name + " 2" }, messages.ToArray());
			using (AdCalDb db = new AdCalDb())
			{
				Assert.Null(db.CalendarGroupCollection.GetByPrimaryKey(added.CalGrpId));
				// The refused duplicate was never stored under the name.
				foreach (CalendarGroupRow grp in db.CalendarGroupCollection.GetAll())
					Assert.NotEqual(name, grp.Description);
			}
		}
		/// <summary>
		/// Puts the signatures back as the setup leaves them: none of their own (the root user's).
		/// </summary>
		private static void ClearSignatures()
		{
			using (AdCalDb db = new AdCalDb())
			{
				db.SettingsCollection.SetValue("AdminSignature", "");
				db.SettingsCollection.SetValue("PowerUserSignature", "");
			}
		}

		private static bool TypeSignatures(Form f, string old, string signature, string again)
		{
			AdminUi.Type(f, "txtOldPassword", old);
			AdminUi.Type(f, "txtNewPassword", signature);
			AdminUi.Type(f, "txtVerifyNewPassword", again);
			AdminUi.Click(f, "btnOk");
			return true;
		}

		[Fact]
		public void SettingsTurnTheSignatureCheckOnAndOffAndChangeTheAdminAndReceptionSignatures()
		{
			// The Security instance is shared by every test, so its state is reset in finally.
			Security security = Security.GetInstance();
			string root = security.GetRootUserSignature();
			// Starts inactive, so the first button press turns the check on.
			security.Active = false;
			List<string> shown = new List<string>(), captions = new List<string>(), messages;
			try
			{
				using (AdminUi ui = new AdminUi())
				using (SettingsForm settings = new SettingsForm())
				{
					AdminUi.Run(settings, delegate {
						shown.Add(UiDriver.Find(settings, "lblActive").Text);
						// Each Expect is set before the PerformClick whose handler opens that
						// dialog modally.
						ui.Expect<SignatureForm>(delegate(SignatureForm f) {
							AdminUi.Type(f, "txtSignature", root);
							AdminUi.Click(f, "btnOk");
							return true;
						});
						((Button)UiDriver.Find(settings, "btnActivateSecurity")).PerformClick();
						shown.Add(UiDriver.Find(settings, "lblActive").Text);
						shown.Add(security.Active.ToString());

						ui.Expect<ChangePassword>(delegate(ChangePassword f) {
							captions.Add(f.Text);
							// The root signature is accepted as the old one.
							return TypeSignatures(f, root, "desk1", "desk1");
						});
						((Button)UiDriver.Find(settings, "btnChangePowerUserPw")).PerformClick();
						ui.Expect<ChangePassword>(delegate(ChangePassword f) {
							captions.Add(f.Text);
							return TypeSignatures(f, root, "boss1", "boss1");
						});
						((Button)UiDriver.Find(settings, "btnChangeAdminPw")).PerformClick();

						// off again, now with the new admin signature
						ui.Expect<SignatureForm>(delegate(SignatureForm f) {
							AdminUi.Type(f, "txtSignature", "boss1");
							AdminUi.Click(f, "btnOk");
							return true;
						});
						((Button)UiDriver.Find(settings, "btnActivateSecurity")).PerformClick();
						shown.Add(UiDriver.Find(settings, "lblActive").Text);
						shown.Add(security.Active.ToString());
					});
					messages = ui.Messages;
				}
				Assert.Equal(new string[] { "Not active", "Active", "True", "Not active", "False" }, shown.ToArray());
				Assert.Equal(new string[] { "Change the reception signature", "Change the admin signature" }, captions.ToArray());
				// Each change is confirmed by one box.
				Assert.Equal(new string[] { "Signature changed", "Signature changed" }, messages.ToArray());
				Assert.Equal("desk1", security.GetPowerUserSignature());
				Assert.Equal("boss1", security.GetAdminSignature());
			}
			finally
			{
				security.Active = false;
				ClearSignatures();
			}
		}

		[Fact]
		public void ANewSignatureNeedsTheOldOneOrTheRootsFourCharactersAndTheSameTwice()
		{
			Security security = Security.GetInstance();
			string root = security.GetRootUserSignature();
			// The first three tries fail: wrong old signature, three characters, and a mismatch.
			// The fourth passes although its first entry has spaces around it, and stores abcd.
			string[][] tries = {
				new string[] { "wrong", "abcd", "abcd" },
				new string[] { root, "abc", "abc" },
				new string[] { root, "abcd", "abce" },
				new string[] { root, " abcd ", "abcd" } };
			// Round two: the root with an extra character is refused, and the admin signature set
			// in round one is accepted as the old one.
			string[][] thenTries = {
				new string[] { root + "x", "efgh", "efgh" },
				new string[] { "abcd", "efgh", "efgh" } };
			List<string> messages = new List<string>();
			try
			{
				foreach (string[][] typed in new string[][][] { tries, thenTries })
				{
					int n = 0;
					using (AdminUi ui = new AdminUi())
					using (ChangePassword form = new ChangePassword())
					{
						form.PasswordType = ChangePassword.Password.Admin;
						ui.Expect<ChangePassword>(delegate(ChangePassword f) {
							// Each try yields exactly one box, so after n tries the next one waits
							// until n captions are collected.
							if (ui.Messages.Count < n)
								return false;
							TypeSignatures(f, typed[n][0], typed[n][1], typed[n][2]);
							// True after the last try; that try succeeds and closes the dialog.
							return ++n == typed.Length;
						});
						form.ShowDialog();
						messages.AddRange(ui.Messages);
					}
					if (typed == tries)
						Assert.Equal("abcd", security.GetAdminSignature());
				}
				Assert.Equal(new string[] { "Wrong signature", "Invalid signature", "Verification failed", "Signature changed",
					"Wrong signature", "Signature changed" }, messages.ToArray());
				Assert.Equal("efgh", security.GetAdminSignature());
				// With no power user signature of its own, the root's is returned, so it is
				// unchanged.
				Assert.Equal(root, security.GetPowerUserSignature());
			}
			finally
			{
				ClearSignatures();
			}
		}
		[Fact]
		public void AStaffMembersSignatureAndCalendarNameAreUniqueAndTheSmsEndingNamesThem()
		{
			ResourceRow other = DbData.NewResource(DbData.NewCalendarGroup());
			ResourceRow res = new ResourceRow();
			res.ShowInCalBool = true;
			res.IsActiveBool = true;
			// Shares the other staff member's first five signature characters but differs in the
			// last.
			string shortName = DbData.Text(8), signature = other.SecSignature.Substring(0, 5) + "Z";
			// the last but one leaves the ending's marker where the name should be
			string[][] tries = {
				new string[] { other.ShortName.ToUpper(), other.SecSignature, "Welcome! Bo" },
				new string[] { other.ShortName.ToUpper(), signature, "Welcome! Bo" },
				new string[] { shortName, signature, "[your name]" },
				new string[] { shortName, signature, "Welcome! Bo" } };
			int n = 0;
			DialogResult result;
			List<string> messages;
			using (AdminUi ui = new AdminUi())
			using (ResourceEditForm form = new ResourceEditForm())
			{
				form.Row = res;
				ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
					// Waits for the previous try's box before typing the next try.
					if (Loaded(f) == null || ui.Messages.Count < n)
						return false;
					AdminUi.Type(f, "txtName", "Bo");
					AdminUi.Type(f, "txtShortName", tries[n][0]);
					AdminUi.Type(f, "txtSecSignature", tries[n][1]);
					((CheckBox)UiDriver.Find(f, "chbSendSms")).Checked = true;
					AdminUi.Type(f, "txtText2", tries[n][2]);
					AdminUi.Click(f, "btnOk");
					// The fourth try is valid; OK closes the form and true ends the delegate.
					return ++n == tries.Length;
				});
				result = form.ShowDialog();
				messages = ui.Messages;
			}
			Assert.Equal(new string[] { "The signature already exists", "The calendar name already exists", "No name in the ending" }, messages.ToArray());
			Assert.Equal(DialogResult.OK, result);
			ResourceRow stored = Resource(res.ResId);
			Assert.Equal(shortName, stored.ShortName);
			Assert.Equal(signature, stored.SecSignature);
			Assert.EndsWith("Welcome! Bo", stored.SmsTemplate);
			// The other staff member's calendar name is untouched by the refused duplicates.
			Assert.Equal(other.ShortName, Resource(other.ResId).ShortName);
		}

		[Fact]
		public void HolidaysComeFromTheHolidaysListAndAreDaysOffInANewSchedule()
		{
			DateTime[] days = { new DateTime(2026, 4, 3), new DateTime(2026, 6, 19), new DateTime(2027, 12, 25), new DateTime(2026, 6, 18) };
			WorkScheduleRow[] rows = new WorkScheduleRow[days.Length];
			for (int i = 0; i < days.Length; i++)
			{
				rows[i] = new WorkScheduleRow();
				rows[i].StartTime = days[i].AddHours(8);
			}
			// Sets HolidayDesc from the day of each row's StartTime; the last day is not a holiday
			// and stays null.
			Holidays.MapHolidays(rows);
			Assert.Equal(new string[] { "Good Friday", "Midsummer Eve", "Christmas Day", null },
				Array.ConvertAll(rows, delegate(WorkScheduleRow r) { return r.HolidayDesc; }));

			// a staff member without a schedule gets one: days off on holidays and Sundays, else 08-17
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			List<string> offDays = new List<string>();
			int working = 0, days2 = 0;
			using (AdminUi ui = new AdminUi())
			using (ResourceEditForm form = new ResourceEditForm())
			{
				form.Row = res;
				ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
					ResourceRowEditor editor = Loaded(f);
					if (editor == null)
						return false;
					foreach (Xceed.Grid.DataRow row in Grid(editor).DataRows)
					{
						days2++;
						DateTime day = (DateTime)row.Cells["Day"].Value;
						bool isWorking = (bool)row.Cells["IsWorking"].Value;
						string holiday = (string)row.Cells["HolidayDesc"].Value;
						// A generated day is a working day exactly when it is neither a holiday
						// nor a Sunday.
						Assert.Equal(holiday == null && day.DayOfWeek != DayOfWeek.Sunday, isWorking);
						if (holiday != null)
							offDays.Add(holiday);
						if (isWorking)
						{
							working++;
							Assert.Equal(day.AddHours(8).ToShortTimeString(), row.Cells["StartTimeAsString"].Value);
							Assert.Equal(day.AddHours(17).ToShortTimeString(), row.Cells["EndTimeAsString"].Value);
						}
					}
					// Cancel leaves the generated schedule unsaved, which the last assertion
					// checks.
					AdminUi.Click(f, "btnCancel");
					return true;
				});
				form.ShowDialog();
				Assert.Empty(ui.Messages);
			}
			// this year's rest, from today
			Assert.Equal((new DateTime(DateTime.Today.Year, 12, 31) - DateTime.Today).Days + 1, days2);
			Assert.True(working > 0);
			// The holiday names are checked only while all four still lie ahead.
			if (DateTime.Today.Month == 12 && DateTime.Today.Day < 24)
				Assert.Equal(new string[] { "Christmas Eve", "Christmas Day", "Boxing Day", "New Year's Eve" }, offDays.ToArray());
			using (AdCalDb db = new AdCalDb())
			{
				Assert.False(db.WorkScheduleCollection.IsScheduleCreated(res.ResId, DateTime.Today));
			}
		}
	}
	/// <summary>
	/// The Admin menu's signature check, in the started calendar (behind the trial dialog).
	/// </summary>
	public class AdminMenuTest : IClassFixture<RemoteEventServerFixture>
	{
		/// <summary>
		/// Only takes the fixture, so the event server lives for all of this class's tests.
		/// </summary>
		public AdminMenuTest(RemoteEventServerFixture server)
		{
		}

		[Fact]
		public void TheAdminMenuTurnsTheSignatureCheckOnAndOffAndOffForThisComputer()
		{
			Security security = Security.GetInstance();
			string root = security.GetRootUserSignature();
			security.Active = false;
			// Starts inactive with the local check on.
			security.TurnOnLocalSignatureCheck();
			List<string> states = new List<string>();
			List<string> messages;
			try
			{
				using (AdminUi ui = new AdminUi())
				{
					// The license dialog comes first. Its act switches expected to the main form
					// and returns false, which then leaves that new Expect in place.
					ui.Expect<PelbeTec.LicenseInfoForm>(delegate(PelbeTec.LicenseInfoForm f) {
						ui.Expect<Jalrino.AdCalV2.MainGui.MainForm>(delegate(Jalrino.AdCalV2.MainGui.MainForm main) {
							// the menu is used once the form has loaded (its Load runs a message loop of its own)
							if (Jalrino.AdCalV2.MainGui.SplashScreen.SplashForm != null)
								return false;
							// BeginInvoke runs the clicks after this act returns and busy is
							// cleared, so the nested signature dialogs can be driven.
							main.BeginInvoke((MethodInvoker)delegate {
								try
								{
									// The local item appears twice, to turn the local check off
									// and on again.
									foreach (string item in new string[] { "mbSignCheckActive", "mbSignCheckActiveLocal", "mbSignCheckActiveLocal", "mbSignCheckNotActive" })
									{
										ui.Expect<SignatureForm>(delegate(SignatureForm sig) {
											AdminUi.Type(sig, "txtSignature", root);
											AdminUi.Click(sig, "btnOk");
											return true;
										});
										Ui.Get<Reflector.UserInterface.CommandBarButton>(main, item).PerformClick();
										// Each state is Active, the local check, the Active box
										// ticked and the local item visible, compared with the
										// four expected strings.
										states.Add(string.Format("{0} {1} {2} {3}", security.Active, security.LocalSecurityCheckOn(),
											Ui.Get<Reflector.UserInterface.CommandBarCheckBox>(main, "mbSignCheckActive").IsChecked,
											Ui.Get<Reflector.UserInterface.CommandBarCheckBox>(main, "mbSignCheckActiveLocal").IsVisible));
									}
								}
								finally
								{
									// Closing the main form in finally ends Main's loop even when
									// a click fails.
									ui.Expect<Jalrino.AdCalV2.MainGui.MainForm>(delegate(Jalrino.AdCalV2.MainGui.MainForm m) {
										m.Close();
										return true;
									});
								}
							});
							return true;
						});
						AdminUi.Click(f, "btnOk");
						return false;
					});
					// Main is private and static; invoking it runs the program's message loop on
					// the test thread until the main form closes.
					typeof(Jalrino.AdCalV2.MainGui.MainForm).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
					messages = ui.Messages;
				}
				Assert.Empty(messages);
				Assert.Equal(new string[] { "True True True True", "True False True True", "True True True True", "False True False False" }, states.ToArray());
			}
			finally
			{
				security.Active = false;
				security.TurnOnLocalSignatureCheck();
				// let go of this class's event server before it ends, as the calendar does on exit
				LorroDor.RemoteEvent.RemoteEventClient.GetInstance().Disconnect();
			}
		}
	}
}
