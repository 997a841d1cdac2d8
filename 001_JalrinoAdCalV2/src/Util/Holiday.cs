using System;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// Holiday stores information about a public holiday; the date and the description.
	/// </summary>
	public class Holiday
	{
		public readonly DateTime day;
		public readonly string description;

		/// <summary>Holiday constructor</summary>
		/// <param name="day">The date of the holiday</param>
		/// <param name="desc">The holiday's description</param>
		public Holiday(DateTime day, string desc) {
			this.day = day;
			this.description = desc;
		}
	}
}
