/*
 * Passes the name "WindowsXP.Silver" and the assembly holding this class to the WindowsXPTheme
 * base constructor.
 */
using System.Reflection;

namespace Xceed.Grid.UIStyle.WindowsXP.Silver
{
	public class WindowsXPSilver : WindowsXPTheme
	{
    public WindowsXPSilver()
      : base( "WindowsXP.Silver", Assembly.GetAssembly( typeof( WindowsXPSilver ) ) )
		{
		}
	}
}
