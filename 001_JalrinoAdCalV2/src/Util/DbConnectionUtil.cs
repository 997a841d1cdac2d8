using System;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// Tells the main window that the database connection is lost, so it opens the reconnect
	/// dialog (CheckDbConnectionForm).
	/// </summary>
	public class DbConnectionUtil
	{
		private static DbConnectionUtil instance = new DbConnectionUtil();

		/// <summary>
		/// Raised when an error turned out to be a lost database connection.
		/// </summary>
		public event EventHandler Disconnected;

		private DbConnectionUtil()
		{
		}

		public static DbConnectionUtil getInstance()
		{
			return instance;
		}

		public void RaiseDisconnectedEvent()
		{
			EventHandler handler = Disconnected;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
