/*
 * Checks the resource collection in four ways: a saved resource is updated and found by its
 * signature; a second resource with the same signature or short name is refused; deleting a
 * resource removes or detaches what refers to it; and appointments get their resource rows filled
 * in by one call.
 */
using System;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class ResourceTest
	{
		[Fact]
		public void AResourcesSignatureAndShortNameAreKeptUnique()
		{
			ResourceRow res = DbData.NewResource(0);
			using (AdCalDb db = new AdCalDb())
			{
				res.Name = "Renamed " + DbData.Text(8);
				res.EmploymentDate = new DateTime(2019, 3, 1);
				// Saving a resource that already has an id updates it and returns that same id.
				Assert.Equal(res.ResId, db.ResourceCollection.Save(res));
				ResourceRow read = Assert.Single(db.ResourceCollection.GetBySignature(res.SecSignature));
				Assert.Equal(res.Name, read.Name);
				Assert.Equal(new DateTime(2019, 3, 1), read.EmploymentDate);

				ResourceRow other = new ResourceRow();
				other.ShortName = DbData.Text(10);
				other.SecSignature = res.SecSignature;
				Assert.Throws<DuplicateSignatureException>(() => db.ResourceCollection.Save(other));

				other.SecSignature = DbData.Text(6);
				// Text is lowercase hex, so ToUpper plus a leading space gives a short name
				// differing only in case and spacing, which must still count as a duplicate.
				other.ShortName = " " + res.ShortName.ToUpper();
				Assert.Throws<DuplicateShortNameException>(() => db.ResourceCollection.Save(other));
				// The refused save leaves the new row without an id.
				Assert.Equal(0, other.ResId);
			}
		}

		[Fact]
		public void DeletingAResourceDeletesItsBookingsScheduleAndTreatmentsAndDetachesItsCustomers()
		{
			ResourceRow res = DbData.NewResource(0);
			CustomerRow cust = DbData.NewCustomer();
			// The customer points at the resource, so deleting the resource must reset ResIdRef to
			// 0 and keep the customer.
			cust.ResIdRef = res.ResId;
			AppointmentRow appt = DbData.NewAppointment(res.ResId, new DateTime(2030, 8, 1, 9, 0, 0), cust);
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Nails " + DbData.Text(8);
			using (AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
				db.TreatmentCollection.Save(trt);
				ResourceTreatmentRow link = new ResourceTreatmentRow();
				link.ResId = res.ResId;
				link.TrtId = trt.TrtId;
				db.ResourceTreatmentCollection.Insert(link);
				WorkScheduleRow[] days = db.WorkScheduleCollection.GetDefaultResourceSchedule(new DateTime(2030, 8, 1), new DateTime(2030, 8, 1), res.ResId, TimeSpan.FromHours(8), TimeSpan.FromHours(17), TimeSpan.FromHours(12), TimeSpan.FromHours(13));
				// Marked as a working day so the resource has a saved schedule for the delete to
				// remove.
				days[0].IsWorking = true;
				db.WorkScheduleCollection.SaveRows(days, res.ResId);

				db.ResourceCollection.Delete(res);

				Assert.Null(db.ResourceCollection.GetByPrimaryKey(res.ResId));
				Assert.Null(db.AppointmentCollection.GetByPrimaryKey(appt.AppId));
				Assert.Empty(db.ResourceTreatmentCollection.GetByResId(res.ResId));
				Assert.Empty(db.WorkScheduleCollection.GetByResIdAndYear(res.ResId, new DateTime(2030, 1, 1)));
				Assert.Equal(0, db.CustomerCollection.GetByPrimaryKey(cust.CustId).ResIdRef);
			}
		}

		[Fact]
		public void AppointmentsGetTheirResourcesInOneGo()
		{
			ResourceRow a = DbData.NewResource(0);
			ResourceRow b = DbData.NewResource(0);
			AppointmentRow[] appts = new AppointmentRow[] { new AppointmentRow(), new AppointmentRow(), new AppointmentRow() };
			appts[0].ResId = a.ResId;
			appts[1].ResId = b.ResId;
			appts[2].ResId = a.ResId;
			using (AdCalDb db = new AdCalDb())
			{
				db.ResourceCollection.SetAppointmentResources(appts);
			}
			Assert.Equal(a.ShortName, appts[0].Resource.ShortName);
			Assert.Equal(b.ShortName, appts[1].Resource.ShortName);
			// Both of a's appointments share one Resource object, not two equal copies.
			Assert.Same(appts[0].Resource, appts[2].Resource);
		}
	}
}
