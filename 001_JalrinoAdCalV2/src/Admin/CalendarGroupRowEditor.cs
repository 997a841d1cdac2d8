using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LorroDor.CustomControl;
using LorroDor.RemoteEvent;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Util;
using log4net;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// Summary description for CalendarGroupRowEditor.
	/// </summary>
	public class CalendarGroupRowEditor : RowEditor 
	{
		private CLabel lblDescription;
		private CTextBox txtDescription;
		private Container components = null;

		private static readonly ILog logger = LogManager.GetLogger(typeof(CalendarGroupRowEditor));
		
		/// <summary>
		/// These Swedish defaults are overwritten from the CalendarGroup resources when the
		/// constructor runs.
		/// </summary>
		private static string DuplicateCalGrpWarning		= "Kalenderfliken finns redan, använd ett annat namn för denna flik";
		private static string DuplicateCalGrpCaption		= "Kalenderflik finns redan";
		private static string captionText = "Kalenderflik";
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarGroupRowEditor"/> class.
		/// </summary>
		public CalendarGroupRowEditor() : base()
		{
			InitializeComponent();
			
			// get resource manager
			base.resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.CalendarGroup);

			// Lägg till alla fält i localizable editormedlemmen			
			SetLocalization(resMgr);
			
			DuplicateCalGrpWarning = AdCalV2.Util.ResUtil.GetResourceString("DuplicateCalGrpWarning", resMgr);
			DuplicateCalGrpCaption = AdCalV2.Util.ResUtil.GetResourceString("DuplicateCalGrpCaption", resMgr);
			captionText = AdCalV2.Util.ResUtil.GetResourceString("captionText", resMgr);

			// A required field: it gets the highlight color, the not-empty check and a place in
			// ValidateFields.
			InitText(this.txtDescription, typeof(string), false);	
			this.txtDescription.BlockSqlChars = true;
		}

		#region RowEditor implementation
		/// <summary>
		/// Updates the form fields.
		/// </summary>
		protected override void UpdateFormFields()
		{
			CalendarGroupRow calGrpRow = (CalendarGroupRow)row;

			SetText(txtDescription, calGrpRow.Description);
		}

		/// <summary>
		/// Updates the form.
		/// </summary>
		protected override void UpdateFromForm()
		{
			CalendarGroupRow calGrpRow = (CalendarGroupRow)row;

			calGrpRow.Description = txtDescription.Text;
		}

		/// <summary>
		/// Formats the form input.
		/// </summary>
		protected override void FormatTextInput()
		{
			txtDescription.FormatText();
		}

		/// <summary>
		/// Updates the database.
		/// </summary>
		protected override void UpdateDatabase()
		{
			using (AdCalDb db = new AdCalDb())
			{
				CalendarGroupRow calGrpRow = (CalendarGroupRow)row;

				// Id 0 means the row is not yet stored; the check has to happen before Save, which
				// may fill in the id.
				bool newRow = calGrpRow.CalGrpId == 0;

				db.CalendarGroupCollection.Save(calGrpRow);
			
				if (newRow) 
				{
					// The event carries the id read after Save, so a new row is announced under
					// its stored id.
					RaiseCalGrpAddedRemoteEvent(calGrpRow);
				}
				else 
				{
					RaiseCalGrpModifiedRemoteEvent(calGrpRow);
				}
			}
		}

		public override bool SaveRow()
		{
			try 
			{
				// Validation comes first and nothing is written if it fails; formatting then runs
				// before the text is copied into the row.
				if (ValidateFields())
				{
					FormatTextInput();
					UpdateFromForm();
					UpdateDatabase();
					return true;
				}
				return false;
			}
			catch (DuplicateCalGrpException) 
			{
				// A duplicate name shows a warning and leaves the dialog open for another name,
				// without logging an error.
				MessageBox.Show(this, DuplicateCalGrpWarning, DuplicateCalGrpCaption, 
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				
				return false;
			}
			catch (Exception ex)
			{
				// Any other failure is logged and shown; the row may already hold the edited text
				// even though the save failed.
				CalUtil.ShowDefaultError(logger, ex);

				return false;
			}
		}

		private void RaiseCalGrpAddedRemoteEvent(CalendarGroupRow row)
		{
			RemoteEventUtil.RaiseCalGrpRemoteEvent(row.CalGrpId, CalGrpRemoteEventData.CalGrpEventType.GrpAdded);
		}

		private void RaiseCalGrpModifiedRemoteEvent(CalendarGroupRow row)
		{
			RemoteEventUtil.RaiseCalGrpRemoteEvent(row.CalGrpId, CalGrpRemoteEventData.CalGrpEventType.GrpModified);
		}

		/// <summary>
		/// Enables the fields.
		/// </summary>
		/// <param name="enable">if set to <c>true</c> [enable].</param>
		protected override void EnableFields(bool enable)
		{
			txtDescription.Enabled = enable;
		}
		
		/// <summary>
		/// Clears the form fields.
		/// </summary>
		protected override void ClearFormFields()
		{
			SetText(txtDescription, "");
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component"/> and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.lblDescription = new CLabel();
			this.txtDescription = new CTextBox();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new Point(8, 22);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size(64, 16);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Namn:";
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtDescription.Location = new Point(72, 20);
			this.txtDescription.MaxLength = 50;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new Size(256, 20);
			this.txtDescription.TabIndex = 1;
			this.txtDescription.Text = "";
			this.txtDescription.TextBoxStyle = TextBoxStyles.Default;
			// 
			// CalendarGroupRowEditor
			// 
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.Name = "CalendarGroupRowEditor";
			this.Size = new Size(336, 64);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sets the focus.
		/// </summary>
		public override void SetFocusOnFirstField()
		{
			// The editor is selected first so the focus request goes to the text box inside it.
			this.Select();
			this.txtDescription.SelectAll();
			txtDescription.Focus();
		}

		/// <summary>
		/// Gets the caption text.
		/// </summary>
		/// <returns></returns>
		public override string GetCaptionText()
		{
			// An empty name gives just the caption, with no trailing separator.
			if (this.txtDescription.Text.Length > 0) 
			{
				return captionText + " - " + this.txtDescription.Text;
			}
			return captionText;
		}

		#endregion
	}
}
