using System;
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
		/// Prints the text of the page, with the table cells at tab stops.
		/// </summary>
		private void PrintText()
		{
			printLines = PageLines();
			printLine = 0;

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
			using (StringFormat format = new StringFormat())
			{
				format.SetTabStops(0, new float[] { 110 });
				float lineHeight = font.GetHeight(e.Graphics);
				float y = e.MarginBounds.Top;
				while (printLine < printLines.Length && y + lineHeight <= e.MarginBounds.Bottom)
				{
					e.Graphics.DrawString(printLines[printLine], font, Brushes.Black,
						e.MarginBounds.Left, y, format);
					y += lineHeight;
					printLine++;
				}
				e.HasMorePages = printLine < printLines.Length;
			}
		}
	}
}
