using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace Jalrino.AdCalV2.Report
{
	/// <summary>
	/// Shows a report page in a web browser control and prints it to the default printer.
	/// </summary>
	public class InternetExplorerEditor : UserControl
	{
		private WebBrowser webBrowser1;
		private TextBox pageText;
		private string url;
		private string[] printLines;
		private int printLine;
		private float[] printColumns;

		public InternetExplorerEditor()
		{
			this.webBrowser1 = new WebBrowser();
			this.webBrowser1.Dock = DockStyle.Fill;
			this.webBrowser1.Name = "webBrowser1";
			if (Type.GetType("Mono.Runtime") == null)
			{
				this.Controls.Add(this.webBrowser1);
				return;
			}
			// Mono's WebBrowser has no engine to show the page: the page's text is shown in its place.
			this.pageText = new TextBox();
			this.pageText.Dock = DockStyle.Fill;
			this.pageText.Multiline = true;
			this.pageText.ReadOnly = true;
			this.pageText.ScrollBars = ScrollBars.Both;
			this.pageText.WordWrap = false;
			this.pageText.Name = "pageText";
			this.Controls.Add(this.pageText);
		}

		public void Navigate(string url)
		{
			this.url = url;
			if (pageText != null)
			{
				pageText.Lines = PageLines();
			}
			else
			{
				webBrowser1.Navigate(url);
			}
		}

		public void PrintPage()
		{
			try
			{
				webBrowser1.Print();
			}
			catch (NotImplementedException)
			{
				// Mono's WebBrowser has no engine to print with: the page's text is printed.
				PrintText();
			}
		}

		/// <summary>
		/// The text of the page: a line for each heading, paragraph and table row, with the table
		/// cells separated by tabs.
		/// </summary>
		private string[] PageLines()
		{
			string html = File.ReadAllText(new Uri(url).LocalPath);
			html = Regex.Replace(html, "<head>.*?</head>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
			html = Regex.Replace(html, "</(tr|p|h[1-6])>", "\n", RegexOptions.IgnoreCase);
			html = Regex.Replace(html, "</t[dh]>", "\t", RegexOptions.IgnoreCase);
			html = HttpUtility.HtmlDecode(Regex.Replace(html, "<[^>]*>", ""));
			string[] lines = html.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				lines[i] = lines[i].Trim('\r', ' ');
			}
			return lines;
		}

		/// <summary>
		/// Prints the text of the page, with the table cells in columns.
		/// </summary>
		private void PrintText()
		{
			printLines = PageLines();
			printLine = 0;
			printColumns = null;

			using (PrintDocument doc = new PrintDocument())
			{
				doc.DocumentName = url;
				doc.PrintPage += new PrintPageEventHandler(doc_PrintPage);
				doc.Print();
			}
		}

		private void doc_PrintPage(object sender, PrintPageEventArgs e)
		{
			using (Font font = new Font("Arial", 9))
			{
				float lineHeight = font.GetHeight(e.Graphics);
				// Mono draws the text in points, but gives the margins (here and below) in hundredths of an inch
				float width = e.MarginBounds.Right * 72 / 100f - e.MarginBounds.Left;
				if (printColumns == null)
				{
					// the same on every page
					printColumns = ColumnWidths(e.Graphics, font, width);
				}
				float y = e.MarginBounds.Top;
				while (printLine < printLines.Length)
				{
					string[] cells = printLines[printLine].Split('\t');
					// a line outside the tables, such as a heading, has the whole width
					float[] columns = cells.Length == 1 ? new float[] { width } : printColumns;
					string[][] lines = new string[cells.Length][];
					int rowLines = 1;
					for (int i = 0; i < cells.Length; i++)
					{
						lines[i] = Wrap(e.Graphics, font, cells[i], columns[i] - font.Size);
						rowLines = Math.Max(rowLines, lines[i].Length);
					}
					// a row that doesn't fit above the bottom margin goes whole on the next page
					if (y > e.MarginBounds.Top && y + rowLines * lineHeight > e.MarginBounds.Bottom * 72 / 100f)
					{
						break;
					}
					float x = e.MarginBounds.Left;
					for (int i = 0; i < cells.Length; i++)
					{
						for (int j = 0; j < lines[i].Length; j++)
						{
							e.Graphics.DrawString(lines[i][j], font, Brushes.Black, x, y + j * lineHeight);
						}
						x += columns[i];
					}
					y += rowLines * lineHeight;
					printLine++;
				}
				e.HasMorePages = printLine < printLines.Length;
			}
		}

		/// <summary>
		/// The widths of the table columns (a table row's cells each end in a tab): equal shares of the
		/// width, at most 110, each widened to its longest word and a gap of the font's size; the last
		/// column has what is left.
		/// </summary>
		private float[] ColumnWidths(Graphics g, Font font, float width)
		{
			float[] widths = new float[1];
			foreach (string line in printLines)
			{
				string[] cells = line.Split('\t');
				if (cells.Length > widths.Length)
				{
					Array.Resize(ref widths, cells.Length);
				}
				for (int i = 0; cells.Length > 1 && i < cells.Length; i++)
				{
					foreach (string word in cells[i].Split(' '))
					{
						widths[i] = Math.Max(widths[i], g.MeasureString(word, font).Width + font.Size);
					}
				}
			}
			int count = widths.Length - 1;
			float left = width;
			for (int i = 0; i < count; i++)
			{
				widths[i] = i < count - 1 ? Math.Max(widths[i], Math.Min(110, width / count)) : left;
				left -= widths[i];
			}
			return widths;
		}

		/// <summary>
		/// The text in lines no wider than width, broken between words (a longer word stays whole).
		/// </summary>
		private static string[] Wrap(Graphics g, Font font, string text, float width)
		{
			ArrayList lines = new ArrayList();
			string line = "";
			foreach (string word in text.Split(' '))
			{
				if (line.Length > 0 && g.MeasureString(line + " " + word, font).Width > width)
				{
					lines.Add(line);
					line = word;
				}
				else
				{
					line = line.Length > 0 ? line + " " + word : word;
				}
			}
			lines.Add(line);
			return (string[])lines.ToArray(typeof(string));
		}
	}
}
