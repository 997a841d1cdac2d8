/*
 * Edits one treatment row through a description field, a default price field and a default time
 * field, and writes the row back to the database. SaveRow runs the save path in a fixed order:
 * ValidateFields, then FormatTextInput to normalise the description, then UpdateFromForm to copy
 * and parse the text into the TreatmentRow held in row, then UpdateDatabase to store it.
 * UpdateFormFields goes the other way and fills the boxes from that row. Any failure while saving
 * is shown to the user in a message box, and SaveRow then returns false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using log4net;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	///  Row editor for treatment table
	/// </summary>
	/// 
	public class TreatmentRowEditor : RowEditor
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(TreatmentRowEditor));
		private LorroDor.CustomControl.CLabel lblDescription;
		private LorroDor.CustomControl.CTextBox txtDescription;
		private LorroDor.CustomControl.CLabel lblDefaultPrice;
		private LorroDor.CustomControl.CLabel lblDefaultTime;
		private LorroDor.CustomControl.CTextBox txtDefaultPrice;
		private LorroDor.CustomControl.CTextBox txtDefaultTime;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#region Translatable Strings
		/// <summary>
		/// The constructor replaces these literal defaults with resource strings, so change the
		/// wording in the Treatment resources rather than here.
		/// </summary>
		private String DuplicateTreatmentWarning = "Namnet/benämning används redan, väl ett annat namn för denna tjänst";
		private String DuplicateTreatmentCaption = "Tjänsten finns redan";
		private String captionText = "Tjänst";
        #endregion
		public TreatmentRowEditor()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// resMgr must be assigned before the ResUtil lookups below, because they read from it.
			resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Treatment);
			SetLocalization(resMgr);
			DuplicateTreatmentWarning = ResUtil.GetResourceString("DuplicateTreatmentWarning", resMgr);
			DuplicateTreatmentCaption = ResUtil.GetResourceString("DuplicateTreatmentCaption", resMgr);
			captionText = ResUtil.GetResourceString("TreatmentCaptionText", resMgr);

			// Setup text field styles
			InitText(txtDescription, typeof(string), false);
			txtDescription.BlockSqlChars = true;

			// Price is limited to 8 characters and time to 5, both with numeric-style input;
			// UpdateFromForm parses them with decimal.Parse and int.Parse.
			InitText(txtDefaultPrice, typeof(decimal), false);
			InitText(txtDefaultTime, typeof(int), false);
			txtDefaultPrice.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.NumericInput;
			txtDefaultPrice.MaxLength = 8;
			txtDefaultTime.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.NumericInput;
			txtDefaultTime.MaxLength = 5;
		}

		protected override void ClearFormFields()
		{
			SetText(txtDescription, "");
			SetText(txtDefaultPrice, "");
			SetText(txtDefaultTime, "");
		}

		protected override void FormatTextInput()
		{
			txtDescription.FormatText();
		}

		protected override void EnableFields(bool enable)
		{
			txtDefaultPrice.Enabled = enable;
			txtDescription.Enabled = enable;
			txtDefaultTime.Enabled = enable;
		}

		protected override void UpdateFormFields()
		{
			TreatmentRow t = (TreatmentRow)row;
           
			SetText(txtDescription, t.Description);
			SetText(txtDefaultPrice, t.DefaultPrice);
			SetText(txtDefaultTime, t.DefaultTime);
           
			// When the row's TrtId is 0, the cursor is placed in the description box so typing can
			// start there.
			if(t.TrtId == 0)
			{
				txtDescription.Focus();
			}
		}

		protected override void UpdateFromForm()
		{
			TreatmentRow t = (TreatmentRow)row;
            
			t.Description = txtDescription.Text;
			// Empty or unparsable text throws here. SaveRow's general catch then shows the default
			// error and returns false, but the description has already been copied onto the row.
			t.DefaultPrice = decimal.Parse(txtDefaultPrice.Text);
			t.DefaultTime = int.Parse(txtDefaultTime.Text);
		}

		protected override void UpdateDatabase()  
		{
			// The connection is disposed as soon as Save returns, and any exception from Save
			// passes up to SaveRow's catch blocks.
			using(AdCalDb db = new AdCalDb())
			{
				TreatmentRow t = (TreatmentRow)this.row;
				db.TreatmentCollection.Save(t);
			}
		}

		public override bool SaveRow()
		{
			// The row is only changed after validation passes, and the database is only written
			// after the row holds the parsed values.
			try
			{
				if(ValidateFields())
				{
					FormatTextInput();
					UpdateFromForm();
					UpdateDatabase();
					return true;
				}
				else
				{
					return false;
				}
			}
			catch(DuplicateTreatmentException)
			{
				// A DuplicateTreatmentException gets its own warning instead of the default error,
				// so this catch must stay before the general Exception catch.
				MessageBox.Show(this, 
					DuplicateTreatmentWarning, 
					DuplicateTreatmentCaption, 
					System.Windows.Forms.MessageBoxButtons.OK, 
					System.Windows.Forms.MessageBoxIcon.Warning);
				return false;
			}
			catch(Exception ex)
			{
				CalUtil.ShowDefaultError(logger, ex);
				return false;
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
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
			this.lblDescription = new LorroDor.CustomControl.CLabel();
			this.txtDescription = new LorroDor.CustomControl.CTextBox();
			this.lblDefaultPrice = new LorroDor.CustomControl.CLabel();
			this.lblDefaultTime = new LorroDor.CustomControl.CLabel();
			this.txtDefaultPrice = new LorroDor.CustomControl.CTextBox();
			this.txtDefaultTime = new LorroDor.CustomControl.CTextBox();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Location = new System.Drawing.Point(8, 18);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(88, 16);
			this.lblDescription.TabIndex = 12;
			this.lblDescription.Text = "desc";
			// 
			// txtDescription
			// 
			this.txtDescription.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.txtDescription.Location = new System.Drawing.Point(96, 16);
			this.txtDescription.MaxLength = 50;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(216, 20);
			this.txtDescription.TabIndex = 0;
			this.txtDescription.Text = "textBox1";
			this.txtDescription.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Default;
			// 
			// lblDefaultPrice
			// 
			this.lblDefaultPrice.Location = new System.Drawing.Point(8, 72);
			this.lblDefaultPrice.Name = "lblDefaultPrice";
			this.lblDefaultPrice.Size = new System.Drawing.Size(80, 16);
			this.lblDefaultPrice.TabIndex = 13;
			this.lblDefaultPrice.Text = "def price";
			// 
			// lblDefaultTime
			// 
			this.lblDefaultTime.Location = new System.Drawing.Point(8, 50);
			this.lblDefaultTime.Name = "lblDefaultTime";
			this.lblDefaultTime.Size = new System.Drawing.Size(80, 16);
			this.lblDefaultTime.TabIndex = 14;
			this.lblDefaultTime.Text = "def time";
			// 
			// txtDefaultPrice
			// 
			this.txtDefaultPrice.Location = new System.Drawing.Point(96, 72);
			this.txtDefaultPrice.Name = "txtDefaultPrice";
			this.txtDefaultPrice.Size = new System.Drawing.Size(72, 20);
			this.txtDefaultPrice.TabIndex = 2;
			this.txtDefaultPrice.Text = "textBox3";
			this.txtDefaultPrice.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Default;
			// 
			// txtDefaultTime
			// 
			this.txtDefaultTime.Location = new System.Drawing.Point(96, 48);
			this.txtDefaultTime.Name = "txtDefaultTime";
			this.txtDefaultTime.Size = new System.Drawing.Size(72, 20);
			this.txtDefaultTime.TabIndex = 1;
			this.txtDefaultTime.Text = "textBox4";
			this.txtDefaultTime.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Default;
			// 
			// TreatmentRowEditor
			// 
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDefaultPrice);
			this.Controls.Add(this.lblDefaultTime);
			this.Controls.Add(this.txtDefaultPrice);
			this.Controls.Add(this.txtDefaultTime);
			this.Name = "TreatmentRowEditor";
			this.Size = new System.Drawing.Size(320, 104);
			this.ResumeLayout(false);

		}
		#endregion

		public override void SetFocusOnFirstField()
		{
			this.Select();
			txtDescription.SelectAll();
			txtDescription.Focus();
		}

		public override string GetCaptionText()
		{
			// For example, if the description is "Cut", the result is the caption text followed by
			// " - Cut"; if the box is empty, only the caption is returned.
			if(txtDescription.Text.Length > 0)
			{
				return captionText + " - " + txtDescription.Text;
			}
			else
			{
				return captionText;
			}
		}
	}
}
