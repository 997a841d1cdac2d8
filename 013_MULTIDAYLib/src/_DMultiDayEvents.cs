/*
 * Declares the managed view of a COM control's outgoing event dispatch interface, a set of enums
 * for the control's option values, and a sink object that receives those events. The control calls
 * the sink through IDispatch, and each call is matched to a method by its DispId rather than by
 * its name. Each sink method passes its arguments to a matching delegate field when that field is
 * set, and otherwise does nothing. The constructor starts the cookie at zero and every delegate at
 * null, so no event reaches managed code until a delegate is assigned.
 */
namespace MULTIDAYLib {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Because the interface is InterfaceIsIDispatch, the control invokes these methods through
    /// IDispatch::Invoke with a DispId. Each DispIdAttribute value and parameter list must
    /// therefore match what the control fires. Renaming a method does no harm, but changing a
    /// DispId, a parameter type or the GUID stops the event from being matched.
    /// </summary>
    [ComImport]
    [GuidAttribute("D355261E-58AE-4C75-AA45-FFFD281F645F")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FDispatchable)]
    public interface _DMultiDayEvents {
        
        /// <summary>
        /// DispIds -600 through -607 are the standard OLE stock event identifiers for Click,
        /// DblClick, KeyDown, KeyPress, KeyUp, MouseDown, MouseMove and MouseUp, in that order.
        /// That is why these eight use negative values while the control's own events are numbered
        /// upward from 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-600)]
        void Click();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-601)]
        void DblClick();
        
        /// <summary>
        /// KeyCode is passed by reference, so a handler that assigns to it changes the value the
        /// control sees after the event returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-602)]
        void KeyDown(ref short KeyCode, short Shift);
        
        /// <summary>
        /// KeyAscii is passed by reference for the same reason as KeyCode: the handler's assignment
        /// is written back to the control.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-603)]
        void KeyPress(ref short KeyAscii);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-604)]
        void KeyUp(ref short KeyCode, short Shift);
        
        /// <summary>
        /// The ComAliasName values tag x and y as stdole pixel coordinates. They only carry
        /// type-library naming, and the values still marshal as plain 32-bit ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-605)]
        void MouseDown(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-606)]
        void MouseMove(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(-607)]
        void MouseUp(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);
        
        /// <summary>
        /// The control-specific events start here, with DispIds running from 1 to 21 in declaration
        /// order, one per method. Inserting a method means giving it a DispId the control actually
        /// fires, not renumbering the ones after it.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(1)]
        void CtrlError(short nError, short nIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(2)]
        void ColorLine(short nTime);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(3)]
        void AppSelect(short nIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(4)]
        void AppUnSelect(short nIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(5)]
        void AppPreSelect(short nIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(6)]
        void TextChange(short nIndex, short nKey);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(7)]
        void AppDblClick(short nIndex);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(8)]
        void TimeSelect(short nStart, short nEnd, short nColumn);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(9)]
        void StartDragOut();
        
        /// <summary>
        /// The bool parameters bKeyApp and bNewApp arrive from IDispatch as VARIANT_BOOL values,
        /// and the default COM interop marshaling turns them into managed bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(10)]
        void AddAppointment(short nIndex, short nStart, short nEnd, int lDate, bool bKeyApp);
        
        /// <summary>
        /// cKeyID is marshaled as a BSTR, the COM string type, and arrives in the sink as a managed
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(11)]
        void AppChanged(short nIndex, [MarshalAs(UnmanagedType.BStr)] string cKeyID, short nStart, short nEnd, short nColumn);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(12)]
        void TimeChange(short nIndex, short nStart, short nEnd, short nColumn);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(13)]
        void AppPreDrop(short nIndex, short nStart, short nEnd, short nColumn, bool bNewApp);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(14)]
        void DropList(short nIndex, short nTime, short nColumn);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(15)]
        void DrawComplete(short nTopApp, short nBotApp);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(16)]
        void DisplayMenu();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(17)]
        void VertScroll(short nValue, short nTime);
        
        /// <summary>
        /// Unlike VertScroll, the second argument here is a 32-bit int rather than a short. The two
        /// scroll events therefore need differently typed handlers even though their shapes look
        /// alike.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(18)]
        void HorzScroll(short nValue, int nData);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(19)]
        void PrePrint(short nPaperSize, short nOrientation);
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(20)]
        void FirstDraw();
        
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispIdAttribute(21)]
        void TimeDblClick(short nStart, short nEnd, short nColumn);
    }

    /// <summary>
    /// Left and Right are aliases with the same values as AlignLeft and AlignRight, so they compare
    /// equal. For shared values Enum.ToString may return either name, so code should compare values
    /// rather than names.
    /// </summary>
    public enum enumAlign {
        
        AlignLeft = 0,
        
        AlignRight = 1,
        
        AlignCenter = 2,
        
        Left = AlignLeft,
        
        Right = AlignRight,
    }

    /// <summary>
    /// Column shares the value 1 with AppCode, so either name selects the same option. A
    /// default-initialized field of this type is AppDate (0).
    /// </summary>
    public enum enumAppType {
        
        AppDate = 0,
        
        AppCode = 1,
        
        Column = AppCode,
    }

    /// <summary>
    /// none is an alias of BorderNone (value 1), not of BorderRegular (0). A zero or default value
    /// of this enum is therefore BorderRegular, not none.
    /// </summary>
    public enum enumBorder {
        
        BorderRegular = 0,
        
        BorderNone = 1,
        
        BorderRaised = 2,
        
        BorderLowered = 3,
        
        none = BorderNone,
    }

    public enum enumEnterKey {
        
        EnterSoft = 0,
        
        EnterHard = 1,
        
        NoEvent = 2,
    }

    public enum enumFillType {
        
        FillSolid = 0,
        
        FillHorizontal = 1,
        
        FillVertical = 2,
        
        FillDiagonal = 3,
        
        FillRevDiag = 4,
        
        FillHorzBump = 5,
        
        FillVertBump = 6,
        
        FillDiamond = 7,
        
        FillPyramid = 8,
        
        FillCircle = 9,
        
        FillEllipse = 10,
    }

    public enum enumMapMode {
        
        MapText = 0,
        
        MapLoEnglish = 1,
        
        MapHiEnglish = 2,
        
        MapLoMetric = 3,
        
        MapHiMetric = 4,
        
        MapTwips = 5,
    }

    /// <summary>
    /// Desk (2) is a separate third value, not an alias of either move type. Code that branches
    /// only on MoveStandard and MoveAdvanced falls through for it.
    /// </summary>
    public enum enumMoveType {
        
        MoveStandard = 0,
        
        MoveAdvanced = 1,
        
        Desk = 2,
    }

    public enum enumPicAlign {
        
        AlignPicLeft = 0,
        
        AlignPicRight = 1,
    }

    public enum enumTimeDefine {
        
        PreDefined = 0,
        
        UserDefined = 1,
    }

    public enum enumTimeType {
        
        TimeFull = 0,
        
        TimeSplit = 1,
        
        TimeHours = 2,
    }

    public enum enumTitlePosn {
        
        TitleLeft = 0,
        
        TitleTop = 1,
    }

    /// <summary>
    /// The values are ordinal positions, not minute counts: Minutes_15 is 2 and Minutes_60 is 4.
    /// Casting a minute value such as 15 to this enum gives an unnamed value rather than
    /// Minutes_15. Minutes30 is another name for Minutes_30 (3).
    /// </summary>
    public enum enumUnits {
        
        Minutes_5 = 0,
        
        Minutes_10 = 1,
        
        Minutes_15 = 2,
        
        Minutes_30 = 3,
        
        Minutes_60 = 4,
        
        Minutes30 = Minutes_30,
    }

    /// <summary>
    /// Only the zero value has a name. Any other short cast to this enum is still a legal value
    /// without a name, and its ToString returns the number.
    /// </summary>
    public enum enumTextChangeKey {
        
        knkNoKey = 0,
    }

    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed partial class _DMultiDayEvents_SinkHelper : _DMultiDayEvents {
        
        /// <summary>
        /// The sink class is marked ClassInterfaceType.None, so COM sees only the _DMultiDayEvents
        /// interface it implements and no generated class interface. Each method here reads its
        /// delegate field once and, if it is non-null, calls it with the arguments unchanged. When
        /// the field is null, the event is dropped silently with no error back to the control.
        /// </summary>
        public void TimeDblClick(short nStart, short nEnd, short nColumn) {
            if ((m_TimeDblClickDelegate != null)) {
                m_TimeDblClickDelegate(nStart, nEnd, nColumn);
                return;
            }
        }
        
        public void FirstDraw() {
            if ((m_FirstDrawDelegate != null)) {
                m_FirstDrawDelegate();
                return;
            }
        }
        
        public void PrePrint(short nPaperSize, short nOrientation) {
            if ((m_PrePrintDelegate != null)) {
                m_PrePrintDelegate(nPaperSize, nOrientation);
                return;
            }
        }
        
        /// <summary>
        /// nData is forwarded as an int exactly as received. A handler bound to
        /// m_HorzScrollDelegate must accept (short, int), not the (short, short) shape used by
        /// VertScroll.
        /// </summary>
        public void HorzScroll(short nValue, int nData) {
            if ((m_HorzScrollDelegate != null)) {
                m_HorzScrollDelegate(nValue, nData);
                return;
            }
        }
        
        public void VertScroll(short nValue, short nTime) {
            if ((m_VertScrollDelegate != null)) {
                m_VertScrollDelegate(nValue, nTime);
                return;
            }
        }
        
        public void DisplayMenu() {
            if ((m_DisplayMenuDelegate != null)) {
                m_DisplayMenuDelegate();
                return;
            }
        }
        
        public void DrawComplete(short nTopApp, short nBotApp) {
            if ((m_DrawCompleteDelegate != null)) {
                m_DrawCompleteDelegate(nTopApp, nBotApp);
                return;
            }
        }
        
        public void DropList(short nIndex, short nTime, short nColumn) {
            if ((m_DropListDelegate != null)) {
                m_DropListDelegate(nIndex, nTime, nColumn);
                return;
            }
        }
        
        public void AppPreDrop(short nIndex, short nStart, short nEnd, short nColumn, bool bNewApp) {
            if ((m_AppPreDropDelegate != null)) {
                m_AppPreDropDelegate(nIndex, nStart, nEnd, nColumn, bNewApp);
                return;
            }
        }
        
        public void TimeChange(short nIndex, short nStart, short nEnd, short nColumn) {
            if ((m_TimeChangeDelegate != null)) {
                m_TimeChangeDelegate(nIndex, nStart, nEnd, nColumn);
                return;
            }
        }
        
        /// <summary>
        /// The five arguments are forwarded in the interface's order (index, key, start, end,
        /// column). A handler that swaps nStart and nEnd gets no compile error, since both are
        /// short.
        /// </summary>
        public void AppChanged(short nIndex, string cKeyID, short nStart, short nEnd, short nColumn) {
            if ((m_AppChangedDelegate != null)) {
                m_AppChangedDelegate(nIndex, cKeyID, nStart, nEnd, nColumn);
                return;
            }
        }
        
        public void AddAppointment(short nIndex, short nStart, short nEnd, int lDate, bool bKeyApp) {
            if ((m_AddAppointmentDelegate != null)) {
                m_AddAppointmentDelegate(nIndex, nStart, nEnd, lDate, bKeyApp);
                return;
            }
        }
        
        public void StartDragOut() {
            if ((m_StartDragOutDelegate != null)) {
                m_StartDragOutDelegate();
                return;
            }
        }
        
        public void TimeSelect(short nStart, short nEnd, short nColumn) {
            if ((m_TimeSelectDelegate != null)) {
                m_TimeSelectDelegate(nStart, nEnd, nColumn);
                return;
            }
        }
        
        public void AppDblClick(short nIndex) {
            if ((m_AppDblClickDelegate != null)) {
                m_AppDblClickDelegate(nIndex);
                return;
            }
        }
        
        public void TextChange(short nIndex, short nKey) {
            if ((m_TextChangeDelegate != null)) {
                m_TextChangeDelegate(nIndex, nKey);
                return;
            }
        }
        
        public void AppPreSelect(short nIndex) {
            if ((m_AppPreSelectDelegate != null)) {
                m_AppPreSelectDelegate(nIndex);
                return;
            }
        }
        
        public void AppUnSelect(short nIndex) {
            if ((m_AppUnSelectDelegate != null)) {
                m_AppUnSelectDelegate(nIndex);
                return;
            }
        }
        
        public void AppSelect(short nIndex) {
            if ((m_AppSelectDelegate != null)) {
                m_AppSelectDelegate(nIndex);
                return;
            }
        }
        
        public void ColorLine(short nTime) {
            if ((m_ColorLineDelegate != null)) {
                m_ColorLineDelegate(nTime);
                return;
            }
        }
        
        public void CtrlError(short nError, short nIndex) {
            if ((m_CtrlErrorDelegate != null)) {
                m_CtrlErrorDelegate(nError, nIndex);
                return;
            }
        }
        
        public void MouseUp(short Button, short Shift, int x, int y) {
            if ((m_MouseUpDelegate != null)) {
                m_MouseUpDelegate(Button, Shift, x, y);
                return;
            }
        }
        
        public void MouseMove(short Button, short Shift, int x, int y) {
            if ((m_MouseMoveDelegate != null)) {
                m_MouseMoveDelegate(Button, Shift, x, y);
                return;
            }
        }
        
        public void MouseDown(short Button, short Shift, int x, int y) {
            if ((m_MouseDownDelegate != null)) {
                m_MouseDownDelegate(Button, Shift, x, y);
                return;
            }
        }
        
        /// <summary>
        /// KeyCode is forwarded by reference, so whatever the delegate writes flows back through
        /// this method's ref parameter to the control. Without a delegate, KeyCode returns
        /// unchanged.
        /// </summary>
        public void KeyUp(ref short KeyCode, short Shift) {
            if ((m_KeyUpDelegate != null)) {
                m_KeyUpDelegate(ref KeyCode, Shift);
                return;
            }
        }
        
        /// <summary>
        /// KeyAscii follows the same ref path as in KeyUp, so a handler's change here reaches the
        /// control once this method returns.
        /// </summary>
        public void KeyPress(ref short KeyAscii) {
            if ((m_KeyPressDelegate != null)) {
                m_KeyPressDelegate(ref KeyAscii);
                return;
            }
        }
        
        public void KeyDown(ref short KeyCode, short Shift) {
            if ((m_KeyDownDelegate != null)) {
                m_KeyDownDelegate(ref KeyCode, Shift);
                return;
            }
        }
        
        public void DblClick() {
            if ((m_DblClickDelegate != null)) {
                m_DblClickDelegate();
                return;
            }
        }
        
        /// <summary>
        /// Click carries no arguments. The mouse events above are the ones that supply the button,
        /// shift state and pixel position.
        /// </summary>
        public void Click() {
            if ((m_ClickDelegate != null)) {
                m_ClickDelegate();
                return;
            }
        }

        /// <summary>
        /// Being internal, the constructor can only be called from code in this assembly. Starting
        /// all 29 delegates at null means a new sink ignores every event; only events whose fields
        /// are set later reach managed handlers. m_dwCookie also starts at zero here.
        /// </summary>
        internal _DMultiDayEvents_SinkHelper() {
            m_dwCookie = 0;
            m_TimeDblClickDelegate = null;
            m_FirstDrawDelegate = null;
            m_PrePrintDelegate = null;
            m_HorzScrollDelegate = null;
            m_VertScrollDelegate = null;
            m_DisplayMenuDelegate = null;
            m_DrawCompleteDelegate = null;
            m_DropListDelegate = null;
            m_AppPreDropDelegate = null;
            m_TimeChangeDelegate = null;
            m_AppChangedDelegate = null;
            m_AddAppointmentDelegate = null;
            m_StartDragOutDelegate = null;
            m_TimeSelectDelegate = null;
            m_AppDblClickDelegate = null;
            m_TextChangeDelegate = null;
            m_AppPreSelectDelegate = null;
            m_AppUnSelectDelegate = null;
            m_AppSelectDelegate = null;
            m_ColorLineDelegate = null;
            m_CtrlErrorDelegate = null;
            m_MouseUpDelegate = null;
            m_MouseMoveDelegate = null;
            m_MouseDownDelegate = null;
            m_KeyUpDelegate = null;
            m_KeyPressDelegate = null;
            m_KeyDownDelegate = null;
            m_DblClickDelegate = null;
            m_ClickDelegate = null;
        }
    }
}
