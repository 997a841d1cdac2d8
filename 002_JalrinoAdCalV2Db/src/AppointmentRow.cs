/*
 * Extends the appointment record with lazily loaded related rows (customer, treatment, status,
 * resource) and with conversions between DateTime values and calendar minute offsets. Each
 * related-row getter reloads when its cache is empty or its id no longer matches the foreign key,
 * opening and disposing its own AdCalDb for that load. The setters store the row and copy its id
 * into the key. Text notes (IsTextNote 1) report 0 for CustId, TrtId and AppStatId, while the
 * stored values stay untouched in the base class.
 */
using System;

namespace Jalrino.AdCalV2.Db 
{
    public class AppointmentRow : AppointmentRow_Base
	{
        /*
         * Variables created for the benefit of parent classes.
         * FK: ResId            - RESOURCE.RESID
         * FK: CustId           - CUSTOMER.CUSTID
         * FK: TrtId            - TREATMENT.TRTID
         * FK: AppStatId        - APPSTATUS.APPSTATID
         * 
         */
		private CustomerRow bookedCustomer = null;
		private TreatmentRow apptTreatment = null;
		private AppStatusRow appStatus = null;
        private ResourceRow resource = null;

        /// <summary>
        /// Kept only in memory; it is not one of the stored appointment columns.
        /// </summary>
        private short calendarIndex = 0;

        /**
         * By default new rows are not modified.
         */
        private bool isModified = false;

		public AppointmentRow()
		{
		}

		/*** Begin default methods ***/
        /*
         * ToString is implemented in the base class.
         */
        
        /*
		 * Gets the associated CustomerRow object
		 */
        public CustomerRow BookedCustomer
		{
			// CustId here is this class's property, which is 0 for text notes. When no customer is
			// found, an empty CustomerRow is cached and returned, so this getter does not return
			// null.
			get {
                try
                {
                    if (bookedCustomer == null || CustId != bookedCustomer.CustId)
                    {
                        using (AdCalDb db = new AdCalDb())
                        {
                            bookedCustomer = db.CustomerCollection.GetBookedCustomer(this);
                        }

                        
                        if (bookedCustomer != null) {
                            CustId = bookedCustomer.CustId;
                        }
                    }
                    if (bookedCustomer == null)
                    {
                        bookedCustomer = new CustomerRow();
                    }

                    return bookedCustomer;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
			set {
                // A null value is ignored and the previous customer stays.
                if ((bookedCustomer != value) && (value != null))
                {
					bookedCustomer = value;
					CustId = bookedCustomer.CustId;
				}
			}
		}

        /*
		 * Gets the associated TreatmentRow object
		 */
        public TreatmentRow Treatment
		{
			get {
				// TrtId 0 skips the query and uses an empty TreatmentRow. TrtId is then
				// overwritten with the cached row's id, so a treatment that cannot be found
				// replaces the stored id with the empty row's id.
				if (apptTreatment == null || TrtId != apptTreatment.TrtId) {
                    if (TrtId != 0)
                    {
                        using (AdCalDb db = new AdCalDb())
                        {
                            apptTreatment = db.TreatmentCollection.GetByPrimaryKey(TrtId);
                        }
                    }
                    if (apptTreatment == null)
                    {
                        apptTreatment = new TreatmentRow();
                    }
					TrtId = apptTreatment.TrtId;
				}
				return apptTreatment;
			}
			set {
				if (apptTreatment != value) {
					apptTreatment = value;
					TrtId = apptTreatment.TrtId;
				}
			}
		}

        /*
		 * Gets the associated AppStatusRow object
		 */
		public AppStatusRow AppStatus
		{
			get {
                // Status id 0 loads the default status (id 1). If no status comes back,
                // NullReferenceException is thrown, and on success the loaded id is written back
                // to the key.
                if (appStatus == null || base.AppStatId != appStatus.AppStatId)
                {
                    using (AdCalDb db = new AdCalDb())
                    {
                        if (base.AppStatId != 0)
                        {
                            appStatus = db.AppStatusCollection.GetByPrimaryKey(base.AppStatId);
                        }
                        else
                        {
                            appStatus = db.AppStatusCollection.GetDefaultAppStatus();
                        }
                    }
                    if (appStatus == null)
                    {
                        throw new System.NullReferenceException("AppointmentRow.AppStatus initialization failed. Check if appointment status table has any data.");
                    }

                    base.AppStatId = appStatus.AppStatId;
                }
				return appStatus;
			}
			set {
				if (appStatus != value) {
					appStatus = value;
					base.AppStatId = appStatus.AppStatId;
				}
			}
		}

		public ResourceRow Resource
		{
			get {
				// Unlike the other related rows, this has no empty-row fallback: it returns
				// whatever GetByPrimaryKey gives for ResId.
				if (resource == null || ResId != resource.ResId)
                {
                    using (AdCalDb db = new AdCalDb())
                    {
                        resource = db.ResourceCollection.GetByPrimaryKey(ResId);
                    }
				}
				return resource;
			}
			set {
				if (resource != value) {
					resource = value;
					ResId = resource.ResId;
				}
			}
		}

        /*** End default methods ***/
        
        /*** Begin Domain Specific methods and members ***/

        public int CustId
        {
            // Hides the base property without overriding it, so code typed as AppointmentRow_Base
            // still sees the stored value.
            get
            {
                if (IsTextNoteBool) { 
                    return 0;
                }
                return base.CustId;
            }
            set
            {
                base.CustId = value;
            }
        }

        /*
         * field isModified
         */
        public bool IsModified
        {
            // Separate from the column fields: none of the property setters in this class or its
            // base changes it.
            get
            {
                return isModified;
            }
            set
            {
                isModified = value;
            }
        }

        /*
         * field text
         */
        public bool IsTextNoteBool
        {
            get
            {
                return IsTextNote == 1;
            }
            set
            {
                if (value)
                {
                    IsTextNote = 1;
                }
                else
                {
                    IsTextNote = 0;
                }
            }
        }

        public int TrtId
        {
            get
            {
                if (IsTextNoteBool) { 
                    return 0;
                }
                return base.TrtId;
            }
            set
            {
                base.TrtId = value;
            }
        }

        public int AppStatId
        {
            // For a non-note with status 0, reading the id loads the default status through
            // AppStatus and stores its id. A getter can therefore hit the database and can throw.
            get
            {
                if (IsTextNoteBool) {
                    return 0;
                }
                else if (base.AppStatId == 0) {
                    base.AppStatId = AppStatus.AppStatId;
                }
                return base.AppStatId;
            }
            set
            {
                base.AppStatId = value;
            }
        }

        public bool AskedForResBool
        {
            get
            {
                return AskedForRes == 1;
            }
            set
            {
                if (value) {
                    AskedForRes = 1;
                } else {
                    AskedForRes = 0;                    
                }
            }
        }

        public short CalendarIndex
        {
            get
            {        
                return calendarIndex;
            }
            set
            {
                calendarIndex = value;
            }
        }

        public bool IsStoredInDB()
        {
            return AppId != 0;
        }

        /// <summary>
        /// The OADate fraction is the time of day, turned into minutes since midnight. For 09:30
        /// the fraction is 0.3958…, and × 1440 rounded gives 570.
        /// </summary>
        private short ConvertToCalTime(DateTime date)
        {
            return GetCalTime(date.ToOADate() % 1.0);
        }

        public short GetCalStartTime()
        {
            return ConvertToCalTime(StartTime);        
        }

        public short GetCalEndTime()
        {
            return ConvertToCalTime(EndTime);        
        }

        public void SetStartTime(DateTime date, string time)
        {
            // Only the parsed time of day is kept, placed on date's day. Unparsable text throws
            // FormatException.
            DateTime dt = DateTime.Parse(time);
            StartTime = date.Date.Add(dt.TimeOfDay);
        }

        public void SetEndTime(DateTime date, string time)
        {
            DateTime dt = DateTime.Parse(time);
            EndTime = date.Date.Add(dt.TimeOfDay);
        }

        
        public void SetStartTimeFromDayCalTime(double calDate, double calTime)
        {
            StartTime = ConvertDayCalDateTime(calDate, calTime);
        }
        
        public void SetEndTimeFromDayCalTime(double calDate, double calTime)
        {
            EndTime = ConvertDayCalDateTime(calDate, calTime);
        }

        
        /// <summary>
        /// ctEditTime is divided by 60 to get minutes before the conversion to a day fraction, so
        /// it is read as seconds: 34200 gives 570 minutes, which is 09:30.
        /// </summary>
        private DateTime ConvertDateTimePickerValues(double ctEditDate, double ctEditTime)
        {
            return DateTime.FromOADate(ctEditDate + GetRegularTime(ctEditTime / 60));
        }

        /// <summary>
        /// calDate is a whole OADate day and calTime is minutes since midnight. Day d with calTime
        /// 570 becomes d + 0.3958, which is 09:30 on that day.
        /// </summary>
        private DateTime ConvertDayCalDateTime(double calDate, double calTime)
        {
            return DateTime.FromOADate(calDate + GetRegularTime(calTime));
        }

        public string GetEndTimeString()
        {
            // "t" is the short-time pattern of the current culture.
            return EndTime.ToString("t");
        }

        public string GetStartTimeString()
        {
            return StartTime.ToString("t");
        }

        public string GetStartEndTimeShortString()
        {
            return GetStartTimeString() + "-" + GetEndTimeString();
        }

        public int GetAOStartDate() {
            DateTime date = StartTime;
            date = date.Date;
            // Truncating midnight's OADate gives that day's serial number.
            return (int) date.ToOADate();
        }


        private DateTime ConvertToDateTime(double date, double time)
        {
            return DateTime.FromOADate(date + GetRegularTime(time));
        }

        private double GetRegularTime(double calTime)
        {
            // Inverse of GetCalTime: 570 / 1440 = 0.3958 of a day.
            return calTime / (60 * 24);
        }

        private short GetCalTime(double time)
        {
            return (short)(Math.Round(time * (60*24)));
        }

        /*** End Domain Specific methods and members ***/
	}

	
}
