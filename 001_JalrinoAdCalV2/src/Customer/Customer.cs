/*
 * Defines three plain option enums: a click or double-click selection mode, a contact filter, and
 * a choice of header columns.
 */
using System.Windows.Forms;

using log4net;

namespace Jalrino.AdCalV2.Customer
{
    public enum SelectClientMode { ClickSelect, DblClickSelect }
    public enum Filter { All, AllWithMobile, AllWithEmail }
    public enum HeaderSelection { All, NamePhoneEmail, NameMobile, NameEmail }
}
