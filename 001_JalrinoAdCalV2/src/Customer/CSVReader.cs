using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using log4net;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// Summary description for CSVReader.
	/// </summary>
	public class CSVReader
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(CSVReader));

		private const string NameHeader			= "Name";
		private const string PhoneHeader		= "Phone";
		private const string MobileHeader		= "Mobile";
		private const string EmailHeader		= "Email";
		private const string Adr1Header			= "Adr1";
		private const string Adr2Header			= "Adr2";
		private const string Adr3Header			= "Adr3";
		private const string BirthYearHeader	= "BirthYear";
		private const string SocialSecNoHeader	= "SocialSecNo";
		private const string SexHeader			= "Sex";
		private const string NoAdvertisingHeader = "NoAdvertising";
		private const string CommentsHeader		= "Comments";
		private const string NoSpamHeader		= "NoSpam";

		/// <summary>
		/// Lines are split into at most 13 parts, so any commas after the 12th one stay inside the
		/// last field, for example inside the comments.
		/// </summary>
		private const int MaxColumns			= 13;
		/// <summary>
		/// Maps column index to header name; it is filled by MapHeaders and must be set before
		/// ReadLine is used.
		/// </summary>
		private Hashtable headerTypes;

		private string ImportContactsColNotFoundMsg = "Kunde inte läsa in kontakterna, filformatet är felaktigt." +
			"\n\nKunde inte matcha fältnamn: {0}\n\nOm filen ej skapades av Jalrino Calendar skall första raden " +
			"\ni den kommaseparerade filen vara: Name,Phone,Mobile,Email";
		private string ImportContactsColNotFoundMsgCaption = "Felaktigt filformat";
		private string ImportContactsFailedMsg = "Kunde inte läsa in kontakterna, filformatet är felaktigt." +
			"\n\nOm filen ej skapades av Jalrino Calendar skall första raden " +
			"\ni den kommaseparerade filen vara:\nName,Phone,Mobile,Email";
		private string ImportContactsFailedMsgCaption = "Felaktigt filformat";


		public CSVReader()
		{
			headerTypes = new Hashtable();
			
			// Load Csv Label
			System.Resources.ResourceManager resMgr = Jalrino.AdCalV2.Util.ResMgrFactory.GetResMgr(Jalrino.AdCalV2.Util.ResMgrFactory.Customer);
			ImportContactsColNotFoundMsg = ResUtil.GetResourceString("ImportContactsColNotFoundMsg", resMgr);
			ImportContactsColNotFoundMsgCaption = ResUtil.GetResourceString("ImportContactsColNotFoundMsgCaption", resMgr);
			ImportContactsFailedMsg = ResUtil.GetResourceString("ImportContactsFailedMsg", resMgr);
			ImportContactsFailedMsgCaption = ResUtil.GetResourceString("ImportContactsFailedMsgCaption", resMgr);
		}


		private void ClearHeaderTypes()	{
			headerTypes.Clear();
		}

		private void AddHeaderType(int col, string type)	{
			headerTypes.Add(col, type);
		}

		private CustomerRow ReadLine(string line)	{
			CustomerRow row = new CustomerRow();
			// -1: no opt-out given in the line (see WriteToDatabase)
			row.NoAdvertising = row.NoSpam = -1;
			string[] values = line.Split(new char[] { ',' }, MaxColumns);

			// A line with fewer fields than the header has gets null for the missing columns, and
			// those customer fields are left unset.
			for (int colindex=0; colindex < headerTypes.Count; colindex++)	{
				string headertype = (string)headerTypes[colindex];
				SetColumnValue(row, headertype, colindex < values.Length ? values[colindex] : null);
			}
			
			return row;
		}

		
		private void SetColumnValue(CustomerRow row, string headerType, string value)	{
			// A null value means the column was missing from this line; returning here also skips
			// the header name check for that column.
			if (value == null)	{
				return;
			}
			switch(headerType)	{
				case CSVReader.NameHeader:
					row.NameProperCase = value;
					break;
				case CSVReader.PhoneHeader:
					row.HomePhone = value;
					break;
				case CSVReader.MobileHeader:
					row.MobilePhone = value;
					break;
				case CSVReader.EmailHeader:
					row.Email = value;
					break;
				case CSVReader.Adr1Header:
					row.HomeAdr1 = value;
					break;
				case CSVReader.Adr2Header:
					row.HomeAdr2 = value;
					break;
				case CSVReader.Adr3Header:
					row.HomeAdr3 = value;
					break;
				case CSVReader.BirthYearHeader:
					row.BirthYear = value;
					break;
				case CSVReader.SocialSecNoHeader:
					row.SocialSecNo = value;
					break;
				case CSVReader.SexHeader:
					// only update if there is something to update
					if (value != "")
						row.Sex = int.Parse(value);
					break;
				case CSVReader.NoAdvertisingHeader:
					// only update if there is something to update
					if (value != "")
						row.NoAdvertising = short.Parse(value);
					break;
				case CSVReader.CommentsHeader:
					row.Comments = value;
					break;
				case CSVReader.NoSpamHeader:
					// only update if there is something to update
					if (value != "")
						row.NoSpam = short.Parse(value);
					break;
				default:
					// An unknown header name raises this exception, which MapHeaders relies on to
					// reject files with columns it does not recognise.
					ColumnNotFoundException columnEx = new ColumnNotFoundException("Could not find column "+headerType);
					columnEx.ColumnName = headerType;

					throw columnEx;	
			}

		}


		private class ColumnNotFoundException : Exception	{
			public string ColumnName;

			public ColumnNotFoundException(string msg) : base(msg)	{
			
			}
		}


		private int GetLineCount(FileStream fs)	{
			StreamReader reader = new StreamReader(fs);

			int lineCount = 0;

			// The whole file is read once just to count lines, so the progress bar can be given a
			// maximum.
			while (reader.ReadLine() != null) {
				lineCount++;
				// DoEvents keeps the window responsive while large files are counted.
				Application.DoEvents();
			}

			// The stream is rewound so the next reader starts again at the header line.
			fs.Seek(0, SeekOrigin.Begin);
			return lineCount;
		}


		public bool ValidateFile(string fileName)	{
			FileInfo fileInfo = null;
			FileStream fs = null;
			StreamReader reader = null;
			
			try {
				fileInfo = new FileInfo(fileName);
				fs = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read); 

				int lineCount = this.GetLineCount(fs);
				
				reader = new StreamReader(fs, System.Text.Encoding.Default);	
				string line = reader.ReadLine();
				if(line == null)	{
					throw new Exception("File is empty");
				}

				MapHeaders(line);

				// The mapping is cleared after validation so a later call to ReadCSV starts from
				// an empty table.
				this.ClearHeaderTypes();

				return true;
			}
			catch (ColumnNotFoundException fnfEx)	{
				CalUtil.ShowWarn(String.Format(this.ImportContactsColNotFoundMsg, fnfEx.ColumnName), this.ImportContactsColNotFoundMsgCaption);
				return false;
			}	catch (Exception ex) {
				logger.Error(ex.Message, ex);
				CalUtil.ShowWarn(this.ImportContactsFailedMsg, this.ImportContactsFailedMsgCaption);
				return false;
			} finally {
				if (reader != null)	{
					reader.Close();
				}
				if (fs != null)	{
					fs.Close();
				}
			}
		}


		public int ReadCSV(ProgressBar progress, string fileName)	{
			FileInfo fileInfo = null;
			FileStream fs = null;
			StreamReader reader = null;
			int recordCount = 0;
			int lineCount = 0;
		
			try {
				fileInfo = new FileInfo(fileName);
				fs = fileInfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read); 

				lineCount = this.GetLineCount(fs);

				reader = new StreamReader(fs, System.Text.Encoding.Default);	
				string line = reader.ReadLine();
				if(line == null)	{
					throw new Exception("File is empty");
				}

				MapHeaders(line);

				if (progress != null)	{
					progress.Visible = true;
					progress.Step = 1;
					progress.Minimum = 0;
					// The line count includes the header, so the maximum is one more than the
					// number of records.
					progress.Maximum = lineCount;
					progress.Value = 0;
				}

				while ((line = reader.ReadLine()) != null) {
					// An empty line, such as a blank last line or a spreadsheet's row of commas, holds no customer.
					if (line.Replace(",", "").Trim().Length == 0)	{
						continue;
					}
					CustomerRow row = ReadLine(line);
					WriteToDatabase(row);
					
					if (progress != null)	{
						progress.PerformStep();
						// The bar wraps back to zero at the maximum so PerformStep keeps
						// advancing.
						if (progress.Value == progress.Maximum)	{
							progress.Value = 0;
						}
					}
					Application.DoEvents();
					recordCount++;
				}
					
			} finally {
				if (reader != null)	{
					reader.Close();
				}
				if (fs != null)	{
					fs.Close();
				}
			}
			
			return recordCount;
		}


		/// <summary>
		/// Each row opens its own database connection and saves straight away, so there is no
		/// single transaction over the whole import.
		/// </summary>
		private void WriteToDatabase(CustomerRow row)	{
			using (AdCalDb db = new AdCalDb())
			{
				CustomerRow[] rows = new CustomerRow[0];
				// check if the imported customer already is in the database
				// if we find a match then merge the data fields

				if (row.MobilePhone != null && row.MobilePhone.Length > 0)
				{
					rows = db.CustomerCollection.GetByMobile(row.MobilePhone);
				}

				if (rows.Length > 0)
				{
					// we found a matching record (at least 1)
					row.Merge(rows[0]);
				}
				// a new customer has the opt-outs that the line gives, else none
				row.NoAdvertising = Math.Max(row.NoAdvertising, (short)0);
				row.NoSpam = Math.Max(row.NoSpam, (short)0);

				// save the record (either existing import or new)
				db.CustomerCollection.Save(row);
			}
		}

		/// <summary>
		/// Reads in the format of each column as it is defined by the CSV file in process.
		/// At this stage we cannot count on the column positions of the CSV file to correspond
		/// with our own format. For example the first column in a minimalistic file with only
		/// a mobil phone number on each line would then be our column for TelMobil, and when we
		/// read that file we need to assign column 0 to be mobile phone for all the lines.
		/// 
		/// The same principle applies for all the other columns even if we end up when we start 
		/// from the first column going left to right and down all lines.
		/// 
		/// This means that we need to maintain a table of all the CSV columns that are processed
		/// and the format in each that column, and then use this to set the columns on each of
		/// the lines while processing.
		/// </summary>
		/// <param name="header">The first line of the CSV file to be processed</param>
		private void MapHeaders(string header)	{
			string[] values = header.Split(new char[] { ',' }, MaxColumns);

			for (int i=0; i < values.Length; i++)	{
				// validate that that column is defined, if not throw an exception
				this.SetColumnValue(new CustomerRow(), values[i], string.Empty);
				// Header names are matched exactly, including case and spaces, so a header like "
				// Phone" is rejected as unknown.
				this.AddHeaderType(i, values[i]);
			}
		}

	}
}
