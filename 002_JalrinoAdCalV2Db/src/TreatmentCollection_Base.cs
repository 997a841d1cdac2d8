/*
 * Maps the Treatment table to TreatmentRow objects. Every read, including GetAll and
 * GetByPrimaryKey, uses a select built by AdCalDb and read by MapRecords. Insert and Update share
 * AddParameters for the four data columns. Insert draws TrtId from the Gen_TrtId generator and
 * writes it back into the row, while Update and Delete find the row by the TrtId it already holds.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the Treatment table.
	/// </summary>
	public abstract class TreatmentCollection_Base
	{
		private AdCalDb _db;

		public TreatmentCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public TreatmentRow[] GetAll()
		{
			// No filter is applied, and the rows are sorted by Description in ascending order.
			return GetAsArray(null, "Description ASC");
		}

		public TreatmentRow[] GetAsArray(string whereSql, string orderBySql)
		{
			return MapRecords(_db.CreateGetCommand("Treatment", whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when no treatment has the id.
		/// </summary>
		public TreatmentRow GetByPrimaryKey(int trtId)
		{
			IDbCommand cmd = _db.CreateGetCommand("Treatment", "TrtId=@TrtId", null);
			_db.AddParameter(cmd, "TrtId", trtId);
			TreatmentRow[] rows = MapRecords(cmd);
			return rows.Length == 0 ? null : rows[0];
		}

		/// <summary>
		/// The new TrtId is written back into the row.
		/// </summary>
		public void Insert(TreatmentRow value)
		{
			IDbCommand cmd = _db.CreateCommand("INSERT INTO Treatment (TrtId, Description, DefaultPrice, DefaultTime, CalColor) "
				+ "VALUES (NEXT VALUE FOR Gen_TrtId, @Description, @DefaultPrice, @DefaultTime, @CalColor) RETURNING TrtId");
			AddParameters(cmd, value);
			// The id comes from RETURNING TrtId, so any TrtId set before the call is overwritten.
			value.TrtId = _db.ExecuteInsert(cmd);
		}

		public bool Update(TreatmentRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE Treatment SET Description=@Description, DefaultPrice=@DefaultPrice, DefaultTime=@DefaultTime, CalColor=@CalColor WHERE TrtId=@TrtId");
			AddParameters(cmd, value);
			// TrtId is added after the data columns and appears only in the WHERE clause, so
			// Update never changes the key.
			_db.AddParameter(cmd, "TrtId", value.TrtId);
			// False when no Treatment has this TrtId.
			return 0 != cmd.ExecuteNonQuery();
		}

		public bool Delete(TreatmentRow value)
		{
			// Only the row's TrtId is used; its other fields are ignored.
			IDbCommand cmd = _db.CreateCommand("DELETE FROM Treatment WHERE TrtId=@TrtId");
			_db.AddParameter(cmd, "TrtId", value.TrtId);
			return 0 != cmd.ExecuteNonQuery();
		}

		private void AddParameters(IDbCommand cmd, TreatmentRow value)
		{
			_db.AddParameter(cmd, "Description", value.Description);
			_db.AddParameter(cmd, "DefaultPrice", value.DefaultPrice);
			_db.AddParameter(cmd, "DefaultTime", value.DefaultTime);
			_db.AddParameter(cmd, "CalColor", value.CalColor);
		}

		private TreatmentRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					TreatmentRow row = new TreatmentRow();
					row.TrtId = Convert.ToInt32(reader["TrtId"]);
					row.Description = AdCalDb.GetString(reader, "Description");
					// DefaultPrice and DefaultTime may be null and then keep the row's initial
					// values, while Description and CalColor are read through AdCalDb.GetString.
					if (!AdCalDb.IsNull(reader, "DefaultPrice"))
					{
						row.DefaultPrice = Convert.ToDecimal(reader["DefaultPrice"]);
					}
					if (!AdCalDb.IsNull(reader, "DefaultTime"))
					{
						row.DefaultTime = Convert.ToInt32(reader["DefaultTime"]);
					}
					row.CalColor = AdCalDb.GetString(reader, "CalColor");
					list.Add(row);
				}
			}
			return (TreatmentRow[])list.ToArray(typeof(TreatmentRow));
		}
	}
}
