using System.Windows.Forms;

using log4net;

namespace Jalrino.AdCalV2.MainGui
{
    /// <summary>
    /// Interface for CalGui but implemented by CollectionEditGui
    /// </summary>
    public interface IRaisesEditEvents
    {
        /// <summary>
        /// Mirrors the CollectionEditGui delegates so hosts can route New, Open and Delete
        /// commands.
        /// </summary>
        event NewRowHandler NewRow;
        event OpenRowHandler OpenRow;
        event DeleteRowHandler DeleteRow;
    }
}
