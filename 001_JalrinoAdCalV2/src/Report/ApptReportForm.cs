/*
 * Puts an appointment report editor in a report form and links the editor back to this form; the
 * form keeps its own localized caption, which setting CurrResource extends with the resource's
 * short name before handing the resource on.
 */
using System;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Report
{
	/// <summary>
	/// Hosts the appointment report of one resource, which prints when this form raises
	/// PrintReport.
	/// </summary>
	public class ApptReportForm : ReportForm
	{
		private Jalrino.AdCalV2.Report.AppointmentReportEditor appointmentReportEditor1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The plain caption is kept so that each resource set rebuilds the title and replaces the
		/// previous name rather than adding to it.
		/// </summary>
		private string caption = "";

		public ApptReportForm()
		{
			InitializeComponent();
			// Docking is set after the designer code, so the editor fills the form instead of
			// keeping the designer's fixed position and size.
			this.appointmentReportEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			appointmentReportEditor1.SetMediator(this);
			// ReportForm sets the SMS report's caption; this report has its own.
			caption = ResUtil.GetResourceString("ApptReportFormCaption", ResMgrFactory.GetResMgr(ResMgrFactory.Report));
			this.Text = caption;
		}

		/// <summary>
		/// Setting the resource loads its report; the caption names the resource.
		/// </summary>
		public ResourceRow CurrResource
		{
			get { return appointmentReportEditor1.CurrResource; }
			set
			{
				// A null resource throws here, before the editor receives it.
				this.Text = caption + " - " + value.ShortName;
				appointmentReportEditor1.CurrResource = value;
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.appointmentReportEditor1 = new Jalrino.AdCalV2.Report.AppointmentReportEditor();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Location = new System.Drawing.Point(9, 28);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(675, 38);
			// 
			// appointmentReportEditor1
			// 
			this.appointmentReportEditor1.Location = new System.Drawing.Point(0, 80);
			this.appointmentReportEditor1.Name = "appointmentReportEditor1";
			this.appointmentReportEditor1.Size = new System.Drawing.Size(688, 392);
			this.appointmentReportEditor1.TabIndex = 6;
			// 
			// ApptReportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 488);
			this.Controls.Add(this.appointmentReportEditor1);
			this.Name = "ApptReportForm";
			this.Controls.SetChildIndex(this.appointmentReportEditor1, 0);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
