/*
 * Hosts a TreatmentCollectionEditor inside the admin form shell, with the editor filling the
 * client area. The constructor sets the caption from resources and picks the toolbar icon. It
 * links the editor back to this form and subscribes to the editor's selection events, so every
 * selection change reruns SetUIState on the editor. The delete confirmation caption and text come
 * straight from the editor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using log4net;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	public class TreatmentAdmin : AdminForm
	{
        private TreatmentCollectionEditor treatmentCollectionEditor1;
        
        private System.ComponentModel.IContainer components = null;

		public TreatmentAdmin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            this.Text = ResUtil.GetResourceString("TreatmentAdminCaption", resMgr);
            NewBtnIcon = (int)NewButtonIcons.Treatments;          
            // The editor already exists here because InitializeComponent created it, so it can be
            // linked to this form and its events subscribed.
            treatmentCollectionEditor1.SetAdminEditor(this);
            // Selecting and unselecting both route to SetUIState, so the UI state is recomputed on
            // each selection change.
            treatmentCollectionEditor1.RowSelected += new RowSelectedHandler(OnRowSelected);
            treatmentCollectionEditor1.RowUnSelected += new RowUnSelectedHandler(OnRowUnSelected);
            treatmentCollectionEditor1.Select();
            // Sets the starting UI state before any selection event has fired.
            SetUIState(treatmentCollectionEditor1);			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on an explicit dispose, while base.Dispose runs
			// in both cases.
			if( disposing )
			{
				if(components != null)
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TreatmentAdmin));
            this.treatmentCollectionEditor1 = new Jalrino.AdCalV2.Admin.TreatmentCollectionEditor();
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
            this.toolBar.Size = new System.Drawing.Size(651, 38);
            // 
            // lblCurrentItemInfo
            // 
            this.lblCurrentItemInfo.Name = "lblCurrentItemInfo";
            // 
            // lblAdminInfo
            // 
            this.lblAdminInfo.Name = "lblAdminInfo";
            // 
            // treatmentCollectionEditor1
            // 
            this.treatmentCollectionEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treatmentCollectionEditor1.Location = new System.Drawing.Point(0, 95);
            this.treatmentCollectionEditor1.Name = "treatmentCollectionEditor1";
            this.treatmentCollectionEditor1.Size = new System.Drawing.Size(664, 374);
            this.treatmentCollectionEditor1.TabIndex = 3;
            // 
            // TreatmentAdmin
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(664, 485);
            this.Controls.Add(this.treatmentCollectionEditor1);
            this.Name = "TreatmentAdmin";
            this.Controls.SetChildIndex(this.treatmentCollectionEditor1, 0);
            this.ResumeLayout(false);
        }
        #endregion

		#region Event Handlers    
        private void OnRowSelected (object sender, RowEventArgs rce)
        {
            SetUIState(treatmentCollectionEditor1);
        }

        private void OnRowUnSelected(object sender, EventArgs rce)
        {
            SetUIState(treatmentCollectionEditor1);
        }

		#endregion
        #region DialogAccess

        protected override string GetAskDeleteCaption()
        {
            // The delete prompts are built by the editor from its currently selected treatment.
            return treatmentCollectionEditor1.GetAskDeleteCaption();
        }

        protected override string GetAskDeleteText()
        {
            return treatmentCollectionEditor1.GetAskDeleteText();
        }

        #endregion
	}
}
