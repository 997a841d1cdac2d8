/*
 * Extends the generated resource row with a cached calendar group, booleans over 0/1 flag columns,
 * and hiding wrappers for two base columns. The cached group is refetched through a short-lived
 * AdCalDb whenever its id and CalGrpId disagree, so either may be set first.
 */
using System;
using Jalrino.AdCalV2.Db;
namespace Jalrino.AdCalV2.Db {
	public class ResourceRow : ResourceRow_Base {

        private CalendarGroupRow calGrp;

		public ResourceRow() : base() {}

        /// <summary>
        /// Hash is the ResId key alone, so a row must not change ResId while it sits in a hashed
        /// collection.
        /// </summary>
        public override int GetHashCode()
        {
            return ResId;
        }

        public CalendarGroupRow CalGroup
        {
            get
            {
                // Refetches when nothing is cached or CalGrpId was changed directly, e.g. cached
                // group 3 with CalGrpId 5 loads group 5; CalGrpId 0 gives an empty group instead
                // of a lookup.
                if (calGrp == null || CalGrpId != calGrp.CalGrpId)
                {
                    using (AdCalDb db = new AdCalDb())
                    {
                        if (CalGrpId != 0)
                        {
                            calGrp = db.CalendarGroupCollection.GetByPrimaryKey(CalGrpId);
                        }
                        else
                        {
                            calGrp = new CalendarGroupRow();
                        }
                    }

                    if (calGrp == null)
                    {
                        throw new NullReferenceException("ResourceRow.CalGrp initialization failed.");
                    }
                }

                return calGrp;
            }

            set
            {
                if (this.calGrp != value)
                {
                    this.calGrp = value;
                    // Keeps CalGrpId in step so the getter's mismatch check does not reload right
                    // after assignment.
                    this.CalGrpId = value.CalGrpId;
                }
            }
        }

        public bool IsActiveBool
        {
            get
            {
                // Throws while IsActive is null; any stored value but 1 reads false.
                return (IsActive == 1);
            }

            set
            {
                if (value == true)
                {
                    IsActive = 1;
                }
                else
                {
                    IsActive = 0;
                }
            }
        }

        public bool ShowInCalBool
        {
            get
            {
                return (ShowInCal == 1);
            }

            set
            {
                if (value == true)
                {
                    ShowInCal = 1;
                }
                else
                {
                    ShowInCal = 0;
                }

            }
        }

        public new int CmpId
        {
            // Reads through ResourceRow give 0 whatever is stored; writes still reach the base
            // column and clear its null flag.
            get { return 0; }
            set { base.CmpId = value; }
        }

        /// <summary>
        /// Hides the base property: reads and writes reach the base column; a write clears its null
        /// flag.
        /// </summary>
        public new DateTime EmploymentDate
        {
            get { return base.EmploymentDate;}
            set { base.EmploymentDate = value;}
        }

	}
}
