using System;
using System.Globalization;
using System.Resources;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// The public holidays of the Holidays resource, which ResGen builds from Resx/Holidays.txt
	/// with the day as key ("yyyy/M/d") and the description as value.
	/// </summary>
	public class Holidays
	{
		private Holidays()
		{
		}

		/// <summary>
		/// Sets HolidayDesc of each row to the description of its day, or null on other days.
		/// </summary>
		public static void MapHolidays(WorkScheduleRow[] rows)
		{
			ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Holidays);
			foreach(WorkScheduleRow row in rows)
			{
				row.HolidayDesc = resMgr.GetString(row.Day.ToString("yyyy/M/d", CultureInfo.InvariantCulture));
			}
		}
	}
}
