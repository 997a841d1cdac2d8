/*
 * Reads and writes the Customer table on top of the base collection, joining SQL text from column,
 * where and order fragments and running it through the shared Database object. Deletion runs in
 * one transaction that removes the customer's appointments first. Saving rejects a mobile number
 * already held by another stored record, then inserts or updates by CustId. List and count methods
 * share one where builder, so each count matches the list it goes with.
 */
using System;
using System.Text;
using System.Data;
using System.Data.OleDb;

using FirebirdSql.Data.FirebirdClient;

using LorroDor;

namespace Jalrino.AdCalV2.Db {
	public class CustomerCollection : CustomerCollection_Base {
		
		internal CustomerCollection(AdCalDb db) : base(db) { }

		public bool Delete(CustomerRow row) {
			return DeleteByPrimaryKey(row.CustId);
		}

		/// <summary>
		/// Appointments go first so none is left pointing at a removed customer. If either step
		/// throws, the rollback undoes both and the exception is rethrown, so callers never see a
		/// half-done delete.
		/// </summary>
		public bool DeleteByPrimaryKey(int custId) {
			try{
				Database.BeginTransaction();

				Database.AppointmentCollection.DeleteByCustId(custId);
				bool deleteSuccessful = base.DeleteByPrimaryKey(custId);
				Database.CommitTransaction();
				return deleteSuccessful;
			}
			catch(Exception){
				// Undo any changes
				Database.RollbackTransaction();
				throw;
			}
		}

		public CustomerRow[] GetByResIdRef(int resIdRef) {
			return GetAsArray("ResIdRef="+resIdRef, null);
		}

		/// <summary>
		/// Appointments with CustId 0 are skipped. For CustIds 5, 0 and 7 the filter is "CustId IN
		/// (5,7)". When none remain an empty array is returned, because "IN ()" would not be valid
		/// SQL.
		/// </summary>
		public CustomerRow[] GetBookedCustomers(AppointmentRow[] apptRows) {
			StringBuilder  custIds = new StringBuilder();
			String sep = "";
			bool hasCustIds = false;
			foreach (AppointmentRow apptRow in apptRows) {
				if (apptRow.CustId != 0) {
					custIds.Append(sep + apptRow.CustId);
					sep = ",";
					hasCustIds = true;
				}
			}
			if (!hasCustIds) {return new CustomerRow[]{};}

			string whereStmt = "CustId IN ("+custIds.ToString()+")";
			return GetAsArray(whereStmt, null);
		}

		protected virtual IDbCommand CreateGetCommand(string columsSql, string whereSql, string orderBySql)
		{
			string sql = "SELECT " + columsSql + " FROM Customer";

			if (whereSql!=null && whereSql.Length > 0) {
				sql += " WHERE " + whereSql;
			}

			if (orderBySql != null && orderBySql.Length > 0) {
				sql += " ORDER BY " + orderBySql;
			}

			return Database.CreateCommand(sql);
		}

		/// <summary>
		/// startIndex, length and totalRecordCount are not read: Fill loads every matching row.
		/// "Table" is the name Fill gives the first result set.
		/// </summary>
		public virtual DataTable GetAsDataTable(string columnSql, string whereSql, string orderBySql, int startIndex, int length, ref int totalRecordCount)
		{
			IDbCommand cmd = CreateGetCommand(columnSql, whereSql, orderBySql);
			IDbDataAdapter adapter = Database.CreateDataAdapter(cmd);

			DataSet dataSet = new DataSet();
	
			adapter.Fill(dataSet);

			return dataSet.Tables["Table"];
		}

		public DataTable GetAsDataTable(string columnSql, string whereSql, string orderBySql)
		{
			// The ref argument is required by the overload, so a local placeholder is passed and
			// its value ignored.
			int totalRowCount = -1;
			return GetAsDataTable(columnSql, whereSql, orderBySql, 0, Int32.MaxValue, ref totalRowCount);
		}

		
		public CustomerRow GetBookedCustomer(AppointmentRow apptRow) {
			if (apptRow == null) {return null;}
			return GetByPrimaryKey(apptRow.CustId);
		}
		
		
		/// <summary>
		/// The check runs only for a non-empty mobile number and looks only at the first match. A
		/// match is accepted only when this customer is already stored and has the same CustId,
		/// which covers saving the same record twice.
		/// </summary>
		public int Save(CustomerRow cust) {
			if(cust.MobilePhone != null && cust.MobilePhone.Length > 0){
				CustomerRow[] dup = this.GetByMobile(cust.MobilePhone);

				// Any record found means a duplicate.
				// But special case exists to betray the rule, being that
				// if dup.CustId == cust.CustId, then it is a double save on
				// the same record, which is fine.
				if(dup.Length>0){
					// If the customer being saved has not yet been stored, or it is new as in not
					// the same record then return the mobile phone is a dup.
					if(!cust.IsStoredInDB() || cust.CustId!=dup[0].CustId){
						throw new DuplicateCustomerException("CustomerCollection.Save() Duplicate mobile phone.", dup[0]);
					}
				}
			}
			
			SaveOrUpdateRow(cust);
			return cust.CustId;
		}

		public CustomerRow[] GetByMobile(String mobile){
			// Doubling single quotes keeps the value inside the SQL string literal. A null number
			// is searched as an empty string.
			string escapedMobile = (mobile == null) ? "" : mobile.Replace("'", "''");
			IDbCommand cmd = CreateGetCommand("MobilePhone='"+escapedMobile+"'", null);
			using(IDataReader dataReader = Database.ExecuteReader(cmd)){
				return MapRecords(dataReader);
			}
		}

		/// <summary>
		/// CustId 0 marks a row not yet inserted.
		/// </summary>
		private void SaveOrUpdateRow(CustomerRow cust) {
			if (cust.CustId == 0) {
				this.Insert(cust);
			}
			else {
				this.Update(cust);
			}
		}

		public int GetAllCustomersRowCount(string searchStr) {
			string whereStmt = GetWhereSql(searchStr, 0);
			return this.GetCustRowCount(whereStmt);
		}

		public int GetResourceCustomersRowCount(string searchStr, int resId) {
			string whereStmt = GetWhereSql(searchStr, resId);
			return this.GetCustRowCount(whereStmt);
		}

		private int GetCustRowCount(string whereStmt){
			DataTable table = Database.CustomerCollection.GetAsDataTable("count(*) as customercount", whereStmt, null);
			// count(*) comes back boxed as a long, so it is unboxed as long before being narrowed
			// to int.
			if (table.Rows.Count==1) return (int)(long)table.Rows[0].ItemArray.GetValue(0);
			else return 0;
		}

		

		/// <summary>
		/// Ids 3 and 8 give "3,8"; an empty array gives "".
		/// </summary>
		public string GetCustomerIds(CustomerRow[] customers) {
			StringBuilder  custIds = new StringBuilder();
			String sep = "";
			foreach (CustomerRow cust in customers) {
				custIds.Append(sep + cust.CustId);
				sep = ",";
			}
			if(customers.Length > 0)
				return custIds.ToString();
			else
				return "";
		}

		private string GetCustomerIdsWhereStmt(string searchStr) {
			StringBuilder whereStmt = new StringBuilder();
			whereStmt.Append("select custid from customer where ");
			whereStmt.Append(Util.GetCustomerSearchWhereStmt(searchStr));
			return whereStmt.ToString();
		}
		
		

		/// <summary>
		/// resId 0 means no resource filter. Otherwise the search clause is wrapped in parentheses,
		/// so any OR inside it cannot bind past the added "AND ResIdRef=" condition.
		/// </summary>
		private string GetWhereSql(string searchStr, int resId) {
			StringBuilder whereSql = new StringBuilder();
			whereSql.Append(Util.GetCustomerSearchWhereStmt(searchStr));
			if(resId != 0){
				whereSql.Insert(0, "(");
				whereSql.Append(") AND ResIdRef="+resId);
			}
			return whereSql.ToString();
		}

		public CustomerRow[] GetResourceCustomers(string searchStr, int resId) {
			string whereStmt = GetWhereSql(searchStr, resId);
			return GetAsArray(whereStmt, "Name ASC");
		}

		public CustomerRow[] GetAllCustomers(string searchStr) {
			string whereStmt = GetWhereSql(searchStr, 0);
			return GetAsArray(whereStmt, "Name ASC");
		}
	}
}
