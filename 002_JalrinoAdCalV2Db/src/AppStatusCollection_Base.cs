/*
 * Maps AppStatus table rows to AppStatusRow objects through the AdCalDb helper. Every read builds
 * a select command and passes it to MapRecords, which loads all matching rows into an array.
 * Insert writes the AppStatId held by the row, so the caller chooses ids and must avoid
 * duplicates. DeleteAll empties the table.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the AppStatus table. The ids are given by the caller.
	/// </summary>
	public abstract class AppStatusCollection_Base
	{
		private AdCalDb _db;

		public AppStatusCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public AppStatusRow[] GetAll()
		{
			// Sorted by id ascending, with no filter.
			return GetAsArray(null, "AppStatId ASC");
		}

		public AppStatusRow[] GetAsArray(string whereSql, string orderBySql)
		{
			return MapRecords(_db.CreateGetCommand("AppStatus", whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when no status has the id.
		/// </summary>
		public AppStatusRow GetByPrimaryKey(int appStatId)
		{
			// The id goes in as a parameter, not as SQL text.
			IDbCommand cmd = _db.CreateGetCommand("AppStatus", "AppStatId=@AppStatId", null);
			_db.AddParameter(cmd, "AppStatId", appStatId);
			AppStatusRow[] rows = MapRecords(cmd);
			// An empty result gives null; if several rows matched, only the first is returned.
			return rows.Length == 0 ? null : rows[0];
		}

		public void Insert(AppStatusRow value)
		{
			IDbCommand cmd = _db.CreateCommand("INSERT INTO AppStatus (AppStatId, Description, Color) VALUES (@AppStatId, @Description, @Color)");
			_db.AddParameter(cmd, "AppStatId", value.AppStatId);
			_db.AddParameter(cmd, "Description", value.Description);
			_db.AddParameter(cmd, "Color", value.Color);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Returns the number of rows deleted.
		/// </summary>
		public int DeleteAll()
		{
			// A return of 0 means the table was already empty.
			return _db.CreateCommand("DELETE FROM AppStatus").ExecuteNonQuery();
		}

		/// <summary>
		/// The using block closes the reader even if a conversion throws. A NULL AppStatId makes
		/// Convert.ToInt32 throw.
		/// </summary>
		private AppStatusRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					AppStatusRow row = new AppStatusRow();
					row.AppStatId = Convert.ToInt32(reader["AppStatId"]);
					row.Description = AdCalDb.GetString(reader, "Description");
					row.Color = AdCalDb.GetString(reader, "Color");
					list.Add(row);
				}
			}
			return (AppStatusRow[])list.ToArray(typeof(AppStatusRow));
		}
	}
}
