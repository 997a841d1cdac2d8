/*
 * Tests the customer register against the test database. The first class covers saving, finding by
 * name or number, refusing a duplicate mobile, merging and deleting with the appointments, all
 * through the customer collection. The second class covers the register form, the customer card,
 * CSV import and CSV export as the program drives them. Its helpers do the shared work:
 * SaveCustomer stores a row for a resource; Import runs the file check and the read inside a
 * ModalAnswer, so message boxes are answered and their texts handed back; Export writes to a temp
 * file and checks the line count before returning the lines. Tests look rows up by their own ids,
 * mobiles or DbData.Text prefixes.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Jalrino.AdCalV2.Admin;
using Jalrino.AdCalV2.Customer;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Forms;
using Xunit;

namespace AdCal.Tests
{
	public class CustomerTest
	{
		[Fact]
		public void ACustomerIsSavedFoundByNameOrNumberAndASecondWithTheSameMobileIsRefused()
		{
			// The generated name and mobile of DbData.NewCustomer are kept; only sex and the
			// no-spam flag are set, so reading the row back shows that both were stored.
			CustomerRow cust = DbData.NewCustomer();
			cust.Sex = SexEnum.Female;
			cust.NoSpamBool = true;
			using (AdCalDb db = new AdCalDb())
			{
				// Save returns the new key and also sets it on the row, so the two must be equal.
				int custId = db.CustomerCollection.Save(cust);
				Assert.Equal(cust.CustId, custId);

				Assert.Equal(custId, Assert.Single(db.CustomerCollection.GetAllCustomers(cust.Name)).CustId);
				// A search made of only the first nine characters of the mobile still finds
				// exactly this customer, so a number search matches on part of the number.
				CustomerRow byNumber = Assert.Single(db.CustomerCollection.GetAllCustomers(cust.MobilePhone.Substring(0, 9)));
				Assert.Equal(SexEnum.Female, byNumber.Sex);
				Assert.True(byNumber.NoSpamBool);
				// A home phone that was never set reads back as an empty string, not null.
				Assert.Equal("", byNumber.HomePhone);
				Assert.Equal(1, db.CustomerCollection.GetAllCustomersRowCount(cust.Name));

				// Saving a row that is already stored updates it and returns the same key instead
				// of inserting a copy.
				cust.Comments = "saved twice";
				Assert.Equal(custId, db.CustomerCollection.Save(cust));

				// A new row that reuses the stored mobile is refused. The exception carries the
				// customer that already has the number, and the refused row gets no key.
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

				// The imported row has only the mobile and an address. After Merge with the stored
				// row found by that mobile, the asserts show that the stored key, name and email
				// are kept and the imported address wins.
				CustomerRow imported = new CustomerRow();
				imported.MobilePhone = stored.MobilePhone;
				imported.HomeAdr1 = "Storgatan 1";
				imported.Merge(db.CustomerCollection.GetByMobile(imported.MobilePhone)[0]);
				// The save updates the stored customer and does not raise
				// DuplicateCustomerException, since exactly one row with the stored key is read
				// back.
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
				// Delete reports success, and the appointment booked for the customer is removed
				// along with the customer.
				Assert.True(db.CustomerCollection.Delete(cust));
				Assert.Null(db.CustomerCollection.GetByPrimaryKey(cust.CustId));
				Assert.Null(db.AppointmentCollection.GetByPrimaryKey(appt.AppId));
			}
		}
	}

	/// <summary>
	/// The customer jobs as the calendar runs them: the register, the customer card, the import
	/// and the export.
	/// </summary>
	public class CustomerJobTest
	{
		/// <summary>
		/// Stores a generated customer under the given display name and ties it to the resource
		/// through ResIdRef, which the register filter and the export below use to select a
		/// resource's customers. A resId of 0 is passed where no resource matters.
		/// </summary>
		private static CustomerRow SaveCustomer(string name, int resId)
		{
			CustomerRow cust = DbData.NewCustomer();
			cust.NameProperCase = name;
			cust.ResIdRef = resId;
			using (AdCalDb db = new AdCalDb())
			{
				db.CustomerCollection.Save(cust);
			}
			return cust;
		}

		/// <summary>
		/// Collects the first-column texts of the form's lvCollection list, in list order, for
		/// comparison with the expected names.
		/// </summary>
		private static string[] ListedNames(Form frm)
		{
			ListView list = (ListView)ModalAnswer.Find(frm, "lvCollection");
			ArrayList names = new ArrayList();
			foreach (ListViewItem item in list.Items)
			{
				names.Add(item.Text);
			}
			return (string[])names.ToArray(typeof(string));
		}

		private static string TempFile(string text)
		{
			// The text is written with Encoding.Default, the encoding Export reads with, so the
			// round-trip test hands the import the same characters the export produced.
			string path = Path.GetTempFileName();
			File.WriteAllText(path, text, Encoding.Default);
			return path;
		}

		/// <summary>
		/// Imports the file as Tools > Import customers does; returns the number read, or -1 when
		/// the file check refuses it.
		/// </summary>
		private static int Import(string path, ArrayList messages)
		{
			// Stays -1 when ValidateFile refuses the file, because ReadCSV is then never called.
			int count = -1;
			// No handler is given. Afterwards, Messages holds the texts of the message boxes
			// raised during the run, and they are copied into the caller's list.
			ModalAnswer boxes = new ModalAnswer(null);
			boxes.Run(delegate {
				using (ProgressForm progress = new ProgressForm())
				{
					// ReadCSV reports progress on this form's bar. The using block disposes the
					// form even when the read throws.
					progress.Show();
					CSVReader reader = new CSVReader();
					if (reader.ValidateFile(path))
					{
						count = reader.ReadCSV(progress.progressBar1, path);
					}
				}
			});
			messages.AddRange(boxes.Messages);
			return count;
		}

		private static string[] Export(int resId, HeaderSelection headers, Filter filter, bool onlyAdvertising)
		{
			string path = Path.GetTempFileName();
			CSVWriter writer = new CSVWriter();
			// Only customers of resId are written. The file holds a header plus one line per
			// customer, or nothing at all when none is written: 2 customers give 3 lines, 0
			// customers give 0 lines.
			writer.CustomersForResourceId = resId;
			int count = writer.WriteCSV(new ProgressBar(), path, headers, filter, onlyAdvertising, true);
			string[] lines = File.ReadAllLines(path, Encoding.Default);
			Assert.Equal(count == 0 ? 0 : count + 1, lines.Length);
			return lines;
		}

		[Fact]
		public void TheRegisterFindsTheResourcesCustomersByNameOrNumberOpensEditsAndDeletesThem()
		{
			ResourceRow res = DbData.NewResource(0);
			ResourceRow other = DbData.NewResource(0);
			string name = "Reg" + DbData.Text(8);
			// Both customers share the random prefix but belong to different resources, so the
			// register limited to res must list only the Mine customer.
			CustomerRow mine = SaveCustomer(name + " Mine", res.ResId);
			SaveCustomer(name + " Other", other.ResId);

			using (CustomerAdmin frm = new CustomerAdmin())
			{
				// ShowResCustOnly together with Resource limits the list to that resource's
				// customers.
				frm.ShowResCustOnly = true;
				frm.Resource = res;
				frm.Show();
				TextBox search = (TextBox)ModalAnswer.Find(frm, "txtSearch");
				// A lowercase search finds the proper-cased name, so the name search ignores case.
				search.Text = name.ToLower();
				Assert.Equal(new string[] { mine.NameProperCase }, ListedNames(frm));
				search.Text = mine.MobilePhone.Substring(0, 10);
				Assert.Equal(new string[] { mine.NameProperCase }, ListedNames(frm));

				// Enter opens the card of the selected customer, which is edited and saved.
				ModalAnswer card = new ModalAnswer(delegate(Form f) {
					if (!(f is CustomerEditForm)) return false;
					ModalAnswer.Find(f, "txtEmail").Text = "mine@example.org";
					((Button)ModalAnswer.Find(f, "btnOk")).PerformClick();
					return true;
				});
				// Enter is simulated by clicking the form's AcceptButton, which opens the card of
				// the selected customer.
				card.Run(delegate { ((Button)frm.AcceptButton).PerformClick(); });
				using (AdCalDb db = new AdCalDb())
				{
					Assert.Equal("mine@example.org", db.CustomerCollection.GetByPrimaryKey(mine.CustId).Email);
				}

				// Delete asks first; Yes deletes the customer.
				ModalAnswer yes = new ModalAnswer(delegate(Form f) {
					if (f.GetType().Name != "MessageBoxForm") return false;
					f.DialogResult = DialogResult.Yes;
					return true;
				});
				// DeleteSelectedRow is private on AdminForm and is reached by reflection. The
				// confirmation box is answered Yes, and its text must name the customer.
				yes.Run(delegate { typeof(AdminForm).GetMethod("DeleteSelectedRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(frm, null); });
				Assert.Contains(mine.NameProperCase, (string)yes.Messages[0]);
				Assert.Empty(ListedNames(frm));
				using (AdCalDb db = new AdCalDb())
				{
					Assert.Null(db.CustomerCollection.GetByPrimaryKey(mine.CustId));
				}
			}
		}

		[Fact]
		public void TheCustomerCardOfABookingShowsTheBookingHistoryAndSavesItsComment()
		{
			ResourceRow res = DbData.NewResource(0);
			// A booking today at 08:00 with a comment gives the card exactly one history line,
			// whose comment is read and then changed.
			AppointmentRow appt = DbData.NewAppointment(res.ResId, DateTime.Now.Date.AddHours(8), DbData.NewCustomer());
			appt.Comments = "Prefers afternoons";
			using (AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
			}

			using (CustomerEditForm frm = new CustomerEditForm())
			{
				frm.Row = appt.BookedCustomer;
				frm.Show();
				((TabControl)ModalAnswer.Find(frm, "tabControl1")).SelectedIndex = 1;
				ListView history = (ListView)ModalAnswer.Find(frm, "lvAppointments");
				ListViewItem booking = Assert.Single(history.Items.Cast<ListViewItem>());
				// The second column of a history line shows the resource's short name.
				Assert.Equal(res.ShortName, booking.SubItems[1].Text);
				// Selecting a line loads its comment into txtApptComments.
				booking.Selected = true;
				Assert.Equal("Prefers afternoons", ModalAnswer.Find(frm, "txtApptComments").Text);
				// a comment only viewed is no edit: another year and back asks nothing
				ComboBox year = (ComboBox)ModalAnswer.Find(frm, "cbApptYear");
				ModalAnswer boxes = new ModalAnswer(null);
				// Switching the year away and back reloads the history. No message box may appear
				// while this happens.
				boxes.Run(delegate { year.SelectedIndex = 1; year.SelectedIndex = 0; });
				Assert.Empty(boxes.Messages);
				// The single line is selected again, so the edited comment belongs to that
				// booking.
				Assert.Single(history.Items.Cast<ListViewItem>()).Selected = true;
				ModalAnswer.Find(frm, "txtApptComments").Text = "Prefers mornings";
				((Button)ModalAnswer.Find(frm, "btnOk")).PerformClick();
				// OK closes the card with DialogResult.OK and writes the changed comment to the
				// appointment, as the read below confirms.
				Assert.Equal(DialogResult.OK, frm.DialogResult);
			}
			using (AdCalDb db = new AdCalDb())
			{
				Assert.Equal("Prefers mornings", db.AppointmentCollection.GetByPrimaryKey(appt.AppId).Comments);
			}
		}

		[Fact]
		public void ImportReadsTheCustomersOfACsvFile()
		{
			string mobile = DbData.Mobile();
			string name = "Imp" + DbData.Text(8);
			// Row one has phone 0811 and an email but no mobile; row two has only a mobile. Both
			// rows are read, so a customer needs no mobile to be imported.
			string path = TempFile("Name,Phone,Mobile,Email\r\n" + name + " one,0811,," + name + "@example.org\r\n" + name + " two,," + mobile + ",\r\n");
			ArrayList messages = new ArrayList();
			Assert.Equal(2, Import(path, messages));
			Assert.Empty(messages);
			using (AdCalDb db = new AdCalDb())
			{
				CustomerRow two = Assert.Single(db.CustomerCollection.GetByMobile(mobile));
				// The import proper-cases names, so "two" is stored as "Two".
				Assert.Equal(name + " Two", two.NameProperCase);
				Assert.Equal(2, db.CustomerCollection.GetAllCustomers(name.ToLower()).Length);
			}
		}

		[Fact]
		public void AnExportedFileIsReadBackByTheImport()
		{
			ResourceRow res = DbData.NewResource(0);
			CustomerRow full = SaveCustomer("Exp" + DbData.Text(8) + " Full", res.ResId);
			// Every column is filled, including a comma in the address and a comma plus a line
			// break in the comments, to show how the export and the import treat them.
			full.HomePhone = "08-123";
			full.Email = "full@example.org";
			full.HomeAdr1 = "Storgatan 1, 2 tr";
			full.HomeAdr3 = "Stockholm";
			full.BirthYear = "1970";
			full.Sex = SexEnum.Male;
			full.NoSpamBool = true;
			full.Comments = "Allergic, to nuts\r\nand dust";
			using (AdCalDb db = new AdCalDb())
			{
				db.CustomerCollection.Save(full);
			}
			CustomerRow bare = SaveCustomer("Exp" + DbData.Text(8) + " Bare", res.ResId);

			string[] lines = Export(res.ResId, HeaderSelection.All, Filter.All, false);
			// HeaderSelection.All writes all 13 columns in this order.
			Assert.Equal("Name,Phone,Mobile,Email,Adr1,Adr2,Adr3,BirthYear,SocialSecNo,Sex,NoAdvertising,NoSpam,Comments", lines[0]);
			// ReadAllLines dropped the line ends, so joining with CRLF rebuilds the file.
			string path = TempFile(string.Join("\r\n", lines));
			using (AdCalDb db = new AdCalDb())
			{
				// Both customers are deleted first, so the import must create them again, and the
				// lookups by mobile show that the fields came from the file.
				db.CustomerCollection.Delete(full);
				db.CustomerCollection.Delete(bare);
			}

			Assert.Equal(2, Import(path, new ArrayList()));
			using (AdCalDb db = new AdCalDb())
			{
				CustomerRow read = Assert.Single(db.CustomerCollection.GetByMobile(full.MobilePhone));
				Assert.Equal(full.NameProperCase, read.NameProperCase);
				Assert.Equal("08-123", read.HomePhone);
				Assert.Equal("full@example.org", read.Email);
				// The comma inside the address comes back as a space, which leaves two spaces
				// where ", " was.
				Assert.Equal("Storgatan 1  2 tr", read.HomeAdr1);
				Assert.Equal("Stockholm", read.HomeAdr3);
				// The birth year is trimmed before comparing, since it may be read back with
				// padding.
				Assert.Equal("1970", read.BirthYear.Trim());
				Assert.Equal(SexEnum.Male, read.Sex);
				Assert.True(read.NoSpamBool);
				// The comma in the comments survives, while the CRLF becomes a single space.
				Assert.Equal("Allergic, to nuts and dust", read.Comments);
				Assert.Equal(bare.NameProperCase, Assert.Single(db.CustomerCollection.GetByMobile(bare.MobilePhone)).NameProperCase);
			}
		}

		[Fact]
		public void TheImportRefusesAFileWithAnUnknownColumnOrNoHeader()
		{
			ArrayList messages = new ArrayList();
			// An unknown column name refuses the whole file with -1, and the one message names the
			// column.
			Assert.Equal(-1, Import(TempFile("Name,Telephone\r\nAnna,0811\r\n"), messages));
			Assert.Contains("Telephone", (string)Assert.Single(messages));

			messages.Clear();
			// An empty file is refused too, and the message lists the expected header names.
			Assert.Equal(-1, Import(TempFile(""), messages));
			Assert.Contains("Name,Phone,Mobile,Email", (string)Assert.Single(messages));
		}

		[Fact]
		public void AnImportedCustomerWithAStoredMobileNumberUpdatesThatCustomer()
		{
			// The stored customer has no resource, an email and both opt-out flags. The import
			// below can then be seen to keep the fields the file lacks.
			CustomerRow stored = SaveCustomer("Mrg" + DbData.Text(8) + " Old", 0);
			stored.Email = "kept@example.org";
			stored.NoSpamBool = stored.NoAdvertisingBool = true;
			using (AdCalDb db = new AdCalDb())
			{
				db.CustomerCollection.Save(stored);
			}
			// the file gives no opt-outs, and a spreadsheet's empty row is no customer
			string path = TempFile("Mobile,Name,Adr1\r\n" + stored.MobilePhone + "," + stored.NameProperCase + " New,Storgatan 2\r\n, ,\r\n");
			// Only one customer is counted, because the blank line is skipped.
			Assert.Equal(1, Import(path, new ArrayList()));
			using (AdCalDb db = new AdCalDb())
			{
				CustomerRow read = Assert.Single(db.CustomerCollection.GetByMobile(stored.MobilePhone));
				// The same key, name and address come from the file, while the email and both
				// flags survive from the stored row.
				Assert.Equal(stored.CustId, read.CustId);
				Assert.Equal(stored.NameProperCase + " New", read.NameProperCase);
				Assert.Equal("Storgatan 2", read.HomeAdr1);
				Assert.Equal("kept@example.org", read.Email);
				Assert.True(read.NoSpamBool);
				Assert.True(read.NoAdvertisingBool);
			}
		}

		[Fact]
		public void TheExportWritesTheChosenColumnsOfTheFilteredCustomers()
		{
			ResourceRow res = DbData.NewResource(0);
			string name = "Flt" + DbData.Text(8);
			// Three customers of one resource: one with email and mobile, one with email but the
			// mobile cleared, and one with a mobile and the no-spam flag set.
			CustomerRow both = SaveCustomer(name + " Both", res.ResId);
			both.Email = "both@example.org";
			CustomerRow mailOnly = SaveCustomer(name + " Mail", res.ResId);
			mailOnly.Email = "mail@example.org";
			mailOnly.MobilePhone = "";
			CustomerRow noAds = SaveCustomer(name + " NoAds", res.ResId);
			noAds.NoSpamBool = true;
			using (AdCalDb db = new AdCalDb())
			{
				db.CustomerCollection.Save(both);
				db.CustomerCollection.Save(mailOnly);
				db.CustomerCollection.Save(noAds);
			}

			// Name and email columns over customers that have an email. The customer without a
			// mobile is included, and lines come in save order.
			Assert.Equal(new string[] { "Name,Email", both.NameProperCase + ",both@example.org", mailOnly.NameProperCase + ",mail@example.org" },
				Export(res.ResId, HeaderSelection.NameEmail, Filter.AllWithEmail, false));
			// Name and mobile columns over customers that have a mobile: the email-only customer
			// drops out.
			Assert.Equal(new string[] { "Name,Mobile", both.NameProperCase + "," + both.MobilePhone, noAds.NameProperCase + "," + noAds.MobilePhone },
				Export(res.ResId, HeaderSelection.NameMobile, Filter.AllWithMobile, false));
			// With onlyAdvertising true, the no-spam customer is left out, leaving one line. The
			// empty phone shows as an empty field between two commas.
			Assert.Equal(new string[] { "Name,Phone,Mobile,Email", both.NameProperCase + ",," + both.MobilePhone + ",both@example.org" },
				Export(res.ResId, HeaderSelection.NamePhoneEmail, Filter.AllWithMobile, true));
			// A new resource without customers gives an empty file, so Export returns no lines.
			Assert.Empty(Export(DbData.NewResource(0).ResId, HeaderSelection.All, Filter.All, false));
		}
	}
}
