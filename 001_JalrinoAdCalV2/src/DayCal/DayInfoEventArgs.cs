/*
 * Carries one date to day-change handlers, fixed once the args are built.
 */
using System;

namespace Jalrino.AdCalV2.DayCal
{
	public class DayInfoEventArgs : EventArgs
	{
		public readonly DateTime currentDay;
		public DayInfoEventArgs(DateTime day)
		{
			currentDay = day;
		}
	}
}
