using System;
using System.Resources;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// Utilities class for accessing resources
	/// </summary>
	public class ResUtil
	{
		
		private ResUtil()
		{
		}

		/// <summary>
		/// Fetches the requested resource string from a resource manager
		/// </summary>
		/// <param name="name">Name of requested resource</param>
		/// <param name="resourceManager"> The ResourceManager form which the resource shall be fetched </param>
		/// <returns>A resource string</returns>
		public static string GetResourceString(string name, ResourceManager resourceManager)
		{
			if(resourceManager==null)
			{
				throw new Exception("LocalizableEditor.GetResourceString() Resource Manager not set");
			}
			
			String str = resourceManager.GetString(name);
			if(str==null)
			{
				throw new Exception("LocalizableEditor.GetResourceString() Could not find resource string for: "+name);
			}
			return str;
		}
	}
}
