using System;

namespace Jalrino.AdCalV2.Db
{
	/// <summary>
	/// Customer row with bool views over the short flag columns and a proper-cased name.
	/// </summary>
	public class CustomerRow : CustomerRow_Base
	{
		public CustomerRow()
		{
		}

		/// <summary>
		/// The name with the first letter of each word upper case, the rest lower case; the name is
		/// stored in lower case, as the customer search (lower case, "name starts with") finds it.
		/// </summary>
		public string NameProperCase
		{
			get { return LorroDor.Util.UpperCaseFirstLetterOfAllWords(Name); }
			set { Name = (value == null) ? null : value.ToLower(); }
		}

		public bool NoAdvertisingBool
		{
			get { return NoAdvertising == 1; }
			set { NoAdvertising = (short)(value ? 1 : 0); }
		}

		public bool NoSpamBool
		{
			get { return NoSpam == 1; }
			set { NoSpam = (short)(value ? 1 : 0); }
		}

		/// <summary>
		/// A CustId of zero marks a customer that has not been stored yet.
		/// </summary>
		public bool IsStoredInDB()
		{
			return CustId != 0;
		}

		/// <summary>
		/// Makes this row the stored customer's: it takes the CustId, and keeps its own values
		/// except where it has none (an opt-out below 0).
		/// </summary>
		public void Merge(CustomerRow existing)
		{
			CustId = existing.CustId;
			Name = Pick(Name, existing.Name);
			MobilePhone = Pick(MobilePhone, existing.MobilePhone);
			HomePhone = Pick(HomePhone, existing.HomePhone);
			WorkPhone = Pick(WorkPhone, existing.WorkPhone);
			HomeAdr1 = Pick(HomeAdr1, existing.HomeAdr1);
			HomeAdr2 = Pick(HomeAdr2, existing.HomeAdr2);
			HomeAdr3 = Pick(HomeAdr3, existing.HomeAdr3);
			InvoiceAdr1 = Pick(InvoiceAdr1, existing.InvoiceAdr1);
			InvoiceAdr2 = Pick(InvoiceAdr2, existing.InvoiceAdr2);
			InvoiceAdr3 = Pick(InvoiceAdr3, existing.InvoiceAdr3);
			Email = Pick(Email, existing.Email);
			BirthYear = Pick(BirthYear, existing.BirthYear);
			SocialSecNo = Pick(SocialSecNo, existing.SocialSecNo);
			Comments = Pick(Comments, existing.Comments);
			if (IsSexNull && !existing.IsSexNull)
			{
				Sex = existing.Sex;
			}
			if (ResIdRef == 0)
			{
				ResIdRef = existing.ResIdRef;
			}
			if (NoAdvertising < 0)
			{
				NoAdvertising = existing.NoAdvertising;
			}
			if (NoSpam < 0)
			{
				NoSpam = existing.NoSpam;
			}
		}

		private static string Pick(string value, string existingValue)
		{
			return (value == null || value.Length == 0) ? existingValue : value;
		}
	}

	/// <summary>
	/// Values of CustomerRow.Sex (the ISO/IEC 5218 codes).
	/// </summary>
	public class SexEnum
	{
		public const int Male = 1;
		public const int Female = 2;

		private SexEnum()
		{
		}
	}

	/// <summary>
	/// Values of AppointmentRow.SmsStatus; a new or moved appointment is Pending (0).
	/// </summary>
	public enum SmsMtaMessageStatus
	{
		Pending,
		Sent,
		Delivered,
		Failed
	}
}
