/*
 * Declares the managed view of a COM calendar control, so .NET code can create it, read and set
 * its properties, call its methods and receive its events. Outgoing calls go through the dispatch
 * interface _DYear by DispId. Events come back through the source interface _DYearEvents and are
 * surfaced as the .NET events of _DYearEvents_Event, using the delegate types declared here.
 * ctYear combines the two, and its CoClass attribute lets `new ctYear()` create a ctYearClass,
 * whose extern members carry the same DispIds. The enums name the small integer codes that several
 * properties accept.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace YEARLib {

    /// <summary>
    /// Dispatch-only interface: every call goes through IDispatch by DispId, so the DispId values,
    /// not member order or names, must match the control's type library.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("8D2028E4-5F38-11D5-A85E-0080C8DFC881")]
    public interface _DYear {

        // The properties the AxctYear wrapper reads and writes, with its DispIds; colours are OLE_COLOR.
        [DispId(-501)] uint BackColor { get; set; }
        /// <summary>
        /// Negative DispIds here are the standard OLE stock property ids: -501 back colour, -513
        /// fore colour, -512 font, -514 enabled, -504 border style and -515 window handle. A
        /// container that applies stock behaviour looks these properties up by those ids, so they
        /// must keep these numbers.
        /// </summary>
        [DispId(-513)] uint ForeColor { get; set; }
        /// <summary>
        /// Font properties travel as stdole.StdFont COM objects rather than System.Drawing.Font, so
        /// a .NET font has to be turned into a StdFont before it is assigned.
        /// </summary>
        [DispId(-512)] stdole.StdFont Font { get; set; }
        [DispId(-514)] bool Enabled { get; set; }
        [DispId(-504)] short BorderStyle { get; set; }
        [DispId(-515)] int hWnd { get; set; }
        /// <summary>
        /// Day, Month and Year are 16-bit shorts, the VT_I2 type of the control's properties, so an
        /// int value needs an explicit cast. In unchecked code, (short)40000 wraps to -25536 before
        /// the control ever sees it.
        /// </summary>
        [DispId(1)] short Day { get; set; }
        [DispId(2)] short Month { get; set; }
        [DispId(3)] short Year { get; set; }
        [DispId(4)] short StartMonth { get; set; }
        [DispId(5)] short StartYear { get; set; }
        /// <summary>
        /// Colours are OLE_COLOR values. The low three bytes hold red, green and blue with red in
        /// the lowest byte, so pure red is 0x000000FF and pure blue is 0x00FF0000. A value with the
        /// high bit set, such as 0x80000005, names a Windows system colour by index instead.
        /// System.Drawing.ColorTranslator.ToOle and FromOle convert to and from Color.
        /// </summary>
        [DispId(6)] uint BorderColor { get; set; }
        /// <summary>
        /// Enum-typed properties cross IDispatch as their integer values, so the numbering of the
        /// enum, not its names, has to agree with the control.
        /// </summary>
        [DispId(7)] enumFirstDay FirstDay { get; set; }
        /// <summary>
        /// Strings are marshalled as BSTRs. Any splitting of DayHeader or MonthNames into parts
        /// happens inside the control, not here.
        /// </summary>
        [DispId(8)] string DayHeader { get; set; }
        [DispId(9)] enumAlign TitleAlign { get; set; }
        [DispId(10)] string MonthNames { get; set; }
        [DispId(11)] uint WeekendColor { get; set; }
        [DispId(12)] enumDisplay DisplayType { get; set; }
        [DispId(13)] uint TitleColor { get; set; }
        [DispId(14)] enumBorder BorderType { get; set; }
        /// <summary>
        /// Date is a single 32-bit int, kept apart from the Day, Month and Year shorts. It has the
        /// same type as the nDate argument of FindDay, FindMonth and FindYear.
        /// </summary>
        [DispId(15)] int Date { get; set; }
        [DispId(16)] stdole.StdFont TitleFont { get; set; }
        [DispId(17)] bool ReverseDisplay { get; set; }
        [DispId(18)] short DateXSize { get; set; }
        [DispId(19)] short DateYSize { get; set; }
        [DispId(20)] enumDateBorder DateBorder { get; set; }
        /// <summary>
        /// DayFont1 and DayFont2 are font objects, unlike the per-day accessors get_DayFont and
        /// get_DateFont below, which take and return a short.
        /// </summary>
        [DispId(21)] stdole.StdFont DayFont1 { get; set; }
        [DispId(22)] stdole.StdFont DayFont2 { get; set; }
        [DispId(23)] short DateOffset { get; set; }
        [DispId(24)] short InsetWidth { get; set; }
        [DispId(25)] bool DisplayInset { get; set; }
        [DispId(26)] uint InsetBackColor { get; set; }
        [DispId(27)] enumBorder InsetBorder { get; set; }
        [DispId(28)] enumLevel LevelDepth { get; set; }
        [DispId(29)] short LevelOffset { get; set; }
        [DispId(30)] uint LevelColor { get; set; }
        /// <summary>
        /// bool crosses as VARIANT_BOOL, where true is -1 and false is 0. The marshaller converts
        /// both ways, so callers use ordinary C# bools.
        /// </summary>
        [DispId(31)] bool MultiSelect { get; set; }
        [DispId(32)] uint SelectBackColor { get; set; }
        [DispId(33)] uint SelectForeColor { get; set; }
        [DispId(34)] enumSelect SelectType { get; set; }
        [DispId(35)] enumBorder LevelBorder { get; set; }
        [DispId(36)] string PrintTitle { get; set; }
        [DispId(37)] string PrintSubTitle { get; set; }
        [DispId(38)] enumAlign PrintTitleAlign { get; set; }
        [DispId(39)] short PageXOffset { get; set; }
        [DispId(40)] short PageYOffset { get; set; }
        [DispId(41)] stdole.StdFont PrintFont { get; set; }
        [DispId(42)] uint PrintBackColor { get; set; }
        [DispId(43)] short PrintXSize { get; set; }
        [DispId(44)] short PrintYSize { get; set; }

        /// <summary>
        /// Each method is found by its DispId when it is invoked through IDispatch. InternalCall
        /// marks that no managed body exists and that the runtime supplies the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        void ClearDays();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        void LastDay();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        void LastMonth();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        void LastYear();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(49)]
        void NextDay();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        void NextMonth();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(51)]
        void NextYear();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(52)]
        void Today();

        /// <summary>
        /// The three Find methods share the 32-bit nDate argument and the 16-bit result. They
        /// differ only in their DispIds: 53, 54 and 55.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        short FindDay(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        short FindMonth(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        short FindYear(int nDate);

        /// <summary>
        /// The result arrives as a VARIANT_BOOL and is marshalled to bool. AbortPrint under DispId
        /// 57 takes no arguments and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        bool PrintCalendar();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        void AbortPrint();

        /// <summary>
        /// C# cannot declare a property with parameters, so this parameterized property appears as
        /// a get_/set_ pair that shares DispId 58. The getter takes the cell as (nMonth, nDay). A
        /// read and a write that pass the same two shorts address the same cell.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(58)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint get_DayTextColor(short nMonth, short nDay);
        /// <summary>
        /// p2 is the value being stored and comes after the two index arguments, the same (nMonth,
        /// nDay) pair the getter takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(58)]
        void set_DayTextColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        /// <summary>
        /// FHidden only keeps DispId 59 out of type-library browsers. The pair can still be called
        /// like any other member.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint get_DayColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void set_DayColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        /// <summary>
        /// Returns a short rather than a StdFont, so each day holds a number here and not a font
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        short get_DayFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void set_DayFont(short nMonth, short nDay, short p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(61)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint get_DateBackColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(61)]
        void set_DateBackColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(62)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint get_DateForeColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(62)]
        void set_DateForeColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(63)]
        short get_DateFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(63)]
        void set_DateFont(short nMonth, short nDay, short p2);

        /// <summary>
        /// A per-day selection flag stored under DispId 64 and addressed by the same (nMonth, nDay)
        /// pair as the colour accessors above.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        bool get_DateSelected(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        void set_DateSelected(short nMonth, short nDay, bool p2);

        /// <summary>
        /// -552 is the OLE stock id for showing the control's About box.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// This is the outgoing source interface: the control calls these members on a sink, so the
    /// DispIds, not the C# names, decide which handler runs. Ids -600 to -607 are the OLE stock
    /// click, key and mouse events, and ids 1 to 3 belong to this control.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("8D2028E5-5F38-11D5-A85E-0080C8DFC881")]
    public interface _DYearEvents {

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-600)]
        void Click();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        void DblClick();

        /// <summary>
        /// Button and Shift are short bit masks in the ActiveX stock-event convention (Button: 1
        /// left, 2 right, 4 middle; Shift: 1 Shift, 2 Ctrl, 4 Alt). x and y are pixel positions, as
        /// their aliases state.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-605)]
        void MouseDown(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-606)]
        void MouseMove(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-607)]
        void MouseUp(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

        /// <summary>
        /// KeyCode is passed by reference, so a value the handler writes into it is handed back to
        /// the control when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-602)]
        void KeyDown(ref short KeyCode, short Shift);

        /// <summary>
        /// KeyAscii is also by reference, which lets a handler replace the character the control
        /// receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-603)]
        void KeyPress(ref short KeyAscii);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-604)]
        void KeyUp(ref short KeyCode, short Shift);

        /// <summary>
        /// Reports the new date as four shorts, with the day of the week first and the year last.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void DateChange(short nDOW, short nDay, short nMonth, short nYear);

        /// <summary>
        /// Paper size and orientation arrive as plain shorts; no enum here gives them names.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void PrePrint(short nPaperSize, short nOrientation);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void DateSelect();
    }

    /// <summary>
    /// These delegates must keep the exact parameter lists, including the by-ref ones, of the
    /// matching _DYearEvents methods. Otherwise the event cannot be bound. ComVisible(false) keeps
    /// them out of any exported type library.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DYearEvents_ClickEventHandler();

    /// <summary>
    /// The parameter order must stay nDOW, nDay, nMonth, nYear. All four are short, so a reordered
    /// list would still compile but would deliver the values into the wrong parameters.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DYearEvents_DateChangeEventHandler(short nDOW, short nDay, short nMonth, short nYear);

    [ComVisible(false)]
    public delegate void _DYearEvents_DateSelectEventHandler();

    [ComVisible(false)]
    public delegate void _DYearEvents_DblClickEventHandler();

    /// <summary>
    /// The ref on KeyCode must match _DYearEvents.KeyDown; without it, a change made by the handler
    /// would not reach the control.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DYearEvents_KeyDownEventHandler(ref short KeyCode, short Shift);

    [ComVisible(false)]
    public delegate void _DYearEvents_KeyPressEventHandler(ref short KeyAscii);

    [ComVisible(false)]
    public delegate void _DYearEvents_KeyUpEventHandler(ref short KeyCode, short Shift);

    /// <summary>
    /// The ComAliasName attributes repeat those on the interface method, so x and y keep their
    /// pixel meaning in metadata.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DYearEvents_MouseDownEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DYearEvents_MouseMoveEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DYearEvents_MouseUpEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [ComVisible(false)]
    public delegate void _DYearEvents_PrePrintEventHandler(short nPaperSize, short nOrientation);

    /// <summary>
    /// The coclass's default interface, and the events interface whose add and remove the event
    /// provider implements through connection-point sinks.
    /// </summary>
    [ComImport()]
    [Guid("8D2028E4-5F38-11D5-A85E-0080C8DFC881")]
    [CoClass(typeof(ctYearClass))]
    public interface ctYear : _DYear, _DYearEvents_Event {
    }

    /// <summary>
    /// ComEventInterface links this .NET event interface to the source interface _DYearEvents and
    /// to the provider type. The runtime routes every add and remove of these events through that
    /// provider.
    /// </summary>
    [ComEventInterface(typeof(_DYearEvents), typeof(_DYearEvents_EventProvider))]
    [ComVisible(false)]
    public interface _DYearEvents_Event {
        /// <summary>
        /// Each event name matches a method of _DYearEvents, and its delegate has that method's
        /// parameter list, so a handler receives exactly the arguments the control passes.
        /// </summary>
        event _DYearEvents_ClickEventHandler Click;
        event _DYearEvents_DblClickEventHandler DblClick;
        event _DYearEvents_MouseDownEventHandler MouseDown;
        event _DYearEvents_MouseMoveEventHandler MouseMove;
        event _DYearEvents_MouseUpEventHandler MouseUp;
        event _DYearEvents_KeyDownEventHandler KeyDown;
        event _DYearEvents_KeyPressEventHandler KeyPress;
        event _DYearEvents_KeyUpEventHandler KeyUp;
        event _DYearEvents_DateChangeEventHandler DateChange;
        event _DYearEvents_PrePrintEventHandler PrePrint;
        event _DYearEvents_DateSelectEventHandler DateSelect;
    }

    /// <summary>
    /// Creatable coclass wrapper. Instances are created from this Guid, and method calls are
    /// forwarded by the runtime to the COM object.
    /// </summary>
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FLicensed)]
    [Guid("8D2028E6-5F38-11D5-A85E-0080C8DFC881")]
    [ComSourceInterfaces("YEARLib._DYearEvents\0\0")]
    public class ctYearClass : _DYear, ctYear, _DYearEvents_Event
    {
        /// <summary>
        /// These extern members have no managed bodies; the runtime forwards each one to the COM
        /// object. Every DispId here must equal the DispId on the same member of _DYear, or the
        /// class and the interface would reach different members of the control.
        /// </summary>
        [DispId(-501)] public virtual extern uint BackColor { get; set; }
        [DispId(-513)] public virtual extern uint ForeColor { get; set; }
        [DispId(-512)] public virtual extern stdole.StdFont Font { get; set; }
        [DispId(-514)] public virtual extern bool Enabled { get; set; }
        [DispId(-504)] public virtual extern short BorderStyle { get; set; }
        [DispId(-515)] public virtual extern int hWnd { get; set; }
        [DispId(1)] public virtual extern short Day { get; set; }
        [DispId(2)] public virtual extern short Month { get; set; }
        [DispId(3)] public virtual extern short Year { get; set; }
        [DispId(4)] public virtual extern short StartMonth { get; set; }
        [DispId(5)] public virtual extern short StartYear { get; set; }
        [DispId(6)] public virtual extern uint BorderColor { get; set; }
        [DispId(7)] public virtual extern enumFirstDay FirstDay { get; set; }
        [DispId(8)] public virtual extern string DayHeader { get; set; }
        [DispId(9)] public virtual extern enumAlign TitleAlign { get; set; }
        [DispId(10)] public virtual extern string MonthNames { get; set; }
        [DispId(11)] public virtual extern uint WeekendColor { get; set; }
        [DispId(12)] public virtual extern enumDisplay DisplayType { get; set; }
        [DispId(13)] public virtual extern uint TitleColor { get; set; }
        [DispId(14)] public virtual extern enumBorder BorderType { get; set; }
        [DispId(15)] public virtual extern int Date { get; set; }
        [DispId(16)] public virtual extern stdole.StdFont TitleFont { get; set; }
        [DispId(17)] public virtual extern bool ReverseDisplay { get; set; }
        [DispId(18)] public virtual extern short DateXSize { get; set; }
        [DispId(19)] public virtual extern short DateYSize { get; set; }
        [DispId(20)] public virtual extern enumDateBorder DateBorder { get; set; }
        [DispId(21)] public virtual extern stdole.StdFont DayFont1 { get; set; }
        [DispId(22)] public virtual extern stdole.StdFont DayFont2 { get; set; }
        [DispId(23)] public virtual extern short DateOffset { get; set; }
        [DispId(24)] public virtual extern short InsetWidth { get; set; }
        [DispId(25)] public virtual extern bool DisplayInset { get; set; }
        [DispId(26)] public virtual extern uint InsetBackColor { get; set; }
        [DispId(27)] public virtual extern enumBorder InsetBorder { get; set; }
        [DispId(28)] public virtual extern enumLevel LevelDepth { get; set; }
        [DispId(29)] public virtual extern short LevelOffset { get; set; }
        [DispId(30)] public virtual extern uint LevelColor { get; set; }
        [DispId(31)] public virtual extern bool MultiSelect { get; set; }
        [DispId(32)] public virtual extern uint SelectBackColor { get; set; }
        [DispId(33)] public virtual extern uint SelectForeColor { get; set; }
        [DispId(34)] public virtual extern enumSelect SelectType { get; set; }
        [DispId(35)] public virtual extern enumBorder LevelBorder { get; set; }
        [DispId(36)] public virtual extern string PrintTitle { get; set; }
        [DispId(37)] public virtual extern string PrintSubTitle { get; set; }
        [DispId(38)] public virtual extern enumAlign PrintTitleAlign { get; set; }
        [DispId(39)] public virtual extern short PageXOffset { get; set; }
        [DispId(40)] public virtual extern short PageYOffset { get; set; }
        [DispId(41)] public virtual extern stdole.StdFont PrintFont { get; set; }
        [DispId(42)] public virtual extern uint PrintBackColor { get; set; }
        [DispId(43)] public virtual extern short PrintXSize { get; set; }
        [DispId(44)] public virtual extern short PrintYSize { get; set; }
        /// <summary>
        /// The event accessors are also supplied by the runtime. Adding a handler hooks a
        /// connection-point sink to the control, and removing it unhooks that sink.
        /// </summary>
        public virtual extern event _DYearEvents_ClickEventHandler Click;
        public virtual extern event _DYearEvents_DblClickEventHandler DblClick;
        public virtual extern event _DYearEvents_MouseDownEventHandler MouseDown;
        public virtual extern event _DYearEvents_MouseMoveEventHandler MouseMove;
        public virtual extern event _DYearEvents_MouseUpEventHandler MouseUp;
        public virtual extern event _DYearEvents_KeyDownEventHandler KeyDown;
        public virtual extern event _DYearEvents_KeyPressEventHandler KeyPress;
        public virtual extern event _DYearEvents_KeyUpEventHandler KeyUp;
        public virtual extern event _DYearEvents_DateChangeEventHandler DateChange;
        public virtual extern event _DYearEvents_PrePrintEventHandler PrePrint;
        public virtual extern event _DYearEvents_DateSelectEventHandler DateSelect;

        /// <summary>
        /// Method DispIds 45 to 64 follow the same numbering as in _DYear, and each one is invoked
        /// by its id.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(45)]
        public virtual extern void ClearDays();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(46)]
        public virtual extern void LastDay();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern void LastMonth();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern void LastYear();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(49)]
        public virtual extern void NextDay();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern void NextMonth();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void NextYear();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(52)]
        public virtual extern void Today();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        public virtual extern short FindDay(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        public virtual extern short FindMonth(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern short FindYear(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        public virtual extern bool PrintCalendar();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        public virtual extern void AbortPrint();

        /// <summary>
        /// The same get_/set_ pairing as on _DYear. Both halves keep DispId 58 so that they address
        /// one parameterized property.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(58)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint get_DayTextColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(58)]
        public virtual extern void set_DayTextColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        /// <summary>
        /// Still hidden through FHidden, as on the interface, but callable through the class as
        /// well.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint get_DayColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void set_DayColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern short get_DayFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(TypeLibFuncFlags.FHidden)]
        public virtual extern void set_DayFont(short nMonth, short nDay, short p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(61)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint get_DateBackColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(61)]
        public virtual extern void set_DateBackColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(62)]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint get_DateForeColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(62)]
        public virtual extern void set_DateForeColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(63)]
        public virtual extern short get_DateFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(63)]
        public virtual extern void set_DateFont(short nMonth, short nDay, short p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        public virtual extern bool get_DateSelected(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        public virtual extern void set_DateSelected(short nMonth, short nDay, bool p2);

        /// <summary>
        /// Stock About box, DispId -552, the same as on the interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
    }

    /// <summary>
    /// Values count from 0 in declaration order: AlignLeft is 0, AlignRight is 1 and AlignCenter is
    /// 2. Both TitleAlign and PrintTitleAlign use this type.
    /// </summary>
    public enum enumAlign {

        AlignLeft,

        AlignRight,

        AlignCenter,

        /// <summary>
        /// enumLeftAlign is a second name for 0, not a new value. Enum.ToString on 0 may return
        /// either name, so compare values rather than names.
        /// </summary>
        enumLeftAlign = AlignLeft,
    }

    /// <summary>
    /// The values run from BorderRegular at 0 to BorderLoweredThin at 5. BorderType, InsetBorder
    /// and LevelBorder all take this type.
    /// </summary>
    public enum enumBorder {

        BorderRegular,

        BorderNone,

        BorderRaised,

        BorderLowered,

        BorderRaisedThin,

        BorderLoweredThin,

        /// <summary>
        /// enumFlat is an alias for 0, the same value as BorderRegular, so it adds no seventh
        /// border style.
        /// </summary>
        enumFlat = BorderRegular,
    }

    /// <summary>
    /// This type is separate from enumBorder, although their first four values line up. Casting
    /// enumBorder.BorderRaised (2) gives dbRaised (2), but BorderRaisedThin (4) has no name here.
    /// </summary>
    public enum enumDateBorder {

        dbRegular,

        dbNone,

        dbRaised,

        dbLowered,
    }

    /// <summary>
    /// Display_3x4 is 0 and each following name adds one, up to Display_1x3 at 6.
    /// </summary>
    public enum enumDisplay {

        Display_3x4,

        Display_2x6,

        Display_2x3,

        Display_1x6,

        Display_2x2,

        Display_1x4,

        Display_1x3,

        /// <summary>
        /// enumDisplayStyle is an alias for 6, the value of Display_1x3, not for 0.
        /// </summary>
        enumDisplayStyle = Display_1x3,
    }

    /// <summary>
    /// DaySunday is 0 through DaySaturday at 6, the same numbering as System.DayOfWeek. So
    /// (enumFirstDay)DayOfWeek.Monday gives DayMonday.
    /// </summary>
    public enum enumFirstDay {

        DaySunday,

        DayMonday,

        DayTuesday,

        DayWednesday,

        DayThursday,

        DayFriday,

        DaySaturday,
    }

    /// <summary>
    /// LevelNone is 0, LevelTitle is 1 and LevelHeader is 2. LevelDepth takes this type.
    /// </summary>
    public enum enumLevel {

        LevelNone,

        LevelTitle,

        LevelHeader,

        /// <summary>
        /// enumLevelStyle is an alias for 1, the value of LevelTitle, and not a fourth level.
        /// </summary>
        enumLevelStyle = LevelTitle,
    }

    /// <summary>
    /// SelectRegular is 0 through SelectLowered at 3. SelectType takes this type.
    /// </summary>
    public enum enumSelect {

        SelectRegular,

        SelectFlat,

        SelectRaised,

        SelectLowered,
    }
}
