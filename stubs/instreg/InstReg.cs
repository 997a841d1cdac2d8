// Stand-in for Firebird's Windows tool instreg.exe: install records the Firebird root (the folder above
// the tool's bin folder) as the DefaultInstance in the registry, remove deletes it. The exit code is 0
// on success, 1 on failure, as the installer reads it.
using System;
using System.IO;
using Microsoft.Win32;

namespace FirebirdTools
{
	public class InstReg
	{
		private const string InstancesKey = @"SOFTWARE\Firebird Project\Firebird Server\Instances";
		private const string Instance = "DefaultInstance";

		public static int Main(string[] args)
		{
			string command = args.Length > 0 ? args[0].ToLower() : "";
			try
			{
				if (command == "install")
				{
					string root = Path.GetDirectoryName(Path.GetDirectoryName(Path.GetFullPath(typeof(InstReg).Assembly.Location))) + Path.DirectorySeparatorChar;
					RegistryKey key = Registry.LocalMachine.CreateSubKey(InstancesKey);
					key.SetValue(Instance, root);
					key.Close();
				}
				else if (command == "remove")
				{
					RegistryKey key = Registry.LocalMachine.OpenSubKey(InstancesKey, true);
					if (key == null || key.GetValue(Instance) == null)
						return Fail("Firebird is not installed in the registry");
					key.DeleteValue(Instance);
					key.Close();
				}
				else
				{
					return Fail("usage: instreg install|remove");
				}
				Console.WriteLine("instreg " + command + ": done");
				return 0;
			}
			catch (Exception e)
			{
				return Fail(e.Message);
			}
		}

		private static int Fail(string message)
		{
			Console.Error.WriteLine("instreg: " + message);
			return 1;
		}
	}
}
