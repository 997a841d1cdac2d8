/*
 * Declares the SMS sender's registry-backed settings as shared public static RegSetting fields,
 * all under LocalMachine with the verify flag set to true. They are grouped by subkey:
 * RemoteEvent, Sms gateway and device options, Queue folders and schedule, fb-prefixed Db
 * connection values, and App logging. As with the calendar's settings, every value is text, so
 * ports, speeds, timeouts, intervals and flags are parsed by whoever reads them. Value names such
 * as fbDatabase and logFile repeat those in CalendarSettings but sit under a different root, so
 * the two applications keep separate values. Registry key names are case-insensitive, so the
 * uppercase SOFTWARE prefix reaches the same branch as Software.
 */
namespace LorroDor {
	public class MtaSettings : Settings {

		/// <summary>
		/// These hold the remote event server's host and port; the port default of 11337 matches
		/// the calendar's.
		/// </summary>
		public static RegSetting REMOTE_EVENT_SERVER_HOST			= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\RemoteEvent", "serverHostName", "", true, "LocalMachine");
		public static RegSetting REMOTE_EVENT_SERVER_PORT			= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\RemoteEvent", "serverPort", "11337", true, "LocalMachine");
		
		/// <summary>
		/// The username and password default to empty text, while the gateway URL has a default.
		/// </summary>
		public static RegSetting SMS_GW_USERNAME					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "smsGatewayUsername", "", true, "LocalMachine");
		public static RegSetting SMS_GW_PASSWORD					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "smsGatewayPassword", "", true, "LocalMachine");
		public static RegSetting SMS_GW_URL							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "smsGatewayUrl", "http://sms-gateway.example:8080/sms-request", true, "LocalMachine");

		/// <summary>
		/// The device name defaults to a serial port name, and the speed is a baud rate; both are
		/// stored as text.
		/// </summary>
		public static RegSetting DEVICE_NAME						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Device", "name", "COM3", true, "LocalMachine");
		public static RegSetting DEVICE_SPEED						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Device", "speed", "19200", true, "LocalMachine");
		public static RegSetting SMS_SERVICE_CENTER_ADDRESS			= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "serviceCenterAddress", "+46708000708", true, "LocalMachine");
		/// <summary>
		/// Flag defaults appear as both "False" and "false", so reading them needs a
		/// case-insensitive comparison such as bool.Parse, which accepts either.
		/// </summary>
		public static RegSetting SMS_REQUEST_REPORT					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "requestStatusReport", "False", true, "LocalMachine");
		public static RegSetting SMS_SEND_TIMEOUT					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "sendTimeOut", "30", true, "LocalMachine");
		public static RegSetting SMS_USE_SIM_SCA					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "useSimSCA", "false", true, "LocalMachine");
		public static RegSetting SMS_DRY_RUN						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "dryRun", "false", true, "LocalMachine");
		public static RegSetting SMS_SENDER_NAME					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Sms", "senderName", "", true, "LocalMachine");

		/// <summary>
		/// The queue folder settings default to empty text, and the poll interval defaults to 60,
		/// also as text.
		/// </summary>
		public static RegSetting QUEUE_OUT							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "out", "", true, "LocalMachine");
		public static RegSetting QUEUE_SENT							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "sent", "", true, "LocalMachine");
		public static RegSetting QUEUE_FAILED						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "failed", "", true, "LocalMachine");
		public static RegSetting QUEUE_POLL_INTERVAL				= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queuePollInterval", "60", true, "LocalMachine");
		/// <summary>
		/// Each weekday has its own run window as text in HH:mm-HH:mm form. Monday to Saturday
		/// default to 07:00-20:00, and Sunday defaults to 12:00-20:00.
		/// </summary>
		public static RegSetting QUEUE_RUN_MONDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunMonday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_TUESDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunTuesday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_WEDNESDAY				= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunWednesday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_THURSDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunThursday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_FRIDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunFriday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_SATURDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunSaturday", "07:00-20:00", true, "LocalMachine");
		public static RegSetting QUEUE_RUN_SUNDAY					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Queue", "queueRunSunday", "12:00-20:00", true, "LocalMachine");
    
		/// <summary>
		/// These use the same Db value names and defaults as the calendar's, except that fbServer
		/// defaults to localhost here.
		/// </summary>
		public static RegSetting DB_FB_DATABASE						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbDatabase", "", true, "LocalMachine");
		public static RegSetting DB_FB_USER							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbUser", "", true, "LocalMachine");
		public static RegSetting DB_FB_PASSWORD						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbPassword", "", true, "LocalMachine");
		public static RegSetting DB_FB_DIALECT						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbDialect", "3", true, "LocalMachine");
		public static RegSetting DB_FB_SERVER						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbServer", "localhost", true, "LocalMachine");
		public static RegSetting DB_FB_PORT							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbPort", "3050", true, "LocalMachine");
		public static RegSetting DB_FB_CHARSET						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbCharset", "ISO8859_1", true, "LocalMachine");
		public static RegSetting DB_FB_ROLE							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbRole", "", true, "LocalMachine");
		public static RegSetting DB_FB_PACKETSIZE					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbPacketSize", "8192", true, "LocalMachine");
		public static RegSetting DB_FB_CONNECTION_LIFETIME			= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbConnectionLifetime", "0", true, "LocalMachine");
		public static RegSetting DB_FB_MIN_POOL_SIZE				= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbMinPoolSize", "0", true, "LocalMachine");
		public static RegSetting DB_FB_MAX_POOL_SIZE				= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbMaxPoolSize", "100", true, "LocalMachine");
		public static RegSetting DB_FB_POOLING						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbPooling", "true", true, "LocalMachine");
		public static RegSetting DB_FB_SERVER_TYPE					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\Db", "fbServerType", "0", true, "LocalMachine");

		/// <summary>
		/// App holds the log file path, the log level as text with a default of INFO, and the home
		/// folder.
		/// </summary>
		public static RegSetting APP_LOGFILE						= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\App", "logFile", "", true, "LocalMachine");
		public static RegSetting APP_LOG_TRESHOLD					= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\App", "logTreshold", "INFO", true, "LocalMachine");
		public static RegSetting APP_HOME							= new RegSetting(@"SOFTWARE\Jalrino\SmsMta\App", "home", "", true, "LocalMachine");
	}
}
