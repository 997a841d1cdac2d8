using System;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.DayCal;
using AxMULTIDAYLib;

namespace Jalrino.AdCalV2.Appointment
{
	/// <summary>
	/// Reads and stores the appointments shown in the day calendar.
	/// </summary>
	public class AppointmentModel : DayCalBaseModel
	{
		/// <summary>
		/// Length in minutes of a new appointment when neither resource nor treatment gives one.
		/// </summary>
		public static int DefaultAppointmentDuration
		{
			get { return DayCalEditor.DefaultAppointmentDuration; }
		}

		public AppointmentModel(AxctMDay mDayCal) : base(mDayCal)
		{
		}

		public AppointmentRow GetAppointment(int apptId)
		{
			using(AdCalDb db = new AdCalDb())
			{
				return db.AppointmentCollection.GetByPrimaryKey(apptId);
			}
		}

		public void SaveAppointment(AppointmentRow appt)
		{
			using(AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
			}
		}

		/// <summary>
		/// The appointments of the day for the active resources of the calendar group.
		/// </summary>
		public AppointmentRow[] GetAppointments(DateTime day, int calGrpId)
		{
			using(AdCalDb db = new AdCalDb())
			{
				return db.AppointmentCollection.GetByDay(day, calGrpId);
			}
		}
	}
}
