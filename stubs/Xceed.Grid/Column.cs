// Stand-in for Xceed Grid for .NET (Xceed.Grid.Column, ColumnList): the columns of the stand-in grid.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Xceed.Grid
{
	/// <summary>
	/// A grid column showing the property FieldName of the bound rows.
	/// </summary>
	public class Column
	{
		private string fieldName;
		private string title;
		private bool visible = true;
		private int width = 75;
		private object readOnly = null;
		private string formatSpecifier = null;
		private GridControl grid;
		private DataGridViewColumn viewColumn;
		internal PropertyDescriptor Property;

		public Column(string fieldName)
		{
			this.fieldName = fieldName;
			this.title = fieldName;
		}

		public string FieldName
		{
			get { return fieldName; }
		}

		public string Title
		{
			get { return title; }
			set
			{
				title = value;
				if (viewColumn != null)
				{
					viewColumn.HeaderText = value;
				}
			}
		}

		public bool Visible
		{
			get { return visible; }
			set
			{
				visible = value;
				if (viewColumn != null)
				{
					viewColumn.Visible = value;
				}
			}
		}

		public int Width
		{
			get { return viewColumn != null ? viewColumn.Width : width; }
			set
			{
				width = value;
				if (viewColumn != null)
				{
					viewColumn.Width = value;
				}
			}
		}

		/// <summary>
		/// Unless set, the grid's ReadOnly.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				if (readOnly != null)
				{
					return (bool)readOnly;
				}
				return grid != null && grid.ReadOnly;
			}
			set { readOnly = value; }
		}

		/// <summary>
		/// A .NET format string for the shown values, e.g. "d" for a short date.
		/// </summary>
		public string FormatSpecifier
		{
			get { return formatSpecifier; }
			set { formatSpecifier = value; }
		}

		/// <summary>
		/// The position of the column in the grid, as in Cells[int].
		/// </summary>
		public int Index
		{
			get { return grid == null ? -1 : grid.Columns.IndexOf(this); }
		}

		internal GridControl Grid
		{
			get { return grid; }
			set { grid = value; }
		}

		internal DataGridViewColumn ViewColumn
		{
			get { return viewColumn; }
			set { viewColumn = value; }
		}
	}

	public class ColumnList : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private GridControl grid;

		internal ColumnList(GridControl grid)
		{
			this.grid = grid;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public Column this[int index]
		{
			get { return (Column)list[index]; }
		}

		public Column this[string fieldName]
		{
			get
			{
				foreach (Column column in list)
				{
					if (column.FieldName == fieldName)
					{
						return column;
					}
				}
				return null;
			}
		}

		public void Add(Column column)
		{
			column.Grid = grid;
			list.Add(column);
			grid.DataRowTemplate.AddCell(column);
		}

		public void Clear()
		{
			list.Clear();
			grid.DataRowTemplate.ClearCells();
		}

		public int IndexOf(Column column)
		{
			return list.IndexOf(column);
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
