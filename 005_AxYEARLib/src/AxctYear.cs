#pragma warning disable 1591

using System.Windows.Forms;

namespace AxYEARLib {
    
    
    /// <summary>
    /// DefaultEvent makes DateChange the event the designer picks when the control is
    /// double-clicked, and DesignTimeVisible lets the control appear on design surfaces. Clsid
    /// carries the same CLSID that the constructor passes to AxHost, so the two must be changed
    /// together.
    /// </summary>
    [System.ComponentModel.DefaultEventAttribute("DateChange")]
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{8d2028e6-5f38-11d5-a85e-0080c8dfc881}")]
    public class AxctYear : AxHost {
        /// <summary>
        /// Typed reference to the hosted COM object's dispatch interface, set only by
        /// AttachInterfaces. It stays null until that succeeds, and every public property and
        /// method tests it before use.
        /// </summary>
        private YEARLib._DYear ocx;
        
        /// <summary>
        /// Sink object that CreateSink builds with this control and registers with the COM object's
        /// connection point. The field keeps it referenced while the connection exists.
        /// </summary>
        private AxctYearEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Connection handle returned when the sink is attached. DetachSink calls Disconnect on it,
        /// and it stays null if CreateSink fails before assigning it.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Backing delegates for the events declared further down. Each event's add and remove
        /// accessors combine into or remove from its field, and the matching RaiseOn method invokes
        /// it. A null field means no handler is attached.
        /// </summary>
        private System.EventHandler DateSelectEvent;
        /// <summary>
        /// PrePrint, DateChange and the key and mouse events use delegate types with their own
        /// argument classes, while DateSelect, DblClick and ClickEvent use plain EventHandler with
        /// EventArgs.
        /// </summary>
        private _DYearEvents_PrePrintEventHandler PrePrintEvent;
        private _DYearEvents_DateChangeEventHandler DateChangeEvent;
        /// <summary>
        /// The field name appends Event to an event name that already ends in Event, so KeyUpEvent
        /// is stored in KeyUpEventEvent. Renaming an event means renaming its field, its accessors'
        /// references and its RaiseOn method together.
        /// </summary>
        private _DYearEvents_KeyUpEventHandler KeyUpEventEvent;
        private _DYearEvents_KeyPressEventHandler KeyPressEventEvent;
        private _DYearEvents_KeyDownEventHandler KeyDownEventEvent;
        private _DYearEvents_MouseUpEventHandler MouseUpEventEvent;
        private _DYearEvents_MouseMoveEventHandler MouseMoveEventEvent;
        private _DYearEvents_MouseDownEventHandler MouseDownEventEvent;
        private System.EventHandler DblClickEvent;
        private System.EventHandler ClickEventEvent;
        
        /// <summary>
        /// Passes the control's CLSID to AxHost, which uses it to create the COM object. Nothing
        /// else is set up here; the interface and the event sink are attached later through the
        /// overrides at the end of the class.
        /// </summary>
        public AxctYear() : 
                base("8d2028e6-5f38-11d5-a85e-0080c8dfc881") {
            // Registers AboutBox with AxHost, so the About action AxHost offers calls the hosted
            // control's own about box. Like the other forwarding methods, AboutBox throws if the
            // COM object is not attached yet.
            this.SetAboutBoxDelegate(new AboutBoxDelegate(this.AboutBox));
        }
        
        /// <summary>
        /// One of four properties that override Control members. DispId -501 is the OLE standard
        /// dispatch id for the back color. Browsable keeps it in the property grid, and Hidden
        /// stops the designer from writing code for it.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-501)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color BackColor {
            // Reads from the COM object only when it is attached and PropsValid reports that its
            // properties can be read. Otherwise, for example in the constructor where ocx is still
            // null, the value stored in the base Control is returned.
            get {
                if ((this.ocx != null && this.PropsValid())) {
                    // The COM side holds an OLE color number, which GetColorFromOleColor turns
                    // into a Color. OLE colors keep red in the low byte, so the number 255 becomes
                    // pure red.
                    return GetColorFromOleColor(this.ocx.BackColor);
                }
                return base.BackColor;
            }
            set {
                // The base value is set first and in every case. A color chosen before the COM
                // object exists is therefore still kept by the Control and read back through the
                // getter's fallback.
                base.BackColor = value;
                // Unlike the properties without a fallback, this setter skips the COM call when
                // ocx is null instead of throwing.
                if ((this.ocx != null)) {
                    // GetOleColorFromColor produces the OLE number the COM property expects; pure
                    // blue, for example, becomes 0x00FF0000.
                    this.ocx.BackColor = GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        /// Same pattern as BackColor under the OLE standard foreground id -513. Reads fall back to
        /// the base Control while ocx is null or PropsValid is false. Writes always update the base
        /// and reach the COM object only if it is attached.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-513)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public override System.Drawing.Color ForeColor {
            get {
                if ((this.ocx != null && this.PropsValid())) {
                    return GetColorFromOleColor(this.ocx.ForeColor);
                }
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
                if ((this.ocx != null)) {
                    this.ocx.ForeColor = GetOleColorFromColor(value);
                }
            }
        }
        
        /// <summary>
        /// Font follows the same fallback rule under the standard font id -512. The COM side holds
        /// an OLE font object rather than a System.Drawing.Font, hence the stdole.StdFont alias.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-512)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdFont")]
        public override System.Drawing.Font Font {
            get {
                if ((this.ocx != null && this.PropsValid())) {
                    // GetFontFromIFont converts the COM font into a System.Drawing.Font on each
                    // read.
                    return GetFontFromIFont(this.ocx.Font);
                }
                return base.Font;
            }
            set {
                base.Font = value;
                if ((this.ocx != null)) {
                    // GetIFontFromFont returns object while the interop property is typed
                    // stdole.StdFont, so the result is cast to that type before assignment.
                    this.ocx.Font = ((stdole.StdFont)(GetIFontFromFont(value)));
                }
            }
        }
        
        /// <summary>
        /// Enabled uses the standard id -514 and the same split as the colors. The getter asks the
        /// COM object only when it is attached and PropsValid holds. The setter updates the base
        /// Control first, then the COM object if present, so both agree once it exists.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(true)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-514)]
        public override bool Enabled {
            get {
                if ((this.ocx != null && this.PropsValid())) {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set {
                base.Enabled = value;
                if ((this.ocx != null)) {
                    this.ocx.Enabled = value;
                }
            }
        }
        
        /// <summary>
        /// From here on, properties have no base fallback. Reading or writing any of them while ocx
        /// is null throws InvalidActiveXStateException, naming the property and whether it was a
        /// get or a set. BorderStyle carries the standard id -504 but is not a Control override.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-504)]
        public virtual short BorderStyle {
            get {
                if ((this.ocx == null)) {
                    // The exception carries the property name and PropertyGet, so callers can tell
                    // which access failed. Any code that reaches these properties before
                    // AttachInterfaces has stored the interface will hit it.
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderStyle;
            }
            set {
                if ((this.ocx == null)) {
                    // The setter is guarded the same way with PropertySet. No value is kept on the
                    // .NET side for later, so a value written while ocx is null is lost along with
                    // the exception.
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderStyle = value;
            }
        }
        
        /// <summary>
        /// Browsable(false) keeps the window handle out of the property grid. The property uses the
        /// standard id -515, returns the COM control's handle as an int, and forwards a caller's
        /// value unchanged.
        /// </summary>
        [System.ComponentModel.BrowsableAttribute(false)]
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(-515)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.Int32")]
        public virtual int hWnd {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("hWnd", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.hWnd;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("hWnd", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.hWnd = value;
            }
        }
        
        /// <summary>
        /// Day, Month and Year are 16-bit values read and written straight through to the COM
        /// object with no range checking here. Rejecting, say, a Month of 13 is left to the COM
        /// side.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual short Day {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Day", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Day;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Day", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Day = value;
            }
        }
        
        /// <summary>
        /// Dispatch id 2; like Day, the short goes to the COM object untouched.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual short Month {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Month", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Month;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Month", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Month = value;
            }
        }
        
        /// <summary>
        /// Year uses dispatch id 3. As a short it cannot exceed 32767, a limit set by this
        /// declaration whatever the COM object accepts.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual short Year {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Year", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Year;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Year", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Year = value;
            }
        }
        
        /// <summary>
        /// StartMonth and StartYear forward like Month and Year under ids 4 and 5. This class does
        /// not relate them to Day, Month or Year; any link between them lives in the COM object.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual short StartMonth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StartMonth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StartMonth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StartMonth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StartMonth = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual short StartYear {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StartYear", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.StartYear;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("StartYear", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.StartYear = value;
            }
        }
        
        /// <summary>
        /// The first color property without a base fallback. The getter converts the COM object's
        /// OLE color with GetColorFromOleColor and skips the PropsValid check that BackColor makes,
        /// so it reads the COM value directly whenever ocx is set.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color BorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.BorderColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // For a plain RGB Color, the OLE number packs blue, green and red from high byte
                // to low, and alpha is dropped. Color.FromArgb(0, 128, 255) is therefore sent as
                // 0x00FF8000.
                this.ocx.BorderColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// FirstDay is typed with an enum from the COM type library, so values pass through as that
        /// enum with no conversion.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual YEARLib.enumFirstDay FirstDay {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FirstDay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FirstDay;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FirstDay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FirstDay = value;
            }
        }
        
        /// <summary>
        /// DayHeader passes a string in both directions unchanged. A null or oddly formatted string
        /// is handed to the COM object as is.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual string DayHeader {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayHeader", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DayHeader;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayHeader", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DayHeader = value;
            }
        }
        
        /// <summary>
        /// TitleAlign uses the enumAlign type that PrintTitleAlign also uses, so the same values
        /// apply to both.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual YEARLib.enumAlign TitleAlign {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleAlign", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TitleAlign;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleAlign", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TitleAlign = value;
            }
        }
        
        /// <summary>
        /// MonthNames is a single string, not an array. It goes to the COM object as given, so the
        /// layout of the names inside it is defined there.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual string MonthNames {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MonthNames", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MonthNames;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MonthNames", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MonthNames = value;
            }
        }
        
        /// <summary>
        /// WeekendColor converts like BorderColor: OLE number to Color on read, Color to OLE number
        /// on write, with no base fallback.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color WeekendColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WeekendColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.WeekendColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WeekendColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WeekendColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// DisplayType forwards an enumDisplay value in both directions without conversion.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        public virtual YEARLib.enumDisplay DisplayType {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisplayType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayType;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisplayType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayType = value;
            }
        }
        
        /// <summary>
        /// TitleColor uses the same OLE color conversion as the other Color properties, under
        /// dispatch id 13.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color TitleColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.TitleColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TitleColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// BorderType shares the enumBorder type with InsetBorder and LevelBorder further down.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual YEARLib.enumBorder BorderType {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderType;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderType = value;
            }
        }
        
        /// <summary>
        /// Date is an int, unlike the short Day, Month and Year, and FindYear, FindMonth and
        /// FindDay take the same int type. This class does no conversion between that int and
        /// DateTime.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual int Date {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Date", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Date;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Date", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Date = value;
            }
        }
        
        /// <summary>
        /// TitleFont converts fonts like Font but has no fallback, so a read while ocx is null
        /// throws instead of returning the base font.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdFont")]
        public virtual System.Drawing.Font TitleFont {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleFont", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetFontFromIFont(this.ocx.TitleFont);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TitleFont", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Same cast as in Font's setter, because the interop property is typed StdFont.
                this.ocx.TitleFont = ((stdole.StdFont)(GetIFontFromFont(value)));
            }
        }
        
        /// <summary>
        /// ReverseDisplay is a bool forwarded in both directions without change.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        public virtual bool ReverseDisplay {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReverseDisplay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ReverseDisplay;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ReverseDisplay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ReverseDisplay = value;
            }
        }
        
        /// <summary>
        /// DateXSize and DateYSize are shorts passed through unchanged; this class attaches no unit
        /// to them.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        public virtual short DateXSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateXSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DateXSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateXSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateXSize = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        public virtual short DateYSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateYSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DateYSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateYSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateYSize = value;
            }
        }
        
        /// <summary>
        /// DateBorder uses its own enumDateBorder type, distinct from the enumBorder used by
        /// BorderType.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        public virtual YEARLib.enumDateBorder DateBorder {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateBorder", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DateBorder;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateBorder", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateBorder = value;
            }
        }
        
        /// <summary>
        /// DayFont1 and DayFont2 are two separate font properties, each converted between
        /// System.Drawing.Font and stdole.StdFont on every read and write.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdFont")]
        public virtual System.Drawing.Font DayFont1 {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayFont1", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetFontFromIFont(this.ocx.DayFont1);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayFont1", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DayFont1 = ((stdole.StdFont)(GetIFontFromFont(value)));
            }
        }
        
        /// <summary>
        /// Dispatch id 22; handled exactly like DayFont1.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdFont")]
        public virtual System.Drawing.Font DayFont2 {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayFont2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetFontFromIFont(this.ocx.DayFont2);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DayFont2", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DayFont2 = ((stdole.StdFont)(GetIFontFromFont(value)));
            }
        }
        
        /// <summary>
        /// DateOffset is a short forwarded without any check.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        public virtual short DateOffset {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateOffset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DateOffset;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DateOffset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DateOffset = value;
            }
        }
        
        /// <summary>
        /// InsetWidth and DisplayInset are forwarded as given; in this class, setting one does not
        /// touch the other.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        public virtual short InsetWidth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InsetWidth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InsetWidth = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(25)]
        public virtual bool DisplayInset {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisplayInset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DisplayInset;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisplayInset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisplayInset = value;
            }
        }
        
        /// <summary>
        /// InsetBackColor converts colors like BorderColor, under dispatch id 26.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(26)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color InsetBackColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.InsetBackColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InsetBackColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// InsetBorder uses enumBorder, the same type as BorderType.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(27)]
        public virtual YEARLib.enumBorder InsetBorder {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetBorder", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.InsetBorder;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("InsetBorder", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.InsetBorder = value;
            }
        }
        
        /// <summary>
        /// LevelDepth uses enumLevel. LevelOffset, LevelColor and LevelBorder follow with their own
        /// ids 29, 30 and 35.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(28)]
        public virtual YEARLib.enumLevel LevelDepth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelDepth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LevelDepth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelDepth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LevelDepth = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(29)]
        public virtual short LevelOffset {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelOffset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LevelOffset;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelOffset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LevelOffset = value;
            }
        }
        
        /// <summary>
        /// LevelColor goes through the OLE color conversion like the other Color properties.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(30)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color LevelColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.LevelColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LevelColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// MultiSelect is a bool passed through. The selected flag for a given month and day is
        /// reached through set_DateSelected and get_DateSelected further down.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(31)]
        public virtual bool MultiSelect {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MultiSelect", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MultiSelect;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MultiSelect", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MultiSelect = value;
            }
        }
        
        /// <summary>
        /// SelectBackColor and SelectForeColor convert colors in the same way as the other Color
        /// properties.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color SelectBackColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.SelectBackColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectBackColor = GetOleColorFromColor(value);
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(33)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color SelectForeColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectForeColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.SelectForeColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectForeColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectForeColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// SelectType forwards an enumSelect value unchanged.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(34)]
        public virtual YEARLib.enumSelect SelectType {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectType", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelectType;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectType", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectType = value;
            }
        }
        
        /// <summary>
        /// LevelBorder, dispatch id 35, uses enumBorder like BorderType and InsetBorder.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(35)]
        public virtual YEARLib.enumBorder LevelBorder {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelBorder", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LevelBorder;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LevelBorder", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LevelBorder = value;
            }
        }
        
        /// <summary>
        /// PrintTitle and PrintSubTitle are strings passed through unchanged.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        public virtual string PrintTitle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintTitle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintTitle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintTitle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintTitle = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(37)]
        public virtual string PrintSubTitle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintSubTitle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintSubTitle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintSubTitle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintSubTitle = value;
            }
        }
        
        /// <summary>
        /// PrintTitleAlign shares the enumAlign type with TitleAlign.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(38)]
        public virtual YEARLib.enumAlign PrintTitleAlign {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintTitleAlign", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintTitleAlign;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintTitleAlign", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintTitleAlign = value;
            }
        }
        
        /// <summary>
        /// PageXOffset and PageYOffset are shorts, so values outside -32768 to 32767 cannot be
        /// expressed through this class.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(39)]
        public virtual short PageXOffset {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PageXOffset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PageXOffset;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PageXOffset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PageXOffset = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(40)]
        public virtual short PageYOffset {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PageYOffset", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PageYOffset;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PageYOffset", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PageYOffset = value;
            }
        }
        
        /// <summary>
        /// PrintFont converts between Font and StdFont like TitleFont, with no fallback.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(41)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("stdole.StdFont")]
        public virtual System.Drawing.Font PrintFont {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintFont", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetFontFromIFont(this.ocx.PrintFont);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintFont", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintFont = ((stdole.StdFont)(GetIFontFromFont(value)));
            }
        }
        
        /// <summary>
        /// PrintBackColor converts OLE colors under dispatch id 42.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(42)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color PrintBackColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return GetColorFromOleColor(this.ocx.PrintBackColor);
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintBackColor = GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// PrintXSize and PrintYSize, ids 43 and 44, are the last properties; both are shorts
        /// passed through unchanged.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(43)]
        public virtual short PrintXSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintXSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintXSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintXSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintXSize = value;
            }
        }
        
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.DispIdAttribute(44)]
        public virtual short PrintYSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintYSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PrintYSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PrintYSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PrintYSize = value;
            }
        }

        
        /// <summary>
        /// Uses explicit accessors so handlers are stored in DateSelectEvent, the field that
        /// RaiseOnDateSelect reads. Synchronized makes each accessor lock on this control instance,
        /// so adds and removes from different threads do not overwrite each other's updates.
        /// </summary>
        public event System.EventHandler DateSelect
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                // Delegate.Combine with a null field returns the new handler alone. Adding the
                // same handler twice keeps both copies, so it then runs twice per event.
                this.DateSelectEvent = (System.EventHandler)System.Delegate.Combine(this.DateSelectEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Delegate.Remove takes out the last matching occurrence and returns the field
                // unchanged if the handler was never added. Removing the only handler leaves the
                // field null.
                this.DateSelectEvent = (System.EventHandler)System.Delegate.Remove(this.DateSelectEvent, value);
            }
        }
        
        /// <summary>
        /// PrePrint hands a _DYearEvents_PrePrintEvent argument object to its handlers. Its add and
        /// remove work like DateSelect's.
        /// </summary>
        public event _DYearEvents_PrePrintEventHandler PrePrint
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.PrePrintEvent = (_DYearEvents_PrePrintEventHandler)System.Delegate.Combine(this.PrePrintEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.PrePrintEvent = (_DYearEvents_PrePrintEventHandler)System.Delegate.Remove(this.PrePrintEvent, value);
            }
        }
        
        /// <summary>
        /// DateChange is the class's default event through the DefaultEvent attribute; its storage
        /// and locking match DateSelect.
        /// </summary>
        public event _DYearEvents_DateChangeEventHandler DateChange
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.DateChangeEvent = (_DYearEvents_DateChangeEventHandler)System.Delegate.Combine(this.DateChangeEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.DateChangeEvent = (_DYearEvents_DateChangeEventHandler)System.Delegate.Remove(this.DateChangeEvent, value);
            }
        }
        
        /// <summary>
        /// Named KeyUpEvent rather than KeyUp, so it is a separate event from the KeyUp inherited
        /// from Control. Handlers on the inherited event are not called by RaiseOnKeyUpEvent.
        /// </summary>
        public event _DYearEvents_KeyUpEventHandler KeyUpEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.KeyUpEventEvent = (_DYearEvents_KeyUpEventHandler)System.Delegate.Combine(this.KeyUpEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.KeyUpEventEvent = (_DYearEvents_KeyUpEventHandler)System.Delegate.Remove(this.KeyUpEventEvent, value);
            }
        }
        
        /// <summary>
        /// KeyPressEvent follows the same naming and is likewise separate from Control.KeyPress.
        /// </summary>
        public event _DYearEvents_KeyPressEventHandler KeyPressEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.KeyPressEventEvent = (_DYearEvents_KeyPressEventHandler)System.Delegate.Combine(this.KeyPressEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.KeyPressEventEvent = (_DYearEvents_KeyPressEventHandler)System.Delegate.Remove(this.KeyPressEventEvent, value);
            }
        }
        
        /// <summary>
        /// KeyDownEvent is separate from Control.KeyDown; only RaiseOnKeyDownEvent invokes it.
        /// </summary>
        public event _DYearEvents_KeyDownEventHandler KeyDownEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.KeyDownEventEvent = (_DYearEvents_KeyDownEventHandler)System.Delegate.Combine(this.KeyDownEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.KeyDownEventEvent = (_DYearEvents_KeyDownEventHandler)System.Delegate.Remove(this.KeyDownEventEvent, value);
            }
        }
        
        /// <summary>
        /// MouseUpEvent, MouseMoveEvent and MouseDownEvent each carry their own argument type and
        /// are separate from Control's MouseUp, MouseMove and MouseDown.
        /// </summary>
        public event _DYearEvents_MouseUpEventHandler MouseUpEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.MouseUpEventEvent = (_DYearEvents_MouseUpEventHandler)System.Delegate.Combine(this.MouseUpEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.MouseUpEventEvent = (_DYearEvents_MouseUpEventHandler)System.Delegate.Remove(this.MouseUpEventEvent, value);
            }
        }
        
        public event _DYearEvents_MouseMoveEventHandler MouseMoveEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.MouseMoveEventEvent = (_DYearEvents_MouseMoveEventHandler)System.Delegate.Combine(this.MouseMoveEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.MouseMoveEventEvent = (_DYearEvents_MouseMoveEventHandler)System.Delegate.Remove(this.MouseMoveEventEvent, value);
            }
        }
        
        public event _DYearEvents_MouseDownEventHandler MouseDownEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.MouseDownEventEvent = (_DYearEvents_MouseDownEventHandler)System.Delegate.Combine(this.MouseDownEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.MouseDownEventEvent = (_DYearEvents_MouseDownEventHandler)System.Delegate.Remove(this.MouseDownEventEvent, value);
            }
        }
        
        /// <summary>
        /// DblClick uses plain EventHandler. Control's own double-click event is named DoubleClick,
        /// so this is a separate event as well.
        /// </summary>
        public event System.EventHandler DblClick
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.DblClickEvent = (System.EventHandler)System.Delegate.Combine(this.DblClickEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.DblClickEvent = (System.EventHandler)System.Delegate.Remove(this.DblClickEvent, value);
            }
        }
        
        /// <summary>
        /// ClickEvent is separate from Control.Click; only RaiseOnClickEvent invokes it.
        /// </summary>
        public event System.EventHandler ClickEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.ClickEventEvent = (System.EventHandler)System.Delegate.Combine(this.ClickEventEvent, value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.ClickEventEvent = (System.EventHandler)System.Delegate.Remove(this.ClickEventEvent, value);
            }
        }
        
        /// <summary>
        /// Forwards to the COM object's about box. The constructor registers this method with
        /// AxHost, so a null ocx when AxHost calls it raises InvalidActiveXStateException with
        /// MethodInvoke.
        /// </summary>
        public virtual void AboutBox() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("AboutBox", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AboutBox();
        }
        
        /// <summary>
        /// The set_ and get_ methods below take a month and a day as index arguments; in each
        /// setter, param0 is the value written. Here param0 is the bool stored for nMonth and nDay.
        /// </summary>
        public virtual void set_DateSelected(short nMonth, short nDay, bool param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DateSelected", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DateSelected(nMonth, nDay, param0);
        }
        
        /// <summary>
        /// Returns the bool for the given month and day. It takes no year argument, only month and
        /// day.
        /// </summary>
        public virtual bool get_DateSelected(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DateSelected", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_DateSelected(nMonth, nDay);
        }
        
        /// <summary>
        /// set_DateFont and get_DateFont move a short, not a Font, so no StdFont conversion
        /// happens. The meaning of the number is defined by the COM object.
        /// </summary>
        public virtual void set_DateFont(short nMonth, short nDay, short param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DateFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DateFont(nMonth, nDay, param0);
        }
        
        public virtual short get_DateFont(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DateFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_DateFont(nMonth, nDay);
        }
        
        /// <summary>
        /// The setter takes a raw OLE color number as a uint, while get_DateForeColor returns a
        /// Color. To write a Color, callers convert it first; for example,
        /// (uint)ColorTranslator.ToOle(Color.Red) is 255.
        /// </summary>
        public virtual void set_DateForeColor(short nMonth, short nDay, uint param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DateForeColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DateForeColor(nMonth, nDay, param0);
        }
        
        /// <summary>
        /// Converts the OLE number from the COM object back to a Color, so a stored 255 comes back
        /// as red.
        /// </summary>
        public virtual System.Drawing.Color get_DateForeColor(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DateForeColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.get_DateForeColor(nMonth, nDay));
        }
        
        /// <summary>
        /// Like set_DateForeColor, it takes a uint OLE color and does no conversion here.
        /// </summary>
        public virtual void set_DateBackColor(short nMonth, short nDay, uint param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DateBackColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DateBackColor(nMonth, nDay, param0);
        }
        
        /// <summary>
        /// Converts with GetColorFromOleColor, as get_DateForeColor does.
        /// </summary>
        public virtual System.Drawing.Color get_DateBackColor(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DateBackColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.get_DateBackColor(nMonth, nDay));
        }
        
        /// <summary>
        /// Like DateFont, set_DayFont and get_DayFont move a short code per month and day rather
        /// than a Font.
        /// </summary>
        public virtual void set_DayFont(short nMonth, short nDay, short param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DayFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DayFont(nMonth, nDay, param0);
        }
        
        public virtual short get_DayFont(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DayFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.get_DayFont(nMonth, nDay);
        }
        
        /// <summary>
        /// set_DayColor takes a raw uint OLE color, while its getter returns a converted Color.
        /// </summary>
        public virtual void set_DayColor(short nMonth, short nDay, uint param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DayColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DayColor(nMonth, nDay, param0);
        }
        
        public virtual System.Drawing.Color get_DayColor(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DayColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.get_DayColor(nMonth, nDay));
        }
        
        /// <summary>
        /// set_DayTextColor follows the same uint-in, Color-out split as set_DayColor.
        /// </summary>
        public virtual void set_DayTextColor(short nMonth, short nDay, uint param0) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("set_DayTextColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_DayTextColor(nMonth, nDay, param0);
        }
        
        public virtual System.Drawing.Color get_DayTextColor(short nMonth, short nDay) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("get_DayTextColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return GetColorFromOleColor(this.ocx.get_DayTextColor(nMonth, nDay));
        }
        
        /// <summary>
        /// Forwards with no arguments. Like every method here, it throws
        /// InvalidActiveXStateException with MethodInvoke when ocx is null.
        /// </summary>
        public virtual void AbortPrint() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("AbortPrint", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.AbortPrint();
        }
        
        /// <summary>
        /// Returns the COM object's bool result unchanged; this class does not inspect it.
        /// </summary>
        public virtual bool PrintCalendar() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PrintCalendar", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PrintCalendar();
        }
        
        /// <summary>
        /// FindYear, FindMonth and FindDay each take an int of the same type as Date and return a
        /// short. The work is done inside the COM object.
        /// </summary>
        public virtual short FindYear(int nDate) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FindYear", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FindYear(nDate);
        }
        
        public virtual short FindMonth(int nDate) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FindMonth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FindMonth(nDate);
        }
        
        public virtual short FindDay(int nDate) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FindDay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.FindDay(nDate);
        }
        
        /// <summary>
        /// Today and the NextYear, NextMonth, NextDay, LastYear, LastMonth and LastDay methods take
        /// no arguments and return nothing. Any change they cause is seen only by rereading
        /// properties such as Date, or through DateChange if the COM object raises it.
        /// </summary>
        public virtual void Today() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Today", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Today();
        }
        
        public virtual void NextYear() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("NextYear", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.NextYear();
        }
        
        public virtual void NextMonth() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("NextMonth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.NextMonth();
        }
        
        public virtual void NextDay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("NextDay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.NextDay();
        }
        
        public virtual void LastYear() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LastYear", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LastYear();
        }
        
        public virtual void LastMonth() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LastMonth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LastMonth();
        }
        
        public virtual void LastDay() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LastDay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LastDay();
        }
        
        /// <summary>
        /// Forwards with no arguments and no return value, guarded by the same null check.
        /// </summary>
        public virtual void ClearDays() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ClearDays", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearDays();
        }
        
        /// <summary>
        /// Called by AxHost to hook up events. The multicaster is created first because
        /// ConnectionPointCookie needs the sink object; the cookie then connects it to the
        /// _DYearEvents connection point of ocx. Any exception is swallowed, so if ocx is null or
        /// the connection fails, the control still works but no COM events reach the handlers.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxctYearEventMulticaster(this);
                // The cookie must be kept because DetachSink needs it to disconnect. If this line
                // throws, cookie keeps its previous value while eventMulticaster already holds the
                // new sink.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(YEARLib._DYearEvents));
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Called by AxHost to unhook events. A null cookie, left by a failed CreateSink, throws
        /// NullReferenceException here, and the empty catch swallows it along with any COM error.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception ) {
            }
        }
        
        /// <summary>
        /// Called by AxHost once the COM object exists. GetOcx returns it as object, and the cast
        /// to YEARLib._DYear gives the typed interface that every member uses. If the cast fails,
        /// the exception is swallowed and ocx keeps its previous value, null on the first attach,
        /// so later member access throws InvalidActiveXStateException instead of failing here.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((YEARLib._DYear)(this.GetOcx()));
            }
            catch (System.Exception ) {
            }
        }

        /// <summary>
        /// The RaiseOn methods are internal, so code elsewhere in this assembly can fire the
        /// events. Each one checks for handlers first, because invoking a null delegate would throw
        /// NullReferenceException.
        /// </summary>
        internal void RaiseOnDateSelect(object sender, System.EventArgs e)
        {
            // With several handlers, Invoke runs them in the order they were added. An exception
            // from one propagates to the caller and skips the rest.
            if (this.DateSelectEvent != null)
                this.DateSelectEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Passes the sender and the PrePrint argument object through unchanged to every attached
        /// handler.
        /// </summary>
        internal void RaiseOnPrePrint(object sender, _DYearEvents_PrePrintEvent e)
        {
            if (this.PrePrintEvent != null)
                this.PrePrintEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Raises DateChange, the designer's default event, with its own argument type; it does
        /// nothing when no handler is attached.
        /// </summary>
        internal void RaiseOnDateChange(object sender, _DYearEvents_DateChangeEvent e)
        {
            if (this.DateChangeEvent != null)
                this.DateChangeEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Raises only KeyUpEvent handlers; handlers on the inherited Control.KeyUp are not reached
        /// from here.
        /// </summary>
        internal void RaiseOnKeyUpEvent(object sender, _DYearEvents_KeyUpEvent e)
        {
            if (this.KeyUpEventEvent != null)
                this.KeyUpEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Invokes KeyPressEvent handlers with the key-press argument object as received.
        /// </summary>
        internal void RaiseOnKeyPressEvent(object sender, _DYearEvents_KeyPressEvent e)
        {
            if (this.KeyPressEventEvent != null)
                this.KeyPressEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Invokes KeyDownEvent handlers; Control.KeyDown handlers are not part of this delegate.
        /// </summary>
        internal void RaiseOnKeyDownEvent(object sender, _DYearEvents_KeyDownEvent e)
        {
            if (this.KeyDownEventEvent != null)
                this.KeyDownEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Invokes MouseUpEvent handlers with the mouse-up argument object unchanged.
        /// </summary>
        internal void RaiseOnMouseUpEvent(object sender, _DYearEvents_MouseUpEvent e)
        {
            if (this.MouseUpEventEvent != null)
                this.MouseUpEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Invokes MouseMoveEvent handlers. Since it runs once per call, a busy source can call it
        /// many times in quick succession, and each handler runs every time.
        /// </summary>
        internal void RaiseOnMouseMoveEvent(object sender, _DYearEvents_MouseMoveEvent e)
        {
            if (this.MouseMoveEventEvent != null)
                this.MouseMoveEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Invokes MouseDownEvent handlers with the mouse-down argument object unchanged.
        /// </summary>
        internal void RaiseOnMouseDownEvent(object sender, _DYearEvents_MouseDownEvent e)
        {
            if (this.MouseDownEventEvent != null)
                this.MouseDownEventEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// Raises DblClick with plain EventArgs, separate from Control.DoubleClick.
        /// </summary>
        internal void RaiseOnDblClick(object sender, System.EventArgs e)
        {
            if (this.DblClickEvent != null)
                this.DblClickEvent.Invoke(sender, e);
        }
        
        /// <summary>
        /// The last raise method; like the others, it does nothing when no ClickEvent handler is
        /// attached.
        /// </summary>
        internal void RaiseOnClickEvent(object sender, System.EventArgs e)
        {
            if (this.ClickEventEvent != null)
                this.ClickEventEvent.Invoke(sender, e);
        }
    }
}
