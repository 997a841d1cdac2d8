/*
 * Integration tests that save appointments through AdCalDb and read them back in a second AdCalDb,
 * so each check sees what the database kept rather than the rows held in memory. Resources,
 * customers and calendar groups come from the DbData helpers, and a customer attached to an
 * unsaved appointment is stored by the appointment's own save. The tests cover reading back by day
 * and group, the default status, text notes, the SMS status after a move, rollback of a failed
 * save and the search for upcoming bookings.
 */
using System;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class AppointmentTest
	{
		[Fact]
		public void AnAppointmentIsSavedWithItsCustomerAndReadBackByDayAndGroup()
		{
			int grp = DbData.NewCalendarGroup();
			ResourceRow res = DbData.NewResource(grp);
			ResourceRow hidden = DbData.NewResource(grp);
			// The hidden flag reaches the database only when this resource is saved, which happens
			// before its appointment is saved.
			hidden.ShowInCalBool = false;
			DateTime day = new DateTime(2030, 3, 5);
			CustomerRow cust = DbData.NewCustomer();
			AppointmentRow appt = DbData.NewAppointment(res.ResId, day.AddHours(9.5), cust);
			appt.Comments = "first visit";
			using (AdCalDb db = new AdCalDb())
			{
				db.ResourceCollection.Save(hidden);
				Assert.True(db.AppointmentCollection.Save(appt) > 0);
				db.AppointmentCollection.Save(DbData.NewAppointment(hidden.ResId, day.AddHours(10), DbData.NewCustomer()));
				db.AppointmentCollection.Save(DbData.NewAppointment(res.ResId, day.AddDays(1).AddHours(9), DbData.NewCustomer()));
			}
			// The customer was never saved on its own; the appointment's save stored it.
			Assert.True(cust.IsStoredInDB());

			using (AdCalDb db = new AdCalDb())
			{
				AppointmentRow[] rows = db.AppointmentCollection.GetByDay(day, grp);
				// Other tests write to the same database, so only this test's two resources are
				// looked at. Of their three appointments only the 9:30 one comes back: the hidden
				// resource's and the next day's are left out.
				AppointmentRow read = Assert.Single(rows, r => r.ResId == res.ResId || r.ResId == hidden.ResId);
				Assert.Equal(appt.AppId, read.AppId);
				Assert.Equal(day.AddHours(9.5), read.StartTime);
				Assert.Equal(day.AddHours(10), read.EndTime);
				Assert.Equal("first visit", read.Comments);
				// A new appointment gets status 1, which reads back with the description Booked.
				Assert.Equal(1, read.AppStatId);
				Assert.Equal("Booked", read.AppStatus.Description);
				// Setting status 0 still reads back as 1.
				read.AppStatId = 0;
				Assert.Equal(1, read.AppStatId);
				Assert.Equal(cust.CustId, read.BookedCustomer.CustId);
				Assert.Equal(cust.NameProperCase, read.BookedCustomer.NameProperCase);
				Assert.Equal(res.ShortName, read.Resource.ShortName);
			}
		}

		[Fact]
		public void ATextNoteStoresNoCustomerAndMovingAnAppointmentResetsItsSms()
		{
			ResourceRow res = DbData.NewResource(0);
			DateTime start = new DateTime(2030, 4, 1, 8, 0, 0);
			AppointmentRow note = DbData.NewAppointment(res.ResId, start, new CustomerRow());
			note.IsTextNoteBool = true;
			// The note is given a customer id and an empty customer, yet the checks below expect
			// neither to be stored.
			note.CustId = 42;
			AppointmentRow appt = DbData.NewAppointment(res.ResId, start, DbData.NewCustomer());
			using (AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(note);
				db.AppointmentCollection.Save(appt);
				// A plain save keeps the Sent status; only the move further down sets it back to
				// Pending.
				appt.SmsStatus = (int)SmsMtaMessageStatus.Sent;
				db.AppointmentCollection.Save(appt);
				Assert.Equal((int)SmsMtaMessageStatus.Sent, db.AppointmentCollection.GetByPrimaryKey(appt.AppId).SmsStatus);

				appt.StartTime = start.AddHours(1);
				db.AppointmentCollection.Save(appt);
			}
			using (AdCalDb db = new AdCalDb())
			{
				AppointmentRow readNote = db.AppointmentCollection.GetByPrimaryKey(note.AppId);
				Assert.True(readNote.IsTextNoteBool);
				// Read through AppointmentRow_Base, where the stored zero shows, unlike the 1 that
				// AppointmentRow reports for status 0.
				Assert.Equal(0, ((AppointmentRow_Base)readNote).CustId);
				Assert.Equal(0, ((AppointmentRow_Base)readNote).AppStatId);
				AppointmentRow moved = db.AppointmentCollection.GetByPrimaryKey(appt.AppId);
				Assert.Equal(start.AddHours(1), moved.StartTime);
				Assert.Equal((int)SmsMtaMessageStatus.Pending, moved.SmsStatus);
			}
		}

		[Fact]
		public void AFailedSaveRollsBackTheNewCustomerToo()
		{
			ResourceRow res = DbData.NewResource(0);
			CustomerRow cust = DbData.NewCustomer();
			AppointmentRow appt = DbData.NewAppointment(res.ResId, new DateTime(2030, 5, 2, 9, 0, 0), cust);
			// A comment of 2001 characters makes the save fail, and the check below expects the
			// customer inserted by the same save to be undone too.
			appt.Comments = new string('x', 2001);
			using (AdCalDb db = new AdCalDb())
			{
				Assert.ThrowsAny<Exception>(() => db.AppointmentCollection.Save(appt));
				Assert.Empty(db.CustomerCollection.GetByMobile(cust.MobilePhone));
			}
		}

		[Fact]
		public void UpcomingBookingsAreFoundAndCountedByCustomerName()
		{
			ResourceRow res = DbData.NewResource(0);
			CustomerRow cust = DbData.NewCustomer();
			using (AdCalDb db = new AdCalDb())
			{
				// One booking 30 days ahead and one 30 days back; only the future one is counted
				// and found.
				db.AppointmentCollection.Save(DbData.NewAppointment(res.ResId, DateTime.Today.AddDays(30).AddHours(9), cust));
				db.AppointmentCollection.Save(DbData.NewAppointment(res.ResId, DateTime.Today.AddDays(-30).AddHours(9), cust));

				Assert.Equal(1, db.AppointmentCollection.GetBookedByNameOrNumberCount(cust.Name));
				AppointmentRow found = Assert.Single(db.AppointmentCollection.SearchBookedByNameOrNumber(cust.MobilePhone));
				Assert.Equal(cust.CustId, found.CustId);

				// The random suffix keeps this name from matching a customer made by another test.
				string nobody = "nobody " + DbData.Text(10);
				Assert.Equal(0, db.AppointmentCollection.GetBookedByNameOrNumberCount(nobody));
				Assert.Empty(db.AppointmentCollection.SearchBookedByNameOrNumber(nobody));
			}
		}
	}
}
