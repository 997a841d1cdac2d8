using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A combo box of the calendar's own control set.
	/// </summary>
	public class CComboBox : ComboBox
	{
	}
}
