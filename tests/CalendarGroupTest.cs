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
				db.ResourceCollection.Save(hidden);
				CalendarGroupRow row = db.CalendarGroupCollection.GetByPrimaryKey(grp);
				Assert.Equal(2, db.ResourceCollection.GetByCalGrpId(grp).Length);
				Assert.Equal(shown.ResId, Assert.Single(db.ResourceCollection.GetActiveCalResources(grp)).ResId);
				Assert.Contains(db.CalendarGroupCollection.GetAllWithDefault("All", "None"), g => g.CalGrpId == grp);

				CalendarGroupRow same = new CalendarGroupRow();
				same.Description = row.Description.ToLower();
				Assert.Throws<DuplicateCalGrpException>(() => db.CalendarGroupCollection.Save(same));

				db.CalendarGroupCollection.Delete(row);
				Assert.Null(db.CalendarGroupCollection.GetByPrimaryKey(grp));
				Assert.Equal(0, db.ResourceCollection.GetByPrimaryKey(shown.ResId).CalGrpId);
				Assert.Equal(0, db.ResourceCollection.GetByPrimaryKey(hidden.ResId).CalGrpId);
			}
		}
	}
}
