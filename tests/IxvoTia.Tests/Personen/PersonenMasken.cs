/*
 * Opens the Personen plug-in's masks the same way as the article masks; only the place each mask
 * type is loaded from differs.
 */
using System;
using System.IO;
using System.Reflection;
using IxvoTia.Tests.Artikel;
using IxvoTia.Tests.Framework;

namespace IxvoTia.Tests.Personen
{
	/// <summary>Die Masken des Adressen-Plug-ins (026), geöffnet und bedient wie die Artikelmasken (ArtikelMasken).</summary>
	public abstract class PersonenMasken : ArtikelMasken
	{
		protected PersonenMasken(Erststart erst) : base(erst) { }

		/// <summary>
		/// Looks the name up case-insensitively under the plug-in namespace, and throws if no such
		/// type exists instead of returning null.
		/// </summary>
		protected override Type MaskenTyp(string name) => Assembly.LoadFrom(Path.Combine(HinterDerLizenz.Testordner, "Plugins", "KIT_Personen", "IxvoTia.Wo5.Personen.dll"))
			.GetType("IxvoTia.Wo5.Personen." + name, true, true);
	}
}
