/*
 * Hosts the main window of a resource booking calendar: a calendar editor with an info bar above
 * it, a menu bar and a toolbar whose commands go to the editor, to admin and report dialogs, to
 * backup and to customer import and export. Main holds a named mutex so only one instance runs,
 * may show a trial license dialog and a splash screen, and then calls StartCalendar. StartCalendar
 * asks for network settings when none exist, configures log4net, checks the database and runs the
 * form. After every selection change, group change, timer tick or submenu drop-down, the enabled
 * and checked state of buttons and menu items is rebuilt from the editor's EditState flags.
 * Disconnects from the remote event server or from the local database both go to ReconnectToServer
 * on the UI thread, and the shutDown and runningBackupImport flags suppress them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using LorroDor;
using LorroDor.CustomControl;

using System.Threading;

using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.DayCal;
using Jalrino.AdCalV2.Customer;
using Jalrino.AdCalV2.Forms;
using Jalrino.AdCalV2.Admin;

using LorroDor.RemoteEvent;

using Reflector.UserInterface;

using PelbeTec;

using log4net;
using log4net.Config;
using log4net.Layout;
using log4net.Appender;
using Jalrino.AdCalV2.Backup;

namespace Jalrino.AdCalV2.MainGui {
	/// <summary>
	/// A container for the resource calendar's main controls.
	/// </summary>
	public class MainForm : LocalizableForm, IRaisesEditEvents {
		/// <summary>
		/// Static because the static startup methods Main, StartCalendar and InitLog also log
		/// through it, before any form exists.
		/// </summary>
		private static ILog logger = LogManager.GetLogger(typeof(MainForm));

		/// <summary>
		/// Read once when the type is initialised. EnableMenu uses it to show the backup items only
		/// on the server machine. client_Disconnected reads the same setting again instead of using
		/// this field.
		/// </summary>
		private static bool runningAsServer = Settings.getBool(CalendarSettings.REMOTE_EVENT_IS_SERVER);
		/// <summary>
		/// These messages are loaded once at type initialisation from the MainGui resource manager,
		/// because the static startup code needs them before any instance, and so before Localize,
		/// has run.
		/// </summary>
		private static string LogFileErrorMsg = ResUtil.GetResourceString("LogFileErrorMsg", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		private static string NetworkConfigFailedMsg = ResUtil.GetResourceString("NetworkConfigFailedMsg", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		private static string NetworkConfigFailedMsgCaption = ResUtil.GetResourceString("NetworkConfigFailedMsgCaption", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		private static string CouldNotStartCalendarMsg = ResUtil.GetResourceString("CouldNotStartCalendarMsg", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		private static string CouldNotStartCalendarMsgCaption = ResUtil.GetResourceString("CouldNotStartCalendarMsgCaption", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		private static string LicenseValidationFailedMsg = ResUtil.GetResourceString("LicenseValidationFailedMsg", ResMgrFactory.GetResMgr(ResMgrFactory.MainGui));
		/// <summary>
		/// Name of the system-wide mutex that Main takes without waiting. Any process already
		/// holding a mutex with this name makes a new start return at once.
		/// </summary>
		private static string _appMutexName = "AdCal.exe";

		/// <summary>
		/// Pixel size given to the left and right panels' width and the bottom panel's height in
		/// InitForm. It keeps a thin margin around the docked calendar panel.
		/// </summary>
		private const int paddingSize = 2;

		/// <summary>
		/// Stays null unless InitRemoting finds client mode enabled. Dispose and
		/// UnSubscribeRemoteEvents therefore check for null before touching it.
		/// </summary>
		private RemoteEventClient remoteEventClient = null;
		/// <summary>
		/// Set only in Dispose. Both disconnect handlers and the finally block of ReconnectToServer
		/// check it, so closing the form never opens the reconnect dialog and never subscribes
		/// again.
		/// </summary>
		private bool shutDown = false;
        /// <summary>
        /// True only while ImportBackup runs. client_Disconnected returns early while it is set, so
        /// a remote disconnect during the import does not open the reconnect dialog.
        /// </summary>
        private bool runningBackupImport = false;
		/// <summary>
		/// Non-null only while ReconnectToServer shows its modal dialog. That method uses it as a
		/// guard, so a second disconnect posted meanwhile does not open a second dialog.
		/// </summary>
		private CheckDbConnectionForm frm = null;

		/// <summary>
		/// Shared security instance, set in the constructor. It decides whether signature checks
		/// are asked for and validates admins and resources before protected commands run.
		/// </summary>
		private static Jalrino.AdCalV2.Util.Security security;

		/// <summary>
		/// Appointment status changed handler.
		/// </summary>
		public delegate void ApptStatusChangeHandler(object sender, EventArgs ea);

		/// <summary>
		/// Used with BeginInvoke to run ReconnectToServer on the UI thread. The flag is true when
		/// the local database dropped and false when the remote event server dropped.
		/// </summary>
		private delegate void ReconnectDelegate(bool remoteConnection);

		#region Controls
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Panel pnlRight;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Panel pnlLeft;
		private Jalrino.AdCalV2.DayCal.CalendarEditor cCalEditor;
		private InfoBarEditor cInfoBar1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Source of the 32x32 toolbar icons. InitToolBar picks them by the index constants below.
		/// </summary>
		public System.Windows.Forms.ImageList imageList1;
		/// <summary>
		/// Started when a row is unselected and stopped when another row is selected. Its Tick
		/// refreshes the UI state only if no new selection arrived in between.
		/// </summary>
		private System.Windows.Forms.Timer unselectApptTimer;
		/// <summary>
		/// Refreshes the info bar every 30 seconds, interval set in the constructor, so the day
		/// colour follows the clock.
		/// </summary>
		private System.Windows.Forms.Timer updateInfoBarTimer;
		#endregion

		#region Toolbar items
		/// <summary>
		/// Positions in imageList1's embedded image stream. They must match the order of the images
		/// stored there, or buttons get the wrong icon or an out-of-range index.
		/// </summary>
		private const int NewApptBtnIconIndex = 0;
		private const int NewNoteBtnIconIndex = 1;
		private const int OpenBtnIconIndex = 2;
		private const int OpenCustBtnIconIndex = 3;
		private const int DeleteBtnIconIndex = 4;
		private const int OpenResBtnIconIndex = 5;
		private const int PrintBtnIconIndex = 6;
		private const int SearchApptBtnIconIndex = 7;
		private const int ClearSearchApptBtnIconIndex = 8;

		private CommandBarButton newApptBtn;
		private CommandBarButton newNoteBtn;
		private CommandBarButton openBtn;
		private CommandBarButton openCustBtn;
		private CommandBarButton openResBtn;
		private CommandBarButton deleteBtn;
		private CommandBarButton printBtn;
		private CommandBarButton searchBtn;
		private CommandBarButton clearSearchBtn;
		private CTextBox txtSearchAppt;
		private CommandBarComboBox searchApptField;
		#endregion

		#region Menu items
		private CommandBarButton mbNew;
		private CommandBarButton mbNewNote;
		private CommandBarButton mbOpen;
		private CommandBarButton mbExit;
		private CommandBarButton mbPrint;
		private CommandBarMenu mbEdit;
		private CommandBarButton mbDelete;
		private CommandBarMenu mbView;
		private CommandBarButton mbViewCust;
		private CommandBarButton mbViewCustCard;
		private CommandBarSeparator mbSep5;
		private CommandBarButton mbViewResource;
		private CommandBarSeparator mbSep3;
		private CommandBarButton mbNavCalToday;
		private CommandBarButton mbNavCalBack;
		private CommandBarButton mbNavCalForward;
		private CommandBarMenu mbApptStatus;
		private CommandBarCheckBox mbStatusBooked;
		private CommandBarCheckBox mbStatusArrived;
		private CommandBarCheckBox mbStatusMissed;
		private CommandBarMenu mbAdmin;
		private CommandBarButton mbAdminResource;
		private CommandBarButton mbAdminCalGroups;
		private CommandBarButton mbAdminTreatments;
		private CommandBarSeparator mbSepAdmin;
		private CommandBarMenu mbSignCheck;
		private CommandBarCheckBox mbSignCheckActive;
		private CommandBarCheckBox mbSignCheckNotActive;
		private CommandBarSeparator mbSepSignCheck;
		private CommandBarCheckBox mbSignCheckActiveLocal;
		private CommandBarMenu mbReports;
		private CommandBarButton mbMessageReport;
		private CommandBarButton mbAppointmentReport;
		private CommandBarMenu mbHelp;
		private CommandBarButton mbAbout;
		private CommandBarButton mbShowHelp;
		private CommandBarButton mbRegister;
		private CommandBarButton mbSettings;
		private CommandBarButton mbRunBackup;
		private CommandBarButton mbImportBackup;
		private CommandBarSeparator mbSepTools;
		private CommandBarSeparator mbSepTools1;
		private CommandBarButton mbImportCustomers;
		private CommandBarButton mbExportCustomers;
		private CommandBarMenu mbTools;
		#endregion

		#region CommandbarHandling
		/// <summary>
		/// Owns both the menu bar and the toolbar and gets the first look at key messages in
		/// ProcessCmdKey, which is how the menu shortcuts work.
		/// </summary>
		private CommandBarManager commandBarManager = new CommandBarManager();

		private CommandBar menuBar = new CommandBar(CommandBarStyle.Menu);
		private CommandBar toolBar = new CommandBar(CommandBarStyle.ToolBar);
        
        /// <summary>
        /// Placeholder shown in gray in the empty search box. SearchFieldIsEmpty treats text equal
        /// to it, ignoring case and surrounding blanks, as no search text. It therefore has to
        /// match what SetSearchFieldState writes.
        /// </summary>
        private string SearchBookedCustomerDefaultText = "Sök inbokad kund";
        
		/// <summary>
		/// These literals are built-in defaults. Localize replaces them from resources, and the
		/// constructor calls it before InitForm, because the menu and toolbar items copy the texts
		/// when they are created.
		/// </summary>
		private string toolBtnNewAppt = "Ny Bokning";
		private string toolBtnNewNote = "Ny Anteckning";
		private string toolBtnOpen = "Öppna";
		private string toolBtnShowCust = "Visa kundkort";
		private string toolBtnShowRes = "Visa resurskort";
		private string toolBtnDelete = "Ta bort";
		private string toolBtnPrint = "Skriv ut";
        private string toolBtnApptSearch = "Sök bokning";
        private string toolBtnClearSearch = "Rensa sökning";
        
        private string SearchNameOrNumberColText = "Sök bokning på kundens namn eller nummer";

		private string mnuNewAppt = "&Ny bokning...";

		private string mnuNewNote = "&Ny anteckning...";

		private string mnuFile = "&Arkiv";

		private string mnuPrint = "&Skriv ut...";

		private string mnuExit = "&Avsluta";

		private string mnuOpen = "&Öppna...";

		private string mnuDelete = "&Ta bort";

		private string mnuApptStatus = "&Bokningsstatus";

		private string mnuApptStatusBooked = "&Bokad";

		private string mnuApptStatusArrived = "&Kommit";

		private string mnuApptStatusMissed = "&Missad";

		private string mnuEdit = "&Redigera";

		private string mnuView = "&Visa";

		private string mnuToday = "I d&ag";

		private string mnuNext = "&Nästa dag";

		private string mnuPrevious = "&Föregående dag";

		private string mnuCustomer = "Kundk&ort...";

		private string mnuCustomers = "K&undregister...";

		private string mnuResource = "&Resurs...";

		private string mnuTools = "V&erktyg";
        private string mnuRunBackup = "Kör manuell &backup...";
        private string mnuImportBackup = "&Återskapa från backup...";
		private string mnuImportCustomers = "&Importera kunder...";
		private string mnuExportCustomers = "&Exportera kunder...";
        private string mnuSettings = "&Inställningar...";
		private string mnuReports = "&Rapporter";

		private string mnuApptReport = "&Bokningar per resurs...";

		private string mnuSmsReport = "&Sms rapport...";

		private string mnuAdmin = "A&dministrera";

		private string mnuAdminResources = "&Resurser...";

		private string mnuAdminServices = "&Tjänster...";

		private string mnuAdminGroups = "&Kalenderflikar...";

		private string mnuSecurity = "&Signaturkontroll";

		private string mnuSecActive = "&Aktiv...";

		private string mnuSecNotActive = "&Ej aktiv...";

		private string mnuSecActiveLocal = "&Aktiv för denna dator...";

		private string mnuHelp = "&Hjälp";

		private string mnuShowHelp = "&Hjälp om Jalrino Calendar";
		private string mnuAbout = "&Om Jalrino Calendar...";

		private string mnuRegister = "&Registrera licens...";

		private CommandBarSeparator mbSep1;
		private CommandBarSeparator mbSep2;
		/// <summary>
		/// Shown by the import-customers command before the file dialog opens. The import still
		/// goes ahead once the user dismisses it.
		/// </summary>
		private string ImportCustomersWarningMsg = "Kunder utan mobilnummer skapas alltid som nya." + Environment.NewLine + "Detta medför att dubletter av befintliga kunder skapas" + Environment.NewLine +
            "om filen innehåller kunder utan mobilnummer.";
		private string ImportCustomersWarningMsgCaption = "Import kan skapa dubletter";
        /// <summary>
        /// {0} is replaced with the number of imported contacts. ImportCustomers adds the file name
        /// on a new line after this text before formatting.
        /// </summary>
        private string ImportCustomersSuccessMsg = "Importerade {0} kontakt(er) från fil:";
        private string ImportCustomersSuccessMsgCaption = "Import klar ({0} st)";
        private string ImportCustomersNoneMsg = "Det fanns inga kontakter i filen";
        private string ImportCustomersNoneMsgCaption = "Inga kontakter importerade";
		private string ImportContactsFileFilter = "Kommaseparerade kontaktfiler (*.csv)|*.csv";
		private string ImportContactsTitle = "Välj kontaktfil att importera";
		private string ImportContactsProgressInfo = "Importerar kunder...";
		#endregion

		// end local strings

		/// <summary>
		/// New row created event.
		/// </summary>
		public event NewRowHandler NewRow;

		/// <summary>
		/// New note row created event.
		/// </summary>
		public event NewNoteRowHandler NewNoteRow;

		/// <summary>
		/// Open row clicked event.
		/// </summary>
		public event OpenRowHandler OpenRow;

		/// <summary>
		/// Delete row event.
		/// </summary>
		public event DeleteRowHandler DeleteRow;

		/// <summary>
		/// Appointment status changed.
		/// </summary>
		public event ApptStatusChangeHandler ApptStatusChange;
        
		/// <summary>
		/// Read and init string resources
		/// </summary>
		private void Localize() {
			// Every lookup below uses the MainGui resource manager stored in resMgr. The static
			// messages above are loaded separately.
			resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.MainGui);
			SearchBookedCustomerDefaultText = ResUtil.GetResourceString("SearchBookedCustomerDefaultText", resMgr);
			ImportContactsFileFilter = ResUtil.GetResourceString("ImportContactsFileFilter", resMgr);
			ImportContactsTitle = ResUtil.GetResourceString("ImportContactsTitle", resMgr);
			ImportContactsProgressInfo = ResUtil.GetResourceString("ImportContactsProgressInfo", resMgr);

			// Toolbar
			toolBtnNewAppt = ResUtil.GetResourceString("toolBtnNewAppt", resMgr);
			toolBtnNewNote = ResUtil.GetResourceString("toolBtnNewNote", resMgr);
			toolBtnOpen = ResUtil.GetResourceString("toolBtnOpen", resMgr);
			toolBtnShowCust = ResUtil.GetResourceString("toolBtnShowCust", resMgr);
			toolBtnShowRes = ResUtil.GetResourceString("toolBtnShowRes", resMgr);
			toolBtnDelete = ResUtil.GetResourceString("toolBtnDelete", resMgr);
			toolBtnPrint = ResUtil.GetResourceString("toolBtnPrint", resMgr);
			toolBtnApptSearch = ResUtil.GetResourceString("toolBtnApptSearch", resMgr);
			toolBtnClearSearch = ResUtil.GetResourceString("toolBtnClearSearch", resMgr);

			// Mainmenu
			mnuNewAppt = ResUtil.GetResourceString("mnuNewAppt", resMgr);
			mnuNewNote = ResUtil.GetResourceString("mnuNewNote", resMgr);
			mnuFile = ResUtil.GetResourceString("mnuFile", resMgr);
			mnuPrint = ResUtil.GetResourceString("mnuPrint", resMgr);
			mnuExit = ResUtil.GetResourceString("mnuExit", resMgr);
			mnuOpen = ResUtil.GetResourceString("mnuOpen", resMgr);
			mnuDelete = ResUtil.GetResourceString("mnuDelete", resMgr);
			mnuApptStatus = ResUtil.GetResourceString("mnuApptStatus", resMgr);
			mnuApptStatusBooked = ResUtil.GetResourceString("mnuApptStatusBooked", resMgr);
			mnuApptStatusArrived = ResUtil.GetResourceString("mnuApptStatusArrived", resMgr);
			mnuApptStatusMissed = ResUtil.GetResourceString("mnuApptStatusMissed", resMgr);
			mnuEdit = ResUtil.GetResourceString("mnuEdit", resMgr);
			mnuView = ResUtil.GetResourceString("mnuView", resMgr);
			mnuToday = ResUtil.GetResourceString("mnuToday", resMgr);
			mnuNext = ResUtil.GetResourceString("mnuNext", resMgr);
			mnuPrevious = ResUtil.GetResourceString("mnuPrevious", resMgr);
			mnuCustomer = ResUtil.GetResourceString("mnuCustomer", resMgr);
			mnuCustomers = ResUtil.GetResourceString("mnuCustomers", resMgr);
			mnuResource = ResUtil.GetResourceString("mnuResource", resMgr);
			mnuTools = ResUtil.GetResourceString("mnuTools", resMgr);
            mnuRunBackup = ResUtil.GetResourceString("mnuRunBackup", resMgr);
            mnuImportBackup = ResUtil.GetResourceString("mnuImportBackup", resMgr);
			mnuImportCustomers = ResUtil.GetResourceString("mnuImportCustomers", resMgr);
			mnuExportCustomers = ResUtil.GetResourceString("mnuExportCustomers", resMgr);
			mnuSettings = ResUtil.GetResourceString("mnuSettings", resMgr);
			mnuReports = ResUtil.GetResourceString("mnuReports", resMgr);
			mnuApptReport = ResUtil.GetResourceString("mnuApptReport", resMgr);
			mnuSmsReport = ResUtil.GetResourceString("mnuSmsReport", resMgr);
			mnuAdmin = ResUtil.GetResourceString("mnuAdmin", resMgr);
			mnuAdminResources = ResUtil.GetResourceString("mnuAdminResources", resMgr);
			mnuAdminServices = ResUtil.GetResourceString("mnuAdminServices", resMgr);
			mnuAdminGroups = ResUtil.GetResourceString("mnuAdminGroups", resMgr);
			mnuSecurity = ResUtil.GetResourceString("mnuSecurity", resMgr);
			mnuSecActive = ResUtil.GetResourceString("mnuSecActive", resMgr);
			mnuSecNotActive = ResUtil.GetResourceString("mnuSecNotActive", resMgr);
			mnuSecActiveLocal = ResUtil.GetResourceString("mnuSecActiveLocal", resMgr);
			mnuHelp = ResUtil.GetResourceString("mnuHelp", resMgr);
			mnuShowHelp = ResUtil.GetResourceString("mnuShowHelp", resMgr);
			mnuAbout = ResUtil.GetResourceString("mnuAbout", resMgr);
			mnuRegister = ResUtil.GetResourceString("mnuRegister", resMgr);
			SearchNameOrNumberColText = ResUtil.GetResourceString("SearchNameOrNumberColText", resMgr);

			// Import messages
			ImportCustomersWarningMsg = ResUtil.GetResourceString("ImportCustomersWarningMsg", resMgr);
			ImportCustomersWarningMsgCaption = ResUtil.GetResourceString("ImportCustomersWarningMsgCaption", resMgr);
			ImportCustomersSuccessMsg = ResUtil.GetResourceString("ImportCustomersSuccessMsg", resMgr);
			ImportCustomersSuccessMsgCaption = ResUtil.GetResourceString("ImportCustomersSuccessMsgCaption", resMgr);
			ImportCustomersNoneMsg = ResUtil.GetResourceString("ImportCustomersNoneMsg", resMgr);
			ImportCustomersNoneMsgCaption = ResUtil.GetResourceString("ImportCustomersNoneMsgCaption", resMgr);
		}	
			
		/// <summary>
		/// Needed to handle some keyboard shortcuts that are not
		/// handled by the form's MainMenu.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) { 
			// Lets the command bars handle their keyboard shortcuts first, such as Ctrl+P, Delete
			// and F5 to F12. A handled key returns true and goes no further.
			if (commandBarManager.PreProcessMessage(ref msg)) { 	
				return true; 
			}
			if (keyData == Keys.F10) { // because the splitter strib bar (horizontal resize an toolbar) steals the event
				// Returning true marks F10 as handled, so neither the form nor its base class acts
				// on it.
				return true;
			}
			// Every other key takes the normal form path.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Initialise the toolbar
		/// </summary>
		private void InitToolBar() {
			// Batches the item additions into one layout pass. ResumeLayout(false) at the end
			// closes the pair.
			toolBar.SuspendLayout();

			// Buttons
			newApptBtn   = new CommandBarButton(imageList1.Images[NewApptBtnIconIndex], toolBtnNewAppt, null, Keys.None);
			newNoteBtn   = new CommandBarButton(imageList1.Images[NewNoteBtnIconIndex], toolBtnNewNote, null, Keys.None);
			openBtn      = new CommandBarButton(imageList1.Images[OpenBtnIconIndex], toolBtnOpen, null, Keys.None);
			openCustBtn  = new CommandBarButton(imageList1.Images[OpenCustBtnIconIndex], toolBtnShowCust, null, Keys.None);
			openResBtn   = new CommandBarButton(imageList1.Images[OpenResBtnIconIndex], toolBtnShowRes, null, Keys.None);
			deleteBtn    = new CommandBarButton(imageList1.Images[DeleteBtnIconIndex], toolBtnDelete, null, Keys.None);
			printBtn     = new CommandBarButton(imageList1.Images[PrintBtnIconIndex], toolBtnPrint, null, Keys.None);
			//Search button and field
			searchBtn     = new CommandBarButton(imageList1.Images[SearchApptBtnIconIndex], toolBtnApptSearch, null, Keys.None);
			clearSearchBtn = new CommandBarButton(imageList1.Images[ClearSearchApptBtnIconIndex], toolBtnClearSearch, null, Keys.None);
           
			// Appending item button;
			toolBar.Items.Add(newApptBtn);
			toolBar.Items.Add(newNoteBtn);
			toolBar.Items.AddSeparator();
			toolBar.Items.Add(openBtn);
			toolBar.Items.Add(openCustBtn);
			toolBar.Items.AddSeparator();
			toolBar.Items.Add(deleteBtn);
			toolBar.Items.AddSeparator();
			toolBar.Items.Add(openResBtn);
			toolBar.Items.Add(printBtn);
			toolBar.Items.AddSeparator();
            // Free-text search box. Its four handlers swap the gray placeholder in and out and
            // enable the search buttons.
            txtSearchAppt = new CTextBox();
            txtSearchAppt.TextChanged += new EventHandler(txtSearchAppt_TextChanged);
            txtSearchAppt.KeyDown += new KeyEventHandler(txtSearchAppt_KeyDown);
            txtSearchAppt.GotFocus += new EventHandler(txtSearchAppt_GotFocus);
            txtSearchAppt.LostFocus += new EventHandler(txtSearchAppt_LostFocus);
            txtSearchAppt.TextBoxStyle = TextBoxStyles.AllowSpaces;
            txtSearchAppt.BlockSqlChars = true;
            txtSearchAppt.Width = 150;
            // Puts the gray placeholder in place. Any TextChanged raised here reaches searchBtn
            // and clearSearchBtn through SetSearchButtonState, which is why both buttons are
            // created above before this call.
            SetSearchFieldState(false);
			// A two-space label handed to the combo item as a spacer next to the text box.
			Label paddingPanel = new Label();
			paddingPanel.AutoSize = true;
			paddingPanel.Text = "  ";           
            // Wraps the search box and the spacer into one toolbar item, with
            // SearchNameOrNumberColText as its text.
            searchApptField = new CommandBarComboBox(SearchNameOrNumberColText, txtSearchAppt, paddingPanel);
            
            toolBar.Items.Add(searchApptField);
			toolBar.Items.Add(searchBtn);
            toolBar.Items.Add(clearSearchBtn);           
			// The toolbar is registered after the menu bar, because InitForm calls InitMainMenu
			// first. The manager is added to Controls in both init methods.
			commandBarManager.CommandBars.Add(toolBar);
			Controls.Add(commandBarManager);

			// Subscription
			newApptBtn.Click   += new EventHandler(newApptBtn_Click);
			newNoteBtn.Click   += new EventHandler(newNoteBtn_Click);
			openBtn.Click      += new EventHandler(openBtn_Click);
			openCustBtn.Click  += new EventHandler(openCustBtn_Click);
			openResBtn.Click   += new EventHandler(openResBtn_Click);
			deleteBtn.Click    += new EventHandler(deleteBtn_Click);
			printBtn.Click     += new EventHandler(printBtn_Click);
			searchBtn.Click += new EventHandler(searchBtn_Click);
            clearSearchBtn.Click += new EventHandler(clearSearchBtn_Click);

            // false resumes layout without forcing an immediate layout pass.
            toolBar.ResumeLayout(false);
		}

		/// <summary>
		/// Initialise the mainmenu
		/// </summary>
		public void InitMainMenu() {

			// Menuitems
			//		File
			mbNew 					= new CommandBarButton(mnuNewAppt);
			mbNewNote 				= new CommandBarButton(mnuNewNote);
			mbOpen   				= new CommandBarButton(mnuOpen);
			mbSep1  		 		= new CommandBarSeparator();
			mbPrint 				= new CommandBarButton(mnuPrint, null, Keys.Control | Keys.P);
			mbSep2		 			= new CommandBarSeparator();
			mbExit   				= new CommandBarButton(mnuExit, null, Keys.Alt | Keys.F4);
			CommandBarMenu mbFile 		= menuBar.Items.AddMenu(mnuFile);
			mbFile.Items.AddRange(new CommandBarItem[] {mbNew, mbNewNote, mbOpen, mbSep1, mbPrint, mbSep2, mbExit});

			//		Edit
			mbDelete 				= new CommandBarButton(mnuDelete, null, Keys.Delete);
			mbSep3 					= new CommandBarSeparator();
			//	    --Subsubmenu Booking status
			mbApptStatus			= new CommandBarMenu(mnuApptStatus);
			mbStatusBooked 			= new CommandBarCheckBox(mnuApptStatusBooked);
			mbStatusArrived 		= new CommandBarCheckBox(mnuApptStatusArrived);
			mbStatusMissed 			= new CommandBarCheckBox(mnuApptStatusMissed);
			mbApptStatus.Items.AddRange(new CommandBarItem[] {mbStatusBooked, mbStatusArrived, mbStatusMissed});
			//		--End Subsubmenu	Booking status
			mbEdit 					= menuBar.Items.AddMenu(mnuEdit);
			mbEdit.Items.AddRange(new CommandBarItem[] {mbDelete, mbSep3, mbApptStatus});

			//		View
			mbViewCust 			= new CommandBarButton(mnuCustomers, null, Keys.F5);  
			mbViewCustCard 		= new CommandBarButton(mnuCustomer, null, Keys.F6); 
			mbSep5				= new CommandBarSeparator();
			mbViewResource 		= new CommandBarButton(mnuResource, null, Keys.F7);
			mbSep3 				= new CommandBarSeparator();
			mbNavCalToday 		= new CommandBarButton(mnuToday, null, Keys.F9);
			mbNavCalBack 		= new CommandBarButton(mnuPrevious, null, Keys.F11);
			mbNavCalForward 	= new CommandBarButton(mnuNext, null, Keys.F12);

			mbView = menuBar.Items.AddMenu(mnuView);
			mbView.Items.AddRange(new CommandBarItem[] {mbViewCust, mbViewCustCard, mbSep3, mbViewResource, mbSep5, mbNavCalForward, mbNavCalBack, mbNavCalToday});

			//		Tools
            mbSettings = new CommandBarButton(mnuSettings);
            mbRunBackup = new CommandBarButton(mnuRunBackup);
           	mbImportBackup = new CommandBarButton(mnuImportBackup);           
            mbSepTools = new CommandBarSeparator();

			mbSepTools1 = new CommandBarSeparator();
			mbImportCustomers = new CommandBarButton(mnuImportCustomers); 
			mbExportCustomers = new CommandBarButton(mnuExportCustomers); 
			mbTools = menuBar.Items.AddMenu(mnuTools);
			mbTools.Items.AddRange(new CommandBarItem[] {mbExportCustomers, mbImportCustomers, mbSepTools1, mbRunBackup, mbImportBackup, mbSepTools, mbSettings});

			//		Report
			mbAppointmentReport 		= new CommandBarButton(mnuApptReport);
			mbMessageReport 		= new CommandBarButton(mnuSmsReport); 
			mbReports = menuBar.Items.AddMenu(mnuReports);
			mbReports.Items.AddRange(new CommandBarItem[] {mbAppointmentReport, mbMessageReport});

			//		Admin
			mbAdminCalGroups 		= new CommandBarButton(mnuAdminGroups); 
			mbAdminResource 	= new CommandBarButton(mnuAdminResources); 
			mbAdminTreatments 	= new CommandBarButton(mnuAdminServices); 
			mbSepAdmin 			= new CommandBarSeparator();
			mbSignCheck 		= new CommandBarMenu(mnuSecurity);
			mbSignCheckActive 	= new CommandBarCheckBox(null, mnuSecActive); 
			mbSignCheckNotActive = new CommandBarCheckBox(null, mnuSecNotActive); 
			mbSepSignCheck 		= new CommandBarSeparator();
			mbSignCheckActiveLocal = new CommandBarCheckBox(null, mnuSecActiveLocal);
			mbSignCheck.Items.AddRange(new CommandBarItem[] {mbSignCheckActive, mbSignCheckNotActive, mbSepSignCheck, mbSignCheckActiveLocal});
			mbAdmin = menuBar.Items.AddMenu(mnuAdmin);
			mbAdmin.Items.AddRange(new CommandBarItem[] {mbAdminResource, mbAdminTreatments, mbAdminCalGroups, mbSepAdmin, mbSignCheck});

			//		Help
			mbAbout 			= new CommandBarButton(mnuAbout);
			// F1 opens the help file through the mbShowHelp branch of OnMenuItemClicked.
			mbShowHelp			= new CommandBarButton(null, mnuShowHelp, null, Keys.F1);
			mbRegister			= new CommandBarButton(mnuRegister);
			mbHelp = menuBar.Items.AddMenu(mnuHelp);
			mbHelp.Items.Add(mbShowHelp);
			mbHelp.Items.Add(mbRegister);
			mbHelp.Items.Add(mbAbout);

			commandBarManager.CommandBars.Add(menuBar);
			Controls.Add(commandBarManager);

			// Subscription
			mbNewNote.Click 		    += new EventHandler(OnMenuItemClicked);
			mbNew.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbOpen.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbDelete.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbPrint.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbExit.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbViewCust.Click 	    	+= new EventHandler(OnMenuItemClicked);
			mbViewCustCard.Click    	+= new EventHandler(OnMenuItemClicked);
			mbViewResource.Click    	+= new EventHandler(OnMenuItemClicked);
			mbNavCalForward.Click    	+= new EventHandler(OnMenuItemClicked);
			mbNavCalBack.Click			+= new EventHandler(OnMenuItemClicked);
			mbNavCalToday.Click			+= new EventHandler(OnMenuItemClicked);
			// Subsubmenu Booking status
			mbApptStatus.DropDown 	    += new EventHandler(mbApptStatus_DropDown);
			// --Bookingstatus
			mbStatusBooked.Click    	+= new EventHandler(OnMenuItemClicked);
			mbStatusArrived.Click	    += new EventHandler(OnMenuItemClicked);
			mbStatusMissed.Click	    += new EventHandler(OnMenuItemClicked);
			//		Security
			mbSignCheckActive.Click     += new EventHandler(OnMenuItemClicked);
			mbSignCheckNotActive.Click  += new EventHandler(OnMenuItemClicked);
			mbSignCheckActiveLocal.Click+= new EventHandler(OnMenuItemClicked);
			//		Report
			mbMessageReport.Click 		+= new EventHandler(OnMenuItemClicked);
			mbAppointmentReport.Click 		+= new EventHandler(OnMenuItemClicked);
			//		Admin
			mbAdminTreatments.Click    	+= new EventHandler(OnMenuItemClicked);
			mbAdminResource.Click    	+= new EventHandler(OnMenuItemClicked);
			mbAdminCalGroups.Click 		+= new EventHandler(OnMenuItemClicked);
			//		Help
			mbAbout.Click 		    	+= new EventHandler(OnMenuItemClicked);
			mbShowHelp.Click		    += new EventHandler(OnMenuItemClicked);
            mbRegister.Click += new EventHandler(OnMenuItemClicked);
            mbSettings.Click += new EventHandler(mbSettings_Click);
            mbRunBackup.Click += new EventHandler(OnMenuItemClicked);
            mbImportBackup.Click += new EventHandler(OnMenuItemClicked);
            mbExportCustomers.Click += new EventHandler(OnMenuItemClicked);
            mbImportCustomers.Click += new EventHandler(OnMenuItemClicked);
		}
	
		#region Main
		public MainForm() {
			// InitializeComponent creates the controls, then Localize loads the texts. Both must
			// run before InitForm builds the menus, or the items would keep the built-in defaults.
			InitializeComponent();
			Localize();
			// Stored in the static field used by OnPrint, OnViewResource, the security menu and
			// the admin commands.
			security = Jalrino.AdCalV2.Util.Security.GetInstance();
			// Hands this form to the editor as the IRaisesEditEvents it works with. Docking fills
			// pnlMain.
			cCalEditor.SetMediator(this);
			cCalEditor.Dock = DockStyle.Fill;

			Closing += new System.ComponentModel.CancelEventHandler(MainForm_Closing);

			cCalEditor.CalGrpChanged += new EventHandler(cCalEditor_CalGrpChanged);
			// Changing the day updates the info bar texts and colour. The info bar's up and down
			// buttons step the editor one day forward or back.
			cCalEditor.DayChanged += new Jalrino.AdCalV2.DayCal.DayChangeHandler(cCalEditor_OnCurrentDayChanged);
			cInfoBar1.OnDownButtonClicked += new Jalrino.AdCalV2.MainGui.InfoBarEditor.DownButtonClicked(cInfoBar1_OnDownButtonClicked);
			cInfoBar1.OnUpButtonClicked += new  Jalrino.AdCalV2.MainGui.InfoBarEditor.UpButtonClicked(cInfoBar1_OnUpButtonClicked);

			// Selecting and unselecting rows drive the unselect timer, so the UI state is
			// refreshed immediately on select and with a delay on unselect.
			cCalEditor.RowSelected += new AppSelectedHandler(OnRowSelected);
			cCalEditor.RowUnSelected += new Jalrino.AdCalV2.Editor.RowUnSelectedHandler(OnRowUnSelected);

			// Runs before InitForm builds the menus.
			LoadForms();

			InitForm();

			// timer for reselect last selected row.
			unselectApptTimer.Enabled = false;
			unselectApptTimer.Tick += new EventHandler(UnselectAppointmentTimer_Tick);

			updateInfoBarTimer.Enabled = true;
			// 30000 ms means the info bar is refreshed every 30 seconds.
			updateInfoBarTimer.Interval = 30000;
			updateInfoBarTimer.Tick += new EventHandler(updateInfoBarTimer_Tick);

			// A dropped database connection posts ReconnectToServer(true) to the UI thread through
			// DatabaseConnection_Disconnected.
			DbConnectionUtil.getInstance().Disconnected += new EventHandler(DatabaseConnection_Disconnected);
		}

		/// <summary>
		/// Creates forms to create and initialize infratsructure for main menu.
		/// </summary>
		private void LoadForms () {
			// Only the constructors' side effects count here. Each form is disposed at once and no
			// instance is kept.
			ResourceEditForm res = new ResourceEditForm();
			res.Dispose();

			CustomerEditForm cust = new CustomerEditForm();
			cust.Dispose();

			CalGrpEditForm cal = new CalGrpEditForm();
			cal.Dispose();

			AdminForm custform = new AdminForm();
			custform.Dispose();

			TreatmentEditForm treatm = new TreatmentEditForm();
			treatm.Dispose();

			LicenseInfoForm licform = new LicenseInfoForm();
			licform.Dispose();
		}
        
        /// <summary>
        /// Initialize logging framework
        /// </summary>
        private static void InitLog() {

            // Reads the log path from settings. A missing setting writes an entry to the Windows
            // event log and throws, so StartCalendar stops with its could-not-start message.
            String logFile = null;
            try {
                logFile = Settings.getString(CalendarSettings.APP_LOGFILE);
            } catch (SettingNotFoundException) {
                System.Diagnostics.EventLog.WriteEntry("AdCal", "Unable to start without log file, Registry key: " + Settings.ToString(CalendarSettings.APP_LOGFILE), System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("Unable to start without log file, Registry key: " + Settings.ToString(CalendarSettings.APP_LOGFILE));
            }	
	
            FileInfo logFileInfo = new FileInfo(logFile);
            // Create does nothing if the directory already exists. It fails with IOException, for
            // example when the path names an existing file.
            DirectoryInfo dirInfo = logFileInfo.Directory;
            try {
                dirInfo.Create();
            } catch (System.IO.IOException ) {
                System.Diagnostics.EventLog.WriteEntry("AdCal", "Unable to create log file directory, path: " + dirInfo.FullName, System.Diagnostics.EventLogEntryType.Error);
                throw new Exception("Unable to create log file, path: " + logFileInfo.FullName);
            }

            // Try to open the logfile with all rights to catch exceptions of none is using this file...
            FileStream fs = null;
            try {
                // A probe open with read-write sharing. If another process holds the file in a way
                // that blocks this, the start fails with the localized LogFileErrorMsg that
                // contains the path. The stream is closed in finally in both cases.
                fs = logFileInfo.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            } catch (Exception ) {
                System.Diagnostics.EventLog.WriteEntry("AdCal", "Unable to create log file, path: " + logFileInfo.FullName + " Logged on as another user running the calendar?", System.Diagnostics.EventLogEntryType.Error);
                throw new Exception(string.Format(LogFileErrorMsg, logFileInfo.FullName));
            } finally {
                if (fs != null) { 
                    fs.Close();
                }
            }

            string logThreshold = Settings.getString(CalendarSettings.APP_LOG_TRESHOLD);
            bool   logToConsole = Settings.getBool(CalendarSettings.APP_LOG_TO_DEBUG);

            // Each line holds the date, thread, level padded to five characters, logger name,
            // nested context, the "auth" context property, the message and a newline.
            PatternLayout logPatternLayout = new PatternLayout("%d [%t] %-5p %c [%x] <%X{auth}> - %m%n");

            // With the debug setting on, a console appender at Debug level is added as well,
            // independent of the file threshold.
            if (logToConsole) {
                ConsoleAppender cAppender = new ConsoleAppender(logPatternLayout);
                cAppender.Threshold = log4net.Core.Level.Debug;
                BasicConfigurator.Configure(cAppender);
            }

            RollingFileAppender rfAppender = new RollingFileAppender();
            rfAppender.Layout = logPatternLayout;
            rfAppender.File = logFile;
            // Composite rolls the file both by date and by size. Each file rolls at 1 MB and at
            // most 20 backups are kept.
            rfAppender.RollingStyle = RollingFileAppender.RollingMode.Composite;
            // Looks the configured name up in log4net's level map. For example "DEBUG" gives
            // Debug, while an unknown name gives null and falls back to Warn below.
            rfAppender.Threshold = LogManager.GetRepository().LevelMap[logThreshold];
            if (rfAppender.Threshold == null) {
                rfAppender.Threshold = log4net.Core.Level.Warn;
            }
            rfAppender.AppendToFile = true;
            rfAppender.MaximumFileSize = "1MB";
            rfAppender.MaxSizeRollBackups = 20;
            // The active log keeps the configured file name, and rolled backups get suffixed
            // names.
            rfAppender.StaticLogFileName = true;
            rfAppender.ImmediateFlush = true;
            // log4net applies the properties set above only after ActivateOptions. Without it the
            // appender is not ready to write.
            rfAppender.ActivateOptions();

            // Attaches the file appender to the root logger, next to the console appender when
            // that one was configured.
            BasicConfigurator.Configure(rfAppender);

            // The blank lines mark each start inside the appended log file.
            logger.Info("");
            logger.Info("Log initialized");
            logger.Info("");
        }

		private void InitRemoting() {

			// Only client machines connect to the remote event server. Otherwise remoteEventClient
			// stays null and disconnect handling covers only the database.
			bool clientEnabled = Settings.getBool(CalendarSettings.REMOTE_EVENT_IS_CLIENT);

			if(clientEnabled) {
				string serverIP = Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_HOST);
				int serverPort = Settings.getInt(CalendarSettings.REMOTE_EVENT_SERVER_PORT);

				remoteEventClient = RemoteEventClient.GetInstance();

				// Subscribing before Connect makes sure a Connected or Disconnected event raised
				// during the connect attempt is not missed.
				SubscribeRemoteEvents();

				remoteEventClient.Connect(serverIP, serverPort);
			}
		}

		private void SubscribeRemoteEvents() {
            remoteEventClient.Connected +=new ConnectedEventHandler(client_Connected);
            remoteEventClient.Disconnected +=new DisconnectedEventHandler(client_Disconnected);
		}		
		
		private void UnSubscribeRemoteEvents() {
            if (remoteEventClient != null) {
                // Removing a new delegate instance works because delegates compare equal when
                // target and method match.
                remoteEventClient.Connected -= new ConnectedEventHandler(client_Connected);
                remoteEventClient.Disconnected -= new DisconnectedEventHandler(client_Disconnected);
            }
		}

		/// <summary>
		/// Control Init function.
		/// </summary>
		private void InitForm() {

			// Docking order decides the layout: status bar at the bottom, padding strips on left,
			// right and bottom, and the calendar panel filling what is left.
			statusBar.Dock = DockStyle.Bottom;

			pnlLeft.Width			= paddingSize;
			pnlLeft.Dock    		= DockStyle.Left; 

			pnlMain.Dock    		= DockStyle.Fill;

			pnlRight.Width			= paddingSize;
			pnlRight.Dock    		= DockStyle.Right; 

			pnlBottom.Height		= paddingSize;
			pnlBottom.Dock			= DockStyle.Bottom;

			// The menu bar is added to the command bar manager before the toolbar, which decides
			// their order on screen.
			InitMainMenu();
			InitToolBar();
		}

		protected override void Dispose( bool disposing ) {
            // Logged before log4net is shut down a few lines below. After that shutdown, later log
            // calls are no longer written.
            logger.Debug("Shutting down calendar");
            // Set before the disconnect below, so client_Disconnected and ReconnectToServer see
            // the shutdown and do not try to reconnect.
            shutDown = true;
			if (remoteEventClient != null) {
				// Unsubscribing first means the disconnect triggered by Disconnect does not reach
				// client_Disconnected at all.
				UnSubscribeRemoteEvents();
				remoteEventClient.Disconnect();
			}
            log4net.LogManager.Shutdown(); // ensure all logging events ae closed.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MainForm));
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.cCalEditor = new Jalrino.AdCalV2.DayCal.CalendarEditor();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.cInfoBar1 = new Jalrino.AdCalV2.MainGui.InfoBarEditor();
            this.pnlLeft = new System.Windows.Forms.Panel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.unselectApptTimer = new System.Windows.Forms.Timer(this.components);
            this.updateInfoBarTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBar
            // 
            this.statusBar.AccessibleRole = System.Windows.Forms.AccessibleRole.TitleBar;
            this.statusBar.CausesValidation = false;
            this.statusBar.Cursor = System.Windows.Forms.Cursors.Default;
            this.statusBar.Location = new System.Drawing.Point(0, 721);
            this.statusBar.Name = "statusBar";
            this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1});
            this.statusBar.ShowPanels = true;
            this.statusBar.Size = new System.Drawing.Size(1016, 20);
            this.statusBar.TabIndex = 0;
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.statusBarPanel1.Width = 1000;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.cCalEditor);
            this.pnlMain.Location = new System.Drawing.Point(56, 120);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(680, 336);
            this.pnlMain.TabIndex = 5;
            // 
            // cCalEditor
            // 
            this.cCalEditor.Location = new System.Drawing.Point(24, 16);
            this.cCalEditor.Name = "cCalEditor";
            this.cCalEditor.Size = new System.Drawing.Size(632, 304);
            this.cCalEditor.TabIndex = 6;
            // 
            // pnlRight
            // 
            this.pnlRight.Location = new System.Drawing.Point(784, 176);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(8, 168);
            this.pnlRight.TabIndex = 6;
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(216, 496);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(504, 8);
            this.pnlBottom.TabIndex = 8;
            // 
            // cInfoBar1
            // 
            this.cInfoBar1.ButtonsVisible = false;
            this.cInfoBar1.DayLabelText = null;
            this.cInfoBar1.DayLabelVisible = false;
            this.cInfoBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.cInfoBar1.InfoLabelText = null;
            this.cInfoBar1.InfoPanelColor = System.Drawing.Color.Gray;
            this.cInfoBar1.LabelTextColor = System.Drawing.Color.White;
            this.cInfoBar1.Location = new System.Drawing.Point(0, 0);
            this.cInfoBar1.Name = "cInfoBar1";
            this.cInfoBar1.Size = new System.Drawing.Size(1016, 32);
            this.cInfoBar1.TabIndex = 9;
            // 
            // pnlLeft
            // 
            this.pnlLeft.Location = new System.Drawing.Point(24, 208);
            this.pnlLeft.Name = "pnlLeft";
            this.pnlLeft.Size = new System.Drawing.Size(8, 104);
            this.pnlLeft.TabIndex = 11;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(32, 32);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(1016, 741);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlLeft);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.pnlRight);
            this.Controls.Add(this.cInfoBar1);
            this.Controls.Add(this.statusBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1024, 768);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Jalrino Calendar";
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// Make sure There is only One instance of the program
		/// </summary>
		[STAThread]
		static void Main() {
			try {
				// Establish only one instance of Calendar
				using (Mutex mtx = new Mutex(false, _appMutexName)) {
					// WaitOne(0) tests the mutex without blocking. The using block holds it during
					// StartCalendar and so for the whole run of the form, so a second start finds
					// it taken, logs an information entry and quits.
					if (mtx.WaitOne(0, false) == false) {
						System.Diagnostics.EventLog.WriteEntry("Jalrino Calendar Startup", "User tried to start Calendar when already started", System.Diagnostics.EventLogEntryType.Information);
						return;
					}

                    // Resource lookups made after this line use the user's regional culture as the
                    // UI language.
                    Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;

                    if (AdCalLicense.GetInstance().IsTRIAL) {
                        // A trial license shows the license dialog, and a false result ends the
                        // program before the splash appears.
                        if(!AdCalLicense.ShowLicenseInfoDialog()) {
                            return;
                        }
                    }
                    
                    SplashScreen.ShowSplashScreen();
					StartCalendar();
				}
            } catch (System.ComponentModel.LicenseException e) {
                // The splash is closed in every catch and again in finally, so CloseForm is called
                // twice on failure and more than once at the end.
                SplashScreen.CloseForm();
                System.Diagnostics.EventLog.WriteEntry("Jalrino Calendar Startup", "Failed to start calendar. " + e.Message + " " + e.StackTrace, System.Diagnostics.EventLogEntryType.Error);
                CalUtil.ShowError(e.Message, LicenseValidationFailedMsg);
			} catch (ServerConnectionFailedException) {
				SplashScreen.CloseForm();
                System.Diagnostics.EventLog.WriteEntry("Jalrino Calendar Startup", "Failed to connect to server at start up.", System.Diagnostics.EventLogEntryType.Error);
				CalUtil.ShowNoConnectionToServerMessage(logger);
			} catch (Exception e) {
				SplashScreen.CloseForm();
                System.Diagnostics.EventLog.WriteEntry("Jalrino Calendar Startup", "Failed to start Calendar. " + e.Message + " " + e.StackTrace, System.Diagnostics.EventLogEntryType.Error);
				CalUtil.ShowDefaultError(logger, e);
			} finally {
				SplashScreen.CloseForm();
			}
		}

		private static void StartCalendar() {
			try {
                // An empty database server setting means first use or a lost configuration. The
                // network dialog must succeed, or the user sees a warning and the program ends
                // without logging being set up.
                if (Settings.getString(CalendarSettings.DB_FB_SERVER) == "") {
                    using (Jalrino.ConfigNetClient.ConfigNetClientForm netForm = new Jalrino.ConfigNetClient.ConfigNetClientForm()) {
                        if (netForm.ShowDialog() != DialogResult.OK) {
                            MessageBox.Show(NetworkConfigFailedMsg, NetworkConfigFailedMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            return;
                        }
                    }
                }

				InitLog();  // This ones need to be called AFTER the Settings for servers and Serial is set.
            
				// Checked before building the form, so the form is never created without a
				// database.
				if (!CalUtil.HasDBConnection()) {
					throw new ServerConnectionFailedException("No database conneciton");
				}

				MainForm mainForm = new MainForm();
                try {
                    // Blocks until the main form closes. An exception that escapes the message
                    // loop is logged as fatal and shown with its stack trace.
                    Application.Run(mainForm);
                } catch (Exception e) {
                    SplashScreen.CloseForm();
                    logger.Fatal("Application main thread exited", e);
                    CalUtil.ShowError("Fatal error, exiting due to exception: " + e.Message + Environment.NewLine + e.StackTrace, "Jalrino Calendar application error");
                    return;
                }
			} catch (ServerConnectionFailedException sce) {
				// Passed on to Main, whose handler shows the specific no-connection message rather
				// than the generic one below.
				throw sce;
			} catch (Exception e) {
                // Every other startup failure, including those thrown by InitLog, ends up here: it
                // is logged and shown in the could-not-start message box.
                logger.Error(e.Message, e);
				SplashScreen.CloseForm();
                MessageBox.Show(CouldNotStartCalendarMsg + " " + e.Message, CouldNotStartCalendarMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
		#endregion

		private void cInfoBar1_OnDownButtonClicked(object infoBar, System.EventArgs notUsed) {
			// The info bar's down button goes back one day and its up button forward, the same as
			// F11 and F12.
			cCalEditor.MoveBackOneDay();
		}

		private void cInfoBar1_OnUpButtonClicked(object infoBar, System.EventArgs notUsed) {
			cCalEditor.MoveForwardOneDay();
		}

		private void UpdateInfoBar(DateTime currentDay) {
			// The texts come from the editor, and the colour from comparing the day with the
			// clock.
			cInfoBar1.InfoLabelText = cCalEditor.GetInfoText();
			cInfoBar1.DayLabelText = cCalEditor.GetDayInfoText();
			SetInfoBarColor(currentDay);
		}



		private void cCalEditor_OnCurrentDayChanged(object calendar, DayInfoEventArgs dayInfo) {
			UpdateInfoBar(dayInfo.currentDay);
		}


		private void SetInfoBarColor(DateTime day) {
			// Today gets soft green with gray text. An earlier date gets blood red with white
			// text, and a later date gets gray with white text. For example, yesterday shown at
			// 09:00 is earlier than DateTime.Now and turns red, while tomorrow stays gray.
			if(day.Date == DateTime.Now.Date) {
				this.cInfoBar1.InfoPanelColor 	=  CalendarColors.SoftGreen;
				this.cInfoBar1.LabelTextColor 	= CalendarColors.Gray;
			} else {
				if(day < DateTime.Now) {
					this.cInfoBar1.InfoPanelColor =  CalendarColors.BloodRed;
					this.cInfoBar1.LabelTextColor = CalendarColors.White;
				} else {
					this.cInfoBar1.InfoPanelColor = CalendarColors.Gray;
					this.cInfoBar1.LabelTextColor = CalendarColors.White;
				}
			}
		}

		/// <summary>
		/// Print the selected resources bookings.
		/// </summary>
		private void OnPrint() {
            try {
                // With signatures required, the user must validate a resource, and only that
                // resource's schedule is printed. A null result prints nothing. Without
                // signatures, the current selection is printed.
                if (security.AskForSignature()) {
                    ResourceRow resource = security.ValidateAnyResource();
                    if (resource != null) {
                        cCalEditor.PrintResourceSchedule(resource);
                    }
                } else {
                    cCalEditor.PrintSelection();
                }
            } catch (Exception e) {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

		/// <summary>
		/// Open the seleted bookings customer card.
		/// </summary>
		private void OnViewCustomer() {
            try {
                // Any failure is reported through the default error dialog instead of leaving the
                // handler.
                cCalEditor.ShowBookedCustomer();
            } catch (Exception e) {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

		/// <summary>
		/// Open the resource card for the currently selected bookings resource.
		/// </summary>
		private void OnViewResource() {
            try {
                // Null means the validation was cancelled or failed, and nothing is shown.
                // Otherwise the card opens and the editor is told the resource may have changed.
                ResourceRow resource = security.ValidateAnyResource();
                if (resource != null) {
                    cCalEditor.ShowResource(resource);
                    cCalEditor.RaiseResourceChangedEvent(resource);
                }
            } catch (Exception e) {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

		private void OnMenuItemClicked(Object sender, EventArgs e) {
			// Dispatch compares the sender with each stored item, so only items kept in the fields
			// above can be matched, and the sender must be a CommandBarItem for the cast.
			CommandBarItem item = (CommandBarItem)sender;
			if(item.Equals(mbNew)) {
				OnNewClicked(this, EventArgs.Empty);
            } else if (item.Equals(mbNewNote)) {
                OnNewNoteClicked(this, EventArgs.Empty);
            } else if (item.Equals(mbOpen)) {
				OnOpenClicked(this, EventArgs.Empty);
			} else if(item.Equals(mbDelete)) {
				OnDeleteClicked(this, EventArgs.Empty);
			} else if(item.Equals(mbPrint)) {
				OnPrint();
			} else if(item.Equals(mbViewCust)) {
				ShowCustomers();
			} else if(item.Equals(mbViewCustCard)) {
				OnViewCustomer();
			} else if(item.Equals(mbViewResource)) {
				OnViewResource();
			} else if(item.Equals(mbNavCalForward)) {
				cCalEditor.MoveForwardOneDay();
			} else if(item.Equals(mbNavCalBack)) {
				cCalEditor.MoveBackOneDay();
			} else if(item.Equals(mbNavCalToday)) {
				cCalEditor.MoveToToday();
			} else if(item.Equals(mbExit)) {
				OnExitClicked(this, EventArgs.Empty);
			} else if(item.Equals(mbStatusBooked)) {
				// Sets the status on the editor's selected appointment, then moves the check mark
				// so exactly one status shows as checked.
				cCalEditor.SetSelectedApptStatus((int)AppStatusType.Booked);
				CheckApptStatus((CommandBarCheckBox)item);
			} else if(item.Equals(mbStatusArrived)) {
				cCalEditor.SetSelectedApptStatus((int)AppStatusType.Arrived);
				CheckApptStatus((CommandBarCheckBox)item);
			} else if(item.Equals(mbStatusMissed)) {
				cCalEditor.SetSelectedApptStatus((int)AppStatusType.Missed);
				CheckApptStatus((CommandBarCheckBox)item);
			} else if(item.Equals(mbSignCheckActive)) {
				// The setting changes only if it differs and an admin validates.
				// EnableSecurityMenu runs in every case, so the check marks are rewritten from
				// security.Active whatever the click did.
				if(!security.Active) {
					if (security.ValidateAdmin()) {
                        security.Active = true;
					}
				}
				EnableSecurityMenu();
			}else if(item.Equals(mbSignCheckNotActive)) {
				if(security.Active) {
					if (security.ValidateAdmin()) {
						security.Active = false;
					}
				}
				EnableSecurityMenu();
			}else if(item.Equals(mbSignCheckActiveLocal)) {
                // The local signature check toggles after admin validation. The resulting check
                // mark depends on whether the current security level is PowerUser, see
                // EnableSecurityMenu.
                if (security.LocalSecurityCheckOn()) {
                    if (security.ValidateAdmin()) {
                        security.TurnOffLocalSignatureCheck();
                    }
                } else {
                    if (security.ValidateAdmin()) {
                        security.TurnOnLocalSignatureCheck();
                    }
                }
				EnableSecurityMenu();
            } else if (item.Equals(mbRunBackup)) {
				// Backup and restore require admin validation. Their items are visible only on the
				// server.
				if(!security.ValidateAdmin()) {
					return;
				}
                RunManualBackup();
            } else if (item.Equals(mbImportBackup)) {
				if(!security.ValidateAdmin()) {
					return;
				}
                ImportBackup();
			} else if(item.Equals(mbImportCustomers)) {
                try {
                    if (security.ValidateAdmin()) {
                        // The warning is informational. ImportCustomers runs as soon as it is
                        // dismissed.
                        CalUtil.ShowWarn(ImportCustomersWarningMsg, ImportCustomersWarningMsgCaption);
                        ImportCustomers();
                    }
                } catch (Exception err) {
                    CalUtil.ShowDefaultError(logger, err);
                }
			} else if(item.Equals(mbExportCustomers)) {
                try {
                    // With signatures required, the export form gets the validated resource.
                    // Otherwise an admin must validate, and the form opens without a resource set.
                    if (security.AskForSignature()) {
                        ResourceRow resource = security.ValidateAnyResource();
                        if (resource != null) {
                            using (ExportCustomersForm frm = new ExportCustomersForm()) {
                                frm.Resource = resource;
                                frm.ShowDialog(this);
                            }
                        }
                    } else {
                        if (security.ValidateAdmin()) {
                            using (ExportCustomersForm frm = new ExportCustomersForm()) {
                                frm.ShowDialog(this);
                            }
                        }
                    }
				} catch (System.Exception err) {
                    CalUtil.ShowDefaultError(logger, err);
				}
			} else if(item.Equals(mbMessageReport)) {
				// The message report needs an admin. The appointment report below only needs some
				// validated resource, which becomes the report's resource.
				if(!security.ValidateAdmin()) {
					return;
				}
				using(Jalrino.AdCalV2.Report.MessReportForm rep = new Jalrino.AdCalV2.Report.MessReportForm()) {
					rep.ShowDialog(this);
				}
			} else if(item.Equals(mbAppointmentReport)) {
				ResourceRow resourceRow = security.ValidateAnyResource();
				if(resourceRow == null) {
					return;
				}
				using(Jalrino.AdCalV2.Report.ApptReportForm apptRep = new Jalrino.AdCalV2.Report.ApptReportForm()) {
					apptRep.CurrResource = resourceRow;
					apptRep.ShowDialog(this);
				}
			} else if(item.Equals(mbAdminCalGroups)) {
				if(!security.ValidateAdmin()) {
					return;
				}
				using(CalGrpAdminForm frm = new CalGrpAdminForm()) {
					frm.ShowDialog(this);
				}
                // Raised after the dialog closes whatever the user did in it, so the tabs and the
                // resource lists are always reloaded.
                cCalEditor.RaiseRefreshGroupsEvent();
                cCalEditor.RaiseResourcesChangedEvent();
			} else if(item.Equals(mbAdminResource)) {
				if(!security.ValidateAdmin()) {
					return;
				}
				using(ResourceAdmin frm = new ResourceAdmin()) {
					frm.ShowDialog(this);
				}
				// Resource changes can alter the day's columns, so the current day is reloaded
				// before the resources-changed event is raised.
				cCalEditor.LoadCurrentDay();
				cCalEditor.RaiseResourcesChangedEvent();
			} else if(item.Equals(mbAdminTreatments)) {
				if(!security.ValidateAdmin()) {
					return;
				}
				using(TreatmentAdmin frm = new TreatmentAdmin()) {
					frm.ShowDialog(this);
				}
				cCalEditor.RaiseResourcesChangedEvent();
			} else if(item.Equals(mbAbout)) {
				using(AboutForm frm = new AboutForm()) {
					frm.ShowDialog(this);
				}
			} else if(item.Equals(mbShowHelp)) {
                try {
                    // A Swedish UI culture appends "_sv" to the configured help path. For example
                    // a base path P opens P_sv.chm in Swedish and P.chm otherwise.
                    string lang = "";
                    if (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.Equals("sv")) {
                        lang = "_sv";
                    }
                    System.Windows.Forms.Help.ShowHelp(this, Settings.getString(CalendarSettings.APP_HELP_FILE_PATH) + lang + ".chm");
                } catch (System.Exception err) {
                    CalUtil.ShowDefaultError(logger, err);
                }
            } else if(item.Equals(mbRegister)) {
                using(PelbeTec.RegisterLicenseForm frm = new RegisterLicenseForm()) {
                    frm.ShowDialog(this);
                }
			} else {
				// Reached only by an item subscribed to OnMenuItemClicked that has no branch
				// above.
				System.Windows.Forms.MessageBox.Show("Menu item not implemented, add handler in MainGui.MainForm.OnMenuItemClicked()");
			}
		}

		private void ImportCustomers() {
			try {
				// The wait cursor covers the file dialog and the import. The outer finally
				// restores it even when the method returns early or throws.
				Cursor.Current = Cursors.WaitCursor;

				using (OpenFileDialog openFileDialog = new OpenFileDialog()) {
					openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyComputer);
					openFileDialog.Filter = ImportContactsFileFilter;
					openFileDialog.Multiselect = false;
					openFileDialog.ShowHelp = false;
					openFileDialog.Title =  ImportContactsTitle;


					DialogResult res = openFileDialog.ShowDialog();
					if(res==DialogResult.OK) {

						// The progress form is closed and disposed in finally, so an invalid file
						// that makes the method return early, or a failing read, does not leave it
						// open.
						ProgressForm frmProgress = null;
						try {
							int nbr = 0;
							string fileName = openFileDialog.FileName; 
							frmProgress = new ProgressForm();
							frmProgress.Text = this.ImportContactsProgressInfo;
							frmProgress.Show();
							CSVReader reader = new CSVReader();
							// Perform file and header check.
							if(!reader.ValidateFile(fileName)) {
								return;
							}
							// Read file
							nbr = reader.ReadCSV( frmProgress.progressBar1 ,fileName);
							
							frmProgress.Close();

							// A count above zero reports success with the count and the file name.
							// Zero shows a warning that the file held no contacts.
							if(nbr>0) {
								MessageBox.Show(string.Format(this.ImportCustomersSuccessMsg + Environment.NewLine + fileName, nbr), string.Format(ImportCustomersSuccessMsgCaption,nbr), MessageBoxButtons.OK, MessageBoxIcon.Information);
							} else {
								MessageBox.Show(ImportCustomersNoneMsg, ImportCustomersNoneMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							}
                        } finally {
							if (frmProgress != null) {
                                frmProgress.Close();
                                frmProgress.Dispose();
							} 
                        }
					}
				} // using
			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

        private void ImportBackup() {
            try {
                // Suppresses remote reconnect handling for the whole import. finally clears the
                // flag even if the import throws.
                runningBackupImport = true;
                ManualBackup backup = new ManualBackup(this);
                // The calendar is reloaded only when the import reports success.
                if (backup.ImportBackup()) {
                    RefreshCalendar();
                }
            } finally {
                runningBackupImport = false;
            }
        }

        private void RunManualBackup() {
            ManualBackup backup = new ManualBackup(this);
            backup.RunManualBackup();
        }

		private void ShowCustomers() {
            try {
                // Gets the same singleton through GetInstance into a local variable that hides the
                // static field of the same name.
                Jalrino.AdCalV2.Util.Security security = Jalrino.AdCalV2.Util.Security.GetInstance();
                // With signatures required, the register shows only the validated resource's
                // customers, and a null resource opens nothing. Otherwise all customers are shown.
                if (security.AskForSignature()) {
                    AdCalV2.Db.ResourceRow resource = security.ValidateAnyResource();
                    if (resource != null) {
                        using (CustomerAdmin frm = new CustomerAdmin()) {
                            frm.ShowResCustOnly = true;
                            frm.Resource = resource;
                            frm.ShowDialog(this);
                        }
                    }
                } else {
                    using (CustomerAdmin frm = new CustomerAdmin()) {
                        frm.ShowResCustOnly = false;
                        frm.ShowDialog(this);
                    }
                }
            } catch (Exception e) {
                CalUtil.ShowDefaultError(logger, e);
            }
		}

		/// <summary>
		/// Toggle menuchecks set menuitem to checked
		/// </summary>
		/// <param name="mbItem"></param>
		private void CheckApptStatus(CommandBarCheckBox mbItem) {
			// Unchecks every status and then checks the one clicked, so exactly one is checked
			// afterwards.
			foreach(CommandBarCheckBox item in this.mbApptStatus.Items) {
				item.IsChecked = false;
			}
			mbItem.IsChecked = true;
		}


		private void OnNewClicked(object sender, EventArgs e) {
			// Each forwarder raises its event only when something is subscribed. The sender is the
			// form for menu commands and the button for toolbar clicks.
			if (NewRow != null) {
				NewRow(sender, e);
			}
		}
        
		private void OnNewNoteClicked(object sender, EventArgs e) {
			if (NewNoteRow != null) {
				NewNoteRow(sender, e);
			}
		}
        
		private void OnOpenClicked(object sender, EventArgs e) {
			if (OpenRow != null) {
				OpenRow(sender, e);
			}
		}

		private void OnDeleteClicked(object sender, EventArgs e) {
			if (DeleteRow != null) {
				DeleteRow(sender, e);
			}
		}

		private void OnExitClicked(object sender, EventArgs e) {
			// Closing the main form ends Application.Run in StartCalendar.
			Close();
		}

		private void RaiseApptStatusChangedEvent() {
			if(this.ApptStatusChange!=null) {
				ApptStatusChange(this, EventArgs.Empty);
			}
		}	

		// A new row is selected
		private void OnRowSelected(object sender, EventArgs rce) { // stop the unselect event, since another row has been selected
			unselectApptTimer.Enabled = false;
			// Refreshes the buttons and menus for the new selection at once.
			this.SetUIState(cCalEditor);
		}

		private void OnRowUnSelected(object sender, EventArgs rce) {
			// Example: unselecting a row and selecting another within the 100 ms interval stops
			// the timer in OnRowSelected, so only the selection refresh runs.
			unselectApptTimer.Enabled = true; // timer is turned on between events so that new event can cancel;
		}

		/// <summary>
		/// Set the controls UISate accoring to the provided editState
		/// </summary>
		/// <param name="editor">The controll editor to query for state</param>
		public void SetUIState(ISupportsEdit editor) {
			// The state comes from the editor passed in, but the info bar always reads cCalEditor.
			EditState editState = editor.GetState();

			UpdateInfoBar(cCalEditor.CurrentDay);
			EnableButtons(editState);
			EnableMenu(editState);
			
		}

		private void EnableButtons(EditState editState) {
			// Each test is true when the flag's bit is set. For example, with NewEnabled and
			// OpenEnabled set, new, note and open are enabled while customer and delete are
			// disabled.
			newApptBtn.IsEnabled		= !((editState & EditState.NewEnabled) == 0);
			newNoteBtn.IsEnabled		= !((editState & EditState.NewEnabled) == 0);
			openBtn.IsEnabled		    = !((editState & EditState.OpenEnabled) == 0);
			openCustBtn.IsEnabled		= !((editState & EditState.OpenCustomerEnabled) == 0);
			deleteBtn.IsEnabled		    = !((editState & EditState.DeleteEnabled) == 0);
			printBtn.IsEnabled		    = true; // always enabled
			openResBtn.IsEnabled		= true; // always enabled
		}


		private void EnableSecurityMenu() {
			bool secOn = security.Active;
			// The local-signature item shows checked for every level except PowerUser.
			bool chkLocalSignature = !(security.CurrentLevel == Jalrino.AdCalV2.Util.Security.Level.PowerUser);
			this.mbSignCheckActive.IsChecked = secOn;
			this.mbSignCheckNotActive.IsChecked = !secOn;
			// The separator and the local-signature item appear only while signature checking is
			// active.
			this.mbSepSignCheck.IsVisible = secOn;
			this.mbSignCheckActiveLocal.IsVisible = secOn;
			this.mbSignCheckActiveLocal.IsChecked = chkLocalSignature;
		}

		private void EnableMenu(EditState editState) {
			// Runs on every UI state refresh, so the security check marks never drift from
			// security's settings.
			EnableSecurityMenu();
			

			this.mbNew.IsEnabled			= !((editState & EditState.NewEnabled) == 0);
            this.mbNewNote.IsEnabled = !((editState & EditState.NewEnabled) == 0);
            this.mbOpen.IsEnabled			= !((editState & EditState.OpenEnabled) == 0);
			this.mbViewCustCard.IsEnabled	= !((editState & EditState.OpenCustomerEnabled) == 0);
			this.mbDelete.IsEnabled		    = !((editState & EditState.DeleteEnabled) == 0);
			// Unlike the toolbar print button, the Print menu item follows the PrintEnabled flag.
			this.mbPrint.IsEnabled		    = !((editState & EditState.PrintEnabled) == 0);
			// The submenu is enabled when any of the three status-enabled bits is set. For
			// example, with only StatArrivedEnabled set, the submenu opens with only Arrived
			// selectable.
			this.mbApptStatus.IsEnabled	    = (((editState & EditState.StatBookedEnabled) != 0) || ((editState & EditState.StatArrivedEnabled) != 0)  || ((editState & EditState.StatMissedEnabled) != 0));
			this.mbStatusBooked.IsEnabled	= !((editState & EditState.StatBookedEnabled) == 0);
			this.mbStatusArrived.IsEnabled	= !((editState & EditState.StatArrivedEnabled) == 0);
			this.mbStatusMissed.IsEnabled	= !((editState & EditState.StatMissedEnabled) == 0);
			this.mbStatusBooked.IsChecked	= !((editState & EditState.StatBookedChecked) == 0);
			this.mbStatusArrived.IsChecked	= !((editState & EditState.StatArrivedChecked) == 0);
			this.mbStatusMissed.IsChecked	= !((editState & EditState.StatMissedChecked) == 0);
            // The backup and restore items and their separator are shown only when this machine
            // runs as the remote event server.
            this.mbImportBackup.IsVisible = runningAsServer;
            this.mbRunBackup.IsVisible = runningAsServer;
            this.mbSepTools.IsVisible = runningAsServer;
		}

		/// <summary>
		/// The main menu event called when allowed (Refreshed) before dropdown.
		/// Sets the state of the submenus main item according to state in editstate. 
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Not used</param>
		private void muApptStatus_Popup (object sender, EventArgs e) {
			// Rebuilds the menu state from the editor's current EditState.
			EnableMenu(cCalEditor.GetState());
		}


		/// <summary>
		/// Form has been created / displayed inform UIState
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Not used</param>
		private void MainForm_Load (object sender, EventArgs e) {
			// Sets the initial button and menu state and disables the search buttons while the box
			// shows its placeholder.
			SetUIState(cCalEditor);
			SetSearchButtonState();

            if (SplashScreen.SplashForm != null) {
                SplashScreen.SplashForm.Owner = this;
			}


            Activate(); // just to make sure we set the active focus on the main form, because Splash form sometimes takes over and is not always closed

            // To make sure that the client is in sync after load
            System.Windows.Forms.Application.DoEvents();
            SplashScreen.CloseForm();
            TopLevel = true;
            
			// Remote events are connected last, once the form is visible and its state is set.
			InitRemoting();
		}

		private void client_Connected(object sender, EventArgs ea) {
			// Only logged. Reconnection is handled in client_Disconnected.
			logger.Info("Connected to server");
		}

		private void client_Disconnected(object sender, EventArgs ea) {
            // Disconnects during a backup import or while shutting down are only logged.
            if (runningBackupImport) {
                logger.Info("Running backup import, will not try to reconnect to server");
                return;
            } else if (shutDown) {
                logger.Info("Closing Application, will not try to reconnect to server");
                return;
            }

            logger.Info("Remote client disconnected event triggered, trying to reconnect");

            // The server machine has nothing to reconnect to. On the UI thread it shows the
            // no-connection message and closes the calendar.
            if (Settings.getBool(CalendarSettings.REMOTE_EVENT_IS_SERVER)) {
                // On the UI thread, and no reconnect: the calendar closes.
                BeginInvoke(new MethodInvoker(delegate {
                    CalUtil.ShowNoConnectionToServerMessage(logger);
                    Close();
                }));
                return;
            }

            System.Object[] args = { false };

            if (this != null) {
                // This event can come from a non-UI thread, so ReconnectToServer is posted to the
                // UI thread with false, meaning the remote event server.
                BeginInvoke(new ReconnectDelegate(ReconnectToServer), args);
            }
		}

        /// <summary>
        /// Server is down, open connection form and let user know that calendar is waiting for server.
        /// </summary>
        /// <param name="remoteConnection"></param>
        private void ReconnectToServer(bool remoteConnection) {
            // The frm guard makes overlapping disconnects open only one dialog. Later posted calls
            // find it set and do nothing.
            if (frm == null) {
                try {
                    // Remote events stay unsubscribed while the dialog is open, so further
                    // disconnect events do not queue more reconnect attempts.
                    UnSubscribeRemoteEvents();
                    logger.Info("Disconnected from server, open modal server connection form and try to reconnect");
                    frm = new CheckDbConnectionForm(remoteConnection);
                    // The modal dialog waits for the connection. Any result other than OK closes
                    // the calendar. OK reloads groups, resources and the current day.
                    if (DialogResult.OK != frm.ShowDialog(this)) {
                        logger.Info("Exit button on server connect form was pressed, exits application");
                        Close();
                        return;
                    }

                    RefreshCalendar();
                } catch (Exception e) {
                    logger.Error(e.Message, e);
                } finally {
                    if (frm != null) {
                        frm.Dispose();
                    }
                    frm = null;
                    // Events are subscribed again in every case except after Dispose has set
                    // shutDown.
                    if (!shutDown) {
                        SubscribeRemoteEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Local database connetion is down, open connection form and let user know that calendar is waiting for database.
        /// </summary>
        private void DatabaseConnection_Disconnected(object sender, EventArgs e) {
            // A shutdown in progress is only logged, as in the remote handler.
            if (shutDown) {
                logger.Info("Closing Application, will not try to reconnect to server");
                return;
            }

            logger.Info("Database disconnected event triggered, trying to reconnect");

            // true tells ReconnectToServer and its dialog that the local database is the lost
            // connection.
            System.Object[] args = { true };

            if (this != null) {
                BeginInvoke(new ReconnectDelegate(ReconnectToServer), args);
            }
        }

        private void RefreshCalendar() {
            try {
                logger.Info("Connection restored to server, reloads calendar gui components");
                // Groups are reloaded first, then resources, then the current day's appointments.
                // A failure is shown through the default error dialog.
                cCalEditor.RaiseRefreshGroupsEvent();
                cCalEditor.RaiseResourcesChangedEvent();
                cCalEditor.LoadCurrentDay();
                logger.Info("Reload calendar gui components done");
            } catch (Exception e) {
                CalUtil.ShowDefaultError(logger, e);
            }
        }

		private void cCalEditor_CalGrpChanged(object sender, EventArgs e) {
			// A different calendar tab can change what the selection allows, so the whole UI state
			// is rebuilt.
			SetUIState(cCalEditor);
		}
		
		private void mbApptStatus_DropDown(object sender, EventArgs e) {
			EnableMenu(cCalEditor.GetState());
		}

		private void newApptBtn_Click(object sender, EventArgs e) {
			OnNewClicked(sender, e);
		}

		private void openBtn_Click(object sender, EventArgs e) {
			OnOpenClicked(sender, e);
		}

		private void deleteBtn_Click(object sender, EventArgs e) {
			OnDeleteClicked(sender, e);
		}

		private void printBtn_Click(object sender, EventArgs e) {
			OnPrint();
		}

		private void openCustBtn_Click(object sender, EventArgs e) {
			OnViewCustomer();
		}

		private void openResBtn_Click(object sender, EventArgs e) {
			OnViewResource();
		}

		private void newNoteBtn_Click(object sender, EventArgs e) {
			OnNewNoteClicked(sender, e);
        }

        private void mbSettings_Click(object sender, EventArgs e) {
            // The dialog opens without an owner. After it closes, the UI state is rebuilt whatever
            // the dialog returned.
            using (SettingsForm frm = new SettingsForm()) {
                frm.ShowDialog();
                this.SetUIState(cCalEditor);
            }
        }

		// Clear the selected state of the editor
		private void UnselectAppointmentTimer_Tick(object sender, EventArgs e) {
			// Disabled first, so it fires once per unselect.
			unselectApptTimer.Enabled = false;
			logger.Debug("Unselect appointment timer event, checks state.");
			SetUIState(cCalEditor);
		}
        
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
		}


        #region Appointment search
            private void SetSearchButtonState() {
            // Both search buttons are enabled only when the box holds real text, neither blank nor
            // the placeholder.
            bool hasSearchText = !SearchFieldIsEmpty();
            this.searchBtn.IsEnabled = hasSearchText;
            this.clearSearchBtn.IsEnabled = hasSearchText;
        }

		private void searchBtn_Click(object sender, EventArgs e) {
			// Disabling the button makes the next Enter in the box step through results instead of
			// searching again. Editing the text enables it again through TextChanged.
			searchBtn.IsEnabled = false;
			cCalEditor.SearchAppointments(txtSearchAppt.Text);
		}

        private void clearSearchBtn_Click(object sender, EventArgs e) {           
            // Emptying the text first lets TextChanged clear the editor's results. Then the
            // placeholder is restored and focus leaves the box.
            txtSearchAppt.Text = "";
            SetSearchFieldState(false);
            this.cCalEditor.Focus();
        }

        private void txtSearchAppt_KeyDown(object sender, KeyEventArgs e) {           
            // Example: typing a name and pressing Enter runs the search and disables the button.
            // Pressing Enter again, while results are active, selects the next entry in the result
            // list.
            if (e.KeyData == Keys.Enter) {
				// Perform new search
                if(searchBtn.IsEnabled) {
					this.searchBtn_Click(this, EventArgs.Empty);
                    return;
                }
				// Iterate through Search list
                if(cCalEditor.IsApptSearchResultActive) {
                    cCalEditor.SelectApptSearchList();
                }
            }    
        }

        private void txtSearchAppt_TextChanged(object sender, System.EventArgs e) {
			// Text that is blank or equals the placeholder clears the editor's search results. The
			// button state is updated in either case.
			if(SearchFieldIsEmpty()) {
				cCalEditor.ClearSearchAppointments();
			} 
			SetSearchButtonState();
        }

		
		/// <summary>
		/// Set the Search field state according to state of argument
		/// </summary>
		/// <param name="notEmpty"></param>
		private void SetSearchFieldState(bool notEmpty) {
			// true empties the box and sets black text for typing. false restores the gray
			// placeholder.
			if(notEmpty) {
				txtSearchAppt.ForeColor = Color.Black;
				txtSearchAppt.Text = System.String.Empty;
			} else {
				txtSearchAppt.ForeColor = Color.Gray;
				txtSearchAppt.Text = SearchBookedCustomerDefaultText;
			}
		}

		/// <summary>
		/// Checks if sting is empty or equals the default "Search"-text
		/// </summary>
		/// <returns></returns>
		private bool SearchFieldIsEmpty() {
			string s = txtSearchAppt.Text;
			// Compared after trimming and lowercasing. For example, "  " and the placeholder in
			// any case both count as empty, while "anna" does not.
			s = s.Trim().ToLower();
			if(s.Length == 0 || s.Equals(SearchBookedCustomerDefaultText.ToLower())) {
				return true;
			}
			return false;
		}
        

        private void txtSearchAppt_GotFocus( object sender, EventArgs e ) {
           
            // On focus the placeholder is removed so the user types into an empty box.
            if(SearchFieldIsEmpty()) {
                SetSearchFieldState(true);
            }
        }

        private void txtSearchAppt_LostFocus( object sender, EventArgs e ) {
            // On leaving, a box that is blank or whitespace-only gets the gray placeholder back.
            if(SearchFieldIsEmpty()) {
                SetSearchFieldState(false);
            } 
        }

        #endregion

		private void updateInfoBarTimer_Tick(object sender, EventArgs e) {
			// Keeps the colour current across midnight: within 30 seconds after midnight, a day
			// shown as today turns red as a past day.
			this.UpdateInfoBar(cCalEditor.CurrentDay);
		}


	}
}
