using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A radio button of the calendar's own control set.
	/// </summary>
	public class CRadioButton : RadioButton
	{
	}
}
