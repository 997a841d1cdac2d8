/*
 * Serializable event body naming a resource id, its calGrp id, and whether the resource was added,
 * modified or deleted.
 */
using System;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for ResourceRemoteEventData.
	/// </summary>
	[Serializable]
	public class ResourceRemoteEventData
	{
		public readonly int resId;
		
		public readonly int calGrpId;
		
		public readonly ResourceEventType eventType;

		/// <summary>
		/// Leaves both ids at 0 and eventType at ResourceAdded.
		/// </summary>
		public ResourceRemoteEventData()
		{
		}

		/// <summary>
		/// Parameter order is type, calGrpId, resId, as RemoteEventUtil.RaiseResourceRemoteEvent
		/// calls it.
		/// </summary>
		public ResourceRemoteEventData(ResourceEventType type, int calGrpId, int resId)
		{
			this.eventType = type;
			this.resId = resId;
			this.calGrpId = calGrpId;
		}

		/* Resource types */
		[Serializable]
		public enum ResourceEventType
		{
			ResourceAdded,
			ResourceModified,
			ResourceDeleted
		}
	}
}
