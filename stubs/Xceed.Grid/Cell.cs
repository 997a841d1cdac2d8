// Stand-in for Xceed Grid for .NET (Xceed.Grid.Cell, DataCell, CellList): the cells of the stand-in grid.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Xceed.Grid
{
	/// <summary>
	/// A cell: the value of its column's property on its row's bound object. A cell of a bound row
	/// also raises the handlers of the template row's cell of its column.
	/// </summary>
	public class Cell
	{
		private CellRow parentRow;
		private Column parentColumn;
		private Cell templateCell;
		private object readOnly = null;
		private Color foreColor = Color.Empty;
		private Color backColor = Color.Empty;

		public event ValueChangingEventHandler ValueChanging;
		public event EventHandler ReadOnlyChanged;

		internal Cell(CellRow parentRow, Column parentColumn, Cell templateCell)
		{
			this.parentRow = parentRow;
			this.parentColumn = parentColumn;
			this.templateCell = templateCell;
		}

		public CellRow ParentRow
		{
			get { return parentRow; }
		}

		public Column ParentColumn
		{
			get { return parentColumn; }
		}

		internal Cell TemplateCell
		{
			get { return templateCell; }
		}

		private object Source
		{
			get { return parentRow is DataRow ? ((DataRow)parentRow).Source : null; }
		}

		/// <summary>
		/// Setting a new value raises ValueChanging (before), then ValueChanged.
		/// </summary>
		public object Value
		{
			get
			{
				PropertyDescriptor property = parentColumn.Property;
				if (Source == null || property == null)
				{
					return null;
				}
				return property.GetValue(Source);
			}
			set
			{
				PropertyDescriptor property = parentColumn.Property;
				if (Source == null || property == null)
				{
					return;
				}
				object newValue = ConvertTo(value, property.PropertyType);
				if (Object.Equals(property.GetValue(Source), newValue))
				{
					return;
				}
				OnValueChanging(new ValueChangingEventArgs(newValue));
				property.SetValue(Source, newValue);
				parentRow.Grid.RefreshCell(this);
				OnValueChanged(EventArgs.Empty);
			}
		}

		private static object ConvertTo(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
			{
				return value;
			}
			if (value is string)
			{
				return TypeDescriptor.GetConverter(type).ConvertFromString((string)value);
			}
			return Convert.ChangeType(value, type);
		}

		/// <summary>
		/// Unless set on the cell, its column's ReadOnly. A change raises ReadOnlyChanged.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				if (readOnly != null)
				{
					return (bool)readOnly;
				}
				return parentColumn.ReadOnly;
			}
			set
			{
				bool old = ReadOnly;
				readOnly = value;
				if (old != value)
				{
					OnReadOnlyChanged(EventArgs.Empty);
				}
			}
		}

		public Color ForeColor
		{
			get { return foreColor; }
			set
			{
				foreColor = value;
				DataGridViewCell viewCell = ViewCell;
				if (viewCell != null)
				{
					viewCell.Style.ForeColor = value;
				}
			}
		}

		public Color BackColor
		{
			get { return backColor; }
			set
			{
				backColor = value;
				DataGridViewCell viewCell = ViewCell;
				if (viewCell != null)
				{
					viewCell.Style.BackColor = value;
				}
			}
		}

		public void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		public void ResetBackColor()
		{
			BackColor = Color.Empty;
		}

		private DataGridViewCell ViewCell
		{
			get { return Source == null ? null : parentRow.Grid.ViewCell(this); }
		}

		public bool IsBeingEdited
		{
			get
			{
				DataGridView view = parentRow.Grid.View;
				DataGridViewCell viewCell = ViewCell;
				return viewCell != null && view.IsCurrentCellInEditMode && view.CurrentCell == viewCell;
			}
		}

		/// <summary>
		/// Ends the edit of this cell: commit keeps the typed value (a value refused throws
		/// GridValidationException), else the old value comes back.
		/// </summary>
		public void LeaveEdit(bool commit)
		{
			if (!IsBeingEdited)
			{
				return;
			}
			DataGridView view = parentRow.Grid.View;
			if (!commit)
			{
				view.CancelEdit();
			}
			if (!view.EndEdit())
			{
				throw new GridValidationException("The value of " + parentColumn.FieldName + " is not valid.");
			}
		}

		/// <summary>
		/// Makes this the current cell and opens its editor.
		/// </summary>
		public void EnterEdit()
		{
			DataGridViewCell viewCell = ViewCell;
			if (viewCell == null || ReadOnly)
			{
				return;
			}
			DataGridView view = parentRow.Grid.View;
			if (view.CurrentCell != viewCell)
			{
				view.CurrentCell = viewCell;
			}
			view.BeginEdit(true);
		}

		internal void OnValueChanging(ValueChangingEventArgs e)
		{
			if (ValueChanging != null)
			{
				ValueChanging(this, e);
			}
			if (templateCell != null && templateCell.ValueChanging != null)
			{
				templateCell.ValueChanging(this, e);
			}
		}

		internal void OnReadOnlyChanged(EventArgs e)
		{
			if (ReadOnlyChanged != null)
			{
				ReadOnlyChanged(this, e);
			}
			if (templateCell != null && templateCell.ReadOnlyChanged != null)
			{
				templateCell.ReadOnlyChanged(this, e);
			}
		}

		internal virtual void OnValueChanged(EventArgs e)
		{
		}
	}

	/// <summary>
	/// The cell of a data row.
	/// </summary>
	public class DataCell : Cell
	{
		private bool allowDrop = false;

		public event CellValidationErrorEventHandler ValidationError;
		public event EventHandler ValueChanged;

		internal DataCell(CellRow parentRow, Column parentColumn, Cell templateCell)
			: base(parentRow, parentColumn, templateCell)
		{
		}

		/// <summary>
		/// Whether values may be dropped (or pasted) on the cell.
		/// </summary>
		public bool AllowDrop
		{
			get { return allowDrop; }
			set { allowDrop = value; }
		}

		internal void OnValidationError(CellValidationErrorEventArgs e)
		{
			if (ValidationError != null)
			{
				ValidationError(this, e);
			}
			DataCell template = TemplateCell as DataCell;
			if (template != null && template.ValidationError != null)
			{
				template.ValidationError(this, e);
			}
		}

		internal override void OnValueChanged(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
			DataCell template = TemplateCell as DataCell;
			if (template != null && template.ValueChanged != null)
			{
				template.ValueChanged(this, e);
			}
		}
	}

	public class CellList : IEnumerable
	{
		private ArrayList list = new ArrayList();

		internal CellList()
		{
		}

		public int Count
		{
			get { return list.Count; }
		}

		public Cell this[int index]
		{
			get { return (Cell)list[index]; }
		}

		public Cell this[string fieldName]
		{
			get
			{
				foreach (Cell cell in list)
				{
					if (cell.ParentColumn.FieldName == fieldName)
					{
						return cell;
					}
				}
				throw new ArgumentException("No column " + fieldName, "fieldName");
			}
		}

		internal void Add(Cell cell)
		{
			list.Add(cell);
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
