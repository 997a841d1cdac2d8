/*
 * Thrown by Settings.getString when a subkey or value is missing and no default exists.
 */
using System;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for SettingNotFoundException.
	/// </summary>
	public class SettingNotFoundException : System.ApplicationException {
		public SettingNotFoundException(string message) : base(message) {
		}
	}
}
