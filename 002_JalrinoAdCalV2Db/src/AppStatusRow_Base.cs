/*
 * Holds one appointment status record: its id, description and colour string, each a plain get/set
 * property with no checks. ToString lists all three fields after the runtime type name.
 */
using System;
using System.Text;

namespace Jalrino.AdCalV2.Db 
{
	public abstract class AppStatusRow_Base
	{
		private Int32 _appStatId;
		private string _description;
		private string _color;

		public AppStatusRow_Base()
		{
		}

		/* Properties */
		public Int32 AppStatId
		{
			get
			{
				return _appStatId;
			}
			set
			{
				_appStatId = value;
			}
		}
			
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}
			
		public string Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}
			
		// Overridden
		public override string ToString()
		{  
			// GetType() gives the derived name, so the output reads like "AppStatusRow:
			// AppStatId=1  Description=Booked  Color=..."
			StringBuilder str = new StringBuilder(this.GetType().Name);
			str.Append(':');
			
			str.Append("  AppStatId="+AppStatId);
			
			str.Append("  Description="+Description);
			
			str.Append("  Color="+Color);

			return str.ToString();
		}
	}
}
