/*
 * Completes _DYearEvents_EventProvider. Each _DYearEvents_Event event is implemented explicitly by
 * forwarding to the provider's add_ and remove_ methods of the same name. Teardown releases the
 * COM connection point and runs from the finalizer, so the connection is dropped when the provider
 * is collected.
 */
namespace YEARLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The other half of the event provider: the _DYearEvents_Event events, each through the
    /// provider's add_/remove_ pair, and the teardown that unadvises every sink still listed.
    /// </summary>
    internal sealed partial class _DYearEvents_EventProvider
    {
        /// <summary>
        /// Explicit implementations are reached only through a _DYearEvents_Event reference, never
        /// through the provider's own type.
        /// </summary>
        event _DYearEvents_ClickEventHandler _DYearEvents_Event.Click { add { add_Click(value); } remove { remove_Click(value); } }
        event _DYearEvents_DblClickEventHandler _DYearEvents_Event.DblClick { add { add_DblClick(value); } remove { remove_DblClick(value); } }
        event _DYearEvents_MouseDownEventHandler _DYearEvents_Event.MouseDown { add { add_MouseDown(value); } remove { remove_MouseDown(value); } }
        event _DYearEvents_MouseMoveEventHandler _DYearEvents_Event.MouseMove { add { add_MouseMove(value); } remove { remove_MouseMove(value); } }
        event _DYearEvents_MouseUpEventHandler _DYearEvents_Event.MouseUp { add { add_MouseUp(value); } remove { remove_MouseUp(value); } }
        event _DYearEvents_KeyDownEventHandler _DYearEvents_Event.KeyDown { add { add_KeyDown(value); } remove { remove_KeyDown(value); } }
        event _DYearEvents_KeyPressEventHandler _DYearEvents_Event.KeyPress { add { add_KeyPress(value); } remove { remove_KeyPress(value); } }
        event _DYearEvents_KeyUpEventHandler _DYearEvents_Event.KeyUp { add { add_KeyUp(value); } remove { remove_KeyUp(value); } }
        event _DYearEvents_DateChangeEventHandler _DYearEvents_Event.DateChange { add { add_DateChange(value); } remove { remove_DateChange(value); } }
        event _DYearEvents_PrePrintEventHandler _DYearEvents_Event.PrePrint { add { add_PrePrint(value); } remove { remove_PrePrint(value); } }
        event _DYearEvents_DateSelectEventHandler _DYearEvents_Event.DateSelect { add { add_DateSelect(value); } remove { remove_DateSelect(value); } }

        ~_DYearEvents_EventProvider()
        {
            Teardown();
        }

        private void Teardown()
        {
            // Locks on the instance, so two Teardown calls never interleave.
            lock (this)
            {
                // Null when nothing was connected or Teardown has already run, so a repeat call
                // does nothing.
                if (this.m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_DYearEvents_SinkHelper hlp in this.m_aEventSinkHelpers)
                {
                    // Each sink's cookie cancels that sink's own advise on the connection point.
                    this.m_ConnectionPoint.Unadvise(hlp.m_dwCookie);
                }
                // Releases the runtime wrapper's reference to the connection point once every sink
                // is unadvised.
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                // Clearing both fields lets the null check above stop any later call.
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }
}
