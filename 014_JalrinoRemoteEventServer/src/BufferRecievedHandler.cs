namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for BufferRecievedHandler.
	/// </summary>
	public delegate void BufferRecievedHandler(object sender, BufferRecievedEventArgs rce);
}
