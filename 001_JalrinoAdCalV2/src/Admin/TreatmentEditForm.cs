/*
 * Modal dialog that wraps a TreatmentRowEditor: Row passes straight through to the editor, and
 * editor changes raise OnRowModified. On OK the editor first validates its fields and then saves
 * the row. Only a successful save closes the form with DialogResult.OK, while either kind of
 * failure sets cancelClose.
 */
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;

namespace Jalrino.AdCalV2.Admin
{
	public class TreatmentEditForm : EditForm
	{
        private TreatmentRowEditor treatmentRowEditor1;
        /// <summary>
        /// Reading and writing Row both go to the editor, so a caller sets it before ShowDialog.
        /// </summary>
        public override object Row 
        {
            get { return treatmentRowEditor1.Row;   }
            set { treatmentRowEditor1.Row = value;  }
        }

        private System.ComponentModel.IContainer components = null;
	

		public TreatmentEditForm()
		{
			InitializeComponent();
            // Wired after InitializeComponent has created the editor.
            treatmentRowEditor1.RowModified += new RowModifiedHandler(OnRowModified);       
		}
	
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}		

        #region Designer
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.treatmentRowEditor1 = new Jalrino.AdCalV2.Admin.TreatmentRowEditor();
            this.SuspendLayout();
            // 
            // treatmentRowEditor1
            // 
            this.treatmentRowEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treatmentRowEditor1.Location = new System.Drawing.Point(0, 0);
            this.treatmentRowEditor1.Name = "treatmentRowEditor1";
            this.treatmentRowEditor1.Row = null;
            this.treatmentRowEditor1.Size = new System.Drawing.Size(322, 106);
            this.treatmentRowEditor1.TabIndex = 3;
            this.treatmentRowEditor1.TabStop = false;
            // 
            // TreatmentEditForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(322, 151);
            this.Controls.Add(this.treatmentRowEditor1);
            this.Name = "TreatmentEditForm";
            this.Text = "";
            this.Controls.SetChildIndex(this.treatmentRowEditor1, 0);
            this.ResumeLayout(false);
        }
        #endregion

        #region Abstract overrides
        protected override void OnOkClicked()
        {
            if (treatmentRowEditor1.ValidateFields())
            {
            	if (treatmentRowEditor1.SaveRow())
				{                           
					DialogResult = DialogResult.OK;
					// The row is saved, so the modified flag is cleared before Close.
					isModified = false;
					Close();
				}
				else
				{
					// A failed save only sets cancelClose; unlike a validation failure, it does
					// not move focus.
					cancelClose = true;
				}
            }
			else
			{
				// On invalid input, focus goes to the editor's first field.
				SetFocusOnEditor();
				cancelClose = true;
			}
        }

        protected override string GetCaptionText()
        {
            return treatmentRowEditor1.GetCaptionText();
        }

        protected override void SetFocusOnEditor()
        {
            treatmentRowEditor1.SetFocusOnFirstField();
        }
        #endregion
	}

}
