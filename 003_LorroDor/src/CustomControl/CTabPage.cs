using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A tab page of the calendar's own control set.
	/// </summary>
	public class CTabPage : TabPage
	{
	}
}
