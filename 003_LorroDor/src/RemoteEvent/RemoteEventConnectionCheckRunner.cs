/*
 * Background loop that calls RemoteEventUtil.SendConnectionPing and then sleeps
 * runIntervalSeconds, until Stop clears running. RemoteEventClient starts it on connect and stops
 * it on disconnect. Each Start makes a new thread, named with a rising sequence number.
 */
using System;
using System.Threading;
using log4net;

namespace LorroDor.RemoteEvent
{
	/// <summary>
	/// This class sends a conenction check to the server at a fixed interval
	/// 
	/// the sendConnectionPing in this manner ensures that we are always aware of a 
	/// connection failure even though we arnt sending an event
	/// </summary>
	public class RemoteEventConnectionCheckRunner
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemoteEventConnectionCheckRunner));
		private static int nameSeq = 1;

		private Thread runnerThread;
		private bool running = false;
		private int runIntervalSeconds = 0;
		
		public RemoteEventConnectionCheckRunner()
		{
			this.runIntervalSeconds = 10; 
		}

		public void Start()
		{
			this.running = true;
			this.runnerThread = new Thread(new ThreadStart(Run));
			this.runnerThread.Name = "RemoteEventConnectionCheckRunner"+RemoteEventConnectionCheckRunner.nameSeq++;
			this.runnerThread.Start();
		}
		
		public void Stop()
		{
			// Interrupting wakes the thread from its sleep so it sees running false at once. When
			// a ping timeout stops the runner from its own thread, the pending interrupt makes the
			// next Sleep throw at once and the loop ends.
			this.running = false;
			
			if(runnerThread != null)
				this.runnerThread.Interrupt();
		}
		
		private void Run()
		{
			logger.Info("RemoteEventConnectionCheckRunner thread started");
			try
			{
				while (running)
				{
					RemoteEventUtil.SendConnectionPing();
					try
					{
						// SendConnectionPing itself may block up to 5 seconds, so pings come
						// roughly every 10 to 15 seconds.
						Thread.Sleep(this.runIntervalSeconds * 1000);
					}
					catch (ThreadInterruptedException)
					{
					}
				}
			}
			catch (Exception fatal)
			{
				// Any other exception ends the thread after logging, and pings stop until the next
				// Start.
				logger.Fatal("Uncaught exception in RemoteEventConnectionCheckRunner: " + fatal.Message, fatal);
			}
		}
	}
}
