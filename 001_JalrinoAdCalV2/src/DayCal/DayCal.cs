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
using Jalrino.AdCalV2.Interface;

namespace Jalrino.AdCalV2.DayCal
{
    /// <summary>
    /// Raised with the new day's details when the shown day changes.
    /// </summary>
    public delegate void DayChangeHandler(object sender, DayInfoEventArgs dayInfo);

    public delegate void CalGrpChangeHandler(object calGrp, CalGrpInfoEventArgs calGrpInfo);

    /// <summary>
    /// Same name as the Editor delegate; code importing both namespaces must qualify it.
    /// </summary>
    public delegate void RowSelectedHandler(object sender, Jalrino.AdCalV2.Editor.RowEventArgs rce);

    public delegate void RowUnSelectedHandler(object sender, System.EventArgs rce);

    public delegate void ResourceChangedHandler(object sender, Jalrino.AdCalV2.Editor.RowEventArgs rce);

    public delegate void AppSelectedHandler(object sender, System.EventArgs e);
}
