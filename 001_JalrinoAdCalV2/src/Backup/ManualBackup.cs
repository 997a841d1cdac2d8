/*
 * Runs the two user-started database jobs from the main window: backing up to a chosen folder, and
 * restoring from a chosen .fbk file. Both jobs show a dialog, use the wait cursor and report
 * through message boxes whose texts the constructor loads from resources. Restore follows a fixed
 * order: size check, confirmation, administrator check, a safety backup to the configured system
 * folder, then pools cleared and services stopped. After that it restarts Firebird alone, imports,
 * and restarts all services even when the import throws. Any exception ends in an error dialog and
 * a false result.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Resources;
using System.Windows.Forms;

using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.MainGui;
using LorroDor;
using Jalrino.Backup;

using log4net;

namespace Jalrino.AdCalV2.Backup
{
	/// <summary>
	/// Summary description for ManualBackup.
	/// </summary>
	public class ManualBackup
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(ManualBackup));

		private MainForm mainForm;

		/// <summary>
		/// The constructor replaces the initial texts of all these fields with resource lookups,
		/// and the format texts take the file or folder path at {0}.
		/// </summary>
		string runBackupErrorText = 
			"Databasen kunde inte återskapas pga ett programfel. Kontakta support för hjälp med import." +
			"\n\nViktigt! Starta om datorn nu för att starta upp serverprocesserna.";
		
		string runBackupErrorCaption = "Misslyckades med backup";
		
		string runBackupSuccessText = "Backupfil skapad i {0}";
		
		string runBackupSuccessCaption = "Backup klar";

		string importBackupErrorText = "Kunde inte ta backup av databasen.\n\nDetta kan bero på att du inte har rättigheter att skriva i vald mapp." +
			"\n\nPröva att spara backupfilen i en annan mapp.";
		string importBackupErrorCaption = "Fel vid databasimport";
		string importBackupFilterText = "Backupfiler (*.fbk)|*.fbk";
		string importBackupTitle = "Välj backupfil att importera";
		string importBackupEmptyFileText = "Backupfilen {0} verkar vara tom, välj en annan backupfil.";
		string importBackupEmptyFileCaption = "Tom databas backup";
		string importBackupVerifyText = "Vill du återskapa/importera databasen från backupfil {0}?" +
			"\n\nAll nuvarande data kommer att tas bort.\n\nDu behöver vara inloggad som administratör på datorn för att fortsätta.";
		string importBackupVerifyCaption = "Återskapa databas";
		string importBackupNotAdminText = "Du behöver vara inloggad som administratör på datorn för att återskapa databasen.\n\nLogga ut nuvarande användare och logga in som lokal administratör och försök igen.";
		string importBackupNotAdminCaption = "Ej administratör";
		string importBackupSuccessText = "Databasen återskapades från backupfil {0}";
		string importBackupSuccessCaption = "Databas återskapad";

		public ManualBackup(MainForm mainForm)
		{
			this.mainForm = mainForm;

			// load labels
			ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);
			this.runBackupErrorText = ResUtil.GetResourceString("runBackupErrorText", resMgr);
			this.runBackupErrorCaption = ResUtil.GetResourceString("runBackupErrorCaption", resMgr);
			this.runBackupSuccessText = ResUtil.GetResourceString("runBackupSuccessText", resMgr);
			this.runBackupSuccessCaption = ResUtil.GetResourceString("runBackupSuccessCaption", resMgr); 
			this.importBackupErrorText = ResUtil.GetResourceString("importBackupErrorText", resMgr);
			this.importBackupErrorCaption = ResUtil.GetResourceString("importBackupErrorCaption", resMgr); 
			this.importBackupFilterText = ResUtil.GetResourceString("importBackupFilterText", resMgr); 
			this.importBackupTitle = ResUtil.GetResourceString("importBackupTitle", resMgr); 
			this.importBackupEmptyFileText = ResUtil.GetResourceString("importBackupEmptyFileText", resMgr); 
			this.importBackupEmptyFileCaption = ResUtil.GetResourceString("importBackupEmptyFileCaption", resMgr); 
			this.importBackupVerifyText = ResUtil.GetResourceString("importBackupVerifyText", resMgr); 
			this.importBackupVerifyCaption = ResUtil.GetResourceString("importBackupVerifyCaption", resMgr); 
			this.importBackupNotAdminText = ResUtil.GetResourceString("importBackupNotAdminText", resMgr); 
			this.importBackupNotAdminCaption = ResUtil.GetResourceString("importBackupNotAdminCaption", resMgr); 
			this.importBackupSuccessText = ResUtil.GetResourceString("importBackupSuccessText", resMgr); 
			this.importBackupSuccessCaption = ResUtil.GetResourceString("importBackupSuccessCaption", resMgr); 
		}

		/// <summary>
		/// Returns true only when the import ran and the services restarted. A cancelled, rejected
		/// or failed step returns false after its own message, and the outer finally resets the
		/// cursor on every path.
		/// </summary>
		public bool ImportBackup()	{

			try	{

				using(OpenFileDialog fileDialog = new OpenFileDialog())	{
					fileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
					fileDialog.Filter = this.importBackupFilterText;
					fileDialog.Multiselect = false;
					fileDialog.ShowHelp = false;
					fileDialog.Title = importBackupTitle;
	
					DialogResult result = fileDialog.ShowDialog();

					if (result == DialogResult.OK)	{
						string backupFile = fileDialog.FileName;

						// The length stays 0 when FileInfo throws, so an unreadable file is
						// reported as empty instead of failing the whole method.
						long length = 0;
						try	{
							// get output file size
							FileInfo info = new FileInfo(backupFile);
							length = info.Length;
						}	catch (Exception) {}

						// check that the selected file isn't empty
						// a new database is 2 KB ... so any real backup file should be larger
						if ( length < 10 )	{
							MessageBox.Show(mainForm, String.Format(this.importBackupEmptyFileText, backupFile), this.importBackupEmptyFileCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}

						// The dialog offers only Yes and No, so any answer but No carries on.
						DialogResult verify = MessageBox.Show(mainForm, String.Format(this.importBackupVerifyText, backupFile), this.importBackupVerifyCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if (verify == DialogResult.No)	{
							return false;
						}

						// The rights check comes before any backup or service change, so a
						// non-administrator leaves everything as it was.
						if (!IsLocalComputerAdministrator())	{
							MessageBox.Show(mainForm, this.importBackupNotAdminText, this.importBackupNotAdminCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							return false;
						}

						Cursor.Current = Cursors.WaitCursor;

						// Firebird doesn't seem to report errors, even if we add the -v and -y error parameters correctly
						// so we don't have any way to verify that the backup succeeded and our remote event processes break
						// 
						// to solve this we first backup to the system backup folder just in case something goes wrong
						string systemBackupFolder = Settings.getString(CalendarSettings.DB_FB_BACKUP_OUT_DIR);
						logger.Info("Running backup to local folder \"" + systemBackupFolder + "\" first just in case");
					
						// If this backup throws, control goes to the outer catch before any
						// service is stopped, so the import never starts without the safety copy.
						BackupToLocation(systemBackupFolder);

						// now that we have a backup 
						logger.Info("Stopping Firebird and RemoteEvent services to disconnect users");
						FirebirdSql.Data.FirebirdClient.FbConnection.ClearAllPools();	// the calendar's own connections too
						// When stopping fails, the import is not attempted and only the generic
						// import error is shown.
						bool stoppedOk = ServerController.GetInstance().StopServices();

						if (!stoppedOk)	{
							this.ShowImportError();
							return false;
						}

						// start up firebird again... doesn't seem to work without this
						logger.Info("Starting Firebird service again");
						// The import runs with Firebird up but the other services still down; a
						// failed start stops here with services left stopped.
						bool firebirdOk = ServerController.GetInstance().StartFirebirdService();
						if (!firebirdOk)	{
							this.ShowImportError();
							return false;
						}

						logger.Info("Imports backup file " + backupFile);
						FirebirdDbBackupImport import = new FirebirdDbBackupImport();
						// The finally block always assigns started before the check below. If
						// ImportFromLocation throws, services are still restarted, the exception
						// then reaches the outer catch, and the success message is skipped.
						bool started;
						try	{
							import.ImportFromLocation(backupFile);
							logger.Info("Imports of backup file " + backupFile + " was successful");
						}	finally	{
							// start services again, also when the import failed
							started = ServerController.GetInstance().StartServices();
						}
						
						if (!started)	{
							this.ShowImportError();
							
							return false;
						}

						MessageBox.Show(mainForm, string.Format(this.importBackupSuccessText, backupFile), this.importBackupSuccessCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);

						return true;
					}

					// Reached when the file dialog is closed without OK.
					return false;
				}

			}	catch (Exception ex)	{
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}	finally	{
				Cursor.Current = Cursors.Default;
			}
		}


		/// <summary>
		/// Any exception here is logged and counts as not being an administrator, so the restore is
		/// refused rather than attempted.
		/// </summary>
		private bool IsLocalComputerAdministrator()	{
			try	{
				// The user running the calendar: Mono keeps a principal made before the policy was set,
				// so Thread.CurrentPrincipal need not be a WindowsPrincipal.
				AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
				// The principal is built from the current process identity, not read from
				// Thread.CurrentPrincipal.
				WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
				return principal.IsInRole(WindowsBuiltInRole.Administrator);
			}
			catch (Exception ex)	{
				logger.Error("Could not check computer privileges. " + ex.Message, ex);
				return false;
			}
		}

		private void ShowImportError()	{
			MessageBox.Show(mainForm, this.importBackupErrorText, this.importBackupErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Returns nothing. Cancelling the folder dialog does nothing, and any failure becomes a
		/// warning plus a log entry instead of the default error dialog.
		/// </summary>
		public void RunManualBackup()	{
			try	{
                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
					folderBrowserDialog.RootFolder = Environment.SpecialFolder.Desktop;
					DialogResult result = folderBrowserDialog.ShowDialog();

					if (result == DialogResult.OK)
					{
						Cursor.Current = Cursors.WaitCursor;
					
						string backupLocation = folderBrowserDialog.SelectedPath;
					
						BackupToLocation(backupLocation);

						// show OK message to user, including location
						MessageBox.Show(mainForm, string.Format(this.runBackupSuccessText, backupLocation), this.runBackupSuccessCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
         }	catch (Exception ex)	{
				// The warning shows before the exception is logged, and the finally resets the
				// wait cursor set above.
				CalUtil.ShowWarn(this.runBackupErrorText, this.runBackupErrorCaption);
				logger.Error("Failed to run manual backup", ex);
			}	finally	{
				Cursor.Current = Cursors.Default;
			}
		}


		/// <summary>
		/// Shared by both flows. It has no try/catch, so failures reach the caller's handler, and
		/// the success line is logged only when the backup returns normally.
		/// </summary>
		private void BackupToLocation(string backupLocation)	{
			// and finally do the actual backup to their location
			FirebirdDbBackup backup = new FirebirdDbBackup();
			logger.Info("Running manual backup to folder \"" + backupLocation + "\"");
			backup.BackupToLocation(backupLocation);
			logger.Info("Manual backup to local folder \"" + backupLocation+ "\" was successful");
		}

	}
}
