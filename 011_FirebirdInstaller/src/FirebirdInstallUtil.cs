/*
 * Installs and uninstalls the Firebird server by running its command-line tools (instreg, instsvc
 * and gsec) as hidden child processes and treating a positive exit code as failure.
 * InstallFirebird runs registry setup, service install, service start, the SYSDBA password change
 * and a connection test in that order, and stops at the first failure. Each failure is written to
 * the event log and thrown, and the outer catch logs it again and throws a new, prefixed
 * exception. UninstallFirebird undoes the steps in reverse and only logs warnings, returning false
 * instead of throwing.
 */
using System;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Text;

using LorroDor;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;


namespace FirebirdInstaller
{
    /// <summary>
    /// Operations to support installing the Firebird server.
    /// </summary>
    public class FirebirdInstallUtil
    {
        /// <summary>
        /// Read once, when the type is first used. The exe names are appended directly, so the
        /// setting must end with a directory separator or the paths run together.
        /// </summary>
        private static string FirebirdBinPath = Settings.getString(CalendarSettings.DB_FB_BIN_PATH);

        /// <summary>
        /// Used as the event log source for every entry written here, not as a Windows service
        /// name.
        /// </summary>
        private const string ServiceName = "FirebirdInstallUtil";
        private const string FirebirdInstRegExe = "instreg.exe";
        private const string FirebirdInstSvcExe = "instsvc.exe";

        /// <summary>
        /// ctor
        /// </summary>
        private FirebirdInstallUtil()
        {
        }

        /// <summary>
        /// Blocks until the child exits and returns its exit code. Callers treat only values above
        /// zero as failure, so zero or a negative code passes. Process.Start throws if the file
        /// cannot be started, and callers leave that exception to their catch blocks.
        /// </summary>
        private static int RunSilent( string exePath, string arguments )
        {
            Process p = new Process();
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.StartInfo.CreateNoWindow = true;
            if( arguments != null ) {
                p.StartInfo.Arguments = arguments;
            }
            // Not quoted: the file name is passed whole (Mono looks a quoted name up with its quotes).
            p.StartInfo.FileName = exePath;
            p.Start();
            p.WaitForExit();
            int code = p.ExitCode;
            p.Close();
            return code;
        }

        /// <summary>
        /// Installs the Firebird server.
        /// Registers it, installs and starts its services, changes the security.
        /// </summary>
        public static void InstallFirebird()
        {
            // The order matters: instsvc can only install services once instreg has run, and the
            // password change and connection test need the started server.
            try
            {
                // Install the Firebird server
                var instRegExePath = FirebirdBinPath + FirebirdInstRegExe;
                // The string passed to Exception here is also the text the outer catch adds to its
                // own message.
                if( RunSilent(instRegExePath, "install") > 0 )
                {
                    string err = "Failed to install Firebird server. Could not set Firebird registry key.";
                    EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                    throw new Exception(err);
                }

                // Install the Firebird service
                var instSvcExePath = FirebirdBinPath + FirebirdInstSvcExe;
                // -auto and -superserver are passed unchanged to instsvc. A nonzero exit here
                // usually means the services already exist, so running the installer twice fails
                // at this step.
                if (RunSilent(instSvcExePath, "install -auto -superserver") > 0)
                {
                    string err = "Failed to install Firebird server services, probably already installed.";
                    EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                    throw new Exception(err);
                }

                //starts the Firebird services
                if (RunSilent(instSvcExePath, "start") > 0)
                {
                    string err = "Failed to install Firebird server. Could not start services.";
                    EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                    throw new Exception(err);
                }

                // change the SYSDBA password, then try to connect
                SetupSecurity();

                VerifyConnection();

                // start the services
                ServerController.GetInstance().StartSmsMtaService();

                EventLog.WriteEntry(ServiceName, "Firebird server installed successfully.", EventLogEntryType.Information);

            }
            catch (Exception ex)
            {
                // Every failure is logged a second time with this prefix. The new exception keeps
                // only the message, so the inner stack trace is lost. For example, a gsec failure
                // ends up as "Failed to install Jalrino Calendar: Failed to change Firebird SYSDBA
                // password: Failed to change Firebird SYSDBA password."
                string err = "Failed to install Jalrino Calendar: " + ex.Message;
                EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                throw new Exception(err);
            }
        }

        /// <summary>
        /// Throws unless TestConnection returns true. An exception from opening or testing the
        /// database is logged as a warning with its stack trace and then treated the same as a
        /// false result.
        /// </summary>
        private static void VerifyConnection()
        {
            bool connected = false;
            try
            {
                using (AdCalDb db = new AdCalDb() )
                {
                    connected =  db.TestConnection();
                }
                if (connected)
                {
                    //connection successful
                    EventLog.WriteEntry(ServiceName, "Successful connection to database.", EventLogEntryType.Information);
                }
            }
            catch (Exception ex)
            {
                //connection failure
                EventLog.WriteEntry(ServiceName, "Failed to connect to database. " + ex.Message + " " + ex.StackTrace, EventLogEntryType.Warning);
            }

            if( !connected )
            {
                // The message starts with a newline, so after InstallFirebird adds its prefix the
                // advice appears on its own lines below "Failed to install Jalrino Calendar:".
                throw new Exception(
                    Environment.NewLine +
                    "More than one user could be logged on to the computer." + Environment.NewLine + 
                    "Try to restart the computer and run this installer again." + Environment.NewLine +
                    "Contact support if this problem persists." );
            }
        }

        /// <summary>
        /// Changes the SYSDBA password of the Firebird server.
        /// </summary>
        private static void SetupSecurity()
        {
            try
            {
                // The gsec path is a separate setting of its own. It is not built from
                // FirebirdBinPath.
                string gsecExePath = Settings.getString(CalendarSettings.DB_FB_GSEC_EXE);
                string user = LorroDor.Settings.getString( LorroDor.CalendarSettings.DB_FB_USER );
                // The stored setting is encrypted. The plain password exists only in memory and on
                // the gsec command line.
                string pass = Util.GetDecryptedValue( Settings.getString(CalendarSettings.DB_FB_PASSWORD) );

                // The file is checked first so a missing gsec gives a clear message rather than a
                // Process.Start error. Its exception is still caught below and logged a second
                // time with a prefix.
                if (!File.Exists(gsecExePath))
                {
                    string err = "Failed to change Firebird SYSDBA password. GSEC.EXE file was not found in: " + gsecExePath;
                    EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                    throw new Exception(err);
                }

                //set sa password
                int exitCode = RunSilent(gsecExePath, GetArguments(user, pass));

                // gsec signals a rejected login or a failed modify through its exit code. Only a
                // positive code is treated as failure.
                if (exitCode > 0)
                {
                    string err = "Failed to change Firebird SYSDBA password.";
                    EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                    throw new Exception(err);
                }

                EventLog.WriteEntry(ServiceName, "Changed Firebird SYSDBA password successfully.", EventLogEntryType.Information);
            }
            catch (Exception ex)
            {
                string err = "Failed to change Firebird SYSDBA password: " + ex.Message;
                EventLog.WriteEntry(ServiceName, err, EventLogEntryType.Error);

                throw new Exception(err);
            }
        }

        /// <summary>
        /// Uninstalls the Firebird server
        /// </summary>
        /// <returns>true if it worked</returns>
        public static bool UninstallFirebird()
        {
            // Best effort: the only early exit is a missing instsvc, and any exception becomes a
            // false return, so this method never throws.
            try
            {
                // The dependent services are stopped first. If that fails, it is only logged and
                // the Firebird removal goes ahead anyway.
                if( !ServerController.GetInstance().StopServices() )
                {
                    string msg = "Uninstall Firebird server. Could not stop SmsMtaService or RemoteEventService.";
                    EventLog.WriteEntry(ServiceName, msg, EventLogEntryType.Information);
                }

                //stop and remove the services for the Firebird Db

                var instSvcExePath = FirebirdBinPath + FirebirdInstSvcExe;
                if( !File.Exists(instSvcExePath) )
                {
                    EventLog.WriteEntry(ServiceName, "Failed to uninstall Firebird server. File not found: " + instSvcExePath, EventLogEntryType.Error);
                    return false;
                }

                // stop services
                if( RunSilent(instSvcExePath, "stop") > 0 )
                {
                    EventLog.WriteEntry(ServiceName, "Could not stop Firebird services during uninstall.", EventLogEntryType.Warning);
                }

                // remove the services
                if (RunSilent(instSvcExePath, "remove") > 0)
                {
                    EventLog.WriteEntry(ServiceName, "Could not remove services during install.", EventLogEntryType.Warning);
                }

                // remove the registry keys
                var instRegExePath = FirebirdBinPath + FirebirdInstRegExe;
                if (RunSilent(instRegExePath, "remove") > 0)
                {
                    EventLog.WriteEntry(ServiceName, "Could not remove registry keys.", EventLogEntryType.Warning);
                }

                EventLog.WriteEntry(ServiceName, "Firebird server uninstalled successfully.", EventLogEntryType.Information);
                return true;
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ServiceName, "Failed to uninstall Firebird server: "  + ex.Message, EventLogEntryType.Error);
                return false;
            }
        }

        /// <summary>
        /// Quote the path.
        /// </summary>
        private static string Quote(string arg)
        {
            // Keeps a password that contains spaces as one gsec argument. For example, my pass
            // becomes "my pass".
            return "\"" + arg + "\"";
        }

        /// <summary>
        /// Create the arguments for the gsec.exe process.
        /// 
        /// i.e. -user sysdba -password masterkey -modify sysdba -pw newpassword 
        /// 
        /// </summary>
        private static string GetArguments(string user, string pass)
        {
            // Gives e.g. "-user SYSDBA -password masterkey -modify sysdba -pw \"secret\"" for user
            // "SYSDBA" and pass "secret". The login password is the fixed literal here, so this
            // only succeeds while the server still accepts it.
            StringBuilder b = new StringBuilder();
            b.Append("-user ");
            // The user name goes in unquoted, so it must not contain spaces.
            b.Append(user);
            b.Append(" -password masterkey");
            b.Append(" -modify sysdba -pw ");
            b.Append(Quote(pass));

            return b.ToString();
        }
    }
}
