/*
 * Keeps the day-calendar control's column headers in step with the active resources of a calendar
 * group, caching those rows in resRows. UpdateResources rebuilds the headers and cache together.
 * GetColumnIndex maps a resource id to its header position, which RemoveResourceFromCalendar uses
 * before reloading the cache. Database or control errors are logged and shown by
 * CalUtil.ShowDefaultError instead of being rethrown.
 */
namespace Jalrino.AdCalV2.DayCal {
	using System;
	using System.Windows.Forms;
	using Microsoft.Win32;

	using Jalrino.AdCalV2.Util;
	using Jalrino.AdCalV2.Forms;
	using Jalrino.AdCalV2.Db;

	using Jalrino.AdCalV2.Admin;

	using LorroDor.CustomControl;
	using AxMULTIDAYLib;
	using log4net;

	public class ResourceModel: DayCalBaseModel{
		private static readonly ILog logger = LogManager.GetLogger(typeof(ResourceModel));

		private static string NoResourcesHeaderText="Lägg till resurser med menyval 'Administrera>Resurser...'";
		/// <summary>
		/// Cached active resources in header order; header position n matches element n-1. Null
		/// until UpdateResources first runs.
		/// </summary>
		private ResourceRow[] resRows;
		
		public ResourceModel(AxctMDay mDayCal): base(mDayCal){
		}

		private ResourceRow[] GetActiveCalResources(CalendarGroupRow grp){
			using(AdCalDb db=new AdCalDb()){
				return db.ResourceCollection.GetActiveCalResources(grp.CalGrpId);
			}
		}

		public void ReloadResourceSettings(ResourceRow res) {
			try {
				// Replaces only the cached row with a matching ResId by a fresh read, leaving
				// headers untouched; with no match nothing changes.
				for (int i = 0; i < this.resRows.Length; ++i) {
					if (resRows[i].ResId == res.ResId) {
						using (AdCalDb db = new AdCalDb()) {
							this.resRows[i] = db.ResourceCollection.GetByPrimaryKey(res.ResId);
							break;
						}
					}
				}
			}
			catch(Exception e) {
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		public void UpdateResources(CalendarGroupRow grp) {
			try {
				ClearResources();
				resRows = GetActiveCalResources(grp);
                // With no resources, one placeholder header with id 1 shows guidance text and the
                // control is disabled so it cannot be edited.
                if (resRows.Length == 0) {
                    mDayCal.AddHeader(1, NoResourcesHeaderText);
                    mDayCal.Enabled = false;
                }
                else
                {
                    mDayCal.Enabled = true;
                    foreach (ResourceRow row in resRows)
                    {
                        // Each header is keyed by ResId and titled with the ShortName.
                        mDayCal.AddHeader(row.ResId, row.ShortName);
                    }
                }
				mDayCal.Refresh();
			}
			catch(Exception e) {
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		public delegate void RemoveResourceFromCalendarDelegate(int resId, CalendarGroupRow grp);
		public void InvokeRemoveResourceFromCalendar(
			int resId, CalendarGroupRow grp, DayCalEditor editor
			) {
			object[] args = { resId, grp };
			// BeginInvoke queues the removal on the editor's UI thread and returns without waiting
			// for it.
			editor.BeginInvoke(
				new RemoveResourceFromCalendarDelegate(this.RemoveResourceFromCalendar),
				args
			);
		}

		public void RemoveResourceFromCalendar(
			int resId, CalendarGroupRow grp
			) {
			try {
				// The index comes from the cache before it is cleared and reloaded below.
				mDayCal.DeleteHeader(GetColumnIndex(resId));
				ClearCurrResourceArray();
				this.resRows = GetActiveCalResources(grp);
			}
			catch (Exception e) {
				CalUtil.ShowDefaultError(logger, e);
			}
		}

		/// <summary>
		/// Returns the 1-based position in resRows, or -1 if absent; for ResIds [7, 3, 9], id 3
		/// gives 2 and id 5 gives -1.
		/// </summary>
		public short GetColumnIndex(int resourceId) {
			short retVal = 0;
			foreach(ResourceRow resource in resRows) {
				retVal++;
				if (resource.ResId == resourceId) return retVal;
			}
			return -1;
		}

		public DialogResult ShowResource(ResourceRow res) {
			try {
				using (AdCalDb db = new AdCalDb()) {
					using(ResourceEditForm resForm = new ResourceEditForm()) {
						resForm.Row = res;
						resForm.DetailsVisible = false;
						// Opens the editor modally with details hidden and returns its result;
						// Cancel is returned if an error is shown.
						return resForm.ShowDialog();
					}
				}
			}
			catch(Exception e) {
				CalUtil.ShowDefaultError(logger, e);
				return DialogResult.Cancel;
			}
		}

		public int GetCurrentResourceCount() {
			if (resRows == null) return 0;
			return resRows.Length;
		}

		public ResourceRow[] GetCurrentResources() {
			// Returns the cached array itself, so callers see later in-place updates made by
			// ReloadResourceSettings.
			return resRows;
		}

		private void ClearCurrResourceArray() {
			// Sets the elements to null but keeps the array and its length until resRows is
			// reassigned.
			if (resRows != null) Array.Clear(resRows, 0, resRows.Length);
		}

		private void ClearResources() {
			mDayCal.ClearHeaders();
			ClearCurrResourceArray();
		}
	}
}
