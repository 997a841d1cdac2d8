/*
 * Checks that a registry setting written as text reads back as a number and is gone once its key
 * is deleted, and that a stored password is encrypted and decrypts again.
 */
using LorroDor;
using Xunit;

namespace AdCal.Tests
{
	public class SettingsTest
	{
		[Fact]
		public void ASettingIsSetAndRead()
		{
			RegSetting setting = new RegSetting(@"Software\Jalrino\Calendar\Test", "value", "", true, "LocalMachine");
			Settings.setValue(setting, "42");
			Assert.Equal(42, Settings.getInt(setting));
			Settings.deleteKey(setting);
			Assert.Throws<SettingNotFoundException>(() => Settings.getString(setting));
		}

		[Fact]
		public void ThePasswordIsStoredEncryptedAndDecrypts()
		{
			string stored = Util.GetEncryptedValue("s3cret&key");
			Assert.NotEqual("s3cret&key", stored);
			Assert.Equal("s3cret&key", Util.GetDecryptedValue(stored));
		}
	}
}
