/*
 * Builds and shows the detail context menu for creating new records, picking its entries by which
 * detail page is active. The Vorgang page gets template entries grouped under netto, brutto and
 * neutral headings, and the Korrespondenz page gets entries for four document types. Each entry
 * pairs a label with a plugin call built by GetPluginCall and a click handler. Before the entries
 * are built, the type ID of the data in the matching grid is read, and a copy entry is inserted
 * directly after a template entry only when that ID matches the entry's type. All entries go into
 * one KryptonContextMenuItems container, which replaces the menu's previous contents before the
 * menu is shown.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.Wo5.GUITools;

namespace IxvoTia.Wo5.Personen
{
	public sealed partial class PersonVerwaltung : Wo5MasterDetailFiltered
	{
		#region ContextMenu - Übersicht

		#region Details

		#region private void CreateCMI_DetailNew(string detailPageName)

		/// <summary>
		/// Items.Clear runs first so that repeated calls do not stack containers from earlier
		/// openings, and PluginStyle is set from PCS on every call. The switch has no default, so a
		/// detailPageName other than the two page constants leaves cmc empty, yet the empty
		/// container is still added and the menu is still shown.
		/// </summary>
		private void CreateCMI_DetailNew(string detailPageName)
		{
			//Eintäge Löschen
			ContextMenuDetail.Items.Clear();


			//Contextmenu deklarieren
			var cmc = new KryptonContextMenuItems();

			//Set Style
			ContextMenuDetail.PluginStyle = PCS;

			// Variables declared in one case section share the declaration space of the whole
			// switch block, which is why each case uses its own name for the selected type ID.
			switch (detailPageName)
			{
				#region case PageName_PageDetailVorgaenge

				// The Vorgang menu always gets 17 template entries (8 netto, 8 brutto, 1 neutral),
				// 3 headings and 2 separators. Copy entries depend on the selected type: with
				// Rechnung_brutto selected, one extra "Rechnung (als Kopie)" entry lands directly
				// after the brutto Rechnung entry.
				case PageName_PageDetailVorgaenge:

					// -1 is the value the comparisons below see when the grid has no data, so the
					// copy entries then depend on no row at all.
					int selectVorgangTypID = -1;

					// The type is read only when DataAvailable reports data in the grid's
					// DataSource, so no read is tried on an empty grid.
					if (DataTableInBindingSourceTools.DataAvailable(DGVDetailVorgaenge.DataSource))
					{
						// The generic argument tells GetGenericTyp_FixedChoiceID which
						// fixed-choice type to read. Every test below compares the result with a
						// TVorgangTyp_FixedChoice.ID value cast to int.
						selectVorgangTypID = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TVorgangTyp_FixedChoice>(DGVDetailVorgaenge);
					}

					//Netto
					cmc.Items.Add(CMCHelper.CreateMenuHeading("Neuer Vorgang - netto"));

					//Angebot netto
					cmc.Items.Add(CMCHelper.CreateItem("Angebot", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "AngebotNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// Each copy entry is inserted directly after its matching "new" entry, so at
					// most one copy entry appears in the whole menu, next to the document type it
					// duplicates. Copy calls use "NeuAlsKopie" with CallMode.FromExistingNew_NoResult and the
					// NewVorgang handler, while plain entries use "NeuVonTemplate" with the
					// overview mode and NewVorgangWithID.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Angebot_netto)
					{
						// Copy entries use the CreateItem overload that takes the Copy_16 image,
						// while template entries use the overload without an image, so copies
						// stand out in the menu.
						cmc.Items.Add(CMCHelper.CreateItem("Angebot (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "AngebotNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Kostenschätzung netto
					cmc.Items.Add(CMCHelper.CreateItem("Kostenschätzung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "KostenschaetzungNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// The enum member uses the umlaut (Kostenschätzung_netto), while the template
					// key passed to the plugin is spelled "KostenschaetzungNetto". The two are
					// matched separately, so renaming one does not change the other.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Kostenschätzung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "KostenschaetzungNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Auftragsbestätigung netto
					cmc.Items.Add(CMCHelper.CreateItem("Auftragsbestätigung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "AuftragsbestätigungNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto)
					{
						// The key "AuftragsbestätigungNetto" contains an umlaut and is passed to
						// the plugin exactly as written. Template and copy entries must carry the
						// same key string.
						cmc.Items.Add(CMCHelper.CreateItem("Auftragsbestätigung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "AuftragsbestätigungNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Rechnung netto
					cmc.Items.Add(CMCHelper.CreateItem("Rechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "RechnungNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Rechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "RechnungNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Rechnung Abo netto
					cmc.Items.Add(CMCHelper.CreateItem("ABO Rechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "RechnungNetto_ABO", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// ABO invoices have their own type ID and a key with an _ABO suffix. Selecting
					// a plain Rechnung_netto therefore does not add the ABO copy entry, and
					// selecting the ABO type does not add the plain one.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO)
					{
						cmc.Items.Add(CMCHelper.CreateItem("ABO Rechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "RechnungNetto_ABO", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Schlussrechnung netto
					cmc.Items.Add(CMCHelper.CreateItem("Schlussrechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "SchlussrechnungNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Schlussrechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "SchlussrechnungNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Gutschriftrechnung netto
					cmc.Items.Add(CMCHelper.CreateItem("Korrekturrechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "GutschriftNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// The label reads Korrekturrechnung while the key is GutschriftNetto and the
					// tested ID is the unsuffixed Gutschrift, unlike the other types, which have
					// separate netto and brutto IDs.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Gutschrift)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Korrekturrechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "GutschriftNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Bestellung netto
					cmc.Items.Add(CMCHelper.CreateItem("Bestellung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "BestellungNetto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Bestellung_netto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Bestellung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "BestellungNetto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					// A separator with Horizontal set to false, a vertical one, is placed between
					// the netto group and the brutto group.
					var separatorP = new KryptonContextMenuSeparator();
					separatorP.Horizontal = false;
					cmc.Items.Add(separatorP);

					//Brutto
					cmc.Items.Add(CMCHelper.CreateMenuHeading("- brutto"));

					//Angebot brutto
					cmc.Items.Add(CMCHelper.CreateItem("Angebot", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "AngebotBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// The brutto group mirrors the netto group entry for entry, with Brutto keys
					// and _brutto type IDs. Its heading "- brutto" continues the wording of the
					// netto heading.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Angebot_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Angebot (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "AngebotBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Kostenschätzung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Kostenschätzung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "KostenschaetzungBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Kostenschätzung_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Kostenschätzung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "KostenschaetzungBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Auftragsbestätigung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Auftragsbestätigung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "AuftragsbestätigungBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// Like the netto key, "AuftragsbestätigungBrutto" is passed with its umlaut
					// unchanged.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Auftragsbestätigung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "AuftragsbestätigungBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Rechnung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Rechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "RechnungBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Rechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "RechnungBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Rechnung Abo brutto
					cmc.Items.Add(CMCHelper.CreateItem("ABO Rechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "RechnungBrutto_ABO", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// The brutto ABO entry checks Rechnung_brutto_ABO and uses the key
					// RechnungBrutto_ABO, following the same suffix rule as the netto ABO entry.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO)
					{
						cmc.Items.Add(CMCHelper.CreateItem("ABO Rechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "RechnungBrutto_ABO", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Schlussrechnung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Schlussrechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "SchlussrechnungBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Schlussrechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "SchlussrechnungBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Gutschriftrechnung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Korrekturrechnung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "GutschriftBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// The same Gutschrift ID is tested here and in the netto group. With
					// Gutschrift selected, both copy entries are added, one after the netto and
					// one after the brutto Korrekturrechnung entry, using the keys GutschriftNetto
					// and GutschriftBrutto.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Gutschrift)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Korrekturrechnung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "GutschriftBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					//Bestellung brutto
					cmc.Items.Add(CMCHelper.CreateItem("Bestellung", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "BestellungBrutto", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Bestellung_brutto)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Bestellung (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "BestellungBrutto", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}

					// A second vertical separator sets off the neutral group, which follows the
					// brutto group.
					var separatorBruttoNeutral = new KryptonContextMenuSeparator();
					separatorBruttoNeutral.Horizontal = false;
					cmc.Items.Add(separatorBruttoNeutral);

					//Neutral für Lieferantenrechnung und Lieferschein
					cmc.Items.Add(CMCHelper.CreateMenuHeading("- neutral"));

					//Lieferschein
					cmc.Items.Add(CMCHelper.CreateItem("Lieferschein", GetPluginCall(CompanyID_PluginID_Vorgang, "NeuVonTemplate", "+", "Lieferschein", CallMode.TemplateNew_ResultingId, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgangWithID));

					// Lieferschein is the only neutral type, and its key carries no netto or
					// brutto suffix. With Lieferschein selected, the menu ends with its copy
					// entry.
					if (selectVorgangTypID == (int)TVorgangTyp_FixedChoice.ID.Lieferschein)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Lieferschein (als Kopie)", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+", "Lieferschein", CallMode.FromExistingNew_NoResult, DGVDetailVorgaenge, Col_ColumnName_VorgangID), NewVorgang));
					}



					break;

				#endregion

				#region PageName_PageDetailKorrespondenz

				// The Korrespondenz case follows the Vorgang pattern but takes every input from
				// the Korrespondenz side: the Korrespondenz plugin ID, the DGVDetailKorrespondenz
				// grid, the KorrespondenzID column and the NewKorrespondenz handlers.
				case PageName_PageDetailKorrespondenz:

					int selectKorrespondenzTypID = -1;

					if (DataTableInBindingSourceTools.DataAvailable(DGVDetailKorrespondenz.DataSource))
					{
						// Here the ID is read as TKorrespondenzTyp_FixedChoice. It stays -1 unless
						// the Korrespondenz grid reports data.
						selectKorrespondenzTypID = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID<TKorrespondenzTyp_FixedChoice>(DGVDetailKorrespondenz);
					}

					//Neues Dokument
					cmc.Items.Add(CMCHelper.CreateMenuHeading("Neues Dokument"));
					// All four document types sit under the single heading "Neues Dokument", with
					// no separators. Template entries route to NewKorrespondenzWithID with
					// CallMode.TemplateNew_ResultingId.
					cmc.Items.Add(CMCHelper.CreateItem("Brief", GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuVonTemplate", "+", "Brief", CallMode.TemplateNew_ResultingId, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenzWithID));

					if (selectKorrespondenzTypID == (int)TKorrespondenzTyp_FixedChoice.ID.Brief)
					{
						// Korrespondenz copy labels omit the parentheses used in the Vorgang menu
						// ("Brief als Kopie"). They call "NeuAlsKopie" with
						// CallMode.FromExistingNew_NoResult and route to NewKorrespondenz.
						cmc.Items.Add(CMCHelper.CreateItem("Brief als Kopie", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuAlsKopie", "+", "Brief", CallMode.FromExistingNew_NoResult, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenz));
					}

					cmc.Items.Add(CMCHelper.CreateItem("Kurzbrief", GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuVonTemplate", "+", "Kurzbrief", CallMode.TemplateNew_ResultingId, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenzWithID));

					if (selectKorrespondenzTypID == (int)TKorrespondenzTyp_FixedChoice.ID.Kurzbrief)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Kurzbrief als Kopie", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuAlsKopie", "+", "Kurzbrief", CallMode.FromExistingNew_NoResult, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenz));
					}

					cmc.Items.Add(CMCHelper.CreateItem("Fax", GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuVonTemplate", "+", "Fax", CallMode.TemplateNew_ResultingId, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenzWithID));

					if (selectKorrespondenzTypID == (int)TKorrespondenzTyp_FixedChoice.ID.Fax)
					{
						cmc.Items.Add(CMCHelper.CreateItem("Fax als Kopie", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuAlsKopie", "+", "Fax", CallMode.FromExistingNew_NoResult, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenz));
					}

					// The key and label are both "EMail", matching the enum member name
					// TKorrespondenzTyp_FixedChoice.ID.EMail.
					cmc.Items.Add(CMCHelper.CreateItem("EMail", GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuVonTemplate", "+", "EMail", CallMode.TemplateNew_ResultingId, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenzWithID));

					if (selectKorrespondenzTypID == (int)TKorrespondenzTyp_FixedChoice.ID.EMail)
					{
						cmc.Items.Add(CMCHelper.CreateItem("EMail als Kopie", Properties.Resources.Copy_16, GetPluginCall(CompanyID_PluginID_Korrespondenz, "NeuAlsKopie", "+", "EMail", CallMode.FromExistingNew_NoResult, DGVDetailKorrespondenz, Col_ColumnName_KorrespondenzID), NewKorrespondenz));
					}

					// Both cases leave the switch here and continue to add cmc to the cleared menu
					// and show it. For example, with EMail selected the container holds 6 items:
					// the heading, four template entries and "EMail als Kopie".
					break;

				#endregion
			}

			//Items zum Menu hinzufügen
			ContextMenuDetail.Items.Add(cmc);

			//Anzeigen
			ContextMenuDetail.Show();
		}

		#endregion

		#endregion

		#endregion
	}
}
