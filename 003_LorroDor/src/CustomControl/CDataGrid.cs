using System;
using System.Collections;
using System.Windows.Forms;
using Xceed.Grid;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// The work-schedule grid: columns by field name (read-only or editable, dates, times typed as
	/// HH:mm, hidden ones), and copy/paste of whole rows.
	/// </summary>
	public class CDataGrid : GridControl
	{
		public delegate void KeyUpLastNumberInTimeColumnHandler(object timeCell, EventArgs e);

		/// <summary>
		/// Raised when the last digit of a time (HH:mm) has been typed in a time cell; the sender is the cell.
		/// </summary>
		public event KeyUpLastNumberInTimeColumnHandler KeyUpLastNumberInTimeColumn;

		private const int TimeLength = 5;

		private ArrayList timeColumns = new ArrayList();
		private ArrayList copiedValues = null;
		private int pasteStartIndex = -1;
		private TextBox timeEditor = null;

		public CDataGrid()
		{
			GridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(GridView_EditingControlShowing);
		}

		public void ClearColumns()
		{
			Columns.Clear();
			timeColumns.Clear();
		}

		/// <param name="readOnly">true for a column no one edits (a cell may still set its own ReadOnly)</param>
		public void AddColumn(string fieldName, string title, bool readOnly)
		{
			Column column = new Column(fieldName);
			column.Title = title;
			column.ReadOnly = readOnly;
			Columns.Add(column);
		}

		/// <summary>
		/// A read-only column showing a short date.
		/// </summary>
		public void AddDateColumn(string fieldName, string title)
		{
			AddColumn(fieldName, title, true);
			Columns[fieldName].FormatSpecifier = "d";
		}

		/// <summary>
		/// An editable column of times typed as HH:mm (the colon comes by itself).
		/// </summary>
		public void AddTimeColumn(string fieldName, string title)
		{
			AddColumn(fieldName, title, false);
			timeColumns.Add(fieldName);
		}

		public void AddHiddenColumn(string fieldName)
		{
			AddColumn(fieldName, fieldName, true);
			Columns[fieldName].Visible = false;
		}

		/// <summary>
		/// Empties the grid; the columns and the handlers of the row template stay.
		/// </summary>
		public void ResetGrid()
		{
			SetDataBinding(null, "");
			copiedValues = null;
		}

		/// <summary>
		/// Keeps the values of the selected rows' visible cells that can be edited, for PasteRows.
		/// False when no row is selected.
		/// </summary>
		public bool CopySelectedRows()
		{
			DataRowList selected = SelectedRows;
			if (selected.Count == 0)
			{
				return false;
			}
			copiedValues = new ArrayList();
			foreach (DataRow row in selected)
			{
				Hashtable values = new Hashtable();
				foreach (Cell cell in row.Cells)
				{
					if (cell.ParentColumn.Visible && !cell.ReadOnly)
					{
						values[cell.ParentColumn.Index] = cell.Value;
					}
				}
				copiedValues.Add(values);
			}
			pasteStartIndex = selected[selected.Count - 1].Index + 1;
			return true;
		}

		/// <summary>
		/// Pastes the copied rows onto the rows after them: once, or again and again to the last
		/// row (wholeYear). The values are set in column order through the cells, so the cells'
		/// events run as if typed.
		/// </summary>
		public void PasteRows(bool wholeYear)
		{
			if (copiedValues == null || copiedValues.Count == 0)
			{
				return;
			}
			int target = pasteStartIndex;
			do
			{
				foreach (Hashtable values in copiedValues)
				{
					if (target >= DataRows.Count)
					{
						return;
					}
					DataRow row = DataRows[target++];
					for (int i = 0; i < row.Cells.Count; i++)
					{
						if (values.ContainsKey(i))
						{
							row.Cells[i].Value = values[i];
						}
					}
				}
			}
			while (wholeYear);
		}

		private bool IsTimeCell(Cell cell)
		{
			return cell != null && timeColumns.Contains(cell.ParentColumn.FieldName);
		}

		private void GridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			TextBox editor = e.Control as TextBox;
			if (editor == null)
			{
				return;
			}
			if (editor != timeEditor)
			{
				// the view uses one editor for all text cells
				editor.KeyPress += new KeyPressEventHandler(timeEditor_KeyPress);
				editor.KeyUp += new KeyEventHandler(timeEditor_KeyUp);
				timeEditor = editor;
			}
			editor.MaxLength = IsTimeCell(CurrentCell) ? TimeLength : 32767;
		}

		private void timeEditor_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextBox editor = (TextBox)sender;
			// a typed colon is taken where the text has none yet (after two digits the cell has added it)
			bool colonTaken = e.KeyChar == ':' && editor.Text.Remove(editor.SelectionStart, editor.SelectionLength).IndexOf(':') < 0;
			if (IsTimeCell(CurrentCell) && !Char.IsControl(e.KeyChar) && !Char.IsDigit(e.KeyChar) && !colonTaken)
			{
				e.Handled = true;
			}
		}

		private void timeEditor_KeyUp(object sender, KeyEventArgs e)
		{
			Cell cell = CurrentCell;
			TextBox editor = (TextBox)sender;
			if (!IsTimeCell(cell) || !Char.IsDigit((char)e.KeyValue) && !(e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
			{
				return;
			}
			if (editor.SelectionStart != editor.TextLength)
			{
				return;
			}
			string text = editor.Text;
			if (text.Length == 2 && text.IndexOf(':') < 0)
			{
				editor.AppendText(":");
			}
			else if (text.Length == TimeLength && text[2] == ':' && KeyUpLastNumberInTimeColumn != null)
			{
				KeyUpLastNumberInTimeColumn(cell, EventArgs.Empty);
			}
		}
	}
}
