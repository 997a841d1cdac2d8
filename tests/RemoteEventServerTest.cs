using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Jalrino.RemoteEventServer;
using LorroDor;
using LorroDor.RemoteEvent;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// The remote event server as a service under mono-service, on a free loopback port. It runs in a
	/// process of its own: its config listener holds the process-wide RemoteEventClient.
	/// </summary>
	public class RemoteEventServerFixture : IDisposable
	{
		public readonly int Port;
		private readonly Process service;
		private readonly string oldBindPort, oldServerPort;

		public RemoteEventServerFixture()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			Port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			oldBindPort = Jalrino.RemoteEventServer.Settings.getString(ServerSettings.NETWORK_BIND_PORT);
			oldServerPort = LorroDor.Settings.getString(CalendarSettings.REMOTE_EVENT_SERVER_PORT);
			Jalrino.RemoteEventServer.Settings.setValue(ServerSettings.NETWORK_BIND_PORT, Port.ToString());
			LorroDor.Settings.setValue(CalendarSettings.REMOTE_EVENT_SERVER_PORT, Port.ToString());
			LorroDor.Settings.setValue(CalendarSettings.DB_FB_BACKUP_LAST_RUN, "");

			string exe = typeof(RemoteEventService).Assembly.Location;
			string root = Environment.GetEnvironmentVariable("ADCAL_TEST_ROOT") ?? Path.GetTempPath();
			ProcessStartInfo psi = new ProcessStartInfo("mono-service",
				"--debug -l:" + Path.Combine(root, "remoteeventserver-" + Port + ".lock") + " -d:" + Path.GetDirectoryName(exe) + " " + Path.GetFileName(exe));
			psi.UseShellExecute = false;
			service = Process.Start(psi);
			for (int i = 0; i < 100; i++)
			{
				Assert.False(service.HasExited, "mono-service ended at start");
				try
				{
					// ready once its config listener (connected just after the relay listens) answers
					using (Peer peer = new Peer(Port))
					{
						peer.Send(new DbSettingsRemoteEventData(true));
						if (RemoteEventServerTest.WaitForDbSettings(peer, 500) != null)
						{
							WaitForBackupRecorded();
							return;
						}
					}
				}
				catch (SocketException)
				{
					Thread.Sleep(200);
				}
			}
			Dispose();
			throw new TimeoutException("the remote event server did not start on port " + Port);
		}

		/// <summary>
		/// A started server backs the database up at once and records the run in the Db key, which Mono's
		/// registry rewrites as a whole file that another process may read half written: wait for the
		/// record (fbBackupLastRun set empty before the start) before the tests read that key.
		/// </summary>
		public static void WaitForBackupRecorded()
		{
			for (int i = 0; i < 150; i++)
			{
				try
				{
					if (LorroDor.Settings.getString(CalendarSettings.DB_FB_BACKUP_LAST_RUN) != "")
						break;
				}
				catch (Exception)
				{
				}
				Thread.Sleep(200);
			}
			Thread.Sleep(500);	// the status is written just after
		}

		/// <summary>
		/// Stops the service as the system does (SIGTERM: OnStop, which waits for a running backup).
		/// </summary>
		public void Dispose()
		{
			Jalrino.RemoteEventServer.Settings.setValue(ServerSettings.NETWORK_BIND_PORT, oldBindPort);
			LorroDor.Settings.setValue(CalendarSettings.REMOTE_EVENT_SERVER_PORT, oldServerPort);
			if (!service.HasExited)
			{
				Process.Start("kill", "-TERM " + service.Id).WaitForExit();
				if (!service.WaitForExit(20000))
				{
					service.Kill();
					throw new TimeoutException("the remote event server did not stop on SIGTERM");
				}
			}
		}
	}

	/// <summary>
	/// A second calendar-side peer beside the RemoteEventClient singleton: a RemoteServerConnection on
	/// a socket of its own, framing and reading events as RemoteEventClient does.
	/// </summary>
	class Peer : IDisposable
	{
		public readonly ArrayList Received = ArrayList.Synchronized(new ArrayList());
		private readonly RemoteServerConnection conn;

		public Peer(int port)
		{
			Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			socket.Connect(IPAddress.Loopback, port);
			conn = new RemoteServerConnection(socket);
			conn.BeginRecieve(new LorroDor.RemoteEvent.BufferRecievedHandler(BufferRecieved));
		}

		private void BufferRecieved(object sender, LorroDor.RemoteEvent.BufferRecievedEventArgs rce)
		{
			try
			{
				if (rce.buffer.Length > 5)
					Received.Add(((RemoteEventEventArgs)new BinaryFormatter().Deserialize(new MemoryStream(rce.buffer, 4, rce.buffer.Length - 4))).data);
			}
			catch (Exception e)
			{
				Received.Add(e);
			}
		}

		public void Send(object data)
		{
			MemoryStream ms = new MemoryStream();
			ms.Position = 4;
			new BinaryFormatter().Serialize(ms, new RemoteEventEventArgs(data));
			byte[] buffer = ms.ToArray();
			BitConverter.GetBytes(buffer.Length).CopyTo(buffer, 0);
			conn.SendEventPacket(buffer);
		}

		public void Dispose()
		{
			conn.Disconnect();
		}
	}

	public class RemoteEventServerTest : IClassFixture<RemoteEventServerFixture>
	{
		private readonly RemoteEventServerFixture server;

		public RemoteEventServerTest(RemoteEventServerFixture server)
		{
			this.server = server;
		}

		private static object WaitFor(ArrayList received, Type type, int timeoutMs)
		{
			for (int waited = 0; waited <= timeoutMs; waited += 50)
			{
				foreach (object o in received.ToArray())
				{
					if (o is Exception)
						throw new Exception("event not readable", (Exception)o);
					if (type.IsInstanceOfType(o))
						return o;
				}
				Thread.Sleep(50);
			}
			return null;
		}

		[Fact]
		public void AnAppointmentEventReachesTheOtherCalendarAndNotTheSender()
		{
			ArrayList clientReceived = ArrayList.Synchronized(new ArrayList());
			RemoteEventHandler handler = delegate(object sender, RemoteEventEventArgs rce) { clientReceived.Add(rce.data); };
			RemoteEventClient client = RemoteEventClient.GetInstance();
			client.RemoteEvent += handler;
			try
			{
				using (Peer peer = new Peer(server.Port))
				{
					client.Connect("localhost", server.Port);
					RemoteEventUtil.SendConnectionPing();	// answered once the server relays to this client too
					DateTime day = new DateTime(2024, 3, 5);

					peer.Send(new ApptRemoteEventData(ApptRemoteEventData.ApptEventType.AppointmentChanged, day, 3, 42));
					ApptRemoteEventData got = (ApptRemoteEventData)WaitFor(clientReceived, typeof(ApptRemoteEventData), 10000);
					Assert.NotNull(got);
					Assert.Equal(ApptRemoteEventData.ApptEventType.AppointmentChanged, got.eventType);
					Assert.Equal(day, got.day);
					Assert.Equal(3, got.calGrpId);
					Assert.Equal(42, got.apptId);

					RemoteEventUtil.RaiseAppointmentRemoteEvent(7, ApptRemoteEventData.ApptEventType.AppointmentRemoved, day, -1);
					got = (ApptRemoteEventData)WaitFor(peer.Received, typeof(ApptRemoteEventData), 10000);
					Assert.NotNull(got);
					Assert.Equal(7, got.apptId);
					Assert.Equal(ApptRemoteEventData.ApptEventType.AppointmentRemoved, got.eventType);

					// each side has had the other's one event only, its own never came back
					Thread.Sleep(500);
					Assert.Equal(1, CountOf(peer.Received, typeof(ApptRemoteEventData)));
					Assert.Equal(1, CountOf(clientReceived, typeof(ApptRemoteEventData)));
				}
			}
			finally
			{
				client.RemoteEvent -= handler;
				client.Disconnect();
			}
		}

		internal static DbSettingsRemoteEventData WaitForDbSettings(Peer peer, int timeoutMs)
		{
			for (int waited = 0; waited <= timeoutMs; waited += 50)
			{
				foreach (object o in peer.Received.ToArray())
					if (o is DbSettingsRemoteEventData && !((DbSettingsRemoteEventData)o).isRequest)
						return (DbSettingsRemoteEventData)o;
				Thread.Sleep(50);
			}
			return null;
		}

		private static int CountOf(ArrayList received, Type type)
		{
			int n = 0;
			foreach (object o in received.ToArray())
				if (type.IsInstanceOfType(o))
					n++;
			return n;
		}

		[Fact]
		public void APeerWhosePacketSizeIsNegativeIsDisconnectedAndTheServerGoesOn()
		{
			using (Socket garbled = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
			{
				garbled.Connect(IPAddress.Loopback, server.Port);
				garbled.Send(BitConverter.GetBytes(-1));
				garbled.ReceiveTimeout = 10000;
				Assert.Equal(0, garbled.Receive(new byte[5]));
			}
			using (Peer peer = new Peer(server.Port))
			{
				peer.Send(new DbSettingsRemoteEventData(true));
				Assert.NotNull(WaitForDbSettings(peer, 10000));
			}
		}

		[Fact]
		public void AConfigRequestIsAnsweredWithTheDbSettings()
		{
			using (Peer peer = new Peer(server.Port))
			{
				peer.Send(new DbSettingsRemoteEventData(true));
				DbSettingsRemoteEventData answer = WaitForDbSettings(peer, 10000);
				Assert.NotNull(answer);
				Assert.Equal(13, answer.dbSettings.Count);
				Hashtable byKey = new Hashtable();
				foreach (RegSetting s in answer.dbSettings)
					byKey[s.key] = s;
				RegSetting database = (RegSetting)byKey["fbDatabase"];
				Assert.Equal(LorroDor.Settings.getString(CalendarSettings.DB_FB_DATABASE), database.value);
				Assert.Equal(CalendarSettings.DB_FB_DATABASE.path, database.path);
				Assert.Equal("LocalMachine", database.hive);
				// the password travels as it is stored: encrypted
				Assert.Equal(LorroDor.Settings.getString(CalendarSettings.DB_FB_PASSWORD), ((RegSetting)byKey["fbPassword"]).value);
				Assert.Equal("3050", ((RegSetting)byKey["fbPort"]).value);
			}
		}
	}
}
