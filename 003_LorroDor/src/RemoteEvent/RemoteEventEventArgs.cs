/*
 * Serializable envelope that BinaryFormatter writes whole into each event packet; data holds the
 * event body.
 */
using System;

using log4net;


namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for RemoteEventEventArgs.
	/// </summary>
	[Serializable]
	public class RemoteEventEventArgs
	{
		public object data;

		public RemoteEventEventArgs()
		{
		}

		public RemoteEventEventArgs(object data)
		{
			this.data = data;
		}
	}
}
