/*
 * Pulls database settings from the calendar server during an install run and stores them locally.
 * The constructor reads host and port from Settings, attaches three handlers to the remote event
 * client and connects. Install then sends a settings request and polls configDone, which
 * remote_ConfigRequest sets once a reply has been stored. Install detaches the handlers and
 * disconnects whether or not a reply came, and fails the install when none did.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using System.Diagnostics;
using System.Threading;
using LorroDor;
using LorroDor.RemoteEvent;

namespace ConfigNetClient
{
	[RunInstaller(true)]
	public class ServiceConfigInstaller : System.Configuration.Install.Installer
	{
		private const string ServiceName = "JalrinoCalendar-ConfigNetClient";
		private RemoteEventClient client; 
		private string host;
		private int port;
		/// <summary>
		/// Set only by remote_ConfigRequest after a reply has been applied; Install reads it to end
		/// its wait early.
		/// </summary>
		private bool configDone = false;

		public override void Install(System.Collections.IDictionary stateSaver)
		{
			base.Install(stateSaver);
			SendSettingsRequest();
			// wait for the server's answer, then let go of the server as ConfigNetClientForm does
			for(int i=0; i<10 && !configDone; i++)
			{
				Thread.Sleep(1000);
			}
			// The handlers are removed before Disconnect so that client_Disconnected's reconnect
			// attempt and remote_ConfigRequest no longer run for this object once the wait is
			// over.
			client.Connected -= new ConnectedEventHandler(client_Connected);
			client.Disconnected -= new DisconnectedEventHandler(client_Disconnected);
			client.RemoteEvent -= new RemoteEventHandler(remote_ConfigRequest);
			client.Disconnect();
			if (!configDone)
			{
				// Throwing from Install makes the installer run fail, so a missing reply stops the
				// install.
				throw new Exception("Net client configuration failed, no settings from Jalrino Calendar Server.");
			}
		}
		
		public ServiceConfigInstaller()
		{
			host = Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_HOST);
			port = Settings.getInt(CalendarSettings.REMOTE_EVENT_SERVER_PORT);

			
			client = RemoteEventClient.GetInstance();		

			client.Connected += new ConnectedEventHandler(client_Connected);
			client.Disconnected += new DisconnectedEventHandler(client_Disconnected);
			client.RemoteEvent += new RemoteEventHandler(remote_ConfigRequest);

			// A failed connect is only logged, not thrown, so constructing the installer does not
			// fail here.
			try
			{
				client.Connect(host, port);
				
			} catch (Exception e)
			{
				EventLog.WriteEntry(ServiceName,"Connect to Jalrino Calendar Server failed: " + e.Message,EventLogEntryType.Error);			
			}
		}

		public void SendSettingsRequest()
		{
			client.SendEvent(new RemoteEventEventArgs(new DbSettingsRemoteEventData(true)));		
		}



		private void client_Connected(object sender, System.EventArgs ea)
		{
			EventLog.WriteEntry(ServiceName,"Connected to Jalrino Calendar Server",EventLogEntryType.Information);			
		}

		private void client_Disconnected(object sender, System.EventArgs ea)
		{
			// Waits 10000 ms before each reconnect try; a failed try is logged and not retried
			// from here.
			try
			{
				System.Threading.Thread.Sleep(10000);
				client.Connect(host, port);
				
			} catch (Exception e)
			{
				EventLog.WriteEntry(ServiceName,"ReConnect to Jalrino Calendar Server failed: " + e.Message,EventLogEntryType.Error);			
			}
		}

		private void remote_ConfigRequest(object sender, RemoteEventEventArgs rce)
		{
			EventLog.WriteEntry(ServiceName,"Recieved remote_ConfigRequest from Jalrino Calendar server.",EventLogEntryType.Information);			
			if (rce.data is DbSettingsRemoteEventData)
			{		
				DbSettingsRemoteEventData dbSettingsRemoteEvent = (DbSettingsRemoteEventData)rce.data;

				// Only replies are applied, and a payload still marked as a request is ignored.
				// Every RegSetting in the list is written before configDone is set, so an empty
				// list also counts as done.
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
	}
}
