using System;
using System.IO;
using System.Resources;
using System.Text;
using System.Globalization;

namespace Jalrino.AdCalV2.Util
{
	public class ResGen
	{
		// Relative to the project folder 001_JalrinoAdCalV2, where it is run.
		static string filePath = "Resx/Holidays.txt";
		static string resourcePath = "Resx/Holidays.resx";

		static private StreamReader GetFileStream()
		{
			return new StreamReader(filePath, Encoding.Default);
		}

		public static void Main() 
		{
			// A writable copy of the current culture: Mono's own is read-only.
			System.Threading.Thread.CurrentThread.CurrentCulture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
			// Set date time format
			DateTimeFormatInfo dtf = CultureInfo.CurrentCulture.DateTimeFormat; 
			// The current culture's date format is changed so that ToShortDateString below gives
			// keys such as "2024/1/6".
			dtf.DateSeparator = "/";
			dtf.ShortDatePattern = "yyyy/M/d";

			ResXResourceWriter rw = new ResXResourceWriter(new FileStream(resourcePath, FileMode.Create));
			StreamReader sr = GetFileStream();
			
			while(true) {
				string s = sr.ReadLine();
				// Reading stops at the first empty line as well as at the end of the file, so
				// later lines are skipped.
				if(s==null || s=="") break;
				// Lines starting with "[" are skipped; other lines are read as "description,date",
				// with the date used as the key.
				if(!s.StartsWith("[")) {
					string[] splitted = s.Split( new char[] {','});
					rw.AddResource(DateTime.Parse(splitted[1],dtf).ToShortDateString(),splitted[0]);
				}
			}

			// The resource file is only written when Generate is called, before the writer is
			// closed.
			rw.Generate();
			
			rw.Close();
			sr.Close();
		}
	}
}
