/*
 * Holds one registry setting as public, mutable fields: hive name, subkey path, value name, value
 * text and a verify flag.
 */
using System;

namespace LorroDor {
	[Serializable]
	public class RegSetting {
		
		public String hive;
		public String path;
		public String key;
		public String value;
		public Boolean verify;
		
		public RegSetting(String path, String key, String value, Boolean verify, String hive){
			this.hive = hive;
			this.path = path;
			this.key = key;
			this.value = value;
			this.verify = verify;
		}
	}
}
