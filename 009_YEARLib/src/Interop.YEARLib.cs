using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace YEARLib {

    /// <summary>
    /// Dispatch-only interface: every call goes through IDispatch by DispId, so the DispId values,
    /// not member order or names, must match the control's type library. Flags 4112 mark it hidden
    /// and dispatchable.
    /// </summary>
    [ComImport()]
    [TypeLibType(((short)(4112)))]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("8D2028E4-5F38-11D5-A85E-0080C8DFC881")]
    public interface _DYear {

        /// <summary>
        /// The DispIds 45 to 57 form one consecutive block. Each must equal the one on the matching
        /// extern in ctYearClass.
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

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(53)]
        short FindDay(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(54)]
        short FindMonth(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(55)]
        short FindYear(int nDate);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(56)]
        bool PrintCalendar();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(57)]
        void AbortPrint();

        /// <summary>
        /// The get_ and set_ pairs that share a DispId form one indexed property keyed by month and
        /// day. C# cannot declare a property with arguments, so the accessors appear as SpecialName
        /// methods. Changing one DispId in a pair splits the property.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(((short)(0x40)))]
        [return: ComAliasName("stdole.OLE_COLOR")]
        uint get_DayColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(((short)(0x40)))]
        void set_DayColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(((short)(0x40)))]
        short get_DayFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(((short)(0x40)))]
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

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        bool get_DateSelected(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(64)]
        void set_DateSelected(short nMonth, short nDay, bool p2);

        /// <summary>
        /// DispId -552 is the standard OLE id for showing an About box, so containers can invoke it
        /// without knowing this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        void AboutBox();
    }

    /// <summary>
    /// Outgoing events interface. The control calls into the host by these DispIds, so a handler is
    /// only reached if its DispId matches what the control fires.
    /// </summary>
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(4096)))]
    [Guid("8D2028E5-5F38-11D5-A85E-0080C8DFC881")]
    public interface _DYearEvents {

        /// <summary>
        /// DispIds -600 to -607 are the standard OLE stock event ids for click, double click, key
        /// and mouse events. Containers recognise them by number, not by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-600)]
        void Click();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-601)]
        void DblClick();

        /// <summary>
        /// The x and y values are pixel positions, per the OLE_XPOS_PIXELS and OLE_YPOS_PIXELS
        /// aliases.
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
        /// KeyCode is passed by ref, so a value the handler writes is returned to the control when
        /// the handler finishes.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-602)]
        void KeyDown(ref short KeyCode, short Shift);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-603)]
        void KeyPress(ref short KeyAscii);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-604)]
        void KeyUp(ref short KeyCode, short Shift);

        /// <summary>
        /// Custom events use small positive DispIds 1 to 3, which cannot collide with the negative
        /// stock ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void DateChange(short nDOW, short nDay, short nMonth, short nYear);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(2)]
        void PrePrint(short nPaperSize, short nOrientation);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(3)]
        void DateSelect();
    }

    /// <summary>
    /// These delegates must keep the exact parameter lists, including the by-ref ones, of the
    /// matching _DYearEvents methods. Otherwise the event cannot be bound. TypeLibType 0x10 marks
    /// them hidden, and ComVisible(false) keeps them out of any exported type library.
    /// </summary>
    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_ClickEventHandler();

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_DateChangeEventHandler(short nDOW, short nDay, short nMonth, short nYear);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_DateSelectEventHandler();

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_DblClickEventHandler();

    [ComVisible(false)]
    [TypeLibType(((short)(0x0010)))]
    public delegate void _DYearEvents_KeyDownEventHandler(ref short KeyCode, short Shift);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_KeyPressEventHandler(ref short KeyAscii);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_KeyUpEventHandler(ref short KeyCode, short Shift);

    [ComVisible(false)]
    [TypeLibType(((short)(0x0010)))]
    public delegate void _DYearEvents_MouseDownEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_MouseMoveEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_MouseUpEventHandler(short Button, short Shift, [ComAliasName("stdole.OLE_XPOS_PIXELS")] int x, [ComAliasName("stdole.OLE_YPOS_PIXELS")] int y);

    [TypeLibType(((short)(0x0010)))]
    [ComVisible(false)]
    public delegate void _DYearEvents_PrePrintEventHandler(short nPaperSize, short nOrientation);

    /// <summary>
    /// Creatable coclass wrapper. Instances are created from this Guid, and method calls are
    /// forwarded by the runtime to the COM object. TypeLibType 6 sets the can-create and licensed
    /// flags.
    /// </summary>
    [ComImport()]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(((short)(6)))]
    [Guid("8D2028E6-5F38-11D5-A85E-0080C8DFC881")]
    [ComSourceInterfaces("YEARLib._DYearEvents\0\0")]
    public class ctYearClass : _DYear, ctYear, _DYearEvents_Event
    {

        /// <summary>
        /// Each extern here must carry the same DispId and signature as its _DYear counterpart. The
        /// runtime dispatches by these ids, not through the interface declaration.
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

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(((short)(0x40)))]
        [return: ComAliasName("stdole.OLE_COLOR")]
        public virtual extern uint get_DayColor(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(59), TypeLibFunc(((short)(0x40)))]
        public virtual extern void set_DayColor(short nMonth, short nDay, [ComAliasName("stdole.OLE_COLOR")] uint p2);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(((short)(0x40)))]
        public virtual extern short get_DayFont(short nMonth, short nDay);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), SpecialName]
        [DispId(60), TypeLibFunc(((short)(0x40)))]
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

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(-552)]
        public virtual extern void AboutBox();
    }

    /// <summary>
    /// In each enum, members take implicit values from 0 upward in declaration order, and those
    /// numbers are what the control receives. Inserting or reordering members changes the value
    /// sent for every later member. For example, AlignCenter is 2.
    /// </summary>
    public enum enumAlign {

        AlignLeft,

        AlignRight,

        AlignCenter,
    }

    public enum enumBorder {

        BorderRegular,

        BorderNone,

        BorderRaised,

        BorderLowered,

        BorderRaisedThin,

        BorderLoweredThin,
    }

    public enum enumDateBorder {

        dbRegular,

        dbNone,

        dbRaised,

        dbLowered,
    }

    /// <summary>
    /// Each name gives rows by columns of months. For example, Display_3x4 shows 3 × 4 = 12 months
    /// and Display_2x3 shows 6.
    /// </summary>
    public enum enumDisplay {

        Display_3x4,

        Display_2x6,

        Display_2x3,

        Display_1x6,

        Display_2x2,

        Display_1x4,

        Display_1x3,
    }

    /// <summary>
    /// DaySunday is 0 and DaySaturday is 6, so the value is a day-of-week index starting from
    /// Sunday.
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

    public enum enumLevel {

        LevelNone,

        LevelTitle,

        LevelHeader,
    }

    public enum enumSelect {

        SelectRegular,

        SelectFlat,

        SelectRaised,

        SelectLowered,
    }
}
