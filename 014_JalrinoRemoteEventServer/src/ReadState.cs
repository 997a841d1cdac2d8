/*
 * Receive state carried between one client's asynchronous reads. Because it is a struct, each
 * callback works on a copy.
 */
using System.Net.Sockets;

namespace Jalrino.RemoteEventServer
{
	/// <summary>
	/// Summary description for ReadState.
	/// </summary>
	
	internal struct ReadState
	{
		public byte[] buffer;
		public RemoteClient client;
		public bool EOF;
		public int offset;		
		public int packetSize;		
		public BufferRecievedHandler handler;
	}
}
