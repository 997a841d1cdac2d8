/*
 * Holds one packet from the receive loop, still starting with its 4-byte length header.
 */
namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// Carries a complete packet read from the socket
	/// </summary>
	public class BufferRecievedEventArgs
	{
		public byte[] buffer;

		public BufferRecievedEventArgs(byte[] buffer)
		{
			this.buffer = buffer;
		}
	}
}
