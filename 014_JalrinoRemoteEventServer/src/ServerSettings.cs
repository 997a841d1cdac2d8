/*
 * Registry setting keys for the server, each holding a subkey, a value name and a default. An
 * empty default, as for logFile, means the value must exist.
 */
namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for ServerSettings.
	/// </summary>
	public class ServerSettings {
		// App settings
		public static string[] APP_LOGFILE = { "App", "logFile", "", "TRUE" };
		public static string[] APP_LOG_TRESHOLD = { "App", "logTreshold", "INFO", "TRUE" };
		public static string[] APP_HOME = { "App", "home", @"C:\Program Files\Jalrino\RemoteEventServer", "TRUE" };
		// Network settings
		public static string[] NETWORK_BIND_PORT = { "Network", "bindPort", "11337", "TRUE" };
	}
}
