using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A button of the calendar's own control set.
	/// </summary>
	public class CButton : Button
	{
	}
}
