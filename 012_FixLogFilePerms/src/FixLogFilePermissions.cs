/*
 * Runs at install time to make sure the log directory and log file exist and that the built-in
 * Users group can modify them. Install runs the base installer first, then FixPermissions, which
 * reads the log path from settings and creates the directory and then the file. Each path is
 * passed to SetUserPermissions once it exists. Failures are written to the event log under
 * ServiceName rather than being rethrown, so they do not abort the install.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Configuration.Install;
using Microsoft.Win32.Security;
using Microsoft.Win32;
using LorroDor;

namespace FixLogFilePerms
{
    [RunInstaller(true)]
    public class FixLogFilePermissions : Installer
    {
        private const string ServiceName = "JalrinoCalendar-LogFilePerm";

        public FixLogFilePermissions()
        {
        }

        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
            FixPermissions();
        }

        private void FixPermissions()
        {
            try
            {
                string path = Settings.getString(CalendarSettings.APP_LOGFILE);

                FileInfo logfileInfo = new FileInfo(path);
                DirectoryInfo logDi = logfileInfo.Directory;

                try
                {
                    // Create does nothing if the directory already exists, so reinstalling reaches
                    // the permission step too.
                    logDi.Create();
                    SetUserPermissions(logDi.FullName);
                }
                catch(IOException)
                {
                    // Only IOException is handled here; other errors, such as permission failures,
                    // fall through to the outer catch.
                    EventLog.WriteEntry(ServiceName, "Unable to create log dir: " + logDi.FullName, EventLogEntryType.Error);
                    return;
                }

                logfileInfo = new FileInfo(path);

                FileStream fs = null;
                try
                {
                    // OpenOrCreate creates an empty file when none exists and leaves an existing
                    // log's contents in place.
                    fs = logfileInfo.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    SetUserPermissions(logfileInfo.FullName);
                }
                catch(Exception)
                {
					EventLog.WriteEntry(ServiceName, "Unable to create log file, path: " + logfileInfo.FullName, EventLogEntryType.Error);
					return;
				}
                finally
                {
                    if (fs != null)
                    {
                        // The stream is needed only to make the file exist, so it is closed
                        // whether or not the permission step succeeded.
                        fs.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(ServiceName, "Unable to set log file pemissions: " + ex.Message, EventLogEntryType.Error);
            }
        }

        private void SetUserPermissions(String path)
        {
            EventLog.WriteEntry(ServiceName, "Setting file permissions on " + path, EventLogEntryType.Information);
            var wu = WindowsUser.WellKnownIdentities.Users;
            var so = new SecuredObject(path, SecuredObjectType.File);
            // Turning inheritance off stops the parent's entries from applying, leaving the
            // explicit grant below.
            so.Permissions.InheritFromParent = false;

            so.Permissions.GrantAccess(wu, AccessRights.Modify | AccessRights.Synchronize, AceInheritanceFlags.ContainerInherit);
            EventLog.WriteEntry(ServiceName, "File permissions for " + path + " was successfully set.", EventLogEntryType.Information);
        }
    }
}
