/*
 * A customer search control: a search box and a "new customer" button sit above an embedded
 * CustomerCollectionEditor, which runs the searches and shows the rows. Each text change is
 * trimmed and passed to the inner editor's DoSearch. The three row events of the inner editor are
 * re-raised from this control, so hosts subscribe here. Most properties and the ISupportsEdit
 * members pass straight through to the inner editor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Util;
using LorroDor;
using LorroDor.CustomControl;
using log4net;
namespace Jalrino.AdCalV2.Customer {
	public class CustomerSearchEditor : LocalizableEditor, ISupportsEdit {
		#region Private fields

		static readonly ILog logger = LogManager.GetLogger(typeof(CustomerSearchEditor));

		/// <summary>
		/// Handed to collEditor.MaxCustomerRowCount in the constructor.
		/// </summary>
		private const int MaxCustRowCount = 15;

		protected Jalrino.AdCalV2.Editor.Editor mediator;

		private System.Windows.Forms.Panel pnlTop;
		private CButton btnNewCustomer;
		private CTextBox txtSearch;
		private CLabel lblSearch;
		private CustomerCollectionEditor collEditor;
		private System.Windows.Forms.Panel pnlLeft;
		private System.Windows.Forms.Panel pnlRight;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Each event keeps its handlers in a private delegate field through explicit add/remove
		/// accessors. The matching Raise method null-checks the field, so raising with no
		/// subscribers does nothing.
		/// </summary>
		private event RowSelectedHandler rowSelected;
		public event RowSelectedHandler RowSelected {
			add { rowSelected = (RowSelectedHandler)Delegate.Combine(rowSelected, value); }
			remove { rowSelected = (RowSelectedHandler)Delegate.Remove(rowSelected, value); }
		}

		private event RowUnSelectedHandler rowUnSelected;
		public event RowUnSelectedHandler RowUnSelected {
			add { rowUnSelected = (RowUnSelectedHandler)Delegate.Combine(rowUnSelected, value); }
			remove { rowUnSelected = (RowUnSelectedHandler)Delegate.Remove(rowUnSelected, value); }
		}

		private event RowSelectedHandler customerRowSelected;
		public event RowSelectedHandler CustomerRowSelected {
			add { customerRowSelected = (RowSelectedHandler)Delegate.Combine(customerRowSelected, value); }
			remove { customerRowSelected = (RowSelectedHandler)Delegate.Remove(customerRowSelected, value); }
		}

		#endregion
		#region Constructor

		public CustomerSearchEditor() {
			InitializeComponent();
			SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Appointment));
			// These are set after InitializeComponent, which sets TextBoxStyle to Normal.
			// Reversing the order would leave the box in Normal style.
			this.txtSearch.BlockSqlChars = true;
			this.txtSearch.TextBoxStyle = TextBoxStyles.LowerCase;
			this.txtSearch.KeyDown += new KeyEventHandler(txtSearch_KeyDown);
			this.txtSearch.TextChanged += new EventHandler(txtSearch_TextChanged);
			this.btnNewCustomer.Click += new EventHandler(btnNewCustomer_Click);
			// Forwarding: each inner event calls the matching Raise method, with this control as
			// the sender.
			this.collEditor.RowSelected += new RowSelectedHandler(collEditor_RowSelected);
			this.collEditor.RowUnSelected += new RowUnSelectedHandler(collEditor_RowUnSelected);
			this.collEditor.CustomerRowSelected += new RowSelectedHandler(collEditor_CustomerRowSelected);
			this.collEditor.MaxCustomerRowCount = MaxCustRowCount;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// pnlTop is docked at the top, and the two 8-pixel side panels make gutters. collEditor is
		/// added first, so it fills whatever space the docked panels leave.
		/// </summary>
		private void InitializeComponent() {
			this.pnlTop = new System.Windows.Forms.Panel();
			this.btnNewCustomer = new CButton();
			this.txtSearch = new CTextBox();
			this.lblSearch = new CLabel();
			this.collEditor = new CustomerCollectionEditor();
			this.pnlLeft = new System.Windows.Forms.Panel();
			this.pnlRight = new System.Windows.Forms.Panel();
			this.pnlTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.Controls.Add(this.btnNewCustomer);
			this.pnlTop.Controls.Add(this.txtSearch);
			this.pnlTop.Controls.Add(this.lblSearch);
			this.pnlTop.Dock = DockStyle.Top;
			this.pnlTop.Location = new Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Size = new Size(328, 63);
			this.pnlTop.TabIndex = 0;
			// 
			// btnNewCustomer
			// 
			this.btnNewCustomer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnNewCustomer.FlatStyle = FlatStyle.System;
			this.btnNewCustomer.Location = new Point(245, 27);
			this.btnNewCustomer.Name = "btnNewCustomer";
			this.btnNewCustomer.Size = new Size(75, 24);
			this.btnNewCustomer.TabIndex = 9;
			this.btnNewCustomer.TabStop = false;
			this.btnNewCustomer.Text = "Ny kund";
			// 
			// txtSearch
			// 
			this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtSearch.Location = new Point(8, 28);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new Size(231, 20);
			this.txtSearch.TabIndex = 8;
			this.txtSearch.Text = "";
			this.txtSearch.TextBoxStyle = TextBoxStyles.Normal;
			// 
			// lblSearch
			// 
			this.lblSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblSearch.Location = new Point(8, 12);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new Size(227, 17);
			this.lblSearch.TabIndex = 10;
			this.lblSearch.Text = "Sök:";
			// 
			// collEditor
			// 
			this.collEditor.Dock = DockStyle.Fill;
			this.collEditor.IsApptCustList = false;
			this.collEditor.Location = new Point(8, 63);
			this.collEditor.Name = "collEditor";
			this.collEditor.Size = new Size(312, 346);
			this.collEditor.TabIndex = 1;
			// 
			// pnlLeft
			// 
			this.pnlLeft.Dock = DockStyle.Left;
			this.pnlLeft.Location = new Point(0, 63);
			this.pnlLeft.Name = "pnlLeft";
			this.pnlLeft.Size = new Size(8, 346);
			this.pnlLeft.TabIndex = 2;
			// 
			// pnlRight
			// 
			this.pnlRight.Dock = DockStyle.Right;
			this.pnlRight.Location = new Point(320, 63);
			this.pnlRight.Name = "pnlRight";
			this.pnlRight.Size = new Size(8, 346);
			this.pnlRight.TabIndex = 3;
			// 
			// CustomerSearchEditor
			// 
			this.Controls.Add(this.collEditor);
			this.Controls.Add(this.pnlRight);
			this.Controls.Add(this.pnlLeft);
			this.Controls.Add(this.pnlTop);
			this.Name = "CustomerSearchEditor";
			this.Size = new Size(328, 409);
			this.VisibleChanged += new EventHandler(this.CustomerSearchEditor_VisibleChanged);
			this.pnlTop.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		#region Properties

		public bool ShowResCustOnly {
			get { return this.collEditor.ShowResCustOnly; }
			set { this.collEditor.ShowResCustOnly = value; }
		}

		public ResourceRow Resource {
			get { return this.collEditor.Resource; }
			set { this.collEditor.Resource = value; }
		}

		public bool IsApptCustList {
			get { return this.collEditor.IsApptCustList; }
			set { this.collEditor.IsApptCustList = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectClientMode SelectMode {
			set { this.collEditor.SelectMode = value; }
			get { return this.collEditor.SelectMode; }
		}

		private bool newBtnVisible;
		public bool NewBtnVisible {
			get { return this.newBtnVisible; }
			set {
				this.newBtnVisible = value;
				if(this.newBtnVisible) {
					this.btnNewCustomer.Visible = true;
					SizeSearchField();
				} else {
					this.btnNewCustomer.Visible = false;
					SizeSearchField();
				}
			}
		}

		/// <summary>
		/// With the 328-pixel default width and the button shown, the width is 328-98=230. The box
		/// then runs from x=8 to 238, just clear of the button at x=245. With the button hidden it
		/// is 328-16=312, which leaves an 8-pixel margin on each side.
		/// </summary>
		private void SizeSearchField() {
			this.txtSearch.Location = new Point(8, 28);
			// The field, not the button's Visible, which stays false while the parent is hidden.
			if(this.newBtnVisible) {
				this.txtSearch.Width = this.pnlTop.Width - 98;
			} else {
				this.txtSearch.Width = this.pnlTop.Width - 16;
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Runs on every keystroke, and also when ClearSearch or code sets the text. An empty box
		/// therefore searches with an empty string.
		/// </summary>
		private void txtSearch_TextChanged(object sender, System.EventArgs e) {
			this.collEditor.DoSearch(this.txtSearch.Text.Trim());
		}

		public void RaiseSelectedEvent(object row) {
			if(rowSelected != null) {
				rowSelected(this, new RowEventArgs(row));
			}
		}

		public void RaiseUnSelectedEvent() {
			if(rowUnSelected != null) {
				rowUnSelected(this, EventArgs.Empty);
			}
		}

		public void RaiseCustomerRowSelectEvent(object row) {
			if(this.customerRowSelected != null) {
				this.customerRowSelected(this, new RowEventArgs(row));
			}
		}

		private void btnNewCustomer_Click(object sender, System.EventArgs e) {
			CustomerRow cr = new CustomerRow();
			// Numeric text is not copied into the name. Any other text becomes the new row's
			// NameProperCase. The row is raised through CustomerRowSelected, not saved here.
			if(!LorroDor.Util.IsNumeric(this.txtSearch.Text)) {
				cr.NameProperCase = this.txtSearch.Text.Trim();
			}
			this.RaiseCustomerRowSelectEvent(cr);
		}

		/// <summary>
		/// Not hooked up; focus is set from VisibleChanged instead.
		/// </summary>
		private void CustomerSearchEditor_Load(object sender, EventArgs e) {
			this.txtSearch.Select();
		}

		/// <summary>
		/// Setting the text fires TextChanged, so the list is searched again with an empty string.
		/// </summary>
		public void ClearSearch() {
			this.txtSearch.Text = "";
		}
		#endregion
		#region ISupportsEdit implementation
		public EditState GetState() {
			return this.collEditor.GetState();
		}

		public string GetInfoText() {
			return this.collEditor.GetSelectedCustomerName();
		}

		public string GetDescriptionText() {
			string currentResourceText;

			// The resource's ShortName appears only when ShowResCustOnly is true and a Resource is
			// set. Otherwise the text names all customers.
			if(ShowResCustOnly && Resource!=null) {
				currentResourceText = "Kundregister [" + Resource.ShortName + "]";
			} else {
				currentResourceText = "Kundregister [Alla]";
			}
			return currentResourceText;
		}

		/// <summary>
		/// These explicit interface members let the edit framework show or hide the control through
		/// ISupportsEdit.
		/// </summary>
		void ISupportsEdit.Show() {
			this.Show();
		}

		void ISupportsEdit.Hide() {
			this.Hide();
		}

		#endregion

		/// <summary>
		/// Puts the caret in the search box each time the control becomes visible.
		/// </summary>
		private void CustomerSearchEditor_VisibleChanged(object sender, System.EventArgs e) {
			if(Visible) {
				this.txtSearch.Select();
			}
		}

		private void collEditor_RowSelected(object sender, RowEventArgs rce) {
			RaiseSelectedEvent(rce.Row);
		}

		private void collEditor_RowUnSelected(object sender, EventArgs rce) {
			RaiseUnSelectedEvent();
		}

		private void collEditor_CustomerRowSelected(object sender, RowEventArgs rce) {
			RaiseCustomerRowSelectEvent(rce.Row);
		}

		/// <summary>
		/// Insert does the same as clicking the new-customer button. Enter does nothing while the
		/// list is empty.
		/// </summary>
		private void txtSearch_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode.Equals(Keys.Insert))
            {
				btnNewCustomer_Click(this, EventArgs.Empty);
            }
            else if (e.KeyCode.Equals(Keys.Enter))
            {
                if (!collEditor.IsEmpty)
                {
                    // Moves focus forward to the next control before the form's AcceptButton is
                    // clicked.
                    this.ProcessTabKey(true);
                    // fire enter which will select default button (save).
                    this.FindForm().AcceptButton.PerformClick();
                }
            }
		}
	}
}
