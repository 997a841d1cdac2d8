using System;
using System.Windows.Forms;

namespace PelbeTec
{
	/// <summary>
	/// The calendar's licence. The code holds no serial scheme, so no serial is valid: registration
	/// refuses every serial and the licence stays TRIAL.
	/// </summary>
	public class AdCalLicense
	{
		public const string TRIAL = "TRIAL";

		private static AdCalLicense instance = null;
		private static readonly object instanceLock = new object();

		private LicenseHolder license = new LicenseHolder();
		private string type = TRIAL;

		private AdCalLicense()
		{
		}

		public static AdCalLicense GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new AdCalLicense();
				}
				return instance;
			}
		}

		/// <summary>
		/// The registered user, organisation and serial; all empty for a trial.
		/// </summary>
		public LicenseHolder License
		{
			get { return license; }
		}

		/// <summary>
		/// "PRO" for a registered licence, "TRIAL" otherwise.
		/// </summary>
		public string Type
		{
			get { return type; }
		}

		public bool IsTRIAL
		{
			get { return TRIAL.Equals(type); }
		}

		/// <summary>
		/// Shows the trial's info dialog. True when the user confirms and the calendar goes on.
		/// </summary>
		public static bool ShowLicenseInfoDialog()
		{
			using (LicenseInfoForm frm = new LicenseInfoForm())
			{
				frm.LicenseType = GetInstance().Type;
				return frm.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>
		/// Registers name, organisation and serial. No serial is valid, so this always refuses and
		/// the licence stays as it is.
		/// </summary>
		public bool RegisterLicense(string user, string organization, string serialNumber)
		{
			return false;
		}

		/// <summary>
		/// Drops any registration: the licence is a fresh TRIAL again.
		/// </summary>
		public static void UnregisterLicense()
		{
			lock (instanceLock)
			{
				instance = new AdCalLicense();
			}
		}

		/// <summary>
		/// A Lite licence limits the number of resources. No Lite licence can be registered (no
		/// serial is valid) and the trial has no such limit, so it is never exceeded.
		/// </summary>
		public static bool IsLiteVersionLimitExeeded(int resourceCount)
		{
			return false;
		}
	}

	/// <summary>
	/// Who a licence is registered to.
	/// </summary>
	public class LicenseHolder
	{
		private string user = "";
		private string organization = "";
		private string serialNumber = "";

		public string User
		{
			get { return user; }
		}

		public string Organization
		{
			get { return organization; }
		}

		public string SerialNumber
		{
			get { return serialNumber; }
		}
	}
}
