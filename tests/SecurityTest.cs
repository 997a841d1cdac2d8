using System;
using System.Threading;
using System.Windows.Forms;
using Jalrino.AdCalV2.Db;
using Jalrino.AdCalV2.Util;
using LorroDor;
using LorroDor.RemoteEvent;
using Xunit;

namespace AdCal.Tests
{
	/// <summary>
	/// The signature check: the admin and root signatures through SignatureForm, the local check of
	/// this computer's user, and Active kept in the database and sent to the other calendars.
	/// </summary>
	public class SecurityTest : IClassFixture<RemoteEventServerFixture>, IDisposable
	{
		private readonly RemoteEventServerFixture server;
		private readonly Security security = Security.GetInstance();
		private readonly string oldLevel;

		public SecurityTest(RemoteEventServerFixture server)
		{
			this.server = server;
			try
			{
				oldLevel = Settings.getString(CalendarSettings.SecurityLevel);
			}
			catch (SettingNotFoundException)
			{
			}
		}

		public void Dispose()
		{
			if (oldLevel != null)
				Settings.setValue(CalendarSettings.SecurityLevel, oldLevel);
			else
				security.TurnOnLocalSignatureCheck();
			using (AdCalDb db = new AdCalDb())
			{
				db.SettingsCollection.SetValue("AdminSignature", "");
			}
		}

		/// <summary>
		/// Runs ValidateAdmin with the given signatures typed one after the other into the dialog; a
		/// wrong one is told (message box) and the next is typed; after the last the dialog is
		/// cancelled. Returns the result and how many were told wrong.
		/// </summary>
		private bool ValidateAdminTyping(out int wrong, params string[] signatures)
		{
			int typed = 0, told = 0;
			bool waiting = false;
			using (new UiDriver(delegate(Form f)
			{
				if (UiDriver.IsMessageBox(f))
				{
					told++;
					waiting = false;
					f.Close();
				}
				else if (f is SignatureForm && f.Enabled && !waiting)
				{
					waiting = true;
					if (typed < signatures.Length)
					{
						UiDriver.Find(f, "txtSignature").Text = signatures[typed++];
						UiDriver.Click(f, "btnOk");
					}
					else
					{
						UiDriver.Click(f, "btnCancel");
					}
				}
			}))
			{
				bool ok = security.ValidateAdmin();
				wrong = told;
				return ok;
			}
		}

		[Fact]
		public void AdminFunctionsTakeTheAdminOrTheRootSignatureAndNothingElse()
		{
			string root = security.GetRootUserSignature();
			int wrong;

			// no admin signature set: the root user's is the admin signature
			Assert.Equal(root, security.GetAdminSignature());
			Assert.True(ValidateAdminTyping(out wrong, "nope", root));
			Assert.Equal(1, wrong);

			security.SetAdminSignature("adm0");
			security.SetAdminSignature("Adm1");
			Assert.Equal("Adm1", security.GetAdminSignature());
			Assert.True(ValidateAdminTyping(out wrong, "Adm1"));
			Assert.True(ValidateAdminTyping(out wrong, root));
			Assert.Equal(0, wrong);
			Assert.False(ValidateAdminTyping(out wrong, "", " ", "adm1"));
			Assert.Equal(3, wrong);
		}

		[Fact]
		public void TheRootSignatureComesFromTheSettingAndAnEmptyOneIsNoSignature()
		{
			RegSetting rootSetting = new RegSetting(@"Software\Jalrino\Calendar\Security", "rootSignature", "", true, "LocalMachine");
			string root = Settings.getString(rootSetting);
			try
			{
				Settings.setValue(rootSetting, "r00t-x");
				Assert.Equal("r00t-x", security.GetRootUserSignature());
				Settings.setValue(rootSetting, " ");
				Assert.Throws<SettingNotFoundException>(() => security.GetRootUserSignature());
			}
			finally
			{
				Settings.setValue(rootSetting, root);
			}
		}

		[Fact]
		public void SignaturesAreAskedForOnlyWhenActiveAndOnForThisComputer()
		{
			security.Active = false;
			security.TurnOnLocalSignatureCheck();
			Assert.False(security.AskForSignature());

			security.Active = true;
			Assert.True(security.LocalSecurityCheckOn());
			Assert.True(security.AskForSignature());

			security.TurnOffLocalSignatureCheck();
			Assert.Equal(Security.Level.PowerUser, security.CurrentLevel);
			Assert.False(security.AskForSignature());

			security.TurnOnLocalSignatureCheck();
			Assert.True(security.AskForSignature());
			security.Active = false;
		}

		[Fact]
		public void ActiveIsKeptInTheDatabaseAndSentToTheOtherCalendarsOnce()
		{
			using (AdCalDb db = new AdCalDb())
			{
				db.SettingsCollection.SetValue("SecurityActive", "false");
			}
			security.Active = false;
			RemoteEventClient client = RemoteEventClient.GetInstance();
			client.Connect("localhost", server.Port);
			using (Peer other = new Peer(server.Port))
			{
				Thread.Sleep(300);
				security.Active = true;
				using (AdCalDb db = new AdCalDb())
				{
					Assert.True(bool.Parse((string)db.SettingsCollection.GetValue("SecurityActive")));
				}
				Assert.True(WaitFor(other, 1));
				Assert.Equal(1, ((SecurityRemoteEventData)other.Received[0]).securityValue);

				// set again, or taken over from another calendar that stored it already: not sent again
				security.Active = true;
				using (AdCalDb db = new AdCalDb())
				{
					db.SettingsCollection.SetValue("SecurityActive", "false");
				}
				security.Active = false;
				Assert.False(security.Active);
				Thread.Sleep(500);
				Assert.Equal(1, other.Received.Count);

				security.Active = true;
				Assert.True(WaitFor(other, 2));
				Assert.Equal(1, ((SecurityRemoteEventData)other.Received[1]).securityValue);
				security.Active = false;
			}
			client.Disconnect();
		}

		private static bool WaitFor(Peer peer, int count)
		{
			for (int i = 0; i < 50 && peer.Received.Count < count; i++)
				Thread.Sleep(100);
			return peer.Received.Count >= count;
		}
	}
}
