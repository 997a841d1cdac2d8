using System;
using System.ServiceProcess;

namespace Jalrino.RemoteEventServer {
	/// <summary>
	/// The Windows service (on Linux hosted by mono-service) that runs the remote event server.
	/// </summary>
	public class RemoteEventService : ServiceBase {
		private AppMain app;

		public RemoteEventService() {
			this.ServiceName = "RemoteEventService";
		}

		protected override void OnStart(string[] args) {
			app = new AppMain();
			app.StartServer();
		}

		protected override void OnStop() {
			if(app != null) {
				app.ShutDown();
			}
		}

		public static void Main(string[] args) {
			ServiceBase.Run(new ServiceBase[] { new RemoteEventService() });
		}
	}
}
