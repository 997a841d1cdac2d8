using System;
using System.Data;
using System.Text;
using System.Windows.Forms;

using log4net;
using LorroDor;
using LorroDor.RemoteEvent;
using Jalrino.AdCalV2.Db;

namespace Jalrino.AdCalV2.Util
{
	/// <summary>
	/// The signature check. When it is active (a value shared by every calendar, kept in the
	/// database Settings table) and the local check of this computer is on, bookings, prints and
	/// customer lists ask for the signature of a resource. Admin functions always ask for the
	/// admin signature (or the root user's). SignatureForm is the dialog.
	/// </summary>
	public class Security
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(Security));

		/// <summary>
		/// The local check: PowerUser turns it off for this computer's user.
		/// </summary>
		public enum Level { Normal, PowerUser }

		private const string ActiveSetting = "SecurityActive";
		private const string AdminSignatureSetting = "AdminSignature";
		private const string PowerUserSignatureSetting = "PowerUserSignature";

		/// <summary>
		/// The root user's signature; the setup writes it, it is in no code.
		/// </summary>
		private static RegSetting ROOT_USER_SIGNATURE = new RegSetting(@"Software\Jalrino\Calendar\Security", "rootSignature", "", true, "LocalMachine");

		private static Security instance = null;
		private static readonly object instanceLock = new object();

		private bool active;

		private Security()
		{
			active = StoredActive();
		}

		public static Security GetInstance()
		{
			lock (instanceLock)
			{
				if (instance == null)
				{
					instance = new Security();
				}
				return instance;
			}
		}

		#region Active

		/// <summary>
		/// Whether the signature check is on for all calendars; read from the database when the
		/// calendar starts. A new value is stored and sent to the other calendars; a value that
		/// is stored already (as when another calendar sent it) is only taken over.
		/// </summary>
		public bool Active
		{
			get { return active; }
			set
			{
				if (value == active)
				{
					return;
				}
				active = value;
				if (StoredActive() != value)
				{
					SetSetting(ActiveSetting, value.ToString());
					RemoteEventUtil.RaiseSecurityActiveRemoteEvent(value ? 1 : 0);
				}
			}
		}

		private static bool StoredActive()
		{
			string value = GetSetting(ActiveSetting);
			return value != null && bool.Parse(value);
		}

		/// <summary>
		/// Turns the check on or off after the admin signature.
		/// </summary>
		public void ToggleActive()
		{
			if (ValidateAdmin())
			{
				Active = !Active;
			}
		}

		/// <summary>
		/// True when a signature is to be asked for: the check is active and on for this computer.
		/// </summary>
		public bool AskForSignature()
		{
			return Active && LocalSecurityCheckOn();
		}

		#endregion

		#region Local check

		public Level CurrentLevel
		{
			get
			{
				try
				{
					string level = Settings.getString(CalendarSettings.SecurityLevel);
					if (level.Equals(Level.PowerUser.ToString()))
					{
						return Level.PowerUser;
					}
				}
				catch (SettingNotFoundException)
				{
				}
				return Level.Normal;
			}
		}

		public bool LocalSecurityCheckOn()
		{
			return CurrentLevel != Level.PowerUser;
		}

		public void TurnOnLocalSignatureCheck()
		{
			Settings.setValue(CalendarSettings.SecurityLevel, Level.Normal.ToString());
		}

		public void TurnOffLocalSignatureCheck()
		{
			Settings.setValue(CalendarSettings.SecurityLevel, Level.PowerUser.ToString());
		}

		#endregion

		#region Validation

		/// <summary>
		/// Asks for any resource's signature. Returns that resource, or null when cancelled.
		/// </summary>
		public ResourceRow ValidateAnyResource()
		{
			using (SignatureForm frm = new SignatureForm())
			{
				frm.ValidateMethod = SignatureForm.Method.AnyResource;
				if (frm.ShowDialog() == DialogResult.OK && frm.Valid)
				{
					return frm.Resource;
				}
				return null;
			}
		}

		/// <summary>
		/// Asks for the signature of the resource resId.
		/// </summary>
		public bool ValidateResource(int resId)
		{
			ResourceRow resource;
			using (AdCalDb db = new AdCalDb())
			{
				resource = db.ResourceCollection.GetByPrimaryKey(resId);
			}
			if (resource == null)
			{
				return false;
			}
			using (SignatureForm frm = new SignatureForm())
			{
				frm.ValidateMethod = SignatureForm.Method.Resource;
				frm.Resource = resource;
				return frm.ShowDialog() == DialogResult.OK && frm.Valid;
			}
		}

		/// <summary>
		/// Asks for the admin signature; the root user's is taken too.
		/// </summary>
		public bool ValidateAdmin()
		{
			using (SignatureForm frm = new SignatureForm())
			{
				frm.ValidateMethod = SignatureForm.Method.Admin;
				frm.Signature = GetAdminSignature();
				frm.RootSignature = GetRootUserSignature();
				return frm.ShowDialog() == DialogResult.OK && frm.Valid;
			}
		}

		#endregion

		#region Signatures

		/// <summary>
		/// A signature suggested from a name: the initials of its words, e.g. "Anna Berg" gives "AB".
		/// </summary>
		public string GetSignature(string name)
		{
			StringBuilder signature = new StringBuilder();
			foreach (string word in name.Split(' ', '-'))
			{
				if (word.Length > 0 && signature.Length < 6)
				{
					signature.Append(Char.ToUpper(word[0]));
				}
			}
			return signature.ToString();
		}

		public void SetAdminSignature(string signature)
		{
			SetSetting(AdminSignatureSetting, signature);
		}

		/// <summary>
		/// The admin signature; until one is set, the root user's.
		/// </summary>
		public string GetAdminSignature()
		{
			return SignatureOrRoot(GetSetting(AdminSignatureSetting));
		}

		public void SetPowerUserSignature(string signature)
		{
			SetSetting(PowerUserSignatureSetting, signature);
		}

		/// <summary>
		/// The power user's signature; until one is set, the root user's.
		/// </summary>
		public string GetPowerUserSignature()
		{
			return SignatureOrRoot(GetSetting(PowerUserSignatureSetting));
		}

		private string SignatureOrRoot(string signature)
		{
			if (signature == null || signature.Length == 0)
			{
				return GetRootUserSignature();
			}
			return signature;
		}

		/// <summary>
		/// The root user's signature from the setting the setup writes. An empty value counts as
		/// missing, so an empty signature never passes.
		/// </summary>
		public string GetRootUserSignature()
		{
			string signature = Settings.getString(ROOT_USER_SIGNATURE);
			if (signature.Trim().Length == 0)
			{
				throw new SettingNotFoundException(Settings.ToString(ROOT_USER_SIGNATURE) + ":" + ROOT_USER_SIGNATURE.key + " is empty");
			}
			return signature;
		}

		#endregion

		private static string GetSetting(string name)
		{
			using (AdCalDb db = new AdCalDb())
			{
				return (string)db.SettingsCollection.GetValue(name);
			}
		}

		/// <summary>
		/// Stores the value as given: signatures are compared case by case.
		/// </summary>
		private static void SetSetting(string name, string value)
		{
			using (AdCalDb db = new AdCalDb())
			{
				DataTable table = db.SettingsCollection.GetRecord(name);
				if (table.Rows.Count == 1)
				{
					table.Rows[0][SettingsCollection.SettingValueColumn] = value;
					db.SettingsCollection.Update(table);
				}
				else
				{
					db.SettingsCollection.SetValue(name, value);
				}
			}
		}
	}
}
