/*
 * Serializable body that either carries an ArrayList of db settings or, with no list, a request
 * flag.
 */
using System;
using System.Collections;


namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for DbSettingsRemoteEventData.
	/// </summary>
	[Serializable]
	public class DbSettingsRemoteEventData
	{
		/// <summary>
		/// Items in the list must be types EventTypeBinder accepts, or the receiving client drops
		/// the packet.
		/// </summary>
		public readonly ArrayList dbSettings;
		public readonly bool isRequest;

		public DbSettingsRemoteEventData(ArrayList dbSettings)
		{
			this.dbSettings = dbSettings;
			isRequest = false;
		}

		/// <summary>
		/// dbSettings stays null in this form.
		/// </summary>
		public DbSettingsRemoteEventData(bool isRequest)
		{
			this.isRequest = isRequest;
		}
	}
}
