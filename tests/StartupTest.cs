using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Util;
using FirebirdSql.Data.FirebirdClient;
using PelbeTec;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Works the dialogs the code under test shows on this thread: every 100 ms the step is given
	/// each shown form. Forms still open after a minute are closed, so a test fails instead of hanging.
	/// </summary>
	internal class UiDriver : IDisposable
	{
		private readonly Timer timer = new Timer();
		private readonly Action<Form> step;
		private readonly DateTime deadline = DateTime.Now.AddMinutes(1);

		public UiDriver(Action<Form> step)
		{
			this.step = step;
			timer.Interval = 100;
			timer.Tick += new EventHandler(Tick);
			timer.Start();
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form f in new ArrayList(Application.OpenForms))
			{
				if (!f.Visible || f.IsDisposed)
					continue;
				if (DateTime.Now > deadline)
					f.Close();
				else
					step(f);
			}
		}

		public static bool IsMessageBox(Form f)
		{
			return f.GetType().Name == "MessageBoxForm";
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

		/// <summary>
		/// Clicks after the tick: the click may open a modal dialog of its own.
		/// </summary>
		public static void Click(Form f, string button)
		{
			Button b = (Button)Find(f, button);
			f.BeginInvoke((MethodInvoker)delegate { b.PerformClick(); });
		}

		public static object Field(object o, string name)
		{
			return o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
		}

		public void Dispose()
		{
			timer.Stop();
			timer.Dispose();
		}
	}

	/// <summary>
	/// The start of the calendar behind the trial licence dialog, and the licence itself.
	/// </summary>
	public class StartupTest : IClassFixture<RemoteEventServerFixture>
	{
		public StartupTest(RemoteEventServerFixture server)
		{
		}

		private static void RunMain()
		{
			typeof(MainForm).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
		}

		/// <summary>
		/// What a restart of the database server does to this process: every connection it holds,
		/// pooled ones too, is dropped (from a connection of its own outside the pool).
		/// </summary>
		private static void DropConnections()
		{
			using (FbConnection conn = DbData.Connection(DbData.StoredPassword()))
			{
				conn.Open();
				FbCommand cmd = new FbCommand("DELETE FROM MON$ATTACHMENTS WHERE MON$REMOTE_PID = @pid", conn);
				cmd.Parameters.Add(new FbParameter("@pid", Process.GetCurrentProcess().Id));
				cmd.ExecuteNonQuery();
			}
		}

		[Fact]
		public void TheStartShowsTheTrialDialogThenTheMainWindowWithTodaysColumnsWhichOutlastsALostDatabase()
		{
			// a resource in the first calendar group, the one the main window opens on
			int calGrpId;
			using (AdCalDb db = new AdCalDb())
			{
				CalendarGroupRow[] groups = db.CalendarGroupCollection.GetAsArray(string.Empty, "Description ASC");
				calGrpId = groups.Length > 0 ? groups[0].CalGrpId : DbData.NewCalendarGroup();
			}
			ResourceRow res = DbData.NewResource(calGrpId);

			string licenceShown = null;
			ArrayList messages = new ArrayList();
			int mainTicks = 0;
			bool mainEnabled = false;
			DateTime reloadedDay = DateTime.MinValue;
			DateTime day = DateTime.MinValue;
			int shownGroup = 0;
			bool barButtonsOrDayShown = true;
			List<int> columns = new List<int>();
			using (new UiDriver(delegate(Form f)
			{
				if (f is LicenseInfoForm && licenceShown == null)
				{
					licenceShown = UiDriver.Find(f, "lblType").Text;
					UiDriver.Click(f, "btnOk");
				}
				else if (UiDriver.IsMessageBox(f))
				{
					messages.Add(f.Text);
					f.Close();
				}
				else if (f is MainForm && SplashScreen.SplashForm == null && ++mainTicks >= 20 && (f.Enabled && UiDriver.Field(f, "frm") == null || mainTicks >= 300))
				{
					// after the database was lost and found again: the reconnect dialog has come and gone (within 30 s)
					mainEnabled = f.Enabled;
					reloadedDay = ((CalendarEditor)UiDriver.Field(f, "cCalEditor")).CurrentDay.Date;
					f.Close();
				}
				else if (f is MainForm && mainTicks == 3)
				{
					CalendarEditor editor = (CalendarEditor)UiDriver.Field(f, "cCalEditor");
					day = editor.CurrentDay;
					shownGroup = editor.CurrentCalGroup.CalGrpId;
					// the info bar as the designer sets it: no day buttons, no day label
					Control bar = (Control)UiDriver.Field(f, "cInfoBar1");
					barButtonsOrDayShown = UiDriver.Find(bar, "btnUp").Visible || UiDriver.Find(bar, "lblDay").Visible;
					object dayView = UiDriver.Field(editor, "mDayCal1");
					object multiDay = UiDriver.Field(dayView, "mDayCal");
					int count = ((ResourceModel)UiDriver.Field(dayView, "resourceModel")).GetCurrentResourceCount();
					for (short i = 1; i <= count; i++)
						columns.Add((int)multiDay.GetType().GetMethod("get_ColumnCode").Invoke(multiDay, new object[] { i }));
					// the database server drops this calendar's connections; the next day finds them gone
					DropConnections();
					editor.MoveForwardOneDay();
				}
			}))
			{
				RunMain();
			}
			FbConnection.ClearAllPools();
			Assert.Contains("TRIAL", licenceShown);
			Assert.Empty(messages);
			Assert.Equal(DateTime.Today, day.Date);
			Assert.Equal(calGrpId, shownGroup);
			Assert.False(barButtonsOrDayShown);
			List<int> expected = new List<int>();
			using (AdCalDb db = new AdCalDb())
			{
				foreach (ResourceRow r in db.ResourceCollection.GetActiveCalResources(calGrpId))
					expected.Add(r.ResId);
			}
			Assert.Contains(res.ResId, expected);
			Assert.Equal(expected, columns);
			Assert.Null(SplashScreen.SplashForm);
			Assert.True(mainEnabled);
			Assert.Equal(1, reloadedDay.Subtract(day.Date).Days);
		}

		[Fact]
		public void TheReconnectDialogClosedByItsCloseBoxStopsTryingToReconnect()
		{
			// no remote event server where the dialog looks for one
			string port = LorroDor.Settings.getString(LorroDor.CalendarSettings.REMOTE_EVENT_SERVER_PORT);
			LorroDor.Settings.setValue(LorroDor.CalendarSettings.REMOTE_EVENT_SERVER_PORT, "1");
			try
			{
				using (CheckDbConnectionForm form = new CheckDbConnectionForm(false))
				{
					using (new UiDriver(delegate(Form f) { if (f == form) f.Close(); }))
						form.ShowDialog();
					Assert.True(((System.Threading.Thread)UiDriver.Field(form, "runnerThread")).Join(10000));
				}
			}
			finally
			{
				LorroDor.Settings.setValue(LorroDor.CalendarSettings.REMOTE_EVENT_SERVER_PORT, port);
			}
		}

		[Fact]
		public void HelpStartsTheHelpViewerOnTheConfiguredHelpFile()
		{
			// the CHM viewer Mono's Help starts: a script that records its argument
			string viewer = Path.GetTempFileName(), shown = viewer + ".shown";
			File.WriteAllText(viewer, "#!/bin/sh\necho \"$@\" > " + shown + "\n");
			Process.Start("chmod", "+x " + viewer).WaitForExit();
			Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
			ArrayList messages = new ArrayList();
			bool confirmed = false, clicked = false;
			try
			{
				using (new UiDriver(delegate(Form f)
				{
					if (f is LicenseInfoForm && !confirmed)
					{
						confirmed = true;
						UiDriver.Click(f, "btnOk");
					}
					else if (UiDriver.IsMessageBox(f))
					{
						messages.Add(f.Text);
						f.Close();
					}
					else if (f is MainForm && SplashScreen.SplashForm == null && !clicked)
					{
						clicked = true;
						Ui.Get<Reflector.UserInterface.CommandBarButton>(f, "mbShowHelp").PerformClick();
					}
					else if (f is MainForm && File.Exists(shown))
						f.Close();
				}))
				{
					RunMain();
				}
			}
			finally
			{
				Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", null);
			}
			Assert.Empty(messages);
			string helpFile = File.ReadAllText(shown).Trim();
			Assert.Equal(LorroDor.Settings.getString(LorroDor.CalendarSettings.APP_HELP_FILE_PATH) + ".chm", helpFile);
			Assert.True(File.Exists(helpFile));
		}

		[Fact]
		public void WithoutConfirmingTheTrialTheCalendarDoesNotStart()
		{
			bool otherForm = false;
			using (new UiDriver(delegate(Form f)
			{
				if (f is LicenseInfoForm)
					UiDriver.Click(f, "btnCancel");
				else
					otherForm = true;
			}))
			{
				RunMain();
			}
			Assert.False(otherForm);
			Assert.Null(SplashScreen.SplashForm);
		}

		[Fact]
		public void RegisteringRefusesTheSerialAndTheLicenceStaysTrial()
		{
			string refused = null;
			bool filled = false;
			DialogResult result;
			using (RegisterLicenseForm form = new RegisterLicenseForm())
			{
				using (new UiDriver(delegate(Form f)
				{
					if (UiDriver.IsMessageBox(f))
					{
						refused = f.Text;
						f.Close();
						UiDriver.Click(form, "btnCancel");
					}
					else if (f == form && !filled)
					{
						filled = true;
						UiDriver.Find(f, "txtName").Text = "Anna Berg";
						UiDriver.Find(f, "txtOrganization").Text = "Clinic";
						UiDriver.Find(f, "txtSerial").Text = "ABCD-1234-EFGH-5678";
						UiDriver.Click(f, "btnOk");
					}
				}))
				{
					result = form.ShowDialog();
				}
			}
			Assert.Equal("Activation failed", refused);
			Assert.NotEqual(DialogResult.OK, result);
			AdCalLicense license = AdCalLicense.GetInstance();
			Assert.True(license.IsTRIAL);
			Assert.Equal("TRIAL", license.Type);
			Assert.Equal("", license.License.SerialNumber);
			Assert.False(license.RegisterLicense("Anna Berg", "Clinic", ""));
		}
	}
}
