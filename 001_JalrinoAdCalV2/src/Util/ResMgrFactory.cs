using System;
using System.Collections;
using System.Resources;
using System.Reflection;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// Singleton factory to fetch resource manager objects from cache if present
	/// </summary>
	public class ResMgrFactory
	{

		/// <summary>Strings used as resource manager names.</summary>		
		public static readonly String Util = "Jalrino.AdCalV2.Resx.UtilStrings";
		public static readonly String Report = "Jalrino.AdCalV2.Resx.ReportStrings";
		public static readonly String Appointment = "Jalrino.AdCalV2.Resx.AppointmentStrings";
		public static readonly String Customer = "Jalrino.AdCalV2.Resx.CustomerStrings";
		public static readonly String Calendar = "Jalrino.AdCalV2.Resx.CalendarStrings";
		public static readonly String Admin = "Jalrino.AdCalV2.Resx.AdminStrings";
		public static readonly String MainGui = "Jalrino.AdCalV2.Resx.MainGui";
		public static readonly String Company = "Jalrino.AdCalV2.Resx.CompanyStrings";
		public static readonly String CalendarGroup = "Jalrino.AdCalV2.Resx.CalendarGroupStrings";
		public static readonly String Resource = "Jalrino.AdCalV2.Resx.ResourceStrings";
		public static readonly String Treatment = "Jalrino.AdCalV2.Resx.TreatmentStrings";
		public static readonly String Holidays = "Jalrino.AdCalV2.Resx.Holidays";
		public static readonly String WorkSchedule = "Jalrino.AdCalV2.Resx.WorkScheduleStrings";
		public static readonly String Common = "Jalrino.AdCalV2.Resx.Common";

		/// <summary>Hash table to hold the resource managers.</summary>
		static private Hashtable resMgrs = new Hashtable();

		/// <summary>Private constructor</summary>
		private ResMgrFactory() {}
		
		/// <summary>Fetches a resource manager with given name.</summary>
		/// <param name="resourceMgrName">The name of the resource manager to fetch.</param>
		public static ResourceManager GetResMgr(String resourceMgrName)
		{
			// A missing name returns null from the Hashtable and leads to a new manager being
			// created and cached.
			ResourceManager res = (ResourceManager)resMgrs[resourceMgrName];
			if(res == null)
			  { 
				  res = GetResource(resourceMgrName);
				  resMgrs.Add(resourceMgrName,res);
			  }
			
			return res;
		}

		private static ResourceManager GetResource(String resourceString)
		{
			// Creating the manager does not load anything, so a wrong name only fails later when a
			// string is looked up.
			return new ResourceManager(resourceString, Assembly.GetExecutingAssembly());
		}
	}
}
