/*
 * Thrown when a calendar group's description matches another group's, ignoring case.
 */
using System;

namespace Jalrino.AdCalV2.Db {
	public class DuplicateCalGrpException:Exception {
		public DuplicateCalGrpException(string description):base(description) {
		}	
	}
}
