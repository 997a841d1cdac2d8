using System;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class CustomerTest
	{
		[Fact]
		public void ACustomerIsSavedFoundByNameOrNumberAndASecondWithTheSameMobileIsRefused()
		{
			CustomerRow cust = DbData.NewCustomer();
			cust.Sex = SexEnum.Female;
			cust.NoSpamBool = true;
			using (AdCalDb db = new AdCalDb())
			{
				int custId = db.CustomerCollection.Save(cust);
				Assert.Equal(cust.CustId, custId);

				Assert.Equal(custId, Assert.Single(db.CustomerCollection.GetAllCustomers(cust.Name)).CustId);
				CustomerRow byNumber = Assert.Single(db.CustomerCollection.GetAllCustomers(cust.MobilePhone.Substring(0, 9)));
				Assert.Equal(SexEnum.Female, byNumber.Sex);
				Assert.True(byNumber.NoSpamBool);
				Assert.Equal("", byNumber.HomePhone);
				Assert.Equal(1, db.CustomerCollection.GetAllCustomersRowCount(cust.Name));

				cust.Comments = "saved twice";
				Assert.Equal(custId, db.CustomerCollection.Save(cust));

				CustomerRow second = DbData.NewCustomer();
				second.MobilePhone = cust.MobilePhone;
				DuplicateCustomerException dup = Assert.Throws<DuplicateCustomerException>(() => db.CustomerCollection.Save(second));
				Assert.Equal(custId, dup.existingCustomer.CustId);
				Assert.False(second.IsStoredInDB());
			}
		}

		[Fact]
		public void AnImportedCustomerWithAKnownMobileIsMergedIntoTheStoredOne()
		{
			CustomerRow stored = DbData.NewCustomer();
			stored.Email = "stored@example.org";
			using (AdCalDb db = new AdCalDb())
			{
				db.CustomerCollection.Save(stored);

				CustomerRow imported = new CustomerRow();
				imported.MobilePhone = stored.MobilePhone;
				imported.HomeAdr1 = "Storgatan 1";
				imported.Merge(db.CustomerCollection.GetByMobile(imported.MobilePhone)[0]);
				db.CustomerCollection.Save(imported);

				CustomerRow read = Assert.Single(db.CustomerCollection.GetByMobile(stored.MobilePhone));
				Assert.Equal(stored.CustId, read.CustId);
				Assert.Equal(stored.Name, read.Name);
				Assert.Equal("stored@example.org", read.Email);
				Assert.Equal("Storgatan 1", read.HomeAdr1);
			}
		}

		[Fact]
		public void DeletingACustomerDeletesTheirAppointments()
		{
			ResourceRow res = DbData.NewResource(0);
			CustomerRow cust = DbData.NewCustomer();
			AppointmentRow appt = DbData.NewAppointment(res.ResId, new DateTime(2030, 6, 3, 9, 0, 0), cust);
			using (AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
				Assert.True(db.CustomerCollection.Delete(cust));
				Assert.Null(db.CustomerCollection.GetByPrimaryKey(cust.CustId));
				Assert.Null(db.AppointmentCollection.GetByPrimaryKey(appt.AppId));
			}
		}
	}
}
