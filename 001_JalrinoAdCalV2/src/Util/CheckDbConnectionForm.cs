/*
 * Shows a wait dialog while a background thread retries the remote event connection and checks the
 * database every few seconds. When both are up, the thread closes the dialog with DialogResult OK.
 * The remote client's Connected event interrupts the thread's sleep so it checks again at once,
 * and Disconnected clears the flag the thread reads. A WinForms timer keeps a cycling progress bar
 * moving. The thread starts on Load and stops when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using log4net;
using System.Threading;

using LorroDor;
using LorroDor.RemoteEvent;
using LorroDor.CustomControl;

namespace Jalrino.AdCalV2.Util
{
	public class CheckDbConnectionForm : System.Windows.Forms.Form
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(CheckDbConnectionForm));

		private System.Windows.Forms.Timer updateProgressTimer;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private LorroDor.CustomControl.CButton btnCloseCalendar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		RemoteEventClient remoteEventClient;
		/// <summary>
		/// Starts as the caller's view of the remote connection. The client's events update it
		/// afterwards, and the runner thread reads it.
		/// </summary>
		private bool REConnected = false;
		int ReconnectInterval;
		private bool running = false;
		private Thread runnerThread;

		public CheckDbConnectionForm(bool remoteConnection)
		{
			this.REConnected = remoteConnection;
			InitializeComponent();

			ResourceManager rm = ResMgrFactory.GetResMgr(ResMgrFactory.Util);
			this.Text = Jalrino.AdCalV2.Util.ResUtil.GetResourceString("CheckDBConnFormCaption", rm);
			this.btnCloseCalendar.Text = Jalrino.AdCalV2.Util.ResUtil.GetResourceString("btnCloseCalendar", rm);
	
			InitProgressBar();
			updateProgressTimer.Tick += new EventHandler(updateProgressTimer_Tick);
			updateProgressTimer.Interval = 500;
			updateProgressTimer.Enabled = true;
			btnCloseCalendar.Click += new EventHandler(btnCloseCalendar_Click);

			remoteEventClient = RemoteEventClient.GetInstance();
			remoteEventClient.Connected += new ConnectedEventHandler(remoteEventClient_Connected);
			remoteEventClient.Disconnected += new DisconnectedEventHandler(remoteEventClient_Disconnected);
			ReconnectInterval = 3;

			// The check starts once the dialog is shown: a reconnect found before would close a
			// form that ShowDialog has yet to open.
			Load += new EventHandler(CheckDbConnectionForm_Load);
			Closed += new EventHandler(CheckDbConnectionForm_Closed);
		}

		private void CheckDbConnectionForm_Load(object sender, EventArgs e)
		{
			Start();
		}

		/// <summary>
		/// The close box ends the check as the button does.
		/// </summary>
		private void CheckDbConnectionForm_Closed(object sender, EventArgs e)
		{
			if(running)
				Stop();
		}

		public void Start()
		{
			running = true;
			runnerThread = new Thread(new ThreadStart(Run));
			runnerThread.Priority = ThreadPriority.BelowNormal;
			runnerThread.Name = "CheckDbConnectionForm";
			runnerThread.Start();
		}

		public void Stop()
		{
			running = false;
			// The interrupt wakes the thread from Sleep, so it sees running as false without
			// waiting out the interval.
			runnerThread.Interrupt();
		}

		private bool HasDbAndRemoteConnection()
		{
			if(!REConnected)
				return false;
			// The remote flag is checked first, so the database is queried only while the remote
			// connection is up.
			return CalUtil.HasDBConnection();
		}

		private void Run()
		{
			logger.Info("CheckDbConnectionForm thread started");
			try
			{
				while(running)
				{
					try
					{
						logger.Info("Reconnecting..");
						string host = Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_HOST);
						int port = Settings.getInt(CalendarSettings.REMOTE_EVENT_SERVER_PORT);
						// Connect is tried only while the flag says disconnected; the flag is set
						// by the Connected handler, not here.
						if(!REConnected)
							remoteEventClient.Connect(host, port);
						
						if(HasDbAndRemoteConnection())
						{
							logger.Debug("Connected... closing form");
							running = false;
							// running is cleared before CloseForm, so CloseForm does not call Stop
							// and interrupt this same thread.
							CloseForm();
							break;
						}
						else 
						{
							logger.Debug("Waiting...");
							Thread.Sleep(ReconnectInterval * 1000);
						}

					}
					catch (ThreadInterruptedException)
					{
						// An interrupt from Stop or from the Connected handler lands here. The
						// loop then checks running again and retries at once, without sleeping.
						logger.Debug("Thread interupted, continue");
					}
				}
			}
			catch(Exception ae)
			{
				logger.Fatal("Uncaught exception in CheckDbConnectionForm: " + ae.Message, ae);
			}
			logger.Debug("CheckDbConnectionForm thread stopped");
		}
			
		private void InitProgressBar()
		{
			progressBar1.Visible = true;
			// The bar cycles through 1 to 50, and the tick handler wraps it back to 1 at the
			// maximum. With 500 ms ticks, a full sweep takes about 25 seconds.
			progressBar1.Minimum = 1;
			progressBar1.Maximum = 50;
			progressBar1.Value = 1;
			progressBar1.Step = 1;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Removes the handlers added in the constructor, so the client's events no longer
				// reach this form after disposal.
				remoteEventClient.Connected -= new ConnectedEventHandler(remoteEventClient_Connected);
				remoteEventClient.Disconnected -= new DisconnectedEventHandler(remoteEventClient_Disconnected);
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.updateProgressTimer = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.btnCloseCalendar = new LorroDor.CustomControl.CButton();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// updateProgressTimer
			// 
			this.updateProgressTimer.Interval = 500;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.progressBar1);
			this.panel1.Controls.Add(this.btnCloseCalendar);
			this.panel1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(432, 96);
			this.panel1.TabIndex = 4;
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(15, 32);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(280, 23);
			this.progressBar1.TabIndex = 6;
			// 
			// btnCloseCalendar
			// 
			this.btnCloseCalendar.Location = new System.Drawing.Point(303, 32);
			this.btnCloseCalendar.Name = "btnCloseCalendar";
			this.btnCloseCalendar.Size = new System.Drawing.Size(112, 24);
			this.btnCloseCalendar.TabIndex = 4;
			this.btnCloseCalendar.Text = "Stäng kalendern";
			// 
			// CheckDbConnectionForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(432, 72);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CheckDbConnectionForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Vänta, försöker återansluta till servern ...";
			this.TopMost = true;
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region UI EventHandlers

		private void updateProgressTimer_Tick(object sender, EventArgs e)
		{
			Application.DoEvents();
			if(progressBar1.Value == progressBar1.Maximum)
				progressBar1.Value = 1;
			progressBar1.PerformStep();
		}

		private void btnCloseCalendar_Click(object sender, EventArgs e)
		{
			logger.Info("User closed application.");
			CloseForm();
		}

		private void CloseForm()
		{
			// The runner thread closes the dialog on its own thread.
			if(InvokeRequired)
			{
				// BeginInvoke queues the call on the UI thread and returns, so the runner thread
				// does not wait for the dialog to close.
				BeginInvoke(new MethodInvoker(CloseForm));
				return;
			}
			if(running)
				Stop();

			// OK is set only when both connections are up. A user close while disconnected keeps
			// the default result.
			if(HasDbAndRemoteConnection())
				this.DialogResult = DialogResult.OK;
			this.Close();
		}
		
		#endregion


		private void remoteEventClient_Connected(object sender, EventArgs ea)
		{
			REConnected = true;
			// Wakes the runner from its sleep, so the database check follows the reconnect
			// straight away.
			runnerThread.Interrupt();
		}

		private void remoteEventClient_Disconnected(object sender, EventArgs ea)
		{
			REConnected = false;
		}
	}
}
