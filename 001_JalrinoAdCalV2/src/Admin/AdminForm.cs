using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.MainGui;
using LorroDor.CustomControl;
using Reflector.UserInterface;

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// This is a form that pops-up so that the user can modify administrative
	/// data stored in the back-end database.
	/// </summary>
	public class AdminForm : Form, IRaisesEditEvents
	{
		#region Events
		public event NewRowHandler NewRow;
		public event OpenRowHandler OpenRow;
		public event DeleteRowHandler DeleteRow;
		#endregion
 
		#region Public Properties

		/// <summary>
		/// Chagne the icon that is used by the new button to select the various pages
		/// of the calendar administration GUI.
		/// </summary>
		public int NewBtnIcon
		{
			get
			{
				return this.newBtnIconIndex;
			}
			set
			{
				this.newBtnIconIndex = value;
				// The value must be a valid index into imageList1. Indices 0-3 follow
				// NewButtonIcons, and 4-6 belong to the open, delete and exit icons.
				this.newBtn.Image = imageList1.Images[this.newBtnIconIndex];
			}
		}

		/// <summary>
		/// This is an enum for the icons used for the NewButton.
		/// 
		/// 0 = resource icon
		/// 1 = calendar groups icon
		/// 2 = treatments icon
		/// 3 = customers icon
		/// </summary>
		public enum NewButtonIcons
		{
			Resource,
			CalendarGroups,
			Treatments,
			Customers
		};

		#endregion

		#region Private/Protected Members
		/// <summary>
		/// Read only when InitToolBar builds newBtn. Later changes must go through NewBtnIcon to
		/// update the button image.
		/// </summary>
		protected int newBtnIconIndex = (int)NewButtonIcons.Resource;
		const int InfoPanelHeight = 24;
		/// <summary>
		/// These follow the four new-button icons in imageList1, so adding an icon to that list
		/// shifts them.
		/// </summary>
		private const int OpenBtnIconIndex = 4;
		private const int DeleteBtnIconIndex = 5;
		private const int ExitBtnIconIndex = 6;
		/// <summary>
		/// Resolved once, when the type is first used. All the strings below keep the language that
		/// was active then.
		/// </summary>
		protected static ResourceManager resMgr = 
			ResMgrFactory.GetResMgr(ResMgrFactory.Admin);

		protected static String btnNewString =
			ResUtil.GetResourceString("btnNew", resMgr);
		protected static String btnOpenString =
			ResUtil.GetResourceString("btnOpen", resMgr);
		protected static String btnDeleteString =
			ResUtil.GetResourceString("btnDelete", resMgr);
		protected static String btnCloseString =
			ResUtil.GetResourceString("btnClose", resMgr);

		protected static String mnuNewString =
			ResUtil.GetResourceString("mnuNew", resMgr);
		protected static String mnuOpenString =
			ResUtil.GetResourceString("mnuOpen", resMgr);
		protected static String mnuDeleteString =
			ResUtil.GetResourceString("mnuDelete", resMgr);
		protected static String mnuCloseString =
			ResUtil.GetResourceString("mnuClose", resMgr);
		protected static String mnuFileString =
			ResUtil.GetResourceString("mnuFile", resMgr);
		protected static String mnuEditString =
			ResUtil.GetResourceString("mnuEdit", resMgr);

		private ISupportsEdit currentEditor = null;

		private CommandBarButton newBtn;
		private CommandBarButton openBtn;
		private CommandBarButton deleteBtn;
		private CommandBarButton closeBtn;
		protected System.Windows.Forms.ImageList imageList1;
		private CommandBarMenu menuFile;
		private CommandBarMenu menuEdit;
		private CommandBarButton mbDelete;
		private CommandBarButton mbNew;
		private CommandBarButton mbOpen;
		private CommandBarSeparator mbSep;
		private CommandBarButton mbClose;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.Panel pnlInfo;
		private System.Windows.Forms.Panel pnlSpacer;
		protected LorroDor.CustomControl.CLabel lblCurrentItemInfo;
		protected LorroDor.CustomControl.CLabel lblAdminInfo;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		#endregion

		private CommandBarManager commandBarManager = new CommandBarManager();
		private CommandBar menuBar = new CommandBar(CommandBarStyle.Menu);
		protected CommandBar toolBar = new CommandBar(CommandBarStyle.ToolBar);

		#region initialization/constructor
		public AdminForm()
		{
			// Must come first, because InitMenu and InitToolBar read imageList1 and add controls
			// next to the designer ones.
			InitializeComponent();

			this.commandBarManager.Dock = DockStyle.Top;
			this.pnlInfo.Dock = DockStyle.Top;
			// The menu bar is registered with the manager before the toolbar, so it comes first in
			// CommandBars.
			this.InitMenu();
			this.InitToolBar();

			// These override the colors and height set in InitializeComponent.
			this.pnlInfo.BackColor = CalendarColors.Gray;
			this.pnlInfo.Height = InfoPanelHeight;
			this.lblCurrentItemInfo.ForeColor = CalendarColors.White;
			this.lblAdminInfo.ForeColor = CalendarColors.White;

			this.timer1.Enabled = false;
			this.timer1.Tick += new EventHandler(timer1_Tick);
		}

		private void InitToolBar()
		{
			// Layout is held until all buttons and separators are added. ResumeLayout(false) skips
			// the immediate relayout.
			this.toolBar.SuspendLayout();
			this.newBtn = new CommandBarButton(
				this.imageList1.Images[this.newBtnIconIndex],
				btnNewString,
				null,
				Keys.None);
			this.openBtn = new CommandBarButton(
				this.imageList1.Images[OpenBtnIconIndex],
				btnOpenString,
				null,
				Keys.None);
			this.deleteBtn = new CommandBarButton(
				this.imageList1.Images[DeleteBtnIconIndex],
				btnDeleteString,
				null,
				Keys.None);
			this.closeBtn = new CommandBarButton(
				this.imageList1.Images[ExitBtnIconIndex],
				btnCloseString,
				null,
				Keys.None);

			this.toolBar.Items.Add(this.newBtn);
			this.toolBar.Items.Add(this.openBtn);
			this.toolBar.Items.AddSeparator();
			this.toolBar.Items.Add(this.deleteBtn);
			this.toolBar.Items.AddSeparator();
			this.toolBar.Items.Add(this.closeBtn);

			this.commandBarManager.CommandBars.Add(this.toolBar);
			
			Controls.Add(commandBarManager);
			this.newBtn.Click += new EventHandler(newBtn_Click);
			this.openBtn.Click += new EventHandler(openBtn_Click);
			this.deleteBtn.Click += new EventHandler(deleteBtn_Click);
			this.closeBtn.Click += new EventHandler(closeBtn_Click);
			
			this.toolBar.ResumeLayout(false);
		}
		#endregion
		
		#region IDisposable Members
		protected override void Dispose( bool disposing )
		{
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AdminForm));
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
			this.pnlInfo = new System.Windows.Forms.Panel();
			this.lblAdminInfo = new LorroDor.CustomControl.CLabel();
			this.lblCurrentItemInfo = new LorroDor.CustomControl.CLabel();
			this.pnlSpacer = new System.Windows.Forms.Panel();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			this.pnlInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 472);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanel1});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(688, 16);
			this.statusBar.TabIndex = 1;
			// 
			// statusBarPanel1
			// 
			this.statusBarPanel1.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.statusBarPanel1.Width = 1000;
			// 
			// pnlInfo
			// 
			this.pnlInfo.BackColor = System.Drawing.Color.LightSteelBlue;
			this.pnlInfo.Controls.Add(this.lblAdminInfo);
			this.pnlInfo.Controls.Add(this.lblCurrentItemInfo);
			this.pnlInfo.DockPadding.Bottom = 5;
			this.pnlInfo.DockPadding.Left = 5;
			this.pnlInfo.DockPadding.Right = 5;
			this.pnlInfo.DockPadding.Top = 5;
			this.pnlInfo.Location = new System.Drawing.Point(0, 56);
			this.pnlInfo.Name = "pnlInfo";
			this.pnlInfo.Size = new System.Drawing.Size(688, 24);
			this.pnlInfo.TabIndex = 3;
			// 
			// lblAdminInfo (20 high: Mono draws no line that is higher than its label, and this
			// font's line is 19)
			// 
			this.lblAdminInfo.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAdminInfo.ForeColor = System.Drawing.Color.Black;
			this.lblAdminInfo.Location = new System.Drawing.Point(16, 4);
			this.lblAdminInfo.Name = "lblAdminInfo";
			this.lblAdminInfo.Size = new System.Drawing.Size(272, 20);
			this.lblAdminInfo.TabIndex = 1;
			this.lblAdminInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblCurrentItemInfo
			// 
			this.lblCurrentItemInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCurrentItemInfo.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCurrentItemInfo.ForeColor = System.Drawing.Color.Black;
			this.lblCurrentItemInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblCurrentItemInfo.Location = new System.Drawing.Point(400, 4);
			this.lblCurrentItemInfo.Name = "lblCurrentItemInfo";
			this.lblCurrentItemInfo.Size = new System.Drawing.Size(280, 20);
			this.lblCurrentItemInfo.TabIndex = 0;
			this.lblCurrentItemInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlSpacer
			// 
			this.pnlSpacer.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlSpacer.Location = new System.Drawing.Point(0, 0);
			this.pnlSpacer.Name = "pnlSpacer";
			this.pnlSpacer.Size = new System.Drawing.Size(688, 2);
			this.pnlSpacer.TabIndex = 4;
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// AdminForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(688, 487);
			this.Controls.Add(this.pnlSpacer);
			this.Controls.Add(this.pnlInfo);
			this.Controls.Add(this.statusBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(672, 512);
			this.Name = "AdminForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Admin";
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			this.pnlInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region initialization
		private void InitMenu()
		{
			this.mbNew = new CommandBarButton(
				mnuNewString, 
				null,
				Keys.Insert);
			this.mbOpen = new CommandBarButton(
				mnuOpenString);
			this.mbSep = new CommandBarSeparator();
			this.mbClose = new CommandBarButton(
				mnuCloseString, 
				null,
				Keys.Alt | Keys.F4);

			this.menuFile = this.menuBar.Items.AddMenu(mnuFileString);
			this.menuFile.Items.AddRange(new CommandBarItem[] {
															this.mbNew,
															this.mbOpen,
															this.mbSep,
															this.mbClose});

			this.mbDelete = new CommandBarButton(
				mnuDeleteString, 
				null, 
				Keys.Delete);
			this.menuEdit = this.menuBar.Items.AddMenu(mnuEditString);
			this.menuEdit.Items.AddRange(new CommandBarItem[] {
															this.mbDelete});

			this.commandBarManager.CommandBars.Add(this.menuBar);
			this.Controls.Add(this.commandBarManager);
			this.mbNew.Click += new EventHandler(mbNew_Click);
			this.mbOpen.Click += new EventHandler(mbOpen_Click);
			this.mbDelete.Click += new EventHandler(mbDelete_Click);
			this.mbClose.Click += new EventHandler(mbClose_Click);
		}
		#endregion

		#region Protected
		/// <summary>
		/// Set the state of the pop-up UI based on the state sent in by
		/// the provided ISupportsEdit interface.  The ISupportsEdit interface
		/// is implemented by any user control that is to be displayed on the
		/// calendar admin/entry GUI.
		/// </summary>
		/// <param name="editor">The ISupportsEdit implementation to refer to when the UI state is updated.</param>
		protected void SetUIState(ISupportsEdit editor)
		{
			// The refresh is deferred to the next timer tick rather than done now. Several calls
			// before that tick collapse into one refresh that uses the last editor passed in.
			this.timer1.Enabled = true;
			this.currentEditor = editor;
		}

		/// <summary>
		/// Enable the menus (File|New, File|Open, Edit|Delete).
		/// </summary>
		/// <param name="editState">The appropriate edit state.</param>
		private void EnableMenu(EditState editState)
		{
			// EditState is a flag set, so each command is enabled only when its own bit is
			// present.
			this.mbNew.IsEnabled    = (editState & EditState.NewEnabled)    != 0;
			this.mbOpen.IsEnabled   = (editState & EditState.OpenEnabled)   != 0;
			this.mbDelete.IsEnabled = (editState & EditState.DeleteEnabled) != 0;
			// Close stays enabled whatever the editor reports.
			this.mbClose.IsEnabled = true;
		}

		/// <summary>
		/// This method is used to enable global keyboard shortcuts.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// The command bar manager sees keys first so the menu shortcuts (Insert, Delete,
			// Alt+F4) fire from anywhere in the form.
			if(this.commandBarManager.PreProcessMessage(ref msg))
			{
				return true;
			}
			// F10 is consumed here and never reaches the base key handling.
			if(keyData.Equals(Keys.F10))
			{
				return true;
			}
			return base.ProcessCmdKey (ref msg, keyData);
		}

		/// <summary>
		/// Provides a default implementation for the close menu item.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void mbClose_Click(object sender, EventArgs e)
		{
			// Only the toolbar Close button goes through OnExit. This menu item always calls Close
			// directly.
			Close();
		}
		/// <summary>
		/// Override this for a customized close implementation.
		/// </summary>
		protected virtual void OnExit()
		{
			Close();
		}

		/// <summary>
		/// This event is fired anytime the new menu item is selected
		/// It is up to the derived class to respond to this event.
		/// </summary>
		protected virtual void RaiseNewRowEvent()
		{
			// With no subscribers nothing happens. The derived form or its listener does the
			// actual work.
			if(NewRow != null)
			{
				NewRow(this, new EventArgs());
			}
		}

		/// <summary>
		/// This event is raised anytime the delete menu item is selected
		/// and the deletion is confirmed.
		/// </summary>
		protected virtual void RaiseDeleteRowEvent()
		{
			if(DeleteRow != null)
			{
				DeleteRow(this, new EventArgs());
			}
		}

		/// <summary>
		/// This event is raised anytime the open menu item is selected.
		/// </summary>
		protected virtual void RaiseOpenRowEvent()
		{
			if(OpenRow != null)
			{
				OpenRow(this, new EventArgs());
			}
		}
		#endregion

		#region EventHandlers
		private void mbNew_Click(object sender, EventArgs e)
		{
			RaiseNewRowEvent();
		}

		private void mbDelete_Click(object sender, EventArgs e)
		{
			DeleteSelectedRow();
		}

		private void DeleteSelectedRow()
		{
			DialogResult result = this.AskToDeleteRow();
			if(result == DialogResult.Yes)
			{
				RaiseDeleteRowEvent();
			}
		}

		// Asks the user if they really want to delete a row.
		private DialogResult AskToDeleteRow()
		{
			// Button2 (No) is the default, so pressing Enter on the prompt never deletes.
			// DeleteRow is raised only on an explicit Yes.
			return MessageBox.Show(this, GetAskDeleteText(),
				GetAskDeleteCaption(),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Warning,
				MessageBoxDefaultButton.Button2);
		}

		/// <summary>
		/// Return the AskToDelete dialog box caption text.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetAskDeleteCaption()
		{
			// Derived forms that enable delete must override this. Otherwise the delete command
			// throws before any prompt is shown.
			throw new NotImplementedException("AdminForm.GetAskDeleteCaption not implemented for " + Name);
		}
		

		/// <summary>
		/// Return the text of the asktodelete dialog box.
		/// </summary>
		/// <returns></returns>
		protected virtual string GetAskDeleteText()
		{
			// Same rule as the caption: override whenever delete can be enabled.
			throw new NotImplementedException("AdminForm.GetAskDeleteText not implemented for " + Name);
		}


		private void mbOpen_Click(object sender, EventArgs e)
		{
			RaiseOpenRowEvent();
		}

		#region Menu/Toolbar Event Handlers
		/// <summary>
		/// This method will enable / disable the buttons based on
		/// the incoming edit state.
		/// </summary>
		/// <param name="editState">The appropriate edit state.</param>
		public void EnableButtons(EditState editState)
		{
			// Mirrors EnableMenu, so the toolbar and the menu always agree after a refresh.
			this.newBtn.IsEnabled    = (editState & EditState.NewEnabled)    != 0;
			this.openBtn.IsEnabled   = (editState & EditState.OpenEnabled)   != 0;
			this.deleteBtn.IsEnabled = (editState & EditState.DeleteEnabled) != 0;
			this.closeBtn.IsEnabled = true;
		}

		private void newBtn_Click(object sender, System.EventArgs e)
		{
			RaiseNewRowEvent();
		}

		private void openBtn_Click(object sender, System.EventArgs e)
		{
			RaiseOpenRowEvent();
		}

		private void deleteBtn_Click(object sender, System.EventArgs e)
		{
			DeleteSelectedRow();
		}

		private void closeBtn_Click(object sender, System.EventArgs e)
		{
			OnExit();
		}
		#endregion

		/// <summary>
		/// This timer is used to indirectly (through public properties in the
		/// editor) update the state of the user interface.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			this.timer1.Enabled = false;
			// Stop the timer first so each SetUIState call refreshes the UI exactly once.
			// currentEditor must not be null here, because its state and texts are read below.
			EditState state = this.currentEditor.GetState();
			this.EnableMenu(state);
			EnableButtons(state);
			// The right-hand label shows the current item, and the left-hand one the admin page
			// description.
			this.lblCurrentItemInfo.Text = this.currentEditor.GetInfoText();
			this.lblAdminInfo.Text = this.currentEditor.GetDescriptionText();
		}
		#endregion
	}
}
