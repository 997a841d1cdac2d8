/*
 * Declares the calendar application's registry-backed settings as public static RegSetting fields.
 * Each field is built from a subkey path, a value name, a default value as text, a verify flag of
 * true and a hive name. The fields are grouped by subkey under one calendar root: Security,
 * RemoteEvent, App and Db. Every value is a string, so flags such as "false" and numbers such as
 * "3050" must be parsed where they are read. The fields are shared and not readonly, so
 * reassigning one, or changing a RegSetting's public members, affects every caller in the process.
 */
namespace LorroDor {
	/// <summary>
	/// Inherits from Settings and adds nothing except these static fields.
	/// </summary>
	public class CalendarSettings : Settings {
		
		/// <summary>
		/// This is the only setting stored under the CurrentUser hive, so each Windows user keeps a
		/// separate value; all others use LocalMachine and apply to the whole machine.
		/// </summary>
		public static RegSetting SecurityLevel						= new RegSetting(@"Software\Jalrino\Calendar\Security", "Level", "", true, "CurrentUser");
		
		/// <summary>
		/// The RemoteEvent defaults make the machine a client rather than a server, with isServer
		/// and isClient held as two separate text flags.
		/// </summary>
		public static RegSetting REMOTE_EVENT_IS_SERVER				= new RegSetting(@"Software\Jalrino\Calendar\RemoteEvent", "isServer", "false", true, "LocalMachine");
		public static RegSetting REMOTE_EVENT_IS_CLIENT				= new RegSetting(@"Software\Jalrino\Calendar\RemoteEvent", "isClient", "true", true, "LocalMachine");
		public static RegSetting REMOTE_EVENT_SERVER_HOST			= new RegSetting(@"Software\Jalrino\Calendar\RemoteEvent", "serverHostName", "", true, "LocalMachine");
		/// <summary>
		/// The port is stored as text, and its default of 11337 matches the remote event port
		/// default in MtaSettings.
		/// </summary>
		public static RegSetting REMOTE_EVENT_SERVER_PORT			= new RegSetting(@"Software\Jalrino\Calendar\RemoteEvent", "serverPort", "11337", true, "LocalMachine");
		public static RegSetting REMOTE_EVENT_BIND_PORT				= new RegSetting(@"Software\Jalrino\Calendar\RemoteEvent", "serverPort", "11337", true, "LocalMachine");
		
		/// <summary>
		/// The App subkey holds user-interface, logging and report options; path values default
		/// either to empty text or to absolute file-system paths.
		/// </summary>
		public static RegSetting APP_SHOW_UNREGISTER_BUTTON			= new RegSetting(@"Software\Jalrino\Calendar\App", "showUnregisterButton", "false", true, "LocalMachine");
		public static RegSetting APP_HELP_FILE_PATH					= new RegSetting(@"Software\Jalrino\Calendar\App", "helpFile", "", true, "LocalMachine");
		/// <summary>
		/// The default text equals Util.DateTimeTemplate, the placeholder that Util.SetSmsDateTime
		/// replaces with a formatted date and time.
		/// </summary>
		public static RegSetting APP_SMS_DATETIME_TEMPLATE			= new RegSetting(@"Software\Jalrino\Calendar\App", "smsDateTimeTemplate", "[boknings-datum-tid]", true, "LocalMachine");
		public static RegSetting APP_LOGFILE						= new RegSetting(@"Software\Jalrino\Calendar\App", "logFile", "", true, "LocalMachine");
		public static RegSetting APP_SETUP_LOGFILE					= new RegSetting(@"Software\Jalrino\Calendar\App", "setupLogFile", @"c:\temp\calendar-setup.log", true, "LocalMachine");
		public static RegSetting APP_LOG_TRESHOLD					= new RegSetting(@"Software\Jalrino\Calendar\App", "logTreshold", "INFO", true, "LocalMachine");
		public static RegSetting APP_LOG_TO_DEBUG					= new RegSetting(@"Software\Jalrino\Calendar\App", "logToDebug", "false", true, "LocalMachine");
		public static RegSetting APP_HOME							= new RegSetting(@"Software\Jalrino\Calendar\App", "home", "", true, "LocalMachine");
		/// <summary>
		/// The report stylesheet settings come in pairs, each with a second value name ending in
		/// _sv that holds another XSLT file path.
		/// </summary>
		public static RegSetting APP_MESSAGE_REPORT_XSLT			= new RegSetting(@"Software\Jalrino\Calendar\App", "messageReportXslt", @"C:\Projects\source\AdCal\Jalrino\AdCalV2\Report\messagereport.xsl", true, "LocalMachine");
		public static RegSetting APP_MESSAGE_REPORT_XSLT_SV			= new RegSetting(@"Software\Jalrino\Calendar\App", "messageReportXslt_sv", @"C:\Projects\source\AdCal\Jalrino\AdCalV2\Report\messagereport_sv.xsl", true, "LocalMachine");
		public static RegSetting APP_APPOINTMENT_REPORT_XSLT		= new RegSetting(@"Software\Jalrino\Calendar\App", "apptReportXslt", @"C:\Projects\source\AdCal\Jalrino\AdCalV2\Report\appointmentreport.xsl", true, "LocalMachine");
		public static RegSetting APP_APPOINTMENT_REPORT_XSLT_SV		= new RegSetting(@"Software\Jalrino\Calendar\App", "apptReportXslt_sv", @"C:\Projects\source\AdCal\Jalrino\AdCalV2\Report\appointmentreport_sv.xsl", true, "LocalMachine");
		
		/// <summary>
		/// The Db subkey holds fb-prefixed database connection values. Dialect, port, packet size,
		/// lifetime and pool sizes are numbers stored as text, and pooling is a text flag.
		/// </summary>
		public static RegSetting DB_FB_DATABASE						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbDatabase", "", true, "LocalMachine");
		public static RegSetting DB_FB_USER							= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbUser", "", true, "LocalMachine");
		public static RegSetting DB_FB_PASSWORD						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbPassword", "", true, "LocalMachine");
		public static RegSetting DB_FB_DIALECT						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbDialect", "3", true, "LocalMachine");
		public static RegSetting DB_FB_SERVER						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbServer", "", true, "LocalMachine");
		public static RegSetting DB_FB_PORT							= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbPort", "3050", true, "LocalMachine");
		public static RegSetting DB_FB_CHARSET						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbCharset", "ISO8859_1", true, "LocalMachine");
		public static RegSetting DB_FB_ROLE							= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbRole", "", true, "LocalMachine");
		public static RegSetting DB_FB_PACKETSIZE					= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbPacketSize", "8192", true, "LocalMachine");
		public static RegSetting DB_FB_CONNECTION_LIFETIME			= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbConnectionLifetime", "0", true, "LocalMachine");
		public static RegSetting DB_FB_MIN_POOL_SIZE				= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbMinPoolSize", "0", true, "LocalMachine");
		public static RegSetting DB_FB_MAX_POOL_SIZE				= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbMaxPoolSize", "100", true, "LocalMachine");
		public static RegSetting DB_FB_POOLING						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbPooling", "true", true, "LocalMachine");
		public static RegSetting DB_FB_SERVER_TYPE					= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbServerType", "0", true, "LocalMachine");
		
		/// <summary>
		/// The backup tool paths, output folder, and last run's time and status share the Db subkey
		/// under LocalMachine, so there is one set per machine rather than per user.
		/// </summary>
		public static RegSetting DB_FB_BACKUP_EXE					= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupExe", @"C:\Program Files\Firebird\Firebird_1_5\bin\gbak.exe", true, "LocalMachine");
		public static RegSetting DB_FB_GSEC_EXE						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbSecurityExe", "", true, "LocalMachine");
		public static RegSetting DB_FB_UNINSTALL_EXE				= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbUninstallExe", "", true, "LocalMachine");
		public static RegSetting DB_FB_BACKUP_OUT_DIR				= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupOutDir", @"C:\temp", true, "LocalMachine");
		public static RegSetting DB_FB_BACKUP_LAST_RUN				= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupLastRun", "", true, "LocalMachine");
		/// <summary>
		/// The status defaults to the text success, and the archive-day count and run interval are
		/// numbers stored as text.
		/// </summary>
		public static RegSetting DB_FB_BACKUP_LAST_RUN_STATUS		= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupLastRunStatus", "success", true, "LocalMachine");
		public static RegSetting DB_FB_BACKUP_ARCHIVE_DAYS			= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupArchiveDays", "7", true, "LocalMachine");
		public static RegSetting DB_FB_BACKUP_RUN_INTERVAL			= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBackupRunInterval", "60", true, "LocalMachine");
		
		/// <summary>
		/// The default folder path ends in a backslash, so a file name can be appended to it
		/// directly.
		/// </summary>
		public static RegSetting DB_FB_BIN_PATH						= new RegSetting(@"Software\Jalrino\Calendar\Db", "fbBinPath", @"C:\Temp\Firebird\bin\", true, "LocalMachine");		
	}
}
