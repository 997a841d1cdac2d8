/*
 * Serializable event body carrying one int, securityValue, sent by
 * RemoteEventUtil.RaiseSecurityActiveRemoteEvent.
 */
using System;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for SecurityRemoteEvendData.
	/// </summary>
	[Serializable]
	public class SecurityRemoteEventData
	{
		public readonly int securityValue;
		public SecurityRemoteEventData()
		{
		}

		public SecurityRemoteEventData(int value)
		{
			securityValue = value;
		}
	}
}
