/*
 * Starts and stops the service's parts. Logging is set up when the object is built, then
 * StartServer opens the client listener, the config request listener and the backup thread, and
 * ShutDown stops them in that order before log4net itself. Logging must come first because every
 * later part logs, and a missing log file setting ends the process before anything starts. All of
 * these settings are read from the registry through Settings.
 */
using System;
using System.IO;
using log4net;
using log4net.Config;
using log4net.Appender;
using log4net.Layout;
using Jalrino.RemoteEventServer;

namespace Jalrino.RemoteEventServer {

	/// <summary>
	/// Summary description for AppMain.
	/// </summary>
	public class AppMain {
		private Server server;
		private ConfigRequestListener configListener;
		private static readonly ILog logger = LogManager.GetLogger(typeof(AppMain));
		/// <summary>
		/// Stays null until StartBackupThread runs, which is why ShutDown checks it.
		/// </summary>
		private BackupScheduler backupThread = null;
        
		public AppMain() {
			InitLog();
		}

		public void StartServer() {
			server = new Server();
			// Falls back to 11337 when bindPort is unset, and a non-numeric value throws.
			int port = Jalrino.RemoteEventServer.Settings.getInt(ServerSettings.NETWORK_BIND_PORT);
			logger.Info("Starting RemoteEventServer, binding at port: " + port);
			server.startListerner(port);
			StartConfigRequestListener();
			StartBackupThread();
			logger.Info("RemoteEventServer started");
		}

		public void StartConfigRequestListener() {
			configListener = new ConfigRequestListener();
		}

		public void StartBackupThread() {
			backupThread = new BackupScheduler();
			backupThread.Start();
		}
        

		public void ShutDown() {
			logger.Debug("Shutting Down");
			server.ShutDown();
			if(backupThread != null) {
				backupThread.Stop();
			}
			if(configListener != null) {
				configListener.Stop();
			}
			try {
				// Shut down last so the steps above can still log. Errors here are ignored because
				// nothing is left to report them.
				LogManager.Shutdown();
			} catch(Exception) {
			}
		}
        

		private void InitLog() {
			string logFile = null;
			try {
				logFile = Settings.getString(ServerSettings.APP_LOGFILE);
			} catch(SettingNotFoundException) {
				// Logging is not set up yet, so the failure goes to the system event log before
				// the process exits with code 1.
				System.Diagnostics.EventLog.WriteEntry("RemoteEventServer", "RemoteEventServer service can't start. Registry key: [HKLM]Software\\Jalrino\\RemoteEventServer\\App\\" + 
					"logFile not found",
					System.Diagnostics.EventLogEntryType.Error);
				Environment.Exit(1);
			}
			FileInfo logFileInfo = new FileInfo(logFile);
			DirectoryInfo logFileDir = logFileInfo.Directory;
			// Creates the log folder if needed and does nothing when it already exists.
			logFileDir.Create();
            
			// Get the treshold setting
			string treshold = Settings.getString(ServerSettings.APP_LOG_TRESHOLD);
			// Create the layout
			PatternLayout layout = new PatternLayout("%d [%t] %-5p %c [%x] <%X{auth}> - %m%n");
			// Create the appender
			RollingFileAppender appender = new RollingFileAppender();
			appender.Layout = layout;
			appender.File = logFile;
			appender.RollingStyle = RollingFileAppender.RollingMode.Composite;
			// An unknown level name, such as a misspelt INFO, gives null, and the check below
			// falls back to Warn.
			appender.Threshold = LogManager.GetRepository().LevelMap[treshold];
			if(appender.Threshold == null) {
				appender.Threshold = log4net.Core.Level.Warn;
			}
			appender.AppendToFile = true;
			appender.MaximumFileSize = "1MB";
			appender.MaxSizeRollBackups = 20;
			// The active file keeps the configured name, and rolled files get suffixes, at most 20
			// of 1 MB each.
			appender.StaticLogFileName = true;
			appender.ActivateOptions();
			// Configure log4net
			BasicConfigurator.Configure(appender);
            
			logger.Info("");
			logger.Info("Log initialized");
			logger.Info("Threshold: " + appender.Threshold.ToString());
			logger.Info("");
		}
	}
}
