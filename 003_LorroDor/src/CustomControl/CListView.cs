using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A list view over data rows: each item keeps its row in Tag, so the list can hand back the
	/// selected row, find the item that shows a row, and drop the selected rows.
	/// </summary>
	public class CListView : ListView
	{
		/// <summary>
		/// Width -2 sizes a column to its header text.
		/// </summary>
		private const int HeaderWidth = -2;

		public CListView()
		{
		}

		public void AddColumn(string header)
		{
			Columns.Add(header, HeaderWidth, HorizontalAlignment.Left);
		}

		public void ClearColumns()
		{
			Columns.Clear();
		}

		/// <summary>
		/// Shares the width of the list out evenly over the columns.
		/// </summary>
		public void SizeColumns()
		{
			if (Columns.Count == 0)
			{
				return;
			}
			int width = ClientSize.Width / Columns.Count;
			foreach (ColumnHeader column in Columns)
			{
				column.Width = width;
			}
		}

		/// <summary>
		/// The row of the first selected item, or null when nothing is selected.
		/// </summary>
		public object GetSelectedDataRow()
		{
			if (SelectedItems.Count == 0)
			{
				return null;
			}
			return SelectedItems[0].Tag;
		}

		/// <summary>
		/// The item whose row equals the given row (by the row's Equals), or null.
		/// </summary>
		public ListViewItem GetListViewItem(object row)
		{
			if (row == null)
			{
				return null;
			}
			foreach (ListViewItem item in Items)
			{
				if (item.Tag != null && row.Equals(item.Tag))
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Removes the selected items (and so their rows) from the list.
		/// </summary>
		public void DeleteSelectedRows()
		{
			BeginUpdate();
			try
			{
				ListViewItem[] selected = new ListViewItem[SelectedItems.Count];
				SelectedItems.CopyTo(selected, 0);
				foreach (ListViewItem item in selected)
				{
					Items.Remove(item);
				}
			}
			finally
			{
				EndUpdate();
			}
		}
	}
}
