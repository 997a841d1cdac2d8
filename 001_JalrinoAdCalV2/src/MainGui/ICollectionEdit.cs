/*
 * Contract for adding, opening and deleting rows and for fetching the selected row; rows come back
 * as object and deletion as bool. It also raises an unselected event.
 */
using System.Windows.Forms;

using log4net;

using LorroDor.CustomControl;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.MainGui
{
	/// <summary>
	/// ICollectionEdit.
	/// </summary>
	public interface ICollectionEdit
	{
        object AddNewRow();

		object OpenRow();

        bool DeleteRow();

		object GetSelectedRow();

        void RaiseUnSelectedEvent();
	}
}
