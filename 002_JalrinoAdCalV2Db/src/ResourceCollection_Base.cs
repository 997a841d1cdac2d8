/*
 * Maps the Resource table to ResourceRow objects and back through the AdCalDb held in _db. Every
 * read builds a select with CreateGetCommand and hands it to MapRecords, which turns each record
 * into a row. Inserts, updates and deletes build their own SQL and bind values through
 * AddParameters, which Insert and Update share. Insert takes its key from the Gen_ResId generator
 * and copies the returned id into the row, so any ResId a caller sets before Insert is never sent.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the Resource table. Values are read through the ResourceRow type.
	/// </summary>
	public abstract class ResourceCollection_Base
	{
		/// <summary>
		/// Used by every query; it is assigned only in the constructor.
		/// </summary>
		private AdCalDb _db;

		public ResourceCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public ResourceRow[] GetAsArray(string whereSql, string orderBySql)
		{
			// whereSql and orderBySql reach AdCalDb.CreateGetCommand as SQL text, so they must fit
			// the Resource columns; when nothing matches, the result is an empty array, not null.
			return MapRecords(CreateGetCommand(whereSql, orderBySql));
		}

		/// <summary>
		/// Returns null when no resource has the id.
		/// </summary>
		public ResourceRow GetByPrimaryKey(int resId)
		{
			// The where text names @ResId, which the next line binds, so the two names must agree.
			IDbCommand cmd = CreateGetCommand("ResId=@ResId", null);
			_db.AddParameter(cmd, "ResId", resId);
			ResourceRow[] rows = MapRecords(cmd);
			// Only the first mapped record is returned.
			return rows.Length == 0 ? null : rows[0];
		}

		/// <summary>
		/// The new ResId is written back into the row.
		/// </summary>
		public void Insert(ResourceRow value)
		{
			IDbCommand cmd = _db.CreateCommand("INSERT INTO Resource (ResId, Name, ShortName, Adr1, Adr2, Adr3, Phone, MobilePhone, Email, SocialSecNo, SecSignature, EmploymentDate, "
				+ "ShowInCal, IsActive, Comments, CmpId, CalGrpId, IsAdmin, DefaultApptLength, SendSms, SmsTemplate) VALUES (NEXT VALUE FOR Gen_ResId, @Name, @ShortName, @Adr1, @Adr2, "
				+ "@Adr3, @Phone, @MobilePhone, @Email, @SocialSecNo, @SecSignature, @EmploymentDate, @ShowInCal, @IsActive, @Comments, @CmpId, @CalGrpId, @IsAdmin, @DefaultApptLength, "
				+ "@SendSms, @SmsTemplate) RETURNING ResId");
			// Binds every column except ResId, because the generator supplies the key.
			AddParameters(cmd, value);
			// ExecuteInsert yields the value from RETURNING ResId, so after the call the row
			// carries the id the generator handed out.
			value.ResId = _db.ExecuteInsert(cmd);
		}

		public bool Update(ResourceRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE Resource SET Name=@Name, ShortName=@ShortName, Adr1=@Adr1, Adr2=@Adr2, Adr3=@Adr3, Phone=@Phone, MobilePhone=@MobilePhone, "
				+ "Email=@Email, SocialSecNo=@SocialSecNo, SecSignature=@SecSignature, EmploymentDate=@EmploymentDate, ShowInCal=@ShowInCal, IsActive=@IsActive, Comments=@Comments, "
				+ "CmpId=@CmpId, CalGrpId=@CalGrpId, IsAdmin=@IsAdmin, DefaultApptLength=@DefaultApptLength, SendSms=@SendSms, SmsTemplate=@SmsTemplate WHERE ResId=@ResId");
			AddParameters(cmd, value);
			// ResId is bound after the column values and appears only in the WHERE clause, so
			// Update never changes a row's key.
			_db.AddParameter(cmd, "ResId", value.ResId);
			// True when at least one row matched; false means no Resource had that ResId and
			// nothing was written.
			return 0 != cmd.ExecuteNonQuery();
		}

		public bool DeleteByPrimaryKey(int resId)
		{
			IDbCommand cmd = _db.CreateCommand("DELETE FROM Resource WHERE ResId=@ResId");
			_db.AddParameter(cmd, "ResId", resId);
			// False when no row had this ResId.
			return 0 != cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Protected so that derived collections can build their own filtered selects and pass them
		/// to MapRecords.
		/// </summary>
		protected IDbCommand CreateGetCommand(string whereSql, string orderBySql)
		{
			return _db.CreateGetCommand("Resource", whereSql, orderBySql);
		}

		private void AddParameters(IDbCommand cmd, ResourceRow value)
		{
			_db.AddParameter(cmd, "Name", value.Name);
			_db.AddParameter(cmd, "ShortName", value.ShortName);
			_db.AddParameter(cmd, "Adr1", value.Adr1);
			_db.AddParameter(cmd, "Adr2", value.Adr2);
			_db.AddParameter(cmd, "Adr3", value.Adr3);
			_db.AddParameter(cmd, "Phone", value.Phone);
			_db.AddParameter(cmd, "MobilePhone", value.MobilePhone);
			_db.AddParameter(cmd, "Email", value.Email);
			_db.AddParameter(cmd, "SocialSecNo", value.SocialSecNo);
			_db.AddParameter(cmd, "SecSignature", value.SecSignature);
			// The three nullable columns send null when their Is...Null flag is set, instead of
			// the property's value.
			_db.AddParameter(cmd, "EmploymentDate", value.IsEmploymentDateNull ? null : (object)value.EmploymentDate);
			_db.AddParameter(cmd, "ShowInCal", value.ShowInCal);
			_db.AddParameter(cmd, "IsActive", value.IsIsActiveNull ? null : (object)value.IsActive);
			_db.AddParameter(cmd, "Comments", value.Comments);
			_db.AddParameter(cmd, "CmpId", value.IsCmpIdNull ? null : (object)value.CmpId);
			_db.AddParameter(cmd, "CalGrpId", value.CalGrpId);
			_db.AddParameter(cmd, "IsAdmin", value.IsAdmin);
			_db.AddParameter(cmd, "DefaultApptLength", value.DefaultApptLength);
			_db.AddParameter(cmd, "SendSms", value.SendSms);
			_db.AddParameter(cmd, "SmsTemplate", value.SmsTemplate);
		}

		protected ResourceRow[] MapRecords(IDbCommand cmd)
		{
			ArrayList list = new ArrayList();
			// The using block disposes the reader even if a conversion throws partway through; the
			// rows mapped so far are then discarded with the exception.
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				while (reader.Read())
				{
					ResourceRow row = new ResourceRow();
					// Columns read with Convert and no IsNull check must hold a value, because
					// Convert on DBNull throws InvalidCastException.
					row.ResId = Convert.ToInt32(reader["ResId"]);
					row.Name = AdCalDb.GetString(reader, "Name");
					row.ShortName = AdCalDb.GetString(reader, "ShortName");
					row.Adr1 = AdCalDb.GetString(reader, "Adr1");
					row.Adr2 = AdCalDb.GetString(reader, "Adr2");
					row.Adr3 = AdCalDb.GetString(reader, "Adr3");
					row.Phone = AdCalDb.GetString(reader, "Phone");
					row.MobilePhone = AdCalDb.GetString(reader, "MobilePhone");
					row.Email = AdCalDb.GetString(reader, "Email");
					row.SocialSecNo = AdCalDb.GetString(reader, "SocialSecNo");
					row.SecSignature = AdCalDb.GetString(reader, "SecSignature");
					// A nullable column is skipped when it is null, which leaves whatever value a
					// new ResourceRow starts with.
					if (!AdCalDb.IsNull(reader, "EmploymentDate"))
					{
						row.EmploymentDate = Convert.ToDateTime(reader["EmploymentDate"]);
					}
					row.ShowInCal = Convert.ToInt16(reader["ShowInCal"]);
					if (!AdCalDb.IsNull(reader, "IsActive"))
					{
						row.IsActive = Convert.ToInt16(reader["IsActive"]);
					}
					row.Comments = AdCalDb.GetString(reader, "Comments");
					if (!AdCalDb.IsNull(reader, "CmpId"))
					{
						row.CmpId = Convert.ToInt32(reader["CmpId"]);
					}
					row.CalGrpId = Convert.ToInt32(reader["CalGrpId"]);
					row.IsAdmin = Convert.ToInt16(reader["IsAdmin"]);
					row.DefaultApptLength = Convert.ToInt32(reader["DefaultApptLength"]);
					row.SendSms = Convert.ToInt16(reader["SendSms"]);
					row.SmsTemplate = AdCalDb.GetString(reader, "SmsTemplate");
					list.Add(row);
				}
			}
			// ToArray with the element type gives a typed ResourceRow[]; the cast holds because
			// only ResourceRow objects are added.
			return (ResourceRow[])list.ToArray(typeof(ResourceRow));
		}
	}
}
