using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A label of the calendar's own control set.
	/// </summary>
	public class CLabel : Label
	{
	}
}
