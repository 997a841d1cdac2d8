// Stand-in for the Win32 security wrapper Microsoft.Win32.Security (WindowsUser, SecuredObject,
// AccessRights, AceInheritanceFlags), which can't be had here. Its Linux equivalent: access granted
// to a group is the file's group (chgrp) with group read/write (chmod); a directory whose grant
// reaches its children also gets the setgid bit, so files made in it belong to the group.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Win32.Security
{
	[Flags]
	public enum AccessRights
	{
		Synchronize = 0x100000,
		Modify = 0x1301BF
	}

	[Flags]
	public enum AceInheritanceFlags
	{
		None = 0,
		ContainerInherit = 2
	}

	public enum SecuredObjectType
	{
		File = 1
	}

	/// <summary>
	/// A user or group; the well-known group Users is the group "users".
	/// </summary>
	public class WindowsUser
	{
		private string name;

		public WindowsUser(string name)
		{
			this.name = name;
		}

		public string Name
		{
			get { return name; }
		}

		public static class WellKnownIdentities
		{
			public static WindowsUser Users
			{
				get { return new WindowsUser("users"); }
			}
		}
	}

	/// <summary>
	/// A file or directory whose permissions are set.
	/// </summary>
	public class SecuredObject
	{
		private string path;
		private Permissions permissions;

		public SecuredObject(string path, SecuredObjectType type)
		{
			if (!File.Exists(path) && !Directory.Exists(path))
			{
				throw new FileNotFoundException("No such file or directory", path);
			}
			this.path = path;
			permissions = new Permissions(path);
		}

		public Permissions Permissions
		{
			get { return permissions; }
		}
	}

	public class Permissions
	{
		private string path;
		private bool inheritFromParent = true;

		internal Permissions(string path)
		{
			this.path = path;
		}

		/// <summary>
		/// Linux permissions are not inherited from the parent directory, so false is what they are.
		/// </summary>
		public bool InheritFromParent
		{
			get { return inheritFromParent; }
			set { inheritFromParent = value; }
		}

		/// <summary>
		/// Gives the group read and write access (Modify; on a directory also entry into it).
		/// </summary>
		public void GrantAccess(WindowsUser user, AccessRights rights, AceInheritanceFlags inheritance)
		{
			bool directory = Directory.Exists(path);
			string mode = "g+r";
			if ((rights & AccessRights.Modify) == AccessRights.Modify)
			{
				mode += "w";
			}
			if (directory)
			{
				mode += "x";
				if ((inheritance & AceInheritanceFlags.ContainerInherit) != 0)
				{
					mode += "s";
				}
			}
			Run("chgrp", user.Name);
			Run("chmod", mode);
		}

		private void Run(string command, string argument)
		{
			ProcessStartInfo info = new ProcessStartInfo(command, argument + " \"" + path.Replace("\"", "\\\"") + "\"");
			info.UseShellExecute = false;
			info.RedirectStandardError = true;
			using (Process process = Process.Start(info))
			{
				string error = process.StandardError.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					throw new UnauthorizedAccessException(command + " " + argument + " " + path + ": " + error.Trim());
				}
			}
		}
	}
}
