// Stand-in for the VXPLib HTML tooltip manager (VXPLibrary.VXPTooltipManager), which can't be had
// here: the tooltips are shown by a WinForms ToolTip, with the HTML turned into plain text.
using System;
using System.Collections;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;

namespace VXPLibrary
{
	public class VXPTooltipManager
	{
		private ToolTip toolTip = new ToolTip();
		private int showDelay = 0;
		private int hideDelay = 0;

		/// <summary>
		/// The look of the tips (fades, rounding, border, shadow, tail); WinForms tips have one look.
		/// </summary>
		public VXPTool tool = new VXPTool();

		/// <summary>
		/// The tips, by the window handle of the control they belong to.
		/// </summary>
		public VXPWindows windows;

		public VXPTooltipManager()
		{
			windows = new VXPWindows(this);
			toolTip.ShowAlways = true;
			ShowDelay = 0;
			HideDelay = 0;
		}

		/// <summary>
		/// Milliseconds before a tip shows.
		/// </summary>
		public int ShowDelay
		{
			get { return showDelay; }
			set
			{
				showDelay = value;
				toolTip.InitialDelay = value;
				toolTip.ReshowDelay = value;
			}
		}

		/// <summary>
		/// Milliseconds a tip stays; 0: as long as the mouse stays.
		/// </summary>
		public int HideDelay
		{
			get { return hideDelay; }
			set
			{
				hideDelay = value;
				toolTip.AutoPopDelay = value > 0 ? value : Int16.MaxValue;
			}
		}

		public bool Active
		{
			get { return toolTip.Active; }
			set { toolTip.Active = value; }
		}

		internal ToolTip ToolTip
		{
			get { return toolTip; }
		}

		/// <summary>
		/// The text of an HTML tip: line breaks and rules become new lines, tags go, entities are decoded.
		/// </summary>
		public static string ToPlainText(string html)
		{
			string text = Regex.Replace(html, @"<\s*(br|hr)[^>]*>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<[^>]*>", "");
			return HttpUtility.HtmlDecode(text).Trim();
		}
	}

	public class VXPTool
	{
		public int FadeHide;
		public int FadeShow;
		public int Round;
		public bool HasBorder;
		public bool HasShadow;
		public bool HasTail;
	}

	public class VXPWindows
	{
		private VXPTooltipManager manager;
		private Hashtable tips = new Hashtable();

		internal VXPWindows(VXPTooltipManager manager)
		{
			this.manager = manager;
		}

		/// <summary>
		/// Gives the control of the window handle its tip.
		/// </summary>
		public void Add(int hwnd, string html)
		{
			Control control = Control.FromHandle(new IntPtr(hwnd));
			if (control == null)
			{
				throw new ArgumentException("No control has the window handle " + hwnd, "hwnd");
			}
			tips[hwnd] = control;
			manager.ToolTip.SetToolTip(control, VXPTooltipManager.ToPlainText(html));
		}

		/// <summary>
		/// Changes the tip of the window handle; false when it has none yet.
		/// </summary>
		public bool Modify(int hwnd, string html)
		{
			Control control = (Control)tips[hwnd];
			if (control == null || control.IsDisposed)
			{
				return false;
			}
			manager.ToolTip.SetToolTip(control, VXPTooltipManager.ToPlainText(html));
			return true;
		}
	}
}
