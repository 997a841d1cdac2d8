// Stand-in for Xceed Grid for .NET (Xceed.Grid.UIStyle.WindowsXPTheme): the base of the Windows XP
// grid styles of 007_Silver, 008_Blue and 010_OliveGreen. The style resources ("WindowsXP.<Name>")
// are not in the repository, so the stand-in knows each style's colours by its name.
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Xceed.Grid.UIStyle
{
	public class WindowsXPTheme
	{
		private string styleName;
		private Assembly styleAssembly;
		private Color headerColor;
		private Color selectionColor;

		/// <param name="styleName">"WindowsXP.Blue", "WindowsXP.OliveGreen" or "WindowsXP.Silver"</param>
		/// <param name="styleAssembly">the assembly of the style</param>
		protected WindowsXPTheme(string styleName, Assembly styleAssembly)
		{
			this.styleName = styleName;
			this.styleAssembly = styleAssembly;
			switch (styleName)
			{
				case "WindowsXP.Blue":
					headerColor = Color.FromArgb(196, 218, 250);
					selectionColor = Color.FromArgb(49, 106, 197);
					break;
				case "WindowsXP.OliveGreen":
					headerColor = Color.FromArgb(217, 217, 167);
					selectionColor = Color.FromArgb(147, 160, 112);
					break;
				case "WindowsXP.Silver":
					headerColor = Color.FromArgb(225, 226, 236);
					selectionColor = Color.FromArgb(178, 180, 191);
					break;
				default:
					throw new ArgumentException("Unknown Windows XP style " + styleName, "styleName");
			}
		}

		public string StyleName
		{
			get { return styleName; }
		}

		public Assembly StyleAssembly
		{
			get { return styleAssembly; }
		}

		/// <summary>
		/// Gives the grid the headers and selection colours of the style.
		/// </summary>
		public void Apply(GridControl grid)
		{
			DataGridView view = grid.View;
			view.EnableHeadersVisualStyles = false;
			view.ColumnHeadersDefaultCellStyle.BackColor = headerColor;
			view.RowHeadersDefaultCellStyle.BackColor = headerColor;
			view.DefaultCellStyle.SelectionBackColor = selectionColor;
		}
	}
}
