// Stand-in for the command bar library Reflector.UserInterface (CommandBarManager, CommandBar,
// CommandBarStyle and the item collection), which can't be had here: a menu bar is a WinForms
// MenuStrip, a toolbar a ToolStrip, and the manager stacks them and fires the items' shortcuts.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Reflector.UserInterface
{
	public enum CommandBarStyle
	{
		Menu,
		ToolBar
	}

	/// <summary>
	/// Holds the command bars of a form, one under the other in the order added (docked at the top).
	/// </summary>
	public class CommandBarManager : Control
	{
		private const int WM_KEYDOWN = 0x100;
		private const int WM_SYSKEYDOWN = 0x104;

		private CommandBarCollection commandBars;
		private bool layingOut = false;

		public CommandBarManager()
		{
			commandBars = new CommandBarCollection(this);
			Dock = DockStyle.Top;
			Height = 0;
		}

		public CommandBarCollection CommandBars
		{
			get { return commandBars; }
		}

		/// <summary>
		/// A key down that is the shortcut of an enabled, visible item clicks that item: true then.
		/// </summary>
		public override bool PreProcessMessage(ref Message msg)
		{
			if (msg.Msg != WM_KEYDOWN && msg.Msg != WM_SYSKEYDOWN)
			{
				return false;
			}
			Keys keys = ((Keys)(int)(long)msg.WParam & Keys.KeyCode) | Control.ModifierKeys;
			foreach (CommandBar bar in commandBars)
			{
				if (bar.Items.PerformShortcut(keys))
				{
					return true;
				}
			}
			return false;
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			if (layingOut)
			{
				return;
			}
			layingOut = true;
			try
			{
				int top = 0;
				foreach (CommandBar bar in commandBars)
				{
					int height = bar.PreferredBarHeight;
					bar.SetBounds(0, top, ClientSize.Width, height);
					top += height;
				}
				if (Height != top)
				{
					Height = top;
				}
			}
			finally
			{
				layingOut = false;
			}
		}
	}

	public class CommandBarCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private CommandBarManager manager;

		internal CommandBarCollection(CommandBarManager manager)
		{
			this.manager = manager;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public CommandBar this[int index]
		{
			get { return (CommandBar)list[index]; }
		}

		public void Add(CommandBar commandBar)
		{
			list.Add(commandBar);
			manager.Controls.Add(commandBar);
			manager.PerformLayout();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	/// <summary>
	/// A menu bar or a toolbar.
	/// </summary>
	public class CommandBar : Control
	{
		private CommandBarStyle style;
		private ToolStrip strip;
		private CommandBarItemCollection items;

		public CommandBar(CommandBarStyle style)
		{
			this.style = style;
			if (style == CommandBarStyle.Menu)
			{
				strip = new MenuStrip();
			}
			else
			{
				strip = new ToolStrip();
				strip.ImageScalingSize = new Size(24, 24);
			}
			strip.GripStyle = ToolStripGripStyle.Hidden;
			strip.Dock = DockStyle.Fill;
			Controls.Add(strip);
			items = new CommandBarItemCollection(strip.Items, style == CommandBarStyle.Menu, this);
			Height = PreferredBarHeight;
		}

		public CommandBarStyle Style
		{
			get { return style; }
		}

		public CommandBarItemCollection Items
		{
			get { return items; }
		}

		internal int PreferredBarHeight
		{
			get { return strip.GetPreferredSize(Size.Empty).Height; }
		}

		internal void ItemsChanged()
		{
			if (Parent != null)
			{
				Parent.PerformLayout();
			}
		}
	}

	/// <summary>
	/// The items of a bar or of a menu.
	/// </summary>
	public class CommandBarItemCollection : IEnumerable
	{
		private ArrayList list = new ArrayList();
		private ToolStripItemCollection target;
		private bool inMenu;
		private CommandBar bar;

		internal CommandBarItemCollection(ToolStripItemCollection target, bool inMenu, CommandBar bar)
		{
			this.target = target;
			this.inMenu = inMenu;
			this.bar = bar;
		}

		public int Count
		{
			get { return list.Count; }
		}

		public CommandBarItem this[int index]
		{
			get { return (CommandBarItem)list[index]; }
		}

		public void Add(CommandBarItem item)
		{
			list.Add(item);
			target.Add(item.CreateToolStripItem(inMenu));
			if (bar != null)
			{
				bar.ItemsChanged();
			}
		}

		public void AddRange(CommandBarItem[] items)
		{
			foreach (CommandBarItem item in items)
			{
				Add(item);
			}
		}

		public CommandBarSeparator AddSeparator()
		{
			CommandBarSeparator separator = new CommandBarSeparator();
			Add(separator);
			return separator;
		}

		public CommandBarMenu AddMenu(string text)
		{
			CommandBarMenu menu = new CommandBarMenu(text);
			Add(menu);
			return menu;
		}

		internal bool PerformShortcut(Keys keys)
		{
			foreach (CommandBarItem item in list)
			{
				if (item.IsEnabled && item.IsVisible && item.PerformShortcut(keys))
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}
}
