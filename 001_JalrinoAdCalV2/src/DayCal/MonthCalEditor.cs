using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.DayCal;

namespace Jalrino.AdCalV2.DayCal
{
	/// <summary>
	/// Side panel that mirrors the mediator's current day in a year control and lets the user
	/// scroll months.
	/// </summary>
	public class MonthCalEditor : UserControl
	{
		private const int LeftSpacerWith = 3;
		private const int ButtonsHeight = 33;
		private AxYEARLib.AxctYear axYear;
		private CPanel pnlButtons;
		private CButton btnDown;
		private CButton btnToday;
		private CButton btnUp;
		private System.ComponentModel.IContainer components;
		private Timer autoScrollTimer;
		private CalendarEditor mediator;

		//========================================================
		public void SetMediator(CalendarEditor me)
		{
			//set into both this control and the Resource quick nav editor.
			mediator = me;
			// The mediator must be set before any date change, since the handlers use it without a
			// null check.
			resQuickNavEditor1.SetMediator(me);

			me.DayChanged += new DayChangeHandler(OnDayChanged);
		}

		//=================================================
		#region Resource Locale Data
		private string CalTodayText = "I dag";
		private string CalDayHeader = "S,M,T,O,T,F,L";
		private string CalMonthNames = @"Januari,Februari,Mars,April,Maj,Juni,Juli,Augusti,September,Oktober,November,December";
		#endregion

		//=========================================================
		#region Ugliness Data
		private bool clickSelect = false;
		#endregion

		//=========================================================
		private ResQuickNavEditor resQuickNavEditor1;

		

		public MonthCalEditor()
		{
			InitializeComponent();
			// This replaces the timer made in InitializeComponent; both belong to the components
			// container and are disposed with it.
			this.autoScrollTimer = new System.Windows.Forms.Timer(this.components);

			// 200 ms is long enough that the scroll runs after the control has finished handling
			// the click.
			autoScrollTimer.Interval = 200;
			autoScrollTimer.Tick += new EventHandler(autoScrollTimer_Tick);

			this.axYear.DateChange += new AxYEARLib._DYearEvents_DateChangeEventHandler(this.axYear_DateChange);
			this.axYear.MouseDownEvent += new AxYEARLib._DYearEvents_MouseDownEventHandler(this.axYear_MouseDownEvent);

			this.Resize += new EventHandler(MonthCalEditor_Resize);

			//don't like this - thinks user should tab to it but we don't want.
			this.TabStop = false;

			//resource init
			System.Resources.ResourceManager manager = ResMgrFactory.GetResMgr(ResMgrFactory.Calendar);
			CalTodayText = ResUtil.GetResourceString("CalTodayText", manager);
			CalDayHeader = ResUtil.GetResourceString("CalDayHeader", manager);
			// Month names come from the framework's localized list, not from the resource file.
			CalMonthNames = GetMonthNames();

			this.btnDown.Text = ResUtil.GetResourceString("btnDown", manager);
			this.btnToday.Text = ResUtil.GetResourceString("btnToday", manager);
			this.btnUp.Text = ResUtil.GetResourceString("btnUp", manager);

			//init
			Init();
		}



		/// <summary>
		/// Joins the localized month names into the comma-separated list the control expects.
		/// </summary>
		private string GetMonthNames()
		{
			//month names are currently set in AdCal.policy and then jalrino.adcal.resources.dll.config
			//so this can come from framework instead. negates need for policy.
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			string[] months = LorroDor.Util.GetLocalizedMonthNames();

			string seperator = "";
			foreach (string m in months)
			{
				result.Append(seperator);
				result.Append(m);
				seperator = ",";
			}

			return result.ToString();
		}




		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MonthCalEditor));
			this.axYear = new AxYEARLib.AxctYear();
			this.pnlButtons = new LorroDor.CustomControl.CPanel();
			this.btnDown = new LorroDor.CustomControl.CButton();
			this.btnToday = new LorroDor.CustomControl.CButton();
			this.btnUp = new LorroDor.CustomControl.CButton();
			this.autoScrollTimer = new System.Windows.Forms.Timer(this.components);
			this.resQuickNavEditor1 = new ResQuickNavEditor();
			((System.ComponentModel.ISupportInitialize)(this.axYear)).BeginInit();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// axYear
			// 
			this.axYear.Location = new System.Drawing.Point(24, 32);
			this.axYear.Name = "axYear";
			this.axYear.Size = new System.Drawing.Size(152, 424);
			this.axYear.TabIndex = 0;

			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.Add(this.btnDown);
			this.pnlButtons.Controls.Add(this.btnToday);
			this.pnlButtons.Controls.Add(this.btnUp);
			this.pnlButtons.Location = new System.Drawing.Point(24, 456);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(153, 33);
			this.pnlButtons.TabIndex = 4;
			// 
			// btnDown
			// 
			this.btnDown.Location = new System.Drawing.Point(103, 4);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(48, 24);
			this.btnDown.TabIndex = 6;
			this.btnDown.TabStop = false;
			this.btnDown.Text = "Ner";
			this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
			// 
			// btnToday
			// 
			this.btnToday.Location = new System.Drawing.Point(52, 4);
			this.btnToday.Name = "btnToday";
			this.btnToday.Size = new System.Drawing.Size(48, 24);
			this.btnToday.TabIndex = 5;
			this.btnToday.TabStop = false;
			this.btnToday.Text = "I dag";
			this.btnToday.Click += new System.EventHandler(this.btnToday_Click);
			// 
			// btnUp
			// 
			this.btnUp.Location = new System.Drawing.Point(1, 4);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(48, 24);
			this.btnUp.TabIndex = 4;
			this.btnUp.TabStop = false;
			this.btnUp.Text = "Upp";
			this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
			// 
			// resQuickNavEditor1
			// 
			this.resQuickNavEditor1.AutoScroll = true;
			this.resQuickNavEditor1.Location = new System.Drawing.Point(24, 496);
			this.resQuickNavEditor1.Name = "resQuickNavEditor1";
			this.resQuickNavEditor1.Size = new System.Drawing.Size(160, 304);
			this.resQuickNavEditor1.TabIndex = 5;
            this.Controls.Add(this.resQuickNavEditor1);
            
            


            
            // 
			// CMonthCalendar
			// 
			this.Controls.Add(this.pnlButtons);
			this.Controls.Add(this.axYear);
			this.Name = "MonthCalEditor";
			this.Size = new System.Drawing.Size(200, 584);
			this.Load += new System.EventHandler(this.CMonthCalendar_Load);
			((System.ComponentModel.ISupportInitialize)(this.axYear)).EndInit();
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		private void CMonthCalendar_Load(object sender, System.EventArgs e)
		{
			axYear.Left = LeftSpacerWith;
			axYear.Top = 0;
			// Panel height is the control plus the button row; the quick nav list gets whatever
			// height remains.
			this.Height = axYear.Height + ButtonsHeight;
			this.Width = axYear.Width + LeftSpacerWith;

			pnlButtons.Height = ButtonsHeight;
			pnlButtons.Top = axYear.Height;
			pnlButtons.Left = axYear.Left;

			//quick nav editor
			resQuickNavEditor1.Top = pnlButtons.Top + pnlButtons.Height;
			resQuickNavEditor1.Left = pnlButtons.Left;
			resQuickNavEditor1.Width = axYear.Width;
		}


		//=========================================================
		private void axYear_DateChange(object sender, AxYEARLib._DYearEvents_DateChangeEvent e)
		{
			//autoscroll to make sure current selected month always shows
			AutoScrollMonthCal();

			//real work
			DateTime day = DateTime.FromOADate(this.axYear.Date);
			// Setting the day on the mediator raises its day-changed event, which comes back
			// through SelectDay; the equality check there stops the loop.
			this.mediator.CurrentDay = day;
		}

		private void AutoScrollMonthCal()
		{
			//auto scroll only done on a timer as it causes issues when it is scrolling
			//at the same time as the double click event is being processed
			autoScrollTimer.Enabled = true;
		}

		private void Init()
		{
			axYear.MonthNames = CalMonthNames; ;
			axYear.DayHeader = CalDayHeader;
			axYear.DateOffset = 2;
			axYear.BackColor = CalendarColors.BoneWhite;
			axYear.DisplayInset = false;
			axYear.BorderStyle = 0;
			axYear.BorderType = YEARLib.enumBorder.enumFlat;
			axYear.LevelOffset = 0;
			axYear.LevelBorder = YEARLib.enumBorder.enumFlat;
			axYear.BorderColor = CalendarColors.BoneWhite;
			axYear.LevelDepth = YEARLib.enumLevel.enumLevelStyle;
			axYear.LevelColor = CalendarColors.BabyBlue;
			axYear.TitleColor = CalendarColors.SoftGray;
			axYear.TitleAlign = YEARLib.enumAlign.enumLeftAlign;
			axYear.TitleFont = new Font("Tahoma", 8, FontStyle.Bold);
			axYear.WeekendColor = CalendarColors.BabyBlue;
			axYear.DisplayType = YEARLib.enumDisplay.enumDisplayStyle;
			axYear.ReverseDisplay = true;

			//make the calendar start on whatever day of the week is specified as the
			//first day of the week of the current locale. e.g. in N America the first day
			//of the week is SUNDAY whereas in UK its MONDAY.
			axYear.FirstDay = (YEARLib.enumFirstDay)System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
		}

		//========================================================
		private void btnDown_Click(object sender, System.EventArgs e)
		{
			ScrollDown();
		}

		private void ScrollDown()
		{
			// Wraps past December to January of the next year, e.g. 12/2020 scrolls to 1/2021.
			if (axYear.StartMonth == 12)
			{
				axYear.StartMonth = 1;
				axYear.StartYear = (short)(axYear.StartYear + 1);
			}
			else
			{
				axYear.StartMonth = (short)(axYear.StartMonth + 1);
			}
		}
        
		private void btnToday_Click(object sender, System.EventArgs e)
		{
			// Goes through the mediator so the main calendar and this panel both move to today.
			mediator.CurrentDay = DateTime.Now;
		}

		private void btnUp_Click(object sender, System.EventArgs e)
		{
			ScrollUp();
		}

		private void ScrollUp()
		{
			// Wraps before January to December of the previous year, e.g. 1/2021 scrolls to
			// 12/2020.
			if (axYear.StartMonth == 1)
			{
				axYear.StartMonth = 12;
				axYear.StartYear = (short)(axYear.StartYear - 1);
			}
			else
			{
				axYear.StartMonth = (short)(axYear.StartMonth - 1);
			}
		}

		//==========================================================
		void OnDayChanged(object calendar, DayInfoEventArgs dayInfo)
		{
			SelectDay(dayInfo.currentDay);
		}

		//==========================================================
		private void SelectDay(DateTime day)
		{
			//due to a bug in the control setting stupid months or year offsets (such as day greater than the days in month)
			//causes it to explode, thus we only set the date when its not the same.
			//we cant set the day and month individually either, because it has to be a valid date.
			if (axYear.Date != (int)day.Date.ToOADate())
			{
				// A click that left the date as it was set the click flag with no scroll to take
				// it; this change is no click, so its scroll must run.
				this.clickSelect = false;
				axYear.Date = (int)day.Date.ToOADate();
			}
		}

		//==========================================================
		private void autoScrollTimer_Tick(object sender, EventArgs e)
		{
			// The tick runs on the UI thread, so the lock only orders it against the mouse-down
			// handler, which runs there too.
			lock (this)
			{
				try
				{
					// The timer is one-shot: it is stopped first so a later date change can start
					// it again.
					autoScrollTimer.Enabled = false;

					// A click already shows the chosen month, so the flag swallows exactly one
					// scroll and is cleared here.
					if (clickSelect == true)
					{
						this.clickSelect = false;
						return;
					}

					//today will end up being whatever day was selected, so that the myCal hilights that day.
					DateTime d = DateTime.FromOADate(axYear.Date);

					// Year is set before month so the shown month lands in the right year; both
					// need a short cast for the control.
					axYear.StartYear = (short)d.Year;
					axYear.StartMonth = (short)d.Month;
				}
				finally
				{
				}
			}
		}





		private void axYear_MouseDownEvent(object sender, AxYEARLib._DYearEvents_MouseDownEvent e)
		{
			lock (this)
			{
				//a down event allways occures when a date is clicked.
				//as this indicates user intervention, we want to disable the autoscroll because the datechange event
				//always fire immediately (i.e. even thought the date has changed, it does not go through the timer to updates its view)
				//which results in the clicked date changing but the current month display stays the same.

				this.clickSelect = true;
			}
		}

		private void pictureBox1_MouseEnter(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Hand;
		}

		private void pictureBox1_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		private void pictureBox1_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start("iexplore.exe", "www.partner.example");
		}

		private void MonthCalEditor_Resize(object sender, System.EventArgs e)
		{
			//the inner height controls both the heights of itself and resQuickNavEditor1
			//since resQuickNavEditor1 is a scrollcontrol, it will automatically add its own scroll bars when 
			//needed.
			resQuickNavEditor1.Height = this.Height - resQuickNavEditor1.Top;
			
		}

		}



















}
