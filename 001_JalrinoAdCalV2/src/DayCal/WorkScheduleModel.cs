using System;
using Jalrino.AdCalV2.Db;
using LorroDor;
using AxMULTIDAYLib;
using Jalrino.AdCalV2.Util;

using System.Collections;
using System.Windows.Forms;

using log4net;

namespace Jalrino.AdCalV2.DayCal
{
    /// <summary>
    /// Management of a resource WorkSchedule. This is the big brother of OpeningHours and
    /// is only used where a user exist. For the WorkSchedule there is no concept of 'default',
    /// the data M have to define breaks in the schedule.
    /// </summary>
	public class WorkScheduleModel
	{
		public delegate void UpdateWorkScheduleDelegate( ResourceRow res, DateTime currDate );

        private static readonly ILog logger = LogManager.GetLogger( typeof( WorkScheduleModel ) );

		/////////////////////////////////////////////////////////////////////////
		// fields
		/////////////////////////////////////////////////////////////////////////
		private AxctMDay	mDayCal		= null;
		private int			totalColorBlockCount = 0;
		private static WorkScheduleModel instance = null;
		/////////////////////////////////////////////////////////////////////////
		// constructor
		/////////////////////////////////////////////////////////////////////////
		private WorkScheduleModel()
		{

		}

		/////////////////////////////////////////////////////////////////////////
		// static methods
		/////////////////////////////////////////////////////////////////////////
		public static WorkScheduleModel GetInstance()
		{
			if ( instance == null )
			{
				instance = new WorkScheduleModel();
			}
			return instance;
		}

		/////////////////////////////////////////////////////////////////////////
		// public methods
		/////////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Init dayCal activeX component so that it can be managed.
		/// </summary>
		/// <param name="mDayCal">Active x instance</param>
		public void SetDayCal(AxctMDay mDayCal)
		{
			this.mDayCal = mDayCal;
		}


		/// <summary>
		/// Calls method to update resources work schedule in dayCal
		/// </summary>
		/// <param name="calResources">resoruces</param>
		public void UpdateWorkShedule( ResourceRow[] resRows, DateTime day )
		{
            try
            {
                using (AdCalDb db = new AdCalDb())
                {
                    // All colour blocks are cleared before the reload, so resources with no
                    // schedule today show no working time.
                    ClearSchedule( );
                    WorkScheduleRow[] rows = db.WorkScheduleCollection.GetResourcesDaySchedule(resRows, day);

                    Hashtable daySchedule = new Hashtable( );
                    foreach( WorkScheduleRow row in rows )
                    {
                        // Hashtable.Add throws on a duplicate ResId, so two schedule rows for one
                        // resource on the same day end in the error dialog.
                        daySchedule.Add( row.ResId, row );
                    }

                    foreach( ResourceRow res in resRows )
                    {
                        // A resource with no schedule row gets null from the Hashtable, and
                        // AddWorkSchedule skips it.
                        AddWorkSchedule( res, (WorkScheduleRow)daySchedule[res.ResId] );
                    }
                }
            }
            catch (Exception e)
            {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

        private void AddWorkSchedule(ResourceRow row, WorkScheduleRow ws)
        {
            if (ws == null)
            {
                return;
            }

            if (ws.HasBreakBool)
            {
                // With a break, two blocks are drawn so the break itself stays unshaded.
                AddWorkingBlock(row, ws.StartTime, ws.BreakStart);
                AddWorkingBlock(row, ws.BreakEnd, ws.EndTime);
            }
            else
            {
                AddWorkingBlock(row, ws.StartTime, ws.EndTime);
            }
        }

		/// <summary>
		/// Called by eventual appointment editform to update resource WorkSchedule-info ASYNCHRONOSLY. 
        /// The call will be processed on the main thread.
		/// </summary>
		/// <param name="res">ResourceRow where WorkSchedule should be updated</param>
		/// <param name="currDate">date of WorkSchedule</param>
        /// <param name="editor"></param>
		public void InvokeUpdateWorkSchedule(ResourceRow res, System.DateTime currDate, DayCalEditor editor)
		{
			object[] pars = {res, currDate};
			// BeginInvoke runs the update on the editor's UI thread. The pars array must match the
			// delegate's parameter order.
			editor.BeginInvoke( new UpdateWorkScheduleDelegate( UpdateWorkSchedule ), pars );
		}

		/// <summary>
		/// Updates resources work schedule in dayCal
		/// </summary>
		/// <param name="res">resoruce</param>
        /// <param name="day"></param>
		public void UpdateWorkSchedule(ResourceRow row, DateTime day)
		{
            try
            {
                using (AdCalDb db = new AdCalDb())
                {
                    // Only this resource's blocks are removed. Other resources keep their shading.
                    ClearResourceWorkSchedule( row.ResId );
                
                    string where = LorroDor.Util.GetDateWhereStmt( "StartTime", day ) + " and ResId=" + row.ResId;
                    WorkScheduleRow[] rows = db.WorkScheduleCollection.GetAsArray( where, null );

                    if ( rows.Length > 0 )
                    {
                        // Only the first row for the day is drawn.
                        AddWorkSchedule( row, rows[0] );
                    }
                }
            }
            catch (Exception e)
            {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

		

		/////////////////////////////////////////////////////////////////////////
		// private methods
		/////////////////////////////////////////////////////////////////////////
		/// <summary>
		/// Remove all columnColors from dayCal
		/// </summary>
		private void ClearSchedule( )
		{
			mDayCal.ClearColumnColors                     ();
			totalColorBlockCount = 0;
		}

		private void ClearResourceWorkSchedule( int resId )
		{
			if ( mDayCal == null )
			{
				throw new NullReferenceException( "WorkScheduleModel.ClearWorkSchedule() Call SetDayCal() to init daycal activex component." );
			}
			// Block indexes are 1-based, and only blocks added through AddColumnColor are counted,
			// so the loop covers exactly those. Each pass deletes one matching block and restarts
			// from 1.
			for ( short i=1; i<=totalColorBlockCount; ++i )
			{
				if ( mDayCal.get_ColColorCode( i ).Equals( resId ) )
				{
					mDayCal.DeleteColumnColor( i );
					--totalColorBlockCount;
					ClearResourceWorkSchedule( resId );
					// because indexes where changed - call self
					return;
				}
			}
		}

		/// <summary>
		/// Updates resources work schedule with workingblock in dayCal
		/// </summary>
		/// <param name="row">resource</param>
		private void AddWorkingBlock(ResourceRow row, DateTime start, DateTime end)
		{
			// The whole part of the OLE Automation date is the day number and drops the time of
			// day.
			int date = ( int )start.Date.ToOADate();
			short s = CalUtil.ConvertToCalTime(start);
			short e = CalUtil.ConvertToCalTime(end);
            if ( row.DefaultApptLength != 0 )
            {
                // collor blocks of lenght of default_appointment len
                short slot = ( short )( row.DefaultApptLength );
                // The slot length is used in the same units as the converted times, since they are
                // added directly. With e - s = 60 and slot = 25, slots is 2.4, and its ceiling gives
                // n = 3 blocks: 0-25, 25-50 and 50-75, with the last clipped to 60.
                double slots = ( double )( e - s ) / slot;
                int n = ( int )System.Math.Ceiling( slots );
                short blockStart;
                short blockEnd;
                for ( int i = 0; i < n; ++i )
                {
                    blockStart = ( short )( s + i * ( slot ) );
                    blockEnd   = ( short )( blockStart + slot );
                    // The last block is cut at the end of the working period so it does not run
                    // into a break or past the end of the day.
                    if ( blockEnd > e )
                    {
                        blockEnd = e;
                    }

                    // Even blocks are shaded and odd blocks are plain, so neighbouring slots can
                    // be told apart.
                    if ( i % 2 == 1 )
                    {
                        AddColumnColor( blockStart, blockEnd, date, row.ResId, CalendarColors.AvailableWhite );
                    }
                    else
                    {
                        AddColumnColor( blockStart, blockEnd, date, row.ResId, CalendarColors.AvailableShadowWhite );
                    }
                }
            }
            else
            {
                AddColumnColor( s, e, date, row.ResId, CalendarColors.AvailableWhite );
            }
		}

		/// <summary>
		/// Adds a custom schedule to a calendar. The calendar use colorCode for defining if ever block
		/// belongs to a special calendar. The columnColors is used only at activeX workaround.
		/// </summary>
		/// <param name="blockStart"></param>
		/// <param name="blockEnd"></param>
		/// <param name="dateAsInt"></param>
		/// <param name="columnCode"></param>
		/// <param name="colorAsUint"></param>
		private void AddColumnColor(short blockStart, short blockEnd, int dateAsInt, int columnCode, uint colorAsUint)
		{
			if ( mDayCal == null )
			{
				throw new NullReferenceException( "WorkScheduleModel.AddColumnColor() Call SetDayCal() to init daycal activex component.");
			}
			mDayCal.AddColumnColor( blockStart, blockEnd, dateAsInt, columnCode, colorAsUint );
			// The count must rise with every block added, or ClearResourceWorkSchedule will not
			// look at the newest blocks.
			++totalColorBlockCount;
		}


        /// <summary>
        /// Validates an appointment against a resource wordschedule.
        /// </summary>
        /// <param name="row">Appointment with resource and timeinfo</param>
        /// <returns>true if ok</returns>
        private bool ValidateWorkSchedule( AppointmentRow row )
        {
            try
            {
                using ( AdCalDb db = new AdCalDb() )
                {
                    WorkScheduleRow[] ws = db.WorkScheduleCollection.GetResourceDaySchedule( row.ResId, row.StartTime );

                    // found nothing
                    if ( ws.Length == 0 )
                    {
                        // A resource with no schedule that day counts as unavailable, so the user
                        // is asked.
                        return false;
                    }
                    WorkScheduleRow scRow = ws[0];
                    bool isOK = ( scRow.StartTime <= row.StartTime && scRow.EndTime >= row.EndTime );

                    if ( isOK && scRow.HasBreakBool )
                    {
                        // check so not in break
                        isOK =  !( scRow.BreakStart >= row.StartTime && scRow.BreakStart < row.EndTime )
                                &&
                                !( scRow.BreakEnd > row.StartTime && scRow.BreakEnd <= row.EndTime )
                                &&
                                !( scRow.BreakStart <= row.StartTime && scRow.BreakEnd >= row.EndTime );
                    }

                    return isOK;
                }
            }
            catch (Exception e)
            {
                CalUtil.ShowDefaultError(logger, e);
                // If the schedule cannot be read, the booking is let through after the error is
                // shown, so saving is not blocked.
                return true;
            }
        }

        /// <summary>
        /// Checkes with ResourceWorkSchedule-module (this) if the new appoointment
        /// fit inside TS workschedule. Retruns true if OK to save but
        /// enables a msgbox if appointmen was outside.
        /// </summary>
        /// <param name="row">AppointmentRow to check</param>
        /// <param name="parent">Appointment editform</param>
        /// <returns>true if ok to save</returns>
        public bool OkToSaveAppointment(AppointmentRow row, System.Windows.Forms.Form parent)
        {
            bool okToSave = ValidateWorkSchedule(row);
            if ( ! okToSave )
            {
                // Answering Yes saves anyway, and No cancels the save.
                if ( DialogResult.Yes == MessageBox.Show( parent,
                                                          "Spara bokningen i ej tillgänglig tid?",
                                                          "Ej tillgänglig resurs",
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Question ) )
                {
                    okToSave = true;
                }
                else
                {
                    okToSave = false;
                }
            }
            return okToSave;
        }

    }
}
