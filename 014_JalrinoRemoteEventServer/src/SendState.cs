/*
 * Holds the socket, buffer and client that a send callback needs.
 */
using System.Net.Sockets;

namespace Jalrino.RemoteEventServer {

	/// <summary>
	/// Summary description for SendState.
	/// </summary>

	internal struct SendState {
		public Socket socket;
		public byte[] buffer;
		public RemoteClient client;
	}
}
