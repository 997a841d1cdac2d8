/*
 * Queries and writes appointments. Filters are built as SQL where-strings from ids and customer
 * search results and passed to the base class's GetAsArray, delete and count commands. Save runs
 * the customer save and the appointment insert or update in one transaction and rolls it back on
 * any exception. The Insert and Update here stamp CreatedTime and, when the start time moves,
 * reset SmsStatus.
 */
using System;
using System.Data;
using LorroDor;
using System.Text;

namespace Jalrino.AdCalV2.Db
{
    public class AppointmentCollection : AppointmentCollection_Base
    {
        internal AppointmentCollection(AdCalDb db) : base(db)
        {
        }

        /// <summary>
        /// Matches appointments that start after CURRENT_TIME, are not text notes, and belong to a
        /// customer whose row matched searchStr.
        /// </summary>
        private string GetSearchWhereStmt(string searchStr)
        {
            string searchFilter = Database.CustomerCollection.GetCustomerIds(
                Database.CustomerCollection.GetAllCustomers(searchStr));
            // If no customer matches, the id list is empty: NULL stands in for it, as an empty IN
            // list is not valid SQL, and matches no appointment.
            return "StartTime>CURRENT_TIME and IsTextNote=0 and CustId in (" + (searchFilter.Length > 0 ? searchFilter : "NULL") + ")";
            
        }
        public AppointmentRow[] SearchBookedByNameOrNumber(string searchStr)
        {
            // A blank or whitespace-only search returns nothing without querying. A null searchStr
            // throws on Trim.
            if (searchStr.Trim().Length == 0)
            {
                return new AppointmentRow[0];
            }
            string whereStmt = GetSearchWhereStmt(searchStr);
            return GetAsArray(whereStmt, StartTimeColumnName);

        }

        /// <summary>
        /// Uses the same where clause as SearchBookedByNameOrNumber, so the count agrees with the
        /// search results.
        /// </summary>
        public int GetBookedByNameOrNumberCount(string searchStr)
        {
            if (searchStr.Trim().Length == 0)
            {
                return 0;
            }
            string whereStmt = GetSearchWhereStmt(searchStr);
            using (IDbCommand cmd = CreateGetRecordCountCommand(whereStmt))
            {
                // Firebird returns count(*) as a BIGINT, boxed as an Int64.
                return (int)(long)cmd.ExecuteScalar();
            }
        }

         private IDbCommand CreateGetRecordCountCommand(string whereSql)
        {
            string str = "SELECT count(*) FROM Appointment";
            if (whereSql != null && 0 < whereSql.Length)
            {
                str += " WHERE " + whereSql;
            }

            return Database.CreateCommand(str);
        }

        /// <summary>
        /// Limits the day to the active resources of calendar group calGrpId. For resources 4 and 7
        /// the filter gets " and ResId in (4,7)". When there are no resources, an empty array is
        /// returned without a query.
        /// </summary>
        public AppointmentRow[] GetByDay(DateTime date, int calGrpId)
        {
            StringBuilder resIds = new StringBuilder();
            bool resFound = false;
            string commaStr = "";

            ResourceRow[] resRows = Database.ResourceCollection.GetActiveCalResources(calGrpId);

            foreach (ResourceRow resRow in resRows)
            {
                resIds.Append(commaStr + resRow.ResId);
                commaStr = ",";
                resFound = true;
            }

            string searchStr = Util.GetDateWhereStmt(StartTimeColumnName, date);

            if (resFound)
            {
                searchStr += " and ResId in (" + resIds.ToString() + ")";
                return GetAsArray(searchStr, null);
            }
                
            return new AppointmentRow[0];       
        }

        public AppointmentRow[] GetByCustomerYear(DateTime date, int custId)
        {
            // All of custId's appointments in the year of date, using the filter that Util builds.
            string searchStr = Util.GetYearWhereStmt(StartTimeColumnName, date)
                + " AND CustId=" + custId;
            
            return GetAsArray(searchStr, null);
        }

        /// <summary>
        /// Text notes carry no customer. Other appointments save BookedCustomer first and take the
        /// id it returns as CustId. AppId 0 means the appointment is new and gets inserted; any
        /// other value means update. The return value is AppId as it stands after the write.
        /// </summary>
        public int Save(AppointmentRow appt)
        {
            try
            {
                Database.BeginTransaction();
                if (!appt.IsTextNoteBool)
                {
                    int custId = Database.CustomerCollection.Save(appt.BookedCustomer);
                    appt.CustId = custId;
                }

                if (appt.AppId == 0)
                {
                    Insert(appt);
                }
                else
                {
                    Update(appt);
                }
                Database.CommitTransaction();
                return appt.AppId; 
              }
              catch (Exception)
              {
                  // Undoes the customer save as well, then rethrows the same exception.
                  Database.RollbackTransaction();
                  throw;
              }
        }

        private bool AppointmentStartHasChanged(AppointmentRow appt)
        {
            
            // Reads the stored row, so this must run before base.Update overwrites it.
            AppointmentRow dbAppt = GetByPrimaryKey(appt.AppId);
            return !dbAppt.StartTime.Equals(appt.StartTime);
        }

        public void Insert(AppointmentRow row)
        {
            // CreatedTime is stamped here and not taken from the caller.
            row.CreatedTime = DateTime.Now;
            base.Insert(row);
        }

        public void Update(AppointmentRow row) {
          // Moving the start resets SmsStatus to 0 and restamps CreatedTime. Any other edit keeps
          // both values.
          if (AppointmentStartHasChanged(row))
          {
            row.SmsStatus = 0;
            row.CreatedTime = DateTime.Now;
          }
          base.Update(row);
        }

        public AppointmentRow[] GetByTrtId(int trtId)
        {
            return GetAsArray("TrtId=" + trtId, null);
        }

        /// <summary>
        /// Deletes every appointment of the customer in one statement.
        /// </summary>
        public void DeleteByCustId(int custId)
        {
            using (IDbCommand cmd = CreateDeleteCommand("CustId=" + custId))
            {
                cmd.ExecuteNonQuery();
            }
        }

        public void DeleteByResId(int resId)
        {
            using (IDbCommand cmd = CreateDeleteCommand("ResId=" + resId))
            {
                cmd.ExecuteNonQuery();
            }
        }
    
    }
}
