/*
 * Edits one resource row in an admin form across three tabs: general details with an SMS reminder
 * template, a yearly work schedule grid, and the services the resource offers with its own price
 * and time. UpdateFormFields copies the row into the controls. SaveRow validates, copies the
 * controls back through UpdateFromForm, writes the resource, its service links and the schedule
 * rows, then raises a remote added or modified event. Service links are kept in the ResTreatments
 * list, which the checked list's ItemCheck handler fills and SaveTreatments writes back after
 * deleting the stored ones. The schedule is read on a thread-pool thread and bound to the grid
 * back on the UI thread; in between, the schedule controls are disabled and loadingSchedule is set
 * so that binding is not taken for user edits.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;

#region Jalrino
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Util;
using LorroDor;
using LorroDor.CustomControl;
using LorroDor.RemoteEvent;
using Xceed.Grid;

#endregion

#region .Net Framework
using System.Threading;
using System.Windows.Forms;
using log4net;

#endregion

namespace Jalrino.AdCalV2.Admin
{
	/// <summary>
	/// Derives from RowEditor, whose row, resMgr, isModified, fieldsToValidate and errorProvider
	/// members and SetText, SetList, SetCheckBox and InitText helpers are used here without being
	/// declared in this class.
	/// </summary>
	public class ResourceRowEditor : RowEditor
	{
		#region delegates
		/// <summary>
		/// Signature of LoadScheduleInBackground, which LoadSchedule invokes asynchronously with
		/// the first day to load.
		/// </summary>
		private delegate void LoadDelegate(DateTime start);
		/// <summary>
		/// Signature of FillDataGrid, marshalled to the UI thread with Control.BeginInvoke once the
		/// rows have been read.
		/// </summary>
		private delegate void FillDataDelegate(WorkScheduleRow[] rows);
		#endregion

		#region Column definitions work schedule

		/// <summary>
		/// These names serve both as grid column keys and as the members bound against
		/// WorkScheduleRow objects by SetDataBinding, so each must match a property of that row
		/// type.
		/// </summary>
		private const string WorkSchedIdColumn			= "WorkSchedId";
		private const string IsWorkingColumn				= "IsWorking";
		private const string StartTimeColumn				= "StartTime";
		private const string EndTimeColumn					= "EndTime";
		private const string BreakStartColumn				= "BreakStart";
		private const string BreakEndColumn					= "BreakEnd";
		/// <summary>
		/// The AsString columns are the editable time columns shown in the grid;
		/// DataRowTemplate_EndingEdit parses them with DateTime.Parse, while the plain time columns
		/// are added hidden.
		/// </summary>
		private const string StartTimeAsStringColumn= "StartTimeAsString";
		private const string EndTimeAsStringColumn	= "EndTimeAsString";
		private const string BreakStartAsStringColumn="BreakStartAsString";
		private const string BreakEndAsStringColumn	= "BreakEndAsString";
		private const string ResIdColumn						= "ResId";
		/// <summary>
		/// HasBreakBool is the visible break flag that AddingDataRow and EndingEdit cast to bool;
		/// HasBreak is only carried as a hidden column.
		/// </summary>
		private const string HasBreakColumn					= "HasBreakBool";
		private const string HasBreakHiddenColumn		= "HasBreak";

		/// <summary>
		/// Display-only columns plus the holiday text; a non-null HolidayDesc paints the row red
		/// and, on a newly built default schedule, makes the day non-working.
		/// </summary>
		private const string WeekNoColumn						= "WeekNo";
		private const string DayColumn							= "Day";
		private const string WeekDayColumn					= "WeekDay";
		private const string HolidayDescColumn			= "HolidayDesc";

				
		//IsModified indicates if row has been edited and needs to be saved.
		//Hidden column because grid does not handle bool values
		private const string IsModifiedColumn				= "IsModified";

		#endregion

		#region Log4net

		private static readonly ILog logger = LogManager.GetLogger(typeof(ResourceRowEditor));

		#endregion

		/// <summary>
		/// Year shown in the schedule grid; InitWorkShedule writes it directly, and the year combo
		/// writes it through CurrYear.
		/// </summary>
		private int currentYear;

		#region Captions

		/// <summary>
		/// Localized texts filled in the constructor; they are static, so all instances share them
		/// and each new editor reloads them from its resource manager.
		/// </summary>
		private static String DuplicateSignatureWarning;
		private static String DuplicateSignatureCaption;
		private static String DuplicateShortNameWarning;
		private static String DuplicateShortNameCaption;
		// header text
		private static string captionText;
		private static string GroupDefaultText;
		private static string NoGroupsAvailableText;

		private static string SmsMarker;
		private static string Text1Default;
		private static string Text2Default;

		// work schedule texts
		private static string colWeekNo;
		private static string colDate;
		private static string colDay;
		private static string colWorking;
		private static string colBegin;
		private static string colEnd;
		private static string colHasBreak;
		private static string colBreakBegin;
		private static string colBreakEnd;
		private static string colHoliday;
		private static string wrongTimeEndBeforeStartText;
		private static string wrongTimeEndStartSameText;
		private static string wrongTimeCaption;
		private static string wrongTimeBreakText;
		private static string undoWorksSchedText;
		private static string undoWorksSchedCaption;
		private static string copyNoMarkedRowsText;
		private static string copyNoMarkedRowsCaption;
		private static string copyMarkedRowsText;
		private static string copyMarkedRowsCaption;
		private static string smsToLongText1;
		private static string smsToLongText2;
		private static string smsToLongCaption;
		private static string smsDateTimeAlreadyExistText;
		private static string smsDateTimeAlreadyExistCaption;	
		private static string smsIncorrectText;
		private static string smsIncorrectCaption;
		private static string clearOldScheduleText;
		private static string clearOldScheduleCaption;
		private static string clearOldScheduleDoneText;
		private static string clearOldScheduleDoneCaption;

		private static string NoSmsBeginningMsg;
		private static string NoSmsBeginningMsgCaption;
		private static string NoSmsEndingMsg;
		private static string NoSmsEndingMsgCaption;
		private static string NoSmsSignatureMsg;
		private static string NoSmsSignatureMsgCaption;

		#endregion

		#region yearlist

		// This year and the next, as January 1 of each: the list shows their Year.
		private static object[] years = { new DateTime(DateTime.Now.Year, 1, 1), new DateTime(DateTime.Now.Year + 1, 1, 1) };
		#endregion

		#region Constants

		/// <summary>
		/// Applied to txtText1 and txtText2 in the constructor and shown as the second number in
		/// their length labels, e.g. "12/50".
		/// </summary>
		private const int Text1MaxLength									= 50;
		private const int Text2MaxLength									= 60;

		#endregion
		
		#region default working hours
		// default start and end time for work schedule
		/// <summary>
		/// Default day
		/// </summary>
		private static TimeSpan defaultStart			= new TimeSpan(8, 0, 0);		//08:00

		/// <summary>
		/// Default day
		/// </summary>
		private static TimeSpan defaultEnd				= new TimeSpan(17, 0, 0);		//17:00

		/// <summary>
		/// Default day
		/// </summary>
		private static TimeSpan defaultBreakStart	= new TimeSpan(12, 0, 0);		//12:00

		/// <summary>
		/// Default day
		/// </summary>
		private static TimeSpan defaultBreakEnd		= new TimeSpan(13, 0, 0);		//13:00
		#endregion
		
		#region properties

		/// <summary>
		/// Setting a different year reloads the schedule, unless InitWorkShedule is refilling the
		/// year list (isBeingEdited) or no row has been loaded yet; setting the same year does
		/// nothing.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int CurrYear
		{
			set
			{
				if(this.currentYear != value)
				{
					this.currentYear = value;
					if(!this.isBeingEdited && this.row != null)
						LoadSchedule();
				}
			}
			get{return this.currentYear;}
		}

		#endregion

		/// <summary>
		/// Rows of the loaded year, written by the background loader and bound to the grid;
		/// UpdateDatabase saves them whenever the field is not null.
		/// </summary>
		private WorkScheduleRow[] workSchedRows;
		/// <summary>
		/// True only while InitWorkShedule rebuilds the year list, so that the resulting
		/// SelectedIndexChanged does not start a second load.
		/// </summary>
		private bool isBeingEdited = false;
		/// <summary>
		/// While true, cell_ValueChanged ignores changes, so values set during binding do not mark
		/// rows as modified.
		/// </summary>
		private bool loadingSchedule = false;
		private CLabel lblName;
		private CLabel lblShortName;
		private CLabel lblSecSignature;
		private CLabel lblCalGrp;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// ResourceTreatmentRow objects for the checked services, each holding the price and time
		/// to save; SetTreatmentCheckedState rebuilds the list and SaveTreatments consumes it.
		/// </summary>
		private ArrayList ResTreatments = null;
		private CTextBox txtName;
		private CTextBox txtShortName;
		private CTextBox txtSecSignature;
		private CCheckBox chbShowInCal;
		private CComboBox cbCalGrp;
		/// <summary>
		/// Set when saving fails on a duplicate, then read and cleared by SetFocusOnFirstField to
		/// move focus to the offending box.
		/// </summary>
		private bool signatureDuplicateThrown = false;
		private bool shortNameDuplicateThrown = false;
		private CTabControl tabControl1;
		private CTabPage tpMain;
		private CGroupBox gpMain;
		private CGroupBox gpTreatments;
		private CLabel lblTreatmentPrice;
		private CTextBox txtTreatmentPrice;
		private CheckedListBox lbTreatments;
		private CTextBox txtTreatmentTime;
		private CLabel lblTreatmentTime;
		private CLabel lblMobilePhone;
		private CLabel lblPhone;
		private CTextBox txtMobilePhone;
		private CTextBox txtPhone;
		private CTabPage tpTreatments;
		private CTabPage tpWorkSchedule;
		/// <summary>
		/// Mirrors whether tpMain is currently in the tab control; DetailsVisible and
		/// SetFocusOnFirstField rely on it.
		/// </summary>
		private bool detailsVisible = true;
		private CCheckBox chbUseDefaultApptLengt;
		private CComboBox cbDefaultApptLength;
		private CLabel lblMinutes;
		// The default appointment lengths in minutes; [1] is shown when a resource has none.
		private static object[] DefaultApptTimes = { 15, 30, 45, 60, 90, 120 };
		private CGroupBox gbSchedule;
		private CDataGrid workSchedGrid;
		private CGroupBox gbFilter;
		private CComboBox cmbYear;
		private CGroupBox gbCopy;
		private CButton btnCopyWholeYear;
		private CButton btnCopyOnce;
		private CGroupBox gpSms;
		private CTextBox txtComments;
		private CCheckBox chbSendSms;
		private CLabel lblComments;
		private CLabel lblCommentsInfo;
		private CButton btnLastSaved;
		private CGroupBox gbClearSchedule;
		private CButton btnClearSchedule;
		private CGroupBox gbReload;
		private Panel pnlSample;
		private CLabel lblSmsSample;
		private CLabel lblSample;
		private CTextBox txtText2;
		private CLabel lblText2;
		private CLabel lblText1;
		private CLabel lblInfo;
		private CLabel lblText2Length;
		private CLabel lblText1Length;
		private CTextBox txtText1;

		/// <summary>
		/// Adds or removes the general tab. Controls.Add appends, so a re-added tpMain is placed
		/// after the schedule and services tabs.
		/// </summary>
		public bool DetailsVisible
		{
			set
			{
				if (value != this.detailsVisible)
				{
					this.detailsVisible = value;
					if(this.detailsVisible)
					{
						this.tabControl1.Controls.Add(this.tpMain);
					}
					else
					{
						this.tabControl1.Controls.Remove(this.tpMain);
					}
				}
			}
		}

		public ResourceRowEditor()
		{
			InitializeComponent();

			resMgr = ResMgrFactory.GetResMgr(ResMgrFactory.Resource);
			SetLocalization(resMgr);

			string mySymbol=System.Threading.Thread.CurrentThread.CurrentUICulture.NumberFormat.CurrencySymbol;
			// The localized label text carries a {0} placeholder, which receives the UI culture's
			// currency symbol.
			lblTreatmentPrice.Text = string.Format(lblTreatmentPrice.Text,mySymbol);

			DuplicateSignatureWarning		= ResUtil.GetResourceString("DuplicateSignatureWarning",resMgr);
			DuplicateSignatureCaption		= ResUtil.GetResourceString("DuplicateSignatureCaption",resMgr);

			DuplicateShortNameWarning		= ResUtil.GetResourceString("DuplicateShortNameWarning",resMgr);
			DuplicateShortNameCaption		= ResUtil.GetResourceString("DuplicateShortNameCaption",resMgr);

			captionText = ResUtil.GetResourceString("captionText",resMgr);
			GroupDefaultText = ResUtil.GetResourceString("GroupDefaultText",resMgr);
			NoGroupsAvailableText = ResUtil.GetResourceString("NoGroupsAvailableText",resMgr);

			NoSmsBeginningMsg			= ResUtil.GetResourceString("NoSmsBeginningMsg",resMgr);
			NoSmsBeginningMsgCaption	= ResUtil.GetResourceString("NoSmsBeginningMsgCaption",resMgr);
			NoSmsEndingMsg				= ResUtil.GetResourceString("NoSmsEndingMsg",resMgr);
			NoSmsEndingMsgCaption		= ResUtil.GetResourceString("NoSmsEndingMsgCaption",resMgr);
			NoSmsSignatureMsg			= ResUtil.GetResourceString("NoSmsSignatureMsg",resMgr);
			NoSmsSignatureMsgCaption	= ResUtil.GetResourceString("NoSmsSignatureMsgCaption",resMgr);
			SmsMarker					= ResUtil.GetResourceString("SmsMarker",resMgr);
			Text1Default				= ResUtil.GetResourceString("Text1Default",resMgr);
			// The default closing text ends with SmsMarker, which ValidateSmsMessage rejects, so a
			// resource with SMS enabled cannot be saved until the marker has been replaced.
			Text2Default				= ResUtil.GetResourceString("Text2Default",resMgr) + " " + SmsMarker;

			// work schedule texts
			colWeekNo                      = ResUtil.GetResourceString("colWeekNo",resMgr);
			colDate                        = ResUtil.GetResourceString("colDate",resMgr);
			colDay                         = ResUtil.GetResourceString("colDay",resMgr);
			colWorking                     = ResUtil.GetResourceString("colWorking",resMgr);
			colBegin                       = ResUtil.GetResourceString("colBegin",resMgr);
			colEnd                         = ResUtil.GetResourceString("colEnd",resMgr);
			colHasBreak                    = ResUtil.GetResourceString("colHasBreak",resMgr);
			colBreakBegin                  = ResUtil.GetResourceString("colBreakBegin",resMgr);
			colBreakEnd                    = ResUtil.GetResourceString("colBreakEnd",resMgr);
			colHoliday                     = ResUtil.GetResourceString("colHoliday",resMgr);
			wrongTimeEndBeforeStartText	= ResUtil.GetResourceString("wrongTimeEndBeforeStartText",resMgr);
			wrongTimeEndStartSameText		= ResUtil.GetResourceString("wrongTimeEndStartSameText",resMgr);
			wrongTimeCaption				= ResUtil.GetResourceString("wrongTimeCaption",resMgr);
			wrongTimeBreakText				= ResUtil.GetResourceString("wrongTimeBreakText",resMgr);
			undoWorksSchedText				= ResUtil.GetResourceString("undoWorksSchedText",resMgr);
			undoWorksSchedCaption			= ResUtil.GetResourceString("undoWorksSchedCaption",resMgr);
			copyNoMarkedRowsText			= ResUtil.GetResourceString("copyNoMarkedRowsText",resMgr);
			copyNoMarkedRowsCaption			= ResUtil.GetResourceString("copyNoMarkedRowsCaption",resMgr);
			copyMarkedRowsText				= ResUtil.GetResourceString("copyMarkedRowsText",resMgr);
			copyMarkedRowsCaption			= ResUtil.GetResourceString("copyMarkedRowsCaption",resMgr);
			smsToLongText1					= ResUtil.GetResourceString("smsToLongText1",resMgr);
			smsToLongText2					= ResUtil.GetResourceString("smsToLongText2",resMgr);
			smsToLongCaption				= ResUtil.GetResourceString("smsToLongCaption",resMgr);
			smsDateTimeAlreadyExistText		= ResUtil.GetResourceString("smsDateTimeAlreadyExistText",resMgr);
			smsDateTimeAlreadyExistCaption	= ResUtil.GetResourceString("smsDateTimeAlreadyExistCaption",resMgr);
			smsIncorrectText				= ResUtil.GetResourceString("smsIncorrectText",resMgr);
			smsIncorrectCaption				= ResUtil.GetResourceString("smsIncorrectCaption",resMgr);		
			clearOldScheduleText			= ResUtil.GetResourceString("clearOldScheduleText",resMgr);
			clearOldScheduleCaption			= ResUtil.GetResourceString("clearOldScheduleCaption",resMgr);
			clearOldScheduleDoneText		= ResUtil.GetResourceString("clearOldScheduleDoneText",resMgr);
			clearOldScheduleDoneCaption		= ResUtil.GetResourceString("clearOldScheduleDoneCaption",resMgr);

			InitText(this.txtName, typeof(string), false);
			txtName.TextBoxStyle		= TextBoxStyles.NoSpaces;		//No spaces in name
			txtName.BlockSqlChars		= true;

			InitText(this.txtShortName, typeof(string), false);
			txtShortName.TextBoxStyle	= TextBoxStyles.NoSpaces;	//No spaces in shortname
			txtShortName.BlockSqlChars	= true;

			InitText(this.txtPhone, typeof(string), true);
			InitText(this.txtMobilePhone, typeof(string), true);
			txtMobilePhone.TextBoxStyle	= TextBoxStyles.Numeric;	//only numeric chars

			InitText(this.txtSecSignature, typeof(string), false);
			txtSecSignature.BlockSqlChars	= true;

			txtSecSignature.Enter += new EventHandler(txtSecSignature_Enter);

			InitText(this.txtComments, typeof(string), true);
			txtComments.ScrollBars = ScrollBars.Vertical;

			txtText1.MaxLength = Text1MaxLength;
			txtText2.MaxLength = Text2MaxLength;
			InitText(this.txtText1, typeof(string), true);
			InitText(this.txtText2, typeof(string), true);

			txtText1.BlockSqlChars	= true;
			txtText2.BlockSqlChars	= true;

			InitCheckBox(this.chbShowInCal);
			InitText(this.txtTreatmentPrice,typeof(decimal),true);
			txtTreatmentPrice.TextBoxStyle = TextBoxStyles.Numeric;
			txtTreatmentPrice.MaxLength = 8;

			InitText(this.txtTreatmentTime,typeof(int),true);
			txtTreatmentTime.TextBoxStyle = TextBoxStyles.Numeric;
			txtTreatmentTime.MaxLength = 5;

			InitList(this.cbCalGrp);
			InitCheckBox(this.chbSendSms);

			InitList(this.cbDefaultApptLength);
			InitCheckBox(this.chbUseDefaultApptLengt);

			txtText1.Enter			+= new EventHandler(txtText1_Enter);
			txtText1.TextChanged	+= new EventHandler(txtText1_TextChanged);
			txtText2.Enter			+= new EventHandler(txtText2_Enter);
			txtText2.TextChanged	+= new EventHandler(txtText2_TextChanged);
			
			// Subscribed before InitYearList below, so filling the list already runs the CurrYear
			// setter; because no row is loaded yet, that does not start a load.
			this.cmbYear.SelectedIndexChanged +=new EventHandler(cmbYear_SelectedIndexChanged);
			this.VisibleChanged += new EventHandler(ResourceRowEditor_VisibleChanged);
			this.chbSendSms.CheckedChanged +=	new EventHandler(chbSendSms_CheckedChanged);
			this.chbUseDefaultApptLengt.CheckedChanged +=new EventHandler(this.chbUseDefaultApptLengt_CheckedChanged);
			this.cbDefaultApptLength.EnabledChanged+=new EventHandler(this.cbDefaultApptLength_EnabledChanged);
			// Columns are created before the events are wired because SubscribeWorkScheduleEvents
			// looks up the template cells by column name.
			InitDataBoundColumns();
			SubscribeWorkScheduleEvents();
			InitYearList();
			this.btnCopyWholeYear.Click+=new EventHandler(this.btnCopyWholeYear_Click);
			this.btnCopyOnce.Click+=new EventHandler(this.btnCopyOnce_Click);
			this.btnLastSaved.Click+=new EventHandler(btnLastSaved_Click);
			this.btnClearSchedule.Click+=new EventHandler(this.btnClearSchedule_Click);
		}

		protected override void FormatTextInput()
		{
			this.txtName.FormatText();
			this.txtShortName.FormatText();
		}

		/// <summary>
		/// Copies the current ResourceRow into the controls and reads the calendar groups from the
		/// database; any exception is reported through CalUtil and the editor stays open.
		/// </summary>
		protected override void UpdateFormFields()
		{
			try
			{
				using(AdCalDb adCalDb = new AdCalDb())
				{
					ResourceRow res = (ResourceRow) this.row;

					SetText(this.txtName				,res.Name);
					SetText(this.txtShortName		,res.ShortName);
					SetText(this.txtPhone				,res.Phone);
					SetText(this.txtMobilePhone	,res.MobilePhone);
					SetText(this.txtSecSignature	, res.SecSignature);
					SetText(this.txtComments		,res.Comments);

					SetCheckBox(this.chbShowInCal,res.ShowInCalBool);
					
					SetList(this.cbCalGrp, adCalDb.CalendarGroupCollection.GetAllWithDefault(GroupDefaultText, NoGroupsAvailableText),"Description","CalGrpId",res.CalGrpId);
					// With a single entry there is nothing to choose, so the combo is disabled.
					if (cbCalGrp.Items.Count == 1)
					{
						this.cbCalGrp.Enabled = false;
					}
					else
					{
						this.cbCalGrp.Enabled = true;
					}
					// A stored length of 0 means no default. The combo then shows
					// DefaultApptTimes[1], which is 30, while the checkbox below stays unchecked,
					// so that value is saved only if the user ticks the box.
					if(res.DefaultApptLength == 0)
						SetList(this.cbDefaultApptLength, DefaultApptTimes, "","", (int)DefaultApptTimes[1]);
					else
						SetList(this.cbDefaultApptLength, DefaultApptTimes, "","", res.DefaultApptLength);

					SetCheckBox(this.chbUseDefaultApptLengt, res.DefaultApptLength != 0);

					// A new resource (ResId 0) starts with SMS reminders turned off.
					if (res.ResId == 0)
						SetCheckBox(this.chbSendSms, false);
					else
						SetCheckBox(this.chbSendSms, res.SendSms == 1);

					UpdateSmsFormFields(res);

					// Called directly so that the combo's enabled state follows the checkbox even
					// when SetCheckBox raised no CheckedChanged.
					this.chbUseDefaultApptLengt_CheckedChanged(this, EventArgs.Empty);
					if(res.ResId == 0)
						this.txtName.Focus();

					// Rebuilds the services list and, through its ItemCheck events, ResTreatments.
					this.LoadTreatmentList();

					// While the editor is hidden, the schedule loads later from
					// ResourceRowEditor_VisibleChanged.
					if(this.Visible)
						this.InitWorkShedule(res);
				}
			}
			catch(Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		/// <summary>
		/// Disabling the fields also returns the control to the first tab.
		/// </summary>
		protected override void EnableFields(bool enable)
		{
			this.tabControl1.Enabled = enable;
			if(!enable)
				this.tabControl1.SelectedIndex = 0;
		}

		/// <summary>
		/// Lists every service ordered by description, checks the ones linked to the resource, and
		/// selects the first item so its price and time are shown; when there are no services, the
		/// price and time boxes are cleared and disabled.
		/// </summary>
		private void LoadTreatmentList()
		{
			try
			{
				using(AdCalDb adCalDb = new AdCalDb())
				{
					TreatmentRow[] treatments = adCalDb.TreatmentCollection.GetAsArray("","Description ASC");

					this.lbTreatments.Items.Clear();
					this.lbTreatments.BeginUpdate();
					this.lbTreatments.Items.AddRange(treatments);
					this.lbTreatments.DisplayMember="Description";
					this.lbTreatments.ValueMember="TrtId";
					// SetItemChecked raises ItemCheck for each linked service, and that handler
					// adds the link to ResTreatments; the list has no focus at that point, so no
					// modification is flagged.
					this.SetTreatmentCheckedState();

					if(treatments.Length > 0)
					{
						this.lbTreatments.Enabled = true;
						this.txtTreatmentPrice.Enabled=true;
						this.txtTreatmentTime.Enabled=true;

						// Raises SelectedIndexChanged, which fills the price and time boxes for
						// the first service.
						this.lbTreatments.SelectedIndex = 0;
					}
					else
					{
						this.lbTreatments.Enabled = false;
						this.txtTreatmentPrice.Text="";
						this.txtTreatmentPrice.Enabled=false;
						this.txtTreatmentTime.Text="";
						this.txtTreatmentTime.Enabled=false;
					}
					this.lbTreatments.EndUpdate();
				}
			}
			catch(Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		/// <summary>
		/// Clears ResTreatments, then checks each list item whose TrtId has a stored link; the
		/// nested loop compares every stored link with every list item.
		/// </summary>
		private void SetTreatmentCheckedState()
		{
			try
			{
				using(AdCalDb adCalDb = new AdCalDb())
				{
					ResourceRow res = (ResourceRow) this.row;
					ResourceTreatmentRow[] rtList = adCalDb.ResourceTreatmentCollection.GetByResId(res.ResId);

					if(this.ResTreatments == null)
						this.ResTreatments = new ArrayList();
					this.ResTreatments.Clear();
					this.ListResourceTreatments();

					foreach(ResourceTreatmentRow rt in rtList)
					{
						for(int i = 0; i < lbTreatments.Items.Count; i++)
						{
							TreatmentRow checkRow = (TreatmentRow) this.lbTreatments.Items[i];
							if(checkRow.TrtId == rt.TrtId)
								this.lbTreatments.SetItemChecked(i, true);
						}
					}
				}
			}
			catch(Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		/// <summary>
		/// Copies control values into the ResourceRow without touching the database; only Comments
		/// is trimmed.
		/// </summary>
		protected override void UpdateFromForm()
		{
			ResourceRow res = (ResourceRow) this.row;

			res.Comments			= this.txtComments.Text.Trim();

			res.MobilePhone		= this.txtMobilePhone.Text;
			res.Name			= this.txtName.Text;
			res.Phone			= this.txtPhone.Text;

			res.SecSignature	= this.txtSecSignature.Text;
			res.ShortName		= this.txtShortName.Text;

			res.ShowInCalBool		= this.chbShowInCal.Checked;
			res.SendSms				= (short)(this.chbSendSms.Checked ? 1 : 0);
            
			// The template is replaced only when SMS is on, so turning SMS off keeps the previous
			// template in the row.
			if (res.SendSms == 1)
				res.SmsTemplate = GetSmsMessageFromForm();

			// 0 stores "no default length"; otherwise the selected entry of DefaultApptTimes is
			// stored, e.g. 45.
			if (this.chbUseDefaultApptLengt.Checked)
				res.DefaultApptLength = (int)this.cbDefaultApptLength.Items[this.cbDefaultApptLength.SelectedIndex];
			else
				res.DefaultApptLength = 0;

			res.CalGrpId		= ((CalendarGroupRow) this.cbCalGrp.Items[cbCalGrp.SelectedIndex]).CalGrpId;
		}

		/// <summary>
		/// Writes the resource first, then its service links, then the schedule rows keyed by
		/// res.ResId; SaveTreatments opens its own AdCalDb for its step.
		/// </summary>
		protected override void UpdateDatabase()
		{
			using(AdCalDb adCalDb = new AdCalDb())
			{
				ResourceRow res = (ResourceRow) this.row;

				//update
				adCalDb.ResourceCollection.Save(res);
				SaveTreatments();
				if(workSchedRows != null)
				{
                    adCalDb.WorkScheduleCollection.SaveRows(workSchedRows, res.ResId);
				}
			}
		}

		/// <summary>
		/// Marks each empty field in the base class's fieldsToValidate with an error and returns
		/// false. The SMS check runs only when all those fields are filled, so at most one SMS
		/// message box appears.
		/// </summary>
		public bool ValidateFields()
		{
			bool valid = true;
			foreach(Control field in this.fieldsToValidate)
				if(field.Text.Length == 0)
				{
					this.errorProvider.SetError(field,"Fältet kan ej vara tomt");
					valid = false;
				}
			if (valid)
				valid = ValidateSmsMessage();
			return valid;
		}

		/// <summary>
		/// Returns true only when validation passes and every save step completes; any failure
		/// shows a message and returns false, leaving the form open.
		/// </summary>
		public override bool SaveRow()
		{

			bool ok=false;

			try
			{
				if (ValidateFields())
				{
					ResourceRow res = (ResourceRow) this.row;
					// Read before UpdateFromForm and UpdateDatabase run; ResId 0 marks a resource
					// not yet stored, and this value selects the type of remote event raised.
					bool isNew = (res.ResId == 0);

					UpdateFromForm();
					UpdateDatabase();
					if(isNew)
						RaiseResourceAddedRemoteEvent(res);
					else
						RaiseResourceModifiedRemoteEvent(res);
					ok = true;
				}
			}
			catch (DuplicateSignatureException)
			{
				MessageBox.Show(this, 
					DuplicateSignatureWarning,
  					DuplicateSignatureCaption, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning 
					);
				// Makes the next SetFocusOnFirstField select the signature box.
				this.signatureDuplicateThrown = true;
			}
			catch (DuplicateShortNameException)
			{
				MessageBox.Show(this, 
					DuplicateShortNameWarning,
					DuplicateShortNameCaption, 
					MessageBoxButtons.OK, 
					MessageBoxIcon.Warning 
					);
				// Makes the next SetFocusOnFirstField select the short name box.
				this.shortNameDuplicateThrown = true;
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}

			return ok;
		}
		
		/// <summary>
		/// Each of these helpers passes the calendar group, the resource id and one event type to
		/// RemoteEventUtil.
		/// </summary>
		private void RaiseResourceAddedRemoteEvent(ResourceRow res)
		{
			RemoteEventUtil.RaiseResourceRemoteEvent(res.CalGrpId, res.ResId, ResourceRemoteEventData.ResourceEventType.ResourceAdded);
		}

		private void RaiseResourceModifiedRemoteEvent(ResourceRow res)
		{
			RemoteEventUtil.RaiseResourceRemoteEvent(res.CalGrpId, res.ResId, ResourceRemoteEventData.ResourceEventType.ResourceModified);			
		}

		private void RaiseDeleteResourceRemoteEvent(ResourceRow res)
		{
			RemoteEventUtil.RaiseResourceRemoteEvent(res.CalGrpId, res.ResId, ResourceRemoteEventData.ResourceEventType.ResourceDeleted);			
		}

		/// <summary>
		/// Replaces all stored service links of the resource: it deletes them by ResId, then
		/// inserts each ResTreatments entry after stamping it with the row's current ResId, which
		/// also covers links built while the resource was new and had ResId 0.
		/// </summary>
		private void SaveTreatments()
		{
			try
			{
				using(AdCalDb adCalDb = new AdCalDb())
				{
					ResourceRow row = (ResourceRow) this.row;
					adCalDb.ResourceTreatmentCollection.DeleteByResId(row.ResId);					
					IEnumerator enumResTreatments = ResTreatments.GetEnumerator();
					while(enumResTreatments.MoveNext())
					{
						ResourceTreatmentRow rt = (ResourceTreatmentRow) enumResTreatments.Current;
						rt.ResId = row.ResId;
						adCalDb.ResourceTreatmentCollection.Insert(rt);
					}
				}
			}
			catch(Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
				// Rethrown so that SaveRow reports the save as failed.
				throw;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Grid cleanup runs inside a try so that a failure there is only logged, and the
			// components and base disposal still happen.
			try
			{
				this.ClearWorkScheduleCollection();

				this.workSchedGrid.Dispose();
			}
			catch(Exception exe)
			{
				//Let the dispose run;
				logger.Error("Dispose of workschedule didnt work", exe);
			}
	
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );

		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblName = new LorroDor.CustomControl.CLabel();
			this.lblShortName = new LorroDor.CustomControl.CLabel();
			this.lblSecSignature = new LorroDor.CustomControl.CLabel();
			this.lblCalGrp = new LorroDor.CustomControl.CLabel();
			this.txtName = new LorroDor.CustomControl.CTextBox();
			this.txtShortName = new LorroDor.CustomControl.CTextBox();
			this.txtSecSignature = new LorroDor.CustomControl.CTextBox();
			this.chbShowInCal = new LorroDor.CustomControl.CCheckBox();
			this.cbCalGrp = new LorroDor.CustomControl.CComboBox();
			this.tabControl1 = new LorroDor.CustomControl.CTabControl();
			this.tpMain = new LorroDor.CustomControl.CTabPage();
			this.gpSms = new LorroDor.CustomControl.CGroupBox();
			this.pnlSample = new System.Windows.Forms.Panel();
			this.lblSmsSample = new LorroDor.CustomControl.CLabel();
			this.lblSample = new LorroDor.CustomControl.CLabel();
			this.txtText2 = new LorroDor.CustomControl.CTextBox();
			this.lblText2 = new LorroDor.CustomControl.CLabel();
			this.lblText1 = new LorroDor.CustomControl.CLabel();
			this.lblInfo = new LorroDor.CustomControl.CLabel();
			this.lblText2Length = new LorroDor.CustomControl.CLabel();
			this.lblText1Length = new LorroDor.CustomControl.CLabel();
			this.txtText1 = new LorroDor.CustomControl.CTextBox();
			this.chbSendSms = new LorroDor.CustomControl.CCheckBox();
			this.gpMain = new LorroDor.CustomControl.CGroupBox();
			this.lblCommentsInfo = new LorroDor.CustomControl.CLabel();
			this.lblComments = new LorroDor.CustomControl.CLabel();
			this.txtComments = new LorroDor.CustomControl.CTextBox();
			this.lblMinutes = new LorroDor.CustomControl.CLabel();
			this.cbDefaultApptLength = new LorroDor.CustomControl.CComboBox();
			this.chbUseDefaultApptLengt = new LorroDor.CustomControl.CCheckBox();
			this.lblMobilePhone = new LorroDor.CustomControl.CLabel();
			this.lblPhone = new LorroDor.CustomControl.CLabel();
			this.txtMobilePhone = new LorroDor.CustomControl.CTextBox();
			this.txtPhone = new LorroDor.CustomControl.CTextBox();
			this.tpWorkSchedule = new LorroDor.CustomControl.CTabPage();
			this.gbClearSchedule = new LorroDor.CustomControl.CGroupBox();
			this.btnClearSchedule = new LorroDor.CustomControl.CButton();
			this.gbReload = new LorroDor.CustomControl.CGroupBox();
			this.btnLastSaved = new LorroDor.CustomControl.CButton();
			this.gbCopy = new LorroDor.CustomControl.CGroupBox();
			this.btnCopyWholeYear = new LorroDor.CustomControl.CButton();
			this.btnCopyOnce = new LorroDor.CustomControl.CButton();
			this.gbSchedule = new LorroDor.CustomControl.CGroupBox();
			this.workSchedGrid = new LorroDor.CustomControl.CDataGrid();
			this.gbFilter = new LorroDor.CustomControl.CGroupBox();
			this.cmbYear = new LorroDor.CustomControl.CComboBox();
			this.tpTreatments = new LorroDor.CustomControl.CTabPage();
			this.gpTreatments = new LorroDor.CustomControl.CGroupBox();
			this.lblTreatmentPrice = new LorroDor.CustomControl.CLabel();
			this.lblTreatmentTime = new LorroDor.CustomControl.CLabel();
			this.txtTreatmentPrice = new LorroDor.CustomControl.CTextBox();
			this.txtTreatmentTime = new LorroDor.CustomControl.CTextBox();
			this.lbTreatments = new System.Windows.Forms.CheckedListBox();
			this.tabControl1.SuspendLayout();
			this.tpMain.SuspendLayout();
			this.gpSms.SuspendLayout();
			this.pnlSample.SuspendLayout();
			this.gpMain.SuspendLayout();
			this.tpWorkSchedule.SuspendLayout();
			this.gbClearSchedule.SuspendLayout();
			this.gbReload.SuspendLayout();
			this.gbCopy.SuspendLayout();
			this.gbSchedule.SuspendLayout();
			this.gbFilter.SuspendLayout();
			this.tpTreatments.SuspendLayout();
			this.gpTreatments.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(16, 27);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(128, 16);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "lblName";
			// 
			// lblShortName
			// 
			this.lblShortName.Location = new System.Drawing.Point(16, 55);
			this.lblShortName.Name = "lblShortName";
			this.lblShortName.Size = new System.Drawing.Size(128, 16);
			this.lblShortName.TabIndex = 1;
			this.lblShortName.Text = "lblShortName";
			// 
			// lblSecSignature
			// 
			this.lblSecSignature.Location = new System.Drawing.Point(16, 82);
			this.lblSecSignature.Name = "lblSecSignature";
			this.lblSecSignature.Size = new System.Drawing.Size(128, 16);
			this.lblSecSignature.TabIndex = 11;
			this.lblSecSignature.Text = "lblSecSignature";
			// 
			// lblCalGrp
			// 
			this.lblCalGrp.Location = new System.Drawing.Point(16, 111);
			this.lblCalGrp.Name = "lblCalGrp";
			this.lblCalGrp.Size = new System.Drawing.Size(128, 16);
			this.lblCalGrp.TabIndex = 32;
			this.lblCalGrp.Text = "lblCalGrp";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtName.BlockSqlChars = false;
			this.txtName.Location = new System.Drawing.Point(152, 25);
			this.txtName.MaxLength = 50;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(402, 20);
			this.txtName.TabIndex = 0;
			this.txtName.Text = "textBox1";
			this.txtName.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// txtShortName
			// 
			this.txtShortName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtShortName.BlockSqlChars = false;
			this.txtShortName.Location = new System.Drawing.Point(152, 53);
			this.txtShortName.MaxLength = 50;
			this.txtShortName.Name = "txtShortName";
			this.txtShortName.Size = new System.Drawing.Size(402, 20);
			this.txtShortName.TabIndex = 1;
			this.txtShortName.Text = "textBox2";
			this.txtShortName.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// txtSecSignature
			// 
			this.txtSecSignature.BlockSqlChars = false;
			this.txtSecSignature.Location = new System.Drawing.Point(152, 80);
			this.txtSecSignature.MaxLength = 6;
			this.txtSecSignature.Name = "txtSecSignature";
			this.txtSecSignature.Size = new System.Drawing.Size(74, 20);
			this.txtSecSignature.TabIndex = 2;
			this.txtSecSignature.Text = "textBox10";
			this.txtSecSignature.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// chbShowInCal
			// 
			this.chbShowInCal.Location = new System.Drawing.Point(16, 308);
			this.chbShowInCal.Name = "chbShowInCal";
			this.chbShowInCal.Size = new System.Drawing.Size(150, 16);
			this.chbShowInCal.TabIndex = 9;
			this.chbShowInCal.Text = "checkBox2";
			this.chbShowInCal.CheckedChanged += new System.EventHandler(this.chbShowInCal_CheckedChanged);
			// 
			// cbCalGrp
			// 
			this.cbCalGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right));
			this.cbCalGrp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCalGrp.Location = new System.Drawing.Point(152, 109);
			this.cbCalGrp.Name = "cbCalGrp";
			this.cbCalGrp.Size = new System.Drawing.Size(260, 21);
			this.cbCalGrp.TabIndex = 3;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tpMain);
			this.tabControl1.Controls.Add(this.tpWorkSchedule);
			this.tabControl1.Controls.Add(this.tpTreatments);
			this.tabControl1.Location = new System.Drawing.Point(7, 7);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(592, 566);
			this.tabControl1.TabIndex = 35;
			this.tabControl1.TabStop = false;
			// 
			// tpMain
			// 
			this.tpMain.Controls.Add(this.gpSms);
			this.tpMain.Controls.Add(this.gpMain);
			this.tpMain.Location = new System.Drawing.Point(4, 22);
			this.tpMain.Name = "tpMain";
			this.tpMain.Size = new System.Drawing.Size(584, 540);
			this.tpMain.TabIndex = 0;
			this.tpMain.Text = "Generell info";
			// 
			// gpSms
			// 
			this.gpSms.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gpSms.Controls.Add(this.pnlSample);
			this.gpSms.Controls.Add(this.lblSample);
			this.gpSms.Controls.Add(this.txtText2);
			this.gpSms.Controls.Add(this.lblText2);
			this.gpSms.Controls.Add(this.lblText1);
			this.gpSms.Controls.Add(this.lblInfo);
			this.gpSms.Controls.Add(this.lblText2Length);
			this.gpSms.Controls.Add(this.lblText1Length);
			this.gpSms.Controls.Add(this.txtText1);
			this.gpSms.Controls.Add(this.chbSendSms);
			this.gpSms.Location = new System.Drawing.Point(5, 340);
			this.gpSms.Name = "gpSms";
			this.gpSms.Size = new System.Drawing.Size(574, 195);
			this.gpSms.TabIndex = 1;
			this.gpSms.TabStop = false;
			this.gpSms.Text = "gpSms";
			// 
			// pnlSample
			// 
			this.pnlSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlSample.BackColor = System.Drawing.Color.White;
			this.pnlSample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlSample.Controls.Add(this.lblSmsSample);
			this.pnlSample.Location = new System.Drawing.Point(414, 39);
			this.pnlSample.Name = "pnlSample";
			this.pnlSample.Size = new System.Drawing.Size(140, 138);
			this.pnlSample.TabIndex = 16;
			// 
			// lblSmsSample
			// 
			this.lblSmsSample.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblSmsSample.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblSmsSample.Location = new System.Drawing.Point(8, 8);
			this.lblSmsSample.Name = "lblSmsSample";
			this.lblSmsSample.Size = new System.Drawing.Size(128, 120);
			this.lblSmsSample.TabIndex = 7;
			// 
			// lblSample
			// 
			this.lblSample.Location = new System.Drawing.Point(415, 23);
			this.lblSample.Name = "lblSample";
			this.lblSample.Size = new System.Drawing.Size(140, 16);
			this.lblSample.TabIndex = 15;
			this.lblSample.Text = "SMS-påminnelse exempel:";
			// 
			// txtText2
			// 
			this.txtText2.BlockSqlChars = false;
			this.txtText2.Location = new System.Drawing.Point(152, 144);
			this.txtText2.Multiline = true;
			this.txtText2.Name = "txtText2";
			this.txtText2.Size = new System.Drawing.Size(242, 34);
			this.txtText2.TabIndex = 12;
			this.txtText2.Text = "";
			this.txtText2.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// lblText2
			// 
			this.lblText2.Location = new System.Drawing.Point(152, 129);
			this.lblText2.Name = "lblText2";
			this.lblText2.Size = new System.Drawing.Size(112, 16);
			this.lblText2.TabIndex = 14;
			this.lblText2.Text = "Avslutning:";
			// 
			// lblText1
			// 
			this.lblText1.Location = new System.Drawing.Point(152, 83);
			this.lblText1.Name = "lblText1";
			this.lblText1.Size = new System.Drawing.Size(112, 16);
			this.lblText1.TabIndex = 12;
			this.lblText1.Text = "Inledning:";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(38, 43);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(368, 39);
			this.lblInfo.TabIndex = 19;
			this.lblInfo.Text = "Ange inledning och avslutning på SMS-påminnelser som skickas till inbokade kunder" +
				". Exemplet visar hur kundens SMS kommer se ut.";
			// 
			// lblText2Length
			// 
			this.lblText2Length.Location = new System.Drawing.Point(282, 129);
			this.lblText2Length.Name = "lblText2Length";
			this.lblText2Length.Size = new System.Drawing.Size(112, 16);
			this.lblText2Length.TabIndex = 18;
			this.lblText2Length.Text = "13/50";
			this.lblText2Length.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblText1Length
			// 
			this.lblText1Length.Location = new System.Drawing.Point(283, 83);
			this.lblText1Length.Name = "lblText1Length";
			this.lblText1Length.Size = new System.Drawing.Size(112, 16);
			this.lblText1Length.TabIndex = 17;
			this.lblText1Length.Text = "12/30";
			this.lblText1Length.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// txtText1
			// 
			this.txtText1.BlockSqlChars = false;
			this.txtText1.Location = new System.Drawing.Point(152, 99);
			this.txtText1.Multiline = true;
			this.txtText1.Name = "txtText1";
			this.txtText1.Size = new System.Drawing.Size(243, 26);
			this.txtText1.TabIndex = 11;
			this.txtText1.Text = "";
			this.txtText1.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// chbSendSms
			// 
			this.chbSendSms.Location = new System.Drawing.Point(16, 23);
			this.chbSendSms.Name = "chbSendSms";
			this.chbSendSms.Size = new System.Drawing.Size(260, 16);
			this.chbSendSms.TabIndex = 10;
			this.chbSendSms.Text = "checkBox2";
			// 
			// gpMain
			// 
			this.gpMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gpMain.Controls.Add(this.lblCommentsInfo);
			this.gpMain.Controls.Add(this.lblComments);
			this.gpMain.Controls.Add(this.txtComments);
			this.gpMain.Controls.Add(this.lblMinutes);
			this.gpMain.Controls.Add(this.cbDefaultApptLength);
			this.gpMain.Controls.Add(this.chbUseDefaultApptLengt);
			this.gpMain.Controls.Add(this.lblMobilePhone);
			this.gpMain.Controls.Add(this.lblPhone);
			this.gpMain.Controls.Add(this.txtMobilePhone);
			this.gpMain.Controls.Add(this.txtPhone);
			this.gpMain.Controls.Add(this.txtName);
			this.gpMain.Controls.Add(this.lblName);
			this.gpMain.Controls.Add(this.txtShortName);
			this.gpMain.Controls.Add(this.lblShortName);
			this.gpMain.Controls.Add(this.txtSecSignature);
			this.gpMain.Controls.Add(this.lblSecSignature);
			this.gpMain.Controls.Add(this.chbShowInCal);
			this.gpMain.Controls.Add(this.cbCalGrp);
			this.gpMain.Controls.Add(this.lblCalGrp);
			this.gpMain.Location = new System.Drawing.Point(5, 5);
			this.gpMain.Name = "gpMain";
			this.gpMain.Size = new System.Drawing.Size(574, 332);
			this.gpMain.TabIndex = 0;
			this.gpMain.TabStop = false;
			this.gpMain.Text = "gpMain";
			// 
			// lblCommentsInfo
			// 
			this.lblCommentsInfo.Location = new System.Drawing.Point(16, 224);
			this.lblCommentsInfo.Name = "lblCommentsInfo";
			this.lblCommentsInfo.Size = new System.Drawing.Size(124, 30);
			this.lblCommentsInfo.TabIndex = 40;
			this.lblCommentsInfo.Text = "lblCommentsInfo";
			// 
			// lblComments
			// 
			this.lblComments.Location = new System.Drawing.Point(16, 203);
			this.lblComments.Name = "lblComments";
			this.lblComments.Size = new System.Drawing.Size(124, 16);
			this.lblComments.TabIndex = 39;
			this.lblComments.Text = "lblComments";
			// 
			// txtComments
			// 
			this.txtComments.AcceptsReturn = true;
			this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtComments.BlockSqlChars = false;
			this.txtComments.Location = new System.Drawing.Point(152, 198);
			this.txtComments.Multiline = true;
			this.txtComments.Name = "txtComments";
			this.txtComments.Size = new System.Drawing.Size(402, 62);
			this.txtComments.TabIndex = 6;
			this.txtComments.Text = "";
			this.txtComments.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// lblMinutes
			// 
			this.lblMinutes.Location = new System.Drawing.Point(208, 287);
			this.lblMinutes.Name = "lblMinutes";
			this.lblMinutes.Size = new System.Drawing.Size(178, 16);
			this.lblMinutes.TabIndex = 37;
			this.lblMinutes.Text = "cLabel1";
			// 
			// cbDefaultApptLength
			// 
			this.cbDefaultApptLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDefaultApptLength.Location = new System.Drawing.Point(152, 285);
			this.cbDefaultApptLength.Name = "cbDefaultApptLength";
			this.cbDefaultApptLength.Size = new System.Drawing.Size(51, 21);
			this.cbDefaultApptLength.TabIndex = 8;
			// 
			// chbUseDefaultApptLengt
			// 
			this.chbUseDefaultApptLengt.Location = new System.Drawing.Point(16, 268);
			this.chbUseDefaultApptLengt.Name = "chbUseDefaultApptLengt";
			this.chbUseDefaultApptLengt.Size = new System.Drawing.Size(285, 16);
			this.chbUseDefaultApptLengt.TabIndex = 7;
			this.chbUseDefaultApptLengt.Text = "checkBox2";
			// 
			// lblMobilePhone
			// 
			this.lblMobilePhone.Location = new System.Drawing.Point(16, 140);
			this.lblMobilePhone.Name = "lblMobilePhone";
			this.lblMobilePhone.Size = new System.Drawing.Size(130, 15);
			this.lblMobilePhone.TabIndex = 34;
			this.lblMobilePhone.Text = "lblMobilePhone";
			// 
			// lblPhone
			// 
			this.lblPhone.Location = new System.Drawing.Point(16, 166);
			this.lblPhone.Name = "lblPhone";
			this.lblPhone.Size = new System.Drawing.Size(130, 16);
			this.lblPhone.TabIndex = 33;
			this.lblPhone.Text = "lblPhone";
			// 
			// txtMobilePhone
			// 
			this.txtMobilePhone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtMobilePhone.BlockSqlChars = false;
			this.txtMobilePhone.Location = new System.Drawing.Point(152, 138);
			this.txtMobilePhone.MaxLength = 50;
			this.txtMobilePhone.Name = "txtMobilePhone";
			this.txtMobilePhone.Size = new System.Drawing.Size(402, 20);
			this.txtMobilePhone.TabIndex = 4;
			this.txtMobilePhone.Text = "textBox8";
			this.txtMobilePhone.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// txtPhone
			// 
			this.txtPhone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtPhone.BlockSqlChars = false;
			this.txtPhone.Location = new System.Drawing.Point(152, 165);
			this.txtPhone.MaxLength = 50;
			this.txtPhone.Name = "txtPhone";
			this.txtPhone.Size = new System.Drawing.Size(402, 20);
			this.txtPhone.TabIndex = 5;
			this.txtPhone.Text = "textBox7";
			this.txtPhone.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			// 
			// tpWorkSchedule
			// 
			this.tpWorkSchedule.Controls.Add(this.gbClearSchedule);
			this.tpWorkSchedule.Controls.Add(this.gbReload);
			this.tpWorkSchedule.Controls.Add(this.gbCopy);
			this.tpWorkSchedule.Controls.Add(this.gbSchedule);
			this.tpWorkSchedule.Controls.Add(this.gbFilter);
			this.tpWorkSchedule.Location = new System.Drawing.Point(4, 22);
			this.tpWorkSchedule.Name = "tpWorkSchedule";
			this.tpWorkSchedule.Size = new System.Drawing.Size(584, 540);
			this.tpWorkSchedule.TabIndex = 3;
			this.tpWorkSchedule.Text = "Arbetstider";
			// 
			// gbClearSchedule
			// 
			this.gbClearSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbClearSchedule.Controls.Add(this.btnClearSchedule);
			this.gbClearSchedule.Location = new System.Drawing.Point(437, 5);
			this.gbClearSchedule.Name = "gbClearSchedule";
			this.gbClearSchedule.Size = new System.Drawing.Size(142, 59);
			this.gbClearSchedule.TabIndex = 10;
			this.gbClearSchedule.TabStop = false;
			this.gbClearSchedule.Text = "Rensa arbetstider";
			// 
			// btnClearSchedule
			// 
			this.btnClearSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.btnClearSchedule.Location = new System.Drawing.Point(9, 24);
			this.btnClearSchedule.Name = "btnClearSchedule";
			this.btnClearSchedule.Size = new System.Drawing.Size(125, 24);
			this.btnClearSchedule.TabIndex = 4;
			this.btnClearSchedule.Text = "Rensa tills idag";
			// 
			// gbReload
			// 
			this.gbReload.Controls.Add(this.btnLastSaved);
			this.gbReload.Location = new System.Drawing.Point(310, 5);
			this.gbReload.Name = "gbReload";
			this.gbReload.Size = new System.Drawing.Size(120, 59);
			this.gbReload.TabIndex = 9;
			this.gbReload.TabStop = false;
			this.gbReload.Text = "Återgå till";
			// 
			// btnLastSaved
			// 
			this.btnLastSaved.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnLastSaved.Location = new System.Drawing.Point(9, 24);
			this.btnLastSaved.Name = "btnLastSaved";
			this.btnLastSaved.Size = new System.Drawing.Size(102, 24);
			this.btnLastSaved.TabIndex = 3;
			this.btnLastSaved.Text = "Senast sparade";
			// 
			// gbCopy
			// 
			this.gbCopy.Controls.Add(this.btnCopyWholeYear);
			this.gbCopy.Controls.Add(this.btnCopyOnce);
			this.gbCopy.Location = new System.Drawing.Point(119, 5);
			this.gbCopy.Name = "gbCopy";
			this.gbCopy.Size = new System.Drawing.Size(184, 59);
			this.gbCopy.TabIndex = 8;
			this.gbCopy.TabStop = false;
			this.gbCopy.Text = "Kopiera markerade rader";
			// 
			// btnCopyWholeYear
			// 
			this.btnCopyWholeYear.Location = new System.Drawing.Point(8, 24);
			this.btnCopyWholeYear.Name = "btnCopyWholeYear";
			this.btnCopyWholeYear.Size = new System.Drawing.Size(80, 24);
			this.btnCopyWholeYear.TabIndex = 1;
			this.btnCopyWholeYear.Text = "Hela året";
			// 
			// btnCopyOnce
			// 
			this.btnCopyOnce.Location = new System.Drawing.Point(96, 24);
			this.btnCopyOnce.Name = "btnCopyOnce";
			this.btnCopyOnce.Size = new System.Drawing.Size(80, 24);
			this.btnCopyOnce.TabIndex = 2;
			this.btnCopyOnce.Text = "En gång";
			// 
			// gbSchedule
			// 
			this.gbSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbSchedule.Controls.Add(this.workSchedGrid);
			this.gbSchedule.Location = new System.Drawing.Point(5, 67);
			this.gbSchedule.Name = "gbSchedule";
			this.gbSchedule.Size = new System.Drawing.Size(574, 468);
			this.gbSchedule.TabIndex = 4;
			this.gbSchedule.TabStop = false;
			this.gbSchedule.Text = "Schema";
			// 
			// workSchedGrid
			// 
			this.workSchedGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.workSchedGrid.CurrentCell = null;
			this.workSchedGrid.Location = new System.Drawing.Point(8, 16);
			this.workSchedGrid.Name = "workSchedGrid";
			this.workSchedGrid.ReadOnly = false;
			this.workSchedGrid.Size = new System.Drawing.Size(558, 444);
			this.workSchedGrid.TabIndex = 5;
			// 
			// gbFilter
			// 
			this.gbFilter.Controls.Add(this.cmbYear);
			this.gbFilter.Location = new System.Drawing.Point(5, 5);
			this.gbFilter.Name = "gbFilter";
			this.gbFilter.Size = new System.Drawing.Size(107, 59);
			this.gbFilter.TabIndex = 3;
			this.gbFilter.TabStop = false;
			this.gbFilter.Text = "År";
			// 
			// cmbYear
			// 
			this.cmbYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbYear.Location = new System.Drawing.Point(9, 24);
			this.cmbYear.Name = "cmbYear";
			this.cmbYear.Size = new System.Drawing.Size(90, 21);
			this.cmbYear.TabIndex = 0;
			// 
			// tpTreatments
			// 
			this.tpTreatments.Controls.Add(this.gpTreatments);
			this.tpTreatments.Location = new System.Drawing.Point(4, 22);
			this.tpTreatments.Name = "tpTreatments";
			this.tpTreatments.Size = new System.Drawing.Size(584, 540);
			this.tpTreatments.TabIndex = 2;
			this.tpTreatments.Text = "Tjänster";
			// 
			// gpTreatments
			// 
			this.gpTreatments.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gpTreatments.Controls.Add(this.lblTreatmentPrice);
			this.gpTreatments.Controls.Add(this.lblTreatmentTime);
			this.gpTreatments.Controls.Add(this.txtTreatmentPrice);
			this.gpTreatments.Controls.Add(this.txtTreatmentTime);
			this.gpTreatments.Controls.Add(this.lbTreatments);
			this.gpTreatments.Location = new System.Drawing.Point(5, 5);
			this.gpTreatments.Name = "gpTreatments";
			this.gpTreatments.Size = new System.Drawing.Size(574, 530);
			this.gpTreatments.TabIndex = 0;
			this.gpTreatments.TabStop = false;
			this.gpTreatments.Text = "gpTreatments";
			// 
			// lblTreatmentPrice
			// 
			this.lblTreatmentPrice.Location = new System.Drawing.Point(200, 35);
			this.lblTreatmentPrice.Name = "lblTreatmentPrice";
			this.lblTreatmentPrice.Size = new System.Drawing.Size(100, 14);
			this.lblTreatmentPrice.TabIndex = 4;
			this.lblTreatmentPrice.Text = "lblTreatmentPrice";
			// 
			// lblTreatmentTime
			// 
			this.lblTreatmentTime.Location = new System.Drawing.Point(200, 61);
			this.lblTreatmentTime.Name = "lblTreatmentTime";
			this.lblTreatmentTime.Size = new System.Drawing.Size(100, 18);
			this.lblTreatmentTime.TabIndex = 0;
			this.lblTreatmentTime.Text = "lblTreatmentTime";
			// 
			// txtTreatmentPrice
			// 
			this.txtTreatmentPrice.BlockSqlChars = false;
			this.txtTreatmentPrice.Location = new System.Drawing.Point(309, 32);
			this.txtTreatmentPrice.Name = "txtTreatmentPrice";
			this.txtTreatmentPrice.Size = new System.Drawing.Size(72, 20);
			this.txtTreatmentPrice.TabIndex = 3;
			this.txtTreatmentPrice.Text = "txtTreatmentPrice";
			this.txtTreatmentPrice.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			this.txtTreatmentPrice.Validated += new System.EventHandler(this.txtTreatmentPrice_Validated);
			// 
			// txtTreatmentTime
			// 
			this.txtTreatmentTime.BlockSqlChars = false;
			this.txtTreatmentTime.Location = new System.Drawing.Point(309, 59);
			this.txtTreatmentTime.Name = "txtTreatmentTime";
			this.txtTreatmentTime.Size = new System.Drawing.Size(72, 20);
			this.txtTreatmentTime.TabIndex = 0;
			this.txtTreatmentTime.Text = "txtTreatmentTime";
			this.txtTreatmentTime.TextBoxStyle = LorroDor.CustomControl.TextBoxStyles.Normal;
			this.txtTreatmentTime.Validated += new System.EventHandler(this.txtTreatmentTime_Validated);
			// 
			// lbTreatments
			// 
			this.lbTreatments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.lbTreatments.Location = new System.Drawing.Point(9, 32);
			this.lbTreatments.Name = "lbTreatments";
			this.lbTreatments.Size = new System.Drawing.Size(176, 484);
			this.lbTreatments.TabIndex = 0;
			this.lbTreatments.SelectedIndexChanged += new System.EventHandler(this.lbTreatments_SelectedIndexChanged);
			this.lbTreatments.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lbTreatments_ItemCheck);
			// 
			// ResourceRowEditor
			// 
			this.Controls.Add(this.tabControl1);
			this.Name = "ResourceRowEditor";
			this.Size = new System.Drawing.Size(606, 574);
			this.tabControl1.ResumeLayout(false);
			this.tpMain.ResumeLayout(false);
			this.gpSms.ResumeLayout(false);
			this.pnlSample.ResumeLayout(false);
			this.gpMain.ResumeLayout(false);
			this.tpWorkSchedule.ResumeLayout(false);
			this.gbClearSchedule.ResumeLayout(false);
			this.gbReload.ResumeLayout(false);
			this.gbCopy.ResumeLayout(false);
			this.gbSchedule.ResumeLayout(false);
			this.gbFilter.ResumeLayout(false);
			this.tpTreatments.ResumeLayout(false);
			this.gpTreatments.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the selected service's values: the resource's own price and time, with editable
		/// boxes, when the service is linked; otherwise the service defaults, with the boxes
		/// disabled.
		/// </summary>
		private void lbTreatments_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ListResourceTreatments();
			CheckedListBox lb = (CheckedListBox) sender;

			// -1 occurs when the list has no selection, e.g. right after it has been cleared.
			if(lb.SelectedIndex == -1)
				return;

			TreatmentRow trt = (TreatmentRow) lb.Items[lb.SelectedIndex];
			int trtId	= trt.TrtId;

			ResourceTreatmentRow rt = this.GetResourceTreatment(trtId);
			if (rt == null)
			{
				SetText(this.txtTreatmentPrice,trt.DefaultPrice);
				SetText(this.txtTreatmentTime,trt.DefaultTime);
				this.txtTreatmentTime.Enabled = false;
				this.txtTreatmentPrice.Enabled = false;
			}
			else
			{
				SetText(this.txtTreatmentPrice,rt.Price);
				SetText(this.txtTreatmentTime,rt.TrtTime);
				this.txtTreatmentTime.Enabled = true;
				this.txtTreatmentPrice.Enabled = true;
			}
		}

		/// <summary>
		/// Searches ResTreatments in order and returns the first link with this id, or null when
		/// the service is not checked.
		/// </summary>
		private ResourceTreatmentRow GetResourceTreatment(int trtId)
		{
			IEnumerator enumResTreatments = ResTreatments.GetEnumerator();
			while(enumResTreatments.MoveNext())
			{
				ResourceTreatmentRow rt = (ResourceTreatmentRow) enumResTreatments.Current;
				if(rt.TrtId == trtId)
					return rt;
			}
			return null;
		}

		private void AddResourceTreatment(ResourceTreatmentRow rtRow)
		{
			ResTreatments.Add(rtRow);			
		}

		/// <summary>
		/// Removes only the first match; the loop stops right after Remove because changing an
		/// ArrayList invalidates its enumerator.
		/// </summary>
		private void RemoveResourceTreatment(int trtId)
		{
			IEnumerator enumResTreatments = ResTreatments.GetEnumerator();
			while(enumResTreatments.MoveNext())
			{
				ResourceTreatmentRow rt = (ResourceTreatmentRow) enumResTreatments.Current;
				if(rt.TrtId == trtId)
				{
					ResTreatments.Remove(rt);
					break;
				}
			}
		}

		private void ListResourceTreatments()
		{
			IEnumerator enumResTreatments = ResTreatments.GetEnumerator();
			while(enumResTreatments.MoveNext())
			{
				ResourceTreatmentRow rt = (ResourceTreatmentRow) enumResTreatments.Current;
			}
		}

		/// <summary>
		/// ItemCheck fires before the check state changes, so the new state comes from e.NewValue
		/// and not from the list.
		/// </summary>
		private void lbTreatments_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				CheckedListBox lb = (CheckedListBox) sender;
				TreatmentRow trt = (TreatmentRow) lb.Items[e.Index];

				// Only a change made while the list has focus counts as a user edit; checks set in
				// code during loading leave isModified untouched.
				if(e.NewValue != e.CurrentValue && lb.Focused)
				{
					isModified = true;
					RaiseModifiedEvent();
				}

				// Unchecking drops the link and shows the service defaults read-only.
				if(e.NewValue == CheckState.Unchecked)
				{
					this.RemoveResourceTreatment(trt.TrtId);
					SetText(this.txtTreatmentPrice,trt.DefaultPrice);
					SetText(this.txtTreatmentTime,trt.DefaultTime);
					this.txtTreatmentTime.Enabled = false;
					this.txtTreatmentPrice.Enabled = false;
				}

				else if(e.NewValue == CheckState.Checked)
				{
					using(AdCalDb adCalDb = new AdCalDb())
					{
						ResourceRow res = (ResourceRow) this.row;
						// A stored link keeps its saved price and time when a service is checked
						// again; otherwise a new link starts from the service defaults.
						ResourceTreatmentRow rt =  adCalDb.ResourceTreatmentCollection.GetByPrimaryKey(res.ResId, trt.TrtId);
						if(rt == null)
						{
							rt = new ResourceTreatmentRow();
							rt.ResId		= res.ResId;
							rt.TrtId		= trt.TrtId;
							rt.Price		= trt.DefaultPrice;
							rt.TrtTime	= trt.DefaultTime;
						}
						this.AddResourceTreatment(rt);
						this.SetText(this.txtTreatmentPrice,rt.Price);
						this.SetText(this.txtTreatmentTime,rt.TrtTime);
						this.txtTreatmentTime.Enabled = true;
						this.txtTreatmentPrice.Enabled = true;
					}
				}
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}
		}

		private void txtTreatmentPrice_Validated(object sender, System.EventArgs e)
		{
			// Mono validates every box when the form closes, disabled ones too; only an enabled box
			// (a checked service) can hold an edit.
			if(!this.txtTreatmentPrice.Enabled)
				return;
			// The box is enabled only for a checked service, so a link exists for the selected
			// item; decimal.Parse reads the text with the current culture.
			TreatmentRow trt = (TreatmentRow) this.lbTreatments.Items[lbTreatments.SelectedIndex];
			ResourceTreatmentRow rt = this.GetResourceTreatment(trt.TrtId);
			rt.Price = decimal.Parse(this.txtTreatmentPrice.Text);
		}

		private void txtTreatmentTime_Validated(object sender, System.EventArgs e)
		{
			// Mono validates every box when the form closes, disabled ones too; only an enabled box
			// (a checked service) can hold an edit.
			if(!this.txtTreatmentTime.Enabled)
				return;
			// As with the price, the enabled box guarantees a link; the text is parsed as a whole
			// number of minutes or units stored in TrtTime.
			TreatmentRow trt = (TreatmentRow) this.lbTreatments.Items[lbTreatments.SelectedIndex];
			ResourceTreatmentRow rt = this.GetResourceTreatment(trt.TrtId);
			rt.TrtTime = int.Parse(this.txtTreatmentTime.Text);
		}

		/// <summary>
		/// Chooses the focus target in this order: the signature after a duplicate-signature error,
		/// the short name after a duplicate short name, otherwise the name. Each flag is cleared
		/// once it has been used.
		/// </summary>
		public override void SetFocusOnFirstField()
		{
			this.Select();
			if(this.signatureDuplicateThrown)
			{
				if(this.detailsVisible)
					this.tabControl1.SelectedTab = this.tpMain;
				this.txtSecSignature.SelectAll();
				this.txtSecSignature.Focus();
				this.signatureDuplicateThrown = false;
			}
			else if(this.shortNameDuplicateThrown)
			{
				if(this.detailsVisible)
					this.tabControl1.SelectedTab = tpMain;
				this.txtShortName.SelectAll();
				this.txtShortName.Focus();
				this.shortNameDuplicateThrown = false;
			}
			else if(this.detailsVisible)
			{
				this.tabControl1.SelectedTab = this.tpMain;
				this.txtName.SelectAll();
				this.txtName.Focus();
			}
		}

		/// <summary>
		/// Returns the caption followed by " - " and the name, or the caption alone when the name
		/// box is empty.
		/// </summary>
		public override string GetCaptionText()
		{
			if(this.txtName.Text.Length > 0)
				return captionText + " - " + this.txtName.Text;
			else
				return captionText;
		}

		/// <summary>
		/// Keeps the combo enabled together with the checkbox; the combo's EnabledChanged handler
		/// then dims or enables lblMinutes to match.
		/// </summary>
		private void chbUseDefaultApptLengt_CheckedChanged(object sender, System.EventArgs e)
		{
			this.cbDefaultApptLength.Enabled = this.chbUseDefaultApptLengt.Checked;		
		}

		private void cbDefaultApptLength_EnabledChanged(object sender, System.EventArgs e)
		{
			this.lblMinutes.Enabled = cbDefaultApptLength.Enabled;
		}

		/// <summary>
		/// For a new resource that has a name but an empty signature, proposes a signature derived
		/// from the name by Security and puts the caret after it; a signature already typed is left
		/// alone.
		/// </summary>
		private void txtSecSignature_Enter(object sender, System.EventArgs e)
		{
			if(((ResourceRow)this.row).ResId == 0 && this.txtSecSignature.Text.Length == 0 &&
				this.txtName.Text.Length > 0)
			{
				this.txtSecSignature.Text = Security.GetInstance().GetSignature(this.txtName.Text);
				this.txtSecSignature.SelectionStart = this.txtSecSignature.Text.Length;
			}

		}
		#region work schedule

		/// <summary>
		/// isBeingEdited suppresses the reload that refilling the year list would trigger;
		/// currentYear is then set directly to the selected year (index 0, this year) and exactly
		/// one load runs.
		/// </summary>
		public void InitWorkShedule(ResourceRow row)
		{
			this.isBeingEdited = true;
			this.InitYearList();
			this.isBeingEdited = false;
			this.currentYear = ((DateTime)cmbYear.SelectedItem).Year;
			this.LoadSchedule();
		}

		/// <summary>
		/// Turned off during loading and copying so the grid cannot be edited while its rows are
		/// being replaced.
		/// </summary>
		private void EnableWorkScheduleFields(bool enable)
		{
			this.gbFilter.Enabled		= enable;
			//disable the grid
			this.workSchedGrid.ReadOnly = !enable;
			this.gbCopy.Enabled			= enable;
			this.gbReload.Enabled		= enable;
			this.gbClearSchedule.Enabled= enable;
		}
		/// <summary>
		/// Starts an asynchronous load and returns at once; FillDataGrid, or the error path,
		/// enables the fields again.
		/// </summary>
		private void LoadSchedule()
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				EnableWorkScheduleFields(false);
				this.loadingSchedule = true;
				// For the current year, loading starts now, so days already past are not shown;
				// for another year it starts on that year's first day. In both cases it ends on
				// the last day of CurrYear.
				DateTime start = DateTime.Now;
				if(this.CurrYear != start.Year)
					start = new DateTime(this.CurrYear,1,1);
				this.ClearWorkScheduleCollection();
				LoadDelegate load = new LoadDelegate(LoadScheduleInBackground);
				// LoadScheduleInBackground runs on a thread-pool thread through the delegate's BeginInvoke,
				// so the UI thread is not blocked. The schedule fields stay disabled and
				// loadingSchedule stays true until FillDataGrid runs back on the UI thread.
				load.BeginInvoke(start, null, null);
			}
			catch (Exception e)
			{
				CalUtil.ShowDefaultError(logger, e);
				Cursor.Current = Cursors.Default;
				this.loadingSchedule = false;
				EnableWorkScheduleFields(true);
			}
		}

		/// <summary>
		/// Runs off the UI thread and touches no controls directly; both the results and any error
		/// go back through BeginInvoke.
		/// </summary>
		private void LoadScheduleInBackground(DateTime startDate)
		{
			try
			{
				using(AdCalDb adCalDb = new AdCalDb())
				{
					ResourceRow res	= (ResourceRow) this.row;
					// When no stored schedule exists for this span, a default one is built.
					// Holidays are mapped first because SelectDefaultDays reads HolidayDesc to
					// mark holidays and Sundays as days off.
					bool schedulecreated = adCalDb.WorkScheduleCollection.IsScheduleCreated(res.ResId, startDate);
					if (!schedulecreated)
					{
						this.workSchedRows		= adCalDb.WorkScheduleCollection.GetDefaultResourceSchedule(startDate, new DateTime(this.CurrYear, 12, DateTime.DaysInMonth(CurrYear, 12)), res.ResId, defaultStart, defaultEnd, defaultBreakStart, defaultBreakEnd);
		
						Holidays.MapHolidays(this.workSchedRows);
                        SelectDefaultDays();
                    }
					else
					{
						this.workSchedRows		= adCalDb.WorkScheduleCollection.GetResourceSchedule(startDate, new DateTime(this.CurrYear, 12, DateTime.DaysInMonth(CurrYear, 12)), res.ResId, defaultStart, defaultEnd, defaultBreakStart, defaultBreakEnd);
						Holidays.MapHolidays(this.workSchedRows);
                    }
				}

				object[] args = new object[1];
				args[0] = this.workSchedRows;
				this.BeginInvoke(new FillDataDelegate(FillDataGrid), args);

			}
			catch(Exception exc)
			{
				// Like the rows, the error goes back to the UI thread, which owns the controls.
				this.BeginInvoke((MethodInvoker)delegate
				{
					CalUtil.ShowDefaultError(logger, exc);
					Cursor.Current = Cursors.Default;
					this.loadingSchedule = false;
					EnableWorkScheduleFields(true);
				});
			}
		}

		/// <summary>
		/// Runs on the UI thread; the finally block enables the schedule controls again and ends
		/// loadingSchedule even when binding fails.
		/// </summary>
		private void FillDataGrid(WorkScheduleRow[] rows)
		{
			try
			{
				Application.DoEvents();
				// Any ValueChanged raised while binding is ignored, because loadingSchedule is
				// still true until the finally block.
				this.workSchedGrid.SetDataBinding(rows,"");
				this.SetWorkScheduleColumnWidth();
				Application.DoEvents();
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				this.loadingSchedule = false;
				EnableWorkScheduleFields(true);
			}
		}

		/// <summary>
		/// Indices follow the visible column order in InitDataBoundColumns: 0 week, 1 date, 2
		/// weekday, 3 working, 4 begin, 5 end, 6 break flag, 7 and 8 break times, 9 holiday.
		/// Reordering those columns means updating these widths.
		/// </summary>
		private void SetWorkScheduleColumnWidth()
		{
			this.workSchedGrid.Columns[0].Width = 40;
			this.workSchedGrid.Columns[1].Width = 65;
			this.workSchedGrid.Columns[2].Width = 49;

			this.workSchedGrid.Columns[3].Width = 45;
			this.workSchedGrid.Columns[4].Width = 38;
			this.workSchedGrid.Columns[5].Width = 38;
			this.workSchedGrid.Columns[6].Width = 48;
			this.workSchedGrid.Columns[7].Width = 63;
			this.workSchedGrid.Columns[8].Width = 52;

			this.workSchedGrid.Columns[9].Width = 116;

		}

		/// <summary>
		/// Default pattern: every day is a working day except Sundays and days that carry a holiday
		/// description.
		/// </summary>
		private void SelectDefaultDays()
		{
			foreach(WorkScheduleRow row in this.workSchedRows)
			{
				if(row.HolidayDesc != null || row.Day.DayOfWeek == DayOfWeek.Sunday)
					row.IsWorking = false;
				else
					row.IsWorking = true;
			}
		}

		/// <summary>
		/// Empties the grid and sets each element of workSchedRows to null; the array itself stays
		/// assigned until the next load replaces it.
		/// </summary>
		private void ClearWorkScheduleCollection()
		{
			workSchedGrid.ResetGrid();
			if(this.workSchedRows != null)
			{
				Array.Clear(this.workSchedRows,0, this.workSchedRows.Length);
			}
		}

		/// <summary>
		/// Handlers are attached to the DataRowTemplate's cells, which Xceed Grid copies to each
		/// data row it creates, so they must be in place before rows are bound.
		/// </summary>
		private void SubscribeWorkScheduleEvents()
		{
			workSchedGrid.AddingDataRow += new AddingDataRowEventHandler(workSchedGrid_AddingDataRow);
			workSchedGrid.DataRowTemplate.Cells[IsWorkingColumn].ValueChanging += new ValueChangingEventHandler(IsWorking_ValueChanging);
			workSchedGrid.DataRowTemplate.Cells[StartTimeAsStringColumn].ReadOnlyChanged += new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[EndTimeAsStringColumn].ReadOnlyChanged += new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[HasBreakColumn].ReadOnlyChanged += new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[HasBreakColumn].ValueChanging += new ValueChangingEventHandler(HasBreak_ValueChanging);
			workSchedGrid.DataRowTemplate.Cells[BreakStartAsStringColumn].ReadOnlyChanged += new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[BreakEndAsStringColumn].ReadOnlyChanged += new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.EndingEdit +=new System.ComponentModel.CancelEventHandler(DataRowTemplate_EndingEdit);
			workSchedGrid.KeyUpLastNumberInTimeColumn +=new LorroDor.CustomControl.CDataGrid.KeyUpLastNumberInTimeColumnHandler(workSchedGrid_KeyUpLastNumberInTimeColumn);
			foreach(Xceed.Grid.DataCell datacell in workSchedGrid.DataRowTemplate.Cells)
			{
				datacell.AllowDrop = true;  //clipboard
				datacell.ValidationError += new CellValidationErrorEventHandler(cell_ValidationError);
				datacell.ValueChanged += new EventHandler(cell_ValueChanged);
			}
		}

		private void UnSubscribeWorkScheduleEvents()
		{
			workSchedGrid.AddingDataRow -= new AddingDataRowEventHandler(workSchedGrid_AddingDataRow);
			workSchedGrid.DataRowTemplate.Cells[IsWorkingColumn].ValueChanging -= new ValueChangingEventHandler(IsWorking_ValueChanging);
			workSchedGrid.DataRowTemplate.Cells[StartTimeAsStringColumn].ReadOnlyChanged -= new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[EndTimeAsStringColumn].ReadOnlyChanged -= new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[HasBreakColumn].ReadOnlyChanged -= new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[HasBreakColumn].ValueChanging -= new ValueChangingEventHandler(HasBreak_ValueChanging);
			workSchedGrid.DataRowTemplate.Cells[BreakStartAsStringColumn].ReadOnlyChanged -= new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.Cells[BreakEndAsStringColumn].ReadOnlyChanged -= new EventHandler(Cell_ReadOnlyChanged);
			workSchedGrid.DataRowTemplate.EndingEdit -=new System.ComponentModel.CancelEventHandler(DataRowTemplate_EndingEdit);
			foreach(Xceed.Grid.DataCell datacell in workSchedGrid.DataRowTemplate.Cells)
			{
				datacell.ValidationError -= new CellValidationErrorEventHandler(cell_ValidationError);
				datacell.ValueChanged -= new EventHandler(cell_ValueChanged);
			}
		}

		/// <summary>
		/// Selects index 0, this year; setting SelectedIndex raises SelectedIndexChanged and so
		/// reaches CurrYear.
		/// </summary>
		private void InitYearList()
		{
			SetYearList(this.cmbYear, ResourceRowEditor.years,"Year","Year", 0);
		}

		/// <summary>
		/// The items are cleared and refilled from the shared list; with DisplayMember "Year", each
		/// DateTime is shown as its year number.
		/// </summary>
		protected void SetYearList(ComboBox cbControl, object[] list, string dispMbr, string valueMbr, int selIndex)
		{
			cbControl.Items.Clear();
			cbControl.BeginUpdate();
			cbControl.Items.AddRange(list);
			cbControl.DisplayMember = dispMbr;
			cbControl.ValueMember = valueMbr;
			cbControl.SelectedIndex	= selIndex;
			cbControl.EndUpdate();
		}

		/// <summary>
		/// Visible columns are added in the order that SetWorkScheduleColumnWidth and
		/// workSchedGrid_KeyUpLastNumberInTimeColumn index by; hidden columns come last so they do
		/// not shift those indices.
		/// </summary>
		private void InitDataBoundColumns()
		{
			workSchedGrid.BeginInit();
			workSchedGrid.ClearColumns();
			//COLUMNS
			workSchedGrid.AddColumn(WeekNoColumn, colWeekNo, true);
			workSchedGrid.AddDateColumn(DayColumn, colDate);
			workSchedGrid.AddColumn(WeekDayColumn, colDay, true);
			workSchedGrid.AddColumn(IsWorkingColumn, colWorking, false);
			workSchedGrid.AddTimeColumn(StartTimeAsStringColumn, colBegin);
			workSchedGrid.AddTimeColumn(EndTimeAsStringColumn, colEnd);
			workSchedGrid.AddColumn(HasBreakColumn, colHasBreak, true);
			workSchedGrid.AddTimeColumn(BreakStartAsStringColumn, colBreakBegin);
			workSchedGrid.AddTimeColumn(BreakEndAsStringColumn, colBreakEnd);
			workSchedGrid.AddColumn(HolidayDescColumn, colHoliday, true);

			//Hidden columns
			workSchedGrid.AddHiddenColumn(ResIdColumn);
			workSchedGrid.AddHiddenColumn(WorkSchedIdColumn);
			workSchedGrid.AddHiddenColumn(StartTimeColumn);
			workSchedGrid.AddHiddenColumn(EndTimeColumn);
			workSchedGrid.AddHiddenColumn(BreakStartColumn);
			workSchedGrid.AddHiddenColumn(BreakEndColumn);
			workSchedGrid.AddHiddenColumn(HasBreakHiddenColumn);
			workSchedGrid.AddHiddenColumn(IsModifiedColumn);
			workSchedGrid.EndInit();
		}

		
		/// <summary>
		/// Runs for each bound row: Sundays and holidays get red text, and read-only states are set
		/// from the row's working and break flags. Both cells are cast to bool, so they must hold
		/// non-null values.
		/// </summary>
		private void workSchedGrid_AddingDataRow(object sender, AddingDataRowEventArgs e)
		{
			DataRow row = e.DataRow;

			if(row.Cells[HolidayDescColumn].Value != null || IsSunday(row))
                row.ForeColor = Color.Red;
			else
				row.ResetForeColor();

			bool isWorkDay = (bool) row.Cells[IsWorkingColumn].Value;
			SetWorking(row, isWorkDay);

			bool hasBreak = (bool) row.Cells[HasBreakColumn].Value;
			SetBreakTime(row, hasBreak);
		}

		private bool IsSunday(DataRow row)
		{
			if(((DateTime)row.Cells[DayColumn].Value).DayOfWeek == DayOfWeek.Sunday)
				return true;

			return false;
		}

		private void cell_ValidationError(object sender, CellValidationErrorEventArgs e)
		{
			//Read-only CANCELS the event, disable read-only alternative: (this.workSchedGrid.AllowEdit == false)
			e.CancelEdit = false;
		}

		/// <summary>
		/// Reloads the year from the database, replacing the grid's rows and any unsaved edits in
		/// them.
		/// </summary>
		private void ReloadSchedule()
		{
			this.LoadSchedule();
		}

		private void IsWorking_ValueChanged(object sender, EventArgs e)
		{
			Cell	cell				= (Cell) sender;
			DataRow row				= (DataRow) cell.ParentRow;
			SetWorking(row, (bool) cell.Value);
		}

		/// <summary>
		/// A day off locks start, end and the break flag, and clears the flag, so a non-working day
		/// carries no break.
		/// </summary>
		private void SetWorking(DataRow row, bool working)
		{
			bool readonlyValue = (working == false);

			row.Cells[StartTimeAsStringColumn].ReadOnly	= readonlyValue;
			row.Cells[EndTimeAsStringColumn].ReadOnly		= readonlyValue;
			row.Cells[HasBreakColumn].ReadOnly				= readonlyValue;
			if(readonlyValue)
				row.Cells[HasBreakColumn].Value = false;
		}

		/// <summary>
		/// The break times are editable only when the row has a break.
		/// </summary>
		private void SetBreakTime(DataRow row, bool hasBreak)
		{
			bool readonlyValue = (hasBreak == false);
		
			row.Cells[BreakEndAsStringColumn].ReadOnly		= readonlyValue;
			row.Cells[BreakStartAsStringColumn].ReadOnly		= readonlyValue;
		}

		/// <summary>
		/// Read-only cells are shown gray on light gray; leaving read-only restores the grid's
		/// default colors.
		/// </summary>
		private void Cell_ReadOnlyChanged(object sender, EventArgs e)
		{
			Cell cell = (Cell) sender;
			bool readOnly = cell.ReadOnly;

			if(readOnly == true)
			{
				cell.ForeColor = Color.Gray;
				cell.BackColor = Color.LightGray;
			}
			else
			{
				cell.ResetForeColor();
				cell.ResetBackColor();
			}
		}

		/// <summary>
		/// ValueChanging fires before the cell takes the value, so e.NewValue drives the locks;
		/// EndEdit then commits the row, which runs DataRowTemplate_EndingEdit.
		/// </summary>
		private void IsWorking_ValueChanging(object sender, ValueChangingEventArgs e)
		{
			bool working	= (bool) e.NewValue;
			Cell cell			= (Cell) sender;
			DataRow row		= (DataRow) cell.ParentRow;

			SetWorking(row, working);
			row.EndEdit();
		}

		/// <summary>
		/// Same pattern as IsWorking_ValueChanging, applied to the break time cells.
		/// </summary>
		private void HasBreak_ValueChanging(object sender, ValueChangingEventArgs e)
		{
			bool hasBreak	= (bool) e.NewValue;
			Cell cell			= (Cell) sender;
			DataRow row		= (DataRow) cell.ParentRow;

			SetBreakTime(row, hasBreak);
			row.EndEdit();
		}

		private void cmbYear_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Goes through CurrYear, which reloads the schedule only when the year actually
			// differs.
			this.CurrYear = ((DateTime)cmbYear.SelectedItem).Year;
		}

		
		/// <summary>
		/// Flags the edited row through its hidden IsModified cell and notifies the base editor;
		/// this is skipped during loading so bound values do not count as edits.
		/// </summary>
		private void cell_ValueChanged(object sender, EventArgs e)
		{
			if(!this.loadingSchedule)
			{
				Cell cell			= (Cell) sender;
				DataRow row		= (DataRow) cell.ParentRow;
				//Set value for modified
				row.Cells[IsModifiedColumn].Value = true;
				this.RaiseModifiedEvent();
			}
		}

		/// <summary>
		/// Rejects a row edit by cancelling it: the end must be after the start, and with a break,
		/// the break must not end before it starts and must lie within the working hours. E.g.
		/// 08:00–17:00 with a 12:00–13:00 break passes, while a 16:30–17:30 break fails because it
		/// ends after 17:00.
		/// </summary>
		private void DataRowTemplate_EndingEdit(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//Validate that times are correct
			CellRow row		= (CellRow) sender;
			DateTime st		= DateTime.Parse((string)row.Cells[StartTimeAsStringColumn].Value);
			DateTime et		= DateTime.Parse((string)row.Cells[EndTimeAsStringColumn].Value);

			// The break times are parsed even when the row has no break, so those cells must hold
			// parsable text.
			DateTime bst	= DateTime.Parse((string)row.Cells[BreakStartAsStringColumn].Value);
			DateTime bet	= DateTime.Parse((string)row.Cells[BreakEndAsStringColumn].Value);

			bool hasBreak	= (bool) row.Cells[HasBreakColumn].Value;



			// Equal start and end times get their own message; a break whose start equals its end,
			// or that starts exactly at the working start, is accepted.
			if(st > et)
			{
				MessageBox.Show(this.ParentForm, wrongTimeEndBeforeStartText, wrongTimeCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
			}
			else if(st == et)
			{
				MessageBox.Show(this.ParentForm, wrongTimeEndStartSameText, wrongTimeCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				e.Cancel = true;
			}
			else if(hasBreak == true)
			{
				//Fault
				if(bst > bet || st > bst || et < bet)
				{
					MessageBox.Show(this.ParentForm, wrongTimeBreakText, wrongTimeCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);		
					e.Cancel = true;
				}
			}
			
			
		}

		/// <summary>
		/// Copies the marked rows once and, unlike the whole-year copy, asks for no confirmation.
		/// </summary>
		private void btnCopyOnce_Click(object sender, System.EventArgs e)
		{
			CopyWorkSchedule(false);
		}


		private void btnLastSaved_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this.ParentForm, undoWorksSchedText, undoWorksSchedCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
			{
				this.ReloadSchedule();
			}
		}

		/// <summary>
		/// Moves editing to the next column after the last digit of a time is typed: from begin (4)
		/// to end, and from break begin (7) to break end. End (5) is excluded because column 6 is
		/// the break checkbox, and break end (8) fails the index test.
		/// </summary>
		private void workSchedGrid_KeyUpLastNumberInTimeColumn(object timeCell, EventArgs empty)
		{
			try
			{
				Cell cellEvent = (Cell)timeCell;
				if (cellEvent.ParentColumn.Index < 8 && cellEvent.ParentColumn.Index!=5)
				{
					DataRow row = (DataRow) cellEvent.ParentRow;
					Column column = cellEvent.ParentColumn;

					if (row.Cells[column.Index].IsBeingEdited)
					{
						// LeaveEdit(true) commits the cell; a value the grid rejects raises
						// GridValidationException, which is ignored below.
						row.Cells[column.Index].LeaveEdit(true);
					}
					if(!row.Cells[column.Index+1].IsBeingEdited)
					{
						this.workSchedGrid.CurrentCell = row.Cells[column.Index+1];
						row.Cells[column.Index+1].EnterEdit();
					}
				}
			}
			catch(GridValidationException)
			{
				//dont print the error message because of focus
			}
			catch(System.OverflowException)
			{
				//Should not be the case since the formline restricts it to 2 digits
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}
		}
		private void btnCopyWholeYear_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show(this.ParentForm, copyMarkedRowsText, copyMarkedRowsCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
			{
				CopyWorkSchedule(true);
			}
		}

		/// <summary>
		/// Needs at least one selected row. The grid's CopySelectedRows result decides whether
		/// PasteRows runs, for the whole year or once depending on the flag, and the controls are
		/// enabled again in finally.
		/// </summary>
		private void CopyWorkSchedule(bool wholeYear)
		{
			if(this.workSchedGrid.SelectedRows.Count == 0)
			{
				MessageBox.Show(this.ParentForm, copyNoMarkedRowsText, copyNoMarkedRowsCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				this.EnableWorkScheduleFields(false);
				if(this.workSchedGrid.CopySelectedRows())
				{
					this.workSchedGrid.PasteRows(wholeYear);
				}
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
				this.EnableWorkScheduleFields(true);
			}
		}

		/// <summary>
		/// Each time the editor becomes visible, the schedule reloads from the database.
		/// </summary>
		private void ResourceRowEditor_VisibleChanged(object sender, System.EventArgs e)
		{
			if(this.Visible)
				this.LoadSchedule();		
		}

		#endregion work schedule			
		
		/// <summary>
		/// SMS is available only for resources shown in the calendar; unchecking the calendar box
		/// also clears SMS and disables the SMS group.
		/// </summary>
		private void chbShowInCal_CheckedChanged(object sender, System.EventArgs e)
		{
			this.chbSendSms.Enabled=this.chbShowInCal.Checked;
			if(!this.chbShowInCal.Checked)
				this.chbSendSms.Checked=false;
			this.gpSms.Enabled=this.chbShowInCal.Checked;
		}

		/// <summary>
		/// Enables the two text boxes, the preview and the info text together with the SMS
		/// checkbox.
		/// </summary>
		private void chbSendSms_CheckedChanged(object sender, System.EventArgs e)
		{
			bool isChecked=this.chbSendSms.Checked;
			this.txtText1.Enabled=isChecked;
			this.txtText2.Enabled=isChecked;
			this.lblSmsSample.Enabled=isChecked;
			this.lblInfo.Enabled=isChecked;
		}

		/// <summary>
		/// Asks first, with No as the default button, then calls DeleteOldByResId for this
		/// resource; the grid is not reloaded afterwards.
		/// </summary>
		private void btnClearSchedule_Click(object sender, System.EventArgs e)
		{
			try
			{
				DialogResult result = MessageBox.Show(this.ParentForm, clearOldScheduleText, clearOldScheduleCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if(result == DialogResult.Yes)
				{
					Cursor.Current = Cursors.WaitCursor;
					using(AdCalDb adCalDb = new AdCalDb())
					{
						ResourceRow res = (ResourceRow) this.row;
						adCalDb.WorkScheduleCollection.DeleteOldByResId(res.ResId);
					}
					MessageBox.Show(this.ParentForm, clearOldScheduleDoneText, clearOldScheduleDoneCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
			catch(Exception exc)
			{
				CalUtil.ShowDefaultError(logger, exc);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Updates the length counter and the preview on each change; txtText2_TextChanged does the
		/// same for the closing text.
		/// </summary>
		private void txtText1_TextChanged(object sender, System.EventArgs e)
		{
			UpdateSmsLength(this.lblText1Length, this.txtText1);
			UpdateSmsSample();
		}

		/// <summary>
		/// Passes when SMS is off. Otherwise both texts must be non-empty after trimming, and the
		/// closing text must no longer contain SmsMarker; each failure shows one message box and
		/// returns false.
		/// </summary>
		public bool ValidateSmsMessage()
		{
			if (!this.chbSendSms.Checked)
				return true;
			if (GetTextLength(this.txtText1) == 0)
			{
				MessageBox.Show(this, NoSmsBeginningMsg, NoSmsBeginningMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			if (GetTextLength(this.txtText2) == 0)
			{
				MessageBox.Show(this, NoSmsEndingMsg, NoSmsEndingMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			if (this.txtText2.Text.IndexOf(SmsMarker, 0) >= 0)
			{
				MessageBox.Show(this, String.Format(NoSmsSignatureMsg,SmsMarker), NoSmsSignatureMsgCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Splits a stored template back into the two boxes: the part before DateTimeTemplate is
		/// the opening, and the part after the template and its ". " separator is the closing. E.g.
		/// "Hello " + template + ". Bye" gives "Hello " and "Bye". A missing template or a blank
		/// part falls back to the defaults.
		/// </summary>
		private void UpdateSmsFormFields(ResourceRow res)
		{
			string sms = "";
			if (res.SmsTemplate != null)
				sms = res.SmsTemplate;
			string text1 = "";
			string text2 = "";
			int index = sms.IndexOf(LorroDor.Util.DateTimeTemplate);
			if (index > -1)
			{
				text1 = sms.Substring(0, index);
				// The start skips the template and its two separator characters; the length is
				// whatever remains, because text1.Length equals index.
				text2 = sms.Substring(index+LorroDor.Util.DateTimeTemplate.Length+2, sms.Length - text1.Length - LorroDor.Util.DateTimeTemplate.Length-2);
			}
			if (text1.Trim().Length == 0)
				txtText1.Text = Text1Default;
			else
				txtText1.Text = text1;
			if (text2.Trim().Length == 0)
				txtText2.Text = Text2Default;
			else
				txtText2.Text = text2;
			UpdateSmsLength(this.lblText1Length, this.txtText1);
			UpdateSmsLength(this.lblText2Length, this.txtText2);
			UpdateSmsSample();
		}

		/// <summary>
		/// The preview fills the template with a fixed sample date and time through SetSmsDateTime.
		/// </summary>
		private void UpdateSmsSample()
		{
			string text = GetSmsMessageFromForm();
			text = LorroDor.Util.SetSmsDateTime(text, new DateTime(2005,6,3,14,30,00));
			this.lblSmsSample.Text = text;
		}

		/// <summary>
		/// Shows the trimmed length over MaxLength; e.g. "  Hi  " in a box limited to 50 gives
		/// "2/50".
		/// </summary>
		private void UpdateSmsLength(Label lbl, TextBox txt)
		{
			lbl.Text = GetTextLength(txt) + "/" + txt.MaxLength;
		}

		private int GetTextLength(TextBox txt)
		{
			return GetText(txt).Length;
		}

		private string GetText(TextBox txt)
		{
			return txt.Text.Trim();
		}

		/// <summary>
		/// Places the caret at the end without selecting any text.
		/// </summary>
		private void SelectText(TextBox txt)
		{
			txt.SelectionStart = txt.Text.Length;
		}
		
		/// <summary>
		/// Builds opening, a space, DateTimeTemplate, ". ", then the closing, all from trimmed
		/// texts; UpdateSmsFormFields relies on this layout to split the template back.
		/// </summary>
		public string GetSmsMessageFromForm()
		{
			return GetText(this.txtText1) + " " + LorroDor.Util.DateTimeTemplate + ". " + GetText(this.txtText2);
		}

		private void txtText2_TextChanged(object sender, System.EventArgs e)
		{
			UpdateSmsLength(this.lblText2Length, this.txtText2);
			UpdateSmsSample();
		}

		private void txtText2_Enter(object sender, System.EventArgs e)
		{
			SelectText(this.txtText2);
		}

		private void txtText1_Enter(object sender, System.EventArgs e)
		{
			SelectText(this.txtText1);
		}

	}
}
