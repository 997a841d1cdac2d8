using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Jalrino.AdCalV2.Db
{
    /// <summary>
    /// Schedule row for one day, with culture-formatted time strings, a working flag and a modified
    /// flag used by Save.
    /// </summary>
    public class WorkScheduleRow : WorkScheduleRow_Base, IEditableObject
    {
        private bool working;

        private string holiday;

        private Object[] oldValues = new object[5];

        /// <summary>
        /// The current culture's, as the getters' ToShortTimeString writes the times.
        /// </summary>
        private static DateTimeFormatInfo format { get { return CultureInfo.CurrentCulture.DateTimeFormat; } }

        public IList containingList = null;

        private bool isModified = false;

        public WorkScheduleRow()
            : base()
        {
        }

        /// <summary>
        /// The calendar day comes from StartTime, so changing StartTime to another date moves the
        /// row to another day.
        /// </summary>
        public DateTime Day
        {
            get
            {
                return StartTime.Date;
            }
        }

        //parse time in hh:mm format using current date and current culture
        private DateTime ParseTimeOfDay(string strTime)
        {
            try
            {
                //remove : workaround
                strTime = strTime.Replace(":", "");

                //me adding back ':' before the two minute digits, the last ones, whatever the
                //hour's digits or an AM/PM designator of the current culture around them.
                int replaceInd = strTime.LastIndexOfAny("0123456789".ToCharArray()) - 1;

                strTime = strTime.Insert(replaceInd, ":");

                System.TimeSpan ts = DateTime.Parse(strTime, format).TimeOfDay;
                return Day.Add(ts);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //start time in string format hh:mm
        public String StartTimeAsString
        {
            //get time in shorttime format 
            get
            {
                return StartTime.ToShortTimeString();
            }

            //format timespan to culture specific time
            set
            {
                StartTime = ParseTimeOfDay(value);

            }
        }

        //endtime in string format hh:mm
        public String EndTimeAsString
        {
            //get time in shorttime format 
            get
            {
                return EndTime.ToShortTimeString();
            }

            //format timespan to culture specific time
            set
            {
                EndTime = ParseTimeOfDay(value);

            }
        }

        //breakstart property in string format hh:mm
        public String BreakStartAsString
        {
            //get time in shorttime format 
            get
            {
                return BreakStart.ToShortTimeString();
            }

            //format timespan to culture specific time
            set
            {
                BreakStart = ParseTimeOfDay(value);

            }
        }

        //breakEnd property in string format hh:mm
        public String BreakEndAsString
        {
            //get time in shorttime format 
            get
            {
                return BreakEnd.ToShortTimeString();
            }

            //format timespan to culture specific time
            set
            {
                BreakEnd = ParseTimeOfDay(value);

            }
        }

        //is working setter getter
        public bool IsWorking
        {
            get
            {
                return working;
            }

            set
            {
                working = value;
            }
        }

        //is modified setter getter
        public bool IsModified
        {
            get
            {
                return isModified;
            }

            set
            {
                isModified = value;
            }
        }

        //weekday text
        public String WeekDay
        {
            get
            {
                return UpperCaseFirstLetter(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(StartTime.DayOfWeek));
            }
        }

        //current weekNo
        public int WeekNo
        {
            get
            {
                CultureInfo ci = CultureInfo.CurrentCulture;
                GregorianCalendar gcal = new GregorianCalendar();
                // Week number uses the four-day first-week rule with the culture's first weekday;
                // with Monday as first day this gives ISO-style week numbers.
                return (gcal.GetWeekOfYear(StartTime, CalendarWeekRule.FirstFourDayWeek, ci.DateTimeFormat.FirstDayOfWeek));
            }
            
        }

        /// <summary>
        /// An empty day name would make Substring throw; day names from the culture are not empty.
        /// </summary>
        private static string UpperCaseFirstLetter(string s)
        {
            return s.Substring(0, 1).ToUpper() + s.Substring(1).ToLower();
        }

        //has break in bool format
        public bool HasBreakBool
        {
            get
            {
                return HasBreak == 1;
            }
            set
            {
                if (value)
                {
                    HasBreak = 1;
                }
                else
                {
                    HasBreak = 0;
                }
            }
        }

        /// <summary>
        /// Stored-ness is only inferred from a non-zero id; SetWorkingDays copies the id over from
        /// the database.
        /// </summary>
        public bool IsStoredInDB()
        {
            return WorkSchedId != 0;
        }

        public String HolidayDesc
        {
            get { if (holiday == string.Empty) return ""; else return holiday; }
            set { holiday = value; }
        }

        /// <summary>
        /// By Day, as Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return Day.GetHashCode();
        }

        /// <summary>
        /// Two rows are equal when they fall on the same day, whatever the resource or times. A
        /// non-WorkScheduleRow argument makes the cast throw.
        /// </summary>
        public override bool Equals(object compare)
        {
            //by Day property only - should be enough to be unique
            if (Day == ((WorkScheduleRow)compare).Day) return true;
            else return false;
        }

        #region Implementation of IEditableObject
        /// <summary>
        /// Edit methods are empty, so cancelling an edit does not restore earlier values.
        /// </summary>
        public void EndEdit() { }
        public void CancelEdit() { }
        public void BeginEdit() { }
        #endregion
    }
}
