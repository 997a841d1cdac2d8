// Stand-in for Firebird's Windows tool instsvc.exe (install/start/stop/remove of the service
// FirebirdServerDefaultInstance). Here the service is Debian's Firebird server /usr/sbin/firebird,
// registered in the service manager stand-in (stubs/ServiceController) and started and stopped by it.
// The exit code is 0 on success, 1 on failure, as the installer reads it.
using System;
using System.ServiceProcess;
using Microsoft.Win32;

namespace FirebirdTools
{
	public class InstSvc
	{
		private const string ServiceName = "FirebirdServerDefaultInstance";
		private const string ServiceKey = @"SYSTEM\CurrentControlSet\Services\" + ServiceName;
		private const string Server = "/usr/sbin/firebird";
		private const string Port = "3050";

		public static int Main(string[] args)
		{
			string command = args.Length > 0 ? args[0].ToLower() : "";
			try
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(ServiceKey);
				bool installed = key != null && key.GetValue("ImagePath") != null;
				if (key != null)
					key.Close();
				ServiceController service = new ServiceController(ServiceName);
				switch (command)
				{
					case "install":
						if (installed)
							return Fail("the service " + ServiceName + " is already installed");
						key = Registry.LocalMachine.CreateSubKey(ServiceKey);
						key.SetValue("ServiceName", ServiceName);
						key.SetValue("ImagePath", Server);
						key.SetValue("Port", Port);
						key.Close();
						break;
					case "remove":
						if (!installed)
							return Fail("the service " + ServiceName + " is not installed");
						Registry.LocalMachine.DeleteSubKeyTree(ServiceKey);
						break;
					case "start":
						if (service.Status == ServiceControllerStatus.Stopped)
							service.Start();
						service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
						break;
					case "stop":
						if (service.Status == ServiceControllerStatus.Running)
							service.Stop();
						service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
						break;
					default:
						return Fail("usage: instsvc install|remove|start|stop");
				}
				Console.WriteLine("instsvc " + command + ": " + ServiceName + " done");
				return 0;
			}
			catch (Exception e)
			{
				return Fail(e.Message);
			}
		}

		private static int Fail(string message)
		{
			Console.Error.WriteLine("instsvc: " + message);
			return 1;
		}
	}
}
