using System;
using System.Resources;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Util;
using log4net;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// The customer list behind CustomerSearchEditor: DoSearch fills it with the customers whose
	/// name or phone number starts with the search text, all of them or only the resource's. In a
	/// booking (IsApptCustList) picking a customer raises CustomerRowSelected; in the customer
	/// register the list takes the register's New, Open and Delete and opens the customer card.
	/// </summary>
	public class CustomerCollectionEditor : CollectionEditor
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(CustomerCollectionEditor));

		public event RowSelectedHandler CustomerRowSelected;

		private int maxCustomerRowCount = 0;
		private bool isApptCustList = false;
		private bool showResCustOnly = false;
		private ResourceRow resource = null;
		private SelectClientMode selectMode = SelectClientMode.DblClickSelect;
		private string searchText = "";

		public CustomerCollectionEditor()
		{
			SetLocalization(ResMgrFactory.GetResMgr(ResMgrFactory.Customer));
			lvCollection.Click += new EventHandler(lvCollection_Click);
		}

		#region Properties

		/// <summary>
		/// A search matching more customers than this lists none; 0 lists every match.
		/// </summary>
		public int MaxCustomerRowCount
		{
			get { return maxCustomerRowCount; }
			set { maxCustomerRowCount = value; }
		}

		public bool IsApptCustList
		{
			get { return isApptCustList; }
			set { isApptCustList = value; }
		}

		public bool ShowResCustOnly
		{
			get { return showResCustOnly; }
			set { showResCustOnly = value; }
		}

		public ResourceRow Resource
		{
			get { return resource; }
			set { resource = value; }
		}

		public SelectClientMode SelectMode
		{
			get { return selectMode; }
			set { selectMode = value; }
		}

		public bool IsEmpty
		{
			get { return lvCollection.Items.Count == 0; }
		}

		#endregion

		public void DoSearch(string text)
		{
			searchText = text;
			LoadData();
		}

		public string GetSelectedCustomerName()
		{
			CustomerRow cust = (CustomerRow)GetSelectedRow();
			if (cust == null)
			{
				return "";
			}
			return cust.NameProperCase;
		}

		protected override void InitGridColumns()
		{
			ResourceManager mgr = ResMgrFactory.GetResMgr(ResMgrFactory.Customer);
			lvCollection.ClearColumns();
			lvCollection.AddColumn(ResUtil.GetResourceString("CustomerNameCol", mgr));
			lvCollection.AddColumn(ResUtil.GetResourceString("CustomerMobileCol", mgr));
			lvCollection.AddColumn(ResUtil.GetResourceString("CustomerPhoneCol", mgr));
		}

		protected override void FillList()
		{
			lvCollection.BeginUpdate();
			ClearList();
			try
			{
				if (searchText.Length == 0)
				{
					return;
				}
				using (AdCalDb db = new AdCalDb())
				{
					bool forResource = showResCustOnly && resource != null;
					int count = forResource
						? db.CustomerCollection.GetResourceCustomersRowCount(searchText, resource.ResId)
						: db.CustomerCollection.GetAllCustomersRowCount(searchText);
					if (maxCustomerRowCount > 0 && count > maxCustomerRowCount)
					{
						return;
					}
					CustomerRow[] rows = forResource
						? db.CustomerCollection.GetResourceCustomers(searchText, resource.ResId)
						: db.CustomerCollection.GetAllCustomers(searchText);
					foreach (CustomerRow row in rows)
					{
						ListViewItem item = new ListViewItem(row.NameProperCase);
						item.Tag = row;
						item.SubItems.Add(row.MobilePhone);
						item.SubItems.Add(row.HomePhone);
						lvCollection.Items.Add(item);
					}
					lvCollection.SizeColumns();
				}
			}
			catch (Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
			}
			finally
			{
				lvCollection.EndUpdate();
			}
		}

		/// <summary>
		/// A saved customer that is not in the list yet (a new one) is added and selected.
		/// </summary>
		protected override void UpdateInList(object row)
		{
			CustomerRow cust = (CustomerRow)row;
			ListViewItem item = lvCollection.GetListViewItem(cust);
			if (item == null)
			{
				item = new ListViewItem(new string[] { "", "", "" });
				item.Tag = cust;
				lvCollection.Items.Add(item);
			}
			item.SubItems[0].Text = cust.NameProperCase;
			item.SubItems[1].Text = cust.MobilePhone;
			item.SubItems[2].Text = cust.HomePhone;
			item.Selected = true;
		}

		#region Register: New, Open, Delete

		/// <summary>
		/// The register (an admin form around this list) is wired when the list is shown in it.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			IRaisesEditEvents admin = FindForm() as IRaisesEditEvents;
			if (!isApptCustList && adminEditor == null && admin != null)
			{
				SetAdminEditor(admin);
			}
		}

		/// <summary>
		/// A new customer gets the search text as name, unless it is a number, which becomes the
		/// mobile number; in a resource's register the customer is the resource's. The new row is
		/// listed and selected while its card is open, and taken out again unless it was saved.
		/// </summary>
		public override object AddNewRow()
		{
			CustomerRow cust = new CustomerRow();
			if (LorroDor.Util.IsNumeric(searchText))
			{
				cust.MobilePhone = searchText;
			}
			else
			{
				cust.NameProperCase = searchText;
			}
			if (showResCustOnly && resource != null)
			{
				cust.ResIdRef = resource.ResId;
			}
			ListViewItem item = new ListViewItem(new string[] { cust.NameProperCase, cust.MobilePhone, "" });
			item.Tag = cust;
			lvCollection.Items.Add(item);
			item.Selected = true;

			object saved = EditCustomer(cust);
			if (saved != cust)
			{
				lvCollection.Items.Remove(item);
			}
			return saved;
		}

		public override object OpenRow()
		{
			CustomerRow cust = (CustomerRow)GetSelectedRow();
			if (cust == null)
			{
				return null;
			}
			return EditCustomer(cust);
		}

		/// <summary>
		/// Deletes the selected customer and the customer's bookings.
		/// </summary>
		public override bool DeleteRow()
		{
			CustomerRow cust = (CustomerRow)GetSelectedRow();
			if (cust == null)
			{
				return true;
			}
			try
			{
				using (AdCalDb db = new AdCalDb())
				{
					db.CustomerCollection.Delete(cust);
				}
				RemoveSelectedRow();
				return true;
			}
			catch (Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
				return false;
			}
		}

		/// <summary>
		/// Null unless the card was saved. The saved row can be another customer than the one
		/// opened: the card offers the existing customer when the mobile number is taken.
		/// </summary>
		private object EditCustomer(CustomerRow cust)
		{
			using (CustomerEditForm dlg = new CustomerEditForm())
			{
				dlg.Row = cust;
				if (dlg.ShowDialog(FindForm()) == DialogResult.OK)
				{
					return dlg.Row;
				}
				return null;
			}
		}

		#endregion

		#region Picking a customer (booking)

		/// <summary>
		/// Double-click and Enter pick the customer in a booking and open the card in the register.
		/// </summary>
		protected override void EditSelectedRow()
		{
			if (isApptCustList)
			{
				if (selectMode == SelectClientMode.DblClickSelect)
				{
					RaiseCustomerRowSelected();
				}
			}
			else
			{
				base.EditSelectedRow();
			}
		}

		private void lvCollection_Click(object sender, EventArgs e)
		{
			if (isApptCustList && selectMode == SelectClientMode.ClickSelect)
			{
				RaiseCustomerRowSelected();
			}
		}

		private void RaiseCustomerRowSelected()
		{
			object row = GetSelectedRow();
			if (row != null && CustomerRowSelected != null)
			{
				CustomerRowSelected(this, new RowEventArgs(row));
			}
		}

		#endregion
	}
}
