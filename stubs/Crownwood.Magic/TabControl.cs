// Stand-in for the Magic library's tab control (Crownwood.Magic.Controls.TabControl, TabPage), which
// can't be had here: the WinForms TabControl, raising SelectionChanged when another tab is selected.
using System;
using System.Windows.Forms;

namespace Crownwood.Magic.Controls
{
	public class TabControl : System.Windows.Forms.TabControl
	{
		private bool idePixelArea = false;

		public event EventHandler SelectionChanged;

		public TabControl()
		{
			TabStop = false;
		}

		/// <summary>
		/// The Visual Studio look of the tabs' area; WinForms' tabs have one look only.
		/// </summary>
		public bool IDEPixelArea
		{
			get { return idePixelArea; }
			set { idePixelArea = value; }
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (SelectionChanged != null)
			{
				SelectionChanged(this, e);
			}
		}
	}

	public class TabPage : System.Windows.Forms.TabPage
	{
		public TabPage(string title) : base(title)
		{
		}
	}
}
