/*
 * Runs on the backup thread, making a backup, waiting the configured interval and repeating until
 * the stop event is signalled. It then sets the stopped event for BackupScheduler.Stop.
 */
using System;
using System.Threading;
using LorroDor;
using Jalrino.Backup;
using log4net;

namespace Jalrino.RemoteEventServer
{
	/// <summary>
	/// Summary description for BackupProcess.
	/// </summary>
	public class BackupProcess
	{
		private int runIntervalMinutes;
		private ManualResetEvent eventStop;
		private ManualResetEvent eventStopped;
		private static readonly ILog logger = LogManager.GetLogger(typeof(BackupProcess));

		public BackupProcess(ManualResetEvent eventStop, ManualResetEvent eventStopped)
		{
			this.eventStop = eventStop;
			this.eventStopped = eventStopped;
			runIntervalMinutes = LorroDor.Settings.getInt(CalendarSettings.DB_FB_BACKUP_RUN_INTERVAL);
		}

		public void Run()
		{
			logger.Info("Backup process started");
			try {
				while(true) {
					try {
						FirebirdDbBackup backup = new FirebirdDbBackup();
						backup.RunBackup();
						// The wait on the stop event doubles as the sleep. For example, 60 minutes
						// gives 3,600,000 ms, and intervals above 35791 minutes overflow int.
						if(eventStop.WaitOne(runIntervalMinutes * 60 * 1000, true)) {
							eventStopped.Set();
							break;
						}
					} catch(BackupException be) {
						logger.Error(be.Message, be);
						// A failed backup is logged and retried only after the same interval, so
						// one failure does not end the loop.
						if(eventStop.WaitOne(runIntervalMinutes * 60 * 1000, true)) {
							eventStopped.Set();
							break;
						}
					}
				}

			} catch(Exception e) {
				logger.Fatal("Uncaught exception in backupprocess: " + e.Message, e);
			}
		}
	}
}
