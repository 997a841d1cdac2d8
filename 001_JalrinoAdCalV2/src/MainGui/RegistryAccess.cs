using Microsoft.Win32;

namespace Jalrino.AdCalV2.MainGui
{
	/// <summary>
	/// A class that provides access to windows registry
	/// </summary>
	public class RegistryAccess
	{
		private const string SOFTWARE_KEY = "Software";
		private const string COMPANY_NAME = "Jalrino";
		private const string APPLICATION_NAME = "Calendar";
		
		/// <summary>
		/// Returns value from registry
		/// </summary>
		/// <param name="key">key</param>
		/// <param name="defaultValue">returned if nonexisting key</param>
		public static string GetStringRegistryValue(string key, string defaultValue)
		{
			// Reads from HKCU\Software\Jalrino\Calendar. If the company or application key is
			// missing, defaultValue is returned.
			RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY, false);
			RegistryKey companyKey = rootKey.OpenSubKey(COMPANY_NAME, false);
			RegistryKey appKey;
			if (companyKey != null)
			{
				appKey = companyKey.OpenSubKey(APPLICATION_NAME, true);
				if (appKey != null)
				{
					// Value names are compared exactly and case-sensitively with key. If no name
					// matches, defaultValue is returned.
					string[] names = appKey.GetValueNames();
					
					foreach( string name in names)
					{
						if (name == key)
						{
							return (string)appKey.GetValue(name);
						}
					}
				}
			}
			return defaultValue;
		}
		
		/// <summary>
		/// Stores value to registry
		/// </summary>
		/// <param name="key">key</param>
		/// <param name="stringValue">value</param>
		public static void SetStringRegistryValue(string key, string stringValue)
		{
			RegistryKey rootKey = Registry.CurrentUser.OpenSubKey(SOFTWARE_KEY, true);
			// CreateSubKey opens the key when it already exists, so repeated calls reuse the same
			// company and application keys rather than failing.
			RegistryKey companyKey = rootKey.CreateSubKey(COMPANY_NAME);
			if (companyKey != null)
			{
				RegistryKey appKey = companyKey.CreateSubKey(APPLICATION_NAME);
				
				if (appKey != null)
				{
					// Writes the value as a string, replacing any earlier value stored under the
					// same name.
					appKey.SetValue(key, stringValue);
		
				}
			}
								
		}
	}
}
