// Stand-in for System.ServiceProcess.ServiceController, the client of the Windows service manager, which
// Mono does not implement (it throws NotImplementedException). The services are registered as Windows
// keeps them, under HKLM\SYSTEM\CurrentControlSet\Services\<name> in the (Mono) registry: ServiceName is
// the name (Mono's registry keeps key names in lower case); ImagePath is the command that starts the
// service; PidFile, where the service writes its process id (otherwise the process is the one whose
// command line is ImagePath); Port, where a started service listens.
// Start runs ImagePath detached (setsid, no terminal); Stop sends the process SIGTERM.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		StartPending = 2,
		StopPending = 3,
		Running = 4,
		ContinuePending = 5,
		PausePending = 6,
		Paused = 7
	}

	public class ServiceController
	{
		private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";

		private string serviceName;
		private bool stopping = false;

		public ServiceController(string name)
		{
			serviceName = name;
		}

		public string ServiceName
		{
			get { return serviceName; }
		}

		public string MachineName
		{
			get { return "."; }
		}

		/// <summary>
		/// The registered services.
		/// </summary>
		public static ServiceController[] GetServices()
		{
			ArrayList services = new ArrayList();
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey))
			{
				if (key != null)
				{
					foreach (string name in key.GetSubKeyNames())
					{
						using (RegistryKey service = key.OpenSubKey(name))
						{
							if (service.GetValue("ImagePath") != null)
								services.Add(new ServiceController((string)service.GetValue("ServiceName", name)));
						}
					}
				}
			}
			return (ServiceController[])services.ToArray(typeof(ServiceController));
		}

		private string Value(string name)
		{
			using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + serviceName))
			{
				object value = key == null ? null : key.GetValue(name);
				if (name == "ImagePath" && value == null)
					throw new InvalidOperationException("Service " + serviceName + " was not found on computer '.'.");
				return value == null ? "" : value.ToString().Trim();
			}
		}

		public ServiceControllerStatus Status
		{
			get
			{
				Value("ImagePath");
				int pid = ProcessId();
				string port = Value("Port");
				bool listening = port.Length == 0 ? pid != 0 : Listening(Int32.Parse(port));
				if (pid == 0 && !listening)
					return ServiceControllerStatus.Stopped;
				if (stopping)
					return ServiceControllerStatus.StopPending;
				return listening ? ServiceControllerStatus.Running : ServiceControllerStatus.StartPending;
			}
		}

		public bool CanStop
		{
			get { return Status == ServiceControllerStatus.Running; }
		}

		public void Start()
		{
			string command = Value("ImagePath");
			if (Status != ServiceControllerStatus.Stopped)
				throw new InvalidOperationException("Cannot start service " + serviceName + " on computer '.'.");
			ProcessStartInfo info = new ProcessStartInfo("/bin/sh", "-c \"setsid " + command.Replace("\"", "\\\"") + " </dev/null >/dev/null 2>&1 &\"");
			info.UseShellExecute = false;
			using (Process sh = Process.Start(info))
			{
				sh.WaitForExit();
			}
			stopping = false;
		}

		public void Stop()
		{
			int pid = ProcessId();
			if (pid == 0)
				throw new InvalidOperationException("Cannot stop service " + serviceName + " on computer '.'.");
			stopping = true;
			using (Process kill = Process.Start("kill", "-TERM " + pid))
			{
				kill.WaitForExit();
			}
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			DateTime end = DateTime.Now + timeout;
			while (Status != desiredStatus)
			{
				if (DateTime.Now > end)
					throw new TimeoutException("Time out has expired and the operation has not been completed.");
				Thread.Sleep(250);
			}
			if (desiredStatus == ServiceControllerStatus.Stopped)
				stopping = false;
		}

		/// <summary>
		/// The running service's process: the one in the pid file, or the one started by ImagePath.
		/// </summary>
		private int ProcessId()
		{
			string pidFile = Value("PidFile");
			if (pidFile.Length > 0)
			{
				try
				{
					int pid = Int32.Parse(File.ReadAllText(pidFile).Trim());
					return CommandLine(pid).Length > 0 ? pid : 0;
				}
				catch (Exception)
				{
					return 0;
				}
			}
			string command = Value("ImagePath");
			foreach (string dir in Directory.GetDirectories("/proc"))
			{
				int pid;
				if (Int32.TryParse(Path.GetFileName(dir), out pid) && CommandLine(pid) == command)
					return pid;
			}
			return 0;
		}

		/// <summary>
		/// The process's arguments joined by spaces; "" for an ended (or zombie) process.
		/// </summary>
		private static string CommandLine(int pid)
		{
			try
			{
				return File.ReadAllText("/proc/" + pid + "/cmdline").TrimEnd('\0').Replace('\0', ' ');
			}
			catch (Exception)
			{
				return "";
			}
		}

		private static bool Listening(int port)
		{
			try
			{
				using (TcpClient client = new TcpClient())
				{
					client.Connect("127.0.0.1", port);
					return true;
				}
			}
			catch (SocketException)
			{
				return false;
			}
		}
	}
}
