/*
 * Dialog that asks whether a print covers all visible resources or one picked resource, and hands
 * the answer back through SelectedResource. It starts with "all resources" chosen and the resource
 * picker disabled; ticking the single-resource option enables the picker and fills it once from
 * the database for CurrentGroup. On OK, SelectedResource is cleared when "all resources" is
 * chosen, so the caller reads null as "print all" and a row as "print this one".
 */
namespace Jalrino.AdCalV2.DayCal
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Jalrino.AdCalV2.Forms;
	using Jalrino.AdCalV2.Db;
	using LorroDor.CustomControl;
	using Jalrino.AdCalV2.Util;
	using System.Web;

	public class PrintScheduleForm : LocalizableForm
	{
		private System.Windows.Forms.Panel pnlBotton;
		protected LorroDor.CustomControl.CButton btnCancel;
		protected LorroDor.CustomControl.CButton btnOk;
		private System.Windows.Forms.GroupBox gpPrintResource;
		private System.Windows.Forms.Label lblResourceName;
		private System.Windows.Forms.GroupBox gpPrintStyle;
		private System.Windows.Forms.RadioButton rbSelectedResource;
		private System.Windows.Forms.RadioButton rbAllResources;

		/// <summary>
		/// Holds the last combo selection; SetPrintStyle resets it to null when all resources are
		/// to be printed.
		/// </summary>
		private ResourceRow selectedResource;
		private System.Windows.Forms.ComboBox cmbSelectedResource;
		/// <summary>
		/// Must be set before the user ticks the single-resource option, because LoadResourceList
		/// reads its CalGrpId.
		/// </summary>
		private CalendarGroupRow currentGruop;

		public ResourceRow SelectedResource
		{
			get
			{
				return selectedResource;
			}

			set
			{
				selectedResource=value;
			}
		}

		public CalendarGroupRow CurrentGroup
		{
			get
			{
				return currentGruop;
			}

			set
			{
				currentGruop=value;
			}
		}
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PrintScheduleForm()
		{
			
			InitializeComponent();
			ShowInTaskbar=false;
			// Default state: all resources chosen, so the picker group stays disabled until
			// rbSelectedResource is ticked.
			rbAllResources.Checked=true;
			gpPrintResource.Enabled=false;
			cmbSelectedResource.Items.Clear();

			// Localized strings replace the designer's texts, then the caption is set from the
			// same resource manager.
			resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);
			this.SetLocalization(resMgr);			
			this.Text = ResUtil.GetResourceString("PrintFormCaption", resMgr);	
		}

		private void SetCancelBtnAsDefault()
		{
			this.AcceptButton=btnCancel;
			this.CancelButton=btnCancel;		
		}

		private void SetOkBtnAsDefault()
		{
			this.CancelButton=btnCancel;
			this.AcceptButton=btnOk;		
		}



		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlBotton = new System.Windows.Forms.Panel();
			this.btnCancel = new LorroDor.CustomControl.CButton();
			this.btnOk = new LorroDor.CustomControl.CButton();
			this.gpPrintResource = new System.Windows.Forms.GroupBox();
			this.lblResourceName = new System.Windows.Forms.Label();
			this.cmbSelectedResource = new System.Windows.Forms.ComboBox();
			this.gpPrintStyle = new System.Windows.Forms.GroupBox();
			this.rbSelectedResource = new System.Windows.Forms.RadioButton();
			this.rbAllResources = new System.Windows.Forms.RadioButton();
			this.pnlBotton.SuspendLayout();
			this.gpPrintResource.SuspendLayout();
			this.gpPrintStyle.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlBotton
			// 
			this.pnlBotton.Controls.Add(this.btnCancel);
			this.pnlBotton.Controls.Add(this.btnOk);
			this.pnlBotton.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBotton.Location = new System.Drawing.Point(0, 167);
			this.pnlBotton.Name = "pnlBotton";
			this.pnlBotton.Size = new System.Drawing.Size(274, 32);
			this.pnlBotton.TabIndex = 3;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(184, 2);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 24);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "&Avbryt";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOk
			// 
			this.btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOk.Location = new System.Drawing.Point(96, 2);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(80, 24);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "&Ok";
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// gpPrintResource
			// 
			this.gpPrintResource.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right;
			this.gpPrintResource.Controls.Add(this.lblResourceName);
			this.gpPrintResource.Controls.Add(this.cmbSelectedResource);
			this.gpPrintResource.Location = new System.Drawing.Point(8, 96);
			this.gpPrintResource.Name = "gpPrintResource";
			this.gpPrintResource.Size = new System.Drawing.Size(256, 64);
			this.gpPrintResource.TabIndex = 8;
			this.gpPrintResource.TabStop = false;
			this.gpPrintResource.Text = "Skriv ut resurs";
			// 
			// lblResourceName
			// 
			this.lblResourceName.Location = new System.Drawing.Point(16, 26);
			this.lblResourceName.Name = "lblResourceName";
			this.lblResourceName.Size = new System.Drawing.Size(80, 16);
			this.lblResourceName.TabIndex = 3;
			this.lblResourceName.Text = "Namn:";
			// 
			// cmbSelectedResource
			// 
			this.cmbSelectedResource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbSelectedResource.Location = new System.Drawing.Point(104, 24);
			this.cmbSelectedResource.Name = "cmbSelectedResource";
			this.cmbSelectedResource.Size = new System.Drawing.Size(136, 21);
			this.cmbSelectedResource.TabIndex = 2;
			this.cmbSelectedResource.SelectedIndexChanged += new System.EventHandler(this.cmbSelectedResource_SelectedIndexChanged);
			// 
			// gpPrintStyle
			// 
			this.gpPrintStyle.Controls.Add(this.rbSelectedResource);
			this.gpPrintStyle.Controls.Add(this.rbAllResources);
			this.gpPrintStyle.Location = new System.Drawing.Point(8, 8);
			this.gpPrintStyle.Name = "gpPrintStyle";
			this.gpPrintStyle.Size = new System.Drawing.Size(256, 80);
			this.gpPrintStyle.TabIndex = 9;
			this.gpPrintStyle.TabStop = false;
			this.gpPrintStyle.Text = "Ange utskriftstyp";
			// 
			// rbSelectedResource
			// 
			this.rbSelectedResource.Location = new System.Drawing.Point(16, 48);
			this.rbSelectedResource.Name = "rbSelectedResource";
			this.rbSelectedResource.Size = new System.Drawing.Size(200, 16);
			this.rbSelectedResource.TabIndex = 12;
			this.rbSelectedResource.Text = "Vald resurs";
			this.rbSelectedResource.CheckedChanged += new System.EventHandler(this.rbSelectedResource_CheckedChanged);
			// 
			// rbAllResources
			// 
			this.rbAllResources.Location = new System.Drawing.Point(16, 24);
			this.rbAllResources.Name = "rbAllResources";
			this.rbAllResources.Size = new System.Drawing.Size(200, 16);
			this.rbAllResources.TabIndex = 11;
			this.rbAllResources.Text = "Alla synliga resurser";
			// 
			// PrintScheduleForm
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(274, 199);
			this.Controls.Add(this.gpPrintStyle);
			this.Controls.Add(this.gpPrintResource);
			this.Controls.Add(this.pnlBotton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PrintScheduleForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Skriv ut dagschema";
			this.pnlBotton.ResumeLayout(false);
			this.gpPrintResource.ResumeLayout(false);
			this.gpPrintStyle.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void EnableForm(bool enable)
		{
			this.gpPrintResource.Enabled=enable;
			this.gpPrintStyle.Enabled=enable;
			this.btnCancel.Enabled=enable;
			this.btnOk.Enabled=enable;		
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{			
			try
			{
				// Disables every control while the choice is committed; the finally block
				// re-enables them even if SetPrintStyle throws.
				EnableForm(false);
				SetPrintStyle();
				this.DialogResult=DialogResult.OK;
				Close();
			}
			finally
			{
				EnableForm(true);
			}
		}

		/// <summary>
		/// Only the all-resources case needs work here; in the single-resource case
		/// SelectedResource already holds the combo's current item.
		/// </summary>
		private void SetPrintStyle()
		{
			if(this.rbAllResources.Checked==true)
			{
				this.SelectedResource=null;
			}
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void LoadResourceList()
		{
			using(AdCalDb db = new AdCalDb())
			{
				// Filled only while empty, so the database is read once per dialog however often
				// the radio button is toggled.
				if(this.cmbSelectedResource.Items.Count==0)
				{
					ResourceRow[]resources=db.ResourceCollection.GetActiveCalResources(this.CurrentGroup.CalGrpId);
					
					// With no active resources in the group nothing can be picked, so OK is
					// disabled until "all resources" is chosen again.
					if(resources.Length==0)
					{
						cmbSelectedResource.Enabled=false;
						btnOk.Enabled=false;
					}
					else
					{
						CalUtil.SetList(this.cmbSelectedResource, resources, "ShortName", "ResId", 0);
					}
				}
			}
		}

		private void rbSelectedResource_CheckedChanged(object sender, System.EventArgs e)
		{
			gpPrintResource.Enabled=rbSelectedResource.Checked;
			// All resources can always be printed, even where no single one can be picked.
			if(!rbSelectedResource.Checked)
				btnOk.Enabled=true;
			
			// Loads on each switch to the single-resource option; the empty-list check in
			// LoadResourceList stops repeat queries.
			if(gpPrintResource.Enabled==true)
				this.LoadResourceList();				
		}

		private void cmbSelectedResource_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Casts the combo's selected item to ResourceRow and stores it as the pending
			// single-resource choice.
			SelectedResource=(ResourceRow)cmbSelectedResource.SelectedItem;		
		}
	}
}
