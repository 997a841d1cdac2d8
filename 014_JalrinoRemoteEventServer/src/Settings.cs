/*
 * Reads and writes string settings under HKLM Software\Jalrino\RemoteEventServer, each named by an
 * array of subkey, value name and default. Getters fall back to the default or throw
 * SettingNotFoundException, and setters create missing subkeys. Main runs a write-and-delete round
 * trip on the test settings.
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public class Settings {
		private static string regPath = @"Software\Jalrino\RemoteEventServer\";

		// Test settings
		private static string[] TEST_STRING_NO_DEFAULT = {"Test settings", "string", "", ""};
		private static string[] TEST_STRING = { "Test settings", "string", "Lorem ipsum", "" };
		private static string[] TEST_INT_NO_DEFAULT = {"Test settings", "int", "", ""};
		private static string[] TEST_INT = { "Test settings", "int", "123456", "" };
		private static string[] TEST_BOOL_NO_DEFAULT = {"Test settings", "bool", "", ""};
		private static string[] TEST_BOOL = { "Test settings", "bool", "true", "" };

		/// <summary>
		/// A missing subkey returns key[2], or throws when key[2] is empty. Otherwise the value is
		/// read with key[2] as its default unless that is empty, and a null result throws.
		/// </summary>
		public static string getString(string[] key) {
			RegistryKey reg = Registry.LocalMachine.OpenSubKey(regPath + key[0]);
			if(reg == null && key[2].Length > 0) {
				return key[2];
			} else if(reg == null && key[2].Length == 0) {
				throw new SettingNotFoundException(@"[HKLM]\" + regPath + key[0] + " not found");
			}
			string val;
			if(key[2].Length == 0) {
				val = (string)reg.GetValue(key[1]);
			} else {
				val = (string)reg.GetValue(key[1], key[2]);
			}
			reg.Close();
			if(val == null) {
				throw new SettingNotFoundException("Setting not found: " + regPath + key[0] + ":" + key[1] + "");
			}
			return val;
		}

		public static int getInt(string[] key) {
			string val = Settings.getString(key);
			// A non-numeric value throws from Int32.Parse.
			return Int32.Parse(val);
		}

		public static long getLong(string[] key) {
			string val = Settings.getString(key);
			return Int64.Parse(val);
		}

		public static bool getBool(string[] key) {
			string val = Settings.getString(key);
			return Boolean.Parse(val);
		}

		public static void setValue(string[] key, string val) {
			RegistryKey reg = Registry.LocalMachine.OpenSubKey(regPath + key[0], true);
			if(reg == null) {
				// Creates the whole subkey path when it is missing, and the key returned is open
				// for writing.
				reg = Settings.createKeys(regPath + key[0]);
			}
			reg.SetValue(key[1], val);
			reg.Close();
		}

		public static void setValue(string[] key, int val, bool create) {
			string strVal = val.ToString();
			Settings.setValue(key, strVal);
		}

		public static void setValue(string[] key, long val) {
			string strVal = val.ToString();
			Settings.setValue(key, strVal);
		}

		public static void setValue(string[] key, bool val) {
			string strVal = val.ToString();
			Settings.setValue(key, strVal);
		}

		public static void deleteValue(string[] key) {
			// The subkey must exist, because a missing one leaves reg null.
			RegistryKey reg = Registry.LocalMachine.OpenSubKey(regPath + key[0], true);
			reg.DeleteValue(key[1]);
			reg.Close();
		}

		public static void deleteKey(string[] key) {
			// Deletes the whole subkey with every value in it. For example, TEST_STRING removes
			// all three test values.
			Registry.LocalMachine.DeleteSubKeyTree(regPath + key[0]);
		}

		public static RegistryKey createKeys(string keypath) {
			char[] keyArray = {'\\'};
			// For example, Software\Jalrino\RemoteEventServer\App splits into four names, which
			// are created one level at a time.
			string[] subkeys = keypath.Split(keyArray);
			return Settings.createSubKey(Registry.LocalMachine, subkeys, 0);
		}

		private static RegistryKey createSubKey(RegistryKey parent, string[] subkeys, int depth) {
			parent = parent.CreateSubKey(subkeys[depth++]);
			if(depth < subkeys.Length) {
				// Each parent is disposed once its child is open. Only the deepest key is returned
				// open, and the caller must close it.
				using(parent) {
					return Settings.createSubKey(parent, subkeys, depth);
				}
			}
			return parent;
		}

		public static string[] verifySettings() {
			string[] missing = null;

			return missing;
		}

		[STAThread()]
		public static void Main(string[] args) {
			try {
				System.Diagnostics.TextWriterTraceListener listener = new System.Diagnostics.TextWriterTraceListener(Console.Out);
				Debug.Listeners.Add(listener);

				Settings.setValue(Settings.TEST_STRING, "Test");
				Settings.setValue(Settings.TEST_INT, 666L);
				Settings.setValue(Settings.TEST_BOOL, true);
				Settings.deleteValue(Settings.TEST_STRING);
				Settings.deleteValue(Settings.TEST_INT);
				Settings.deleteValue(Settings.TEST_BOOL);
				Settings.deleteKey(Settings.TEST_STRING);
			} catch(Exception e) {
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
			}
		}

	}
}
