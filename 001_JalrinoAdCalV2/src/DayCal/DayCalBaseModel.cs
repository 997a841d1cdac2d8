using System;
using AxMULTIDAYLib;

namespace Jalrino.AdCalV2.DayCal
{
	/// <summary>
	/// Base of the models that work on the day calendar control.
	/// </summary>
	public class DayCalBaseModel
	{
		protected AxctMDay mDayCal;

		public DayCalBaseModel(AxctMDay mDayCal)
		{
			this.mDayCal = mDayCal;
		}
	}
}
