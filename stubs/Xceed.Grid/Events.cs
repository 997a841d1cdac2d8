// Stand-in for Xceed Grid for .NET (Xceed.Grid event arguments, delegates and GridValidationException).
using System;

namespace Xceed.Grid
{
	public delegate void AddingDataRowEventHandler(object sender, AddingDataRowEventArgs e);

	public class AddingDataRowEventArgs : EventArgs
	{
		private DataRow dataRow;

		public AddingDataRowEventArgs(DataRow dataRow)
		{
			this.dataRow = dataRow;
		}

		public DataRow DataRow
		{
			get { return dataRow; }
		}
	}

	public delegate void ValueChangingEventHandler(object sender, ValueChangingEventArgs e);

	public class ValueChangingEventArgs : EventArgs
	{
		private object newValue;

		public ValueChangingEventArgs(object newValue)
		{
			this.newValue = newValue;
		}

		public object NewValue
		{
			get { return newValue; }
		}
	}

	public delegate void CellValidationErrorEventHandler(object sender, CellValidationErrorEventArgs e);

	/// <summary>
	/// A value the bound row refused. CancelEdit (the default) brings the old value back; false
	/// keeps the user in the cell.
	/// </summary>
	public class CellValidationErrorEventArgs : EventArgs
	{
		private Exception exception;
		private bool cancelEdit = true;

		public CellValidationErrorEventArgs(Exception exception)
		{
			this.exception = exception;
		}

		public Exception Exception
		{
			get { return exception; }
		}

		public bool CancelEdit
		{
			get { return cancelEdit; }
			set { cancelEdit = value; }
		}
	}

	/// <summary>
	/// Thrown when a cell can't leave edit mode because its value is not valid.
	/// </summary>
	public class GridValidationException : Exception
	{
		public GridValidationException(string message) : base(message)
		{
		}
	}
}
