using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A link label of the calendar's own control set.
	/// </summary>
	public class CLinkLabel : LinkLabel
	{
	}
}
