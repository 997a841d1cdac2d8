/*
 * Declares four void event delegate types. Each takes an object followed by an event-args value:
 * the resource handler reuses the editor's RowEventArgs, and the selection handler takes plain
 * EventArgs.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using log4net;

using Jalrino;
using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using Jalrino.AdCalV2.Editor;
using Jalrino.AdCalV2.Customer;
using Jalrino.AdCalV2.MainGui;

namespace Jalrino.AdCalV2.DayCal
{
    public delegate void DayChangeHandler(object sender, DayInfoEventArgs dayInfo);

    /// <summary>
    /// The first parameter is named calGrp rather than sender, but it is still typed as plain
    /// object.
    /// </summary>
    public delegate void CalGrpChangeHandler(object calGrp, CalGrpInfoEventArgs calGrpInfo);

    public delegate void ResourceChangedHandler(object sender, Jalrino.AdCalV2.Editor.RowEventArgs rce);

    public delegate void AppSelectedHandler(object sender, System.EventArgs e);
}
