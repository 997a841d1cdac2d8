/*
 * Resource–treatment link row that lazily attaches its TreatmentRow and exposes its description
 * and calendar colour through it.
 */
using System;
using Jalrino.AdCalV2.Db;
namespace Jalrino.AdCalV2.Db {
	public class ResourceTreatmentRow : ResourceTreatmentRow_Base
    {

        private TreatmentRow treatment;

		public ResourceTreatmentRow() : base() {}

        public TreatmentRow Treatment
        {
            get
            {
                // An AdCalDb is opened on every read, even when the treatment is already cached.
                using (AdCalDb db = new AdCalDb())
                {
                    if (treatment == null)
                    {
                        TreatmentCollection trtCollection = db.TreatmentCollection;
                        // Loaded once by TrtId; a later TrtId change does not refresh the cached
                        // treatment.
                        treatment = trtCollection.GetByPrimaryKey(this.TrtId);
                    }

                    return treatment;
                }
            }

            set
            {
                if (this.treatment != value)
                {
                    this.treatment = value;
                }
            }
        }

        public String Description
        {
            // First access may trigger the database lookup in Treatment.
            get { return Treatment.Description; }
        }

        public String CalColor
        {
            get { return Treatment.CalColor; }
        }
	}
}
