/*
 * Holds one resource's name, its SMS count and its share of the total; the share reads back
 * rounded to two decimals.
 */
using System;

namespace Jalrino.AdCalV2.Report
{
	public class ReportEntry
	{
		public string Name;
		private float percent = 0f;
		public float Percent 
		{
			get 
			{
				decimal d = (decimal) percent;
				return (float) Decimal.Round(d, 2);
			}
			set
			{
				percent = value;
			}
		}
		public int SmsCount;
	}
}
