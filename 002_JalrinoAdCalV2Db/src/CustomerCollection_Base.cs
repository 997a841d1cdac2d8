/*
 * Maps Customer table rows to CustomerRow objects. It differs from the sibling tables in two ways:
 * select commands come from the virtual CreateGetCommand, and MapRecords is protected and takes an
 * open reader. So a derived class can change what is selected, or map readers it opened itself.
 * Insert draws CustId from Gen_CustId and writes it back, and Sex is the one column that
 * round-trips NULL on both read and write.
 */
using System;
using System.Collections;
using System.Data;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Reads and writes rows of the Customer table.
	/// </summary>
	public abstract class CustomerCollection_Base
	{
		private AdCalDb _db;

		public CustomerCollection_Base(AdCalDb db)
		{
			_db = db;
		}

		protected AdCalDb Database
		{
			get { return _db; }
		}

		public CustomerRow[] GetAsArray(string whereSql, string orderBySql)
		{
			// The reader is opened here and closed when the using block ends, after MapRecords has
			// read it to the end.
			using (IDataReader reader = _db.ExecuteReader(CreateGetCommand(whereSql, orderBySql)))
			{
				return MapRecords(reader);
			}
		}

		/// <summary>
		/// Returns null when no customer has the id.
		/// </summary>
		public CustomerRow GetByPrimaryKey(int custId)
		{
			// Also goes through the virtual CreateGetCommand, so an override changes lookups by id
			// as well. The override must keep the @CustId parameter usable.
			IDbCommand cmd = CreateGetCommand("CustId=@CustId", null);
			_db.AddParameter(cmd, "CustId", custId);
			using (IDataReader reader = _db.ExecuteReader(cmd))
			{
				CustomerRow[] rows = MapRecords(reader);
				// Null when no customer matched.
				return rows.Length == 0 ? null : rows[0];
			}
		}

		/// <summary>
		/// The new CustId is written back into the row.
		/// </summary>
		public void Insert(CustomerRow value)
		{
			// RETURNING hands the generated CustId to ExecuteInsert, and any CustId already in the
			// row is ignored.
			IDbCommand cmd = _db.CreateCommand("INSERT INTO Customer (CustId, Name, MobilePhone, HomePhone, WorkPhone, HomeAdr1, HomeAdr2, HomeAdr3, InvoiceAdr1, InvoiceAdr2, InvoiceAdr3, "
				+ "Email, BirthYear, Sex, SocialSecNo, Comments, NoAdvertising, ResIdRef, NoSpam) VALUES (NEXT VALUE FOR Gen_CustId, @Name, @MobilePhone, @HomePhone, @WorkPhone, "
				+ "@HomeAdr1, @HomeAdr2, @HomeAdr3, @InvoiceAdr1, @InvoiceAdr2, @InvoiceAdr3, @Email, @BirthYear, @Sex, @SocialSecNo, @Comments, @NoAdvertising, @ResIdRef, @NoSpam) RETURNING CustId");
			AddParameters(cmd, value);
			value.CustId = _db.ExecuteInsert(cmd);
		}

		public bool Update(CustomerRow value)
		{
			IDbCommand cmd = _db.CreateCommand("UPDATE Customer SET Name=@Name, MobilePhone=@MobilePhone, HomePhone=@HomePhone, WorkPhone=@WorkPhone, HomeAdr1=@HomeAdr1, HomeAdr2=@HomeAdr2, "
				+ "HomeAdr3=@HomeAdr3, InvoiceAdr1=@InvoiceAdr1, InvoiceAdr2=@InvoiceAdr2, InvoiceAdr3=@InvoiceAdr3, Email=@Email, BirthYear=@BirthYear, Sex=@Sex, "
				+ "SocialSecNo=@SocialSecNo, Comments=@Comments, NoAdvertising=@NoAdvertising, ResIdRef=@ResIdRef, NoSpam=@NoSpam WHERE CustId=@CustId");
			AddParameters(cmd, value);
			// Added after the shared parameters because only the WHERE clause uses CustId.
			_db.AddParameter(cmd, "CustId", value.CustId);
			// False when no customer had this CustId.
			return 0 != cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Works from the id alone, without a row; returns false when nothing was deleted.
		/// </summary>
		public bool DeleteByPrimaryKey(int custId)
		{
			IDbCommand cmd = _db.CreateCommand("DELETE FROM Customer WHERE CustId=@CustId");
			_db.AddParameter(cmd, "CustId", custId);
			return 0 != cmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Virtual hook; by default it selects from Customer with the given where and order
		/// clauses, either of which may be null.
		/// </summary>
		protected virtual IDbCommand CreateGetCommand(string whereSql, string orderBySql)
		{
			return _db.CreateGetCommand("Customer", whereSql, orderBySql);
		}

		/// <summary>
		/// The caller owns the reader. This method reads it to the end but never closes it.
		/// </summary>
		protected CustomerRow[] MapRecords(IDataReader reader)
		{
			ArrayList list = new ArrayList();
			while (reader.Read())
			{
				CustomerRow row = new CustomerRow();
				row.CustId = Convert.ToInt32(reader["CustId"]);
				row.Name = AdCalDb.GetString(reader, "Name");
				row.MobilePhone = AdCalDb.GetString(reader, "MobilePhone");
				row.HomePhone = AdCalDb.GetString(reader, "HomePhone");
				row.WorkPhone = AdCalDb.GetString(reader, "WorkPhone");
				row.HomeAdr1 = AdCalDb.GetString(reader, "HomeAdr1");
				row.HomeAdr2 = AdCalDb.GetString(reader, "HomeAdr2");
				row.HomeAdr3 = AdCalDb.GetString(reader, "HomeAdr3");
				row.InvoiceAdr1 = AdCalDb.GetString(reader, "InvoiceAdr1");
				row.InvoiceAdr2 = AdCalDb.GetString(reader, "InvoiceAdr2");
				row.InvoiceAdr3 = AdCalDb.GetString(reader, "InvoiceAdr3");
				row.Email = AdCalDb.GetString(reader, "Email");
				row.BirthYear = AdCalDb.GetString(reader, "BirthYear");
				// Sex may be NULL. Then row.Sex is not assigned and keeps the row's default.
				if (!AdCalDb.IsNull(reader, "Sex"))
				{
					row.Sex = Convert.ToInt32(reader["Sex"]);
				}
				row.SocialSecNo = AdCalDb.GetString(reader, "SocialSecNo");
				row.Comments = AdCalDb.GetString(reader, "Comments");
				// These Convert calls throw on NULL, so NoAdvertising, ResIdRef and NoSpam must
				// always hold values.
				row.NoAdvertising = Convert.ToInt16(reader["NoAdvertising"]);
				row.ResIdRef = Convert.ToInt32(reader["ResIdRef"]);
				row.NoSpam = Convert.ToInt16(reader["NoSpam"]);
				list.Add(row);
			}
			return (CustomerRow[])list.ToArray(typeof(CustomerRow));
		}

		private void AddParameters(IDbCommand cmd, CustomerRow value)
		{
			_db.AddParameter(cmd, "Name", value.Name);
			_db.AddParameter(cmd, "MobilePhone", value.MobilePhone);
			_db.AddParameter(cmd, "HomePhone", value.HomePhone);
			_db.AddParameter(cmd, "WorkPhone", value.WorkPhone);
			_db.AddParameter(cmd, "HomeAdr1", value.HomeAdr1);
			_db.AddParameter(cmd, "HomeAdr2", value.HomeAdr2);
			_db.AddParameter(cmd, "HomeAdr3", value.HomeAdr3);
			_db.AddParameter(cmd, "InvoiceAdr1", value.InvoiceAdr1);
			_db.AddParameter(cmd, "InvoiceAdr2", value.InvoiceAdr2);
			_db.AddParameter(cmd, "InvoiceAdr3", value.InvoiceAdr3);
			_db.AddParameter(cmd, "Email", value.Email);
			_db.AddParameter(cmd, "BirthYear", value.BirthYear);
			// Binds NULL when IsSexNull is set. The cast to object gives both branches a common
			// type, so the conditional compiles and the int value is boxed.
			_db.AddParameter(cmd, "Sex", value.IsSexNull ? null : (object)value.Sex);
			_db.AddParameter(cmd, "SocialSecNo", value.SocialSecNo);
			_db.AddParameter(cmd, "Comments", value.Comments);
			_db.AddParameter(cmd, "NoAdvertising", value.NoAdvertising);
			_db.AddParameter(cmd, "ResIdRef", value.ResIdRef);
			_db.AddParameter(cmd, "NoSpam", value.NoSpam);
		}
	}
}
