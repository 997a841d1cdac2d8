/*
 * Static helpers for a Windows Forms calendar that build localized day captions, derive week
 * numbers, turn a time of day into minutes, fill ComboBoxes and show message boxes. Error
 * reporting goes through ShowDefaultError, which logs the exception, probes the database with
 * HasDBConnection, and then either shows the general error box or raises the disconnected event.
 * The message texts and the class logger are static fields, read from the resource manager when
 * the class is first used.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using Jalrino.AdCalV2.Db;
using log4net;
using LorroDor;
using System.Globalization;

namespace Jalrino.AdCalV2.Util
{
	public class CalUtil
	{
		/// <summary>
		/// The private constructor blocks instances, since every member is static.
		/// </summary>
		private CalUtil()
		{
		}

		public static string GetLongDayInfoText(DateTime date)
		{
			string result = GetWeekDay(date) + " " + GetLocalizedLongDate(date);
			// Only the Swedish culture gets the week suffix; every other culture gets just the
			// weekday and the long date.
			if (CultureInfo.CurrentCulture.Name == "sv-SE")
			{
				result += " - vecka " + GetWeekNo(date);
			}
			return result;
		}

		public static string GetLongDayNoYearInfoText(DateTime date)
		{
			return GetWeekDay(date) + " " + GetLocalizedLongDateNoYear(date);
		}

		public static string GetProductVersion()
		{
			string s = Application.ProductVersion;
			// Keeps at most the first three parts, so "2.1.5.1234" gives "2.1.5". Two parts are
			// returned as they are, and a single part gives an empty string.
			string[] version = s.Split(new Char[]{'.'});
			if (version.Length > 2)
			{
				return version[0] + "." + version[1] + "." + version[2];
			}
			else if (version.Length == 2)
			{
				return version[0] + "." + version[1];
			}
			else
			{
				return String.Empty;
			}
		}

		public static int GetDaysTimeSpan(DateTime from, DateTime until)
		{				  
			// Only the dates are compared, so 23:59 on one day to 00:01 on the next gives 1. The
			// result is negative when until is earlier than from.
			return (until.Date - from.Date).Days;
		}

		public static void ShowInfo(string text, string caption)
		{
			MessageBox.Show(text, caption, 
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		public static DialogResult ShowQuestion(String question, String caption)
		{
			return MessageBox.Show(question, caption, 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
		}

		/// <summary>
		/// The logger may be null, in which case all logging is skipped. The connection probe
		/// decides whether the user sees an error box or the application is told the database is
		/// gone.
		/// </summary>
		public static void ShowDefaultError(ILog logger, Exception ex)
		{
			try
			{
				if (logger != null) logger.Error(ex.Message, ex);

				bool connected = HasDBConnection();

				if (logger != null) logger.Info("Checks if database connection is lost...");

				if (connected)
				{
					if (logger != null) logger.Info("Connection is ok, display error message.");
					PopUpErrorMessage();
				}
				else
				{
					DbConnectionUtil.getInstance().RaiseDisconnectedEvent();
				}
			}
			catch (Exception e2)
			{
				if (logger != null) logger.Error(e2.Message, e2);
				PopUpErrorMessage();
			}
		}

		private static void PopUpErrorMessage()
		{
			MessageBox.Show(GeneralErrorMsg, GeneralErrorMsgCaption,
				MessageBoxButtons.OK, MessageBoxIcon.Stop);
		}

		/// <summary>
		/// Exceptions from opening or testing the connection count as no connection. They are
		/// logged to the class's own logger, not to the caller's.
		/// </summary>
		public static bool HasDBConnection()
		{		
			try
			{
				using (AdCalDb db = new AdCalDb())
				{			
					if (db.TestConnection())
						return true;
				}

				return false;
			}
			catch (Exception ex)
			{
				logger.Error(ex.Message, ex);
				return false;
			}
		}
		
		public static void ShowWarn(string text, string caption)
		{
			MessageBox.Show(text, caption, MessageBoxButtons.OK,
				MessageBoxIcon.Warning);
		}

		public static void ShowError(string text, string caption)
		{
			MessageBox.Show(text, caption, MessageBoxButtons.OK,
				MessageBoxIcon.Stop);
		}


		public static string GetWeekDay(DateTime day)
		{
			return LorroDor.Util.UpperCaseFirstLetter(CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(day.DayOfWeek));
		}	

		public static int GetWeekNo(DateTime day)
		{
			CultureInfo currCulture = CultureInfo.CurrentCulture;
			GregorianCalendar gcal = new GregorianCalendar();
			// FirstFourDayWeek gives ISO-style week numbers when the culture's first day is
			// Monday, as in sv-SE, so 1 January can fall in week 52 or 53. A Monday to Wednesday
			// takes the week of its Thursday: the rule alone gives week 53 to 29-31 December where
			// the ISO week is 1.
			DayOfWeek dow = gcal.GetDayOfWeek(day);
			if (dow >= DayOfWeek.Monday && dow <= DayOfWeek.Wednesday)
				day = day.AddDays(3);
			return gcal.GetWeekOfYear(day, CalendarWeekRule.FirstFourDayWeek, currCulture.DateTimeFormat.FirstDayOfWeek);
		}

		public static string GetLocalizedLongDate(DateTime day)
		{
			CultureInfo currCulture = CultureInfo.CurrentCulture;
			GregorianCalendar gcal = new GregorianCalendar();
			// The parts are joined in day, month-name, year order whatever the culture's own
			// pattern, for example "5 mars" followed by the year in sv-SE.
			return gcal.GetDayOfMonth(day) + " " +
				currCulture.DateTimeFormat.GetMonthName(gcal.GetMonth(day)) +
				" " + gcal.GetYear(day);
		}

		public static string GetLocalizedLongDateNoYear(DateTime day)
		{
			CultureInfo currCulture = CultureInfo.CurrentCulture;
			GregorianCalendar gcal = new GregorianCalendar();
			return gcal.GetDayOfMonth(day) + " " +
				currCulture.DateTimeFormat.GetMonthName(gcal.GetMonth(day));
		}

		public static short ConvertToCalTime(DateTime date)
		{
			// In an OLE Automation date the whole part counts days and the fraction is the time of
			// day. Taking % 1 keeps only the time, so 06:30 gives 0.2708 and 390 minutes.
			double fullDouble = date.ToOADate();
			double onlyTime = fullDouble % 1;
			return GetCalTime(onlyTime);
		}

		private static short GetCalTime(double time)
		{
			// The time is rounded to the nearest minute, so 23:59:45 gives 1440 rather than 1439.
			return (short)Math.Round((time * (24 * 60)));
		}

		public static void SetList(ComboBox cbControl, Object[] list, string dispMbr, string valueMbr, int selId)
		{
			cbControl.Items.Clear();
			cbControl.BeginUpdate();
			cbControl.Items.AddRange(list);
			cbControl.DisplayMember = dispMbr;
			cbControl.ValueMember   = valueMbr;
			// An empty list selects nothing: a ComboBox with no items rejects SelectedIndex 0.
			cbControl.SelectedIndex = list.Length > 0 ? GetIndex(list, selId) : -1;
			cbControl.EndUpdate();
		}

		/// <summary>
		/// Items are matched by their GetHashCode value against id, and the first match wins. When
		/// nothing matches, 0 is returned, so the first item is selected.
		/// </summary>
		private static int GetIndex(object[] list, int id)
		{
			for (int i = 0; i < list.Length; i++)
				if (list[i].GetHashCode() == id)
					return i;
			return 0;
		}


		/// <summary>
		/// This field must stay above the message fields: static fields are initialized in textual
		/// order, so moving it below would pass null to ResUtil.
		/// </summary>
		static System.Resources.ResourceManager resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Util);

		static string CouldNotConnToServerMsg = ResUtil.GetResourceString("CouldNotConnToServerMsg", resMgr);
		static string CouldNotConnToServerMsgCaption = ResUtil.GetResourceString("CouldNotConnToServerMsgCaption", resMgr);

		static string CouldNotStartCalMsg = ResUtil.GetResourceString("CouldNotStartCalMsg", resMgr);
		static string CouldNotStartCalMsgCaption = ResUtil.GetResourceString("CouldNotStartCalMsgCaption", resMgr);

		static string GeneralErrorMsg = ResUtil.GetResourceString("GeneralErrorMsg", resMgr);
		static string GeneralErrorMsgCaption = ResUtil.GetResourceString("GeneralErrorMsgCaption", resMgr);

		static readonly ILog logger = LogManager.GetLogger(typeof(CalUtil));

		/// <summary>
		/// This logger parameter hides the static field and must not be null. The
		/// REMOTE_EVENT_IS_SERVER setting chooses which of the two warnings is shown.
		/// </summary>
		public static void ShowNoConnectionToServerMessage(ILog logger)
		{
			logger.Error("Connection to server failed when starting calendar.");

			if (!Settings.getBool(CalendarSettings.REMOTE_EVENT_IS_SERVER))
			{						
				MessageBox.Show(CouldNotConnToServerMsg, CouldNotConnToServerMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				MessageBox.Show(CouldNotStartCalMsg, CouldNotStartCalMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
	}
}
