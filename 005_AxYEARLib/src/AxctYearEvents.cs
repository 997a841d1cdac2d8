/*
 * Delegates and argument classes for the AxYEARLib wrapper's events that come from the
 * _DYearEvents callbacks. Each delegate takes a sender and one argument object. Each argument
 * class only stores its constructor parameters in fields with the same names and types.
 */
namespace AxYEARLib {
    
    
    /// <summary>
    /// The wrapper's event delegates and their argument classes: each class carries the arguments of
    /// one _DYearEvents callback as public fields, which the multicaster reads back after the raise.
    /// </summary>
    public delegate void _DYearEvents_PrePrintEventHandler(object sender, _DYearEvents_PrePrintEvent e);
    
    /// <summary>
    /// Holds nPaperSize and nOrientation exactly as passed; their values are not interpreted here.
    /// </summary>
    public class _DYearEvents_PrePrintEvent {
        
        /// <summary>
        /// Public and writable, like every field in these classes, so a handler can change it.
        /// </summary>
        public short nPaperSize;
        public short nOrientation;
        
        public _DYearEvents_PrePrintEvent(short nPaperSize, short nOrientation) {
            this.nPaperSize = nPaperSize;
            this.nOrientation = nOrientation;
        }
    }
    
    public delegate void _DYearEvents_DateChangeEventHandler(object sender, _DYearEvents_DateChangeEvent e);
    
    /// <summary>
    /// Holds four short values, stored in the order the constructor takes them: nDOW, nDay, nMonth,
    /// nYear.
    /// </summary>
    public class _DYearEvents_DateChangeEvent {
        
        public short nDOW;
        public short nDay;
        public short nMonth;
        public short nYear;
        
        public _DYearEvents_DateChangeEvent(short nDOW, short nDay, short nMonth, short nYear) {
            this.nDOW = nDOW;
            this.nDay = nDay;
            this.nMonth = nMonth;
            this.nYear = nYear;
        }
    }
    
    public delegate void _DYearEvents_KeyUpEventHandler(object sender, _DYearEvents_KeyUpEvent e);
    
    /// <summary>
    /// Has the same layout as the KeyDown class but is a separate type, so each event has its own
    /// handler signature.
    /// </summary>
    public class _DYearEvents_KeyUpEvent {
        
        public short keyCode;
        public short shift;
        
        public _DYearEvents_KeyUpEvent(short keyCode, short shift) {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }
    
    public delegate void _DYearEvents_KeyPressEventHandler(object sender, _DYearEvents_KeyPressEvent e);
    
    /// <summary>
    /// Carries a single short value, keyAscii.
    /// </summary>
    public class _DYearEvents_KeyPressEvent {
        
        public short keyAscii;
        
        public _DYearEvents_KeyPressEvent(short keyAscii) {
            this.keyAscii = keyAscii;
        }
    }
    
    public delegate void _DYearEvents_KeyDownEventHandler(object sender, _DYearEvents_KeyDownEvent e);
    
    public class _DYearEvents_KeyDownEvent {
        
        public short keyCode;
        public short shift;
        
        public _DYearEvents_KeyDownEvent(short keyCode, short shift) {
            this.keyCode = keyCode;
            this.shift = shift;
        }
    }
    
    public delegate void _DYearEvents_MouseUpEventHandler(object sender, _DYearEvents_MouseUpEvent e);
    
    /// <summary>
    /// button and shift are short while x and y are int, the same split used by the
    /// _DMultiDayEvents mouse delegates.
    /// </summary>
    public class _DYearEvents_MouseUpEvent {
        
        public short button;
        public short shift;
        public int x;
        public int y;
        
        public _DYearEvents_MouseUpEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
    
    public delegate void _DYearEvents_MouseMoveEventHandler(object sender, _DYearEvents_MouseMoveEvent e);
    
    /// <summary>
    /// Has the same fields as the MouseUp and MouseDown classes.
    /// </summary>
    public class _DYearEvents_MouseMoveEvent {
        
        public short button;
        public short shift;
        public int x;
        public int y;
        
        public _DYearEvents_MouseMoveEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
    
    /// <summary>
    /// Like every delegate here, a MouseDown handler receives the sender first and the argument
    /// object second.
    /// </summary>
    public delegate void _DYearEvents_MouseDownEventHandler(object sender, _DYearEvents_MouseDownEvent e);
    
    public class _DYearEvents_MouseDownEvent {
        
        public short button;
        public short shift;
        public int x;
        public int y;
        
        public _DYearEvents_MouseDownEvent(short button, short shift, int x, int y) {
            this.button = button;
            this.shift = shift;
            this.x = x;
            this.y = y;
        }
    }
}
