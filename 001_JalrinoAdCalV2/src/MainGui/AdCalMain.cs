/*
 * Makes sure the folder for the relative path adcal.log exists when constructed; it doesn't create
 * the log file itself.
 */
using System.IO;
using System.ServiceProcess;
using Jalrino.AdCalV2.Util;

namespace Jalrino.AdCalV2.MainGui {
	/// <summary>
	/// Summary description for AdCalMain.
	/// </summary>
	public class AdCalMain {
		public AdCalMain() {
			initLog();			
		}
		private void initLog() {
			FileInfo fi = new FileInfo("adcal.log");			
			DirectoryInfo di = fi.Directory;
			di.Create();
		}
	}
}
