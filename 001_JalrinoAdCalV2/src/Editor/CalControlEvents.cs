/*
 * Declares the editor's row event delegates. Selection and modification carry RowEventArgs, while
 * unselection and save pass only plain EventArgs, still under the name rce.
 */
using System;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.Editor
{
	/// <summary>
	/// CalendarGui and Appointment EditControl event delegates
	/// </summary>
    public delegate void RowSelectedHandler(object sender, RowEventArgs rce);

    public delegate void RowUnSelectedHandler(object sender, System.EventArgs rce);

    public delegate void SaveRowHandler(object sender, System.EventArgs rce);

    public delegate void RowModifiedHandler(object sender, RowEventArgs rce);

}
