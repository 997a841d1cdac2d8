/*
 * Declares the remote event delegates and two structs that carry a buffer and a
 * RemoteServerConnection; ReadState also tracks offset, packet size and EOF. Because these are
 * structs, they are copied on assignment.
 */
using System;

namespace LorroDor.RemoteEvent {

	public delegate void BufferRecievedHandler(object sender, BufferRecievedEventArgs rce);

	public delegate void ConnectedEventHandler(object sender, System.EventArgs ea);

	public delegate void DisconnectedEventHandler(object sender, System.EventArgs ea);

	internal struct ReadState {
		public byte[] buffer;
		public RemoteServerConnection srvConn;
		public bool EOF;
		public int offset;
		public int packetSize;

		public BufferRecievedHandler handler;
	}

	public delegate void RemoteEventHandler(object sender, RemoteEventEventArgs rce);

	internal struct SendState {
		public byte[] buffer;
		public RemoteServerConnection srvConn;
	}
}
