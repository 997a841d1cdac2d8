using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// Writes the customers of a CustomerSelection to a comma separated file that CSVReader reads
	/// back: a header line of the reader's column names, then one customer a line. The file has no
	/// quoting, so commas and line breaks inside values become spaces; only the last column
	/// (Comments when all columns are written) keeps its commas, as the reader leaves them there.
	/// </summary>
	public class CSVWriter
	{
		private CustomerSelection selection = new CustomerSelection();

		public CSVWriter()
		{
		}

		public int CustomersForResourceId
		{
			set { selection.CustomersForResourceId = value; }
		}

		/// <summary>
		/// Returns the number of customers written; with none in the selection no file is written.
		/// </summary>
		public int WriteCSV(ProgressBar progress, string filePath, HeaderSelection headerSelection, Filter filter, bool onlyAdvertising, bool orderByName)
		{
			selection.Init(filter, onlyAdvertising, orderByName);
			CustomerRow[] customers = selection.GetCustomers();
			if (customers.Length == 0)
			{
				return 0;
			}

			if (progress != null)
			{
				progress.Minimum = 0;
				progress.Maximum = customers.Length;
				progress.Step = 1;
				progress.Value = 0;
			}

			using (StreamWriter writer = new StreamWriter(filePath, false, Encoding.Default))
			{
				writer.WriteLine(GetHeader(headerSelection));
				foreach (CustomerRow cust in customers)
				{
					writer.WriteLine(GetLine(cust, headerSelection));
					if (progress != null)
					{
						progress.PerformStep();
					}
					Application.DoEvents();
				}
			}
			return customers.Length;
		}

		private static string GetHeader(HeaderSelection headerSelection)
		{
			switch (headerSelection)
			{
				case HeaderSelection.NamePhoneEmail:
					return "Name,Phone,Mobile,Email";
				case HeaderSelection.NameMobile:
					return "Name,Mobile";
				case HeaderSelection.NameEmail:
					return "Name,Email";
				default:
					return "Name,Phone,Mobile,Email,Adr1,Adr2,Adr3,BirthYear,SocialSecNo,Sex,NoAdvertising,NoSpam,Comments";
			}
		}

		private static string GetLine(CustomerRow cust, HeaderSelection headerSelection)
		{
			switch (headerSelection)
			{
				case HeaderSelection.NamePhoneEmail:
					return Join(new string[] { cust.NameProperCase, cust.HomePhone, cust.MobilePhone }, cust.Email);
				case HeaderSelection.NameMobile:
					return Join(new string[] { cust.NameProperCase }, cust.MobilePhone);
				case HeaderSelection.NameEmail:
					return Join(new string[] { cust.NameProperCase }, cust.Email);
				default:
					return Join(new string[] {
						cust.NameProperCase, cust.HomePhone, cust.MobilePhone, cust.Email,
						cust.HomeAdr1, cust.HomeAdr2, cust.HomeAdr3,
						cust.BirthYear == null ? null : cust.BirthYear.Trim(), cust.SocialSecNo,
						cust.IsSexNull ? null : cust.Sex.ToString(),
						cust.NoAdvertising.ToString(), cust.NoSpam.ToString() }, cust.Comments);
			}
		}

		private static string Join(string[] values, string last)
		{
			StringBuilder line = new StringBuilder();
			foreach (string value in values)
			{
				line.Append(Clean(value).Replace(',', ' '));
				line.Append(',');
			}
			line.Append(Clean(last));
			return line.ToString();
		}

		private static string Clean(string value)
		{
			if (value == null)
			{
				return "";
			}
			return value.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
		}
	}
}
