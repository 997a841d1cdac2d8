/*
 * ModalAnswer runs an action while a Windows Forms timer on the same thread looks over the open
 * windows, records each message box and closes those left unanswered. The report tests save fresh
 * bookings, set a report form's resource or its year and month, read the HTML file its editor
 * wrote, and check counts and rows. Any message box fails them.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Report;
using LorroDor;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// Runs an action that opens modal windows (message boxes, dialogs) and answers each one from
	/// a timer on the same thread, as a user would; every message box's caption and text is kept.
	/// </summary>
	internal class ModalAnswer
	{
		/// <summary>
		/// Each entry is a box's "caption: text", added before answer sees the box, so answered
		/// boxes are recorded too.
		/// </summary>
		public readonly ArrayList Messages = new ArrayList();
		private readonly Func<Form, bool> answer;
		/// <summary>
		/// A message box goes in at once; any other form goes in only when answer returns true, so
		/// until then it is offered again on every tick.
		/// </summary>
		private readonly Hashtable answered = new Hashtable();

		/// <summary>
		/// answer is offered each open form once; it returns true when it answered (closed) it.
		/// Message boxes it leaves are closed (Cancel).
		/// </summary>
		public ModalAnswer(Func<Form, bool> answer)
		{
			this.answer = answer;
		}

		public void Run(Action action)
		{
			// This timer ticks through the thread's message loop, which a modal dialog or message
			// box keeps running, so the handler fires while action waits inside it.
			Timer timer = new Timer();
			timer.Interval = 200;
			timer.Tick += delegate {
				// Copied because closing a form changes Application.OpenForms during the loop.
				foreach (Form form in new ArrayList(Application.OpenForms))
				{
					if (answered.ContainsKey(form) || !form.Visible)
					{
						continue;
					}
					if (form.GetType().Name == "MessageBoxForm")
					{
						answered[form] = true;
						FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
						Messages.Add(form.Text + ": " + text.GetValue(form));
						if (answer == null || !answer(form))
						{
							form.Close();
						}
					}
					else if (answer != null && answer(form))
					{
						answered[form] = true;
					}
				}
			};
			timer.Start();
			try
			{
				action();
			}
			finally
			{
				// Stopped in finally so that no tick runs once action returns or throws.
				timer.Stop();
				timer.Dispose();
			}
		}

		public static Control Find(Control parent, string name)
		{
			// Searches nested controls too, and fails unless exactly one control has this name.
			return Assert.Single(parent.Controls.Find(name, true));
		}
	}

	public class ReportTest
	{
		private static TreatmentRow NewTreatment()
		{
			TreatmentRow trt = new TreatmentRow();
			trt.Description = "Cut " + DbData.Text(8);
			using (AdCalDb db = new AdCalDb())
			{
				db.TreatmentCollection.Save(trt);
			}
			return trt;
		}

		private static CustomerRow Book(ResourceRow res, DateTime start, int smsStatus, string comments)
		{
			CustomerRow cust = DbData.NewCustomer();
			AppointmentRow appt = DbData.NewAppointment(res.ResId, start, cust);
			appt.TrtId = NewTreatment().TrtId;
			appt.SmsStatus = smsStatus;
			appt.Comments = comments;
			using (AdCalDb db = new AdCalDb())
			{
				db.AppointmentCollection.Save(appt);
			}
			return cust;
		}

		/// <summary>
		/// The HTML the message report wrote for the given month (its year two years back at most).
		/// </summary>
		private static string MessageReportHtml(DateTime month)
		{
			string html = null;
			ModalAnswer errors = new ModalAnswer(null);
			// A null answer closes every message box, and any box that appears fails the
			// Assert.Empty below.
			errors.Run(delegate {
				using (MessReportForm frm = new MessReportForm())
				{
					ComboBox cbYear = (ComboBox)ModalAnswer.Find(frm, "cbYear");
					// The year list counts back from the current year, so a month two years back
					// gives index 2; March likewise gives cbMonth index 2.
					cbYear.SelectedIndex = DateTime.Now.Year - month.Year;
					ComboBox cbMonth = (ComboBox)ModalAnswer.Find(frm, "cbMonth");
					cbMonth.SelectedIndex = month.Month - 1;
					MessageReportEditor editor = (MessageReportEditor)ModalAnswer.Find(frm, "messageReportEditor1");
					// The editor keeps the path of the report it last wrote; the file is read
					// while the form is still open.
					html = File.ReadAllText((string)UiDriver.Field(editor, "latestReportPath"));
				}
			});
			Assert.Empty(errors.Messages);
			return html;
		}

		[Fact]
		public void TheAppointmentReportWritesTheResourcesAppointmentsOfTheMonth()
		{
			ResourceRow res = DbData.NewResource(0);
			ResourceRow other = DbData.NewResource(0);
			DateTime month = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
			CustomerRow cust = Book(res, month.AddHours(9), 0, "first visit");
			Book(res, month.AddDays(1).AddHours(14), 0, "second visit");
			Book(other, month.AddHours(10), 0, "not this resource");

			string html = null, shown = null;
			ModalAnswer errors = new ModalAnswer(null);
			errors.Run(delegate {
				using (ApptReportForm frm = new ApptReportForm())
				{
					// Setting the resource writes the report, which is read right after this, and
					// puts the short name in the title.
					frm.CurrResource = res;
					Assert.Contains(res.ShortName, frm.Text);
					AppointmentReportEditor editor = (AppointmentReportEditor)ModalAnswer.Find(frm, "appointmentReportEditor1");
					html = File.ReadAllText((string)UiDriver.Field(editor, "latestReportPath"));
					// Mono's WebBrowser draws nothing: the report window shows the page's text
					frm.Show();
					Control text = ModalAnswer.Find(frm, "pageText");
					Assert.True(text.Visible);
					shown = text.Text;
				}
			});
			Assert.Empty(errors.Messages);
			Assert.Contains("Appointments: 2", html);
			Assert.Contains("first visit", html);
			Assert.Contains("second visit", html);
			Assert.DoesNotContain("not this resource", html);
			Assert.Contains("Appointments: 2", shown);
			Assert.Contains(cust.NameProperCase, shown);
		}

		[Fact]
		public void TheSmsReportWritesTheMessagesSentPerResource()
		{
			ResourceRow res = DbData.NewResource(0);
			// Each SMS test uses its own month two years back (March, May, November), so a month's
			// total counts only that test's bookings.
			DateTime month = new DateTime(DateTime.Now.Year - 2, 3, 1);
			Book(res, month.AddDays(3).AddHours(9), (int)SmsMessageStatus.SENT, "");

			string html = MessageReportHtml(month);
			Assert.Contains("Messages sent: 1", html);
			Assert.Contains("<td>" + res.ShortName + "</td><td>1</td><td>100 %</td>", html);
		}

		[Fact]
		public void TheSmsReportCountsSentAndDeliveredMessagesAsSharesOfTheMonthAndAnEmptyMonthHasNone()
		{
			ResourceRow a = DbData.NewResource(0);
			ResourceRow b = DbData.NewResource(0);
			DateTime month = new DateTime(DateTime.Now.Year - 2, 5, 1);
			Book(a, month.AddHours(9), (int)SmsMessageStatus.SENT, "");
			// 1 May plus 30 days is 31 May, still in the month; the June booking and the FAILED
			// and NOT_SENT ones are left out.
			Book(a, month.AddDays(30).AddHours(9), (int)SmsMessageStatus.DELIVERED, "");
			Book(b, month.AddDays(2).AddHours(9), (int)SmsMessageStatus.SENT, "");
			Book(b, month.AddDays(3).AddHours(9), (int)SmsMessageStatus.FAILED, "");
			Book(b, month.AddDays(4).AddHours(9), (int)SmsMessageStatus.NOT_SENT, "");
			Book(b, month.AddMonths(1).AddHours(9), (int)SmsMessageStatus.SENT, "");

			string html = MessageReportHtml(month);
			Assert.Contains("Messages sent: 3", html);
			// Three messages count: a has 2 of 3, so 66.7 % is rounded to 67 %, and b has 1 of 3,
			// shown as 33 %; DELIVERED counts as sent.
			Assert.Contains("<td>" + a.ShortName + "</td><td>2</td><td>67 %</td>", html);
			Assert.Contains("<td>" + b.ShortName + "</td><td>1</td><td>33 %</td>", html);

			string empty = MessageReportHtml(new DateTime(DateTime.Now.Year - 2, 11, 1));
			Assert.Contains("Messages sent: 0", empty);
			// A month without sent messages writes no table rows.
			Assert.DoesNotContain("<td>", empty);
		}
	}
}
