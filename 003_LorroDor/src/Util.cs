/*
 * Collects static helpers for digit checks, capitalization, month names, SQL where-clause text for
 * date ranges and customer searches, SMS placeholder replacement, and a TripleDES round trip.
 * GetEncryptedValue encrypts inline, while GetDecryptedValue goes through SymmCrypto; both use the
 * same class key and IV, so one decrypts what the other produces. The date where-clause builders
 * share GetWhereStmt and return text meant to be joined into a query.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Threading;
using System.Web;
using System.IO;
using System.Collections;

namespace LorroDor {
	public enum SmsMessageStatus {
		NOT_SENT,
		SENT,
		DELIVERED,
		FAILED
	}
	
	public class Util {
		
		/// <summary>
		/// This field is public and writable, so changing it changes what SetSmsDateTime searches
		/// for throughout the process.
		/// </summary>
		public static string DateTimeTemplate = "[boknings-datum-tid]";
		public const string DateTemplateEndText = ". ";
		
		/// <summary>
		/// Both strings are Base64 text decoded into the TripleDES key and IV on each call;
		/// changing either one leaves earlier ciphertext undecryptable.
		/// </summary>
		private static string key = "Mc4ZtiQKLG1bdSG4AhJZnuxZmfCyxUrO";
		private static string IV = "86aLqFDeIvE=";

        private Util() {}

		public static bool IsNumeric(string val) 
		{
			// An empty string has no character to reject, so it returns true, and null throws.
			// Char.IsNumber also accepts non-ASCII digits and other Unicode numerals.
			foreach (char c in val.ToCharArray())
				if (!Char.IsNumber(c))
					return false;

			return true;
		}

		public static string GetEncryptedValue(string Source) 
		{
			// Get some encoding ready
			byte[] Buffer = ASCIIEncoding.ASCII.GetBytes (HttpUtility.UrlEncode(Source));
			MemoryStream ms = new MemoryStream ();
			TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
			des.Key = Convert.FromBase64String(key);
			des.IV = Convert.FromBase64String(IV);
			// create a Crypto Stream that transforms a stream using the encryption
			ICryptoTransform transform = des.CreateEncryptor ();
			CryptoStream cs = new CryptoStream (ms, transform, CryptoStreamMode.Write);
			// write out encrypted content into MemoryStream
			cs.Write (Buffer, 0, Buffer.Length);
			cs.FlushFinalBlock ();
			// Get the buffer and return it as a base64 string
			byte[] buf = ms.GetBuffer ();
			// Only the written part of the buffer holds encrypted data
			int i = (int)ms.Length;
			return Convert.ToBase64String (buf, 0, i);
		}

		public static string GetDecryptedValue(string val)
		{
			SymmCrypto des = new SymmCrypto(SymmCrypto.SymmProvEnum.TripleDES);
			byte[] ky = Convert.FromBase64String(key);
			byte[] iv = Convert.FromBase64String(IV);
			return des.Decrypt(val, ky, iv);
		}

		public static string[] GetLocalizedMonthNames() 
		{
			// MonthNames has 13 entries, the last one empty for 12-month calendars, so the loop
			// takes only the first 12.
			string[] monthNames = Thread.CurrentThread.CurrentUICulture.DateTimeFormat.MonthNames;
			ArrayList names = new ArrayList();
			
			for(int i = 0; i < 12; i++) {
				names.Add(UpperCaseFirstLetter(monthNames[i]));
			}

			return (string[])names.ToArray(typeof(string));
		}

		public static string UpperCaseFirstLetter(string s) 
		{
			// Empty or whitespace-only input returns empty text. Otherwise the first character is
			// uppercased and the rest lowercased, so "mARCH" becomes "March".
			if(s.Trim().Length <= 0) 
				return "";
			
			return s.Substring(0, 1).ToUpper()+s.Substring(1).ToLower();
		}

		public static string UpperCaseFirstLetterOfAllWords(string s) 
		{
			try
			{
				// Splitting on single spaces yields empty entries for runs of spaces, which are
				// skipped, so "hello  wORLD" becomes "Hello World".
				string[] words = s.Split(' ');
				string returnVal = "";
				
				string sep = "";
				for(Int32 i = 0; i < words.Length; i++)
				{
					if(words[i].Length > 0)
					{
						returnVal += sep + UpperCaseFirstLetter(words[i].Trim());
						sep = " ";
					}
				}
				return returnVal;
			}
			catch(Exception)
			{ 
				// Null input makes Split throw, which lands here and returns null unchanged.
				return s;
			}
		}
 
		public static string ToISODateString(DateTime d) 
		{
			return d.ToString("yyyy-MM-dd");
		}

		public static string ToISOTimeString(DateTime d) 
		{
			return d.ToString("HH:mm:ss");
		}

		private static string GetWhereStmt(string dateColumnName, DateTime start, DateTime end) 
		{
			// The start is written as a date only and read as midnight, which fits every caller
			// because each passes a start at 00:00; the end also carries its time of day.
			StringBuilder where = new StringBuilder();
			where.Append(dateColumnName);
			where.Append(" between cast('");
			where.Append(ToISODateString(start));
			where.Append("' as timestamp) AND cast('");
			where.Append(ToISODateString(end));
			where.Append(" ");
			where.Append(ToISOTimeString(end));
			where.Append("' as timestamp)");

			return where.ToString();
		}

		public static string GetDateWhereStmt(string dateColumnName, DateTime selectDay) 
		{
			DateTime startDate = selectDay.Date;
			// The end is one second before the next midnight, so between covers 00:00:00 through
			// 23:59:59 of the selected day inclusive.
			DateTime endDate = startDate.AddDays(1).AddSeconds(-1);
			
			return GetWhereStmt(dateColumnName, startDate, endDate);
		}

		public static string GetYearWhereStmt(string dateColumnName, DateTime year) 
		{
			DateTime startDate = new DateTime(year.Year, 1, 1);
			DateTime endDate = startDate.AddYears(1).AddSeconds(-1);
			
			return GetWhereStmt(dateColumnName, startDate, endDate);
		}

		public static string GetMonthWhereStmt(string dateColumnName, DateTime month) 
		{
			DateTime startDate = new DateTime(month.Year, month.Month, 1);
			DateTime endDate = startDate.AddMonths(1).AddSeconds(-1);

			return GetWhereStmt(dateColumnName, startDate, endDate);
		}

		public static string GetCustomerSearchWhereStmt(string searchStr) 
		{
			StringBuilder where = new StringBuilder();

			// Text that passes IsNumeric holds no quote, so it is inserted as is and matched by
			// prefix against either phone column; an empty string also takes this branch. Other
			// text has each quote doubled, so it's becomes it''s.
			if(IsNumeric(searchStr))
			{
				where.Append("mobilephone starts with ('");
				where.Append(searchStr);
				where.Append("') OR homephone starts with ('");
				where.Append(searchStr);
				where.Append("')");
			}
			else
			{
				where.Append("name starts with('");
				where.Append(searchStr.Replace("'", "''"));
				where.Append("')");
			}

			return where.ToString();
		}

		public static string SetSmsDateTime(string message, DateTime time) 
		{
			// Every occurrence of the placeholder becomes the full day name, day of month and
			// abbreviated month name, followed by the short time, all formatted with the current
			// culture.
			return message.Replace(DateTimeTemplate, time.ToString("dddd d MMM ") + time.ToString("t"));
		}

	}
}
