using System.IO;
using System.Reflection;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.Tests.Framework;
using Xunit;

namespace IxvoTia.Tests.Buchhaltung
{
	/// <summary>
	/// Die Mahnstufen der offenen Posten (022): die gewünschte Stufe eines Mahnlaufs ergibt die Art des Mahntexts und die
	/// Stufe, die die neue Mahnzeile trägt (MahnHelper, wie OffenePostenVerwaltung sie für eine Kopie wählt).
	/// </summary>
	public class MahnungTests
	{
		[Theory]
		[InlineData(TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung, TVorgangMahnungDetail_FixedChoice.ID.Erinnerung, TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung)]
		[InlineData(TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung, TVorgangMahnungDetail_FixedChoice.ID.MahnungErste, TVorgangMahnungStufe_FixedChoice.ID.ErsteMahnung)]
		[InlineData(TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung, TVorgangMahnungDetail_FixedChoice.ID.MahnungDritte, TVorgangMahnungStufe_FixedChoice.ID.DritteMahnung)]
		[InlineData(TVorgangMahnungStufe_FixedChoice.ID.KeinMahnVorgang, TVorgangMahnungDetail_FixedChoice.ID.Erinnerung, TVorgangMahnungStufe_FixedChoice.ID.Zahlungserinnerung)]
		public void Gewuenschte_Stufe_ergibt_Mahntext_und_Stufe(TVorgangMahnungStufe_FixedChoice.ID gewuenscht, TVorgangMahnungDetail_FixedChoice.ID text, TVorgangMahnungStufe_FixedChoice.ID stufe)
		{
			var helfer = Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Buchhaltung", "IxvoTia.Wo5.Buchhaltung.dll"))
				.GetType("IxvoTia.Wo5.Buchhaltung.MahnHelper", true);
			var args = new object[] { gewuenscht, 0, 0 };
			helfer.GetMethod("GetNeededMahnungAktionDetails", BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
			Assert.Equal(((int)text, (int)stufe), ((int)args[1], (int)args[2]));
		}
	}
}
