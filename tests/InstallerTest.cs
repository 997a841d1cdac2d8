using System;
using System.Diagnostics;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FixLogFilePerms;
using Jalrino.AdCalV2.Db;
using LorroDor;
using Microsoft.Win32;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// The installers of 011 and 012 as the setup runs them: Mono's installutil on the assembly.
	/// </summary>
	public class InstallerTest
	{
		/// <summary>
		/// Runs Mono's installutil (beside Mono's mscorlib) on the assembly; returns what it wrote to stderr
		/// (it exits with 0 even when an installer throws).
		/// </summary>
		private static string InstallUtil(string options, string assembly)
		{
			string installUtil = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe");
			// by its name in its folder: installutil takes an argument that starts with '/' for an option
			ProcessStartInfo psi = new ProcessStartInfo("mono", installUtil + " " + options + " " + Path.GetFileName(assembly));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			psi.WorkingDirectory = Path.GetDirectoryName(assembly);
			using (Process p = Process.Start(psi))
			{
				p.StandardOutput.ReadToEndAsync();
				string errors = p.StandardError.ReadToEnd();
				Assert.True(p.WaitForExit(120000), "installutil did not end");
				Assert.Equal(0, p.ExitCode);
				return errors.Trim();
			}
		}

		private static int Run(string file, string arguments)
		{
			ProcessStartInfo psi = new ProcessStartInfo(file, arguments);
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.RedirectStandardError = true;
			using (Process p = Process.Start(psi))
			{
				p.StandardError.ReadToEndAsync();
				p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return p.ExitCode;
			}
		}

		private static bool LogsIn(string password)
		{
			try
			{
				using (FbConnection conn = DbData.Connection(password))
					conn.Open();
				return true;
			}
			catch (FbException)
			{
				return false;
			}
		}

		[Fact]
		public void FirebirdInstallerRegistersAndStartsFirebirdAndSetsTheStoredPasswordOfAFreshServer()
		{
			string instSvc = Settings.getString(CalendarSettings.DB_FB_BIN_PATH) + "instsvc.exe";
			string gsec = Settings.getString(CalendarSettings.DB_FB_GSEC_EXE);
			string stored = DbData.StoredPassword();
			// not yet registered: a second install fails, and its rollback uninstalls (stops Firebird)
			Run(instSvc, "remove");
			try
			{
				// a fresh server's SYSDBA password, as the setup gives it
				Assert.Equal(0, Run(gsec, "-user SYSDBA -password " + stored + " -modify sysdba -pw masterkey"));
				Assert.Equal("", InstallUtil("", typeof(FirebirdInstaller.FirebirdInstaller).Assembly.Location));
				Assert.True(LogsIn(stored));
				Assert.False(LogsIn("masterkey"));
			}
			finally
			{
				// Firebird runs on with the stored password for the other tests, whatever happened
				Run(instSvc, "install");
				Assert.Equal(0, Run(instSvc, "start"));
				Run(gsec, "-user SYSDBA -password masterkey -modify sysdba -pw " + stored);
			}

			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\FirebirdServerDefaultInstance"))
				Assert.Equal("/usr/sbin/firebird", key.GetValue("ImagePath"));
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Firebird Project\Firebird Server\Instances"))
				Assert.NotNull(key.GetValue("DefaultInstance"));
			using (AdCalDb db = new AdCalDb())
				Assert.True(db.TestConnection());
		}

		[Fact]
		public void FixLogFilePermissionsMakesTheCalendarsLogFileWritableForTheUsersGroup()
		{
			string oldLogFile = Settings.getString(CalendarSettings.APP_LOGFILE);
			// under /tmp: a user of the group must be able to reach it
			string dir = Path.Combine(Path.GetTempPath(), "adcal-log-" + Guid.NewGuid().ToString("N"));
			string logFile = Path.Combine(dir, "logs/adcal.log");
			Settings.setValue(CalendarSettings.APP_LOGFILE, logFile);
			try
			{
				Assert.Equal("", InstallUtil("", typeof(FixLogFilePermissions).Assembly.Location));

				Assert.True(File.Exists(logFile));
				// a user who is only in the group users (nobody, gid 100) appends to it and creates a file beside it
				Assert.Equal(0, Run("setpriv", "--reuid=65534 --regid=100 --clear-groups sh -c 'echo line >> " + logFile + " && touch " + logFile + ".1'"));
				Assert.Equal("line\n", File.ReadAllText(logFile));
				Assert.True(File.Exists(logFile + ".1"));
			}
			finally
			{
				Settings.setValue(CalendarSettings.APP_LOGFILE, oldLogFile);
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
		}
	}
}
