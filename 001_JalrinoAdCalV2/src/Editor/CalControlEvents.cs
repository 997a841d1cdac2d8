using System;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Editor
{
	/// <summary>
	/// CalendarGui and Appointment EditControl event delegates
	/// </summary>
    public delegate void RowSelectedHandler(object sender, RowEventArgs rce);

    /// <summary>
    /// Duplicates the DayCal delegate name in another namespace; qualify where both are imported.
    /// </summary>
    public delegate void RowUnSelectedHandler(object sender, System.EventArgs rce);

    public delegate void SaveRowHandler(object sender, System.EventArgs rce);

    public delegate void RowModifiedHandler(object sender, RowEventArgs rce);

}
