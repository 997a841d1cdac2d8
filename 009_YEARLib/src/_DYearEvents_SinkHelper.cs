/*
 * Receives calls through the _DYearEvents interface and passes each one, arguments unchanged, to
 * the public delegate field of the same name. When that field is null the method simply returns,
 * so an event that has no handler is dropped silently. The delegate fields are assigned from
 * outside the class. The constructor is internal, so only code in this assembly can create an
 * instance.
 */
namespace YEARLib
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// With ClassInterfaceType.None no class interface is generated, so COM callers reach this
	/// object only through _DYearEvents.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _DYearEvents_SinkHelper : _DYearEvents
	{
		public _DYearEvents_DateSelectEventHandler m_DateSelectDelegate;
		public _DYearEvents_PrePrintEventHandler m_PrePrintDelegate;
		public _DYearEvents_DateChangeEventHandler m_DateChangeDelegate;
		public _DYearEvents_KeyUpEventHandler m_KeyUpDelegate;
		public _DYearEvents_KeyPressEventHandler m_KeyPressDelegate;
		public _DYearEvents_KeyDownEventHandler m_KeyDownDelegate;
		public _DYearEvents_MouseUpEventHandler m_MouseUpDelegate;
		public _DYearEvents_MouseMoveEventHandler m_MouseMoveDelegate;
		public _DYearEvents_MouseDownEventHandler m_MouseDownDelegate;
		public _DYearEvents_DblClickEventHandler m_DblClickDelegate;
		public _DYearEvents_ClickEventHandler m_ClickDelegate;

		/// <summary>
		/// The constructor sets this to 0, and nothing else in this class reads or changes it.
		/// </summary>
		public int m_dwCookie;

		public void DateSelect()
		{
			if(m_DateSelectDelegate != null)
			{
				m_DateSelectDelegate();
			}
			else
			{
				return;
			}
		}

		public void PrePrint(short nPaperSize, short nOrientation)
		{
			if(m_PrePrintDelegate != null)
			{
				m_PrePrintDelegate(nPaperSize, nOrientation);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// The four shorts reach the handler in the same order they arrive: nDOW, nDay, nMonth,
		/// nYear.
		/// </summary>
		public void DateChange(short nDOW, short nDay, short nMonth, short nYear)
		{
			if(m_DateChangeDelegate != null)
			{
				m_DateChangeDelegate(nDOW, nDay, nMonth, nYear);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// The key code is passed by ref, so a handler that changes KeyCode is writing back through the
		/// same reference the caller passed in.
		/// </summary>
		public void KeyUp(ref short KeyCode, short Shift)
		{
			if(m_KeyUpDelegate != null)
			{
				m_KeyUpDelegate(ref KeyCode, Shift);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Same by-ref rule as KeyUp: a value a handler assigns to KeyAscii reaches the caller.
		/// </summary>
		public void KeyPress(ref short KeyAscii)
		{
			if(m_KeyPressDelegate != null)
			{
				m_KeyPressDelegate(ref KeyAscii);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// KeyCode is by ref as in KeyUp. If the delegate combines several handlers, each one sees
		/// the value left by the one before it, and the caller gets the last.
		/// </summary>
		public void KeyDown(ref short KeyCode, short Shift)
		{
			if(m_KeyDownDelegate != null)
			{
				m_KeyDownDelegate(ref KeyCode, Shift);
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// MouseUp, MouseMove and MouseDown share one signature and differ only in which delegate
		/// field they read.
		/// </summary>
		public void MouseUp(short Button, short Shift, int x, int y)
		{
			if(m_MouseUpDelegate != null)
			{
				m_MouseUpDelegate(Button, Shift, x, y);
			}
			else
			{
				return;
			}
		}

		public void MouseMove(short Button, short Shift, int x, int y)
		{
			if(m_MouseMoveDelegate != null)
			{
				m_MouseMoveDelegate(Button, Shift, x, y);
			}
			else
			{
				return;
			}
		}

		public void MouseDown(short Button, short Shift, int x, int y)
		{
			if(m_MouseDownDelegate != null)
			{
				m_MouseDownDelegate(Button, Shift, x, y);
			}
			else
			{
				return;
			}
		}

		public void DblClick()
		{
			if(m_DblClickDelegate != null)
			{
				m_DblClickDelegate();
			}
			else
			{
				return;
			}
		}

		public void Click()
		{
			if(m_ClickDelegate != null)
			{
				m_ClickDelegate();
			}
			else
			{
				return;
			}
		}

		/// <summary>
		/// Sets the cookie and all eleven delegate fields to the values the runtime would give them
		/// by default anyway.
		/// </summary>
		internal _DYearEvents_SinkHelper()
		{
			m_dwCookie = 0;
			m_DateSelectDelegate = null;
			m_PrePrintDelegate = null;
			m_DateChangeDelegate = null;
			m_KeyUpDelegate = null;
			m_KeyPressDelegate = null;
			m_KeyDownDelegate = null;
			m_MouseUpDelegate = null;
			m_MouseMoveDelegate = null;
			m_MouseDownDelegate = null;
			m_DblClickDelegate = null;
			m_ClickDelegate = null;
		}
	}
}
