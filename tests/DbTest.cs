/*
 * Helpers make rows and unique values for tests that each open their own AdCalDb connections,
 * disposed by using blocks. The tests check transactions, lookups of missing keys, the fixed
 * appointment statuses and setting values. Random text keeps one run's rows apart from another's,
 * so a search by description or name finds only the row a test made.
 */
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using Jalrino.AdCalV2.Db;
using LorroDor;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Unique values and saved rows for the tests against the test database: no test relies on
	/// another's data.
	/// </summary>
	internal static class DbData
	{
		/// <summary>
		/// Shared by all callers and not thread-safe, so Mobile locks on it; xUnit may run test
		/// classes in parallel.
		/// </summary>
		private static readonly Random random = new Random();

		public static string Text(int length)
		{
			// The "N" format gives 32 lowercase hex digits, so length must be 0..32 or Substring
			// throws; the text never holds a quote or a space.
			return Guid.NewGuid().ToString("N").Substring(0, length);
		}

		public static string Mobile()
		{
			lock (random)
			{
				// Next excludes its upper bound, so the 8 digits run from 10000000 to 99999998 and
				// the 2 digits from 10 to 98; for example "07" + 12345678 + 42 is the 12-character
				// "071234567842".
				return "07" + random.Next(10000000, 99999999) + random.Next(10, 99);
			}
		}

		public static int NewCalendarGroup()
		{
			using (AdCalDb db = new AdCalDb())
			{
				CalendarGroupRow grp = new CalendarGroupRow();
				grp.Description = "Group " + Text(8);
				return db.CalendarGroupCollection.Save(grp);
			}
		}

		public static ResourceRow NewResource(int calGrpId)
		{
			using (AdCalDb db = new AdCalDb())
			{
				ResourceRow res = new ResourceRow();
				res.Name = "Staff " + Text(8);
				// Short name and signature are random because a second resource with either is
				// refused (see ResourceTest).
				res.ShortName = Text(10);
				res.SecSignature = Text(6);
				res.IsActiveBool = true;
				res.ShowInCalBool = true;
				res.CalGrpId = calGrpId;
				db.ResourceCollection.Save(res);
				return res;
			}
		}

		public static AppointmentRow NewAppointment(int resId, DateTime start, CustomerRow cust)
		{
			AppointmentRow appt = new AppointmentRow();
			appt.ResId = resId;
			appt.StartTime = start;
			// Always 30 minutes long; the row is not saved here, and the caller saves it along
			// with its booked customer.
			appt.EndTime = start.AddMinutes(30);
			appt.BookedCustomer = cust;
			return appt;
		}

		/// <summary>
		/// The database user's password as the settings store it (encrypted there).
		/// </summary>
		public static string StoredPassword()
		{
			return Util.GetDecryptedValue(Settings.getString(CalendarSettings.DB_FB_PASSWORD));
		}

		/// <summary>
		/// A connection of its own, outside the pool, to the calendar's database as its user with this password.
		/// </summary>
		public static FbConnection Connection(string password)
		{
			FbConnectionStringBuilder cs = new FbConnectionStringBuilder();
			cs.DataSource = Settings.getString(CalendarSettings.DB_FB_SERVER);
			cs.Database = Settings.getString(CalendarSettings.DB_FB_DATABASE);
			cs.UserID = Settings.getString(CalendarSettings.DB_FB_USER);
			cs.Password = password;
			// Each Open makes a new attachment with exactly this password instead of reusing a
			// pooled one; the connection comes back unopened, for the caller to open and dispose.
			cs.Pooling = false;
			return new FbConnection(cs.ToString());
		}

		public static CustomerRow NewCustomer()
		{
			CustomerRow cust = new CustomerRow();
			cust.NameProperCase = "cust " + Text(10);
			cust.MobilePhone = Mobile();
			return cust;
		}
	}

	public class DbTest
	{
		[Fact]
		public void TheConnectionFromTheSettingsWorks()
		{
			using (AdCalDb db = new AdCalDb())
			{
				Assert.True(db.TestConnection());
			}
		}

		[Fact]
		public void ARolledBackTransactionLeavesNothingAndWorkOutsideOneIsSeenAtOnce()
		{
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Treatment " + DbData.Text(8);
			// The description is hex text, so it can go straight between the quotes of the filter
			// without breaking them.
			string where = "Description='" + trt.Description + "'";
			using (AdCalDb db = new AdCalDb())
			{
				db.BeginTransaction();
				db.TreatmentCollection.Save(trt);
				Assert.NotNull(db.TreatmentCollection.GetByPrimaryKey(trt.TrtId));
				using (AdCalDb other = new AdCalDb())
				{
					Assert.Empty(other.TreatmentCollection.GetAsArray(where, null));
				}
				db.RollbackTransaction();
				Assert.Null(db.TreatmentCollection.GetByPrimaryKey(trt.TrtId));

				// Reset so Save stores a new row; this save runs outside any transaction, and a
				// fresh connection must find the row at once.
				trt.TrtId = 0;
				db.TreatmentCollection.Save(trt);
			}
			using (AdCalDb other = new AdCalDb())
			{
				Assert.Equal(trt.TrtId, other.TreatmentCollection.GetAsArray(where, null)[0].TrtId);
			}
		}

		[Fact]
		public void GetByPrimaryKeyGivesNullWhenAbsent()
		{
			using (AdCalDb db = new AdCalDb())
			{
				// -1 serves as a key that no row holds, so each lookup must give null.
				Assert.Null(db.AppointmentCollection.GetByPrimaryKey(-1));
				Assert.Null(db.CustomerCollection.GetByPrimaryKey(-1));
				Assert.Null(db.ResourceCollection.GetByPrimaryKey(-1));
				Assert.Null(db.TreatmentCollection.GetByPrimaryKey(-1));
				Assert.Null(db.CalendarGroupCollection.GetByPrimaryKey(-1));
				Assert.Null(db.ResourceTreatmentCollection.GetByPrimaryKey(-1, -1));
			}
		}

		[Fact]
		public void TheThreeAppointmentStatusesAreThereAndOneAddedIsKept()
		{
			AppStatusRow paid = new AppStatusRow();
			paid.AppStatId = 4;
			paid.Description = "Paid";
			using (AdCalDb db = new AdCalDb())
			{
				AppStatusRow[] rows = db.AppStatusCollection.GetAll();
				// Exactly these three, in this order; a row left behind by a failed cleanup makes
				// this fail on later runs.
				Assert.Equal(new string[] { "Booked", "Arrived", "Missed" }, Array.ConvertAll(rows, r => r.Description));
				Assert.Equal("98FCFA", db.AppStatusCollection.GetDefaultAppStatus().Color);
				// The id is given by hand; the finally block removes the row again whatever the
				// check in between does.
				db.AppStatusCollection.Insert(paid);
			}
			try
			{
				using (AdCalDb db = new AdCalDb())
				{
					Assert.Equal(new string[] { "Booked", "Arrived", "Missed", "Paid" }, Array.ConvertAll(db.AppStatusCollection.GetAll(), r => r.Description));
				}
			}
			finally
			{
				using (AdCalDb db = new AdCalDb())
				{
					db.CreateCommand("DELETE FROM AppStatus WHERE AppStatId=4").ExecuteNonQuery();
				}
			}
		}

		[Fact]
		public void AChangedSettingKeepsTheCaseOfItsValue()
		{
			string name = "Test" + DbData.Text(8);
			using (AdCalDb db = new AdCalDb())
			{
				db.SettingsCollection.SetValue(name, "First");
				// The second value differs in case and has a space, and it must come back exactly.
				db.SettingsCollection.SetValue(name, "Second Value");
				Assert.Equal("Second Value", db.SettingsCollection.GetValue(name));
			}
		}
	}
}
