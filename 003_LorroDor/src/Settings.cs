/*
 * Reads and writes string values in the registry as described by a RegSetting. Its hive picks
 * CurrentUser or LocalMachine, path names the subkey and key names the value. Its value field is
 * the default on read and the data on write. Typed getters parse the string from getString. Typed
 * setters store their ToString text through the string setValue, which builds missing subkeys with
 * createKeys.
 */
using System;
using Microsoft.Win32;
using log4net;

namespace LorroDor
{
	/// <summary>
	/// Summary description for Settings.
	/// </summary>
	public abstract class Settings
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(Settings));

		public static string ToString(RegSetting key)
		{
			return "[" + key.hive + "]\\" + key.path;
		}

		public static string getString(RegSetting key)
		{
			// A non-empty key.value is the default: it is returned when the subkey is missing and
			// passed to GetValue when the value is missing. With an empty default, either missing
			// item throws SettingNotFoundException.
			RegistryKey subkey = getRegistryTree(key).OpenSubKey(key.path);

			if (subkey == null && key.value.Length > 0)
			{
				return key.value;
			}
			if (subkey == null && key.value.Length == 0)
			{
				throw new SettingNotFoundException("[" + key.hive + "]\\" + key.path + " not found");
			}

			string val;

			if (key.value.Length == 0)
			{
				// The stored value is cast to string, so a value of another registry type throws
				// InvalidCastException.
				val = (string) subkey.GetValue(key.key);
			}
			else
			{
				val = (string) subkey.GetValue(key.key, key.value);
			}
			subkey.Close();
			
			if (val == null)
			{
				throw new SettingNotFoundException("[" + key.hive + "]\\" + key.path + ":" + key.key + "");
			}
			return val;
		}

		public static int getInt(RegSetting key)
		{
			string val = getString(key);
			// Text that does not parse throws FormatException; getBool accepts only true or false,
			// in any letter case.
			return int.Parse(val);
		}

		public static long getLong(RegSetting key)
		{
			string val = getString(key);
			return long.Parse(val);
		}

		public static bool getBool(RegSetting key)
		{
			string val = getString(key);
			return bool.Parse(val);
		}

		public static void setValue(RegSetting key, string val) 
		{
			RegistryKey subKey = getRegistryTree(key).OpenSubKey(key.path, true);

			if (subKey == null) 
			{
				// A missing path is created level by level, and the key returned is open for
				// writing.
				subKey = createKeys( key );
			}
			
			subKey.SetValue(key.key, val);
			
			subKey.Close();
		}

		public static void setValue(RegSetting key, int val, bool create) 
		{
			setValue(key, val.ToString());
		}

		public static void setValue(RegSetting key, long val) 
		{
			setValue(key, val.ToString());
		}

		public static void setValue(RegSetting key, bool val) 
		{
			setValue(key, val.ToString());
		}

		public static RegSetting getRegSetting(RegSetting key)
		{
			// Returns a copy whose value holds what the registry stores, or the old default if the
			// value is missing.
			return new RegSetting(key.path, key.key, getString(key), key.verify, key.hive);
		}
		
		public static void setRegSetting(RegSetting key)
		{
			setValue(key, key.value);
		}

		public static void deleteValue(RegSetting key)
		{
			RegistryKey subKey = getRegistryTree(key).OpenSubKey(key.path, true);
			subKey.DeleteValue(key.key);
			subKey.Close();
		}

		public static void deleteKey(RegSetting key)
		{
			// Removes the subkey and everything below it.
			getRegistryTree(key).DeleteSubKeyTree(key.path);
		}

		public static RegistryKey createKeys(RegSetting key)
		{
			char[] sep = {'\\'};
			string[] subkeys = key.path.Split(sep);
			
			return createSubKey( getRegistryTree(key), subkeys, 0 );
		}

		private static RegistryKey getRegistryTree(RegSetting key)
		{
			// Only the exact text CurrentUser selects that hive; any other text selects
			// LocalMachine.
			if (key.hive.Equals("CurrentUser"))
				return Registry.CurrentUser;
			
			return Registry.LocalMachine;
		}

		private static RegistryKey createSubKey(RegistryKey parent, string[] subkeys, int depth)
		{
			// Creates or opens one level per call. For path A\B\C it opens A under the hive, then
			// B under A, and returns C. A and B are disposed after the recursion returns; the hive
			// never is, and the caller must close the returned key.
			parent = parent.CreateSubKey(subkeys[depth++]);
			if (depth < subkeys.Length) 
			{
				using (parent)
				{
					return createSubKey(parent, subkeys, depth);
				}
			}
			return parent;
		}

		public static string[] verifySettings() 
		{
			return null;
		}
	}
}
