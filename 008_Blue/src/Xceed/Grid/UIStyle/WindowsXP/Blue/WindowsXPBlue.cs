/*
 * Builds a WindowsXPTheme from a fixed style name and the assembly that contains this class.
 */
namespace Xceed.Grid.UIStyle.WindowsXP.Blue
{
  public class WindowsXPBlue : WindowsXPTheme
  {
    public WindowsXPBlue()
      : base( "WindowsXP.Blue", System.Reflection.Assembly.GetAssembly( typeof( WindowsXPBlue ) ) )
    {
    }
  }
}
