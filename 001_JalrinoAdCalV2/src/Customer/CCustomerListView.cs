using System.Windows.Forms;
using LorroDor.CustomControl;

namespace Jalrino.AdCalV2.Customer
{
	/// <summary>
	/// Summary description for CCustomerListView.
	/// </summary>
	public class CCustomerListView : CListView
	{
		public CCustomerListView()
		{
			this.InitList();
		}

		private void InitList()
		{
			// Set the view to show details.
			base.View = View.Details;
			// Don't allow the user to edit item text.
			base.LabelEdit = false;
			// Don't allow the user to rearrange columns.
			base.AllowColumnReorder = false;
			// No check boxes.
			base.CheckBoxes = false;
			// Select the item and subitems when selection is made.
			base.FullRowSelect = true;
			// No grid lines.
			base.GridLines = false;
			// Sort the items in the list in ascending order.
			base.Sorting = SortOrder.Ascending;
			// Only allow select of one item at a time
			base.MultiSelect = false;
			// keep the selection visible when the list loses focus
			base.HideSelection = false;
			// don't select the line under the cursor
			base.HoverSelection = false;
			// allow weelmouse scrolling
			base.Scrollable = true;
		}
	}
}
