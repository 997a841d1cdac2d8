/*
 * Maps CalendarGroup rows, which hold only an id and a description, to CalendarGroupRow objects.
 * Reads go through CreateGetCommand and MapRecords. Insert draws the id from Gen_CalGrpId and
 * writes it back into the row. Update and Delete locate the row by CalGrpId and return false when
 * no row matched.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the CalendarGroup table.
	/// </summary>
	public abstract class CalendarGroupCollection_Base
	{
		private AdCalDb _db;

		public CalendarGroupCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public CalendarGroupRow[] GetAll()
		{
			// Sorted by Description so groups appear alphabetically.
			return GetAsArray(null, "Description ASC");
		}

		public CalendarGroupRow[] GetAsArray(string whereSql, string orderBySql)
		{
			return MapRecords(_db.CreateGetCommand("CalendarGroup", whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when no group has the id.
		/// </summary>
		public CalendarGroupRow GetByPrimaryKey(int calGrpId)
		{
			IDbCommand cmd = _db.CreateGetCommand("CalendarGroup", "CalGrpId=@CalGrpId", null);
			_db.AddParameter(cmd, "CalGrpId", calGrpId);
			CalendarGroupRow[] rows = MapRecords(cmd);
			// Null when nothing matched; otherwise the first row.
			return rows.Length == 0 ? null : rows[0];
		}

		/// <summary>
		/// The new CalGrpId is written back into the row.
		/// </summary>
		public void Insert(CalendarGroupRow value)
		{
			// RETURNING passes the generated id to ExecuteInsert, and any CalGrpId already in the
			// row is ignored.
			IDbCommand cmd = _db.CreateCommand("INSERT INTO CalendarGroup (CalGrpId, Description) VALUES (NEXT VALUE FOR Gen_CalGrpId, @Description) RETURNING CalGrpId");
			_db.AddParameter(cmd, "Description", value.Description);
			value.CalGrpId = _db.ExecuteInsert(cmd);
		}

		public bool Update(CalendarGroupRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE CalendarGroup SET Description=@Description WHERE CalGrpId=@CalGrpId");
			_db.AddParameter(cmd, "Description", value.Description);
			_db.AddParameter(cmd, "CalGrpId", value.CalGrpId);
			// False when no group had this id.
			return 0 != cmd.ExecuteNonQuery();
		}

		public bool Delete(CalendarGroupRow value)
		{
			IDbCommand cmd = _db.CreateCommand("DELETE FROM CalendarGroup WHERE CalGrpId=@CalGrpId");
			_db.AddParameter(cmd, "CalGrpId", value.CalGrpId);
			return 0 != cmd.ExecuteNonQuery();
		}

		private CalendarGroupRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			// The reader is disposed by the using block even if a conversion throws; a NULL
			// CalGrpId makes Convert.ToInt32 throw.
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					CalendarGroupRow row = new CalendarGroupRow();
					row.CalGrpId = Convert.ToInt32(reader["CalGrpId"]);
					row.Description = AdCalDb.GetString(reader, "Description");
					list.Add(row);
				}
			}
			return (CalendarGroupRow[])list.ToArray(typeof(CalendarGroupRow));
		}
	}
}
