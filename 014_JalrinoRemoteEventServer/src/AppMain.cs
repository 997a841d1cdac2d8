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
		private BackupScheduler backupThread = null;
        
		public AppMain() {
			InitLog();
		}

		public void StartServer() {
			server = new Server();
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
				LogManager.Shutdown();
			} catch(Exception) {
			}
		}
        

		private void InitLog() {
			string logFile = null;
			try {
				logFile = Settings.getString(ServerSettings.APP_LOGFILE);
			} catch(SettingNotFoundException) {
				System.Diagnostics.EventLog.WriteEntry("RemoteEventServer", "RemoteEventServer service can't start. Registry key: [HKLM]Software\\Jalrino\\RemoteEventServer\\App\\" + 
					"logFile not found",
					System.Diagnostics.EventLogEntryType.Error);
				Environment.Exit(1);
			}
			FileInfo logFileInfo = new FileInfo(logFile);
			DirectoryInfo logFileDir = logFileInfo.Directory;
			logFileDir.Create();
            
			// Get the treshold setting
			string treshold = Settings.getString(ServerSettings.APP_LOG_TRESHOLD);
			// Create the layout
			PatternLayout layout = new PatternLayout("%d [%t] %-5p %c [%x] <%X{auth}> - %m%n");
			// Create the appender
			RollingFileAppender appender1 = new RollingFileAppender();
			appender1.Layout = layout;
			appender1.File = logFile;
			appender1.RollingStyle = RollingFileAppender.RollingMode.Composite;
			appender1.Threshold = LogManager.GetRepository().LevelMap[treshold];
			if(appender1.Threshold == null) {
				appender1.Threshold = log4net.Core.Level.Warn;
			}
			appender1.AppendToFile = true;
			appender1.MaximumFileSize = "1MB";
			appender1.MaxSizeRollBackups = 20;
			appender1.StaticLogFileName = true;
			appender1.ActivateOptions();
			// Configure log4net
			BasicConfigurator.Configure(appender1);
            
			logger.Info("");
			logger.Info("Log initialized");
			logger.Info("Threshold: " + appender1.Threshold.ToString());
			logger.Info("");
		}
	}
}
