using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Jalrino.AdCalV2.Backup;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.RemoteEventServer;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Repository.Hierarchy;
using LorroDor;
using Microsoft.Win32;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Tools > Run manual backup and Restore from backup on the server machine: the dialogs answered as a
	/// user does, the services (the remote event server of the fixture, Firebird) stopped and started by
	/// ServerController through the service manager stand-in.
	/// </summary>
	public class ManualBackupTest : IClassFixture<RemoteEventServerFixture>, IDisposable
	{
		private const string Services = @"SYSTEM\CurrentControlSet\Services\";
		private readonly int port;
		private readonly object[] oldRegistration;
		private readonly string root = Environment.GetEnvironmentVariable("ADCAL_TEST_ROOT") ?? Path.GetTempPath();
		// what the calendar logs (ServerController's starts and stops among it), shown where a service check fails
		private readonly MemoryAppender log = new MemoryAppender();

		public ManualBackupTest(RemoteEventServerFixture server)
		{
			port = server.Port;
			// registered as the fixture runs the server (in the background), and Firebird as its installer does
			string exe = typeof(RemoteEventService).Assembly.Location;
			string lockFile = Path.Combine(root, "remoteeventserver-" + port + ".lock");
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Services + "RemoteEventService"))
				oldRegistration = key == null ? null : new object[] { key.GetValue("ImagePath"), key.GetValue("PidFile"), key.GetValue("Port") };
			Register("RemoteEventService", "mono-service -l:" + lockFile + " -d:" + Path.GetDirectoryName(exe) + " " + Path.GetFileName(exe), lockFile, port);
			Register("FirebirdServerDefaultInstance", "/usr/sbin/firebird", null, 3050);
			BasicConfigurator.Configure(log);
			// a server started here backs up at once, and a stop waits for that backup: let it end first
			bool running = Listening(port);
			if (!running)
				LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN, "");
			Assert.True(ServerController.GetInstance().StartRemoteEventService(), Logged());
			if (!running)
				RemoteEventServerFixture.WaitForBackupRecorded();
		}

		private static void Register(string name, string command, string pidFile, int port)
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Services + name))
			{
				key.SetValue("ServiceName", name);
				key.SetValue("ImagePath", command);
				if (pidFile != null)
					key.SetValue("PidFile", pidFile);
				key.SetValue("Port", port.ToString());
			}
		}

		public void Dispose()
		{
			((Hierarchy)log4net.LogManager.GetRepository()).Root.RemoveAppender(log);
			ServerController.GetInstance().StopRemoteEventService();
			Registry.LocalMachine.DeleteSubKeyTree(Services + "RemoteEventService");
			if (oldRegistration != null)
				Register("RemoteEventService", (string)oldRegistration[0], (string)oldRegistration[1], Int32.Parse((string)oldRegistration[2]));
		}

		/// <summary>
		/// Answers the dialogs of the backup jobs: the folder or file dialog with the path, a question
		/// with answer (Yes or No), a message with OK; the message boxes' captions are kept.
		/// </summary>
		private static UiDriver Answer(string path, string answer, ArrayList captions)
		{
			ArrayList handled = new ArrayList();
			return new UiDriver(delegate(Form f)
			{
				if (handled.Contains(f))
					return;
				handled.Add(f);
				if (UiDriver.IsMessageBox(f))
				{
					captions.Add(f.Text);
					Press(f, answer, "OK");
				}
				else if (f.GetType().Name == "DialogForm")
				{
					object dialog = UiDriver.Field(f, "owner");
					if (dialog is FolderBrowserDialog)
					{
						((FolderBrowserDialog)dialog).SelectedPath = path;
						((Button)Private(typeof(FolderBrowserDialog), dialog, "okButton")).PerformClick();
					}
					else
					{
						((ComboBox)Private(typeof(FileDialog), dialog, "fileNameComboBox")).Text = path;
						((Button)Private(typeof(FileDialog), dialog, "openSaveButton")).PerformClick();
					}
				}
				else
				{
					handled.Remove(f);
				}
			});
		}

		private static object Private(Type type, object o, string field)
		{
			return type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		private static void Press(Form f, string button, string otherwise)
		{
			Button found = null;
			foreach (Control c in f.Controls)
			{
				if (c is Button && (c.Text == button || (found == null && c.Text == otherwise)))
					found = (Button)c;
			}
			f.BeginInvoke((MethodInvoker)delegate { found.PerformClick(); });
		}

		private string Logged()
		{
			StringBuilder text = new StringBuilder();
			foreach (LoggingEvent e in log.GetEvents())
			{
				if (e.Level >= Level.Warn || e.LoggerName.EndsWith("ServerController"))
					text.Append("\n").Append(e.RenderedMessage).Append(e.ExceptionObject == null ? "" : ": " + e.ExceptionObject.Message);
			}
			return text.Append("\nfirebird processes: ").Append(Process.GetProcessesByName("firebird").Length).ToString();
		}

		private static bool Listening(int port)
		{
			try
			{
				new TcpClient("127.0.0.1", port).Close();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		[Fact]
		public void ARestoredBackupBringsBackTheDataAsItWasAndTheServicesRunAgain()
		{
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			AppointmentRow kept = DbData.NewAppointment(res.ResId, new DateTime(2031, 1, 7, 9, 0, 0), DbData.NewCustomer());
			using (AdCalDb db = new AdCalDb())
				db.AppointmentCollection.Save(kept);

			string folder = Path.Combine(root, "manual-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			ArrayList captions = new ArrayList();
			using (Answer(folder, "OK", captions))
				new ManualBackup(null).RunManualBackup();
			string backup = Assert.Single(Directory.GetFiles(folder, "*.fbk"));
			Assert.Equal(new string[] { "Backup done" }, captions.ToArray());

			AppointmentRow added = DbData.NewAppointment(res.ResId, new DateTime(2031, 1, 7, 10, 0, 0), DbData.NewCustomer());
			using (AdCalDb db = new AdCalDb())
				db.AppointmentCollection.Save(added);

			captions.Clear();
			Assert.NotNull(Thread.CurrentPrincipal);	// made before the restore, as in the started calendar
			bool restored;
			LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN, "");
			using (Answer(backup, "Yes", captions))
				restored = new ManualBackup(null).ImportBackup();
			RemoteEventServerFixture.WaitForBackupRecorded();	// by the restarted server

			Assert.True(restored, Logged());
			Assert.Equal(new string[] { "Restore database", "Database restored" }, captions.ToArray());
			using (AdCalDb db = new AdCalDb())
			{
				Assert.NotNull(db.AppointmentCollection.GetByPrimaryKey(kept.AppId));
				Assert.Null(db.AppointmentCollection.GetByPrimaryKey(added.AppId));
			}
			Assert.True(Listening(port));
			Assert.True(Listening(3050));
		}

		[Fact]
		public void AnEmptyFileANoAFailedSafetyBackupOrADamagedBackupKeepTheDataAndTheServicesRunning()
		{
			string empty = Path.Combine(root, "empty-" + Guid.NewGuid().ToString("N") + ".fbk");
			File.WriteAllText(empty, "fbk");
			ArrayList captions = new ArrayList();
			using (Answer(empty, "OK", captions))
				Assert.False(new ManualBackup(null).ImportBackup());
			Assert.Equal(new string[] { "Empty database backup" }, captions.ToArray());

			string folder = Path.Combine(root, "manual-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			using (Answer(folder, "OK", captions))
				new ManualBackup(null).RunManualBackup();
			string backup = Directory.GetFiles(folder, "*.fbk")[0];
			captions.Clear();
			using (Answer(backup, "No", captions))
				Assert.False(new ManualBackup(null).ImportBackup());
			Assert.Equal(new string[] { "Restore database" }, captions.ToArray());

			// no safety backup (its folder can't be made): no restore, the added appointment stays
			ResourceRow res = DbData.NewResource(DbData.NewCalendarGroup());
			AppointmentRow added = DbData.NewAppointment(res.ResId, new DateTime(2031, 2, 3, 9, 0, 0), DbData.NewCustomer());
			using (AdCalDb db = new AdCalDb())
				db.AppointmentCollection.Save(added);
			string safetyDir = LorroDor.Settings.getString(CalendarSettings.DB_FB_BACKUP_OUT_DIR);
			LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_OUT_DIR, Path.Combine(empty, "backup"));
			captions.Clear();
			try
			{
				using (Answer(backup, "Yes", captions))
					Assert.False(new ManualBackup(null).ImportBackup());
			}
			finally
			{
				LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_OUT_DIR, safetyDir);
			}
			Assert.Equal(2, captions.Count);
			using (AdCalDb db = new AdCalDb())
				Assert.NotNull(db.AppointmentCollection.GetByPrimaryKey(added.AppId));
			Assert.True(Listening(port));

			// a damaged backup: gbak fails (having dropped the database), the services stopped for it run
			// again, and the safety backup made first brings the data back (restored as by hand)
			string damaged = Path.Combine(root, "damaged-" + Guid.NewGuid().ToString("N") + ".fbk");
			File.WriteAllText(damaged, "not a backup of the calendar's database");
			captions.Clear();
			LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN, "");
			using (Answer(damaged, "Yes", captions))
				Assert.False(new ManualBackup(null).ImportBackup());
			RemoteEventServerFixture.WaitForBackupRecorded();	// by the restarted server
			Assert.Equal("Restore database", captions[0]);
			Assert.True(Listening(port), Logged());
			string[] safety = Directory.GetFiles(safetyDir, "*.fbk");
			Array.Sort(safety);
			new Jalrino.Backup.FirebirdDbBackupImport().ImportFromLocation(safety[safety.Length - 1]);
			using (AdCalDb db = new AdCalDb())
				Assert.NotNull(db.AppointmentCollection.GetByPrimaryKey(added.AppId));
		}
	}
}
