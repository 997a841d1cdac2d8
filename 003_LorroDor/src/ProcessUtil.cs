using System.Diagnostics;

namespace LorroDor
{
	public class ProcessUtil
	{
		private ProcessUtil() {}

		public static int GetCalendarProcessCount() {
			Process[] lprcProcesses = Process.GetProcessesByName("AdCal");
			return lprcProcesses.Length;
		}
	}
}
