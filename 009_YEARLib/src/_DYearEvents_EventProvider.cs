/*
 * Connects .NET event handlers to a COM object's connection point for one event interface. Each
 * add method finds the connection point the first time it is needed, creates a separate sink
 * helper, registers it with Advise, and stores the returned cookie together with the handler. Each
 * remove method finds the first helper holding an equal handler, removes it from the list and
 * unregisters it with that cookie. When the last helper goes, the connection point is released and
 * both fields return to null, so a later add starts over. Every add and remove runs under the same
 * lock on the provider instance.
 */
namespace YEARLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Collections;
    
    internal sealed partial class _DYearEvents_EventProvider : _DYearEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and read only by Init, which asks it for the connection
        /// point; it is not cleared when the last handler is removed, so Init can run again later.
        /// </summary>
        private UCOMIConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per successful add call, in the order they were added. It is null
        /// before the first add and again after the last remove, and every remove method checks for
        /// that null.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// A null value here means there is no live subscription; the add methods check it to
        /// decide whether Init must run first.
        /// </summary>
        private UCOMIConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the event interface and creates an empty helper list.
        /// It must run before any Advise call, which is why each add method calls it while the
        /// connection point is null.
        /// </summary>
        private void Init()
        {
            UCOMIConnectionPoint pCP = null;
			// A Guid built from this fixed 16-byte array names the outgoing interface requested
			// from the container; changing any byte asks for a different connection point.
			Guid guid = new Guid(new byte[] { 229, 40, 0x20, 0x8d, 0x38, 0x5f, 0xd5, 0x11, 0xa8, 0x5e, 0, 0x80, 200, 0xdf, 200, 0x81 });
			// The out parameter returns the connection point object that the add and remove
			// methods later Advise and Unadvise against.
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out pCP);
            this.m_ConnectionPoint = pCP;
            // A new list replaces any earlier null, so the Add call in the add methods cannot run
            // against a missing list.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes one DateSelect handler; the steps are the same in every add method here, and
        /// they differ only in which delegate field of the helper is set.
        /// </summary>
        public void add_DateSelect(_DYearEvents_DateSelectEventHandler handler)
        {
            // Locking the instance makes Init, Advise and the list update happen as one step, so
            // two threads adding at once cannot both run Init or overwrite each other's list
            // entries.
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    // The connection point is found only on first use, or again after a remove
                    // released it.
                    this.Init();
                }
                // A new helper is made for each call, even for the same handler, so adding one
                // delegate twice registers two separate sinks and two cookies.
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                // Advise registers the helper as a sink on the COM connection point and returns a
                // cookie that identifies this one registration.
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                // The cookie is kept on the helper because Unadvise needs it to end exactly this
                // registration.
                hlp.m_dwCookie = pdwCookie;
                hlp.m_DateSelectDelegate = handler;
                // Adding to the list is what later lets the remove methods find this helper and
                // its cookie.
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        /// <summary>
        /// Unsubscribes one DateSelect handler; the steps are the same in every remove method here,
        /// and they differ only in which delegate field is compared.
        /// </summary>
        public void remove_DateSelect(_DYearEvents_DateSelectEventHandler handler)
        {
            lock (this)
            {
                // If nothing was ever added, or the last helper was already removed, the list is
                // null and count is 0, so the loop does not run and the call does nothing.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // Delegate.Equals matches on the same target and method. Helpers created by
                    // other add methods have only their own event's field set by this class, so
                    // they are skipped here.
                    if (hlp.m_DateSelectDelegate != null && hlp.m_DateSelectDelegate.Equals(handler))
                    {
                        // The helper is taken out of the list before Unadvise, and the loop breaks
                        // right after, so the indexes that shift after RemoveAt are never visited.
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        // count was taken before RemoveAt, so 1 means the list is now empty. For
                        // example, with count 3 one helper is removed, 2 remain, and the
                        // connection point stays; with count 1 everything is released.
                        if (count <= 1)
                        {
                            // ReleaseComObject drops this runtime-callable wrapper's reference to
                            // the connection point once no sinks use it.
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            // Setting both fields to null puts the provider back in its starting
                            // state, so the next add runs Init and gets a fresh connection point.
                            this.m_aEventSinkHelpers = null;
                        }
                        // Only the first matching helper is removed; a handler added twice needs
                        // two remove calls to end both registrations.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same add steps as DateSelect, but the handler goes into the PrePrint field, so only that
        /// field tells this helper apart from the others in the shared list.
        /// </summary>
        public void add_PrePrint(_DYearEvents_PrePrintEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                // The helper goes into the same connection point and list that the other events
                // use; there is no separate connection per event.
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_PrePrintDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_PrePrint(_DYearEvents_PrePrintEventHandler handler)
        {
            lock (this)
            {
                // The list is shared by all events, so count includes helpers for other events
                // too; the release below happens only when the list held exactly one helper of any
                // kind.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // A helper added for another event has its PrePrint field unset, so the null
                    // check skips it before Equals is called.
                    if (hlp.m_PrePrintDelegate != null && hlp.m_PrePrintDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a DateChange handler using the shared lazy Init, Advise and cookie steps.
        /// </summary>
        public void add_DateChange(_DYearEvents_DateChangeEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                // The delegate is set after Advise has filled in the cookie, so the stored helper
                // has both the cookie and the handler before it enters the list.
                hlp.m_DateChangeDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_DateChange(_DYearEvents_DateChangeEventHandler handler)
        {
            lock (this)
            {
                // The count is read once before the loop; the loop never goes past a removal
                // because it breaks right after one.
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if (hlp.m_DateChangeDelegate != null && hlp.m_DateChangeDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        // Unadvise uses the cookie stored by the matching add call, which ends
                        // only that helper's registration.
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a KeyUp handler; like every add here, it makes its own helper and its own Advise
        /// registration.
        /// </summary>
        public void add_KeyUp(_DYearEvents_KeyUpEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_KeyUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_KeyUp(_DYearEvents_KeyUpEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // Matches the first helper whose KeyUp delegate equals the argument; a handler
                    // never added leaves the list unchanged.
                    if (hlp.m_KeyUpDelegate != null && hlp.m_KeyUpDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a KeyPress handler with the same lock, lazy Init and Advise order as the other add
        /// methods.
        /// </summary>
        public void add_KeyPress(_DYearEvents_KeyPressEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_KeyPressDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_KeyPress(_DYearEvents_KeyPressEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if (hlp.m_KeyPressDelegate != null && hlp.m_KeyPressDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        // When this was the last helper of any event, the connection point is
                        // released; otherwise it stays for the remaining handlers.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a KeyDown handler; the cookie and delegate are stored on the new helper before it
        /// joins the shared list.
        /// </summary>
        public void add_KeyDown(_DYearEvents_KeyDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_KeyDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_KeyDown(_DYearEvents_KeyDownEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // Compares only the KeyDown field, so an equal delegate that was added for a
                    // different event is never removed here.
                    if (hlp.m_KeyDownDelegate != null && hlp.m_KeyDownDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a MouseUp handler; a failing Advise call ends the method before the helper is added
        /// to the list.
        /// </summary>
        public void add_MouseUp(_DYearEvents_MouseUpEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_MouseUpDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_MouseUp(_DYearEvents_MouseUpEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if (hlp.m_MouseUpDelegate != null && hlp.m_MouseUpDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        // Uses the count taken before RemoveAt, so a value of 1 means this removal
                        // emptied the list.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a MouseMove handler with the same sequence of lazy Init, a new helper, Advise, then
        /// storing the cookie and the delegate.
        /// </summary>
        public void add_MouseMove(_DYearEvents_MouseMoveEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_MouseMoveDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_MouseMove(_DYearEvents_MouseMoveEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if (hlp.m_MouseMoveDelegate != null && hlp.m_MouseMoveDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            // A null list here is what makes the next remove call a no-op and the
                            // next add call run Init again.
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a MouseDown handler; every call adds one more sink to the connection point.
        /// </summary>
        public void add_MouseDown(_DYearEvents_MouseDownEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_MouseDownDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_MouseDown(_DYearEvents_MouseDownEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // Finds the first helper holding an equal MouseDown delegate; at most one
                    // helper is removed per call.
                    if (hlp.m_MouseDownDelegate != null && hlp.m_MouseDownDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a DblClick handler with the same lock and cookie handling as the other add methods.
        /// </summary>
        public void add_DblClick(_DYearEvents_DblClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_DblClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_DblClick(_DYearEvents_DblClickEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    if (hlp.m_DblClickDelegate != null && hlp.m_DblClickDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        // With count 1 the list is empty after RemoveAt, so the shared connection
                        // point is released here.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a Click handler, the last of the events wired this way; it shares the connection
        /// point and helper list with all the others.
        /// </summary>
        public void add_Click(_DYearEvents_ClickEventHandler handler)
        {
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DYearEvents_SinkHelper hlp = new _DYearEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(hlp, out pdwCookie);
                hlp.m_dwCookie = pdwCookie;
                hlp.m_ClickDelegate = handler;
                this.m_aEventSinkHelpers.Add(hlp);
            }
        }

        public void remove_Click(_DYearEvents_ClickEventHandler handler)
        {
            lock (this)
            {
                int count = this.m_aEventSinkHelpers == null ? 0 : this.m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _DYearEvents_SinkHelper hlp = (_DYearEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                    // The null check comes first, so helpers added for other events are skipped
                    // without calling Equals.
                    if (hlp.m_ClickDelegate != null && hlp.m_ClickDelegate.Equals(handler))
                    {
                        this.m_aEventSinkHelpers.RemoveAt(i);
                        this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the container; the connection point is not looked up until the first add
        /// call.
        /// </summary>
        public _DYearEvents_EventProvider(object container)
        {
            // The explicit cast makes the runtime query the object for the container interface, so
            // an object that does not provide it fails here and not later in Init.
            this.m_ConnectionPointContainer = (UCOMIConnectionPointContainer) container;
        }

        /// <summary>
        /// Runs Teardown and then suppresses finalization, so a finalizer does not run again for an
        /// instance that was already disposed.
        /// </summary>
        public void Dispose()
        {
            this.Teardown();
            // GC.SuppressFinalize is called only after Teardown returns; if Teardown throws,
            // finalization is not suppressed.
            GC.SuppressFinalize(this);
        }
    }
}
