/*
 * Wraps a CustomerSearchEditor in the AdminForm frame and keeps the frame's UI state in step with
 * it. Every row selection or unselection, and every change of ShowResCustOnly or Resource, calls
 * SetUIState with the editor. An off-screen button is the accept button, so Enter raises the
 * open-row event. The delete confirmation texts come from Customer resources, and the editor's
 * GetInfoText() is filled into the question.
 */
using System;
using System.Windows.Forms;
using Jalrino.AdCalV2.Admin;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// The customer register (View > Customers): a search over all customers, or only the given
	/// resource's, whose list takes New, Open and Delete from the toolbar and menu.
	/// </summary>
	public class CustomerAdmin : AdminForm
	{
		private CustomerSearchEditor customerSearchEditor1;
		/// <summary>
		/// Enter in the search field clicks the form's accept button: here it opens the selected
		/// customer. It sits outside the visible area.
		/// </summary>
		private Button btnOpenSelected;

		private System.ComponentModel.IContainer components = null;

		public CustomerAdmin()
		{
			InitializeComponent();

			System.Resources.ResourceManager mgr = ResMgrFactory.GetResMgr(ResMgrFactory.Customer);
			this.Text = ResUtil.GetResourceString("CustomerAdminCaption", mgr);
			NewBtnIcon = (int)NewButtonIcons.Customers;
			// The editor's own New button is hidden; creating a customer goes through the form,
			// whose New icon is chosen on the line above.
			customerSearchEditor1.NewBtnVisible = false;
			// Both selection events only re-run SetUIState, so the form's actions follow whether a
			// row is selected.
			customerSearchEditor1.RowSelected += new RowSelectedHandler(OnRowSelected);
			customerSearchEditor1.RowUnSelected += new RowUnSelectedHandler(OnRowUnSelected);
			this.AcceptButton = btnOpenSelected;
			// Called once at construction so the state is right before any selection event
			// arrives.
			SetUIState(customerSearchEditor1);
		}

		public bool ShowResCustOnly
		{
			get { return customerSearchEditor1.ShowResCustOnly; }
			set
			{
				// SetUIState runs again after the editor is changed, so the form reflects the new
				// setting.
				customerSearchEditor1.ShowResCustOnly = value;
				SetUIState(customerSearchEditor1);
			}
		}

		public ResourceRow Resource
		{
			get { return customerSearchEditor1.Resource; }
			set
			{
				// Same pattern as ShowResCustOnly: the editor is updated first, then the form's UI
				// state.
				customerSearchEditor1.Resource = value;
				SetUIState(customerSearchEditor1);
			}
		}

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
		private void InitializeComponent()
		{
			this.customerSearchEditor1 = new Jalrino.AdCalV2.Customer.CustomerSearchEditor();
			this.btnOpenSelected = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// customerSearchEditor1
			// 
			this.customerSearchEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customerSearchEditor1.Location = new System.Drawing.Point(0, 95);
			this.customerSearchEditor1.Name = "customerSearchEditor1";
			this.customerSearchEditor1.Size = new System.Drawing.Size(664, 374);
			this.customerSearchEditor1.TabIndex = 3;
			// 
			// btnOpenSelected
			// 
			this.btnOpenSelected.Location = new System.Drawing.Point(-100, -100);
			this.btnOpenSelected.Name = "btnOpenSelected";
			this.btnOpenSelected.Size = new System.Drawing.Size(10, 10);
			this.btnOpenSelected.TabStop = false;
			this.btnOpenSelected.Click += new System.EventHandler(this.btnOpenSelected_Click);
			// 
			// CustomerAdmin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(664, 485);
			this.Controls.Add(this.customerSearchEditor1);
			this.Controls.Add(this.btnOpenSelected);
			this.Name = "CustomerAdmin";
			this.Controls.SetChildIndex(this.customerSearchEditor1, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers
		private void OnRowSelected(object sender, RowEventArgs rce)
		{
			SetUIState(customerSearchEditor1);
		}

		private void OnRowUnSelected(object sender, EventArgs rce)
		{
			SetUIState(customerSearchEditor1);
		}

		private void btnOpenSelected_Click(object sender, EventArgs e)
		{
			// Fires through the accept button when Enter is pressed, so it behaves as an Open of
			// the current row.
			RaiseOpenRowEvent();
		}
		#endregion

		#region DialogAccess
		protected override string GetAskDeleteCaption()
		{
			return ResUtil.GetResourceString("askDeleteCustomerCaption", ResMgrFactory.GetResMgr(ResMgrFactory.Customer));
		}

		protected override string GetAskDeleteText()
		{
			// The resource text is a format string whose {0} receives the editor's GetInfoText().
			return String.Format(ResUtil.GetResourceString("askDeleteCustomerText", ResMgrFactory.GetResMgr(ResMgrFactory.Customer)),
				customerSearchEditor1.GetInfoText());
		}
		#endregion
	}
}
