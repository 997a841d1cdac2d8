/*
 * Flags enum whose members are distinct powers of two, so several enabled and checked states
 * combine by bitwise OR; for example, NewEnabled | DeleteEnabled gives 5.
 */
using System;
using System.Windows.Forms;

namespace Jalrino.AdCalV2.MainGui
{
	/// <summary>
	/// Editstate
	/// </summary>
	[FlagsAttribute]
	public enum EditState
	{
		None				= 0,
		NewEnabled			= 1,
		OpenEnabled			= 2,
		DeleteEnabled		= 4,
		PrintEnabled		= 8,
        OpenCustomerEnabled = 16,

        StatBookedEnabled   = 32,
        StatArrivedEnabled  = 64,
        StatMissedEnabled   = 128,

        StatBookedChecked   = 256,
        StatArrivedChecked  = 512,
        StatMissedChecked   = 1024,

        NewTextNoteEnabled  = 2048,
	}
}
