/*
 * Owns the client socket and frames its byte stream. Outgoing packets are sent as given with
 * asynchronous BeginSend. Incoming bytes are gathered by a chain of BeginReceive callbacks that
 * splits them into packets by their 4-byte length header. BeginRecieve starts the chain with a
 * ReadState carrying the growing buffer, the count of bytes held and the handler; each callback
 * hands every complete packet to the handler, then posts the next read. Any socket error or
 * zero-byte read calls Disconnect, which closes the socket once and raises Disconnected.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Runtime.CompilerServices;

using log4net;
namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Summary description for RemoteServerConnection.
	/// </summary>
	public class RemoteServerConnection
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemoteServerConnection));

		/// <summary>
		/// Initial receive buffer size, and also the step by which the buffer grows.
		/// </summary>
		private static int BUF_SIZE = 2000;
		private DisconnectedEventHandler discHandlers;
		/// <summary>
		/// Once set, later Disconnect calls return at once, so the socket is closed and
		/// Disconnected raised only once per connection.
		/// </summary>
		private bool disconnecting = false;
		private Socket socket;

		public event DisconnectedEventHandler Disconnected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{	discHandlers = (DisconnectedEventHandler)Delegate.Combine(discHandlers, value); }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{	discHandlers = (DisconnectedEventHandler)Delegate.Remove(discHandlers, value); }
		}

		public RemoteServerConnection(Socket socket)
		{
			this.socket = socket;
		}

		public void Disconnect()
		{
			if (disconnecting)
				return;

			disconnecting = true;

			// Shutdown errors are ignored so the socket is still closed and the handlers still
			// told.
			try
			{
				if (this.socket.Connected)
				{
					socket.Shutdown(SocketShutdown.Both);
				}
			}
			catch (Exception)
			{}
			socket.Close();

			// Handlers run synchronously on whichever thread called Disconnect, which may be a
			// socket callback thread.
			if(discHandlers != null)
				discHandlers(this, new EventArgs());
		}

		public void SendEventPacket(byte[] buf) 
		{
			// The connection travels in SendState so the static callback can reach the socket.
			SendState ss = new SendState();
			ss.buffer = buf;
			ss.srvConn = this;

			try 
			{
				// Locking the socket keeps one BeginSend or BeginReceive from starting while
				// another is being issued. Any failure to start the send closes the connection.
				lock(socket)
				{					
					socket.BeginSend(
						buf, 
						0, 
						buf.Length, 
						SocketFlags.None, 
						new AsyncCallback(SendDataCallback), 
						ss);
				}
			}
			catch(ObjectDisposedException ode) 
			{
				logger.Info("Socket closed", ode);
				Disconnect();
			}
			catch(SocketException se) 
			{
				logger.Error("SocketException while invoking BeginSend()", se);
				Disconnect();
			}
			catch(Exception ex) 
			{
				logger.Error("Unexpected exception: " + ex.Message, ex);
				Disconnect();
			}
		}

		public static void SendDataCallback(IAsyncResult ar) 
		{
			// EndSend completes the send, and any failure here closes the connection.
			SendState ss = (SendState)ar.AsyncState;

			try 
			{
				ss.srvConn.socket.EndSend(ar);
			}
			catch(ObjectDisposedException ode) 
			{
				logger.Info("Socket closed", ode);
				ss.srvConn.Disconnect();
			}
			catch(SocketException se) 
			{
				logger.Error("SocketException while invoking EndSend()", se);
				ss.srvConn.Disconnect();
			}
			catch(Exception ex) 
			{
				logger.Error(ex.Message, ex);
				ss.srvConn.Disconnect();
			}
		}

		public void BeginRecieve( BufferRecievedHandler brHandler ) 
		{
			// The buffer starts at BUF_SIZE bytes and offset counts the valid bytes held. A
			// packetSize of -1 marks that no header has been read yet.
			ReadState state = new ReadState();
	
			state.buffer = new byte[BUF_SIZE];
			state.srvConn = this;
			state.EOF = false;
			state.offset = 0;
			state.packetSize = -1;
			state.handler = brHandler;

			try 
			{
				lock(socket)
				{
					// Only one receive is outstanding at a time; RecieveDataCallback posts the
					// next one.
					socket.BeginReceive(state.buffer, state.offset, state.buffer.Length, SocketFlags.None, new AsyncCallback(RecieveDataCallback), state);
				}
			}
			catch(ObjectDisposedException ode) 
			{
				logger.Info("Scket closed", ode);
				Disconnect();
			}
			catch(SocketException se) 
			{
				logger.Error("SocketException while invoking BeginRecieve()", se);
				Disconnect();
			}
		}

		public static void RecieveDataCallback(IAsyncResult ar) 
		{
			ReadState state = (ReadState)ar.AsyncState;

			int recBytes = 0;
			try 
			{
				recBytes = state.srvConn.socket.EndReceive(ar);
			}
			catch(ObjectDisposedException ode) 
			{
				logger.Info("Socket closed", ode);
				state.srvConn.Disconnect();
				return;
			}
			catch(SocketException se) 
			{
				logger.Error("SocketException while invoking EndReceive()", se);
				state.srvConn.Disconnect();
				return;
			}
			catch(Exception ex) 
			{
				logger.Error(ex.Message, ex);
				state.srvConn.Disconnect();
				return;
			}
			// A read of zero bytes means the server closed its side.
			if(recBytes == 0) 
			{
				state.srvConn.Disconnect();
				return;
			}

			// Taken from the first header once per batch and reset to -1 after packets are
			// delivered.
			if(state.packetSize == -1)
				state.packetSize = getPacketSize(state.buffer, 0);

			// offset now counts all bytes held in the buffer.
			state.offset += recBytes;

			ArrayList pkts = new ArrayList();

			// lastOffset is where unconsumed data begins. Example: a 5-byte ping reply, a 204-byte
			// event and the first 10 bytes of a 300-byte packet give offset 219; two packets are
			// taken and lastOffset is 209.
			int lastOffset = readPackets(state.buffer, 0, state.offset, pkts);

			if( pkts.Count > 0 ) 
			{
				// Handlers run on this callback thread before the next read is posted, so the
				// socket is not read while they work.
				foreach(byte[] b in pkts) 
				{
					BufferRecievedEventArgs rce = new BufferRecievedEventArgs(b);
					state.handler(state.srvConn,rce);
				}

				if(lastOffset > 0)
				{
					// Leftover bytes move to the front. In the example 10 bytes move and offset
					// becomes 10, so the next read appends after them.
					moveBytes(state.buffer, lastOffset);
					state.offset -= lastOffset;
				} 
				else 
				{
					// A lastOffset of 0 comes from readPackets meeting a zero header, which
					// happens when all held data was consumed; the buffer is then emptied.
					Array.Clear(state.buffer,0,state.buffer.Length);
					state.offset = 0;
				}

				state.packetSize = -1;
			} 
			else 
			{
				// No complete packet yet, so the buffer grows by BUF_SIZE with its contents kept.
				// This happens on every such read, and the buffer is never shrunk. A 2600-byte
				// packet whose first 2000 bytes arrived gives a 4000-byte buffer, and the next
				// read fills from index 2000.
				byte[] newBuf = new byte[state.buffer.Length + BUF_SIZE];
				state.buffer.CopyTo(newBuf,0);
				state.buffer = newBuf;
			}

			try 
			{
				lock(state.srvConn.socket)
				{
					// The next read writes after the held bytes, into the remaining space.
					state.srvConn.socket.BeginReceive(state.buffer,state.offset, state.buffer.Length - state.offset, SocketFlags.None, new AsyncCallback(RecieveDataCallback), state);
				}
			}
			catch(ObjectDisposedException ode) 
			{
				logger.Info("Client socket closed", ode);
				state.srvConn.Disconnect();
			}
			catch(SocketException se) 
			{
				logger.Info("SocketException while invoking BeginRecieve()", se);
				state.srvConn.Disconnect();
			}
		}

		/// <summary>
		/// move bytes in buffer after offset to the start of the buffer
		/// </summary>
		/// <param name="buf"></param>
		/// <param name="offset"></param>
		public static void moveBytes(byte[] buf, int offset)
		{
			// Shifts buf[offset..] to the start and zero-fills the tail. With offset 209 in a
			// 2000-byte buffer, bytes 209-1999 land at 0-1790 and bytes 1791-1999 become zero.
			// readPackets relies on that zero tail to read a header of 0 at the end of the data.
			for(int i = 0; i < buf.Length; i++)
			{
				if(offset+i >= buf.Length) 
				{
					buf[i] = 0;
				}
				else
				{
					buf[i] = buf[offset+i];
				}
			}
		}

		/// <summary>
		/// Takes packets from offset while a full header fits in the buffer and the size it gives
		/// is no more than the bytes held after offset. Each packet is copied with its header.
		/// Returns the offset of the first unread byte, or 0 when a zero header is met.
		/// </summary>
		public static int readPackets(byte[] buf, int offset, int bufLen, ArrayList packets)
		{
			do 
			{ 
				if(offset+4 > buf.Length) 
					break; 
   
				int pktSize = getPacketSize(buf,offset); 
   
				if(pktSize > (bufLen - offset)) 
					break; 
   
				// Bytes past the received data are zero, so this marks the end of held data, and
				// the 0 return tells the caller to empty the buffer.
				if(pktSize == 0) 
				{ 
					offset = 0; 
					break; 
				} 
   
				byte[] packet = new byte[pktSize]; 
				Array.Copy(buf, offset, packet, 0, packet.Length); 
				packets.Add(packet); 

   
				offset += pktSize; 
			} while( offset <= bufLen); 

			return offset;
		}

		public static int getPacketSize(byte[] buf, int offset)
		{
			// Uses the same machine byte order as BitConverter.GetBytes on the sending side.
			return BitConverter.ToInt32(buf,offset);
		}
	}
}
