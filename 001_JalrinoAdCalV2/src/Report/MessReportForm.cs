/*
 * Hosts a MessageReportEditor in the ReportForm frame, below the inherited toolbar. The form
 * registers itself as the editor's mediator, so the editor can handle the form's PrintReport
 * event. A static Main can run the form as an application on its own.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using LorroDor;


namespace Jalrino.AdCalV2.Report
{
	public class MessReportForm : ReportForm
	{
		private Jalrino.AdCalV2.Report.MessageReportEditor messageReportEditor1;
		private System.ComponentModel.IContainer components = null;

		public MessReportForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.messageReportEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			// This must come after InitializeComponent, which creates the editor; the editor
			// subscribes to PrintReport here.
			messageReportEditor1.SetMediator(this);
		}

		
		[STAThread]
		static void Main() 
		{
			Application.Run(new MessReportForm());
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MessReportForm));
			this.messageReportEditor1 = new Jalrino.AdCalV2.Report.MessageReportEditor();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			// 
			// toolBar
			// 
			this.toolBar.Location = new System.Drawing.Point(9, 28);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(675, 38);
			// 
			// messageReportEditor1
			// 
			this.messageReportEditor1.Location = new System.Drawing.Point(0, 80);
			this.messageReportEditor1.Name = "messageReportEditor1";
			this.messageReportEditor1.Size = new System.Drawing.Size(688, 392);
			this.messageReportEditor1.TabIndex = 6;
			// 
			// MessReportForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 488);
			this.Controls.Add(this.messageReportEditor1);
			this.Name = "MessReportForm";
			this.Controls.SetChildIndex(this.messageReportEditor1, 0);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
