/*
 * Declares four void event delegates for deleting, adding, adding note rows and opening rows. All
 * of them take a sender and plain EventArgs, so no row data travels with them.
 */
using System;
using System.Windows.Forms;

using log4net;

using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.MainGui
{
    public delegate void DeleteRowHandler(object sender, System.EventArgs ea);
    public delegate void NewRowHandler(object sender, System.EventArgs ea);
    public delegate void NewNoteRowHandler(object sender, System.EventArgs ea);
    public delegate void OpenRowHandler(object sender, System.EventArgs ea);
}
