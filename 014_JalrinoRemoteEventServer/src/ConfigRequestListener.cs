/*
 * Connects as a client to the remote event server named in the LorroDor settings and answers
 * database settings requests with values from those settings. The constructor connects at once, so
 * building the object starts listening. A dropped connection is retried after 10 seconds, and Stop
 * disconnects.
 */
using System;
using System.Collections;
using LorroDor.RemoteEvent;
using LorroDor;
using log4net;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for ConfigRequestListener.
	/// </summary>
	public class ConfigRequestListener {
		private RemoteEventClient client = null;
		private static readonly ILog logger = LogManager.GetLogger(typeof(ConfigRequestListener));
		private string host;
		private int port;

		public ConfigRequestListener() {
			// Host and port come from LorroDor.Settings, not from this namespace's Settings, and
			// they are kept for reconnects.
			host = LorroDor.Settings.getString(LorroDor.CalendarSettings.REMOTE_EVENT_SERVER_HOST);
			port = LorroDor.Settings.getInt(LorroDor.CalendarSettings.REMOTE_EVENT_SERVER_PORT);

			client = RemoteEventClient.GetInstance();
			client.setPingCheck(false);
			client.Connected += new ConnectedEventHandler(client_Connected);
			client.Disconnected += new DisconnectedEventHandler(client_Disconnected);
			client.RemoteEvent += new RemoteEventHandler(remote_ConfigRequest);
			
			client.Connect(host,port);
		}

		private void client_Connected(object sender, EventArgs ea) {
			logger.Info("Connected to server");
		}

		public void Stop() {
			client.Disconnect();
		}

		private void client_Disconnected(object sender, EventArgs ea) {
			try {
				logger.Info("Disconnected from server");
				// Waits 10 seconds before reconnecting, which blocks the thread that raised the
				// event. A failed connect is only logged.
				System.Threading.Thread.Sleep(10000);
				logger.Info("Reconnecting..");
				client.Connect(host, port);
			} catch(Exception e) {
				logger.Error(e.Message, e);
			}
		}

		private void remote_ConfigRequest(object sender, RemoteEventEventArgs rce) {
			// Only DbSettingsRemoteEventData marked as a request gets a reply. Other event types
			// and non-request data are ignored.
			if(rce.data is DbSettingsRemoteEventData) {
				DbSettingsRemoteEventData data = (DbSettingsRemoteEventData)rce.data;
				
				if(data.isRequest) {
					// Collects the thirteen database registry settings in a fixed order and sends
					// them back through the same client as a new event.
					ArrayList dbSettings = new ArrayList();
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_CHARSET));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_CONNECTION_LIFETIME));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_DATABASE));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_DIALECT));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_MAX_POOL_SIZE));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_MIN_POOL_SIZE));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_PACKETSIZE));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_PASSWORD));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_POOLING));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_PORT));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_SERVER));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_SERVER_TYPE));
					dbSettings.Add(LorroDor.Settings.getRegSetting(CalendarSettings.DB_FB_USER));

					data = new DbSettingsRemoteEventData(dbSettings);

					client.SendEvent(new RemoteEventEventArgs(data));
				}
			}
		}
	}
}
