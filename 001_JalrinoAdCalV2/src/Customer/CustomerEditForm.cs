/*
 * Modal customer card whose Row is the embedded CustomerRowEditor's row. The editor's RowModified
 * is forwarded to the base form, and OK validates, saves and then closes the form with
 * DialogResult.OK.
 */
using Jalrino.AdCalV2.Admin;
using Jalrino.AdCalV2.Editor;
using System.Windows.Forms;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// Modal customer card: the customer's details and booking history, edited and saved by the
	/// embedded row editor.
	/// </summary>
	public class CustomerEditForm : EditForm
	{
		private CustomerRowEditor customerRowEditor1;

		public override object Row
		{
			get { return customerRowEditor1.Row; }
			set { customerRowEditor1.Row = value; }
		}

		private System.ComponentModel.IContainer components = null;

		public CustomerEditForm()
		{
			InitializeComponent();
			// Routes edits made in the editor to the base form's OnRowModified handler.
			customerRowEditor1.RowModified += new RowModifiedHandler(OnRowModified);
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
		private void InitializeComponent() {
			this.customerRowEditor1 = new Jalrino.AdCalV2.Customer.CustomerRowEditor();
			this.SuspendLayout();
			// 
			// customerRowEditor1
			// 
			this.customerRowEditor1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.customerRowEditor1.Location = new System.Drawing.Point(0, 0);
			this.customerRowEditor1.Name = "customerRowEditor1";
			this.customerRowEditor1.Size = new System.Drawing.Size(456, 560);
			this.customerRowEditor1.TabIndex = 3;
			this.customerRowEditor1.TabStop = false;
			// 
			// CustomerEditForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(456, 605);
			this.Controls.Add(this.customerRowEditor1);
			this.Name = "CustomerEditForm";
			this.Text = "";
			this.Controls.SetChildIndex(this.customerRowEditor1, 0);
			this.ResumeLayout(false);
		}
		#endregion

		#region Abstract overrides
		protected override void OnOkClicked()
		{
			// Validation runs before saving, so SaveRow only sees checked fields. A failed check
			// puts focus back on the first field, a failed save leaves focus where it is, and both
			// set cancelClose.
			if (customerRowEditor1.ValidateFields())
			{
				if (customerRowEditor1.SaveRow())
				{
					// Cleared first: Mono closes a modal form as soon as DialogResult is set, and the
					// closing asks to save while isModified is set.
					isModified = false;
					DialogResult = DialogResult.OK;
					Close();
				}
				else
				{
					cancelClose = true;
				}
			}
			else
			{
				SetFocusOnEditor();
				cancelClose = true;
			}
		}

		protected override string GetCaptionText()
		{
			return customerRowEditor1.GetCaptionText();
		}

		protected override void SetFocusOnEditor()
		{
			customerRowEditor1.SetFocusOnFirstField();
		}
		#endregion
	}
}
