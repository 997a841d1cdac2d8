/*
 * Maps the ResourceTreatment table, whose rows pair a ResId with a TrtId and carry a Price and a
 * TrtTime. Reads go through AdCalDb.CreateGetCommand and MapRecords. Insert binds all four
 * columns, so the caller supplies both keys. Deleting is left to derived classes, which build a
 * DELETE with CreateDeleteCommand and run it themselves.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the ResourceTreatment table, keyed by ResId and TrtId together.
	/// </summary>
	public abstract class ResourceTreatmentCollection_Base
	{
		private AdCalDb _db;

		public ResourceTreatmentCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public ResourceTreatmentRow[] GetAsArray(string whereSql, string orderBySql)
		{
			return MapRecords(_db.CreateGetCommand("ResourceTreatment", whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when the resource does not offer the treatment.
		/// </summary>
		public ResourceTreatmentRow GetByPrimaryKey(int resId, int trtId)
		{
			// Both parts of the key are bound, and the first match is returned.
			IDbCommand cmd = _db.CreateGetCommand("ResourceTreatment", "ResId=@ResId AND TrtId=@TrtId", null);
			_db.AddParameter(cmd, "ResId", resId);
			_db.AddParameter(cmd, "TrtId", trtId);
			ResourceTreatmentRow[] rows = MapRecords(cmd);
			return rows.Length == 0 ? null : rows[0];
		}

		public void Insert(ResourceTreatmentRow value)
		{
			// There is no generator here: ResId and TrtId are inserted as given, and nothing is
			// written back into the row.
			IDbCommand cmd = _db.CreateCommand("INSERT INTO ResourceTreatment (ResId, TrtId, Price, TrtTime) VALUES (@ResId, @TrtId, @Price, @TrtTime)");
			_db.AddParameter(cmd, "ResId", value.ResId);
			_db.AddParameter(cmd, "TrtId", value.TrtId);
			_db.AddParameter(cmd, "Price", value.Price);
			_db.AddParameter(cmd, "TrtTime", value.TrtTime);
			cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// A null or empty where clause deletes every row.
		/// </summary>
		protected IDbCommand CreateDeleteCommand(string whereSql)
		{
			string sql = "DELETE FROM ResourceTreatment";
			if (whereSql != null && whereSql.Length > 0)
			{
				sql += " WHERE " + whereSql;
			}
			// The command is only built, not executed; the caller binds any parameters named in
			// whereSql and then runs it.
			return _db.CreateCommand(sql);
		}

		private ResourceTreatmentRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					ResourceTreatmentRow row = new ResourceTreatmentRow();
					row.ResId = Convert.ToInt32(reader["ResId"]);
					row.TrtId = Convert.ToInt32(reader["TrtId"]);
					// Price and TrtTime may be null, in which case the row keeps its initial
					// values.
					if (!AdCalDb.IsNull(reader, "Price"))
					{
						row.Price = Convert.ToDecimal(reader["Price"]);
					}
					if (!AdCalDb.IsNull(reader, "TrtTime"))
					{
						row.TrtTime = Convert.ToInt32(reader["TrtTime"]);
					}
					list.Add(row);
				}
			}
			return (ResourceTreatmentRow[])list.ToArray(typeof(ResourceTreatmentRow));
		}
	}
}
