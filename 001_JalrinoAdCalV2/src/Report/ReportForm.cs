/*
 * Shows a report window with a File menu, a toolbar and a status bar, with the menu and toolbar
 * held by a CommandBarManager. The constructor runs the designer setup first. It then loads
 * localized captions and only after that builds the menu and toolbar, so the buttons carry the
 * localized text. Print from either the menu or the toolbar raises the PrintReport event for
 * subscribers, and Close from either one closes the form. Derived forms can reach the toolbar, the
 * image list and the print, exit and UI-state helpers.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Reflector.UserInterface;
using Jalrino.AdCalV2.MainGui;
using Jalrino.AdCalV2.Util;
using System.Resources;

namespace Jalrino.AdCalV2.Report
{
	public class ReportForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Positions of the print and exit icons in imageList1, whose images are loaded from the
        /// form's resource stream.
        /// </summary>
        private const int PrintBtnIconIndex = 0;
        private const int ExitBtnIconIndex = 1;

        private ISupportsEdit currentEditor = null;

        public event EventHandler PrintReport;

        private CommandBarManager commandBarManager = new CommandBarManager();

        private CommandBar menuBar = new CommandBar( CommandBarStyle.Menu );
        
        protected CommandBar toolBar = new CommandBar( CommandBarStyle.ToolBar );
        
        private CommandBarButton printBtn;
        private CommandBarButton closeBtn;
        
        protected System.Windows.Forms.ImageList imageList1;

        #region menu
        /// <summary>
        /// Swedish default captions; the constructor replaces each one from the report resources
        /// before any button is built.
        /// </summary>
        private string mnuPrint = "&Skriv ut...";
        private string mnuClose = "&Stäng";
        private string mnuFile = "&Arkiv";

        private string btnPrint = "Skriv ut";
        private string btnClose = "Stäng";

        private CommandBarMenu menuFile;
        private CommandBarButton mbPrint;
        private CommandBarButton mbClose;
        private CommandBarSeparator mbSep;
        private System.Windows.Forms.StatusBar statusBar;
        private System.Windows.Forms.StatusBarPanel statusBarPanel1;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        #endregion

        public ReportForm()
		{
			InitializeComponent();

            #region locale
            ResourceManager mgr = ResMgrFactory.GetResMgr(ResMgrFactory.Report);

            // The captions must be read before InitMenu and InitToolBar, because those methods
            // pass the strings into the buttons when they create them.
            mnuPrint = ResUtil.GetResourceString("mnuPrint", mgr);
            mnuClose = ResUtil.GetResourceString("mnuClose", mgr);
            mnuFile = ResUtil.GetResourceString("mnuFile", mgr);

            btnPrint = ResUtil.GetResourceString("btnPrint", mgr);
            btnClose = ResUtil.GetResourceString("btnClose", mgr);

            this.Text = ResUtil.GetResourceString("SmsReportFormCaption", mgr);
            #endregion

            commandBarManager.Dock = DockStyle.Top;


            InitMenu();
            InitToolBar();
        }

        private void InitToolBar()
        {
            this.toolBar.SuspendLayout();
            this.toolBar.BackColor = this.toolBar.ForeColor;

            // Toolbar buttons get the localized captions with no shortcut key, since Ctrl+P and
            // Alt+F4 sit on the menu items.
            printBtn = new CommandBarButton(imageList1.Images[PrintBtnIconIndex], btnPrint, null, Keys.None);
            closeBtn = new CommandBarButton(imageList1.Images[ExitBtnIconIndex], btnClose, null, Keys.None);
            
            this.toolBar.Items.Add( printBtn );
            this.toolBar.Items.AddSeparator();

            this.toolBar.Items.Add( closeBtn );
            
            this.commandBarManager.CommandBars.Add( this.toolBar );

            this.Controls.Add(commandBarManager);
            
            
            

            #region event handlers
            // The toolbar print button reuses the menu's print handler, so both paths raise
            // PrintReport the same way.
            printBtn.Click += new EventHandler(mbPrint_Click);
            closeBtn.Click += new EventHandler(closeBtn_Click);
            #endregion

            toolBar.ResumeLayout(false);
        }
        

        /// <summary>
        /// imageList1 and timer1 were created inside components, so disposing that container
        /// releases them before the base form is disposed.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            
            if( disposing )
            {

                if (components != null) 
                {
                    components.Dispose();
                }
                
            }

            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ReportForm));
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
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
            this.statusBarPanel1.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
            this.statusBarPanel1.Width = 1000;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ReportForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(688, 488);
            this.Controls.Add(this.statusBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(672, 512);
            this.Name = "ReportForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rapport";
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            this.ResumeLayout(false);

        }

        private void InitMenu()
        {
            // The shortcuts are handled by the command bars, which see key messages through
            // ProcessCmdKey.
            this.mbPrint = new CommandBarButton(mnuPrint, null, Keys.Control | Keys.P);
            this.mbSep = new CommandBarSeparator();
            this.mbClose = new CommandBarButton(mnuClose, null, Keys.Alt | Keys.F4);
            
            this.menuFile = this.menuBar.Items.AddMenu(mnuFile);
            this.menuFile.Items.AddRange(new CommandBarItem[] {
                                                                  this.mbPrint,
                                                                  this.mbSep,
                                                                  this.mbClose});
            

            // The menu bar is added before InitToolBar runs, so it comes first in the manager's
            // command bars and the toolbar follows it.
            this.commandBarManager.CommandBars.Add(this.menuBar);
            this.Controls.Add(commandBarManager);

            #region event handlers
            this.mbPrint.Click += new EventHandler(mbPrint_Click);
            this.mbClose.Click += new EventHandler(mbClose_Click);
            #endregion
        }

        /// <summary>
        /// Starts timer1 and stores the given editor in currentEditor.
        /// </summary>
        protected void SetUIState(ISupportsEdit editor)
        {
            timer1.Enabled = true;
            currentEditor = editor;
        }

        /// <summary>
        /// editState is not read; both menu items are always enabled.
        /// </summary>
        private void EnableMenu(EditState editState )
        {
            this.mbPrint.IsEnabled  = true;
            this.mbClose.IsEnabled = true;
        }

        protected override bool ProcessCmdKey( ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData )
        {
            // The command bar manager gets the first look at each key, and a key it consumes goes
            // no further.
            if( commandBarManager.PreProcessMessage( ref msg ) != false )
            {
                return true;
            }

            // F10 is swallowed here, so it never reaches the base form's key handling.
            if( keyData == Keys.F10 )
            {
                return true;
            }

            return base.ProcessCmdKey (ref msg, keyData);
        }

        private void mbClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The toolbar close button comes through here, while the menu item calls Close directly;
        /// both end the same way.
        /// </summary>
        protected void OnExit()
        {
            this.Close();    
        }

        protected void RaisePrintEvent()
        {
            // With no subscribers, printing does nothing. Otherwise the form is passed as the
            // sender with empty arguments.
            if( PrintReport != null )
            {
                PrintReport( this, EventArgs.Empty );
            }
        }

        private void mbPrint_Click(object sender, EventArgs e)
        {
            RaisePrintEvent();
        }

        /// <summary>
        /// As in EnableMenu, editState is ignored and both toolbar buttons are enabled.
        /// </summary>
        public void EnableButtons(EditState editState )
        {
            this.printBtn.IsEnabled = true;
            this.closeBtn.IsEnabled = true;
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            OnExit();
        }

      
	}
}
