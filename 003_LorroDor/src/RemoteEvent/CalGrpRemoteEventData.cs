/*
 * Serializable event body carried in RemoteEventEventArgs.data. It gives a calGrp id and whether
 * that Grp was added, modified or deleted.
 */
using System;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for CalGrpRemoteEventData.
	/// </summary>
	[Serializable]
	public class CalGrpRemoteEventData
	{
		public readonly int calGrpId;
		
		public readonly CalGrpEventType eventType;

		/// <summary>
		/// Leaves calGrpId at 0 and eventType at GrpAdded, the enum's first member.
		/// </summary>
		public CalGrpRemoteEventData()
		{
		}

		public CalGrpRemoteEventData(CalGrpEventType type, int calGrpId)
		{
			this.eventType = type;
			this.calGrpId = calGrpId;
		}

		/* Resource types */
		[Serializable]
		public enum CalGrpEventType
		{
			GrpAdded,
			GrpModified,
			GrpDeleted
		}
	}
}
