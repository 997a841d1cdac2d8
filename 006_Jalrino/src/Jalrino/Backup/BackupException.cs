using System;

namespace Jalrino.Backup
{
	/// <summary>
	/// A database backup or restore failed.
	/// </summary>
	public class BackupException : ApplicationException
	{
		public BackupException(string message) : base(message)
		{
		}

		public BackupException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
