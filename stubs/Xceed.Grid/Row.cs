// Stand-in for Xceed Grid for .NET (Xceed.Grid.CellRow, DataRow, DataRowList): the rows of the stand-in grid.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid
{
	public class CellRow
	{
		private GridControl grid;
		private CellList cells = new CellList();
		private Color foreColor = Color.Empty;

		internal CellRow(GridControl grid)
		{
			this.grid = grid;
		}

		public CellList Cells
		{
			get { return cells; }
		}

		internal GridControl Grid
		{
			get { return grid; }
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				DataGridViewRow viewRow = grid.ViewRow(this);
				if (viewRow != null)
				{
					viewRow.DefaultCellStyle.ForeColor = value;
				}
			}
		}

		public void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}
	}

	/// <summary>
	/// A row bound to one object of the grid's list; the template row (no object) holds the event
	/// handlers of every row. Values the user changes are committed by EndEdit (or on leaving the
	/// row), after EndingEdit, which may cancel.
	/// </summary>
	public class DataRow : CellRow
	{
		private object source;
		private int index = -1;
		private bool isDirty = false;

		public event CancelEventHandler EndingEdit;

		internal DataRow(GridControl grid, object source) : base(grid)
		{
			this.source = source;
			if (source != null)
			{
				DataRow template = grid.DataRowTemplate;
				foreach (Cell templateCell in template.Cells)
				{
					Cells.Add(new DataCell(this, templateCell.ParentColumn, templateCell));
				}
			}
		}

		internal object Source
		{
			get { return source; }
		}

		/// <summary>
		/// The position of the row in DataRows (-1 for the template).
		/// </summary>
		public int Index
		{
			get { return index; }
			internal set { index = value; }
		}

		internal bool IsDirty
		{
			get { return isDirty; }
			set
			{
				if (value && !isDirty && source is IEditableObject)
				{
					((IEditableObject)source).BeginEdit();
				}
				isDirty = value;
			}
		}

		internal void AddCell(Column column)
		{
			Cells.Add(new DataCell(this, column, null));
		}

		internal void ClearCells()
		{
			Cells.Clear();
		}

		/// <summary>
		/// Commits the values the user changed in this row, unless EndingEdit cancels.
		/// </summary>
		public void EndEdit()
		{
			CommitEdit();
		}

		internal bool CommitEdit()
		{
			if (!isDirty)
			{
				return true;
			}
			CancelEventArgs e = new CancelEventArgs();
			if (EndingEdit != null)
			{
				EndingEdit(this, e);
			}
			DataRow template = Grid.DataRowTemplate;
			if (template != this && template.EndingEdit != null)
			{
				template.EndingEdit(this, e);
			}
			if (e.Cancel)
			{
				return false;
			}
			isDirty = false;
			if (source is IEditableObject)
			{
				((IEditableObject)source).EndEdit();
			}
			return true;
		}
	}

	public class DataRowList : IEnumerable
	{
		private ArrayList list = new ArrayList();

		internal DataRowList()
		{
		}

		public int Count
		{
			get { return list.Count; }
		}

		public DataRow this[int index]
		{
			get { return (DataRow)list[index]; }
		}

		internal void Add(DataRow row)
		{
			list.Add(row);
		}

		internal void Clear()
		{
			list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
