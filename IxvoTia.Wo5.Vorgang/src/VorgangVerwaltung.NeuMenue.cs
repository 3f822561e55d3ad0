/*
 * Rebuilds the drop-down list of the New split button for whichever page of the Vorgang management
 * screen is showing, so that it offers only document kinds that fit that page. It clears the old
 * entries, reads the fixed-choice type of the row selected in the page's grid, and then appends
 * headed netto, brutto and neutral groups. Each entry holds a plugin call built by GetPluginCall
 * and a click handler. Each document kind shown gets a "from template" entry, plus an "als Kopie"
 * entry only when the selected row already has that exact type. The ABO invoice page takes a
 * separate, shorter branch that uses its own grid, and the "Historie" page changes nothing.
 */
using System.Windows.Forms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia;
using Ok = IxvoTia.OfficeKit;
using Drawing = System.Drawing;


using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.Wo5.Vorgang.Properties;
using static IxvoTia.OfficeKit.UserAccessRights;

using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;



namespace IxvoTia.Wo5.Vorgang
    {
    /// <summary>
    /// We derive our VorgangVerwaltung class from Wo5MasterDetailFiltered.
    /// </summary>
    public sealed partial class VorgangVerwaltung : Wo5MasterDetailFiltered
        {
        /// <summary>
        /// CreateCMI_MainNew.
        /// <remarks>
        /// This is where we create the context menu of the new button.
        /// Even though the home page is Aufträge (Vorgaenge), we also
        /// include an option to also create a Rechnungen (Invoice), 
        /// Gutschrift (Refund), Bestellung (Order), etc.
        /// </remarks>
        /// </summary>
        void CreateCMI_MainNew (string mainPageName, bool IsNettoButton)
            {
            // Neither branch runs for "Historie", so on that page both menus keep whatever items
            // an earlier call left in them. PageName_Rechnung_ABO is routed to the else-if branch
            // below, which reads the ABO grid instead of DGVMainVorgaenge.
            if ( (mainPageName != "Historie") && (mainPageName != PageName_Rechnung_ABO) )
                {

                // .. Netto .. //
                OkButtonNewSplit.KitContextMenuItems.Items.Clear ();
                // Both split-button menus are emptied before anything is added, so each call
                // rebuilds the list instead of appending to it. Without these two clears,
                // switching pages would stack duplicate headings, separators and entries. Nothing
                // later in this branch adds to the brutto split button, so its menu stays empty
                // after this call.
                OkButtonNewBruttoSplit.KitContextMenuItems.Items.Clear ();


                // .. VorgangTyp .. //
                int VorgangTypID = -1;
                // The explicit cast throws InvalidCastException if the grid's DataSource is some
                // other non-null type, and a null DataSource casts to null. The type is read only
                // when DataAvailable reports data, so an empty grid never reaches
                // GetGenericTyp_FixedChoiceID.
                if ( DataTableInBindingSourceTools.DataAvailable ((BindingSource)DGVMainVorgaenge.DataSource))
                    {
                    // Reads the TVorgangTyp_FixedChoice ID of the grid's current record as an int.
                    // When the guard above fails, VorgangTypID keeps its initial -1, and that
                    // value is what every "als Kopie" comparison below then tests against.
                    VorgangTypID = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID <Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice>
                                        (DGVMainVorgaenge);
                    }


                // .. kein Lieferschein .. //
                if (mainPageName != PageName_Lieferschein)
                    {
                    // The netto and brutto groups are skipped on the Lieferschein page, which only
                    // gets the neutral group further down. The netto heading is added
                    // unconditionally inside this block, so it appears even when no netto entry
                    // follows it.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateMenuHeading ("Vorgang - netto") );

                    // Each document kind follows the same pattern: its entries appear on the
                    // combined AlleVorgaenge page or on its own page, never on another kind's
                    // page. For example, on PageName_Angebot only this block and the brutto
                    // Angebot block add entries. On AlleVorgaenge every block fires, giving the
                    // full list.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Angebot))
                        {
                        // The template entry uses PageName_Angebot as its visible text and asks
                        // the Vorgang plugin for "NeuVonTemplate" with the "AngebotNetto" key and
                        // CallMode TemplateNew_ResultingId. The grid and the VorgangID column name
                        // are passed along, and a click runs the NewVorgang handler.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Angebot, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "AngebotNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a1 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Angebot_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Angebot (als Kopie)" , CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "AngebotNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }
                    // Uses the same page filter as the Angebot block. The netto and brutto
                    // variants are separate keys ("KostenschaetzungNetto" and
                    // "KostenschaetzungBrutto"), so the same page yields two template entries, one
                    // under each heading.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Kostenschaetzung))
                        {
                        // Copy entries differ from template entries in four ways. They use the
                        // "NeuAlsKopie" command, the CallMode FromExistingNew_NoResult, the copy
                        // icon and the shortcut text of CmdNewAsCopy. The copy entry here needs
                        // the selected row to be exactly Kostenschätzung_netto, so a
                        // Kostenschätzung_brutto row shows a copy entry only in the brutto group.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Kostenschaetzung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "KostenschaetzungNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a2 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Kostenschätzung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Kostenschätzung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "KostenschaetzungNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // On the Auftragsbestätigung page this block and its brutto twin are the only
                    // ones that add entries. The result is netto heading, entry, separator, brutto
                    // heading, entry, plus at most one copy entry, depending on whether the
                    // selected row is netto or brutto.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Auftragsbestaetigung))
                        {
                        // The key "AuftragsbestätigungNetto" keeps the umlaut, while the
                        // Kostenschätzung keys spell it "ae". Each key string must match what the
                        // plugin expects for "NeuVonTemplate", so the spellings cannot be aligned
                        // here alone.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Auftragsbestaetigung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "AuftragsbestätigungNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a3 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Auftragsbestätigung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "AuftragsbestätigungNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // The Rechnung page also brings the Schlussrechnung entries, because they are
                    // added inside this same block rather than under a filter of their own.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Rechnung))
                        { 
                        // Worked case on PageName_Rechnung with a selected row of type
                        // Rechnung_netto. The netto group gets Rechnung, "Rechnung (als Kopie)"
                        // and Schlussrechnung. The brutto group gets Rechnung and Schlussrechnung
                        // with no copy entry, because the row is not Rechnung_brutto.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Rechnung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "RechnungNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a4 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Rechnung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Rechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "RechnungNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );


                        // The Schlussrechnung template entry sits outside the preceding if and is
                        // added whenever this block runs. Its text is the literal
                        // "Schlussrechnung" rather than a PageName constant.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Schlussrechnung", 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "SchlussrechnungNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a5 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Schlussrechnung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Schlussrechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "SchlussrechnungNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }
               

                    // Gutschrift entries appear on AlleVorgaenge and on the Gutschrift page only,
                    // and the same filter is repeated for the brutto group.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Gutschrift))
                        { 
                        // The copy entry in this block is labelled "Korrekturrechnung (als
                        // Kopie)". It is offered when the selected row's type is
                        // Korrekturrechnung_netto, and it passes the "GutschriftNetto" key to
                        // "NeuAlsKopie". The template entry's text, by contrast, comes from
                        // PageName_Gutschrift.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Gutschrift, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "GutschriftNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a6 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Korrekturrechnung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Korrekturrechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "GutschriftNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // Bestellung is the last netto kind. After this block the netto group ends
                    // with a separator whether or not any netto entry was added.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Bestellung))
                        { 
                        // The template entry for Bestellung uses the key "BestellungNetto" and the
                        // NewVorgang handler, like every template entry in the non-ABO branch.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Bestellung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "BestellungNetto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- a7 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Bestellung_netto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Bestellung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "BestellungNetto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // .. divider line .. //
                    var Separator = new KryptonContextMenuSeparator();
                    // Each separator built in this method sets Horizontal to false before it is
                    // added, and separators are never shared. A fresh instance is created each
                    // time, because one menu item object goes into the list once.
                    Separator.Horizontal = false;
                    // This separator splits the netto group from the brutto group. It is added on
                    // every non-Lieferschein page, including pages whose filter let no netto kind
                    // through.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( Separator );


                    // .. brutto .. //
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateMenuHeading ( "- brutto") );

                    // The brutto group reuses the same page filters and visible texts as the netto
                    // group, so an entry's group heading is the only thing that tells the user
                    // whether it is netto or brutto.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Angebot))
                        {
                        // Only the template key ("AngebotBrutto") differs from the netto Angebot
                        // entry above. The text, command, call mode, grid, column and handler are
                        // the same.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Angebot, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "AngebotBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b1 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Angebot_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Angebot (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "AngebotBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }
                    // Same filter as the netto Kostenschätzung block. Both blocks run together on
                    // AlleVorgaenge and on PageName_Kostenschaetzung.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Kostenschaetzung))
                        {
                        // Its copy entry is tied to Kostenschätzung_brutto. A selected row of that
                        // type therefore adds a copy entry here and none in the netto group.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Kostenschaetzung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "KostenschaetzungBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b2 -//
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Kostenschätzung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Kostenschätzung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "KostenschaetzungBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // Brutto Auftragsbestätigung entries appear on AlleVorgaenge and on the
                    // Auftragsbestätigung page.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Auftragsbestaetigung))
                        {
                        // The key "AuftragsbestätigungBrutto" keeps the umlaut, like its netto
                        // twin. The copy entry below needs the type Auftragsbestätigung_brutto.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Auftragsbestaetigung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "AuftragsbestätigungBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b3 -//
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Auftragsbestätigung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Auftragsbestätigung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "AuftragsbestätigungBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // Covers both the brutto Rechnung and the brutto Schlussrechnung entries, in
                    // the same layout as the netto block.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Rechnung))
                        { 
                        // The template entry for brutto invoices uses the key "RechnungBrutto".
                        // The braceless if that follows governs only the single copy-entry
                        // statement after it.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Rechnung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "RechnungBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b4 -//
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Rechnung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Rechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "RechnungBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        // Runs whenever the brutto Rechnung block runs, whatever the selected
                        // row's type, because the preceding braceless if covers only the copy
                        // entry before it.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Schlussrechnung", 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "SchlussrechnungBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b5 -//
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Schlussrechnung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Schlussrechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "SchlussrechnungBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // Brutto Gutschrift entries, using the same page filter as the netto
                    // Gutschrift block.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Gutschrift))
                        { 
                        // As in the netto group, the copy entry is labelled Korrekturrechnung. It
                        // requires the type Korrekturrechnung_brutto and passes the
                        // "GutschriftBrutto" key.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Gutschrift, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "GutschriftBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b6 -//
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Korrekturrechnung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Korrekturrechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "GutschriftBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    // This is the last brutto kind. No separator follows inside the
                    // non-Lieferschein block, so the neutral group's own separator divides it from
                    // the brutto entries.
                    if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Bestellung))
                        { 
                        // The key is "BestellungBrutto". Its copy entry below appears only when
                        // the selected row is exactly Bestellung_brutto.
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Bestellung, 
                                                                                                      GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                      "+", "BestellungBrutto", 
                                                                                                                      Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                      DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                      NewVorgang ) );
                        //--limit-- b7 -// 
                        if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Bestellung_brutto)
                            OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Bestellung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                                  "+", "BestellungBrutto", 
                                                                                                                                                  Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                                  NewVorgang ) );
                        }


                    }
                

                // .. Lieferschein .. //
                if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Lieferschein))
                    {
                    // .. divider line .. //
                    var Separator = new KryptonContextMenuSeparator();
                    // The neutral group starts with its own separator. On the Lieferschein page,
                    // where the netto and brutto groups are skipped, that separator becomes the
                    // first item in the menu.
                    Separator.Horizontal = false;
                    // The separator is added before the heading, so the neutral group always sits
                    // below a divider.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( Separator );

                    // The heading text begins with "- " like the brutto heading, while the first
                    // heading reads "Vorgang - netto".
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateMenuHeading ( "- neutral" ) );

                    // PageName_Lieferschein serves both as the visible text and as the template
                    // key passed to "NeuVonTemplate". Renaming that constant therefore changes the
                    // key the plugin receives. There is no netto or brutto variant of this kind.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Lieferschein, 
                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                  "+", PageName_Lieferschein, 
                                                                                                                  Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                  NewVorgang ) );
                    //--limit-- b8 //
                    if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Lieferschein)
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "Lieferschein (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                              GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", "+",
                                                                                                                               PageName_Lieferschein, 
                                                                                                                                              Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                              DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                              NewVorgang ) );
                    }

                } // mainPageName != Historie && mainPageName != PageName_Rechnung_ABO
                              

            // .. ABO .. //
            else if (mainPageName == PageName_Rechnung_ABO)
                {

                // .. Netto .. //
                OkButtonNewSplit.KitContextMenuItems.Items.Clear ();
                // The ABO branch also clears both menus first, so moving between the ABO page and
                // other pages replaces the list rather than merging two lists.
                OkButtonNewBruttoSplit.KitContextMenuItems.Items.Clear ();


                // .. VorgangTyp .. //
                int VorgangTypID = -1;
                // The type is read from DGVMainABOVorgaenge rather than DGVMainVorgaenge, so the
                // copy check follows the row selected on the ABO page. The same cast rules apply:
                // a wrong non-null DataSource type throws.
                if ( DataTableInBindingSourceTools.DataAvailable ((BindingSource)DGVMainABOVorgaenge.DataSource))
                    {
                    // If the ABO grid has no data, VorgangTypID stays -1 and is then compared
                    // against the ABO fixed-choice IDs below.
                    VorgangTypID = DataTableInBindingSourceTools.GetGenericTyp_FixedChoiceID <Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice>
                                        (DGVMainABOVorgaenge);
                    }


                // The ABO menu reuses the netto heading text of the main branch but lists only one
                // document kind per group.
                OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateMenuHeading ("Vorgang - netto") );


                // Inside this else-if branch mainPageName already equals PageName_Rechnung_ABO, so
                // this test always passes and the entry is always added.
                if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Rechnung_ABO))
                    { 
                    // The ABO netto template entry passes the ABO grid, uses the key
                    // "RechnungNetto_ABO" and runs the NewABOVorgang handler.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Rechnung_ABO, 
                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                  "+", "RechnungNetto_ABO", 
                                                                                                                  Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                  DGVMainABOVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                  NewABOVorgang ) );
                    // Adds "ABO Rechnung (als Kopie)" only when the ABO grid's selected row has
                    // the type Rechnung_netto_ABO. It uses the same "NeuAlsKopie" command and
                    // FromExistingNew_NoResult mode as the main branch.
                    if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Rechnung_netto_ABO)
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "ABO Rechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                              GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                              "+", "RechnungNetto_ABO", 
                                                                                                                                              Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                              DGVMainABOVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                              NewABOVorgang ) );
                    }


                // .. divider line .. //
                var Separator = new KryptonContextMenuSeparator();
                // Uses the same separator setup as the main branch. This instance belongs to the
                // ABO branch's own local Separator variable.
                Separator.Horizontal = false;
                // This separator divides the ABO netto entry from the ABO brutto heading, which
                // always follows.
                OkButtonNewSplit.KitContextMenuItems.Items.Add ( Separator );


                // .. brutto .. //
                OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateMenuHeading ( "- brutto") );

                // Like the netto test above, this one is always true within the ABO branch, so the
                // brutto template entry is always present on the ABO page.
                if ((mainPageName == PageName_AlleVorgaenge) || (mainPageName == PageName_Rechnung_ABO))
                    { 
                    // The brutto ABO template entry uses the key "RechnungBrutto_ABO". It passes
                    // DGVMainVorgaenge and the NewVorgang handler, while its netto counterpart
                    // passes the ABO grid and NewABOVorgang.
                    OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( PageName_Rechnung_ABO, 
                                                                                                  GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuVonTemplate", 
                                                                                                                  "+", "RechnungBrutto_ABO", 
                                                                                                                  Wo5MainWindow.CallMode.TemplateNew_ResultingId, 
                                                                                                                  DGVMainVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                  NewVorgang ) );
                    // The check is made against the type read from the ABO grid. A selected
                    // Rechnung_brutto_ABO row adds the copy entry, which passes the ABO grid but
                    // keeps the NewVorgang handler.
                    if (VorgangTypID == (int)Ok.DataBase.DataTableTyping.TVorgangTyp_FixedChoice.ID.Rechnung_brutto_ABO)
                        OkButtonNewSplit.KitContextMenuItems.Items.Add ( CMCHelper.CreateItem ( "ABO Rechnung (als Kopie)", CmdNewAsCopy.ShortcutKeyDisplayString, Resources.Copy_16,
                                                                                                                              GetPluginCall ( CompanyID_PluginID_Vorgang, "NeuAlsKopie", 
                                                                                                                                              "+", "RechnungBrutto_ABO", 
                                                                                                                                              Wo5MainWindow.CallMode.FromExistingNew_NoResult, 
                                                                                                                                              DGVMainABOVorgaenge, Col_ColumnName_VorgangID), 
                                                                                                                                              NewVorgang ) );
                    }

                }
            } 
        } // class VorgangVerwaltung //

    } // namespace IxvoTia.Wo5.Vorgang //
