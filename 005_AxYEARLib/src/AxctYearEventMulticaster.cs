/*
 * Relays the YEARLib._DYearEvents callbacks to the AxctYear control given at construction. Each
 * callback packs its arguments into an event-args object and calls the parent's matching Raise
 * method, with the parent, not this relay, as sender. The key callbacks that take ref arguments
 * copy the value back from the event-args object once the handlers have run.
 */
namespace AxYEARLib
{
    public class AxctYearEventMulticaster:YEARLib._DYearEvents
    {
        /// <summary>
        /// Set once by the constructor and used by every callback without a null check, so a null
        /// parent throws on the first event.
        /// </summary>
        private AxctYear parent;
        public AxctYearEventMulticaster(AxctYear parent)
        {
            this.parent = parent;
        }
        public virtual void DateSelect()
        {
            System.EventArgs e = new System.EventArgs();
            // Passing the parent as sender lets handlers treat the event as coming from the
            // control itself.
            this.parent.RaiseOnDateSelect(this.parent, e);
        }

        public virtual void PrePrint(short nPaperSize, short nOrientation)
        {
            _DYearEvents_PrePrintEvent e = new _DYearEvents_PrePrintEvent(nPaperSize, nOrientation);
            this.parent.RaiseOnPrePrint(this.parent, e);
        }

        public virtual void DateChange(short nDOW, short nDay, short nMonth, short nYear)
        {
            _DYearEvents_DateChangeEvent e = new _DYearEvents_DateChangeEvent(nDOW, nDay, nMonth, nYear);
            this.parent.RaiseOnDateChange(this.parent, e);
        }

        public virtual void KeyUp(ref short keyCode, short shift)
        {
            _DYearEvents_KeyUpEvent e = new _DYearEvents_KeyUpEvent(keyCode, shift);
            this.parent.RaiseOnKeyUpEvent(this.parent, e);
            // This copy-back is what lets a handler change the key: if a handler sets e.keyCode to
            // 0, the caller's keyCode becomes 0. Shift is passed by value, so it is not returned.
            keyCode = e.keyCode;
        }

        public virtual void KeyPress(ref short keyAscii)
        {
            _DYearEvents_KeyPressEvent e = new _DYearEvents_KeyPressEvent(keyAscii);
            this.parent.RaiseOnKeyPressEvent(this.parent, e);
            // Same copy-back as in KeyUp, so a handler's change to e.keyAscii reaches the caller.
            keyAscii = e.keyAscii;
        }

        public virtual void KeyDown(ref short keyCode, short shift)
        {
            _DYearEvents_KeyDownEvent e = new _DYearEvents_KeyDownEvent(keyCode, shift);
            this.parent.RaiseOnKeyDownEvent(this.parent, e);
            keyCode = e.keyCode;
        }

        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            _DYearEvents_MouseUpEvent e = new _DYearEvents_MouseUpEvent(button, shift, x, y);
            // The mouse callbacks have no ref parameters, so nothing flows back to the caller.
            this.parent.RaiseOnMouseUpEvent(this.parent, e);
        }

        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            _DYearEvents_MouseMoveEvent e = new _DYearEvents_MouseMoveEvent(button, shift, x, y);
            this.parent.RaiseOnMouseMoveEvent(this.parent, e);
        }

        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            _DYearEvents_MouseDownEvent e = new _DYearEvents_MouseDownEvent(button, shift, x, y);
            this.parent.RaiseOnMouseDownEvent(this.parent, e);
        }

        public virtual void DblClick()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnDblClick(this.parent, e);
        }

        public virtual void Click()
        {
            System.EventArgs e = new System.EventArgs();
            this.parent.RaiseOnClickEvent(this.parent, e);
        }
    }
}
