/*
 * Tab control with TabStop switched off, so Tab key navigation passes over it.
 */
using System.Windows.Forms;

namespace LorroDor.CustomControl
{
	/// <summary>
	/// TabControl override needed to ensure tabs are not given focus using the tab character
	/// </summary>
	public class CTabControl : TabControl
	{
		public CTabControl()
		{
			TabStop = false;
		}
	}
}
