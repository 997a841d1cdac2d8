/*
 * Maps Appointment table rows to AppointmentRow objects. Inserts take a new AppId from the
 * Gen_AppId generator and write it back into the row. Updates and deletes find the row by AppId,
 * and report false when no row matched. Insert and Update share AddParameters, so both statements
 * bind the same eleven column values. Subclasses can build filtered deletes with
 * CreateDeleteCommand.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the Appointment table. Values are read through the AppointmentRow
	/// type, so a text note stores no customer, treatment or status.
	/// </summary>
	public abstract class AppointmentCollection_Base
	{
		/// <summary>
		/// Exposed so callers can name the start column in where or order clauses.
		/// </summary>
		public const string StartTimeColumnName = "StartTime";

		private AdCalDb _db;

		public AppointmentCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public AppointmentRow[] GetAsArray(string whereSql, string orderBySql)
		{
			return MapRecords(_db.CreateGetCommand("Appointment", whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when no appointment has the id.
		/// </summary>
		public AppointmentRow GetByPrimaryKey(int appId)
		{
			IDbCommand cmd = _db.CreateGetCommand("Appointment", "AppId=@AppId", null);
			_db.AddParameter(cmd, "AppId", appId);
			AppointmentRow[] rows = MapRecords(cmd);
			return rows.Length == 0 ? null : rows[0];
		}

		/// <summary>
		/// The new AppId is written back into the row.
		/// </summary>
		public void Insert(AppointmentRow value)
		{
			// The id comes from NEXT VALUE FOR Gen_AppId, and RETURNING hands it back to
			// ExecuteInsert, so any AppId already in the row is ignored.
			IDbCommand cmd = _db.CreateCommand("INSERT INTO Appointment (AppId, CustId, ResId, AppStatId, IsTextNote, TrtId, AskedForRes, StartTime, EndTime, CreatedTime, Comments, SmsStatus) "
				+ "VALUES (NEXT VALUE FOR Gen_AppId, @CustId, @ResId, @AppStatId, @IsTextNote, @TrtId, @AskedForRes, @StartTime, @EndTime, @CreatedTime, @Comments, @SmsStatus) RETURNING AppId");
			AddParameters(cmd, value);
			// The row keeps its generated id, so a later Update or Delete with this same object
			// hits the new record.
			value.AppId = _db.ExecuteInsert(cmd);
		}

		public bool Update(AppointmentRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE Appointment SET CustId=@CustId, ResId=@ResId, AppStatId=@AppStatId, IsTextNote=@IsTextNote, TrtId=@TrtId, AskedForRes=@AskedForRes, "
				+ "StartTime=@StartTime, EndTime=@EndTime, CreatedTime=@CreatedTime, Comments=@Comments, SmsStatus=@SmsStatus WHERE AppId=@AppId");
			AddParameters(cmd, value);
			// Added after the shared parameters because only the WHERE clause uses AppId.
			_db.AddParameter(cmd, "AppId", value.AppId);
			// False means no appointment had this AppId; nothing was changed.
			return 0 != cmd.ExecuteNonQuery();
		}

		public bool Delete(AppointmentRow value)
		{
			IDbCommand cmd = _db.CreateCommand("DELETE FROM Appointment WHERE AppId=@AppId");
			_db.AddParameter(cmd, "AppId", value.AppId);
			// False when no row had the id.
			return 0 != cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// A null or empty where clause deletes every appointment.
		/// </summary>
		protected IDbCommand CreateDeleteCommand(string whereSql)
		{
			// whereSql is appended exactly as written. Any parameters it names must be added to
			// the returned command before it runs.
			string sql = "DELETE FROM Appointment";
			if (whereSql != null && whereSql.Length > 0)
			{
				sql += " WHERE " + whereSql;
			}
			return _db.CreateCommand(sql);
		}

		private void AddParameters(IDbCommand cmd, AppointmentRow value)
		{
			_db.AddParameter(cmd, "CustId", value.CustId);
			_db.AddParameter(cmd, "ResId", value.ResId);
			_db.AddParameter(cmd, "AppStatId", value.AppStatId);
			_db.AddParameter(cmd, "IsTextNote", value.IsTextNote);
			_db.AddParameter(cmd, "TrtId", value.TrtId);
			_db.AddParameter(cmd, "AskedForRes", value.AskedForRes);
			_db.AddParameter(cmd, "StartTime", value.StartTime);
			_db.AddParameter(cmd, "EndTime", value.EndTime);
			_db.AddParameter(cmd, "CreatedTime", value.CreatedTime);
			_db.AddParameter(cmd, "Comments", value.Comments);
			_db.AddParameter(cmd, "SmsStatus", value.SmsStatus);
		}

		private AppointmentRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					AppointmentRow row = new AppointmentRow();
					// These Convert calls throw on NULL, so every column except CreatedTime must
					// hold a value.
					row.AppId = Convert.ToInt32(reader["AppId"]);
					row.CustId = Convert.ToInt32(reader["CustId"]);
					row.ResId = Convert.ToInt32(reader["ResId"]);
					row.AppStatId = Convert.ToInt32(reader["AppStatId"]);
					row.IsTextNote = Convert.ToInt16(reader["IsTextNote"]);
					row.TrtId = Convert.ToInt32(reader["TrtId"]);
					row.AskedForRes = Convert.ToInt16(reader["AskedForRes"]);
					row.StartTime = Convert.ToDateTime(reader["StartTime"]);
					row.EndTime = Convert.ToDateTime(reader["EndTime"]);
					// CreatedTime may be NULL. In that case the row keeps whatever default
					// AppointmentRow gives it.
					if (!AdCalDb.IsNull(reader, "CreatedTime"))
					{
						row.CreatedTime = Convert.ToDateTime(reader["CreatedTime"]);
					}
					row.Comments = AdCalDb.GetString(reader, "Comments");
					row.SmsStatus = Convert.ToInt32(reader["SmsStatus"]);
					list.Add(row);
				}
			}
			return (AppointmentRow[])list.ToArray(typeof(AppointmentRow));
		}
	}
}
