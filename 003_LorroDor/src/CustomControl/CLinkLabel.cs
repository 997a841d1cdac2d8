using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// A link label of the calendar's own control set.
	/// </summary>
	public class CLinkLabel : LinkLabel
	{
		/// <summary>
		/// A click focuses the link, as .NET's LinkLabel does (Mono's does not), so handlers that
		/// act only on a focused link see the click.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			Focus();
			base.OnMouseDown(e);
		}
	}
}
