/*
 * Shows ConfigNetClientForm modally at install time and lets the install go on only when the
 * dialog ends with OK. Any other result, including closing with Avsluta, throws and fails the
 * install.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration;
using System.Configuration.Install;
using LorroDor;
using LorroDor.RemoteEvent;
using System.Diagnostics;






namespace Jalrino.ConfigNetClient
{
	[RunInstaller(true)]
	public class ConfigNetClient : System.Configuration.Install.Installer
	{
		public const string ServiceName = "JalrinoCalendar-ConfigNetClient";

		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);

			// The using block disposes the form, which disconnects the remote client and shuts
			// log4net down.
			using (ConfigNetClientForm netClientForm = new ConfigNetClientForm())
			{
				if (System.Windows.Forms.DialogResult.OK == netClientForm.ShowDialog())
				{
					EventLog.WriteEntry(ServiceName, "Net client configuration was successfull." , EventLogEntryType.Information);
				}
				else
				{
					throw new Exception ("Net client configuration failed, aborts installation.");
				}
			}
		}
	}
}
