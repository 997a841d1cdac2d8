/*
 * A Windows Forms dialog that asks for the calendar server address, fetches database settings from
 * that server and stores them locally. The constructor builds the controls and sets up log4net,
 * and on load the address box is filled from the stored host. OK saves the typed host, connects
 * the remote event client, sends a settings request and polls for up to ten seconds while
 * remote_ConfigRequest writes the reply and raises configDone. Success stores the same address as
 * the Firebird server and closes with DialogResult.OK. Dispose detaches the handler, disconnects
 * and shuts log4net down.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using LorroDor;
using LorroDor.RemoteEvent;

using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;


namespace Jalrino.ConfigNetClient
{
	public class ConfigNetClientForm : System.Windows.Forms.Form
	{
		public const string ServiceName = "JalrinoCalendar-ConfigNetClient";

		private static readonly ILog logger = LogManager.GetLogger(typeof(ConfigNetClientForm));

		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.RadioButton rbKeepValues;
		private System.Windows.Forms.RadioButton rbChangeValues;
		private System.Windows.Forms.TextBox txtNetworkadress;
		private System.Windows.Forms.Label lblNetworkAdress;
		private RemoteEventClient client; 
		private string host;
		private int port;
		/// <summary>
		/// Set by remote_ConfigRequest and polled by ConfigFirebirdFromServer; the shown code only
		/// ever sets it to true.
		/// </summary>
		private bool configDone = false;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ConfigNetClientForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The two radio buttons share the form, so checking either one changes rbChangeValues
			// and toggles the address box.
			this.rbChangeValues.CheckedChanged += new System.EventHandler(this.rbChangeValues_CheckedChanged);

			// InitLog throws when the log file cannot be set up, and the form then cannot be
			// constructed.
			InitLog();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{

				// client is set only once OK starts a connect, so these calls can throw; the empty
				// catch lets disposal go on.
				try
				{
					UnsubscribeRemoteEvents();
					client.Disconnect();
				}
				catch (Exception)
				{
				}
							

				try
				{
					log4net.LogManager.Shutdown();
				}
				catch (Exception)
				{
				}
				
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void SubscribeRemoteEvents()
		{
			UnsubscribeRemoteEvents();	// once only: OK may be clicked again after a failed attempt
			client.RemoteEvent += new RemoteEventHandler(remote_ConfigRequest);
		}
		private void UnsubscribeRemoteEvents()
		{
			client.RemoteEvent -= new RemoteEventHandler(remote_ConfigRequest);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.txtNetworkadress = new System.Windows.Forms.TextBox();
			this.lblNetworkAdress = new System.Windows.Forms.Label();
			this.lblInfo = new System.Windows.Forms.Label();
			this.rbKeepValues = new System.Windows.Forms.RadioButton();
			this.rbChangeValues = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(184, 208);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(272, 208);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Avsluta";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// txtNetworkadress
			// 
			this.txtNetworkadress.Location = new System.Drawing.Point(128, 128);
			this.txtNetworkadress.Name = "txtNetworkadress";
			this.txtNetworkadress.Size = new System.Drawing.Size(224, 20);
			this.txtNetworkadress.TabIndex = 2;
			this.txtNetworkadress.Text = "";
			// 
			// lblNetworkAdress
			// 
			this.lblNetworkAdress.Location = new System.Drawing.Point(24, 128);
			this.lblNetworkAdress.Name = "lblNetworkAdress";
			this.lblNetworkAdress.Size = new System.Drawing.Size(96, 16);
			this.lblNetworkAdress.TabIndex = 5;
			this.lblNetworkAdress.Text = "Nätverksadress:";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(8, 8);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(336, 32);
			this.lblInfo.TabIndex = 8;
			this.lblInfo.Text = "Ange sökvägen till Jalrino Calendar server. IP nummer eller nätverksadress (DNS).";
			// 
			// rbKeepValues
			// 
			this.rbKeepValues.Location = new System.Drawing.Point(16, 56);
			this.rbKeepValues.Name = "rbKeepValues";
			this.rbKeepValues.Size = new System.Drawing.Size(208, 24);
			this.rbKeepValues.TabIndex = 0;
			this.rbKeepValues.Text = "Spara mina nuvarande inställningar";
			// 
			// rbChangeValues
			// 
			this.rbChangeValues.Location = new System.Drawing.Point(16, 88);
			this.rbChangeValues.Name = "rbChangeValues";
			this.rbChangeValues.Size = new System.Drawing.Size(208, 24);
			this.rbChangeValues.TabIndex = 1;
			this.rbChangeValues.Text = "Ange ny nätverksadress";
			// 
			// ConfigNetClientForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(370, 247);
			this.Controls.Add(this.rbChangeValues);
			this.Controls.Add(this.rbKeepValues);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.lblNetworkAdress);
			this.Controls.Add(this.txtNetworkadress);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfigNetClientForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Nätverksinställningar";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.ConfigNetClientForm_Load);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The reply is awaited in ConfigFirebirdFromServer through configDone.
		/// </summary>
		public void SendSettingsRequest()
		{
			logger.Info("Sends settings request...");
			client.SendEvent(new RemoteEventEventArgs(new DbSettingsRemoteEventData(true)));		
		}

		private void client_Connected(object sender, System.EventArgs ea)
		{
			logger.Info("Connected to server");
			EventLog.WriteEntry(ServiceName,"Connected to Jalrino Calendar Server",EventLogEntryType.Information);			
		}


		/// <summary>
		/// Handles every remote event. Only DbSettingsRemoteEventData replies with isRequest false
		/// are applied. Each RegSetting is written through Settings.setRegSetting before configDone
		/// is raised, so an empty list also counts as success.
		/// </summary>
		private void remote_ConfigRequest(object sender, RemoteEventEventArgs rce)
		{
			logger.Info ("Recieved remote_ConfigRequest event");
			EventLog.WriteEntry(ServiceName,"Recieved remote_ConfigRequest from Jalrino Calendar server.",EventLogEntryType.Information);			
			if (rce.data is DbSettingsRemoteEventData)
			{		
				DbSettingsRemoteEventData dbSettingsRemoteEvent = (DbSettingsRemoteEventData)rce.data;

				if (!dbSettingsRemoteEvent.isRequest)
				{
					ArrayList dbSettings = dbSettingsRemoteEvent.dbSettings;

					foreach(RegSetting rsDbSetting in dbSettings)
					{
						EventLog.WriteEntry(ServiceName, "Set " + rsDbSetting.key + " value", EventLogEntryType.Information);			
						Settings.setRegSetting(rsDbSetting);
					}
					configDone = true;
				}
			}
			EventLog.WriteEntry(ServiceName,"remote_ConfigRequest Done.",EventLogEntryType.Information);			
		}

		/// <summary>
		/// Reads the setup log file path, makes sure its directory exists and the file can be
		/// opened, then attaches log4net appenders. Each failure is written to the event log under
		/// AdCal and rethrown as a plain Exception.
		/// </summary>
		private void InitLog()
		{
			string logFile = null;
			try 
			{
				logFile = Settings.getString(CalendarSettings.APP_SETUP_LOGFILE);
			}
			catch (SettingNotFoundException)
			{	
				EventLog.WriteEntry("AdCal", "Unable to start without log file, Registry key: " + Settings.ToString(CalendarSettings.APP_LOGFILE), EventLogEntryType.Error);
				throw new Exception("Unable to start without log file, Registry key: " + Settings.ToString(CalendarSettings.APP_LOGFILE));			
			}

			FileInfo file = new FileInfo(logFile); 

			DirectoryInfo dir = file.Directory;
			
			try 
			{
				// Create does nothing when the directory already exists.
				dir.Create();
			} 
			catch (IOException)
			{
				EventLog.WriteEntry("AdCal", "Unable to create log file directory, path: " + dir.FullName , EventLogEntryType.Error);
				throw new Exception("Unable to create log file, path: " + file.FullName);
			}

			
			FileStream logStream = null;
			try 
			{
				// The file is opened and closed straight away only to prove it can be created and
				// written before log4net takes it over.
				logStream = file.Open(System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
			} 
			catch (Exception)
			{
				EventLog.WriteEntry("AdCal", "Unable to create log file, path: " + file.FullName , EventLogEntryType.Error);
				throw new Exception("Unable to create log file, path: " + file.FullName);
			}
			finally
			{
				if (logStream != null)
					logStream.Close();			
			}
		


			string level = Settings.getString(CalendarSettings.APP_LOG_TRESHOLD);
			bool logToDebug = Settings.getBool(CalendarSettings.APP_LOG_TO_DEBUG);

			// The layout writes the date, thread, padded level, logger name, nested context, the
			// auth context value and the message.
			PatternLayout layout = new PatternLayout ("%d [%t] %-5p %c [%x] <%X{auth}> - %m%n");
			
			if (logToDebug)
			{
				ConsoleAppender consAppender = new ConsoleAppender (layout);
				consAppender.Threshold = log4net.Core.Level.Debug;
				BasicConfigurator.Configure (consAppender);
			}

			RollingFileAppender rollingFileAppender = new RollingFileAppender();
			rollingFileAppender.Layout = layout;
			rollingFileAppender.File = logFile;
			rollingFileAppender.RollingStyle = RollingFileAppender.RollingMode.Composite;
			// An unknown level name gives null from LevelMap, which falls back to Warn.
			rollingFileAppender.Threshold = LogManager.GetRepository().LevelMap[level];
			if (rollingFileAppender.Threshold == null)
				rollingFileAppender.Threshold = log4net.Core.Level.Warn;
			rollingFileAppender.AppendToFile = true;
			// Composite rolling starts a new file by date and at 1 MB and keeps up to 20 backups.
			// StaticLogFileName keeps logFile itself as the live file.
			rollingFileAppender.MaximumFileSize = "1MB";
			rollingFileAppender.MaxSizeRollBackups = 20;
			rollingFileAppender.StaticLogFileName = true;
			rollingFileAppender.ActivateOptions();


			// This runs after the optional console setup, so both appenders end up on the root
			// logger.
			BasicConfigurator.Configure (rollingFileAppender);

			logger.Info("");
			logger.Info("Log initialized");
			logger.Info("");
		}

		/// <summary>
		/// Host and port come from Settings, so btnOk_Click has to store the typed host first.
		/// Connect failures are only logged; they show up later as a missing reply.
		/// </summary>
		private void ConnectToServer()
		{
			host = Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_HOST);
			port = Settings.getInt(CalendarSettings.REMOTE_EVENT_SERVER_PORT);
			
			EventLog.WriteEntry(ServiceName,"Connect to Jalrino Calendar Server host: " + host + " port: " + port,EventLogEntryType.Information);			
			client = RemoteEventClient.GetInstance();	
			SubscribeRemoteEvents();

			try
			{
				logger.Info("Connecting to server...");
				client.Connect(host, port);
			} 
			catch (Exception e)
			{
				EventLog.WriteEntry(ServiceName,"Connect to Jalrino Calendar Server failed: " + e.Message, EventLogEntryType.Error);			
			}
		}

		/// <summary>
		/// Locks the form while it waits and restores the cursor and controls in finally, also when
		/// an exception is thrown. The wait is 10 passes of 1000 ms that end early once configDone
		/// is seen, so a silent server fails after about 10 s.
		/// </summary>
		private bool ConfigFirebirdFromServer()
		{
			try
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;	
				this.EnableFields(false);
				this.btnCancel.Enabled = false;
				this.btnOk.Enabled = false;

				//Start a calendarclient, connect it to calendarserver, to ask for the Firebird ip.
				client  = RemoteEventClient.GetInstance();

				ConnectToServer();
				
				SendSettingsRequest();
				for(int i=0; i<10;i++)
				{
					System.Threading.Thread.Sleep(1000);
					if (configDone)
						break;
				}
				if (!configDone)
				{
					string err = "Configuration failed.";
					logger.Error(err);
					return false;
				}

				return true;
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.EnableFields(true);
				this.btnCancel.Enabled = true;
				this.btnOk.Enabled = true;
			}
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (VerifyInput())
				{
					// The host is saved before connecting because ConnectToServer reads it back
					// from Settings; it stays saved even when the server gives no reply.
					Settings.setValue(CalendarSettings.REMOTE_EVENT_SERVER_HOST, this.txtNetworkadress.Text.Trim());

					if (ConfigFirebirdFromServer())
					{
						// The same trimmed address is stored as the Firebird server.
						// DialogResult.OK is what ConfigNetClient.Install checks.
						Settings.setValue(CalendarSettings.DB_FB_SERVER, this.txtNetworkadress.Text.Trim());

						this.DialogResult = System.Windows.Forms.DialogResult.OK;
						this.Close();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show(this, "Ett fel har inträffat vid konfigurering av nätverksklienten. Kontakta Jalrino support.", 
																"Ett fel har inträffat", 
																System.Windows.Forms.MessageBoxButtons.OK, 
																System.Windows.Forms.MessageBoxIcon.Error);
						EventLog.WriteEntry(ServiceName,"Failed configure networkclient. No message", EventLogEntryType.Error);			
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions from saving or connecting end here, and the dialog stays open so the
				// user can press OK again.
				System.Windows.Forms.MessageBox.Show(this, "Ett fel har inträffat vid konfigurering av nätverksklienten. Kontakta Jalrino support.", 
														"Ett fel har inträffat", 
														System.Windows.Forms.MessageBoxButtons.OK, 
														System.Windows.Forms.MessageBoxIcon.Error);
				
				EventLog.WriteEntry(ServiceName,"Failed configure networkclient: " + ex.Message, EventLogEntryType.Error);
			}
		}

		private bool VerifyInput()
		{
			bool retVal = true;

			
			// Whitespace-only input counts as empty; no other check is made on the address.
			if (this.txtNetworkadress.Text.Trim().Length == 0)
			{
				System.Windows.Forms.MessageBox.Show(this, "Ange nätverksadress till servern.", 
														"Ingen nätverksadress", 
														System.Windows.Forms.MessageBoxButtons.OK, 
														System.Windows.Forms.MessageBoxIcon.Warning);
				this.txtNetworkadress.Focus();
				retVal = false;
			}
			

			return retVal;
		}

		private bool GetExistingSettings()
		{
			try
			{
				// Fills the box with the stored host as a side effect. A blank value, or any
				// exception such as a missing setting, gives false.
				this.txtNetworkadress.Text = Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_HOST);
				if (this.txtNetworkadress.Text.Trim().Length > 0)
				{
					return true;
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void ConfigNetClientForm_Load(object sender, System.EventArgs e)
		{
			// With a stored host the user may keep it and the box stays locked. Without one the
			// keep option is disabled and a new address must be typed.
			if (GetExistingSettings())
			{
				this.rbKeepValues.Checked = true;
				this.EnableFields(false);
			}
			else
			{
				this.rbKeepValues.Enabled = false;
				this.rbChangeValues.Checked = true;
				this.EnableFields(true);
			}

			this.txtNetworkadress.Select();
			this.txtNetworkadress.Focus();

		}

		private void rbChangeValues_CheckedChanged(object sender, System.EventArgs e)
		{
			this.EnableFields(this.rbChangeValues.Checked);
		}

		private void EnableFields(bool enable)
		{
			this.txtNetworkadress.Enabled = enable;
		}
	}
}
