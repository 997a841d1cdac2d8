/*
 * Reads, builds and saves the per-day working schedules of a resource in the WorkSchedule table
 * through the inherited database helpers. Callers get one row per calendar day. GetDefaultSchedule
 * fills a date-keyed sorted list with non-working rows at the given default times, and
 * SetWorkingDays overlays the rows stored for each year, marking them working and copying their
 * ids and times. When saving, SaveRows stamps the resource id on each row, and Save turns the
 * working flag into an insert, an update, a delete or nothing. The public Update and Insert are
 * hidden so that writes take that path. Queries are built as SQL text with the ids concatenated
 * in.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using FirebirdSql.Data.FirebirdClient;
using LorroDor;
using System.Collections.Generic;

namespace Jalrino.AdCalV2.Db
{
    public class WorkScheduleCollection : WorkScheduleCollection_Base
    {
        internal WorkScheduleCollection(AdCalDb db)
            : base(db)
        {
        }


        /// <summary>
        /// Builds a default non-working row for every day in the range, then marks the days stored
        /// in the database as working. Stored rows are looked up year by year, so a range that
        /// crosses into another year gets that year's too.
        /// </summary>
        public WorkScheduleRow[] GetResourceSchedule(DateTime startDate, DateTime endDate, int resId, TimeSpan defaultStart, TimeSpan defaultEnd, TimeSpan defaultBreakStart, TimeSpan defaultBreakEnd)
        {
            IDictionary allRows = GetDefaultSchedule(startDate, endDate, resId, defaultStart, defaultEnd, defaultBreakStart, defaultBreakEnd);

            //overwrite week days
            for (DateTime year = startDate; year.Year <= endDate.Year; year = year.AddYears(1))
            {
                // Each pass hands over a DateTime one year later, so a range from late December to
                // early January runs twice, once per year. Stored rows outside the range are
                // ignored in SetWorkingDays.
                SetWorkingDays(allRows, resId, year);
            }

            // SortedList keeps its values ordered by the Day key, so the copied array runs from
            // startDate to endDate in date order.
            WorkScheduleRow[] sorted = new WorkScheduleRow[allRows.Values.Count];
            allRows.Values.CopyTo(sorted, 0);
            return sorted;
        }

        /// <summary>
        /// Gives the same rows as GetResourceSchedule without reading the database, so every day
        /// comes back non-working.
        /// </summary>
        public WorkScheduleRow[] GetDefaultResourceSchedule(DateTime startDate, DateTime endDate, int resId, TimeSpan defaultStart, TimeSpan defaultEnd, TimeSpan defaultBreakStart, TimeSpan defaultBreakEnd)
        {
            IDictionary allRows = GetDefaultSchedule(startDate, endDate, resId, defaultStart, defaultEnd, defaultBreakStart, defaultBreakEnd);
            WorkScheduleRow[] sorted = new WorkScheduleRow[allRows.Values.Count];
            allRows.Values.CopyTo(sorted, 0);
            return sorted;
        }

        private IDictionary GetDefaultSchedule(DateTime startDate, DateTime endDate, int resId, TimeSpan defaultStart, TimeSpan defaultEnd, TimeSpan defaultBreakStart, TimeSpan defaultBreakEnd)
        {
            WorkScheduleRow row;
            // Keyed by Day. Add throws on a repeated key, so each loop day must yield its own Day,
            // which holds while defaultStart stays under 24 hours.
            IDictionary allRows = new SortedList();
            for (DateTime day = startDate.Date; day <= endDate.Date; day = day.AddDays(1))
            {
                row = new WorkScheduleRow();
                row.ResId = resId;

                // Each time is the day's midnight plus the offset: a defaultStart of 8 hours gives
                // 08:00 on every day. This StartTime also fixes the row's Day key.
                row.StartTime = day.Date.AddTicks(defaultStart.Ticks);
                row.EndTime = day.Date.AddTicks(defaultEnd.Ticks);

                // The break times below are still filled, so a day switched on later already
                // carries the default break.
                row.IsWorking = false;
                row.HasBreakBool = false;
                row.BreakStart = day.Date.AddTicks(defaultBreakStart.Ticks);
                row.BreakEnd = day.Date.AddTicks(defaultBreakEnd.Ticks);

                allRows.Add(row.Day, row);
            }

            return allRows;
        }

        public void SaveRows(WorkScheduleRow[] rows, int resId)
        {
            foreach (WorkScheduleRow row in rows)
            {
                row.ResId = resId;
                Save(row);
            }
        }
     

        public bool IsScheduleCreated(int resId, DateTime year)
        {
            // A resource id of 0 returns false without querying.
            if (resId == 0)
            {
                return false;
            }

            string columns = "count(*) as schedCount";
            DataTable table = GetAsDataTable(columns,
                    "ResId=" + resId + " AND " + Util.GetYearWhereStmt(StartTimeColumnName, year), null);
            // A count query yields one row; any other row count ends in the exception below.
            if (table.Rows.Count == 1)
            {
                // Firebird returns count(*) as a BIGINT, boxed as an Int64.
                return ((int)(long)table.Rows[0].ItemArray.GetValue(0) > 0);
            }

            throw new NullReferenceException("WorkScheduleCollection.IsScheduleCreated() Query returned unexpected result.");

        }
         
        protected virtual DataTable GetAsDataTable(string columnSql, string whereSql,
                                            string orderBySql, int startIndex, int length,
                                            ref int totalRecordCount)
        {

            // The command is disposed when the using block ends, after Fill has read every row
            // into the DataSet.
            using (IDbCommand command = CreateGetCommand(columnSql, whereSql, orderBySql))
            {
                IDbDataAdapter adapter = Database.CreateDataAdapter(command);

                // fill dataset
                DataSet dataSet = new DataSet();
                adapter.Fill(dataSet);
                // Fill names the first result table "Table", so this picks the query's result set.
                return dataSet.Tables["Table"];
            }
        }

        private DataTable GetAsDataTable(string columnSql, string whereSql, string orderBySql)
        {
            int totalRecordCount = -1;
            return GetAsDataTable(columnSql, whereSql, orderBySql, 0, Int32.MaxValue, ref totalRecordCount);
        }

        protected virtual IDbCommand CreateGetCommand(String columsSql, String whereSql, String orderBySql)
        {
            string qs = "SELECT " + columsSql + " FROM WorkSchedule";
            // The WHERE and ORDER BY clauses are appended only when their text is non-null and
            // non-empty.
            if (whereSql != null && 0 < whereSql.Length)
            {
                qs += " WHERE " + whereSql;
            }
            if (orderBySql != null && 0 < orderBySql.Length)
            {
                qs += " ORDER BY " + orderBySql;
            }

            return Database.CreateCommand(qs);
        }

       
        //
        // SET working days
        // -----------------
        private void SetWorkingDays(IDictionary allRows, int resId, DateTime year)
        {
            WorkScheduleRow[] rows = GetByResIdAndYear(resId, year);

            WorkScheduleRow row;

            foreach(WorkScheduleRow sqlRow in rows)
            {
                // The non-generic SortedList indexer returns null for a missing key, so stored
                // days outside the requested range are skipped.
                row = (WorkScheduleRow)allRows[sqlRow.Day];
                if (row != null)
                {
                    // Copying the id makes IsStoredInDB true, which later tells Save to update or
                    // delete this row instead of inserting it.
                    row.WorkSchedId = sqlRow.WorkSchedId;
                    row.IsWorking = true;
                    row.StartTime = sqlRow.StartTime;
                    row.EndTime = sqlRow.EndTime;
                    row.HasBreak = sqlRow.HasBreak;
                    row.BreakStart = sqlRow.BreakStart;
                    row.BreakEnd = sqlRow.BreakEnd;
                }
            }
        }

        public WorkScheduleRow[] GetByResIdAndYear(int resId, DateTime year)
        {
            return GetAsArray("ResId=" + resId + " AND " + Util.GetYearWhereStmt(StartTimeColumnName, year), null);
        }

        public void DeleteByResId(int resId)
        {

            // Removes every schedule row of the resource, past and future alike.
            using (IDbCommand deleteCommand = CreateDeleteCommand("ResId=" + resId))
            {
                deleteCommand.ExecuteNonQuery();
            }

        }

        public void DeleteOldByResId(int resId)
        {
            //delete all workschedules in the previous days from todays date
            string weekStmt = "StartTime < @Today";

            using (IDbCommand deleteCommand = CreateDeleteCommand(weekStmt + " AND ResId=" + resId))
            {
                // Bound to today's midnight, so rows starting before today are deleted and today's
                // rows stay.
                Database.AddParameter(deleteCommand, "Today", DateTime.Today);

                deleteCommand.ExecuteNonQuery();
            }
        }

        //method to update /save existing row else insert or delete workschedulerow from db
        private void Save(WorkScheduleRow row)
        {
            if (row.ResId == 0)
            {
                throw new NullReferenceException("WorkScheduleCollection.Save() ResId not set for workschedulerow.");
            }

            // Working and stored: update only when IsModified is set. Working and new: insert. Not
            // working and stored: delete. Not working and new: nothing happens.
            if (row.IsWorking)
            {
                if (row.IsStoredInDB())
                {
                    if (row.IsModified)
                    {
                        // Calls the base methods directly, because this class hides Update and
                        // Insert with versions that throw.
                        base.Update(row);
                    }
                }
                else
                {
                    base.Insert(row);
                }
            }
            else
            {
                if (row.IsStoredInDB())
                {
                    Delete(row);
                }
            }
        }

        public WorkScheduleRow[] GetResourceDaySchedule(int resId, DateTime day)
        {
            string daysql = Util.GetDateWhereStmt(StartTimeColumnName, day) + " AND ResId=" + resId;
            return GetAsArray(daysql, null);
        }

        public WorkScheduleRow[] GetResourcesDaySchedule(ResourceRow[] resRows, DateTime day)
        {
            StringBuilder resIdList = new StringBuilder();
            bool resFound = false;
            string seperator = "";

            foreach (ResourceRow res in resRows)
            {
                // For two resources with ids 3 and 7 this builds "3,7", giving "ResId in (3,7)".
                resIdList.Append(seperator + res.ResId);
                seperator = ",";
                resFound = true;
            }

            string daysql = Util.GetDateWhereStmt(StartTimeColumnName, day);

            if (resFound)
            {
                daysql = daysql + " AND ResId in (" + resIdList.ToString() + ")";
                return GetAsArray(daysql, null);
            }
            else
            {
                // An empty resource array returns an empty array without running a query.
                return new WorkScheduleRow[0];
            }

            
        }

        /// <summary>
        /// Hides the inherited method only where the static type is WorkScheduleCollection. Writes
        /// go through SaveRows so that the working flag decides the operation.
        /// </summary>
        new public void Update(WorkScheduleRow row)
        	{
        		throw new Exception("Use WorkSchedule.Save() method instead of Update and Insert.");
        	}

        new public void Insert(WorkScheduleRow row)
        	{
        		throw new Exception("Use WorkSchedule.Save() method instead of Update and Insert.");
        	}
    }

}
