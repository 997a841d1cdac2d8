/*
 * Keeps the appointment status table stocked with three default statuses and reads statuses for
 * appointments. The constructor counts the stored rows, and if there are fewer than three it
 * deletes every row and reinserts the defaults with ids 1 to 3. Id 1 is then the default status.
 * GetAppointmentStatus collects the distinct status ids of a batch of appointments and fetches
 * them in one query.
 */
using System.Collections;
using FirebirdSql.Data.FirebirdClient;  // Firebird Data Provider for .NET
using LorroDor;
using System.Text;

namespace Jalrino.AdCalV2.Db
{
	public class AppStatusCollection : AppStatusCollection_Base
	{
        /// <summary>
        /// Parallel to statRowsColor: entry i becomes the row with AppStatId i+1, so the two arrays
        /// must keep the same order and at least DefaultAppStatusCount entries.
        /// </summary>
        private static string[] statRowsDesc = new string[] { "Booked", "Arrived", "Missed" };
        private static string[] statRowsColor = new string[] { "98FCFA", "A2F2D8", "5B5BFF" };

        private static int DefaultAppStatusCount = 3;


        /// <summary>
        /// Matches the first inserted default, "Booked", which gets id 1 from the loop below.
        /// </summary>
        private static int DefaultStatusId = 1; 

        
        internal AppStatusCollection(AdCalDb db) : base(db)
        {
            // Insert Rows if not already exist.
            if (!DefaultRowsCreated())
            {
                CreateDefaultStatusRows();
            }

        }

        private bool DefaultRowsCreated() {
            // Fewer rows than the three defaults trigger a full rebuild; statuses added to them are kept.
            AppStatusRow[] rows = GetAll();
            if (rows.Length >= DefaultAppStatusCount) { 
                return true;
            }
            return false;
        }

        private void CreateDefaultStatusRows()
        {

            // Clears any partial set first, so inserting the fixed ids 1 to 3 cannot clash with
            // rows already stored.
            DeleteAll();
            AppStatusRow row;
            for (int i = 0; i < DefaultAppStatusCount; i++)
            {
                row = new AppStatusRow();
                 row.AppStatId = i + 1;
                 row.Description = statRowsDesc[i];
                 row.Color = statRowsColor[i];
                 Insert(row);
            }
           
        }

        /// <summary>
        /// The SortedList only serves as a set of ids already seen, and status id 0 is skipped. For
        /// appointments with ids 2, 0, 2 and 3, the filter becomes "AppStatId IN (2,3)".
        /// </summary>
        public AppStatusRow[] GetAppointmentStatus(AppointmentRow[] apptRows)
        {
            
            SortedList statList = new SortedList();
            StringBuilder statIds = new StringBuilder();
            string commaStr = "";

            foreach (AppointmentRow apptRow in apptRows)
            {
                  if (apptRow.AppStatId != 0 && !statList.ContainsKey(apptRow.AppStatId))
                  {
                      statIds.Append(commaStr+apptRow.AppStatId);
                      commaStr = ",";
                      statList.Add(apptRow.AppStatId, null);
                  }
            }

            
            // An empty list would give "IN ()", so no query runs and an empty array is returned
            // instead.
            if (statList.Count == 0) {
                return new AppStatusRow[0];
            }

            string searchStr = "AppStatId IN ("+statIds.ToString()+")";
            
            statList.Clear();
            return GetAsArray(searchStr, null);
        }

        public AppStatusRow GetDefaultAppStatus()
        {
            return GetByPrimaryKey(DefaultStatusId);
        }
	}
}
