using System.Drawing;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// COLOR PALLETE USED IN CALENDAR
	/// COLORS SHOULD BE WRITTEN IN CAP LETTERS
	/// </summary>
	public class CalendarColors
	{
		/// <summary>
		/// Holds only static colour values, and the private constructor prevents instances.
		/// </summary>
		private CalendarColors()
		{}

		#region System colors

		public static readonly Color SoftGray			= ColorConverter.RGBStringToColor("808080"); // Soft border color
		public static readonly Color DarkGray			= ColorConverter.RGBStringToColor("9F9F9F"); // Daterange textbox color
		public static readonly Color SmokeGray			= ColorConverter.RGBStringToColor("E6E6E6"); // Calendar available color
		public static readonly Color SoftGreen			= ColorConverter.RGBStringToColor("D8F2A2"); // Date selected
		public static readonly Color MintGreen			= ColorConverter.RGBStringToColor("D3E9E8"); // Appointment scheduled background
		public static readonly Color DarkMintGreen		= ColorConverter.RGBStringToColor("69A29F"); // Appointment scheduled dark background
		public static readonly Color BloodRed			= ColorConverter.RGBStringToColor("CE0000"); // IN SOURCE ONLY: CURSOR OFF DAY, APPOINTMENT BUTTON, TIMEBUTTON
		public static readonly Color LightRed			= ColorConverter.RGBStringToColor("F8D6E4"); // Message failed color
		public static readonly Color BoneWhite			= ColorConverter.RGBStringToColor("F9F9F0"); // Messenger color
		public static readonly Color BabyBlue			= ColorConverter.RGBStringToColor("D5E0F7"); // Messenger selected color


		public static readonly Color Gray				= System.Drawing.Color.Gray;
		public static readonly Color White				= System.Drawing.Color.White;

		/// <summary>
		/// Color used to draw free-text into monthly calendar
		/// </summary>
		public static readonly uint TextNoteUint = 14997240; // E4D6F8

		/// <summary>
		/// the previous color used to set the state of selected message to NOT_SENT
		/// </summary>
		public static readonly string MessageNotSentHEX = "F0F9F9";

		/// <summary>
		/// the color used to set the state of selected message to Waithing
		///</summary>
		public static readonly string MessageWaithingHEX = "98FCFA";

		/// <summary>
		/// the previous color used to set the state of the selected message to DELIVERED
		/// </summary>
		public static readonly string MessageSentHEX = "808040";

		/// <summary>
		/// the previous color used to set the state of the selected message to FAILED
		///</summary>
		public static readonly string MessageFailedHEX = "E4D6F8";
		// Available
		public static readonly uint NotAvailableGray = 8421504; //808080
		/// <summary>
		/// Each uint is the decimal form of the hex in its trailing comment: 15792633 is 0xF0F9F9.
		/// AvailableWhite and MessageNotSentUint hold that value separately, so changing one does
		/// not change the other.
		/// </summary>
		public static readonly uint AvailableWhite = 15792633; // F0F9F9
		public static readonly uint AvailableShadowWhite = 15920874; // F2EEEA
		
		// Message cells
		public static readonly uint MessageNotSentUint = 15792633; // F0F9F9
		/// <summary>
		/// 8421440 is 0x808040, the same digits as MessageSentHEX, held as a number.
		/// </summary>
		public static readonly uint MessageSentUint = 8421440; // 808040
		public static readonly uint MessageDeliveredUint = 8421440; // 808040, MessageSentHEX: the DELIVERED colour
		/// <summary>
		/// 14997240 is 0xE4D6F8, the same as MessageFailedHEX and TextNoteUint.
		/// </summary>
		public static readonly uint MessageFailedUint = 14997240; // E4D6F8
		
		#endregion
	}
}
