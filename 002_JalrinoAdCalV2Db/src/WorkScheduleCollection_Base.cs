/*
 * Maps the WorkSchedule table, where each row gives a resource's start and end time and an
 * optional break. Unlike the other collections, the reading loop sits inside GetAsArray itself.
 * Insert and Update share AddParameters, which includes ResId, so Update can move a schedule to
 * another resource. The key is WorkSchedId, which Insert draws from Gen_WorkSchedId and writes
 * back into the row.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the WorkSchedule table, one row per working day of a resource.
	/// </summary>
	public abstract class WorkScheduleCollection_Base
	{
		/// <summary>
		/// The same text as the StartTime column that GetAsArray reads.
		/// </summary>
		public const string StartTimeColumnName = "StartTime";

		private AdCalDb _db;

		public WorkScheduleCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public WorkScheduleRow[] GetAsArray(string whereSql, string orderBySql)
		{
			ArrayList list = new ArrayList();
			// The select is created and executed in one expression, and the reader is disposed
			// when the loop ends or a conversion throws.
			using (IDataReader reader = _db.ExecuteReader(_db.CreateGetCommand("WorkSchedule", whereSql, orderBySql)))
			{
				while (reader.Read())
				{
					WorkScheduleRow row = new WorkScheduleRow();
					row.WorkSchedId = Convert.ToInt32(reader["WorkSchedId"]);
					row.ResId = Convert.ToInt32(reader["ResId"]);
					// StartTime, EndTime and HasBreak are converted with no null check, so a null
					// in any of them throws InvalidCastException.
					row.StartTime = Convert.ToDateTime(reader["StartTime"]);
					row.EndTime = Convert.ToDateTime(reader["EndTime"]);
					row.HasBreak = Convert.ToInt16(reader["HasBreak"]);
					// BreakStart and BreakEnd are read only when they are not null; otherwise the
					// row keeps its initial values.
					if (!AdCalDb.IsNull(reader, "BreakStart"))
					{
						row.BreakStart = Convert.ToDateTime(reader["BreakStart"]);
					}
					if (!AdCalDb.IsNull(reader, "BreakEnd"))
					{
						row.BreakEnd = Convert.ToDateTime(reader["BreakEnd"]);
					}
					list.Add(row);
				}
			}
			return (WorkScheduleRow[])list.ToArray(typeof(WorkScheduleRow));
		}

		/// <summary>
		/// The new WorkSchedId is written back into the row.
		/// </summary>
		public void Insert(WorkScheduleRow value)
		{
			IDbCommand cmd = _db.CreateCommand("INSERT INTO WorkSchedule (WorkSchedId, ResId, StartTime, EndTime, HasBreak, BreakStart, BreakEnd) "
				+ "VALUES (NEXT VALUE FOR Gen_WorkSchedId, @ResId, @StartTime, @EndTime, @HasBreak, @BreakStart, @BreakEnd) RETURNING WorkSchedId");
			AddParameters(cmd, value);
			// Any WorkSchedId set before the call is replaced by the generated one.
			value.WorkSchedId = _db.ExecuteInsert(cmd);
		}

		public bool Update(WorkScheduleRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE WorkSchedule SET ResId=@ResId, StartTime=@StartTime, EndTime=@EndTime, HasBreak=@HasBreak, "
				+ "BreakStart=@BreakStart, BreakEnd=@BreakEnd WHERE WorkSchedId=@WorkSchedId");
			AddParameters(cmd, value);
			// Bound last, after the six column values, for the WHERE clause.
			_db.AddParameter(cmd, "WorkSchedId", value.WorkSchedId);
			// False when no row has this WorkSchedId.
			return 0 != cmd.ExecuteNonQuery();
		}

		public bool Delete(WorkScheduleRow value)
		{
			IDbCommand cmd = _db.CreateCommand("DELETE FROM WorkSchedule WHERE WorkSchedId=@WorkSchedId");
			_db.AddParameter(cmd, "WorkSchedId", value.WorkSchedId);
			return 0 != cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// A null or empty where clause deletes every row.
		/// </summary>
		protected IDbCommand CreateDeleteCommand(string whereSql)
		{
			string sql = "DELETE FROM WorkSchedule";
			if (whereSql != null && whereSql.Length > 0)
			{
				sql += " WHERE " + whereSql;
			}
			// Only built, not run; parameters named in whereSql must be bound by the caller before
			// the command is executed.
			return _db.CreateCommand(sql);
		}

		private void AddParameters(IDbCommand cmd, WorkScheduleRow value)
		{
			_db.AddParameter(cmd, "ResId", value.ResId);
			_db.AddParameter(cmd, "StartTime", value.StartTime);
			_db.AddParameter(cmd, "EndTime", value.EndTime);
			_db.AddParameter(cmd, "HasBreak", value.HasBreak);
			_db.AddParameter(cmd, "BreakStart", value.BreakStart);
			_db.AddParameter(cmd, "BreakEnd", value.BreakEnd);
		}
	}
}
