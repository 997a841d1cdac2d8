using System;
using LorroDor;

using log4net;

namespace Jalrino.Backup
{
	/// <summary>
	/// Restores the calendar database (the Db settings) from a gbak backup file, replacing it.
	/// </summary>
	public class FirebirdDbBackupImport
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(FirebirdDbBackupImport));

		public FirebirdDbBackupImport()
		{
		}

		public void ImportFromLocation(string fbkFile)
		{
			logger.Info("Restores the database from " + fbkFile);
			FirebirdDbBackup.RunGbak("-rep " + FirebirdDbBackup.Quote(fbkFile) + " " + FirebirdDbBackup.Quote(FirebirdDbBackup.DatabaseName()));
		}
	}
}
