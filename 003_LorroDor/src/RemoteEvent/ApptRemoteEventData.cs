using System;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Tells the other calendars that an appointment of a day and calendar group was added, changed or removed.
	/// </summary>
	[Serializable]
	public class ApptRemoteEventData
	{
		public readonly int apptId;

		public readonly DateTime day;

		public readonly int calGrpId;

		public readonly ApptEventType eventType;

		public ApptRemoteEventData()
		{
		}

		public ApptRemoteEventData(ApptEventType type, DateTime day, int calGrpId, int apptId)
		{
			this.eventType = type;
			this.day = day;
			this.calGrpId = calGrpId;
			this.apptId = apptId;
		}

		/* Appointment types */
		[Serializable]
		public enum ApptEventType
		{
			AppointmentAdded,
			AppointmentChanged,
			AppointmentRemoved
		}
	}
}
