/*
 * Carries one received packet, size header included, from a client to its receive handler.
 */
namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for BufferRecievedEventArgs.
	/// </summary>
	public class BufferRecievedEventArgs {
		public byte[] buffer;

		public BufferRecievedEventArgs(byte[] buffer) {
			this.buffer = buffer;
		}
	}
}
