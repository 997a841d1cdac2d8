/*
 * Saves a calendar group with one shown and one hidden resource, checks how the group and its
 * resources read back, then deletes the group.
 */
using System;
using Jalrino.AdCalV2.Db;
using Xunit;

namespace AdCal.Tests
{
	public class CalendarGroupTest
	{
		[Fact]
		public void ACalendarGroupIsSavedWithItsResourcesAndDeletingItDetachesThem()
		{
			int grp = DbData.NewCalendarGroup();
			ResourceRow shown = DbData.NewResource(grp);
			ResourceRow hidden = DbData.NewResource(grp);
			hidden.ShowInCalBool = false;
			using (AdCalDb db = new AdCalDb())
			{
				// The hidden flag was set after DbData created the resource, so it is saved here.
				db.ResourceCollection.Save(hidden);
				CalendarGroupRow row = db.CalendarGroupCollection.GetByPrimaryKey(grp);
				// The first group ever saved also takes every resource there is, so other tests' may be here.
				ResourceRow[] inGroup = db.ResourceCollection.GetByCalGrpId(grp);
				Assert.Contains(inGroup, r => r.ResId == shown.ResId);
				Assert.Contains(inGroup, r => r.ResId == hidden.ResId);
				ResourceRow[] inCalendar = db.ResourceCollection.GetActiveCalResources(grp);
				Assert.Contains(inCalendar, r => r.ResId == shown.ResId);
				// GetActiveCalResources leaves out resources with ShowInCal off.
				Assert.DoesNotContain(inCalendar, r => r.ResId == hidden.ResId);
				Assert.Contains(db.CalendarGroupCollection.GetAllWithDefault("All", "None"), g => g.CalGrpId == grp);

				CalendarGroupRow same = new CalendarGroupRow();
				// Only the case differs, and the save still counts it as a duplicate of the
				// existing description.
				same.Description = row.Description.ToLower();
				Assert.Throws<DuplicateCalGrpException>(() => db.CalendarGroupCollection.Save(same));

				db.CalendarGroupCollection.Delete(row);
				Assert.Null(db.CalendarGroupCollection.GetByPrimaryKey(grp));
				// Deleting the group leaves its resources in place with group id 0.
				Assert.Equal(0, db.ResourceCollection.GetByPrimaryKey(shown.ResId).CalGrpId);
				Assert.Equal(0, db.ResourceCollection.GetByPrimaryKey(hidden.ResId).CalGrpId);
			}
		}
	}
}
