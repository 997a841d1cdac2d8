// Stand-in for the AxMULTIDAYLib wrapper's event delegates and argument classes (aximp style: sender and
// one argument object per event of the multi-day scheduler ActiveX control), the ones AxctMDay raises.
namespace AxMULTIDAYLib
{
	public delegate void _DMultiDayEvents_AppSelectEventHandler(object sender, _DMultiDayEvents_AppSelectEvent e);

	public class _DMultiDayEvents_AppSelectEvent
	{
		public short nIndex;

		public _DMultiDayEvents_AppSelectEvent(short nIndex)
		{
			this.nIndex = nIndex;
		}
	}

	public delegate void _DMultiDayEvents_AppUnSelectEventHandler(object sender, _DMultiDayEvents_AppUnSelectEvent e);

	public class _DMultiDayEvents_AppUnSelectEvent
	{
		public short nIndex;

		public _DMultiDayEvents_AppUnSelectEvent(short nIndex)
		{
			this.nIndex = nIndex;
		}
	}

	public delegate void _DMultiDayEvents_AppChangedEventHandler(object sender, _DMultiDayEvents_AppChangedEvent e);

	public class _DMultiDayEvents_AppChangedEvent
	{
		public short nIndex;
		public string cKeyID;
		public short nStart;
		public short nEnd;
		public short nColumn;

		public _DMultiDayEvents_AppChangedEvent(short nIndex, string cKeyID, short nStart, short nEnd, short nColumn)
		{
			this.nIndex = nIndex;
			this.cKeyID = cKeyID;
			this.nStart = nStart;
			this.nEnd = nEnd;
			this.nColumn = nColumn;
		}
	}

	public delegate void _DMultiDayEvents_KeyDownEventHandler(object sender, _DMultiDayEvents_KeyDownEvent e);

	public class _DMultiDayEvents_KeyDownEvent
	{
		public short keyCode;
		public short shift;

		public _DMultiDayEvents_KeyDownEvent(short keyCode, short shift)
		{
			this.keyCode = keyCode;
			this.shift = shift;
		}
	}

	public delegate void _DMultiDayEvents_MouseDownEventHandler(object sender, _DMultiDayEvents_MouseDownEvent e);

	public class _DMultiDayEvents_MouseDownEvent
	{
		public short button;
		public short shift;
		public int x;
		public int y;

		public _DMultiDayEvents_MouseDownEvent(short button, short shift, int x, int y)
		{
			this.button = button;
			this.shift = shift;
			this.x = x;
			this.y = y;
		}
	}

	public delegate void _DMultiDayEvents_AppPreDropEventHandler(object sender, _DMultiDayEvents_AppPreDropEvent e);

	public class _DMultiDayEvents_AppPreDropEvent
	{
		public short nIndex;
		public short nStart;
		public short nEnd;
		public short nColumn;
		public bool bNewApp;

		public _DMultiDayEvents_AppPreDropEvent(short nIndex, short nStart, short nEnd, short nColumn, bool bNewApp)
		{
			this.nIndex = nIndex;
			this.nStart = nStart;
			this.nEnd = nEnd;
			this.nColumn = nColumn;
			this.bNewApp = bNewApp;
		}
	}

	public delegate void _DMultiDayEvents_TextChangeEventHandler(object sender, _DMultiDayEvents_TextChangeEvent e);

	public class _DMultiDayEvents_TextChangeEvent
	{
		public short nIndex;
		public short nKey;

		public _DMultiDayEvents_TextChangeEvent(short nIndex, short nKey)
		{
			this.nIndex = nIndex;
			this.nKey = nKey;
		}
	}
}
