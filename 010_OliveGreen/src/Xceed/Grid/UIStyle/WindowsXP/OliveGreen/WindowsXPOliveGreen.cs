/*
 * Creates a grid theme by passing a fixed style name and the assembly holding this class to the
 * base theme constructor.
 */
using System.Reflection;

namespace Xceed.Grid.UIStyle.WindowsXP.OliveGreen
{
  public class WindowsXPOliveGreen : WindowsXPTheme
  {
    public WindowsXPOliveGreen()
      : base( "WindowsXP.OliveGreen", Assembly.GetAssembly( typeof( WindowsXPOliveGreen ) ) )
    {
    }
  }
}
