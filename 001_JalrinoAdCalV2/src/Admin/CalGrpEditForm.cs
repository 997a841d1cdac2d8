/*
 * Hosts a CalendarGroupRowEditor inside the shared EditForm dialog and passes the Row property and
 * the caption text straight through to that editor. Pressing OK first validates the editor's
 * fields and then saves. Only when both succeed does the dialog close with OK and clear
 * isModified; otherwise cancelClose is set so the dialog stays open.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// Summary description for CalGrpEditForm.
	/// </summary>
	public class CalGrpEditForm : EditForm
	{
		#region Member Variables

		/// <summary>
		/// The caption is loaded once per type from the admin resource manager, and the constructor
		/// uses it to replace the designer's hard-coded Text.
		/// </summary>
		private static string formCaption = ResUtil.GetResourceString("calGrpEditCaption",
						ResMgrFactory.GetResMgr(ResMgrFactory.Admin));
		private CalendarGroupRowEditor calendarGroupRowEditor1;
		private System.ComponentModel.IContainer components = null;

		#endregion

		
		#region Constructors
		public CalGrpEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// set the caption (temp)
			this.Text = formCaption;

			this.gpBottomLine.Visible = true;
			
			// This must come after InitializeComponent, which creates the editor; subscribing
			// earlier would dereference a null field.
			this.calendarGroupRowEditor1.RowModified +=	new Jalrino.AdCalV2.Editor.RowModifiedHandler(OnRowModified);
		}
		#endregion

		
		#region Overrides

		public override object Row
		{
			get
			{
				return calendarGroupRowEditor1.Row;
			}
			set
			{
				calendarGroupRowEditor1.Row = value;
			}
		}
		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.calendarGroupRowEditor1 = new Jalrino.AdCalV2.Admin.CalendarGroupRowEditor();
			this.SuspendLayout();
			// 
			// calendarGroupRowEditor1
			// 
			this.calendarGroupRowEditor1.Dock = System.Windows.Forms.DockStyle.Top;
			this.calendarGroupRowEditor1.Location = new System.Drawing.Point(0, 0);
			this.calendarGroupRowEditor1.Name = "calendarGroupRowEditor1";
			this.calendarGroupRowEditor1.Row = null;
			this.calendarGroupRowEditor1.Size = new System.Drawing.Size(306, 50);
			this.calendarGroupRowEditor1.TabIndex = 3;
			this.calendarGroupRowEditor1.TabStop = false;
			// 
			// CalGrpEditForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 95);
			this.Controls.Add(this.calendarGroupRowEditor1);
			this.Name = "CalGrpEditForm";
			this.Text = "Kalenderflik";
			this.Controls.SetChildIndex(this.calendarGroupRowEditor1, 0);
			this.ResumeLayout(false);

		}
		#endregion

		protected override void OnOkClicked()
		{
			if( calendarGroupRowEditor1.ValidateFields() == true )
			{
				if( calendarGroupRowEditor1.SaveRow() == true )
				{
					this.DialogResult = DialogResult.OK;
					this.isModified = false;
					this.Close();
				}
				else
				{
					// should not be triggered, but just in case ...
					this.cancelClose = true;
				}
			}
			else
			{
				// When validation fails, focus goes back to the editor's first field so the user
				// can correct it.
				SetFocusOnEditor();
				this.cancelClose = true;
			}
		}

		protected override void SetFocusOnEditor()
		{
			this.calendarGroupRowEditor1.SetFocusOnFirstField();
		}

		protected override string GetCaptionText()
		{
			return calendarGroupRowEditor1.GetCaptionText();
		}
	}
}
