/*
 * Checks that treatment descriptions are kept unique, and that deleting a treatment removes its
 * resource links and clears it from appointments.
 */
using System;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class TreatmentTest
	{
		[Fact]
		public void ATreatmentsDescriptionIsKeptUnique()
		{
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Massage " + DbData.Text(8);
			trt.DefaultPrice = 450.50m;
			trt.DefaultTime = 45;
			using (AdCalDb db = new AdCalDb())
			{
				db.TreatmentCollection.Save(trt);
				trt.DefaultTime = 60;
				// The second Save updates the same row; the read below must show the new time with
				// the price unchanged.
				db.TreatmentCollection.Save(trt);

				TreatmentRow other = new TreatmentRow();
				// Upper case and surrounding spaces still count as the same description.
				other.Description = "  " + trt.Description.ToUpper() + " ";
				Assert.Throws<DuplicateTreatmentException>(() => db.TreatmentCollection.Save(other));

				TreatmentRow read = db.TreatmentCollection.GetByPrimaryKey(trt.TrtId);
				Assert.Equal(450.50m, read.DefaultPrice);
				Assert.Equal(60, read.DefaultTime);
			}
		}

		[Fact]
		public void DeletingATreatmentDetachesItsAppointmentsAndResources()
		{
			ResourceRow res = DbData.NewResource(0);
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Peeling " + DbData.Text(8);
			AppointmentRow appt = DbData.NewAppointment(res.ResId, new DateTime(2030, 7, 1, 9, 0, 0), DbData.NewCustomer());
			using (AdCalDb db = new AdCalDb())
			{
				db.TreatmentCollection.Save(trt);
				ResourceTreatmentRow link = new ResourceTreatmentRow();
				link.ResId = res.ResId;
				link.TrtId = trt.TrtId;
				link.Price = 300m;
				link.TrtTime = 20;
				db.ResourceTreatmentCollection.Insert(link);
				Assert.Equal(trt.Description, Assert.Single(db.ResourceTreatmentCollection.GetTreatmentsByResId(res.ResId)).Description);
				// one of the same description, as another calendar may save it at the same time
				TreatmentRow twin = new TreatmentRow();
				twin.Description = trt.Description;
				((TreatmentCollection_Base)db.TreatmentCollection).Insert(twin);
				// The same link object is reused with the twin's id, giving the resource two
				// treatment links.
				link.TrtId = twin.TrtId;
				db.ResourceTreatmentCollection.Insert(link);
				Assert.Equal(2, db.ResourceTreatmentCollection.GetTreatmentsByResId(res.ResId).Length);
				appt.Treatment = trt;
				db.AppointmentCollection.Save(appt);

				db.TreatmentCollection.Delete(trt);

				Assert.Null(db.TreatmentCollection.GetByPrimaryKey(trt.TrtId));
				Assert.Null(db.ResourceTreatmentCollection.GetByPrimaryKey(res.ResId, trt.TrtId));
				// The appointment is kept; only its treatment id goes back to 0.
				Assert.Equal(0, db.AppointmentCollection.GetByPrimaryKey(appt.AppId).TrtId);
			}
		}
	}
}
