/*
 * Wraps one accepted socket. Reads arrive asynchronously into a growing buffer and are cut into
 * length-prefixed packets, and each packet goes to the BeginRecieve handler, except 5-byte pings,
 * which get a pong. Any socket failure calls the remove handler and then closes the socket.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using  System.Collections;
using System.Net;

using log4net;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for RemoteClient.
	/// </summary>

	public class RemoteClient {
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemoteClient));
		/// <summary>
		/// Starting size of the receive buffer. The buffer grows by this amount while no complete
		/// packet fits.
		/// </summary>
		private static int BUF_SIZE = 2000; // 2kB
		private Socket socket;
		private RemoveClientHandler removeHandler;

		public RemoteClient(Socket socket, RemoveClientHandler removeHandler) {
			this.socket = socket;
			this.removeHandler = removeHandler;
		}

		public IPAddress GetIPAddress() {
			return ((IPEndPoint)socket.RemoteEndPoint).Address;
		}

		public void Disconnect() {
			logger.Info("Disconnecting client");
			if(socket != null) {
				try {
					socket.Shutdown(SocketShutdown.Send);
				} catch(Exception) {
				}
				socket.Close();
			}
			logger.Info("Client disconnected");

		}

		public void SendEventPacket(byte[] buf) {
			SendState state = new SendState();
			state.socket = socket;
			state.buffer = buf;
			state.client = this;
			try {
				lock(socket) {
					socket.BeginSend(buf, 0, buf.Length, 0, new AsyncCallback(SendDataCallback), state);
				}
			} catch(ObjectDisposedException) {
				removeHandler(this);
				Disconnect();
			} catch(SocketException) {
				removeHandler(this);
				Disconnect();
			}
		}

		public static void SendDataCallback(IAsyncResult ar) {
			SendState state = (SendState)ar.AsyncState;

			try {
				state.socket.EndSend(ar);
			} catch(ObjectDisposedException) {
				state.client.removeHandler(state.client);
				state.client.Disconnect();
			} catch(SocketException) {
				state.client.removeHandler(state.client);
				state.client.Disconnect();
			}
		}

		public void BeginRecieve(BufferRecievedHandler brHandler) {
			ReadState state = new ReadState();
			state.buffer = new byte[BUF_SIZE];
			state.client = this;
			state.EOF = false;
			state.offset = 0;
			state.packetSize = -1;  			
			state.handler = brHandler;
			try {
				lock(socket) {
					socket.BeginReceive(state.buffer,
						state.offset,
						state.buffer.Length,
						0,
						new AsyncCallback(RecieveDataCallback),
						state);
				}
			} catch(ObjectDisposedException) {
				removeHandler(this);
				 Disconnect();
			} catch(SocketException) {
				removeHandler(this);
				Disconnect();
			}
		}

		public static void RecieveDataCallback(IAsyncResult ar) {
			// This is a copy, so changes below persist only because it is handed to the next
			// BeginReceive.
			ReadState state = (ReadState)ar.AsyncState;
			int packetBufLen = 0;
			// End request
			try {
				// A failed EndReceive leaves packetBufLen at 0, which is handled below as end of
				// stream.
				packetBufLen = state.client.socket.EndReceive(ar);
			} catch(ObjectDisposedException) {
			} catch(SocketException) {
			}

			// Check EOF, or a size header that no packet has
			if(packetBufLen == 0 || getPacketSize(state.buffer, 0) < 0) {
				state.client.removeHandler(state.client);
				state.client.Disconnect();
				return;
			}

			if(state.packetSize == -1) {
				state.packetSize = getPacketSize(state.buffer, 0);
			}

			state.offset = state.offset + packetBufLen;
			ArrayList packets = new ArrayList();
			int parsedBytes = readPackets(state.buffer, 0, state.offset, packets);
			if(packets.Count > 0) {
				foreach(byte[] packet in packets) {
					// Sizes include the 4-byte header, so a 5-byte packet is a ping. The pong has
					// the same length, its header holds 5 and its last byte is zero, and it is not
					// forwarded.
					if(packet.Length == 5) {
						// Send pong
						byte[] pong = new byte[5];
						System.BitConverter.GetBytes(pong.Length).CopyTo(pong, 0);
						state.client.SendEventPacket(pong);
					} else {
						BufferRecievedEventArgs eventArgs = new BufferRecievedEventArgs(packet);
						state.handler(state.client, eventArgs);
					}
				}
				// A result above zero marks where an incomplete packet starts, and that packet is
				// shifted to the front. Zero means everything was used, so the buffer is cleared.
				if(parsedBytes > 0) {
					moveBytes(state.buffer, parsedBytes);
					state.offset -= parsedBytes;
				} else {
					Array.Clear(state.buffer, 0, state.buffer.Length);
					state.offset = 0;
				}
				state.packetSize = -1;
			} else {
				// No complete packet yet, so the buffer grows by 2000 bytes and keeps what was
				// received.
				byte[] newBuf = new byte[state.buffer.Length + RemoteClient.BUF_SIZE];
				state.buffer.CopyTo(newBuf, 0);
				state.buffer = newBuf;
			}

			try {
				// Continue reading
				lock(state.client.socket) {
					state.client.socket.BeginReceive(state.buffer,
						state.offset,
						state.buffer.Length - state.offset,
						0,
						new AsyncCallback(RecieveDataCallback),
						state);
				}
			} catch(ObjectDisposedException) {
				state.client.removeHandler(state.client);
				state.client.Disconnect();
			} catch(SocketException) {
				state.client.removeHandler(state.client);
				state.client.Disconnect();
			}
		}

		/// <summary>
		/// Writes pkt's length as a 4-byte header, then pkt, into buf at offset and returns the
		/// position after them. For example, a 6-byte pkt at 0 fills bytes 0 to 9 and returns 10.
		/// </summary>
		public static int addPacket(byte[] pkt, int offset, byte[] buf) {
			byte[] size = System.BitConverter.GetBytes(pkt.Length);
			Array.Copy(size, 0, buf, offset, size.Length);
			offset += size.Length;
			Array.Copy(pkt, 0, buf, offset, pkt.Length);
			offset += pkt.Length;
			return offset;
		}

		/// <summary>
		/// Shifts buf left by offset and zero-fills the freed tail. For example, with length 8 and
		/// offset 3, bytes 3 to 7 move to 0 to 4, and bytes 5 to 7 become zero.
		/// </summary>
		public static void moveBytes(byte[] buf, int offset) {
			for(int i = 0; i < buf.Length; i++) {
				if(offset + i >= buf.Length) {
					buf[i] = 0;
				} else {
					buf[i] = buf[offset + i];
				}
			}
		}

		/// <summary>
		/// Copies whole packets, whose first 4 bytes hold their total size, into packets and
		/// returns where an incomplete one starts, or 0 when it meets a zero size. For example, a
		/// 5-byte and a 10-byte packet in 15 bytes give offsets 5 and 15. The zeros after them read
		/// as size 0, so 0 is returned and the caller clears the buffer.
		/// </summary>
		public static int readPackets(byte[] buf, int offset, int bufLen, ArrayList packets) {
			do {
				if(offset + 4 > buf.Length)
					break;

				int packetSize = getPacketSize(buf, offset);
				if(packetSize <= bufLen - offset) {
					if(packetSize <= 0) {
						offset = 0;
						break;
					}
					byte[] packet = new byte[packetSize];
					Array.Copy(buf, offset, packet, 0, packet.Length);
					packets.Add(packet);
					offset += packetSize;
				} else {
					break;
				}
			} while(offset <= bufLen);
			return offset;
		}

		/// <summary>
		/// Reads a 32-bit size in the host's byte order, so both ends must share that order.
		/// </summary>
		public static int getPacketSize(byte[] buf, int offset) {
			return System.BitConverter.ToInt32(buf, offset);
		}
	}
}
