/*
 * Shows a monthly appointment report for one resource in an embedded browser control. Setting
 * CurrResource, or changing the year or month after construction, runs LoadReport. LoadReport
 * queries that month's non-note appointments in start-time order and groups them under date
 * elements in an XML document. It then transforms the document with an XSLT chosen by language
 * into a temp file and navigates the browser to that file. Only the latest temp file is kept, and
 * the mediator's PrintReport event prints the displayed page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using LorroDor;

using log4net;

namespace Jalrino.AdCalV2.Report
{
	public class AppointmentReportEditor : System.Windows.Forms.UserControl
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(AppointmentReportEditor));
		private LorroDor.CustomControl.CGroupBox gbPeriod;
		/// <summary>
		/// Holds now, one year back and two years back; only their Year is shown and used, through
		/// DisplayMember and the casts in GetSelectedMonth and LoadReport.
		/// </summary>
		private static object[] years = {DateTime.Now, DateTime.Now.AddYears(-1), DateTime.Now.AddYears(-2)};
	
		private Panel panel2;
		private LorroDor.CustomControl.CComboBox cbYear;
		private LorroDor.CustomControl.CComboBox cbMonth;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Path of the HTML file now shown; RemoveTempFile deletes it before each reload and on
		/// dispose.
		/// </summary>
		private string latestReportPath;
		
		private ResourceRow currResource;
		/// <summary>
		/// Hidden keeps the designer from serializing this property; the setter reloads only when a
		/// different row is assigned.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ResourceRow CurrResource 
		{
			get 
			{
				return currResource;
			}
			set 
			{
				if (value != currResource)
				{
					currResource = value;
					LoadReport();
				}
			}
		}

		public void SetMediator(ReportForm mediator) 
		{
			this.mediator = mediator;
			// Printing the report prints whatever page the browser control currently shows.
			this.mediator.PrintReport += new EventHandler(mediator_PrintReport);
		}

		public AppointmentReportEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Handlers are attached while loadingForm is still true, so the initial selections
			// don't run LoadReport before a resource exists; the month index is Month - 1, so
			// March gives index 2.
			InitYearList();
			InitMonthList();
			DateTime currDateTime = DateTime.Now;
			cbYear.SelectedItem = years[0];
			cbMonth.SelectedIndex = currDateTime.Month - 1;
			loadingForm = false;
		}

		/// <summary>
		/// The combos are disabled during a load because GenereateXmlReportDoc calls
		/// Application.DoEvents, and a selection change handled then would start a nested
		/// LoadReport.
		/// </summary>
		private void EnableForm(bool enable) {
			cbMonth.Enabled = enable;
			cbYear.Enabled = enable;
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				RemoveTempFile();
				if(components != null)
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
			// AppointmentReportEditor
			// 
			this.Controls.Add(this.internetExplorerEditor1);
			this.Controls.Add(this.panel2);
			this.Name = "AppointmentReportEditor";
			this.Size = new System.Drawing.Size(504, 512);
			this.panel2.ResumeLayout(false);
			this.gbPeriod.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		private void InitMonthList()
		{
			cbMonth.Items.AddRange(LorroDor.Util.GetLocalizedMonthNames());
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
			XmlDeclaration declaration = doc.CreateXmlDeclaration("1.0" , null, null);

			XmlElement appointmentReportElement = doc.CreateElement("appointmentreport");
			appointmentReportElement.SetAttribute("year", year.ToString());
			appointmentReportElement.SetAttribute("month", month );
			appointmentReportElement.SetAttribute("total", total.ToString() );
			appointmentReportElement.SetAttribute("resourcename", CurrResource.ShortName);

			doc.AppendChild(appointmentReportElement);

			// The root is appended first and the declaration is then inserted before it, so the
			// declaration ends up first in the document.
			doc.InsertBefore(declaration, appointmentReportElement);


			return doc;
		}

		private XmlNode AddDateEntry(DateTime date, XmlElement report, XmlDocument doc) 
		{
			XmlElement entryElement = doc.CreateElement("date");
			entryElement.SetAttribute("value", CalUtil.GetLongDayNoYearInfoText( date ));
			return report.AppendChild(entryElement);
		}

		private void AddEntry(AppointmentRow appt, XmlNode xmlNode, XmlDocument doc) 
		{
			XmlElement entryElement = doc.CreateElement("appointment");
			entryElement.SetAttribute("date", appt.StartTime.ToShortDateString() );
			entryElement.SetAttribute("time", appt.GetStartEndTimeShortString() );
			entryElement.SetAttribute("treatment", appt.Treatment.Description);
			entryElement.SetAttribute("customername", appt.BookedCustomer.NameProperCase);
			entryElement.SetAttribute("customermobile", appt.BookedCustomer.MobilePhone);

			entryElement.SetAttribute("customerphone", appt.BookedCustomer.HomePhone);
			entryElement.SetAttribute("comments", appt.Comments);
			xmlNode.AppendChild(entryElement);
		}

		private XmlDocument GenereateXmlReportDoc(int totalAppointments, int year, string month, IList entries) 
		{
			XmlDocument retDoc = CreateDocument( totalAppointments , month, year);

			XmlNode dateNode = null;

			// No appointment falls on this year-1 date, so the first entry always opens a date
			// node and dateNode is set before AddEntry uses it.
			DateTime currDate = new DateTime(1,1,1);

			foreach(AppointmentRow apt in entries)
			{
				Application.DoEvents();

				// If current appointment date is not the same as in the previous entry, 
				// add date to report
				if( currDate.Date != apt.StartTime.Date)
				{
					dateNode = AddDateEntry(apt.StartTime, retDoc.DocumentElement, retDoc);
				}
				AddEntry(apt, dateNode, retDoc );
				currDate = apt.StartTime.Date;
			}

			return retDoc;

		}

		private string WriteHtml(XmlDocument report) 
		{
			// GetTempFileName creates an empty file and returns its path; the transform output
			// overwrites that file.
			string retString = System.IO.Path.GetTempFileName();

			XPathNavigator reportNav = report.CreateNavigator();

			XslTransform transformer = new XslTransform();

			// Swedish cultures get the Swedish stylesheet, and every other language gets the
			// default one.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName.Equals("sv"))
			{
				transformer.Load( Settings.getString( CalendarSettings.APP_APPOINTMENT_REPORT_XSLT_SV ) );
			}
			else
			{
				transformer.Load( Settings.getString( CalendarSettings.APP_APPOINTMENT_REPORT_XSLT  ) );
			}

			// Disposing the writer flushes and closes the file before the caller navigates to it.
			using (XmlTextWriter reportWriter = new XmlTextWriter(retString, null))
			{
				transformer.Transform(reportNav, null, reportWriter, null);
			}

			return retString;
		}

		private void RemoveTempFile() 
		{
			if (latestReportPath != null) 
			{
				System.IO.File.Delete(latestReportPath);
			}
		}

		
		/// <summary>
		/// Return months first date
		/// </summary>
		private DateTime GetSelectedMonth()
		{
			int year = ((DateTime)cbYear.SelectedItem).Year;
			// Index 0 is January, so index 4 gives month 5, and the result is day 1 of that month
			// in the selected year.
			int month = cbMonth.SelectedIndex+1;
			
			return new DateTime( year, month, 1 );
		}
		
		private void LoadReport() 
		{
			try 
			{
				EnableForm(false);
				Cursor.Current = Cursors.WaitCursor;
				RemoveTempFile();

				int total;
				IList appointments;
				using (AdCalDb calendarDB = new AdCalDb()) 
				{
					// Limits rows to the selected month's StartTime range, drops text notes and
					// keeps only the current resource; ascending start time is what the date
					// grouping needs.
					string query = LorroDor.Util.GetMonthWhereStmt("StartTime", GetSelectedMonth() ) +
							" AND IsTextNote=0 AND ResId=" + CurrResource.ResId;
					AppointmentRow[] rows = calendarDB.AppointmentCollection.GetAsArray(query, "StartTime ASC");
					total = rows.Length;
					appointments = new ArrayList();
					foreach(AppointmentRow appt in rows)
					{
						appointments.Add(appt);
					}
				}
				string month = cbMonth.SelectedItem.ToString();
				int year = ((DateTime)cbYear.SelectedItem).Year;

				XmlDocument report = GenereateXmlReportDoc(total, year, month, appointments);
				string reportPath = WriteHtml(report);

				// Set only after the file is written, so the next reload or dispose deletes this
				// file.
				latestReportPath = reportPath;
				internetExplorerEditor1.Navigate( "file://"+reportPath);
			}
			catch (Exception x) 
			{
				// Failures in the query, XML or transform are logged and shown instead of thrown,
				// and the finally block still restores the cursor and combos.
				CalUtil.ShowDefaultError(logger, x);
			}
			finally
			{
				Cursor.Current = Cursors.Default;				
				EnableForm(true);
			}
		}
		#region Events
		private bool loadingForm=true;
		private InternetExplorerEditor internetExplorerEditor1;
		private ReportForm mediator; 

		private void cbMonth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!loadingForm) 
			{
				LoadReport();
			}
		}

		private void cbYear_SelectedIndexChanged (object sender, System.EventArgs e) 
		{
			if (!loadingForm) 
			{
				LoadReport();
			}
		}
		#endregion
	
		private void mediator_PrintReport(object sender, EventArgs e)
		{
			internetExplorerEditor1.PrintPage();
		}
	}
}
