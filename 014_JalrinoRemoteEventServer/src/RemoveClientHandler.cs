namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// Summary description for RemoveClientHandler.
	/// </summary>
	public delegate void RemoveClientHandler(RemoteClient client);
}
