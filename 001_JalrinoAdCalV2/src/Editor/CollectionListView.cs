/*
 * Configures a list view once, in the constructor: details view, full-row single selection,
 * ascending sort, no label editing, checkboxes or grid lines, and a bone-white background.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Editor
{
	public class CollectionListView : LorroDor.CustomControl.CListView
	{
		
		
		public CollectionListView()
		{
			InitList();
		}

		private void InitList()
		{
			this.View = View.Details;
			this.LabelEdit = false;
			this.AllowColumnReorder = false;
			this.CheckBoxes = false;
			this.FullRowSelect = true;
			this.GridLines = false;
			this.Sorting = SortOrder.Ascending;
			this.MultiSelect = false;
			this.HideSelection = true;
			this.HoverSelection = false;
			this.Scrollable = true;

			this.BackColor = CalendarColors.BoneWhite;

		}

		
	}
}
