/*
 * Owns the backup thread. Start launches BackupProcess.Run at below-normal priority with two
 * shared events, and Stop signals one event and waits for the other or for the thread to end.
 */
using System;
using System.Threading;
using LorroDor;
using Jalrino.Backup;
using log4net;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for BackupScheduler.
	/// </summary>
	public class BackupScheduler {
		private Thread backupThread;
		private ManualResetEvent eventStopThread;
		private ManualResetEvent eventThreadStopped;
		private static readonly ILog logger = LogManager.GetLogger(typeof(BackupScheduler));

		public BackupScheduler() {
			eventStopThread = new ManualResetEvent(false);
			eventThreadStopped = new ManualResetEvent(false);
		}

		public void Start() {
			// Both events are reset so a scheduler stopped earlier can be started again.
			eventStopThread.Reset();
			eventThreadStopped.Reset();
			backupThread = new Thread(new ThreadStart(BackupThreadFunction));
			backupThread.Priority = ThreadPriority.BelowNormal;
			backupThread.Start();
		}

		private void BackupThreadFunction() {
			BackupProcess backupProcess = new BackupProcess(eventStopThread, eventThreadStopped);
			backupProcess.Run();
		}

		public void Stop() {
			try {
				logger.Info("Stopping backup process...");
				if(backupThread != null && backupThread.IsAlive) {
					eventStopThread.Set();
					// Polls every 100 ms. Checking IsAlive as well lets Stop return when the
					// thread ended without setting the stopped event.
					while(backupThread.IsAlive) {
						WaitHandle[] array = new WaitHandle[1]{
																  eventThreadStopped	
															  };
						bool result = WaitHandle.WaitAll(array, 100, true);
						if(result)
							break;
					}
					logger.Info("Backup process stopped successfully.");
				} else {
					logger.Warn("Backup process was'nt alive when stopping service");
				}
			} catch(Exception e) {
				logger.Error("Failed to stop backup process gracefully. ", e);
			}
		}
	}
}
