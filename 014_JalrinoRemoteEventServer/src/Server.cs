/*
 * Accepts TCP clients on a port and relays every packet a client sends to all other connected
 * clients. Each accept callback wraps the socket in a RemoteClient, adds it to a synchronized
 * list, starts its reads and queues the next accept. Clients leave the list through
 * RemoveClientCallBack when their socket fails. A static shutdown flag stops both relaying and
 * accepting.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.IO;

using log4net;

namespace Jalrino.RemoteEventServer {

	/// <summary>
	/// Summary description for Server.
	/// </summary>

	public class Server {
		private static readonly ILog logger = LogManager.GetLogger(typeof(Server));
		private Socket listener;
		private ArrayList clients;
		/// <summary>
		/// Static, so it is shared by every Server instance. Once set, it is never cleared.
		/// </summary>
		private static bool shuttingDown = false;

		public Server() {
			clients = ArrayList.Synchronized(new ArrayList());
		}

		public void startListerner(int port) {
			IPEndPoint ep = new IPEndPoint(IPAddress.Any, port);
			listener = new Socket(ep.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			listener.Bind(ep);
			listener.Listen(int.MaxValue);
			listener.BeginAccept(new AsyncCallback(AcceptCallback), this);
		}

		public void ShutDown() {
			shuttingDown = true;
			if(listener != null) {
				try {
					logger.Info("Shutting down listener");
					listener.Shutdown(SocketShutdown.Both);
				} catch(Exception) {
				}
				listener.Close();
			}
			logger.Info("Listener shutdown");
		}

		public void SendData(RemoteClient sender, byte[] buffer) {
			if(Server.shuttingDown)
				return;
			// Iterates a snapshot so that clients removed by failing sends do not break the loop.
			// The sender gets nothing back.
			foreach(RemoteClient cli in clients.ToArray()) {
				if(!sender.Equals(cli)) {
					cli.SendEventPacket(buffer);
				}
			}
		}

		public void BufferRecieved(object sender, BufferRecievedEventArgs rce) {
			if(Server.shuttingDown)
				return;

			RemoteClient rc = (RemoteClient)sender;
			SendData(rc, rce.buffer);
		}

		public void RemoveClientCallBack(RemoteClient cli) {
			clients.Remove(cli);
		}

		public static void AcceptCallback(IAsyncResult ar) {
			Server server = (Server)ar.AsyncState;
			RemoteClient rc = null;
			try {
				logger.Info("AcceptCallback(): Client connecting..");
				Socket handler = server.listener.EndAccept(ar);
				// A connection accepted during shutdown is closed instead of being added.
				if(Server.shuttingDown) {
					handler.Close();
					return;
				}
				rc = new RemoteClient(handler, new RemoveClientHandler(server.RemoveClientCallBack));
				server.clients.Add(rc);
				rc.BeginRecieve(new BufferRecievedHandler(server.BufferRecieved));
				logger.Info("Client connected");
			} catch(ObjectDisposedException) {
				if(rc != null) {
					server.RemoveClientCallBack(rc);
					rc.Disconnect();
				}
			} catch(Exception e) {
				logger.Error(e.Message, e);
				if(rc != null) {
					server.RemoveClientCallBack(rc);
					rc.Disconnect();
				}
			}
			// The next accept is queued after every attempt, successful or not, so one bad
			// connection does not stop accepting.
			if(!shuttingDown) {
				BeginAccept(server);
			}
		}

		private static void BeginAccept(Server server) {
			if(Server.shuttingDown)
				return;
			try {
				server.listener.BeginAccept(new AsyncCallback(AcceptCallback), server);
			} catch(SocketException se) {
				logger.Info("SocketException occured while accepting connection", se);
			} catch(ObjectDisposedException ode) {
				logger.Info("Socket was closed while accepting connection", ode);
			}
		}

	}

}
