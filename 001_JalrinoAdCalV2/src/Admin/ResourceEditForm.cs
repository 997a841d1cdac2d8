/*
 * Wraps the resource row editor control in a modal OK/Cancel dialog. Row and DetailsVisible pass
 * straight through to the control. OnOkClicked validates and saves through the control, closing
 * with DialogResult.OK only when the save succeeds and otherwise keeping the dialog open.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	public class ResourceEditForm : EditForm
	{

		private ResourceRowEditor resourceRowEditorControl1;

		/// <summary>
		/// Write-only pass-through; there is no getter.
		/// </summary>
		public bool DetailsVisible
		{
			set {resourceRowEditorControl1.DetailsVisible = value;}
		}

		/// <summary>
		/// Setting Row loads the value into the editor control; reading it returns whatever row the
		/// control currently holds.
		/// </summary>
		public override object Row
		{
			get
			{
				return resourceRowEditorControl1.Row;
			}
			
			set
			{
				resourceRowEditorControl1.Row = value;
			}
		}
        
		private System.ComponentModel.IContainer components = null;

		public ResourceEditForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			gpBottomLine.Visible = false;

            resourceRowEditorControl1.RowModified += new RowModifiedHandler(OnRowModified);
		}

        /// <summary>
        /// The form is disabled during validation and saving so OK or Cancel cannot be clicked
        /// again while the save runs.
        /// </summary>
        protected override void OnOkClicked()
        {
            try
            {
				EnableForm(false);

                Cursor.Current = Cursors.WaitCursor;

                if( resourceRowEditorControl1.ValidateFields())
                {
                    bool savedresource = resourceRowEditorControl1.SaveRow();
                    if (savedresource)
                    {
                        // OK is what makes ResourceCollectionEditor.OpenRow return the row;
                        // isModified is cleared before Close.
                        this.DialogResult	= DialogResult.OK;
                        isModified			= false;  
                        this.Close();
                    }
                    else
                    {
                        // A failed save sets cancelClose so the dialog stays open with the entered
                        // values.
                        cancelClose			= true;
                    }
                }
                else
                {
                    // On a validation failure, focus moves to the first field and the close is
                    // cancelled.
                    resourceRowEditorControl1.SetFocusOnFirstField();
                    cancelClose	= true;
                }
            }
		
            finally
            {
				// Runs on every path, including after a successful Close, so the controls are
				// re-enabled and the cursor is reset.
				EnableForm(true);
				SetFocusOnEditor();
                Cursor.Current = Cursors.Default;
            }
          
        }

		private void EnableForm(bool enable)
		{
			btnCancel.Enabled	= enable;
			btnOk.Enabled		= enable;
			resourceRowEditorControl1.Enabled	= enable;
		}

		protected override void SetFocusOnEditor()
		{
			resourceRowEditorControl1.SetFocusOnFirstField();
		}

		protected override string GetCaptionText()
		{
			return resourceRowEditorControl1.GetCaptionText();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		private void InitializeComponent()
		{
			this.resourceRowEditorControl1 = new Jalrino.AdCalV2.Admin.ResourceRowEditor();
			this.SuspendLayout();
			// 
			// resourceRowEditorControl1
			// 
			this.resourceRowEditorControl1.Dock = DockStyle.Fill;
			this.resourceRowEditorControl1.Location = new System.Drawing.Point(0, 0);
			this.resourceRowEditorControl1.Name = "resourceRowEditorControl1";
			this.resourceRowEditorControl1.Row = null;
			this.resourceRowEditorControl1.Size = new System.Drawing.Size(626, 567);
			this.resourceRowEditorControl1.TabIndex = 3;
			this.resourceRowEditorControl1.TabStop = false;
			// 
			// ResourceEditForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(626, 607);
			this.Controls.Add(this.resourceRowEditorControl1);
			this.Name = "ResourceEditForm";
			this.Text = "";
			this.Controls.SetChildIndex(this.resourceRowEditorControl1, 0);
			this.ResumeLayout(false);

		}
	}
}
