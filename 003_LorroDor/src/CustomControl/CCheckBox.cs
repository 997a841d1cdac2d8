using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A check box of the calendar's own control set.
	/// </summary>
	public class CCheckBox : CheckBox
	{
	}
}
