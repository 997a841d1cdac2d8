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
	/// get Answer (their captions are noted). Anything left open after two minutes is closed.
	/// </summary>
	internal class AdminUi : IDisposable
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		private readonly Timer timer = new Timer();
		private readonly DateTime deadline = DateTime.Now.AddMinutes(2);
		private string expected;
		private Func<Form, bool> act;
		private bool busy;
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
			expected = typeof(T).Name;
			this.act = delegate(Form f) { return act((T)f); };
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (!f.Visible || f.IsDisposed)
					continue;
				if (DateTime.Now > deadline)
					f.Close();
				else if (f.GetType().Name == "MessageBoxForm")
				{
					Messages.Add(f.Text);
					f.DialogResult = Answer;
				}
				else if (f.GetType().Name == expected && !busy)
				{
					busy = true;
					try
					{
						if (act(f))
							expected = null;
					}
					finally
					{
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
			window.Shown += delegate {
				window.BeginInvoke((MethodInvoker)delegate {
					try { script(); }
					catch (Exception e) { failure = ExceptionDispatchInfo.Capture(e); }
					finally { window.Close(); }
				});
			};
			window.ShowDialog();
			if (failure != null)
				failure.Throw();
		}

		public static T Get<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All | BindingFlags.DeclaredOnly);
				if (f != null)
					return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		public static object Call(object o, string name, params object[] args)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(name, All | BindingFlags.DeclaredOnly);
				if (m != null)
				{
					try { return m.Invoke(o, args); }
					catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
				}
			}
			throw new MissingMethodException(o.GetType().Name, name);
		}

		public static Control Find(Control parent, string name)
		{
			foreach (Control c in parent.Controls)
			{
				if (c.Name == name)
					return c;
				Control found = Find(c, name);
				if (found != null)
					return found;
			}
			return null;
		}

		public static void Type(Control parent, string name, string text)
		{
			Find(parent, name).Text = text;
		}

		/// <summary>
		/// Clicks after the tick, as the click may open a dialog of its own.
		/// </summary>
		public static void Click(Form f, string button)
		{
			Button b = (Button)Find(f, button);
			f.BeginInvoke((MethodInvoker)delegate { b.PerformClick(); });
		}

		/// <summary>
		/// Leaves a field: its Validated handlers run.
		/// </summary>
		public static void Leave(Control c)
		{
			Call(c, "OnValidated", EventArgs.Empty);
		}

		public static ListView List(Control editor)
		{
			return Get<ListView>(editor, "lvCollection");
		}

		/// <summary>
		/// Selects the list row of the row with the given id (property idName), as a click on it does.
		/// </summary>
		public static void Select(Control editor, string idName, int id)
		{
			foreach (ListViewItem item in List(editor).Items)
			{
				if ((int)item.Tag.GetType().GetProperty(idName).GetValue(item.Tag, null) == id)
				{
					item.Selected = true;
					return;
				}
			}
			throw new ArgumentException(idName + " " + id + " is not listed");
		}

		public void Dispose()
		{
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
			ResourceRowEditor editor = AdminUi.Get<ResourceRowEditor>(f, "resourceRowEditorControl1");
			if (AdminUi.Get<bool>(editor, "loadingSchedule") || Grid(editor).DataRows.Count == 0)
				return null;
			return editor;
		}

		private static CDataGrid Grid(ResourceRowEditor editor)
		{
			return AdminUi.Get<CDataGrid>(editor, "workSchedGrid");
		}

		private static void SelectGroup(Control editor, int calGrpId)
		{
			ComboBox groups = (ComboBox)AdminUi.Find(editor, "cbCalGrp");
			for (int i = 0; i < groups.Items.Count; i++)
				if (((CalendarGroupRow)groups.Items[i]).CalGrpId == calGrpId)
					groups.SelectedIndex = i;
		}

		private static ResourceRow Resource(int resId)
		{
			using (AdCalDb db = new AdCalDb())
			{
				return db.ResourceCollection.GetByPrimaryKey(resId);
			}
		}

		[Fact]
		public void StaffAreAddedEditedAndDeletedInTheStaffWindow()
		{
			int calGrpId = DbData.NewCalendarGroup();
			string name = "Anna" + DbData.Text(6), shortName = DbData.Text(8), signature = DbData.Text(5);
			ResourceRow added = null;
			string listedName = null;
			List<string> messages;
			using (AdminUi ui = new AdminUi())
			using (ResourceAdmin admin = new ResourceAdmin())
			{
				Control staff = AdminUi.Get<Control>(admin, "resourceCollectionEditor1");
				AdminUi.Run(admin, delegate {
					ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
						if (Loaded(f) == null)
							return false;
						AdminUi.Type(f, "txtName", name);
						AdminUi.Type(f, "txtShortName", shortName);
						AdminUi.Type(f, "txtSecSignature", signature);
						AdminUi.Type(f, "txtMobilePhone", "0701234567");
						SelectGroup(f, calGrpId);
						((CheckBox)AdminUi.Find(f, "chbUseDefaultApptLengt")).Checked = true;
						((ComboBox)AdminUi.Find(f, "cbDefaultApptLength")).SelectedItem = 45;
						AdminUi.Click(f, "btnOk");
						return true;
					});
					AdminUi.Call(admin, "RaiseNewRowEvent");
					added = (ResourceRow)((Jalrino.AdCalV2.Editor.CollectionEditor)staff).GetSelectedRow();

					ui.Expect<ResourceEditForm>(delegate(ResourceEditForm f) {
						if (Loaded(f) == null)
							return false;
						Assert.Equal(name, AdminUi.Find(f, "txtName").Text);
						AdminUi.Type(f, "txtName", name + "B");
						AdminUi.Click(f, "btnOk");
						return true;
					});
					AdminUi.Call(admin, "RaiseOpenRowEvent");
					listedName = AdminUi.List(staff).SelectedItems[0].Text;
				});
				messages = ui.Messages;
			}
			Assert.Empty(messages);
			ResourceRow stored = Resource(added.ResId);
			Assert.Equal(name + "B", stored.Name);
			Assert.Equal(name + "B", listedName);
			Assert.Equal(shortName, stored.ShortName);
			Assert.Equal(signature, stored.SecSignature);
			Assert.Equal("0701234567", stored.MobilePhone);
			Assert.Equal(calGrpId, stored.CalGrpId);
			Assert.Equal(45, stored.DefaultApptLength);
			Assert.True(stored.ShowInCalBool);

			// delete: the toolbar's question, then the warning that all is deleted, both answered Yes
			List<string> asked = null;
			using (AdminUi ui = new AdminUi())
			using (ResourceAdmin admin = new ResourceAdmin())
			{
				Control staff = AdminUi.Get<Control>(admin, "resourceCollectionEditor1");
				ui.Answer = DialogResult.Yes;
				AdminUi.Run(admin, delegate {
					AdminUi.Select(staff, "ResId", added.ResId);
					AdminUi.Call(admin, "DeleteSelectedRow");
				});
				asked = ui.Messages;
			}
			Assert.Equal(new string[] { "Delete \"" + name + "B\"", "Confirm the permanent deletion of \"" + name + "B\"" }, asked.ToArray());
			Assert.Null(Resource(added.ResId));
		}
	}
}
