/*
 * Adds resource-specific queries and deletes to the generated resource–treatment collection.
 * GetTreatmentsByResId loads one resource's link rows, fetches all their treatments with a single
 * primary-key query, attaches each to its row and sorts by treatment description;
 * GetTreatmentsWithDefault prepends a placeholder entry for selection lists. Filters are built
 * from integer ids, so the where strings hold only digits and an optional minus sign.
 */
using System;
using System.Collections;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
namespace Jalrino.AdCalV2.Db {
	public class ResourceTreatmentCollection : ResourceTreatmentCollection_Base
	{
        internal ResourceTreatmentCollection(AdCalDb db) : base(db)
        {

        }

        public ResourceTreatmentRow[] GetTreatmentsByResId(int resId)
        {
            using(AdCalDb db = new AdCalDb())
            {
                // Link rows come from this collection's own database, while treatments are read
                // through the new AdCalDb opened above.
                ResourceTreatmentRow[] resTreatmentRows = GetByResId(resId);
                IList trtIds = new System.Collections.ArrayList();
                foreach (ResourceTreatmentRow resTrt in resTreatmentRows)
                {
                    trtIds.Add(resTrt.TrtId);
                }

                TreatmentCollection tc = db.TreatmentCollection;
                TreatmentRow[] treatmentRows = tc.GetByPrimaryKeys(trtIds);

                foreach (ResourceTreatmentRow row in resTreatmentRows)
                {
                    // Throws if any link row's treatment was not returned, so a dangling TrtId
                    // fails the whole call.
                    this.SetTreatmentProperty(row, treatmentRows);
                }

                // Sorted in place by description; treatments with equal descriptions are all kept.
                Array.Sort(resTreatmentRows, delegate(ResourceTreatmentRow a, ResourceTreatmentRow b) { return Comparer.Default.Compare(a.Treatment.Description, b.Treatment.Description); });

                return resTreatmentRows;
            }

        }

        public ResourceTreatmentRow[] GetByResId(int resId)
        {
            string where = "ResId=" + resId;
            return this.GetAsArray(where, null);
        }


        public void DeleteByResId(int resId)
        {
            string whereClause = "ResId=" + resId;
            IDbCommand command = this.CreateDeleteCommand(whereClause);
            // Runs the delete immediately and removes every link for that resource.
            command.ExecuteNonQuery();
        }

        public void DeleteByTrtId(int trtId)
        {
            string whereClause = "TrtId=" + trtId;
            // Removes the treatment from every resource that offers it.
            IDbCommand command = this.CreateDeleteCommand(whereClause);
            command.ExecuteNonQuery();
        }

        private void SetTreatmentProperty(ResourceTreatmentRow resTrt, TreatmentRow[] trtRows)
        {
            bool found=false;

            // Linear scan; the first treatment with a matching TrtId wins.
            foreach (TreatmentRow treatmentRow in trtRows)
            {
                if (treatmentRow.TrtId == resTrt.TrtId)
                {
                    resTrt.Treatment = treatmentRow;
                    found = true;
                    break;
                }
            }

            if(!found)
                throw new Exception ("ResourceTreatmentCollection.SetTreatmentProperty() Failed to set Treatment property for ResourceTreatment with id: " + resTrt.ResId);
        }

        public ResourceTreatmentRow[] GetTreatmentsWithDefault(int resId, string noTrtSelectedText, string noAvialableTreatmentsText, int defaultApptDurationInMinutes)
        {
            ResourceTreatmentRow[] resTrtRows = GetTreatmentsByResId(resId);
            ResourceTreatmentRow defParentRow = new ResourceTreatmentRow();
            // Giving the placeholder its own TreatmentRow keeps its Treatment getter from querying
            // the database.
            defParentRow.Treatment = new TreatmentRow();
            defParentRow.Treatment.TrtId = 0;
            defParentRow.Treatment.DefaultTime = defaultApptDurationInMinutes;

            // Text depends on whether real treatments exist, e.g. none gives a one-element list
            // showing noAvialableTreatmentsText.
            if (resTrtRows.Length > 0)
            { defParentRow.Treatment.Description = noTrtSelectedText; }
            else
            { defParentRow.Treatment.Description = noAvialableTreatmentsText; }

            // One extra slot: with 3 treatments the result has 4 entries, placeholder at 0 and the
            // sorted rows at 1 to 3.
            ResourceTreatmentRow[] rows = new ResourceTreatmentRow[resTrtRows.Length + 1];
            rows[0] = defParentRow;

            for (int i = 0; i < resTrtRows.Length; i++)
            {
                rows[i + 1] = resTrtRows[i];
            }

            return rows;
        }
    }
}
