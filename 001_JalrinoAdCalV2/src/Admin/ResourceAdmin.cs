/*
 * Shows the resource list editor inside an admin window and keeps the window's UI state in step
 * with the list's selection. The constructor sets the caption and the new-button icon, links the
 * editor back to this form, and subscribes to the editor's row select and unselect events. It then
 * applies the initial state. Delete confirmations are delegated to the editor so they name the
 * selected resource.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;

namespace Jalrino.AdCalV2.Admin
{
	public class ResourceAdmin : AdminForm
	{
		/// <summary>
		/// Static, so the caption is looked up once for the type when the class is first used, not
		/// once per window.
		/// </summary>
		private static string resourceAdminFormCaption	= ResUtil.GetResourceString("resourceAdminFormCaption", resMgr);

		private ResourceCollectionEditor resourceCollectionEditor1;
		private System.ComponentModel.IContainer components = null;

		public ResourceAdmin()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.Text			= resourceAdminFormCaption;
			NewBtnIcon			= (int)NewButtonIcons.Resource;

			resourceCollectionEditor1.SetAdminEditor(this);

			// Both selection events lead to SetUIState, so the form's state is recomputed whenever
			// a row becomes selected or unselected; the direct call after Select sets the state
			// before any event has fired.
			resourceCollectionEditor1.RowSelected += new RowSelectedHandler(OnRowSelected);
			resourceCollectionEditor1.RowUnSelected += new RowUnSelectedHandler(OnRowUnSelected);
			resourceCollectionEditor1.Select();
			SetUIState(resourceCollectionEditor1);
		}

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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ResourceAdmin));
			this.resourceCollectionEditor1 = new Jalrino.AdCalV2.Admin.ResourceCollectionEditor();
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
			this.toolBar.Size = new System.Drawing.Size(709, 38);
			// 
			// lblCurrentItemInfo
			// 
			this.lblCurrentItemInfo.Name = "lblCurrentItemInfo";
			// 
			// lblAdminInfo
			// 
			this.lblAdminInfo.Name = "lblAdminInfo";
			// 
			// resourceCollectionEditor1
			// 
			this.resourceCollectionEditor1.Dock = DockStyle.Fill;
			this.resourceCollectionEditor1.Location = new System.Drawing.Point(0, 95);
			this.resourceCollectionEditor1.Name = "resourceCollectionEditor1";
			this.resourceCollectionEditor1.Size = new System.Drawing.Size(722, 336);
			this.resourceCollectionEditor1.TabIndex = 3;
			// 
			// ResourceAdmin
			// 

			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(722, 447);
			this.Controls.Add(this.resourceCollectionEditor1);
			this.Name = "ResourceAdmin";
			this.Controls.SetChildIndex(this.resourceCollectionEditor1, 0);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Delegated so the first delete prompt includes the name of the resource selected in the
		/// list.
		/// </summary>
		protected override string GetAskDeleteCaption()
		{
			return resourceCollectionEditor1.GetAskDeleteCaption();
		}
		
		protected override string GetAskDeleteText()
		{
			return resourceCollectionEditor1.GetAskDeleteText();
		}

		private void OnRowSelected(object sender, RowEventArgs rce)
		{
			SetUIState(resourceCollectionEditor1);
		}

		private void OnRowUnSelected(object sender, EventArgs rce)
		{
			SetUIState(resourceCollectionEditor1);
		}
	}
}
