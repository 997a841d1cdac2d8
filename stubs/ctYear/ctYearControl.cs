// Stand-in for the year-calendar ActiveX control (ctYear, interface YEARLib._DYear) that AxctYear wraps.
// A managed control: it draws the months from StartMonth/StartYear with the day headers, weekends and the
// selected Date marked; a click raises MouseDown, then selects the day and raises DateChange, and setting
// Date from code raises DateChange too. Per-date colours and fonts and printing are not supported.
using System;
using System.Drawing;
using System.Windows.Forms;
using YEARLib;

namespace AxYEARLib
{
	/// <summary>
	/// A managed calendar that implements the year control's interface around one selected date.
	/// Painting and mouse hit-testing share Grid, MonthRect and DayRect to lay out the months from
	/// StartMonth and StartYear. Every date change goes through SetDate, which repaints and reports
	/// DateChange to the Sink that AxHost's cookie connects. Unlike the ActiveX control, the
	/// per-date colour, font and selection setters, printing and AboutBox throw
	/// NotSupportedException. The border, inset, date-size, day-font, multi-select and print
	/// properties are only stored and never read when drawing.
	/// </summary>
	internal class ctYearControl : Control, _DYear
	{
		private static readonly DateTime DayZero = new DateTime(1900, 1, 1);
		private DateTime selected = DateTime.Today;
		private short startMonth = (short)DateTime.Today.Month, startYear = (short)DateTime.Today.Year;

		private bool enabled = true;

		internal _DYearEvents Sink;

		public ctYearControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			// Own values, not the host's ambient ones: the host's properties read these.
			Font = Control.DefaultFont;
			BackColor = SystemColors.Window;
			ForeColor = SystemColors.WindowText;
			MonthNames = string.Join(",", System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames, 0, 12);
			DayHeader = "S,M,T,W,T,F,S";
			DisplayType = enumDisplay.Display_1x3;
			WeekendColor = (uint)ColorTranslator.ToOle(SystemColors.ControlLight);
			LevelColor = (uint)ColorTranslator.ToOle(SystemColors.Control);
			TitleColor = (uint)ColorTranslator.ToOle(SystemColors.ControlText);
			SelectBackColor = (uint)ColorTranslator.ToOle(SystemColors.Highlight);
			SelectForeColor = (uint)ColorTranslator.ToOle(SystemColors.HighlightText);
		}

		// The day number of a date: days since 1 January 1900 plus DateOffset (2 gives the OLE Automation date).
		private DateTime FromNumber(int n) { return DayZero.AddDays(n - DateOffset); }

		private int ToNumber(DateTime d) { return (int)(d.Date - DayZero).TotalDays + DateOffset; }

		private void SetDate(DateTime d)
		{
			selected = d.Date;
			Invalidate();
			if (Sink != null)
				Sink.DateChange((short)selected.DayOfWeek, (short)selected.Day, (short)selected.Month, (short)selected.Year);
		}

		private static Color C(uint ole) { return ColorTranslator.FromOle((int)ole); }

		uint _DYear.BackColor { get { return (uint)ColorTranslator.ToOle(BackColor); } set { BackColor = C(value); } }
		uint _DYear.ForeColor { get { return (uint)ColorTranslator.ToOle(ForeColor); } set { ForeColor = C(value); } }
		stdole.StdFont _DYear.Font { get { return new OleFont(Font); } set { Font = OleFont.ToFont(value); } }
		bool _DYear.Enabled { get { return enabled; } set { enabled = value; Enabled = value; } }
		int _DYear.hWnd { get { return Handle.ToInt32(); } set { throw new NotSupportedException("hWnd is read-only"); } }
		public short BorderStyle { get; set; }
		public short Day { get { return (short)selected.Day; } set { SetDate(new DateTime(selected.Year, selected.Month, value)); } }
		public short Month { get { return (short)selected.Month; } set { SetDate(new DateTime(selected.Year, value, Math.Min(selected.Day, DateTime.DaysInMonth(selected.Year, value)))); } }
		public short Year { get { return (short)selected.Year; } set { SetDate(new DateTime(value, selected.Month, Math.Min(selected.Day, DateTime.DaysInMonth(value, selected.Month)))); } }
		public short StartMonth { get { return startMonth; } set { startMonth = value; Invalidate(); } }
		public short StartYear { get { return startYear; } set { startYear = value; Invalidate(); } }
		public int Date { get { return ToNumber(selected); } set { SetDate(FromNumber(value)); } }
		public uint BorderColor { get; set; }
		public enumFirstDay FirstDay { get; set; }
		public string DayHeader { get; set; }
		public enumAlign TitleAlign { get; set; }
		public string MonthNames { get; set; }
		public uint WeekendColor { get; set; }
		public enumDisplay DisplayType { get; set; }
		public uint TitleColor { get; set; }
		public enumBorder BorderType { get; set; }
		public stdole.StdFont TitleFont { get; set; }
		public bool ReverseDisplay { get; set; }
		public short DateXSize { get; set; }
		public short DateYSize { get; set; }
		public enumDateBorder DateBorder { get; set; }
		public stdole.StdFont DayFont1 { get; set; }
		public stdole.StdFont DayFont2 { get; set; }
		public short DateOffset { get; set; }
		public short InsetWidth { get; set; }
		public bool DisplayInset { get; set; }
		public uint InsetBackColor { get; set; }
		public enumBorder InsetBorder { get; set; }
		public enumLevel LevelDepth { get; set; }
		public short LevelOffset { get; set; }
		public uint LevelColor { get; set; }
		public bool MultiSelect { get; set; }
		public uint SelectBackColor { get; set; }
		public uint SelectForeColor { get; set; }
		public enumSelect SelectType { get; set; }
		public enumBorder LevelBorder { get; set; }
		public string PrintTitle { get; set; }
		public string PrintSubTitle { get; set; }
		public enumAlign PrintTitleAlign { get; set; }
		public short PageXOffset { get; set; }
		public short PageYOffset { get; set; }
		public stdole.StdFont PrintFont { get; set; }
		public uint PrintBackColor { get; set; }
		public short PrintXSize { get; set; }
		public short PrintYSize { get; set; }

		public void Today() { SetDate(DateTime.Today); }
		public void NextDay() { SetDate(selected.AddDays(1)); }
		public void NextMonth() { SetDate(selected.AddMonths(1)); }
		public void NextYear() { SetDate(selected.AddYears(1)); }
		public void LastDay() { SetDate(selected.AddDays(-1)); }
		public void LastMonth() { SetDate(selected.AddMonths(-1)); }
		public void LastYear() { SetDate(selected.AddYears(-1)); }
		public short FindDay(int nDate) { return (short)FromNumber(nDate).Day; }
		public short FindMonth(int nDate) { return (short)FromNumber(nDate).Month; }
		public short FindYear(int nDate) { return (short)FromNumber(nDate).Year; }

		public void ClearDays() { throw new NotSupportedException("per-date settings"); }
		public bool PrintCalendar() { throw new NotSupportedException("PrintCalendar"); }
		public void AbortPrint() { throw new NotSupportedException("AbortPrint"); }
		public void AboutBox() { throw new NotSupportedException("AboutBox"); }
		public uint get_DayTextColor(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DayTextColor(short nMonth, short nDay, uint p2) { throw new NotSupportedException("per-date settings"); }
		public uint get_DayColor(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DayColor(short nMonth, short nDay, uint p2) { throw new NotSupportedException("per-date settings"); }
		public short get_DayFont(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DayFont(short nMonth, short nDay, short p2) { throw new NotSupportedException("per-date settings"); }
		public uint get_DateBackColor(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DateBackColor(short nMonth, short nDay, uint p2) { throw new NotSupportedException("per-date settings"); }
		public uint get_DateForeColor(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DateForeColor(short nMonth, short nDay, uint p2) { throw new NotSupportedException("per-date settings"); }
		public short get_DateFont(short nMonth, short nDay) { throw new NotSupportedException("per-date settings"); }
		public void set_DateFont(short nMonth, short nDay, short p2) { throw new NotSupportedException("per-date settings"); }
		public bool get_DateSelected(short nMonth, short nDay) { return selected.Month == nMonth && selected.Day == nDay; }
		public void set_DateSelected(short nMonth, short nDay, bool p2) { throw new NotSupportedException("per-date settings"); }

		// Months shown: "Display_RxC" is R rows of C months; ReverseDisplay swaps rows and columns.
		private void Grid(out int rows, out int cols)
		{
			string[] rc = DisplayType.ToString().Substring(8).Split('x');
			rows = int.Parse(rc[0]);
			cols = int.Parse(rc[1]);
			if (ReverseDisplay) { int t = rows; rows = cols; cols = t; }
		}

		// The area of the i-th month shown, its first day and the height of its title, header and week rows.
		private Rectangle MonthRect(int i, out DateTime first, out int rowH)
		{
			int rows, cols;
			Grid(out rows, out cols);
			int w = ClientSize.Width / cols, h = ClientSize.Height / rows;
			first = new DateTime(startYear, 1, 1).AddMonths(startMonth - 1 + i);
			rowH = h / 8;
			return new Rectangle(i % cols * w, i / cols * h, w, h);
		}

		private int Lead(DateTime first) { return ((int)first.DayOfWeek - (int)FirstDay + 7) % 7; }

		// Cell 0-6 is the day header row, 7 on the weeks.
		private Rectangle DayRect(Rectangle r, int rowH, int cell)
		{
			int w = r.Width / 7;
			return new Rectangle(r.X + (r.Width - 7 * w) / 2 + cell % 7 * w, r.Y + rowH + cell / 7 * rowH, w, rowH);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			int rows, cols, rowH;
			Grid(out rows, out cols);
			string[] names = MonthNames.Split(','), heads = DayHeader.Split(',');
			Font titleFont = OleFont.ToFont(TitleFont) ?? new Font(Font, FontStyle.Bold);
			StringFormat center = new StringFormat();
			center.Alignment = center.LineAlignment = StringAlignment.Center;
			StringFormat title = new StringFormat();
			title.LineAlignment = StringAlignment.Center;
			title.Alignment = TitleAlign == enumAlign.AlignLeft ? StringAlignment.Near : TitleAlign == enumAlign.AlignRight ? StringAlignment.Far : StringAlignment.Center;
			for (int i = 0; i < rows * cols; i++)
			{
				DateTime first;
				Rectangle r = MonthRect(i, out first, out rowH);
				Rectangle band = new Rectangle(r.X, r.Y, r.Width, rowH);
				if (LevelDepth != enumLevel.LevelNone)
					using (Brush b = new SolidBrush(C(LevelColor)))
						g.FillRectangle(b, band.X, band.Y, band.Width, LevelDepth == enumLevel.LevelHeader ? 2 * rowH : rowH);
				using (Brush b = new SolidBrush(C(TitleColor)))
					g.DrawString(names[first.Month - 1] + " " + first.Year, titleFont, b, band, title);
				using (Brush fore = new SolidBrush(ForeColor))
				{
					for (int d = 0; d < 7; d++)
						g.DrawString(heads[(d + (int)FirstDay) % 7], Font, fore, DayRect(r, rowH, d), center);
					int lead = Lead(first), days = DateTime.DaysInMonth(first.Year, first.Month);
					for (int d = 0; d < days; d++)
					{
						DateTime day = first.AddDays(d);
						Rectangle cell = DayRect(r, rowH, 7 + lead + d);
						bool weekend = day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday;
						if (day == selected || weekend)
							using (Brush b = new SolidBrush(C(day == selected ? SelectBackColor : WeekendColor)))
								g.FillRectangle(b, cell);
						if (day == selected)
							using (Brush b = new SolidBrush(C(SelectForeColor)))
								g.DrawString((d + 1).ToString(), Font, b, cell, center);
						else
							g.DrawString((d + 1).ToString(), Font, fore, cell, center);
					}
				}
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (Sink != null)
			{
				short button = (short)(e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 0);
				Keys m = ModifierKeys;
				short shift = (short)(((m & Keys.Shift) != 0 ? 1 : 0) | ((m & Keys.Control) != 0 ? 2 : 0) | ((m & Keys.Alt) != 0 ? 4 : 0));
				Sink.MouseDown(button, shift, e.X, e.Y);
			}
			int rows, cols, rowH;
			Grid(out rows, out cols);
			for (int i = 0; i < rows * cols; i++)
			{
				DateTime first;
				Rectangle r = MonthRect(i, out first, out rowH);
				int lead = Lead(first), days = DateTime.DaysInMonth(first.Year, first.Month);
				for (int d = 0; d < days; d++)
					if (DayRect(r, rowH, 7 + lead + d).Contains(e.Location))
					{
						SetDate(first.AddDays(d));
						return;
					}
			}
		}
	}
}
