// Stand-in for AxMULTIDAYLib.AxctMDay, the wrapper of the multi-day scheduler ActiveX control (ctMDay), with the
// members the day view uses. A managed control showing one day (Date): a column per header (AddHeader; its code
// is the resource id), colour blocks per column, and appointments kept by 1-based index with the values set on
// them (times verbatim). It selects time ranges and appointments, moves and resizes appointments by dragging
// (AppPreDrop, then AppChanged unless CancelDrop was called), raises DblClick, KeyDownEvent and MouseDownEvent,
// scrolls to TopTime and to a Column, and prints the day through a PrintDocument. Other settings are only stored.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using MULTIDAYLib;

namespace AxMULTIDAYLib
{
	public class AxctMDay : Control, ISupportInitialize
	{
		private static readonly int[] Units = { 5, 10, 15, 30, 60 };

		private class Header { public int Code; public string Text; }

		private class Block { public short Start, End; public int Date, Code; public uint Color; }

		private class Appt
		{
			public short Start, End, Image1 = -1, Image2 = -1;
			public int Date, Code, Data;
			public string Text, Key, ItemData, LocateText;
			public uint? BackColor, TaskBarColor;
			public bool ReadOnly;
		}

		// The geometry of a drawn day: the grid right of the time column and below the headers.
		private class View
		{
			public Rectangle Grid;
			public int TimeW, First, Cols, From, To, Unit, SlotH;
			public int ColW { get { return Grid.Width / Math.Max(1, Cols); } }
			public int X(int col) { return Grid.X + (col - First) * ColW; }
			public int Y(int time) { return Grid.Y + (time - From) * SlotH / Unit; }
		}

		private List<Header> headers = new List<Header>();
		private List<Block> blocks = new List<Block>();
		private List<Appt> appts = new List<Appt>();
		private VScrollBar vScroll = new VScrollBar();
		private HScrollBar hScroll = new HScrollBar();
		private short appSel, selStart, selEnd, selCol = 1, anchor, topTime = 480, firstCol = 1;
		private bool rangeSelected, rangeDrag, cancelDrop, dragging, dragResize;
		private int dragIndex;
		private Point dragFrom;
		private short dragStart, dragEnd, dragCol;
		private int date;

		public event EventHandler DblClick;
		public event _DMultiDayEvents_AppSelectEventHandler AppSelect;
		public event _DMultiDayEvents_AppUnSelectEventHandler AppUnSelect;
		public event _DMultiDayEvents_AppChangedEventHandler AppChanged;
		public event _DMultiDayEvents_KeyDownEventHandler KeyDownEvent;
		public event _DMultiDayEvents_MouseDownEventHandler MouseDownEvent;
		public event _DMultiDayEvents_AppPreDropEventHandler AppPreDrop;
		// Raised by in-place text editing, which this stand-in does not offer (the day view sets every item read-only).
		public event _DMultiDayEvents_TextChangeEventHandler TextChange;

		public AxctMDay()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			BackColor = SystemColors.Window;
			vScroll.Dock = DockStyle.Right;
			hScroll.Dock = DockStyle.Bottom;
			vScroll.ValueChanged += delegate { topTime = (short)(TimeStart + vScroll.Value * Units[(int)TimeUnits]); Invalidate(); };
			hScroll.ValueChanged += delegate { firstCol = (short)hScroll.Value; Invalidate(); };
			Controls.Add(vScroll);
			Controls.Add(hScroll);
		}

		public void BeginInit() { }

		/// <summary>
		/// EndInit does nothing in this stub, unlike the AxHost base of an imported ActiveX
		/// wrapper, whose EndInit finishes initialising and creates the underlying ActiveX control.
		/// </summary>
		public void EndInit() { }

		public short TimeStart { get; set; }
		public short TimeEnd { get; set; } = 1440;
		public enumUnits TimeUnits { get; set; } = enumUnits.Minutes_30;
		public short PrimeTimeStart { get; set; }
		public short PrimeTimeEnd { get; set; }
		public Color PrimeTimeColor { get; set; } = SystemColors.Window;
		public Color NonPrimeColor { get; set; } = SystemColors.Control;
		public Color BorderColor { get; set; } = Color.Gray;
		public Color DefTaskColor { get; set; } = Color.Gray;
		public short HeightOffset { get; set; }
		public short DateOffset { get; set; }
		public short HeaderHeight { get; set; } = 20;
		public short TimeTextWidth { get; set; } = 50;
		public short ColumnSepWidth { get; set; } = 2;
		public short TaskBarWidth { get; set; } = 6;
		public short DisplayColumns { get; set; } = 7;
		public bool DisplayAllDay { get; set; }
		public bool TitleDate { get; set; }
		public bool IncludeAmPm { get; set; }
		public bool MilitaryTime { get; set; }
		public bool TaskBars { get; set; }
		public enumMoveType AppointMoveType { get; set; }
		public enumAlign HeaderAlign { get; set; }
		public enumBorder HeaderBorder { get; set; }
		public enumBorder BorderType { get; set; }
		public enumBorder TitleBorder { get; set; }
		public enumBorder TimeBorder { get; set; }
		public enumTimeType TimeType { get; set; }
		public enumAppType ColumnAppType { get; set; }
		public enumEnterKey EnterKey { get; set; }
		public Font HourFont { get; set; }
		public string PrintTitle { get; set; }
		public string PrintSubTitle { get; set; }
		public Font PrintTitleFont { get; set; }
		public Font PrintFont { get; set; }
		public enumAlign PrintTitleAlign { get; set; }
		public short PrintColumnStart { get; set; } = 1;
		public short PrintColumnEnd { get; set; }
		public short PrintColsPerPage { get; set; }
		public short PrintTimeStart { get; set; }
		public short PrintTimeEnd { get; set; } = 1440;
		public short PrintTimeWidth { get; set; } = 50;
		public short PrintTimeUnits { get; set; } = (short)enumUnits.Minutes_30;
		public short PrintOffset { get; set; }
		public bool PrintTimeStats { get; set; }

		/// <summary>The day shown, as a day number (with DateOffset 2 an OLE Automation date).</summary>
		public int Date { get { return date; } set { date = value; Invalidate(); } }

		/// <summary>The first time shown (scrolls).</summary>
		public short TopTime { get { return topTime; } set { topTime = value; Invalidate(); } }

		public short SetTopTime { set { TopTime = value; } }

		/// <summary>Makes the column (1-based) the current one and scrolls it into view.</summary>
		public short Column
		{
			get { return selCol; }
			set
			{
				selCol = value;
				int cols = ScreenView().Cols;
				if (value < firstCol)
					firstCol = value;
				else if (value >= firstCol + cols)
					firstCol = (short)(value - cols + 1);
				Invalidate();
			}
		}

		/// <summary>The selected appointment, 0 for none.</summary>
		public short AppointSelect { get { return appSel; } set { SelectAppointment(value); } }

		/// <summary>The selected appointment, else 0 with a time range selected, else -1. Setting 0 clears the
		/// appointment selection, -1 also the time range.</summary>
		public short Selected
		{
			get { return appSel > 0 ? appSel : (short)(rangeSelected ? 0 : -1); }
			set
			{
				SelectAppointment(value > 0 ? value : (short)0);
				if (value < 0)
					rangeSelected = false;
				Invalidate();
			}
		}

		public short AddHeader(int lCode, string strText)
		{
			Header h = new Header();
			h.Code = lCode;
			h.Text = strText;
			headers.Add(h);
			Invalidate();
			return (short)headers.Count;
		}

		public bool DeleteHeader(short nIndex)
		{
			if (nIndex < 1 || nIndex > headers.Count)
				return false;
			headers.RemoveAt(nIndex - 1);
			Invalidate();
			return true;
		}

		public void ClearHeaders()
		{
			headers.Clear();
			Invalidate();
		}

		public int get_ColumnCode(short nIndex) { return headers[nIndex - 1].Code; }

		public void set_ColumnText(short nIndex, string p1) { headers[nIndex - 1].Text = p1; Invalidate(); }

		public short AddColumnColor(short nStart, short nEnd, int lDate, int lCode, uint clrBack)
		{
			Block b = new Block();
			b.Start = nStart; b.End = nEnd; b.Date = lDate; b.Code = lCode; b.Color = clrBack;
			blocks.Add(b);
			Invalidate();
			return (short)blocks.Count;
		}

		public bool DeleteColumnColor(short nIndex)
		{
			if (nIndex < 1 || nIndex > blocks.Count)
				return false;
			blocks.RemoveAt(nIndex - 1);
			Invalidate();
			return true;
		}

		public void ClearColumnColors()
		{
			blocks.Clear();
			Invalidate();
		}

		public int get_ColColorCode(short nIndex) { return blocks[nIndex - 1].Code; }

		/// <summary>Appends an appointment and returns its index; the selection stays.</summary>
		public short AddKeyAppointment(short nStart, short nEnd, int lDate, string strText, string strKey)
		{
			Appt a = new Appt();
			a.Start = nStart; a.End = nEnd; a.Date = lDate; a.Text = strText; a.Key = strKey;
			appts.Add(a);
			Invalidate();
			return (short)appts.Count;
		}

		/// <summary>Removes an appointment; the ones after it move down one index.</summary>
		public bool DeleteAppointment(short nIndex)
		{
			if (nIndex < 1 || nIndex > appts.Count)
				return false;
			if (appSel == nIndex)
				SelectAppointment(0);
			appts.RemoveAt(nIndex - 1);
			if (appSel > nIndex)
				appSel--;
			Invalidate();
			return true;
		}

		public void ClearAppointments()
		{
			SelectAppointment(0);
			appts.Clear();
			Invalidate();
		}

		public short Appointments() { return (short)appts.Count; }

		private Appt A(short nIndex) { return appts[nIndex - 1]; }

		public string get_AppointKeyID(short nIndex) { return A(nIndex).Key; }
		public void set_AppointKeyID(short nIndex, string p1) { A(nIndex).Key = p1; }
		public string get_AppointItemData(short nIndex) { return A(nIndex).ItemData; }
		public void set_AppointItemData(short nIndex, string p1) { A(nIndex).ItemData = p1; }
		public short get_AppointTimeStart(short nIndex) { return A(nIndex).Start; }
		public void set_AppointTimeStart(short nIndex, short p1) { A(nIndex).Start = p1; Invalidate(); }
		public short get_AppointTimeEnd(short nIndex) { return A(nIndex).End; }
		public void set_AppointTimeEnd(short nIndex, short p1) { A(nIndex).End = p1; Invalidate(); }
		public string get_AppointText(short nIndex) { return A(nIndex).Text; }
		public void set_AppointText(short nIndex, string p1) { A(nIndex).Text = p1; Invalidate(); }
		public int get_AppointData(short nIndex) { return A(nIndex).Data; }
		public void set_AppointData(short nIndex, int p1) { A(nIndex).Data = p1; }
		public void set_AppointCode(short nIndex, int p1) { A(nIndex).Code = p1; Invalidate(); }
		public void set_AppointLocateText(short nIndex, string p1) { A(nIndex).LocateText = p1; Invalidate(); }
		public void set_TaskBarColor(short nIndex, uint p1) { A(nIndex).TaskBarColor = p1; Invalidate(); }
		public void set_AppointBackColor(short nIndex, uint p1) { A(nIndex).BackColor = p1; Invalidate(); }
		public void set_AppointReadOnly(short nIndex, bool p1) { A(nIndex).ReadOnly = p1; }
		public void set_AppointImageList1(short nIndex, short p1) { A(nIndex).Image1 = p1; }
		public void set_AppointImageList2(short nIndex, short p1) { A(nIndex).Image2 = p1; }

		public short SelectStartTime() { return selStart; }

		/// <summary>The start of the last slot of the selected time range.</summary>
		public short SelectEndTime() { return selEnd; }

		/// <summary>The selected appointment's column, else the column of the time range.</summary>
		public short SelectColumn() { return appSel > 0 ? ColumnOf(A(appSel)) : selCol; }

		/// <summary>Called from an AppPreDrop handler: the drop is not made.</summary>
		public void CancelDrop() { cancelDrop = true; }

		private short ColumnOf(Appt a)
		{
			return (short)(headers.FindIndex(delegate(Header h) { return h.Code == a.Code; }) + 1);
		}

		private void SelectAppointment(short n)
		{
			if (n < 0 || n > appts.Count)
				n = 0;
			if (n == appSel)
				return;
			short old = appSel;
			appSel = n;
			Invalidate();
			if (old > 0 && AppUnSelect != null)
				AppUnSelect(this, new _DMultiDayEvents_AppUnSelectEvent(old));
			if (n > 0 && AppSelect != null)
				AppSelect(this, new _DMultiDayEvents_AppSelectEvent(n));
		}

		private View ScreenView()
		{
			View v = new View();
			v.Unit = Units[(int)TimeUnits];
			v.SlotH = Math.Max(8, Font.Height + 6 + HeightOffset);
			v.TimeW = TimeTextWidth;
			v.Grid = Rectangle.FromLTRB(TimeTextWidth, HeaderHeight, ClientSize.Width - vScroll.Width, ClientSize.Height - hScroll.Height);
			v.First = firstCol;
			v.Cols = Math.Max(1, Math.Min(DisplayColumns, headers.Count));
			v.From = topTime;
			v.To = TimeEnd;
			return v;
		}

		// Scroll bars and scroll positions within the day and the columns.
		private void SyncScroll(View v)
		{
			int slots = Math.Max(1, (TimeEnd - TimeStart) / v.Unit), visible = Math.Max(1, Math.Min(slots, v.Grid.Height / v.SlotH));
			int value = Math.Max(0, Math.Min((topTime - TimeStart) / v.Unit, slots - visible));
			vScroll.Maximum = slots - 1;
			vScroll.LargeChange = visible;
			if (vScroll.Value != value)
				vScroll.Value = value;
			topTime = (short)(TimeStart + value * v.Unit);
			firstCol = (short)Math.Max(1, Math.Min(firstCol, headers.Count - v.Cols + 1));
			hScroll.Minimum = 1;
			hScroll.Maximum = Math.Max(1, headers.Count);
			hScroll.LargeChange = v.Cols;
			if (hScroll.Value != firstCol)
				hScroll.Value = firstCol;
			v.From = topTime;
			v.First = firstCol;
		}

		// The appointments of the day in the view's columns; overlapping ones share their column side by side.
		private List<KeyValuePair<short, Rectangle>> ApptRects(View v)
		{
			List<KeyValuePair<short, Rectangle>> result = new List<KeyValuePair<short, Rectangle>>();
			for (int c = v.First; c < v.First + v.Cols && c <= headers.Count; c++)
			{
				List<int> items = new List<int>();
				for (int i = 0; i < appts.Count; i++)
					if (appts[i].Date == date && ColumnOf(appts[i]) == c)
						items.Add(i);
				items.Sort(delegate(int a, int b) { return appts[a].Start.CompareTo(appts[b].Start); });
				List<int> laneEnd = new List<int>();
				int[] lane = new int[items.Count];
				for (int k = 0; k < items.Count; k++)
				{
					int l = laneEnd.FindIndex(delegate(int end) { return end <= appts[items[k]].Start; });
					if (l < 0)
					{
						l = laneEnd.Count;
						laneEnd.Add(0);
					}
					laneEnd[l] = appts[items[k]].End;
					lane[k] = l;
				}
				int w = (v.ColW - ColumnSepWidth) / Math.Max(1, laneEnd.Count);
				for (int k = 0; k < items.Count; k++)
				{
					Appt a = appts[items[k]];
					result.Add(new KeyValuePair<short, Rectangle>((short)(items[k] + 1),
						new Rectangle(v.X(c) + lane[k] * w, v.Y(a.Start), w - 1, v.Y(a.End) - v.Y(a.Start) - 1)));
				}
			}
			return result;
		}

		private static Color C(uint ole) { return ColorTranslator.FromOle((int)ole); }

		private static StringFormat Align(enumAlign align)
		{
			StringFormat f = new StringFormat(StringFormatFlags.NoWrap);
			f.LineAlignment = StringAlignment.Center;
			f.Alignment = align == enumAlign.AlignLeft ? StringAlignment.Near : align == enumAlign.AlignRight ? StringAlignment.Far : StringAlignment.Center;
			return f;
		}

		// Draws the day: times, headers, colour blocks, appointments and (on screen) the selection.
		private void DrawDay(Graphics g, View v, Font font, Font hourFont, bool screen)
		{
			Pen line = new Pen(BorderColor);
			Pen halfLine = new Pen(Color.FromArgb(96, BorderColor));
			StringFormat right = Align(enumAlign.AlignRight);
			string timeFormat = MilitaryTime ? "HH:mm" : IncludeAmPm ? "h:mm tt" : "h:mm";
			g.SetClip(Rectangle.FromLTRB(v.Grid.X - v.TimeW, v.Grid.Y, v.Grid.Right, v.Grid.Bottom));
			for (int t = v.From; t < v.To && v.Y(t) < v.Grid.Bottom; t += v.Unit)
			{
				int y = v.Y(t);
				using (Brush b = new SolidBrush(t >= PrimeTimeStart && t < PrimeTimeEnd ? PrimeTimeColor : NonPrimeColor))
					g.FillRectangle(b, v.Grid.X, y, v.Grid.Width, v.Y(t + v.Unit) - y);
				if (t % 60 == 0)
				{
					string label = DateTime.Today.AddMinutes(t).ToString(timeFormat);
					if (g.MeasureString(label, hourFont).Width > v.TimeW - 4)
						label = DateTime.Today.AddMinutes(t).ToString(MilitaryTime ? "HH" : "h tt");
					g.DrawString(label, hourFont, Brushes.Black, new Rectangle(v.Grid.X - v.TimeW, y, v.TimeW - 4, v.SlotH), right);
				}
			}
			StringFormat headerFormat = Align(HeaderAlign);
			for (int c = v.First; c < v.First + v.Cols && c <= headers.Count; c++)
			{
				int x = v.X(c), w = v.ColW - ColumnSepWidth;
				foreach (Block b in blocks)
					if (b.Date == date && b.Code == headers[c - 1].Code)
						using (Brush br = new SolidBrush(C(b.Color)))
							g.FillRectangle(br, x, v.Y(b.Start), w, v.Y(b.End) - v.Y(b.Start));
				using (Brush br = new SolidBrush(BackColor))
					g.FillRectangle(br, x + w, v.Grid.Y, ColumnSepWidth, v.Grid.Height);
			}
			for (int t = v.From; t < v.To && v.Y(t) < v.Grid.Bottom; t += v.Unit)
				g.DrawLine(t % 60 == 0 ? line : halfLine, v.Grid.X, v.Y(t), v.Grid.Right, v.Y(t));
			if (screen && rangeSelected && appSel == 0 && selCol >= v.First && selCol < v.First + v.Cols)
				using (Brush b = new SolidBrush(Color.FromArgb(96, SystemColors.Highlight)))
					g.FillRectangle(b, v.X(selCol), v.Y(selStart), v.ColW - ColumnSepWidth, v.Y(selEnd + v.Unit) - v.Y(selStart));
			foreach (KeyValuePair<short, Rectangle> kv in ApptRects(v))
			{
				Appt a = A(kv.Key);
				Rectangle r = kv.Value;
				using (Brush b = new SolidBrush(a.BackColor.HasValue ? C(a.BackColor.Value) : SystemColors.Window))
					g.FillRectangle(b, r);
				int bar = TaskBars ? TaskBarWidth : 0;
				using (Brush b = new SolidBrush(a.TaskBarColor.HasValue ? C(a.TaskBarColor.Value) : DefTaskColor))
					g.FillRectangle(b, r.X, r.Y, bar, r.Height);
				g.DrawRectangle(line, r);
				if (screen && kv.Key == appSel)
					using (Pen p = new Pen(SystemColors.Highlight, 2))
						g.DrawRectangle(p, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
				g.DrawString((a.LocateText + " " + a.Text).Trim(), font, Brushes.Black, new Rectangle(r.X + bar + 2, r.Y + 1, r.Width - bar - 3, r.Height - 2));
			}
			if (screen && dragging)
				using (Pen p = new Pen(Color.Black))
				{
					p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
					g.DrawRectangle(p, v.X(dragCol), v.Y(dragStart), v.ColW - ColumnSepWidth - 1, v.Y(dragEnd) - v.Y(dragStart));
				}
			g.ResetClip();
			for (int c = v.First; c < v.First + v.Cols && c <= headers.Count; c++)
				g.DrawString(headers[c - 1].Text, font, Brushes.Black, new Rectangle(v.X(c), v.Grid.Y - HeaderHeight, v.ColW - ColumnSepWidth, HeaderHeight), headerFormat);
			g.DrawLine(line, v.Grid.X - v.TimeW, v.Grid.Y, v.Grid.Right, v.Grid.Y);
			line.Dispose();
			halfLine.Dispose();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			View v = ScreenView();
			SyncScroll(v);
			e.Graphics.Clear(BackColor);
			DrawDay(e.Graphics, v, Font, HourFont ?? Font, true);
		}

		private short SlotAt(View v, int y)
		{
			int t = v.From + (y - v.Grid.Y) / v.SlotH * v.Unit;
			return (short)Math.Max(TimeStart, Math.Min(t, TimeEnd - v.Unit));
		}

		private short ColumnAt(View v, int x)
		{
			return (short)Math.Max(1, Math.Min(v.First + (x - v.Grid.X) / Math.Max(1, v.ColW), headers.Count));
		}

		// A click selects the appointment under the mouse (and readies a drag), else starts a time range.
		private void SelectAt(Point p, bool drag)
		{
			View v = ScreenView();
			if (!v.Grid.Contains(p) || headers.Count == 0 || v.First + (p.X - v.Grid.X) / Math.Max(1, v.ColW) > headers.Count)
				return;
			foreach (KeyValuePair<short, Rectangle> kv in ApptRects(v))
				if (kv.Value.Contains(p))
				{
					SelectAppointment(kv.Key);
					if (drag)
					{
						Appt a = A(kv.Key);
						dragIndex = kv.Key;
						dragResize = p.Y >= kv.Value.Bottom - 4;
						dragFrom = p;
						dragStart = a.Start;
						dragEnd = a.End;
						dragCol = ColumnOf(a);
					}
					return;
				}
			SelectAppointment(0);
			selCol = ColumnAt(v, p.X);
			anchor = selStart = selEnd = SlotAt(v, p.Y);
			rangeSelected = true;
			rangeDrag = drag;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			// A right click selects first, so that the host's menu acts on what was clicked.
			if (e.Button == MouseButtons.Right)
				SelectAt(e.Location, false);
			if (MouseDownEvent != null)
			{
				short button = (short)(e.Button == MouseButtons.Left ? 1 : e.Button == MouseButtons.Right ? 2 : e.Button == MouseButtons.Middle ? 4 : 0);
				MouseDownEvent(this, new _DMultiDayEvents_MouseDownEvent(button, Shift(), e.X, e.Y));
			}
			if (e.Button == MouseButtons.Left)
				SelectAt(e.Location, true);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			View v = ScreenView();
			if (rangeDrag)
			{
				short t = SlotAt(v, e.Y);
				selStart = Math.Min(anchor, t);
				selEnd = Math.Max(anchor, t);
				Invalidate();
			}
			else if (dragIndex > 0 && (dragging || Math.Abs(e.Y - dragFrom.Y) > 3 || Math.Abs(e.X - dragFrom.X) > 3))
			{
				Appt a = A((short)dragIndex);
				int delta = (int)Math.Round((double)(e.Y - dragFrom.Y) / v.SlotH) * v.Unit;
				dragging = true;
				if (dragResize)
					dragEnd = (short)Math.Max(a.Start + v.Unit, Math.Min(a.End + delta, TimeEnd));
				else
				{
					delta = Math.Max(TimeStart - a.Start, Math.Min(delta, TimeEnd - a.End));
					dragStart = (short)(a.Start + delta);
					dragEnd = (short)(a.End + delta);
					dragCol = ColumnAt(v, e.X);
				}
				Invalidate();
			}
		}

		// The end of a drag: AppPreDrop, then, unless the host called CancelDrop, the move and AppChanged.
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			rangeDrag = false;
			short index = (short)dragIndex;
			bool dropped = dragging;
			dragIndex = 0;
			dragging = false;
			Invalidate();
			if (!dropped)
				return;
			Appt a = A(index);
			if (dragStart == a.Start && dragEnd == a.End && dragCol == ColumnOf(a))
				return;
			cancelDrop = false;
			if (AppPreDrop != null)
				AppPreDrop(this, new _DMultiDayEvents_AppPreDropEvent(index, dragStart, dragEnd, dragCol, false));
			if (cancelDrop)
				return;
			a.Start = dragStart;
			a.End = dragEnd;
			a.Code = headers[dragCol - 1].Code;
			if (AppChanged != null)
				AppChanged(this, new _DMultiDayEvents_AppChangedEvent(index, a.Key, a.Start, a.End, dragCol));
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			if (DblClick != null)
				DblClick(this, e);
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			topTime = (short)(topTime - Math.Sign(e.Delta) * 3 * Units[(int)TimeUnits]);
			Invalidate();
		}

		protected override bool IsInputKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			return key == Keys.Enter || key == Keys.Escape || base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (KeyDownEvent != null)
				KeyDownEvent(this, new _DMultiDayEvents_KeyDownEvent((short)e.KeyCode, Shift()));
		}

		private static short Shift()
		{
			Keys m = ModifierKeys;
			return (short)(((m & Keys.Shift) != 0 ? 1 : 0) | ((m & Keys.Control) != 0 ? 2 : 0) | ((m & Keys.Alt) != 0 ? 4 : 0));
		}

		/// <summary>Prints the day, columns PrintColumnStart to PrintColumnEnd (0: to the last), PrintColsPerPage
		/// columns a page, times PrintTimeStart to PrintTimeEnd, under the print title and subtitle.</summary>
		public bool PrintSchedule()
		{
			int from = Math.Max(1, (int)PrintColumnStart);
			int to = PrintColumnEnd < 1 ? headers.Count : Math.Min((int)PrintColumnEnd, headers.Count);
			int perPage = PrintColsPerPage > 0 ? PrintColsPerPage : Math.Max(1, to - from + 1);
			int page = from;
			using (PrintDocument doc = new PrintDocument())
			{
				doc.DocumentName = PrintTitle;
				doc.PrintPage += delegate(object sender, PrintPageEventArgs e)
				{
					// Mono's printer Graphics places and clips text apart from the lines, so the page is drawn on a
					// bitmap (two pixels a unit) and printed as an image.
					Bitmap pageImage = new Bitmap(2 * e.PageBounds.Width, 2 * e.PageBounds.Height);
					pageImage.SetResolution(200, 200);
					Graphics g = Graphics.FromImage(pageImage);
					g.Clear(Color.White);
					g.ScaleTransform(2, 2);
					Rectangle m = e.MarginBounds;
					Font titleFont = PrintTitleFont ?? Font, font = PrintFont ?? Font;
					int y = m.Top;
					g.DrawString(PrintTitle, titleFont, Brushes.Black, new Rectangle(m.Left, y, m.Width, titleFont.Height), Align(PrintTitleAlign));
					y += titleFont.Height;
					g.DrawString(PrintSubTitle, font, Brushes.Black, new Rectangle(m.Left, y, m.Width, font.Height), Align(PrintTitleAlign));
					y += 2 * font.Height;
					View v = new View();
					v.Unit = Units[PrintTimeUnits];
					v.From = PrintTimeStart;
					v.To = PrintTimeEnd;
					v.First = page;
					v.Cols = Math.Min(perPage, to - page + 1);
					v.TimeW = PrintTimeWidth;
					v.Grid = Rectangle.FromLTRB(m.Left + PrintTimeWidth, y + HeaderHeight, m.Left + PrintTimeWidth + (m.Width - PrintTimeWidth) * v.Cols / perPage, m.Bottom);
					v.SlotH = v.Grid.Height / Math.Max(1, (v.To - v.From) / v.Unit);
					DrawDay(g, v, font, font, false);
					page += v.Cols;
					g.Dispose();
					e.Graphics.DrawImage(pageImage, new Rectangle(0, 0, e.PageBounds.Width, e.PageBounds.Height));
					pageImage.Dispose();
					e.HasMorePages = page <= to;
				};
				doc.Print();
			}
			return true;
		}
	}
}
