using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A group box of the calendar's own control set.
	/// </summary>
	public class CGroupBox : GroupBox
	{
	}
}
