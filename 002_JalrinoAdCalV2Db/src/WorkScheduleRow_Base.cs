/*
 * Carries the stored columns of one working day of a resource: record id, resource id, start and
 * end times, a break flag and break times. ToString lists them on one line. WorkScheduleRow builds
 * on this class, and WorkScheduleCollection fills these values from defaults or database rows and
 * reads them back when saving.
 */
using System;

namespace Jalrino.AdCalV2.Db
{
    public abstract class WorkScheduleRow_Base
    {
        /// <summary>
        /// Zero means the row has no database record yet. IsStoredInDB and the collection's Save
        /// rely on this to choose between insert and update or delete.
        /// </summary>
        private int _workSchedId;

        /// <summary>
        /// The collection's Save throws for a row whose resource id is still 0.
        /// </summary>
        private int _resId;

        /// <summary>
        /// The date part of this value is the row's Day, the key the collection uses to match
        /// database rows to calendar days.
        /// </summary>
        private DateTime _startTime;

        private DateTime _endTime;

        /// <summary>
        /// Kept as a number: HasBreakBool reads 1 as having a break and any other value as none.
        /// </summary>
        private short _hasBreak;

        /// <summary>
        /// These break times hold a full date and time, built like StartTime from the day's
        /// midnight plus an offset.
        /// </summary>
        private DateTime _breakStart;

        private DateTime _breakEnd;

        public WorkScheduleRow_Base()
        {
        }


        public int WorkSchedId
        {
            get
            {
                return this._workSchedId;
            }
            set
            {
                this._workSchedId = value;
            }
        }


        public int ResId
        {
            get
            {
                return this._resId;
            }
            set
            {
                this._resId = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return this._startTime;
            }
            set
            {
                this._startTime = value;
            }
        }


        public DateTime EndTime
        {
            get
            {
                return this._endTime;
            }
            set
            {
                this._endTime = value;
            }
        }


        public short HasBreak
        {
            get
            {
                return this._hasBreak;
            }
            set
            {
                this._hasBreak = value;
            }
        }


        public DateTime BreakStart
        {
            get
            {
                return this._breakStart;
            }
            set
            {
                this._breakStart = value;
            }
        }


        public DateTime BreakEnd
        {
            get
            {
                return this._breakEnd;
            }
            set
            {
                this._breakEnd = value;
            }
        }

        public override String ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder(this.GetType().Name);
            builder.Append(':');
            builder.Append("  WorkSchedId=");
            builder.Append(WorkSchedId);
            builder.Append("  ResId=");
            builder.Append(ResId);
            builder.Append("  StartTime=");
            // DateTime values are written in the current culture's general date and time format.
            builder.Append(StartTime);
            builder.Append("  EndTime=");
            builder.Append(EndTime);
            builder.Append("  HasBreak=");
            builder.Append(HasBreak);
            builder.Append("  BreakStart=");
            builder.Append(BreakStart);
            builder.Append("  BreakEnd=");
            builder.Append(BreakEnd);
            return builder.ToString();
        }
    }
}
