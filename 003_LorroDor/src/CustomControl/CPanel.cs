using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A panel of the calendar's own control set.
	/// </summary>
	public class CPanel : Panel
	{
	}
}
