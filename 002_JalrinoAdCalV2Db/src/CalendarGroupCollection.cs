using System;

namespace Jalrino.AdCalV2.Db {

	/// <summary>
	/// Represents the item as a row per record in the CalendarGroup table.
	/// </summary>
	public class CalendarGroupCollection : CalendarGroupCollection_Base {
		private AdCalDb db;

		internal CalendarGroupCollection(AdCalDb db) : base(db){
			this.db = db;
		}

		/// <summary>
		/// Deletes the row after detaching its resources from the group
		/// </summary>
		/// <param name="row"></param>
		public void Delete(CalendarGroupRow row){
			try{
				db.BeginTransaction();

				// Resources are detached inside the same transaction as the delete, so a failure
				// leaves both the group and its resource links unchanged.
				ResourceRow[] rows = db.ResourceCollection.GetByCalGrpId(row.CalGrpId);
				foreach(ResourceRow rc in rows) {
					// Zero means no group, matching the id a new group row starts with.
					rc.CalGrpId = 0;
					db.ResourceCollection.SaveOrUpdateRow(rc);
				}

				base.Delete(row);

				db.CommitTransaction();
			}catch(Exception) {
				db.RollbackTransaction();
				throw;
			}
		}

		/// <summary>
		/// GetAll with a "default cal group" added
		/// </summary>
		/// <param name="defaultText">What the default option will say</param>
		/// <param name="noneAvailableText">What the 
		/// default option would say if there were no cal groups.
		/// </param>
		/// <returns></returns>
		public CalendarGroupRow[] GetAllWithDefault(string defaultText, string noneAvailableText){
			// Id zero marks the leading choice as no real group, e.g. three groups give four rows
			// with this one at index 0.
			CalendarGroupRow noneGrp = new CalendarGroupRow();
			noneGrp.CalGrpId = 0;

			CalendarGroupRow[] inner = GetAsArray("","Description ASC");

			if ( inner.Length > 0 ){
				noneGrp.Description = defaultText;
			}else{
				noneGrp.Description = noneAvailableText;
			}	// end if

			CalendarGroupRow[] rows = new CalendarGroupRow[ inner.Length+1 ];
			System.Array.Copy(inner,0,rows,1,inner.Length);

			rows.SetValue(noneGrp,0);
			return rows;
		}	// end function 
		
		/// <summary>
		/// Save either updates or inserts the provided row 
		/// depending on whether the CalGrpId == 0
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public int Save(CalendarGroupRow row){
			try {
				this.db.BeginTransaction();

				// test for duplicate calendar group name
				CalendarGroupRow[] rowsToTest=GetAsArray("Upper(Description)='"+row.Description.Trim().ToUpper().Replace("'","''")+"'",null);
				if (rowsToTest.Length>0) {
					// A match is allowed only when it is the row being updated, so renaming a
					// group to its own name still passes.
					if(row.CalGrpId==0 || row.CalGrpId != rowsToTest[0].CalGrpId) {
						throw new DuplicateCalGrpException("CalendarGroupCollection.Save() Duplicate name.");
					}
				}
				
				if ( row.CalGrpId == 0 ){
					// we only want to assign the settings to the first cal grp
					if(GetAll().Length == 0) {
						base.Insert(row);
						// Runs after the insert so the row carries its assigned id when resources
						// are pointed at it.
						AssignAllResources(row);
					}else{
						base.Insert(row);
					}

				}else{
					base.Update(row);
				}	// end if 
	
				this.db.CommitTransaction();
			}catch(Exception) {
				this.db.RollbackTransaction();
				throw;
			}

			// After an insert this is the new id; after an update it is the id passed in.
			return row.CalGrpId;
		}	// end function 

		private void AssignAllResources(CalendarGroupRow row) {
			ResourceRow[] rows = db.ResourceCollection.GetAll();
			foreach(ResourceRow rc in rows) {
				rc.CalGrpId = row.CalGrpId;
				db.ResourceCollection.SaveOrUpdateRow(rc);
			}
		}

		/// <summary>
		/// No longer available. Use save instead
		/// </summary>
		/// <param name="row"></param>
		public void Insert(CalendarGroupRow row) {
			// Inserts must go through Save so the duplicate check and first-group assignment
			// always run.
			throw new Exception("CalendarGroupCollection.Insert, use Save() instead");
		}
		
		/// <summary>
		/// No longer available. Use save instead.
		/// </summary>
		/// <param name="row"></param>
		/// <returns></returns>
		public bool Update(CalendarGroupRow row) {
			throw new Exception("CalendarGroupCollection.Update, use Save() instead");
		}
	}	// end class 
}	// end namespace 
