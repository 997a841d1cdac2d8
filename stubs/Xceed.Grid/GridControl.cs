// Stand-in for Xceed Grid for .NET (Xceed.Grid.GridControl), which can't be had here: a data-bound
// grid on a WinForms DataGridView, with the members the calendar's work-schedule grid uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Xceed.Grid
{
	/// <summary>
	/// A grid of data rows bound to a list. The cells of DataRowTemplate carry the event handlers
	/// for every bound row: a bound cell raises them with itself as sender.
	/// </summary>
	public class GridControl : Control
	{
		private DataGridView view;
		private ColumnList columns;
		private DataRow dataRowTemplate;
		private DataRowList dataRows = new DataRowList();
		private bool readOnly = false;
		private bool filling = false;
		private int currentRowIndex = -1;
		private int invalidRowIndex = -1;

		public event AddingDataRowEventHandler AddingDataRow;

		public GridControl()
		{
			columns = new ColumnList(this);
			dataRowTemplate = new DataRow(this, null);
			view = new DataGridView();
			view.Dock = DockStyle.Fill;
			view.AllowUserToAddRows = false;
			view.AllowUserToDeleteRows = false;
			view.AllowUserToResizeRows = false;
			view.AutoGenerateColumns = false;
			view.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
			view.MultiSelect = true;
			view.RowHeadersWidth = 24;
			view.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
			view.CellBeginEdit += new DataGridViewCellCancelEventHandler(view_CellBeginEdit);
			view.CellValidating += new DataGridViewCellValidatingEventHandler(view_CellValidating);
			view.CellEndEdit += new DataGridViewCellEventHandler(view_CellEndEdit);
			view.CellClick += new DataGridViewCellEventHandler(view_CellClick);
			view.KeyDown += new KeyEventHandler(view_KeyDown);
			view.RowValidating += new DataGridViewCellCancelEventHandler(view_RowValidating);
			view.CurrentCellChanged += new EventHandler(view_CurrentCellChanged);
			Controls.Add(view);
		}

		/// <summary>
		/// The DataGridView that shows the grid.
		/// </summary>
		protected DataGridView GridView
		{
			get { return view; }
		}

		public ColumnList Columns
		{
			get { return columns; }
		}

		public DataRow DataRowTemplate
		{
			get { return dataRowTemplate; }
		}

		public DataRowList DataRows
		{
			get { return dataRows; }
		}

		/// <summary>
		/// The rows selected (by their row headers), in grid order.
		/// </summary>
		public DataRowList SelectedRows
		{
			get
			{
				ArrayList indexes = new ArrayList();
				foreach (DataGridViewRow viewRow in view.SelectedRows)
				{
					if (viewRow.Index >= 0 && viewRow.Index < dataRows.Count)
					{
						indexes.Add(viewRow.Index);
					}
				}
				indexes.Sort();
				DataRowList selected = new DataRowList();
				foreach (int index in indexes)
				{
					selected.Add(dataRows[index]);
				}
				return selected;
			}
		}

		/// <summary>
		/// Read-only for the columns (and cells) that do not set their own ReadOnly.
		/// </summary>
		public bool ReadOnly
		{
			get { return readOnly; }
			set { readOnly = value; }
		}

		public Cell CurrentCell
		{
			get
			{
				DataGridViewCell viewCell = view.CurrentCell;
				if (viewCell == null || viewCell.RowIndex < 0 || viewCell.RowIndex >= dataRows.Count)
				{
					return null;
				}
				return dataRows[viewCell.RowIndex].Cells[viewCell.ColumnIndex];
			}
			set
			{
				view.CurrentCell = value == null ? null : ViewCell(value);
			}
		}

		public void BeginInit()
		{
			((ISupportInitialize)view).BeginInit();
		}

		public void EndInit()
		{
			((ISupportInitialize)view).EndInit();
		}

		/// <summary>
		/// Shows the rows of the list (an IList or IListSource; null empties the grid). Each column
		/// shows the property named by its FieldName. AddingDataRow is raised for each row.
		/// </summary>
		public void SetDataBinding(object dataSource, string dataMember)
		{
			IList list = dataSource as IList;
			if (list == null && dataSource is IListSource)
			{
				list = ((IListSource)dataSource).GetList();
			}
			if (view.IsCurrentCellInEditMode)
			{
				view.CancelEdit();
			}
			filling = true;
			currentRowIndex = -1;
			try
			{
				view.Rows.Clear();
				dataRows.Clear();
				PropertyDescriptorCollection properties = list == null ? null : ListBindingHelper.GetListItemProperties(list);
				BuildViewColumns(properties);
				if (list == null || list.Count == 0)
				{
					return;
				}
				view.Rows.Add(list.Count);
				for (int i = 0; i < list.Count; i++)
				{
					DataRow row = new DataRow(this, list[i]);
					row.Index = i;
					dataRows.Add(row);
					foreach (Cell cell in row.Cells)
					{
						ViewCell(cell).Value = cell.Value;
					}
				}
				foreach (DataRow row in dataRows)
				{
					if (AddingDataRow != null)
					{
						AddingDataRow(this, new AddingDataRowEventArgs(row));
					}
				}
			}
			finally
			{
				filling = false;
			}
		}

		private void BuildViewColumns(PropertyDescriptorCollection properties)
		{
			view.Columns.Clear();
			foreach (Column column in columns)
			{
				column.Property = properties == null ? null : properties.Find(column.FieldName, false);
				DataGridViewColumn viewColumn;
				if (column.Property != null && column.Property.PropertyType == typeof(bool))
				{
					// toggled by the grid itself, so that ValueChanging comes before the change
					viewColumn = new DataGridViewCheckBoxColumn();
					viewColumn.ReadOnly = true;
				}
				else
				{
					viewColumn = new DataGridViewTextBoxColumn();
				}
				viewColumn.Name = column.FieldName;
				viewColumn.HeaderText = column.Title;
				viewColumn.Visible = column.Visible;
				viewColumn.Width = column.Width;
				viewColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
				if (column.FormatSpecifier != null)
				{
					viewColumn.DefaultCellStyle.Format = column.FormatSpecifier;
				}
				column.ViewColumn = viewColumn;
				view.Columns.Add(viewColumn);
			}
		}

		internal DataGridViewCell ViewCell(Cell cell)
		{
			DataRow row = (DataRow)cell.ParentRow;
			if (row.Index < 0 || row.Index >= view.Rows.Count)
			{
				return null;
			}
			return view.Rows[row.Index].Cells[cell.ParentColumn.Index];
		}

		internal DataGridViewRow ViewRow(CellRow row)
		{
			int index = ((DataRow)row).Index;
			return index < 0 || index >= view.Rows.Count ? null : view.Rows[index];
		}

		internal DataGridView View
		{
			get { return view; }
		}

		/// <summary>
		/// Shows the cell's current value again.
		/// </summary>
		internal void RefreshCell(Cell cell)
		{
			DataGridViewCell viewCell = ViewCell(cell);
			if (viewCell == null)
			{
				return;
			}
			bool wasFilling = filling;
			filling = true;
			try
			{
				viewCell.Value = cell.Value;
			}
			finally
			{
				filling = wasFilling;
			}
		}

		private Cell CellAt(int rowIndex, int columnIndex)
		{
			if (rowIndex < 0 || rowIndex >= dataRows.Count || columnIndex < 0 || columnIndex >= columns.Count)
			{
				return null;
			}
			return dataRows[rowIndex].Cells[columnIndex];
		}

		private void view_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell == null || cell.ReadOnly)
			{
				e.Cancel = true;
			}
		}

		private void view_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (filling || cell == null || !view.IsCurrentCellInEditMode)
			{
				return;
			}
			string shown = Convert.ToString(view.Rows[e.RowIndex].Cells[e.ColumnIndex].FormattedValue);
			if (Convert.ToString(e.FormattedValue) == shown)
			{
				return;
			}
			if (!SetByUser(cell, e.FormattedValue))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Sets a value the user gave. A value the row refuses raises ValidationError: with
		/// CancelEdit the old value comes back, else the user stays in the cell (false is returned).
		/// </summary>
		private bool SetByUser(Cell cell, object value)
		{
			try
			{
				cell.Value = value;
				((DataRow)cell.ParentRow).IsDirty = true;
				return true;
			}
			catch (Exception ex)
			{
				if (ex is System.Reflection.TargetInvocationException && ex.InnerException != null)
				{
					ex = ex.InnerException;
				}
				CellValidationErrorEventArgs args = new CellValidationErrorEventArgs(ex);
				((DataCell)cell).OnValidationError(args);
				if (args.CancelEdit)
				{
					view.CancelEdit();
					return true;
				}
				return false;
			}
		}

		private void view_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			Cell cell = CellAt(e.RowIndex, e.ColumnIndex);
			if (cell != null)
			{
				RefreshCell(cell);
			}
		}

		private void ToggleCheckBox(Cell cell)
		{
			if (cell != null && !cell.ReadOnly && cell.ParentColumn.ViewColumn is DataGridViewCheckBoxColumn)
			{
				SetByUser(cell, !(cell.Value is bool && (bool)cell.Value));
			}
		}

		private void view_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			ToggleCheckBox(CellAt(e.RowIndex, e.ColumnIndex));
		}

		private void view_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && !view.IsCurrentCellInEditMode && view.CurrentCell != null)
			{
				ToggleCheckBox(CellAt(view.CurrentCell.RowIndex, view.CurrentCell.ColumnIndex));
				e.Handled = true;
			}
		}

		private void view_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
		{
			if (filling || e.RowIndex < 0 || e.RowIndex >= dataRows.Count)
			{
				return;
			}
			if (!dataRows[e.RowIndex].CommitEdit())
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Commits the row left, where the view did not validate it (Mono's DataGridView raises no
		/// RowValidating on a click into another row); a row whose EndingEdit cancels is selected again.
		/// </summary>
		private void view_CurrentCellChanged(object sender, EventArgs e)
		{
			int previous = currentRowIndex;
			currentRowIndex = view.CurrentCell == null ? -1 : view.CurrentCell.RowIndex;
			if (filling || previous == currentRowIndex || previous < 0 || previous >= dataRows.Count)
			{
				return;
			}
			if (!dataRows[previous].CommitEdit() && invalidRowIndex < 0)
			{
				invalidRowIndex = previous;
				view.BeginInvoke(new MethodInvoker(ReturnToInvalidRow));
			}
		}

		private void ReturnToInvalidRow()
		{
			int index = invalidRowIndex;
			invalidRowIndex = -1;
			if (index >= 0 && index < view.Rows.Count && view.CurrentCell != null)
			{
				view.CurrentCell = view.Rows[index].Cells[view.CurrentCell.ColumnIndex];
			}
		}
	}
}
