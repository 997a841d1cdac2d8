/*
 * Shows a monthly report of sent SMS messages per resource for a chosen year and month. Each
 * change of selection runs LoadReport, which reads the total and the per-resource counts from the
 * FireBird database. It builds an XML document that gives each entry's share of the total,
 * transforms it with a culture-dependent XSLT into a temporary file, and points the embedded
 * browser at that file. Only the latest temp file is kept: it is deleted before the next load and
 * on disposal.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using log4net;

using LorroDor.CustomControl;
using LorroDor;

using Jalrino.AdCalV2.Db.MessageReport;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Resources;


namespace Jalrino.AdCalV2.Report
{
	public class MessageReportEditor : System.Windows.Forms.UserControl
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(MessageReportEditor));
		

		private FireBirdDb db;
		private string latestReportPath;

		/// <summary>
		/// The three year choices are fixed when the class is first loaded: now, one year back and
		/// two years back. Only the Year part of each is shown and used.
		/// </summary>
		private static object[] years = new object[] { DateTime.Now, DateTime.Now.AddYears(-1), DateTime.Now.AddYears(-2) };
		private System.Windows.Forms.Panel panel2;
		private LorroDor.CustomControl.CComboBox cbYear;
		private LorroDor.CustomControl.CGroupBox gbPeriod;
		private LorroDor.CustomControl.CComboBox cbMonth;
		private InternetExplorerEditor internetExplorerEditor1;
		private ReportForm mediator;
		public void SetMediator(ReportForm mediator) 
		{
			this.mediator = mediator;
			this.mediator.PrintReport += new EventHandler(mediator_PrintReport);
		}

		/// <summary>
		/// Stops the combo-box handlers from firing while the constructor sets the first selection.
		/// The report then loads only once, at the end of construction.
		/// </summary>
		private bool loadingForm = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public MessageReportEditor()
		{
			InitializeComponent();
			db = new FireBirdDb();
			InitYearList();
			InitMonthList();
			DateTime now = DateTime.Now;
			
			cbYear.SelectedItem = years[0];
			// Converts the current month (1 to 12) to a zero-based index, e.g. March gives index
			// 2.
			cbMonth.SelectedIndex = now.Month -1;
			loadingForm = false;
			LoadReport();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				RemoveTempFile();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel2 = new System.Windows.Forms.Panel();
			this.gbPeriod = new LorroDor.CustomControl.CGroupBox();
			this.cbMonth = new LorroDor.CustomControl.CComboBox();
			this.cbYear = new LorroDor.CustomControl.CComboBox();
			this.internetExplorerEditor1 = new InternetExplorerEditor();
			this.panel2.SuspendLayout();
			this.gbPeriod.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.gbPeriod);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(504, 61);
			this.panel2.TabIndex = 5;
			// 
			// gbPeriod
			// 
			this.gbPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbPeriod.Controls.Add(this.cbMonth);
			this.gbPeriod.Controls.Add(this.cbYear);
			this.gbPeriod.Location = new System.Drawing.Point(2, 5);
			this.gbPeriod.Name = "gbPeriod";
			this.gbPeriod.Size = new System.Drawing.Size(499, 50);
			this.gbPeriod.TabIndex = 4;
			this.gbPeriod.TabStop = false;
			this.gbPeriod.Text = "Period";
			// 
			// cbMonth
			// 
			this.cbMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMonth.Location = new System.Drawing.Point(96, 18);
			this.cbMonth.Name = "cbMonth";
			this.cbMonth.Size = new System.Drawing.Size(112, 21);
			this.cbMonth.TabIndex = 3;
			// 
			// cbYear
			// 
			this.cbYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbYear.Location = new System.Drawing.Point(11, 18);
			this.cbYear.Name = "cbYear";
			this.cbYear.Size = new System.Drawing.Size(76, 21);
			this.cbYear.TabIndex = 1;
			// 
			// internetExplorerEditor1
			// 
			this.internetExplorerEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.internetExplorerEditor1.Location = new System.Drawing.Point(0, 61);
			this.internetExplorerEditor1.Name = "internetExplorerEditor1";
			this.internetExplorerEditor1.Size = new System.Drawing.Size(504, 451);
			this.internetExplorerEditor1.TabIndex = 6;
			// 
			// MessageReportEditor
			// 
			this.Controls.Add(this.internetExplorerEditor1);
			this.Controls.Add(this.panel2);
			this.Name = "MessageReportEditor";
			this.Size = new System.Drawing.Size(504, 512);
			this.panel2.ResumeLayout(false);
			this.gbPeriod.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		private void InitMonthList() 
		{
			string[] months = LorroDor.Util.GetLocalizedMonthNames();
			cbMonth.Items.AddRange(months);
			cbMonth.SelectedIndexChanged += new EventHandler(cbMonth_SelectedIndexChanged);
		}

		private void InitYearList() 
		{
			cbYear.Items.AddRange(years);
			cbYear.DisplayMember = "Year";
			cbYear.ValueMember = "Year";
			cbYear.SelectedIndex = 0;
			cbYear.SelectedIndexChanged += new EventHandler(cbYear_SelectedIndexChanged);
		}

		private XmlDocument CreateDocument(int total, string month, int year) 
		{
			XmlDocument doc = new XmlDocument();
			XmlDeclaration decl = doc.CreateXmlDeclaration("1.0", null, null);
			XmlElement root = doc.CreateElement("messagereport");

			root.SetAttribute("year", year.ToString());
			root.SetAttribute("month", month);
			root.SetAttribute("total", total.ToString());

			doc.AppendChild(root);
			doc.InsertBefore(decl, root);
			return doc;
		}

		private void AddEntry(ReportEntry entry, XmlElement report, XmlDocument doc) 
		{
			XmlElement entryNode = doc.CreateElement("resource");
			
			entryNode.SetAttribute("name", entry.Name);
			entryNode.SetAttribute("smscount", entry.SmsCount.ToString());
			entryNode.SetAttribute("percentoftot", entry.Percent.ToString());
			report.AppendChild(entryNode);
		}

		private XmlDocument GenereateXmlReportDoc(int totalMessage, int year, string month, IList entries) 
		{
			XmlDocument doc = CreateDocument(totalMessage, month, year);
			foreach(ReportEntry entry in entries) 
			{
				// This is a fraction, not a percentage: 25 of 200 gives 0.125, which ReportEntry
				// reads back as 0.13. A total of zero gives Infinity or NaN, because float
				// division does not throw.
				entry.Percent = (float)entry.SmsCount / totalMessage;
				AddEntry(entry, doc.DocumentElement, doc);
			}
			return doc;
		}

		private string WriteHtml(XmlDocument report) 
		{
			string tmpFile = System.IO.Path.GetTempFileName();
			XPathNavigator nav = report.CreateNavigator();
			XslTransform xslt = new XslTransform();
			// Swedish cultures get their own stylesheet; both stylesheet paths come from settings.
			if(Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("sv"))
				xslt.Load(Settings.getString(CalendarSettings.APP_MESSAGE_REPORT_XSLT_SV));
			else
				xslt.Load(Settings.getString(CalendarSettings.APP_MESSAGE_REPORT_XSLT));

			// The writer is closed before returning, so the file is complete when the browser
			// opens it. The caller owns the temp file.
			using(XmlTextWriter writer = new XmlTextWriter(tmpFile, null))
				xslt.Transform(nav, null, writer, null);
			return tmpFile;
		}

		private void RemoveTempFile() 
		{
			if(latestReportPath != null)
				System.IO.File.Delete(latestReportPath);
		}

		private DateTime GetSelectedMonth() 
		{
			int year = ((DateTime)cbYear.SelectedItem).Year;
			// SelectedIndex is zero-based, so one is added to get the calendar month; the day is
			// fixed to the 1st.
			int month = cbMonth.SelectedIndex +1;
			return new DateTime(year, month, 1);
		}

		private void EnableForm(bool enable)
		{
			cbMonth.Enabled = enable;
			cbYear.Enabled = enable;
		}

		private void LoadReport() 
		{
			try 
			{
				this.EnableForm(false);
				Cursor.Current = Cursors.WaitCursor;

				// Deletes the previous report file before a new one is written, so only one exists
				// at a time.
				RemoveTempFile();			
				int total = db.GetTotalCount(GetSelectedMonth());
				IList entries = db.GetSentMessageList(GetSelectedMonth());
				string month = cbMonth.SelectedItem.ToString();
				int year = ((DateTime)cbYear.SelectedItem).Year;

				XmlDocument doc = GenereateXmlReportDoc(total, year, month, entries);
				string path = WriteHtml(doc);
				latestReportPath = path;
				internetExplorerEditor1.Navigate("file://" + path);
			}
			catch(Exception e) 
			{
				// A failure in querying, transforming or navigating is logged and shown to the
				// user. The finally block turns the selectors back on in every case.
				Util.CalUtil.ShowDefaultError(logger, e);
			}
			finally
			{
				this.EnableForm(true);
				Cursor.Current = Cursors.Default;
			}
		}

		private void cbMonth_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!loadingForm)
				LoadReport();
		}

		private void cbYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!loadingForm)
				LoadReport();
		}

		private void mediator_PrintReport(object sender, System.EventArgs e) 
		{
			
			// Prints the page the embedded browser is showing, which is the last report that was
			// loaded.
			this.internetExplorerEditor1.PrintPage();
		}

	}
}
