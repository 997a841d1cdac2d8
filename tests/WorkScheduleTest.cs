/*
 * Tests the work schedule collection with xUnit: building a default year for a new resource,
 * saving it and reading it back, parsing typed times under different cultures, and clearing past
 * days. Each database test makes its own resource and opens AdCalDb in using blocks. Tests that
 * change the thread culture restore it in finally, so later tests see the original culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class WorkScheduleTest
	{
		/// <summary>
		/// Every schedule query gets the same default day: 08:00 to 17:00, with a break from 12:00
		/// to 13:00.
		/// </summary>
		private static readonly TimeSpan Start = TimeSpan.FromHours(8), End = TimeSpan.FromHours(17), BreakStart = TimeSpan.FromHours(12), BreakEnd = TimeSpan.FromHours(13);

		[Fact]
		public void AResourcesWorkScheduleForAYearIsCreatedAndRead()
		{
			ResourceRow res = DbData.NewResource(0);
			DateTime first = new DateTime(2031, 1, 1), last = new DateTime(2031, 12, 31);
			using (AdCalDb db = new AdCalDb())
			{
				Assert.False(db.WorkScheduleCollection.IsScheduleCreated(res.ResId, first));
				WorkScheduleRow[] rows = db.WorkScheduleCollection.GetDefaultResourceSchedule(first, last, res.ResId, Start, End, BreakStart, BreakEnd);
				// 2031 is not a leap year, so 1 January to 31 December inclusive gives 365 rows,
				// one per day.
				Assert.Equal(365, rows.Length);
				foreach (WorkScheduleRow row in rows)
				{
					row.IsWorking = row.StartTime.DayOfWeek != DayOfWeek.Sunday;
					row.HasBreakBool = true;
				}
				db.WorkScheduleCollection.SaveRows(rows, res.ResId);
			}
			// A second context reads the data back, so the assertions check what was stored rather
			// than the rows still held in memory.
			using (AdCalDb db = new AdCalDb())
			{
				Assert.True(db.WorkScheduleCollection.IsScheduleCreated(res.ResId, first));
				WorkScheduleRow[] rows = db.WorkScheduleCollection.GetResourceSchedule(first, last, res.ResId, Start, End, BreakStart, BreakEnd);
				Assert.Equal(365, rows.Length);
				// 1 January 2031 is a Wednesday, so 365 days hold 52 Sundays, and 365 - 52 = 313
				// working days.
				Assert.Equal(313, Array.FindAll(rows, r => r.IsWorking).Length);
				// rows[5] is 6 January, a Monday; rows[4], 5 January, is a Sunday.
				WorkScheduleRow monday = rows[5];
				Assert.True(monday.IsWorking && monday.IsStoredInDB() && monday.HasBreakBool);
				Assert.Equal(new DateTime(2031, 1, 6, 12, 0, 0), monday.BreakStart);
				Assert.False(rows[4].IsWorking);
				Assert.True(new HashSet<WorkScheduleRow>(db.WorkScheduleCollection.GetResourceDaySchedule(res.ResId, monday.Day)).Contains(monday));
				// a range over the new year: 1 and 2 January 2031 are working days
				WorkScheduleRow[] newYear = db.WorkScheduleCollection.GetResourceSchedule(new DateTime(2030, 12, 31), new DateTime(2031, 1, 2), res.ResId, Start, End, BreakStart, BreakEnd);
				// 31 December 2030 lies outside the saved year, so its row comes back not working.
				Assert.Equal(new bool[] { false, true, true }, Array.ConvertAll(newYear, r => r.IsWorking));

				monday.IsWorking = false;
				db.WorkScheduleCollection.SaveRows(new WorkScheduleRow[] { monday }, res.ResId);
				// After the Monday is saved as not working, the day query returns nothing for it,
				// while Tuesday keeps its single row.
				Assert.Empty(db.WorkScheduleCollection.GetResourceDaySchedule(res.ResId, monday.Day));
				Assert.Single(db.WorkScheduleCollection.GetResourceDaySchedule(res.ResId, monday.Day.AddDays(1)));
			}
		}

		[Fact]
		public void TimesAreTypedWithOneHourDigitOrAsATwelveHourCultureWritesThem()
		{
			WorkScheduleRow row = new WorkScheduleRow();
			row.StartTime = new DateTime(2031, 3, 4, 8, 0, 0);
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			try
			{
				Thread.CurrentThread.CurrentCulture = new CultureInfo("sv-SE");
				row.StartTimeAsString = "8:30";
				// Only the time changes; the date stays 4 March from StartTime.
				Assert.Equal(new DateTime(2031, 3, 4, 8, 30, 0), row.StartTime);

				Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
				row.EndTimeAsString = "10:30 PM";
				// EndTime was never set, yet the assertion expects the date of StartTime.
				Assert.Equal(new DateTime(2031, 3, 4, 22, 30, 0), row.EndTime);
			}
			finally
			{
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void DaysBeforeTodayAreClearedWhateverTheCulturesDateFormat()
		{
			ResourceRow res = DbData.NewResource(0);
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			using (AdCalDb db = new AdCalDb())
			{
				WorkScheduleRow[] rows = db.WorkScheduleCollection.GetDefaultResourceSchedule(DateTime.Today.AddDays(-1), DateTime.Today, res.ResId, Start, End, BreakStart, BreakEnd);
				foreach (WorkScheduleRow row in rows)
				{
					row.IsWorking = true;
				}
				db.WorkScheduleCollection.SaveRows(rows, res.ResId);
				try
				{
					// en-GB writes dates day-first, and deletion must still remove only
					// yesterday's row.
					Thread.CurrentThread.CurrentCulture = new CultureInfo("en-GB");
					db.WorkScheduleCollection.DeleteOldByResId(res.ResId);
				}
				finally
				{
					Thread.CurrentThread.CurrentCulture = culture;
				}
				Assert.Empty(db.WorkScheduleCollection.GetResourceDaySchedule(res.ResId, DateTime.Today.AddDays(-1)));
				Assert.Single(db.WorkScheduleCollection.GetResourceDaySchedule(res.ResId, DateTime.Today));
			}
		}
	}
}
