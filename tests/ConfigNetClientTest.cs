/*
 * Tests the network-client installers by calling Install directly with an empty state table, then
 * reading what they wrote under the DB settings key of the test registry. The dialog test drives
 * the form with a WinForms timer. The timer clicks OK once and, if the install has not returned
 * after 150 ticks, closes the dialog and any message box over it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using LorroDor;
using Microsoft.Win32;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// 006's network-client installers, called as installutil calls them, against the remote event
	/// server (which answers from the same test registry).
	/// </summary>
	public class ConfigNetClientTest : IClassFixture<RemoteEventServerFixture>
	{
		/// <summary>
		/// The fixture parameter only makes xUnit start the shared remote event server before these
		/// tests; the constructor keeps nothing from it.
		/// </summary>
		public ConfigNetClientTest(RemoteEventServerFixture server)
		{
		}

		private static object StoredDbValue(string name)
		{
			using (RegistryKey db = Registry.LocalMachine.OpenSubKey(CalendarSettings.DB_FB_CHARSET.path))
				return db.GetValue(name);
		}

		private static void DeleteDbValue(string name)
		{
			using (RegistryKey db = Registry.LocalMachine.OpenSubKey(CalendarSettings.DB_FB_CHARSET.path, true))
				db.DeleteValue(name, false);
		}

		[Fact]
		public void ServiceConfigInstallerWritesTheServersDbSettingsAndReturns()
		{
			// Removing fbCharset first makes the later assertion prove that this install wrote it,
			// not an earlier run.
			DeleteDbValue("fbCharset");
			Assert.Null(StoredDbValue("fbCharset"));

			new ConfigNetClient.ServiceConfigInstaller().Install(new Hashtable());

			Assert.Equal("ISO8859_1", StoredDbValue("fbCharset"));
			Assert.Equal(Settings.getString(CalendarSettings.DB_FB_DATABASE), StoredDbValue("fbDatabase"));
		}

		[Fact]
		public void TheNetworkDialogConfiguresFromTheServerAndSetsItsAddressAsDbServer()
		{
			string oldDbServer = Settings.getString(CalendarSettings.DB_FB_SERVER);
			// A server other than localhost is stored first so the later assertion shows a new
			// write; the finally block puts the old value back.
			Settings.setValue(CalendarSettings.DB_FB_SERVER, "elsewhere");
			DeleteDbValue("fbCharset");
			int ticks = 0;
			bool clicked = false;
			Timer clickOk = new Timer();
			// At 200 ms a tick, 150 ticks is about 30 seconds.
			clickOk.Interval = 200;
			clickOk.Tick += delegate
			{
				ticks++;
				// Iterates over a copy, because closing a form inside the loop would change the
				// collection being enumerated.
				foreach (Form f in new ArrayList(Application.OpenForms))
				{
					// Ok with the address kept from the settings (localhost)
					if (f is Jalrino.ConfigNetClient.ConfigNetClientForm && !clicked)
					{
						// Set before the click so later ticks never press OK a second time.
						clicked = true;
						((Button)f.Controls["btnOk"]).PerformClick();
					}
					// after ~30 s the dialog (and an error box over it) is closed: the install fails
					else if (ticks > 150 && (f is Jalrino.ConfigNetClient.ConfigNetClientForm || f.GetType().Name == "MessageBoxForm"))
						f.Close();
				}
			};
			clickOk.Start();
			try
			{
				new Jalrino.ConfigNetClient.ConfigNetClient().Install(new Hashtable());

				Assert.Equal("localhost", StoredDbValue("fbServer"));
				Assert.Equal("ISO8859_1", StoredDbValue("fbCharset"));
			}
			finally
			{
				clickOk.Stop();
				clickOk.Dispose();
				Settings.setValue(CalendarSettings.DB_FB_SERVER, oldDbServer);
			}
		}
	}
}
