using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the Settings table.
	/// </summary>
	public abstract class SettingsCollection_Base
	{
		private AdCalDb _db;

		public SettingsCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public SettingsRow[] GetAsArray(string whereSql, string orderBySql)
		{
			ArrayList list = new ArrayList();
			foreach (DataRow dataRow in GetAsDataTable(whereSql, orderBySql).Rows)
			{
				SettingsRow row = new SettingsRow();
				row.SettingId = Convert.ToInt32(dataRow["SettingId"]);
				row.SettingName = (string)dataRow["SettingName"];
				row.SettingValue = (dataRow["SettingValue"] == DBNull.Value) ? "" : (string)dataRow["SettingValue"];
				list.Add(row);
			}
			return (SettingsRow[])list.ToArray(typeof(SettingsRow));
		}

		/// <summary>
		/// The columns in table order: SettingId, SettingName, SettingValue.
		/// </summary>
		public DataTable GetAsDataTable(string whereSql, string orderBySql)
		{
			IDbDataAdapter adapter = _db.CreateDataAdapter(_db.CreateGetCommand("Settings", whereSql, orderBySql));
			DataSet dataSet = new DataSet();
			adapter.Fill(dataSet);
			return dataSet.Tables["Table"];
		}

		/// <summary>
		/// Writes the modified rows of a table from GetAsDataTable back by their SettingId.
		/// </summary>
		public void Update(DataTable table)
		{
			foreach (DataRow dataRow in table.Rows)
			{
				if (dataRow.RowState == DataRowState.Modified)
				{
					IDbCommand cmd = _db.CreateCommand("UPDATE Settings SET SettingName=@SettingName, SettingValue=@SettingValue WHERE SettingId=@SettingId");
					_db.AddParameter(cmd, "SettingName", dataRow["SettingName"]);
					_db.AddParameter(cmd, "SettingValue", dataRow["SettingValue"]);
					_db.AddParameter(cmd, "SettingId", dataRow["SettingId"]);
					cmd.ExecuteNonQuery();
				}
			}
			table.AcceptChanges();
		}

		/// <summary>
		/// The new SettingId is written back into the row.
		/// </summary>
		public void Insert(SettingsRow value)
		{
			IDbCommand cmd = _db.CreateCommand("INSERT INTO Settings (SettingId, SettingName, SettingValue) VALUES (NEXT VALUE FOR Gen_SettingId, @SettingName, @SettingValue) RETURNING SettingId");
			_db.AddParameter(cmd, "SettingName", value.SettingName);
			_db.AddParameter(cmd, "SettingValue", value.SettingValue);
			value.SettingId = _db.ExecuteInsert(cmd);
		}
	}
}
