/*
 * Declares how .NET code calls a COM control through its dispatch interface. None of these members
 * has a managed body: each call goes from the control's runtime-callable wrapper into the COM
 * object, and the control identifies the member by its DispId rather than by its C# name. Several
 * groups of members share value types. The Add calls take short times, int dates and codes, BSTR
 * text and keys, OLE_COLOR values and StdPicture images, and the get_/set_ pairs further down read
 * or replace values of those same types by a short index. Keyed variants take a BSTR key where the
 * others take that index.
 */
namespace MULTIDAYLib
{
    /// <summary>
    /// ComImport marks this as a description of an interface the COM object implements, so managed
    /// code never provides an implementation of its own. The Guid identifies the interface to COM
    /// and has to stay exactly as written. InterfaceIsIDispatch sends every call through IDispatch
    /// by the member's DispId, so the order of members here does not affect binding, but changing
    /// any DispId would point the call at a different member of the control. The TypeLibType flags
    /// only carry the hidden and dispatchable flags from the type library.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("282E2FDA-D3DE-45A3-B553-0C4AD59DFC01")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DMultiDay
    {
        /// <summary>
        /// Every member repeats this MethodImpl pair: InternalCall states that the runtime, not
        /// managed code, supplies the body that calls into the COM object. ClearAppointments has
        /// the lowest ordinary DispId, 133. It takes no arguments and returns nothing, so the call
        /// itself gives the caller no result to check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(133)]
        void ClearAppointments();
        /// <summary>
        /// The parameter types line up with the per-index accessors declared further down. The two
        /// shorts have the same type as get_/set_AppointTimeStart and AppointTimeEnd, the int
        /// matches AppointDate, and the BSTR matches AppointText. Times are 16-bit, so anything
        /// outside -32768 to 32767 must be narrowed by the caller before the call. The text is
        /// marshaled as a BSTR, and a null C# string crosses as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(134)]
        short AddAppointment(short nStartTime, short nEndTime, int lDate, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string strText);
        /// <summary>
        /// Takes the same first four parameters as AddAppointment, plus a BSTR key. That key has
        /// the same type as get_/set_AppointKeyID and as the cKey argument of DeleteKeyAppointment
        /// and KeyValue, the members that take a string in place of a short index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(135)]
        short AddKeyAppointment(short nStart, short nEnd, int lDate, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string strText, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string strKey);
        /// <summary>
        /// The int code and BSTR text have the same types as the ColumnCode and ColumnText
        /// accessors, and the code matches DeleteCodeHeader's int argument. The short result has
        /// the same type as the index those accessors take.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(136)]
        short AddHeader(int lCode, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string strText);
        /// <summary>
        /// DispId 137. Like ClearAppointments, it takes nothing and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(137)]
        void ClearHeaders();
        /// <summary>
        /// Takes a short index, the same type every per-entry accessor uses. Unlike the Clear
        /// calls, each Delete call returns a bool from the control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(138)]
        bool DeleteAppointment(short nIndex);
        /// <summary>
        /// String-keyed counterpart of DeleteAppointment, using the same BSTR key type as
        /// AddKeyAppointment. A null key is marshaled as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(139)]
        bool DeleteKeyAppointment([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string cKey);
        /// <summary>
        /// Index form of header deletion. DeleteCodeHeader below takes the int code used by
        /// AddHeader instead.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(140)]
        bool DeleteHeader(short nIndex);
        /// <summary>
        /// The int lCode has the same type as AddHeader's code, ColumnCode and FindColumnCode's
        /// result, so a value read from any of them can be passed here unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(141)]
        bool DeleteCodeHeader(int lCode);
        /// <summary>
        /// Turns a BSTR key into a short, the same type that DeleteAppointment and the get_/set_
        /// accessors take as nIndex, so the result can be passed to them without conversion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(142)]
        short KeyValue([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string cKey);
        /// <summary>
        /// Takes no arguments and returns nothing. Any effect shows only through later reads of the
        /// control.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(143)]
        void Today();
        /// <summary>
        /// Takes a short index and returns an int, the same type as AddHeader's lCode,
        /// get_ColumnCode and DeleteCodeHeader's argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(144)]
        int FindColumnCode(short nIndex);
        /// <summary>
        /// Returns an int, the same type as the lDate arguments of AddAppointment and
        /// AddColumnColor and as get_AppointDate, so the value can be compared with or passed to
        /// them directly.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(145)]
        int FindColumnDate(short nIndex);
        /// <summary>
        /// No arguments and no result. It sits alongside the drag calls DragOver and DragDrop by
        /// DispId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(146)]
        void CancelDrop();
        /// <summary>
        /// No arguments and no result. The selection reads below (SelectStartTime through
        /// SelectColumn, SelectStartColumn, SelectEndColumn) return shorts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(147)]
        void CancelSelect();
        /// <summary>
        /// The point is passed as two 16-bit shorts, so screen or client coordinates held as int
        /// must be narrowed, and values above 32767 do not fit. ctDragOver at DispId 167 has the
        /// identical signature but is a separate member of the control, so the two cannot be
        /// swapped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(148)]
        short DragOver(short nxPoint, short nyPoint, short nState);
        /// <summary>
        /// Same coordinate types as DragOver, without the state argument. Its twin ctDragDrop is
        /// DispId 166 with an identical signature.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(149)]
        short DragDrop(short nxPoint, short nyPoint);
        /// <summary>
        /// Returns a short with the same type as the nStartTime argument of AddAppointment and
        /// get_AppointTimeStart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(150)]
        short SelectStartTime();
        /// <summary>
        /// Returns a short with the same type as the end times taken by AddAppointment and
        /// get_AppointTimeEnd.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(151)]
        short SelectEndTime();
        /// <summary>
        /// Returns a short. SelectStartColumn and SelectEndColumn further down return the same
        /// type.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(152)]
        short SelectColumn();
        /// <summary>
        /// Takes nothing and returns a short, the same type as the per-entry index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(153)]
        short TopApp();
        /// <summary>
        /// Same shape as TopApp, at the next DispId, 154.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(154)]
        short BottomApp();
        /// <summary>
        /// Takes no arguments and returns a short, so the value it reports is limited to the 16-bit
        /// range, the same as every nIndex argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(155)]
        short Appointments();
        /// <summary>
        /// Has the same signature as FindFirstConflict, one DispId below it: a short appointment
        /// argument and a bool flag, returning a short. Through IDispatch the bool is carried as an
        /// OLE Boolean.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(156)]
        short FindNextConflict(short nAppointment, bool bSearchAll);
        /// <summary>
        /// Same arguments and result type as FindNextConflict, so a short result from one can be
        /// handed to the other as nAppointment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(157)]
        short FindFirstConflict(short nAppointment, bool bSearchAll);
        /// <summary>
        /// Takes no arguments and returns a bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(158)]
        bool PrintSchedule();
        /// <summary>
        /// Takes nothing and returns nothing, so the call itself gives no sign of whether anything
        /// was stopped.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(159)]
        void AbortPrint();
        /// <summary>
        /// The handle is an int, the same type that GetPrinterDC returns and DeletePrinterDC takes.
        /// The four shorts give a rectangle as left, top, right and bottom, each limited to 16
        /// bits. The result is a bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(160)]
        bool PrintInWindow(int nHDC, short nLeft, short nTop, short nRight, short nBottom);
        /// <summary>
        /// The single bool argument is the only input. The call returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(161)]
        void ReDraw(bool bReCalc);
        /// <summary>
        /// Takes one BSTR and returns a short like the other Add calls. get_/set_AppointiCalInfo
        /// read and write a string of the same type per index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(162)]
        short AddiCalAppointment([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string str_iCalInfo);
        /// <summary>
        /// Takes a short day argument and returns nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(163)]
        void FirstDay(short nDay);
        /// <summary>
        /// Returns an int with the same type as the handle that PrintInWindow and DeletePrinterDC
        /// take, so it can be passed to them without conversion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(164)]
        int GetPrinterDC();
        /// <summary>
        /// Takes back an int handle of the type GetPrinterDC returns. It returns nothing, so
        /// failures cannot be seen from the call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(165)]
        void DeletePrinterDC(int hdcPrn);
        /// <summary>
        /// Identical signature to DragDrop but a separate DispId, 166. The control decides which of
        /// the two runs purely by that number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(166)]
        short ctDragDrop(short nxPoint, short nyPoint);
        /// <summary>
        /// Identical signature to DragOver under DispId 167. Keep the two distinct when editing,
        /// because their DispIds differ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(167)]
        short ctDragOver(short nxPoint, short nyPoint, short nState);
        /// <summary>
        /// The arguments match the ColColor accessors below by type: nStart and nEnd match
        /// ColColorTimeStart and ColColorTimeEnd, lDate matches ColColorDate, lCode matches
        /// ColColorCode, and clrBack matches ColColorBackColor. ComAliasName only tags the uint as
        /// OLE_COLOR for tools, and it still crosses as a 32-bit unsigned value. For example,
        /// ColorTranslator.ToOle(Color.Red) gives 255 (0x000000FF), which is passed as (uint)255.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(168)]
        short AddColumnColor(short nStart, short nEnd, int lDate, int lCode, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint clrBack);
        /// <summary>
        /// No arguments and no result, like the other Clear calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(169)]
        void ClearColumnColors();
        /// <summary>
        /// Index form of removal for the entries added by AddColumnColor. It returns a bool, like
        /// the other Delete calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(170)]
        bool DeleteColumnColor(short nIndex);
        /// <summary>
        /// The picture is marshaled as a COM interface pointer, so the StdPicture object itself is
        /// handed to the control rather than copied into managed data. The short result has the
        /// same type as ListImage's index and as the AppointImageList1–3 and ColumnPicture values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(171)]
        short AddImage([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] stdole.StdPicture picImage);
        /// <summary>
        /// Takes a short index of the same type as AddImage's result and returns a bool.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(172)]
        bool RemoveImage(short nIndex);
        /// <summary>
        /// Takes two short coordinates, like the drag calls, and returns a short, the same type
        /// used as an index elsewhere.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(173)]
        short AppointmentAt(short nxCoor, short nyCoor);
        /// <summary>
        /// Returns a short, as SelectColumn does.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(174)]
        short SelectStartColumn();
        /// <summary>
        /// Same shape as SelectStartColumn, at DispId 175.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(175)]
        short SelectEndColumn();
        /// <summary>
        /// Returns a short rather than a bool, so callers must test the returned number themselves
        /// instead of treating it as true or false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(176)]
        short IsAppointmentAt(short nTime, short nColumn);
        /// <summary>
        /// C# interfaces cannot declare named properties that take parameters, so each indexed
        /// property appears as a get_ and set_ method pair. Both methods of a pair carry the same
        /// DispId, 178 here, and must keep it. nIndex selects the entry, and p1 in the setter is
        /// the value to store. The return attribute tags the uint as OLE_COLOR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(178)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint get_AppointForeColor(short nIndex);
        /// <summary>
        /// Setter half of DispId 178. p1 is a 32-bit OLE_COLOR value, converted as shown for
        /// AddColumnColor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(178)]
        void set_AppointForeColor(short nIndex, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint p1);
        /// <summary>
        /// The result is marshaled from a BSTR into a C# string. It has the same type as the text
        /// passed to AddAppointment.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(179)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AppointText(short nIndex);
        /// <summary>
        /// Writes the per-index text. A null p1 crosses as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(179)]
        void set_AppointText(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// Short time of the same type as AddAppointment's nStartTime.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(180)]
        short get_AppointTimeStart(short nIndex);
        /// <summary>
        /// Setter for DispId 180. p1 is limited to the 16-bit range.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(180)]
        void set_AppointTimeStart(short nIndex, short p1);
        /// <summary>
        /// Counterpart of AppointTimeStart under DispId 181.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(181)]
        short get_AppointTimeEnd(short nIndex);
        /// <summary>
        /// Setter for DispId 181.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(181)]
        void set_AppointTimeEnd(short nIndex, short p1);
        /// <summary>
        /// Another OLE_COLOR accessor, at DispId 182, with the same uint handling as
        /// AppointForeColor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(182)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint get_TaskBarColor(short nIndex);
        /// <summary>
        /// Setter for DispId 182.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(182)]
        void set_TaskBarColor(short nIndex, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint p1);
        /// <summary>
        /// The four bool pairs that follow (DispIds 183–186) have the same shape. Each reads or
        /// writes one flag per index.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(183)]
        bool get_AppointLocateIcon(short nIndex);
        /// <summary>
        /// Setter for DispId 183.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(183)]
        void set_AppointLocateIcon(short nIndex, bool p1);
        /// <summary>
        /// Bool flag at DispId 184.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(184)]
        bool get_AppointPrivateIcon(short nIndex);
        /// <summary>
        /// Setter for DispId 184.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(184)]
        void set_AppointPrivateIcon(short nIndex, bool p1);
        /// <summary>
        /// Bool flag at DispId 185.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(185)]
        bool get_AppointRemindIcon(short nIndex);
        /// <summary>
        /// Setter for DispId 185.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(185)]
        void set_AppointRemindIcon(short nIndex, bool p1);
        /// <summary>
        /// Bool flag at DispId 186.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(186)]
        bool get_AppointTentativeIcon(short nIndex);
        /// <summary>
        /// Setter for DispId 186.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(186)]
        void set_AppointTentativeIcon(short nIndex, bool p1);
        /// <summary>
        /// A second per-index string, separate from AppointText, under DispId 187.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(187)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AppointLocateText(short nIndex);
        /// <summary>
        /// Setter for DispId 187. Null crosses as a null BSTR.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(187)]
        void set_AppointLocateText(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// Bool per index under DispId 188.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(188)]
        bool get_AppointReadOnly(short nIndex);
        /// <summary>
        /// Setter for DispId 188.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(188)]
        void set_AppointReadOnly(short nIndex, bool p1);
        /// <summary>
        /// Bool per index under DispId 189.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(189)]
        bool get_AppointLockTimes(short nIndex);
        /// <summary>
        /// Setter for DispId 189.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(189)]
        void set_AppointLockTimes(short nIndex, bool p1);
        /// <summary>
        /// Reads the key with the same BSTR type that AddKeyAppointment takes and that
        /// DeleteKeyAppointment and KeyValue accept.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(190)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AppointKeyID(short nIndex);
        /// <summary>
        /// Writes the key that the keyed calls match on. Setting it changes which entry those
        /// string-keyed calls address.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(190)]
        void set_AppointKeyID(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// Int date of the same type as AddAppointment's lDate and FindColumnDate's result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(191)]
        int get_AppointDate(short nIndex);
        /// <summary>
        /// Setter for DispId 191.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(191)]
        void set_AppointDate(short nIndex, int p1);
        /// <summary>
        /// AddAppointment and AddKeyAppointment take no code, so this pair is how an int code for
        /// an appointment is read or written through this interface. The type matches the header
        /// codes (AddHeader, ColumnCode).
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(192)]
        int get_AppointCode(short nIndex);
        /// <summary>
        /// Setter for DispId 192.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(192)]
        void set_AppointCode(short nIndex, int p1);
        /// <summary>
        /// A free string slot per index at DispId 193, separate from the int slot of AppointData at
        /// DispId 211.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(193)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AppointItemData(short nIndex);
        /// <summary>
        /// Setter for DispId 193.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(193)]
        void set_AppointItemData(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// BSTR of the same type as AddHeader's strText.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(194)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_ColumnText(short nIndex);
        /// <summary>
        /// Setter for DispId 194.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(194)]
        void set_ColumnText(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// Int of the same type as AddHeader's lCode, FindColumnCode's result and
        /// DeleteCodeHeader's argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(195)]
        int get_ColumnCode(short nIndex);
        /// <summary>
        /// Setter for DispId 195.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(195)]
        void set_ColumnCode(short nIndex, int p1);
        /// <summary>
        /// Bool per index under DispId 196.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(196)]
        bool get_AppointHorzLock(short nIndex);
        /// <summary>
        /// Setter for DispId 196.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(196)]
        void set_AppointHorzLock(short nIndex, bool p1);
        /// <summary>
        /// This getter has no setter sharing DispId 197, so ColumnApps can only be read through
        /// this interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(197)]
        short get_ColumnApps(short nIndex);
        /// <summary>
        /// Per-index string of the same type as AddiCalAppointment's argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(198)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string get_AppointiCalInfo(short nIndex);
        /// <summary>
        /// Setter for DispId 198.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(198)]
        void set_AppointiCalInfo(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string p1);
        /// <summary>
        /// Same short type as AddColumnColor's nStart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(199)]
        short get_ColColorTimeStart(short nIndex);
        /// <summary>
        /// Setter for DispId 199.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(199)]
        void set_ColColorTimeStart(short nIndex, short p1);
        /// <summary>
        /// Same short type as AddColumnColor's nEnd.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(200)]
        short get_ColColorTimeEnd(short nIndex);
        /// <summary>
        /// Setter for DispId 200.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(200)]
        void set_ColColorTimeEnd(short nIndex, short p1);
        /// <summary>
        /// Same int type as AddColumnColor's lDate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        int get_ColColorDate(short nIndex);
        /// <summary>
        /// Setter for DispId 201.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(201)]
        void set_ColColorDate(short nIndex, int p1);
        /// <summary>
        /// OLE_COLOR of the same type as AddColumnColor's clrBack.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        [return: System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")]
        uint get_ColColorBackColor(short nIndex);
        /// <summary>
        /// Setter for DispId 202.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(202)]
        void set_ColColorBackColor(short nIndex, [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.OLE_COLOR")] uint p1);
        /// <summary>
        /// Same int type as AddColumnColor's lCode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        int get_ColColorCode(short nIndex);
        /// <summary>
        /// Setter for DispId 203.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(203)]
        void set_ColColorCode(short nIndex, int p1);
        /// <summary>
        /// Bool per index under DispId 204.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        bool get_AppointTaskBarOnly(short nIndex);
        /// <summary>
        /// Setter for DispId 204.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(204)]
        void set_AppointTaskBarOnly(short nIndex, bool p1);
        /// <summary>
        /// Returns the picture as a COM interface pointer, the same type AddImage takes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        stdole.StdPicture get_ListImage(short nIndex);
        /// <summary>
        /// Replaces the picture at nIndex with another StdPicture interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(205)]
        void set_ListImage(short nIndex, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] stdole.StdPicture p1);
        /// <summary>
        /// The three AppointImageList pairs (DispIds 206–208) each hold a short per index, the same
        /// type as AddImage's result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        short get_AppointImageList1(short nIndex);
        /// <summary>
        /// Setter for DispId 206.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(206)]
        void set_AppointImageList1(short nIndex, short p1);
        /// <summary>
        /// Second of the three image slots, at DispId 207.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        short get_AppointImageList2(short nIndex);
        /// <summary>
        /// Setter for DispId 207.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(207)]
        void set_AppointImageList2(short nIndex, short p1);
        /// <summary>
        /// Third of the three image slots, at DispId 208.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        short get_AppointImageList3(short nIndex);
        /// <summary>
        /// Setter for DispId 208.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(208)]
        void set_AppointImageList3(short nIndex, short p1);
        /// <summary>
        /// Short per index with the same type as AddImage's result, at DispId 209.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(209)]
        short get_ColumnPicture(short nIndex);
        /// <summary>
        /// Setter for DispId 209.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(209)]
        void set_ColumnPicture(short nIndex, short p1);
        /// <summary>
        /// Bool per index under DispId 210.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        bool get_AppointAllDay(short nIndex);
        /// <summary>
        /// Setter for DispId 210.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(210)]
        void set_AppointAllDay(short nIndex, bool p1);
        /// <summary>
        /// An int slot per index, separate from the string slot of AppointItemData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        int get_AppointData(short nIndex);
        /// <summary>
        /// Setter for DispId 211.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(211)]
        void set_AppointData(short nIndex, int p1);
        /// <summary>
        /// Negative DispIds are reserved for standard members, and -552 is the one OLE controls use
        /// for the About box. That is why this member sits outside the 133–211 range used by
        /// everything else.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        void AboutBox();
    }
}
