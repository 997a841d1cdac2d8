/*
 * Static helpers that wrap an event body in a RemoteEventEventArgs and hand it to the
 * RemoteEventClient singleton, plus the ping used by the connection check runner. Sends go through
 * SendEvent, so while the client is disconnected these events are silently dropped. Each helper
 * builds a fresh envelope, and none of them waits for the server.
 */
using System;

using log4net;


namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for RemoteEventUtil.
	/// </summary>
	public class RemoteEventUtil
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemoteEventUtil));
		
		private RemoteEventUtil()
		{
		}

		public static void RaiseResourceRemoteEvent(int calGrpId, int resId, ResourceRemoteEventData.ResourceEventType type)
		{
			RemoteEventClient client = RemoteEventClient.GetInstance();
			RemoteEventEventArgs reve = new RemoteEventEventArgs();
			reve.data = new ResourceRemoteEventData(type,calGrpId,resId);
			client.SendEvent(reve);
		}

		/// <summary>
		/// Force socket exception if socket is disconnected, otherwise connection 
		/// break wont be detected
		/// </summary>
		public static void SendConnectionPing()
		{
			// Blocks up to 5 seconds waiting for the server's 5-byte reply. A timeout closes the
			// connection and raises Disconnected.
			RemoteEventClient client = RemoteEventClient.GetInstance();
			client.SendPingPacket();
		}

		public static void RaiseAppointmentRemoteEvent(int apptId, ApptRemoteEventData.ApptEventType type, System.DateTime day, int calGrpId)
		{
			RemoteEventClient client = RemoteEventClient.GetInstance();
			RemoteEventEventArgs reve = new RemoteEventEventArgs();
			reve.data = new ApptRemoteEventData(type,day,calGrpId,apptId);
			client.SendEvent(reve);
		}

		public static void RaiseCalGrpRemoteEvent(int calGrpId, CalGrpRemoteEventData.CalGrpEventType type)
		{
			RemoteEventClient client = RemoteEventClient.GetInstance();
			RemoteEventEventArgs reve = new RemoteEventEventArgs();
			reve.data = new CalGrpRemoteEventData(type,calGrpId);
			client.SendEvent(reve);
		}
		
		/// <summary>
		/// The int is carried unchanged as securityValue.
		/// </summary>
		public static void RaiseSecurityActiveRemoteEvent(int active)
		{
			RemoteEventClient client = RemoteEventClient.GetInstance();
			RemoteEventEventArgs reve = new RemoteEventEventArgs();
			reve.data = new SecurityRemoteEventData(active);
			client.SendEvent(reve);
		}
	}
}
