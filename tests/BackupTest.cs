/*
 * Tests the Firebird backup and restore against the test database configured in Settings. The
 * constructor points the backup output setting at a new folder under ADCAL_TEST_ROOT or the temp
 * folder, and Dispose puts the old value back. xUnit builds a fresh instance for each test, so
 * every test writes into its own empty folder. The first test backs up, restores that backup over
 * the live database and backs up again. The second points the settings at a missing database and
 * expects both directions to fail.
 */
using System;
using System.IO;
using Jalrino.Backup;
using LorroDor;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// gbak backups of the test database (the registry's Db settings) into a folder of each test.
	/// </summary>
	public class BackupTest : IDisposable
	{
		private readonly string oldOutDir;
		private readonly string outDir;

		public BackupTest()
		{
			oldOutDir = Settings.getString(CalendarSettings.DB_FB_BACKUP_OUT_DIR);
			outDir = Path.Combine(Environment.GetEnvironmentVariable("ADCAL_TEST_ROOT") ?? Path.GetTempPath(), "backup-" + Guid.NewGuid().ToString("N"));
			Settings.setValue(CalendarSettings.DB_FB_BACKUP_OUT_DIR, outDir);
		}

		public void Dispose()
		{
			Settings.setValue(CalendarSettings.DB_FB_BACKUP_OUT_DIR, oldOutDir);
		}

		[Fact]
		public void RunBackupWritesABackupThatRestoresAndRemovesOldOnes()
		{
			// Backups are named after the database file; for example, adcal.fdb gives the prefix
			// adcal-.
			string prefix = Path.GetFileNameWithoutExtension(Settings.getString(CalendarSettings.DB_FB_DATABASE)) + "-";
			Directory.CreateDirectory(outDir);
			string old = Path.Combine(outDir, prefix + "20000101-000000.fbk");
			string foreign = Path.Combine(outDir, "other-20000101-000000.fbk");
			File.WriteAllText(old, "old");
			File.WriteAllText(foreign, "not ours");
			// The file is dated one day past the archive limit, so the run must delete it. The
			// foreign file is kept even though it is older, because its name lacks the prefix.
			File.SetLastWriteTime(old, DateTime.Now.AddDays(-Settings.getInt(CalendarSettings.DB_FB_BACKUP_ARCHIVE_DAYS) - 1));
			File.SetLastWriteTime(foreign, DateTime.Now.AddDays(-30));

			new FirebirdDbBackup().RunBackup();

			Assert.Equal("success", Settings.getString(CalendarSettings.DB_FB_BACKUP_LAST_RUN_STATUS));
			Assert.NotEqual("", Settings.getString(CalendarSettings.DB_FB_BACKUP_LAST_RUN));
			Assert.False(File.Exists(old));
			Assert.True(File.Exists(foreign));
			string[] written = Directory.GetFiles(outDir, prefix + "*.fbk");
			Assert.Single(written);
			// More than 1000 bytes shows a real backup rather than an empty file.
			Assert.True(new FileInfo(written[0]).Length > 1000);

			// restoring over the database needs it free: pooled connections of other tests are closed first
			Type fbConnection = Type.GetType("FirebirdSql.Data.FirebirdClient.FbConnection, FirebirdSql.Data.FirebirdClient");
			// GetType gives null when the Firebird client can't be loaded, and the pools are then
			// left alone.
			if (fbConnection != null)
				fbConnection.GetMethod("ClearAllPools").Invoke(null, null);
			new FirebirdDbBackupImport().ImportFromLocation(written[0]);

			// the restored database is there and readable: it backs up again
			string again = Path.Combine(outDir, "again");
			new FirebirdDbBackup().BackupToLocation(again);
			Assert.Single(Directory.GetFiles(again, "*.fbk"));
		}

		[Fact]
		public void AFailedBackupThrowsAndIsRecorded()
		{
			string oldDatabase = Settings.getString(CalendarSettings.DB_FB_DATABASE);
			Settings.setValue(CalendarSettings.DB_FB_DATABASE, Path.Combine(outDir, "missing.fdb"));
			try
			{
				Assert.Throws<BackupException>(() => new FirebirdDbBackup().RunBackup());
				Assert.Equal("failed", Settings.getString(CalendarSettings.DB_FB_BACKUP_LAST_RUN_STATUS));
				Assert.Throws<BackupException>(() => new FirebirdDbBackupImport().ImportFromLocation(Path.Combine(outDir, "missing.fbk")));
			}
			finally
			{
				Settings.setValue(CalendarSettings.DB_FB_DATABASE, oldDatabase);
			}
		}
	}
}
