/*
 * Converts between Color values and six-digit hex RGB strings, and parses hex strings to unsigned
 * integers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Jalrino.AdCalV2.Util
{
	public class ColorConverter
	{
		public static Color RGBStringToColor(String rgb)
		{
			if(!rgb.StartsWith("#"))rgb = "#" + rgb;
			System.Web.UI.WebControls.WebColorConverter c = new System.Web.UI.WebControls.WebColorConverter(); 
			return (Color)c.ConvertFromString(rgb);
		}
		public static String ColorToRGBString(Color col)
		{
			int i = col.ToArgb();
			String hex = String.Format("0x{0:X8}", i);
			// Drops the "0x" and the two alpha digits: opaque red formats as "0xFFFF0000" and
			// returns "FF0000".
			return hex.Substring(4);
		}
		public static uint RGBStringToUInt(String rgb)
		{
			return System.Convert.ToUInt32(rgb.Trim(),16);
		}
	}
}
