using System;
using System.Diagnostics;
using System.IO;
using LorroDor;

using log4net;

namespace Jalrino.Backup
{
	/// <summary>
	/// Backs the calendar database (the Db settings) up with Firebird's gbak into .fbk files.
	/// </summary>
	public class FirebirdDbBackup
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(FirebirdDbBackup));

		public FirebirdDbBackup()
		{
		}

		/// <summary>
		/// The scheduled backup: a backup into fbBackupOutDir, files older than fbBackupArchiveDays
		/// days removed; the time and result are kept in fbBackupLastRun and fbBackupLastRunStatus.
		/// </summary>
		public void RunBackup()
		{
			string status = "failed";
			try
			{
				string outDir = Settings.getString(CalendarSettings.DB_FB_BACKUP_OUT_DIR);
				BackupToLocation(outDir);
				RemoveOldBackups(outDir, Settings.getInt(CalendarSettings.DB_FB_BACKUP_ARCHIVE_DAYS));
				status = "success";
			}
			catch (BackupException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new BackupException("Database backup failed: " + e.Message, e);
			}
			finally
			{
				Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
				Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN_STATUS, status);
			}
		}

		/// <summary>
		/// Writes a backup file of the database into the folder.
		/// </summary>
		public void BackupToLocation(string folder)
		{
			Directory.CreateDirectory(folder);
			string file = Path.Combine(folder, BackupFilePrefix() + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".fbk");
			logger.Info("Backs the database up to " + file);
			RunGbak("-b " + Quote(DatabaseName()) + " " + Quote(file));
			if (!File.Exists(file))
				throw new BackupException("gbak wrote no backup file " + file);
		}

		private void RemoveOldBackups(string folder, int archiveDays)
		{
			DateTime oldest = DateTime.Now.AddDays(-archiveDays);
			foreach (string file in Directory.GetFiles(folder, BackupFilePrefix() + "*.fbk"))
			{
				if (File.GetLastWriteTime(file) < oldest)
				{
					logger.Info("Removes old backup " + file);
					File.Delete(file);
				}
			}
		}

		private static string BackupFilePrefix()
		{
			return Path.GetFileNameWithoutExtension(Settings.getString(CalendarSettings.DB_FB_DATABASE)) + "-";
		}

		/// <summary>
		/// The database as gbak names it: server/port:file
		/// </summary>
		internal static string DatabaseName()
		{
			return Settings.getString(CalendarSettings.DB_FB_SERVER) + "/" + Settings.getString(CalendarSettings.DB_FB_PORT)
				+ ":" + Settings.getString(CalendarSettings.DB_FB_DATABASE);
		}

		internal static string Quote(string s)
		{
			return "\"" + s + "\"";
		}

		/// <summary>
		/// Runs gbak (fbBackupExe) as fbUser; the password goes in gbak's environment (ISC_PASSWORD),
		/// not on its command line.
		/// </summary>
		internal static void RunGbak(string arguments)
		{
			string exe = Settings.getString(CalendarSettings.DB_FB_BACKUP_EXE);
			Process p = new Process();
			p.StartInfo.FileName = exe;
			p.StartInfo.Arguments = "-user " + Quote(Settings.getString(CalendarSettings.DB_FB_USER)) + " " + arguments;
			p.StartInfo.EnvironmentVariables["ISC_PASSWORD"] = Util.GetDecryptedValue(Settings.getString(CalendarSettings.DB_FB_PASSWORD));
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.CreateNoWindow = true;
			p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			p.StartInfo.RedirectStandardError = true;
			p.StartInfo.RedirectStandardOutput = true;
			try
			{
				p.Start();
			}
			catch (Exception e)
			{
				throw new BackupException("Could not start " + exe + ": " + e.Message, e);
			}
			p.OutputDataReceived += new DataReceivedEventHandler(GbakOutput);
			p.BeginOutputReadLine();
			string errors = p.StandardError.ReadToEnd();
			p.WaitForExit();
			int code = p.ExitCode;
			p.Close();
			if (code != 0)
				throw new BackupException("gbak failed (exit code " + code + "): " + errors.Trim());
		}

		private static void GbakOutput(object sender, DataReceivedEventArgs e)
		{
			if (e.Data != null && e.Data.Length > 0)
				logger.Info("gbak: " + e.Data);
		}
	}
}
