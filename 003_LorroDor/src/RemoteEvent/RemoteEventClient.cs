/*
 * Singleton client that keeps one TCP link to the event server. It sends application events as
 * length-prefixed BinaryFormatter packets and raises each received packet as a RemoteEvent.
 * Connect resolves the host, connects, wraps the socket in a RemoteServerConnection and starts its
 * receive loop with BufferRecieved as the callback. When ping checks are on, connecting starts a
 * RemoteEventConnectionCheckRunner whose thread calls SendPingPacket at intervals; a 5-byte reply
 * sets pongRxEvt, and a missing reply closes the link. Any close flows back through
 * srvConn_Disconnected, which marks the client disconnected, stops the runner and raises
 * Disconnected.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for RemoteEventClient.
	/// </summary>
	public class RemoteEventClient
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemoteEventClient));
		private static RemoteEventClient instance;
		private static bool initialized = false;

		private RemoteEventHandler remEvHandlers;
		private DisconnectedEventHandler discEvHandlers;
		private ConnectedEventHandler connEvHandlers;
		/// <summary>
		/// Starts true, so SendEvent drops events until Connect succeeds; it is set back to true
		/// only through srvConn_Disconnected.
		/// </summary>
		private bool disconnected = true;
		private bool usePingCheck = true;

		private RemoteServerConnection srvConn;
		private RemoteEventConnectionCheckRunner connCheck;

		/// <summary>
		/// Created signalled. SendPingPacket resets it before each ping, and BufferRecieved sets it
		/// when a 5-byte packet arrives.
		/// </summary>
		private ManualResetEvent pongRxEvt;

		public event RemoteEventHandler RemoteEvent
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{	remEvHandlers = (RemoteEventHandler)Delegate.Combine(remEvHandlers, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{	remEvHandlers = (RemoteEventHandler)Delegate.Remove(remEvHandlers, value); }
		}

		public event DisconnectedEventHandler Disconnected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{	discEvHandlers = (DisconnectedEventHandler)Delegate.Combine(discEvHandlers, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{	discEvHandlers = (DisconnectedEventHandler)Delegate.Remove(discEvHandlers, value); }
		}

		public event ConnectedEventHandler Connected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
					connEvHandlers = (ConnectedEventHandler)Delegate.Combine(connEvHandlers, value); 
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{	connEvHandlers = (ConnectedEventHandler)Delegate.Remove(connEvHandlers, value); }
		}
		

		/// <summary>
		/// The initialized flag lets later calls skip the lock once the instance exists. The lock
		/// on the type keeps two first callers from building two instances.
		/// </summary>
		public static RemoteEventClient GetInstance()
		{
			if(!initialized)
			{
				lock (typeof(RemoteEventClient))
				{
					if (instance == null) 
					{
						instance = new RemoteEventClient();
						initialized = true;
					}
				}
			}
			return instance;
		}

		private RemoteEventClient()
		{
			connCheck = new RemoteEventConnectionCheckRunner();
			pongRxEvt = new ManualResetEvent(true);
		}

		public void setPingCheck(bool pingCheck)
		{
			this.usePingCheck = pingCheck;
		}

		public void Disconnect()
		{
			if(srvConn != null)
				srvConn.Disconnect();
		}

		/// <summary>
		/// Any failure, whether in name resolution or on every address, ends in the Disconnected
		/// event rather than an exception.
		/// </summary>
		public void Connect(string host, int port)
		{
			IPHostEntry he = null;

			// attempt to resolve host/ip address
			try 
			{
				he = Dns.Resolve(host);
			}
			catch(Exception ex) 
			{
				logger.Error("Unable to resolve host: " + host, ex);
				LaunchDisconnectedEvent();
				return;
			}

			// try to connect to each ip address returned from name resolution
			IPEndPoint ep;
			Socket clientSock = null;
			// Addresses are tried in order, and a failed socket is closed before the next address
			// is tried. The loop stops at the first address that connects. With an empty list
			// clientSock stays null, which leads to the failure branch.
			foreach (IPAddress ipAddr in he.AddressList)
			{
				try
				{
					ep = new IPEndPoint(ipAddr, port);
					clientSock = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
					clientSock.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, 1);
					clientSock.Connect(ep);
				}
				catch(Exception ex)
				{
					logger.Error(ex.Message, ex);
					if (clientSock != null) clientSock.Close();
					continue;
				}
				// dont try remaining addresses if this one connects
				break;
			}

			// connection success
			if(clientSock != null && clientSock.Connected) 
			{
				// The Disconnected handler is attached and the flag cleared before the receive
				// loop starts. That way a close seen by the first read already reaches
				// srvConn_Disconnected.
				srvConn = new RemoteServerConnection(clientSock);
				srvConn.Disconnected += new DisconnectedEventHandler(srvConn_Disconnected);
				disconnected = false;
				srvConn.BeginRecieve(new BufferRecievedHandler(BufferRecieved));
				LaunchConnectedEvent();
			}
				// connection failure
			else
			{
				LaunchDisconnectedEvent();
			}
		}

		public void SendPingPacket()
		{
			// A ping is five bytes: a 4-byte length header holding 5 in the machine's byte order,
			// then one zero byte. The reply is recognised by the same length of 5.
			byte[] buffer = new byte[5];

			BitConverter.GetBytes(buffer.Length).CopyTo(buffer,0);

			//----------------------------------------------------
			// synchronise request response via ping/pong event
			pongRxEvt.Reset();
			// The event is reset before sending, so a reply that returns quickly is not missed.
			srvConn.SendEventPacket(buffer);
			//----------------------------------------------------
			// wait for response
			if(!pongRxEvt.WaitOne(5000, false))
			{
				// No reply within 5000 ms: the calling thread has blocked that long. Closing the
				// connection then raises Disconnected and stops the check runner.
				logger.Error("Ping timeout");
				Disconnect();
			}
		}

		public void SendEvent(RemoteEventEventArgs ev)
		{
			// While disconnected, events are dropped, not queued.
			if(disconnected) return;

			try
			{
				MemoryStream ms = new MemoryStream();

				// set position of stream to offset for packet size header (4 bytes)
				ms.Position = 4;	

				// serialize data w/ offset at start of header
				IFormatter formatter = new BinaryFormatter();
				// Writing from position 4 leaves four zero bytes at the front for the header, and
				// ToArray returns the stream from its start.
				formatter.Serialize(ms,ev);

				// set packet size header at start
				byte[] buffer = ms.ToArray();
				// The header holds the whole packet length, header included. A 200-byte serialized
				// event gives a 204-byte buffer with 204 in its first four bytes.
				BitConverter.GetBytes(buffer.Length).CopyTo(buffer,0);

				// send bytes to server
				srvConn.SendEventPacket(buffer);
			}
			catch(Exception ex)
			{
				// Serialization and send-start failures are logged and swallowed, so the caller
				// gets no error.
				logger.Error(ex.Message,ex);
			}
		}

		/// <summary>
		/// Runs on the socket callback thread for each whole packet from RemoteServerConnection,
		/// before the next read is posted.
		/// </summary>
		public void BufferRecieved(object sender, BufferRecievedEventArgs rce)
		{
			try 
			{
				byte[] buf = rce.buffer;

				// Any 5-byte packet counts as the ping reply and is never passed to handlers.
				if(buf.Length == 5)
				{
					pongRxEvt.Set();
					return;
				}

				IFormatter formatter = new BinaryFormatter();
				// Deserialization is limited to the types EventTypeBinder accepts. Any other type
				// throws, and the packet is logged and dropped.
				formatter.Binder = new EventTypeBinder();

				// Skips the 4-byte length header, which readPackets leaves on each packet.
				MemoryStream ms = new MemoryStream(buf, 4, buf.Length-4);
				RemoteEventEventArgs sre = (RemoteEventEventArgs) formatter.Deserialize(ms);

				// Handlers run synchronously here. An exception from one is logged below and stops
				// later handlers for this packet.
				if(remEvHandlers != null)
					remEvHandlers(this,sre);

			}
			catch(Exception ex) 
			{
				logger.Error(ex.Message, ex);
			}
		}

		private void LaunchConnectedEvent()
		{
			// usePingCheck is read at each connect and disconnect, and it decides whether the
			// runner is started and stopped.
			if(usePingCheck)
				connCheck.Start();

			// BeginInvoke runs the handlers on a thread-pool thread, so Connect returns without
			// waiting for them.
			if(connEvHandlers != null)
				connEvHandlers.BeginInvoke(this, new EventArgs(), null,null);
		}

		public void LaunchDisconnectedEvent()
		{
			if(usePingCheck)
				connCheck.Stop();
			
			if(discEvHandlers != null)
				discEvHandlers.BeginInvoke(this, new EventArgs(),null,null);
		}

		/// <summary>
		/// Reached when RemoteServerConnection closes for any reason, including a ping timeout or a
		/// failed read or send.
		/// </summary>
		private void srvConn_Disconnected(object sender, EventArgs ea)
		{
			disconnected = true;
			LaunchDisconnectedEvent();
		}

		/// <summary>
		/// Restricts the types read from an event packet to the application's own
		/// event data and the simple framework types they are built from
		/// </summary>
		private sealed class EventTypeBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the type, unwraps array types to their element type, then accepts
			/// primitives, enums, string, DateTime, decimal, ArrayList and anything in the LorroDor
			/// namespace or below it. A namespace such as LorroDorX is refused, because the prefix
			/// check needs the dot.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				// With throwOnError true, an unknown type name throws instead of returning null.
				Type t = Type.GetType(typeName + ", " + assemblyName, true);
				Type e = t;
				while (e.IsArray)
					e = e.GetElementType();

				if (e.IsPrimitive || e.IsEnum || e == typeof(string) || e == typeof(DateTime)
					|| e == typeof(decimal) || e == typeof(ArrayList)
					|| (e.Namespace != null && (e.Namespace == "LorroDor" || e.Namespace.StartsWith("LorroDor."))))
					return t;

				throw new SerializationException("Unexpected type in event packet: " + typeName);
			}
		}
	}
}
