/*
 * Fields of the _DMultiDayEvents sink helper and the delegate types they hold. Each delegate
 * mirrors one _DMultiDayEvents callback with its raw parameters, with no sender or argument
 * object. The helper keeps one public field per delegate, plus m_dwCookie, the connection cookie
 * for this sink.
 */
namespace MULTIDAYLib {
    
    /// <summary>
    /// The other half of the sink helper: one delegate per _DMultiDayEvents method, the field that
    /// holds it, and the connection cookie.
    /// </summary>
    public sealed partial class _DMultiDayEvents_SinkHelper {
        
        /// <summary>
        /// The cookie returned when this sink is advised on a connection point; Unadvise takes the
        /// same value to disconnect it, as the YEARLib provider's Teardown does with its own
        /// helpers.
        /// </summary>
        public int m_dwCookie;
        /// <summary>
        /// Each delegate field is public, so the code that owns the helper sets and reads it
        /// directly.
        /// </summary>
        public _DMultiDayEvents_TimeDblClickEventHandler m_TimeDblClickDelegate;
        public _DMultiDayEvents_FirstDrawEventHandler m_FirstDrawDelegate;
        public _DMultiDayEvents_PrePrintEventHandler m_PrePrintDelegate;
        public _DMultiDayEvents_HorzScrollEventHandler m_HorzScrollDelegate;
        public _DMultiDayEvents_VertScrollEventHandler m_VertScrollDelegate;
        public _DMultiDayEvents_DisplayMenuEventHandler m_DisplayMenuDelegate;
        public _DMultiDayEvents_DrawCompleteEventHandler m_DrawCompleteDelegate;
        public _DMultiDayEvents_DropListEventHandler m_DropListDelegate;
        public _DMultiDayEvents_AppPreDropEventHandler m_AppPreDropDelegate;
        public _DMultiDayEvents_TimeChangeEventHandler m_TimeChangeDelegate;
        public _DMultiDayEvents_AppChangedEventHandler m_AppChangedDelegate;
        public _DMultiDayEvents_AddAppointmentEventHandler m_AddAppointmentDelegate;
        public _DMultiDayEvents_StartDragOutEventHandler m_StartDragOutDelegate;
        public _DMultiDayEvents_TimeSelectEventHandler m_TimeSelectDelegate;
        public _DMultiDayEvents_AppDblClickEventHandler m_AppDblClickDelegate;
        public _DMultiDayEvents_TextChangeEventHandler m_TextChangeDelegate;
        public _DMultiDayEvents_AppPreSelectEventHandler m_AppPreSelectDelegate;
        public _DMultiDayEvents_AppUnSelectEventHandler m_AppUnSelectDelegate;
        public _DMultiDayEvents_AppSelectEventHandler m_AppSelectDelegate;
        public _DMultiDayEvents_ColorLineEventHandler m_ColorLineDelegate;
        public _DMultiDayEvents_CtrlErrorEventHandler m_CtrlErrorDelegate;
        public _DMultiDayEvents_MouseUpEventHandler m_MouseUpDelegate;
        public _DMultiDayEvents_MouseMoveEventHandler m_MouseMoveDelegate;
        public _DMultiDayEvents_MouseDownEventHandler m_MouseDownDelegate;
        public _DMultiDayEvents_KeyUpEventHandler m_KeyUpDelegate;
        public _DMultiDayEvents_KeyPressEventHandler m_KeyPressDelegate;
        public _DMultiDayEvents_KeyDownEventHandler m_KeyDownDelegate;
        public _DMultiDayEvents_DblClickEventHandler m_DblClickDelegate;
        public _DMultiDayEvents_ClickEventHandler m_ClickDelegate;
    }
    
    /// <summary>
    /// Times and columns are passed as short values, here nStart, nEnd and nColumn.
    /// </summary>
    public delegate void _DMultiDayEvents_TimeDblClickEventHandler(short nStart, short nEnd, short nColumn);
    /// <summary>
    /// Some callbacks, such as FirstDraw, take no parameters at all.
    /// </summary>
    public delegate void _DMultiDayEvents_FirstDrawEventHandler();
    public delegate void _DMultiDayEvents_PrePrintEventHandler(short nPaperSize, short nOrientation);
    /// <summary>
    /// nData is an int while nValue is a short.
    /// </summary>
    public delegate void _DMultiDayEvents_HorzScrollEventHandler(short nValue, int nData);
    public delegate void _DMultiDayEvents_VertScrollEventHandler(short nValue, short nTime);
    public delegate void _DMultiDayEvents_DisplayMenuEventHandler();
    public delegate void _DMultiDayEvents_DrawCompleteEventHandler(short nTopApp, short nBotApp);
    public delegate void _DMultiDayEvents_DropListEventHandler(short nIndex, short nTime, short nColumn);
    /// <summary>
    /// Takes five parameters, the last being the bool bNewApp.
    /// </summary>
    public delegate void _DMultiDayEvents_AppPreDropEventHandler(short nIndex, short nStart, short nEnd, short nColumn, bool bNewApp);
    public delegate void _DMultiDayEvents_TimeChangeEventHandler(short nIndex, short nStart, short nEnd, short nColumn);
    /// <summary>
    /// The only callback that carries a string, cKeyID, placed between nIndex and the time range.
    /// </summary>
    public delegate void _DMultiDayEvents_AppChangedEventHandler(short nIndex, string cKeyID, short nStart, short nEnd, short nColumn);
    /// <summary>
    /// lDate is an int, unlike the short time values around it.
    /// </summary>
    public delegate void _DMultiDayEvents_AddAppointmentEventHandler(short nIndex, short nStart, short nEnd, int lDate, bool bKeyApp);
    public delegate void _DMultiDayEvents_StartDragOutEventHandler();
    public delegate void _DMultiDayEvents_TimeSelectEventHandler(short nStart, short nEnd, short nColumn);
    public delegate void _DMultiDayEvents_AppDblClickEventHandler(short nIndex);
    public delegate void _DMultiDayEvents_TextChangeEventHandler(short nIndex, short nKey);
    public delegate void _DMultiDayEvents_AppPreSelectEventHandler(short nIndex);
    public delegate void _DMultiDayEvents_AppUnSelectEventHandler(short nIndex);
    public delegate void _DMultiDayEvents_AppSelectEventHandler(short nIndex);
    public delegate void _DMultiDayEvents_ColorLineEventHandler(short nTime);
    /// <summary>
    /// nError and nIndex are both short.
    /// </summary>
    public delegate void _DMultiDayEvents_CtrlErrorEventHandler(short nError, short nIndex);
    /// <summary>
    /// The three mouse callbacks share one signature: short Button and Shift, then int x and y.
    /// </summary>
    public delegate void _DMultiDayEvents_MouseUpEventHandler(short Button, short Shift, int x, int y);
    public delegate void _DMultiDayEvents_MouseMoveEventHandler(short Button, short Shift, int x, int y);
    public delegate void _DMultiDayEvents_MouseDownEventHandler(short Button, short Shift, int x, int y);
    /// <summary>
    /// KeyCode is passed by ref, so a change made by a handler reaches the code that invoked the
    /// delegate; Shift is passed by value.
    /// </summary>
    public delegate void _DMultiDayEvents_KeyUpEventHandler(ref short KeyCode, short Shift);
    /// <summary>
    /// KeyAscii is passed by ref, so the handler can change it in the same way.
    /// </summary>
    public delegate void _DMultiDayEvents_KeyPressEventHandler(ref short KeyAscii);
    public delegate void _DMultiDayEvents_KeyDownEventHandler(ref short KeyCode, short Shift);
    /// <summary>
    /// DblClick and Click carry no parameters.
    /// </summary>
    public delegate void _DMultiDayEvents_DblClickEventHandler();
    public delegate void _DMultiDayEvents_ClickEventHandler();
}
