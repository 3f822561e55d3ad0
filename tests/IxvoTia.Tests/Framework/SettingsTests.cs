using System.Collections.Generic;
using System.IO;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using Xunit;
using GlobalSetting = IxvoTia.OfficeKit.Plugin.SettingsManager.GlobalSetting;

namespace IxvoTia.Tests.Framework
{
	public class SettingsTests
	{
		private static KeyValuePair<GlobalSetting, object> Wert(GlobalSetting einstellung, object wert) => new KeyValuePair<GlobalSetting, object>(einstellung, wert);

		[Fact]
		public void Einstellungen_gehen_in_eine_Datei_und_zurück()
		{
			string datei = Path.Combine(Path.GetTempPath(), "IxvoTia.Tests", Path.GetRandomFileName(), "Einstellungen.bin");
			var werte = new[]
			{
				Wert(GlobalSetting.Format_WaehrungSymbol, "$"),
				Wert(GlobalSetting.Search_MaxDataCount, 250),
				Wert(GlobalSetting.SettingsRefreshMode, SettingsManager.SettingsRefreshMode.NoNetworkPublish),
			};
			try
			{
				Assert.True(SettingsManager.StoreSettings2File<OFAdmin>(werte, datei));

				Assert.True(SettingsManager.TryGetSettingsFromFile(datei, out KeyValuePair<GlobalSetting, object>[] gelesen));
				Assert.Equal(werte, gelesen);
				Assert.False(SettingsManager.TryGetSettingsFromFile(datei + ".fehlt", out _));
			}
			finally
			{
				Directory.Delete(Path.GetDirectoryName(datei), true);
			}
		}

		[Fact]
		public void Einstellungen_mit_Vorgabe_Umwandlung_und_unabhängiger_Kopie()
		{
			var einstellungen = new SettingsManager.SettingsDictionaryContainer(new Dictionary<GlobalSetting, object>());
			Assert.Equal("d", einstellungen[GlobalSetting.Format_DateShort]);

			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, "90");
			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, "neunzig");
			Assert.Equal(90, einstellungen[GlobalSetting.SettingsRefreshRateInSeconds]);

			SettingsManager.SettingsDictionaryContainer kopie = einstellungen.GetIndependenCopy();
			einstellungen.Customize(GlobalSetting.SettingsRefreshRateInSeconds, 5);
			Assert.Equal(90, kopie[GlobalSetting.SettingsRefreshRateInSeconds]);
			Assert.Equal("d", kopie[GlobalSetting.Format_DateShort]);
		}
	}
}
