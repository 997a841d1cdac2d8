// Stand-in for the command bar library Reflector.UserInterface (CommandBarItem, CommandBarButton,
// CommandBarCheckBox, CommandBarMenu, CommandBarSeparator, CommandBarComboBox): each item becomes a
// WinForms ToolStripMenuItem in a menu, or a ToolStrip button in a toolbar.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Reflector.UserInterface
{
	/// <summary>
	/// An item of a menu or toolbar: text, image, enabled and visible state.
	/// </summary>
	public abstract class CommandBarItem
	{
		private string text;
		private Image image;
		private bool isEnabled = true;
		private bool isVisible = true;
		private ArrayList toolStripItems = new ArrayList();

		protected CommandBarItem(Image image, string text)
		{
			this.image = image;
			this.text = text;
		}

		public string Text
		{
			get { return text; }
			set
			{
				text = value;
				foreach (ToolStripItem item in toolStripItems)
				{
					item.Text = value;
				}
			}
		}

		public Image Image
		{
			get { return image; }
			set
			{
				image = value;
				foreach (ToolStripItem item in toolStripItems)
				{
					if (!(item is ToolStripSeparator))
					{
						item.Image = value;
					}
				}
			}
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
			set
			{
				isEnabled = value;
				foreach (ToolStripItem item in toolStripItems)
				{
					item.Enabled = value;
				}
			}
		}

		public bool IsVisible
		{
			get { return isVisible; }
			set
			{
				isVisible = value;
				foreach (ToolStripItem item in toolStripItems)
				{
					item.Available = value;
				}
			}
		}

		/// <summary>
		/// The WinForms item that shows this item in a menu (inMenu) or a toolbar.
		/// </summary>
		internal ToolStripItem CreateToolStripItem(bool inMenu)
		{
			ToolStripItem item = NewToolStripItem(inMenu);
			if (!(item is ToolStripSeparator) && !(item is ToolStripControlHost))
			{
				item.Text = text;
				item.Image = image;
			}
			item.Enabled = isEnabled;
			item.Available = isVisible;
			toolStripItems.Add(item);
			return item;
		}

		protected ArrayList ToolStripItems
		{
			get { return toolStripItems; }
		}

		internal abstract ToolStripItem NewToolStripItem(bool inMenu);

		internal virtual bool PerformShortcut(Keys keys)
		{
			return false;
		}
	}

	/// <summary>
	/// A command: Click is raised (the item as sender) from the menu, the toolbar or its shortcut.
	/// </summary>
	public class CommandBarButton : CommandBarItem
	{
		private Keys shortcut;

		public event EventHandler Click;

		public CommandBarButton(string text) : this(null, text, null, Keys.None)
		{
		}

		public CommandBarButton(string text, EventHandler clickHandler, Keys shortcut) : this(null, text, clickHandler, shortcut)
		{
		}

		public CommandBarButton(Image image, string text, EventHandler clickHandler, Keys shortcut) : base(image, text)
		{
			this.shortcut = shortcut;
			if (clickHandler != null)
			{
				Click += clickHandler;
			}
		}

		public Keys Shortcut
		{
			get { return shortcut; }
		}

		internal override ToolStripItem NewToolStripItem(bool inMenu)
		{
			ToolStripItem item;
			if (inMenu)
			{
				ToolStripMenuItem menuItem = new ToolStripMenuItem();
				if (shortcut != Keys.None)
				{
					menuItem.ShortcutKeyDisplayString = TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString(shortcut);
					menuItem.ShowShortcutKeys = true;
				}
				item = menuItem;
			}
			else
			{
				item = new ToolStripButton();
				item.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				item.TextImageRelation = TextImageRelation.ImageBeforeText;
			}
			item.Click += new EventHandler(item_Click);
			return item;
		}

		private void item_Click(object sender, EventArgs e)
		{
			PerformClick();
		}

		public void PerformClick()
		{
			if (IsEnabled && Click != null)
			{
				Click(this, EventArgs.Empty);
			}
		}

		internal override bool PerformShortcut(Keys keys)
		{
			if (shortcut == Keys.None || keys != shortcut)
			{
				return false;
			}
			PerformClick();
			return true;
		}
	}

	/// <summary>
	/// A command with a check mark; the caller sets IsChecked.
	/// </summary>
	public class CommandBarCheckBox : CommandBarButton
	{
		private bool isChecked = false;

		public CommandBarCheckBox(string text) : this(null, text)
		{
		}

		public CommandBarCheckBox(Image image, string text) : base(image, text, null, Keys.None)
		{
		}

		public bool IsChecked
		{
			get { return isChecked; }
			set
			{
				isChecked = value;
				foreach (ToolStripItem item in ToolStripItems)
				{
					SetChecked(item);
				}
			}
		}

		private void SetChecked(ToolStripItem item)
		{
			if (item is ToolStripMenuItem)
			{
				((ToolStripMenuItem)item).Checked = isChecked;
			}
			else if (item is ToolStripButton)
			{
				((ToolStripButton)item).Checked = isChecked;
			}
		}

		internal override ToolStripItem NewToolStripItem(bool inMenu)
		{
			ToolStripItem item = base.NewToolStripItem(inMenu);
			SetChecked(item);
			return item;
		}
	}

	/// <summary>
	/// A menu (of the menu bar, or a submenu); DropDown is raised before it opens.
	/// </summary>
	public class CommandBarMenu : CommandBarItem
	{
		private ToolStripMenuItem menuItem;
		private CommandBarItemCollection items;

		public event EventHandler DropDown;

		public CommandBarMenu(string text) : base(null, text)
		{
			menuItem = new ToolStripMenuItem(text);
			menuItem.DropDownOpening += new EventHandler(menuItem_DropDownOpening);
			items = new CommandBarItemCollection(menuItem.DropDownItems, true, null);
		}

		public CommandBarItemCollection Items
		{
			get { return items; }
		}

		internal override ToolStripItem NewToolStripItem(bool inMenu)
		{
			return menuItem;
		}

		private void menuItem_DropDownOpening(object sender, EventArgs e)
		{
			if (DropDown != null)
			{
				DropDown(this, EventArgs.Empty);
			}
		}

		internal override bool PerformShortcut(Keys keys)
		{
			return items.PerformShortcut(keys);
		}
	}

	public class CommandBarSeparator : CommandBarItem
	{
		public CommandBarSeparator() : base(null, null)
		{
		}

		internal override ToolStripItem NewToolStripItem(bool inMenu)
		{
			return new ToolStripSeparator();
		}
	}

	/// <summary>
	/// A toolbar field: a caption, then the given control (a text box), then a label (padding).
	/// </summary>
	public class CommandBarComboBox : CommandBarItem
	{
		private Control control;
		private Control label;

		public CommandBarComboBox(string text, Control control, Control label) : base(null, text)
		{
			this.control = control;
			this.label = label;
		}

		internal override ToolStripItem NewToolStripItem(bool inMenu)
		{
			Panel panel = new Panel();
			Label caption = new Label();
			caption.AutoSize = true;
			caption.Text = Text;
			Control[] parts = new Control[] {caption, control, label};
			int height = 0;
			foreach (Control part in parts)
			{
				if (part != null)
				{
					height = Math.Max(height, part.Height);
				}
			}
			int left = 0;
			foreach (Control part in parts)
			{
				if (part == null)
				{
					continue;
				}
				Size size = part is Label && part.AutoSize ? part.PreferredSize : part.Size;
				part.SetBounds(left, (height - size.Height) / 2, size.Width, size.Height);
				panel.Controls.Add(part);
				left += size.Width;
			}
			panel.Size = new Size(left, height);
			ToolStripControlHost host = new ToolStripControlHost(panel);
			host.AutoSize = false;
			host.Size = panel.Size;
			return host;
		}
	}
}
