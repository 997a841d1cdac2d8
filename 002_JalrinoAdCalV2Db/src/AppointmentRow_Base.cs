/*
 * Holds the appointment columns as plain fields with get/set properties and no checks or defaults
 * beyond the C# zero values. IsTextNote and AskedForRes are Int16 flags that the derived Bool
 * properties treat as 1 for true and 0 for false. ToString lists every column after the runtime
 * type name.
 */
using System;
using System.Text;
using LorroDor;

namespace Jalrino.AdCalV2.Db 
{
	public abstract class AppointmentRow_Base
	{
		/// <summary>
		/// AppId 0 marks a row not yet inserted: AppointmentRow.IsStoredInDB and
		/// AppointmentCollection.Save both test for it.
		/// </summary>
		private Int32 _appid;
		private Int32 _custid;
		private Int32 _resid;
		private Int32 _appstatid;
		private Int16 _istextnote;
		private Int32 _trtid;
		private Int16 _askedforres;
		private DateTime _starttime;
		private DateTime _endtime;
		/// <summary>
		/// Set by AppointmentCollection on insert, and again whenever an update moves StartTime.
		/// </summary>
		private DateTime _createdtime;
		private string _comments;
		/// <summary>
		/// AppointmentCollection.Update resets this to 0 when the start time changes.
		/// </summary>
		private int _smsstatus;

		public AppointmentRow_Base()
		{
		}

		/* Properties */
		public Int32 AppId
		{
			get
			{
				return _appid;
			}
			set
			{
				_appid = value;
			}
		}
			
		public Int32 CustId
		{
			get
			{
				return _custid;
			}
			set
			{
				_custid = value;
			}
		}
			
		public Int32 ResId
		{
			get
			{
				return _resid;
			}
			set
			{
				_resid = value;
			}
		}
			
		public Int32 AppStatId
		{
			get
			{
				return _appstatid;
			}
			set
			{
				_appstatid = value;
			}
		}
			
		public Int16 IsTextNote
		{
			get
			{
				return _istextnote;
			}
			set
			{
				_istextnote = value;
			}
		}
			
		public Int32 TrtId
		{
			get
			{
				return _trtid;
			}
			set
			{
				_trtid = value;
			}
		}
			
		public Int16 AskedForRes
		{
			get
			{
				return _askedforres;
			}
			set
			{
				_askedforres = value;
			}
		}
			
		public DateTime StartTime
		{
			get
			{
				return _starttime;
			}
			set
			{
				_starttime = value;
			}
		}
			
		public DateTime EndTime
		{
			get
			{
				return _endtime;
			}
			set
			{
				_endtime = value;
			}
		}
			
		public DateTime CreatedTime
		{
			get
			{
				return _createdtime;
			}
			set
			{
				_createdtime = value;
			}
		}
			
		public string Comments
		{
			get
			{
				return _comments;
			}
			set
			{
				_comments = value;
			}
		}

        public int SmsStatus
        {
            get
            {
                return _smsstatus;
            }
            set
            {
                _smsstatus = value;
            }
        }
			
		// Overridden
		public override string ToString()
		{  
			// The CustId, TrtId and AppStatId named here are this class's properties, since the
			// derived ones hide rather than override them. So text notes print their stored values
			// and not 0, and no default status gets loaded.
			StringBuilder str = new StringBuilder(this.GetType().Name);
			str.Append(':');
			
			str.Append("  AppId="+AppId);
			
			str.Append("  CustId="+CustId);
			
			str.Append("  ResId="+ResId);
			
			str.Append("  AppStatId="+AppStatId);
			
			str.Append("  IsTextNote="+IsTextNote);
			
			str.Append("  TrtId="+TrtId);
			
			str.Append("  AskedForRes="+AskedForRes);
			
			str.Append("  StartTime="+StartTime);
			
			str.Append("  EndTime="+EndTime);
			
			str.Append("  CreatedTime="+CreatedTime);
			
			str.Append("  Comments="+Comments);

            str.Append("  SmsStatus=" + SmsStatus);

			return str.ToString();
		}
	}
}
