/*
 * Counts the running processes that share one fixed process name.
 */
using System.Diagnostics;

namespace LorroDor
{
	public class ProcessUtil
	{
		private ProcessUtil() {}

		public static int GetCalendarProcessCount() {
			Process[] processes = Process.GetProcessesByName("AdCal");
			return processes.Length;
		}
	}
}
