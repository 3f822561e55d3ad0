/*
 * Shows revenue sums for a chosen date range in one grid, on five tab pages that range from single
 * documents to months split by calculation group and VAT rate. Period buttons fill DatumVon and
 * DatumBis. Anzeigen or a page change then runs fillReportingDataGridView, which wraps one shared
 * inner select in a grouping query for the selected page, binds the result and hooks the handlers
 * that fill the footer sums for marked rows and for all rows. Each page's column layout lives in
 * UmsatzlistenState and is reapplied after every bind. Printing passes the call type through
 * PrintContext to HandlePrintJob and PerformPrintJob.
 */
#region using

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.GUITools.ArtikelGridHelpers;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;

#endregion

namespace IxvoTia.Wo5.Buchhaltung
{
    #region Umsatzlisten
    /// <summary>
    /// Diese Auswertungs-Erweiterung soll einfach vorgegebene Umsatz-Selektionen 
    /// nach Datumswerten anbieten
    /// </summary>
    [MenuListedPluginExt(
        "KIT", "Umsatzlisten", "Allgemein",
        "Gesamtumsätze", "",
        "Bestimmen Sie Ihren Gesamtumsatz.", "#1AE20E", MenuCategorys.Buchhaltung,
        "Gesamtumsätze (ansehen)", "KIT4.0000",
        OfficeKit.UserAccessRights.StandardScopes.Mandant, OfficeKit.UserAccessRights.Right.Read, "", false)]
    public sealed class Umsatzlisten : Wo5MaskOnlyInputWindow
    {
        #region Constants

        #region Messages

        /// <summary>
        /// The first text is what the empty grid shows from construction on, and again whenever
        /// Anzeigen finds an empty date field. The second text replaces it after an Anzeigen refill
        /// that returned no rows. A refill with rows clears the text, so the grid never shows a
        /// message above real data.
        /// </summary>
        private const string DGVMain_InfoGridNoData_Zeitraum = "Bitte wählen Sie einen Berechnungszeitraum um den Umsatz bestimmen zu können!";
        private const string DGVMain_InfoGridNoData_KeinUmsatz = "In diesem Zeitraum gibt es keinen Umsatz!";

        #endregion

        #region Page names

        /// <summary>
        /// These values must equal the Name of each page as set in InitializeComponent, because
        /// SetStateToGrid, GetStateFromGrid, fillReportingDataGridView and Prepare_PrintJob all
        /// switch on Navigator.SelectedPage.Name. A renamed page matches no case. Its layout is
        /// then neither stored nor applied, and filling it shows the not-implemented warning.
        /// </summary>
        private const string PageName_PageDetailliert = "PageDetailliert";
        private const string PageName_PageTagesauswertung = "PageTagesauswertung";
        private const string PageName_PageWochenauswertung = "PageWochenauswertung";
        private const string PageName_PageMonatsauswertung = "PageMonatsauswertung";
        private const string PageName_PageMonatsauswertung_MWStGruppiert = "PageMonatsauswertung_MWStGruppiert";

        #endregion

        #region Column ColumnNames

        // Column ColumnNames (DGV)
        private const string ColumnName_DetailUmsatz = "_vecy_Detailumsatz";
        /// <summary>
        /// Each alias becomes the name of the net column in the result table of its page. The
        /// footer handlers search for the names Detailumsatz, Tagesumsatz, Wochenumsatz,
        /// Monatsumsatz and Netto, and each of these is contained in one of the aliases. Renaming
        /// an alias therefore also means changing both lookup lists in the sum handlers.
        /// </summary>
        private const string ColumnName_TagesUmsatz = "_vecy_Tagesumsatz";
        private const string ColumnName_WochenUmsatz = "_vecy_Wochenumsatz";
        private const string ColumnName_MonatsUmsatz = "_vecy_Monatsumsatz";
        /// <summary>
        /// ColumnName_Brutto_gruppiert below has exactly the same text as this constant. Because of
        /// that, the ColumnName comparison in the sum handlers sends the gross column to the Brutto
        /// boxes on the VAT-grouped page as well as on the other four pages.
        /// </summary>
        private const string ColumnName_BruttoUmsatz = "_vecy_Brutto";
        /// <summary>
        /// All five pages use this one alias for the paid column. Any column found by the
        /// Brutto/Gezahlt lookup whose name differs from the gross alias is written to the Gezahlt
        /// boxes, so changing it has no effect on which box is filled.
        /// </summary>
        private const string ColumnName_GezahltUmsatz = "_vecy_Gezahlt";
        /// <summary>
        /// On the VAT-grouped page the rate is a grouping column shown under this alias. It is not
        /// summed, and neither footer lookup list searches for it.
        /// </summary>
        private const string ColumnName_MWSt = "_vprc_MWSt";
        private const string ColumnName_Netto_gruppiert = "_vecy_Netto";
        private const string ColumnName_Brutto_gruppiert = "_vecy_Brutto";

        private const string CalcSourceColumnName = "Zahlungsbetrag";

        #endregion

        #region Calc-Button-ListParts

        // CalcButtons
        private const string Name_Heute = "Heute";
        /// <summary>
        /// CreateDateTimeIntervall switches on the Name of the clicked control, so each constant
        /// must equal the Name given to its button in InitializeComponent. A button whose Name
        /// matches none of them changes neither date box.
        /// </summary>
        private const string Name_Gestern = "Gestern";
        private const string Name_AktuelleWoche = "AktuelleWoche";
        private const string Name_LetzteWoche = "LetzteWoche";
        private const string Name_AktuellerMonat = "AktuellerMonat";
        private const string Name_LetzterMonat = "LetzterMonat";
        private const string Name_ErstesQuartal = "ErstesQuartal";
        private const string Name_ZweitesQuartal = "ZweitesQuartal";
        private const string Name_DrittesQuartal = "DrittesQuartal";
        private const string Name_ViertesQuartal = "ViertesQuartal";
        private const string Name_AktuellesJahr = "AktuellesJahr";
        private const string Name_LetztesJahr = "LetztesJahr";

        #endregion

        #endregion

        #region State

        #region Nested class UmsatzlistenState

        /// <summary>
        /// This state class stores the grid configuration of each page of the window.
        /// The integrated data can be serialized when using a <see cref="SerializationWriter"/>.
        /// </summary>
        sealed class UmsatzlistenState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, IOwnedDataSerializable, ISerializationDataNesting
        {
            /// <summary>
            /// Each field holds one page's grid column layout as returned by DGVMain.GetState. A
            /// null field means no layout has been captured for that page yet. Such a field is
            /// neither serialized nor reported as nested data, and SetStateToGrid passes it to the
            /// grid unchanged.
            /// </summary>
            internal Memento DetailumsatzGridState;
            internal Memento TagesumsatzGridState;
            internal Memento WochenumsatzGridState;
            internal Memento MonatsumsatzGridState;
            internal Memento MonatsumsatzMWStGruppiertGridState;

            // This will allow for easier checking in serialize/deserialize.
            private const int HasDetailumsatzGridState = 0X0001;
            /// <summary>
            /// Every flag is a distinct single bit, so all five presence marks fit into one
            /// BitVector32 without overlapping. A sixth layout would take 0X0020.
            /// </summary>
            private const int HasTagesumsatzGridState = 0X0002;
            private const int HasWochenumsatzGridState = 0X0004;
            private const int HasMonatsumsatzGridState = 0X0008;
            private const int HasMonatsumsatzMWStGruppiertGridState = 0X0010;

            /// <summary>
            /// A fresh instance has all five layouts null. OnLoad creates one whenever
            /// GetStoredState returns nothing usable.
            /// </summary>
            public UmsatzlistenState()
            {
            }

            public override Type MementoOwnerType
            {
                get
                {
                    return typeof(UmsatzlistenState);
                }
            }

            /// <summary>
            /// Each bit records whether one grid state exists. Only the present ones are written,
            /// so the reader must test the same bits in the same order to stay aligned with the
            /// stream.
            /// </summary>
            private BitVector32 GetSerializationContext()
            {
                // A new BitVector32 starts with every bit cleared, so only the layouts marked
                // present below are later written and read back.
                BitVector32 serializeContext = new();
                serializeContext[HasDetailumsatzGridState] = DetailumsatzGridState != null;
                serializeContext[HasTagesumsatzGridState] = TagesumsatzGridState != null;
                serializeContext[HasWochenumsatzGridState] = WochenumsatzGridState != null;
                serializeContext[HasMonatsumsatzGridState] = MonatsumsatzGridState != null;
                serializeContext[HasMonatsumsatzMWStGruppiertGridState] = MonatsumsatzMWStGruppiertGridState != null;
                return serializeContext;
            }

            /// <summary>
            /// The write order here must stay identical to DeserializeOwnedData. A new grid state
            /// needs a new bit and must be appended after the existing ones, so that stored states
            /// keep reading correctly.
            /// </summary>
            public void SerializeOwnedData(SerializationWriter writer, object context)
            {
                BitVector32 serializeContext = GetSerializationContext();
                // The bit vector goes into the stream ahead of any layout object, so the reader
                // knows which objects follow before it reads them.
                writer.WriteOptimized(serializeContext);
                if(serializeContext[HasDetailumsatzGridState])
                    writer.WriteObject(DetailumsatzGridState);
                // Each object is written only when its bit is set, always in the fixed order
                // detail, day, week, month, VAT-grouped month.
                if(serializeContext[HasTagesumsatzGridState])
                    writer.WriteObject(TagesumsatzGridState);
                if(serializeContext[HasWochenumsatzGridState])
                    writer.WriteObject(WochenumsatzGridState);
                if(serializeContext[HasMonatsumsatzGridState])
                    writer.WriteObject(MonatsumsatzGridState);
                if(serializeContext[HasMonatsumsatzMWStGruppiertGridState])
                    writer.WriteObject(MonatsumsatzMWStGruppiertGridState);
            }

            /// <summary>
            /// An absent bit leaves its field null. SetStateToGrid then passes null to the grid for
            /// that page.
            /// </summary>
            public void DeserializeOwnedData(SerializationReader reader, object context)
            {
                // Example: a stored value of 0x000A has the daily bit (0x0002) and the monthly bit
                // (0x0008) set. Exactly two objects follow, the daily layout first, and the other
                // three fields stay null.
                BitVector32 serializeContext = reader.ReadOptimizedBitVector32();
                if(serializeContext[HasDetailumsatzGridState])
                    DetailumsatzGridState = reader.ReadObject() as Memento;
                if(serializeContext[HasTagesumsatzGridState])
                    TagesumsatzGridState = reader.ReadObject() as Memento;
                if(serializeContext[HasWochenumsatzGridState])
                    WochenumsatzGridState = reader.ReadObject() as Memento;
                if(serializeContext[HasMonatsumsatzGridState])
                    MonatsumsatzGridState = reader.ReadObject() as Memento;
                if(serializeContext[HasMonatsumsatzMWStGruppiertGridState])
                    MonatsumsatzMWStGruppiertGridState = reader.ReadObject() as Memento;
            }

            /// <summary>
            /// Only non-null grid states are reported as nested data, which mirrors the bits
            /// written during serialization.
            /// </summary>
            public override IEnumerable<NestedDataGetter> GetNestedData()
            {
                // Each lambda captures the state instance, not the field's current value, so a
                // getter returns whatever the field holds at the moment it is called.
                if(DetailumsatzGridState != null)
                    yield return new NestedDataGetter(() => DetailumsatzGridState);
                if(TagesumsatzGridState != null)
                    yield return new NestedDataGetter(() => TagesumsatzGridState);
                if(WochenumsatzGridState != null)
                    yield return new NestedDataGetter(() => WochenumsatzGridState);
                if(MonatsumsatzGridState != null)
                    yield return new NestedDataGetter(() => MonatsumsatzGridState);
                if(MonatsumsatzMWStGruppiertGridState != null)
                    yield return new NestedDataGetter(() => MonatsumsatzMWStGruppiertGridState);
            }
        }

        #endregion

        /// <summary>
        /// Created on first show or on the first query, whichever comes first, and reused for every
        /// later fill. OnFormClosed uses it to drop the temporary table and then disposes it.
        /// </summary>
        private IDbAccessHelpers dbAH = null;
        /// <summary>
        /// Null until OnLoad runs. From then on it holds either the stored state or a new one.
        /// OnSaveOnExit and the Deselecting handler check it before use, and GetStateFromGrid
        /// writes into it directly.
        /// </summary>
        private UmsatzlistenState State;

        #endregion

        #region KryptonColorSchemes
        private const int OkBorderEdgeButtonBarWidth = 5;
        private const int BE_Navigator_BTWidth = 1;
        /// <summary>
        /// Created in CustomSettings from PluginColor and used there to style the navigator, the
        /// grid and both date boxes. Dispose releases it.
        /// </summary>
        private PluginColorStyle PCS = null;
        #endregion

        #region PrintContext

        /// <summary>
        /// The category becomes the last part of the print key, company.plugin.category, which
        /// Prepare_PrintJob builds. On the monthly page a chart call type selects the chart
        /// category instead of the list category.
        /// </summary>
        private const string PrintCategory_DetailUmsatzList = "DetailUmsatzList";
        private const string PrintCategory_TagesUmsatzList = "TagesUmsatzList";
        private const string PrintCategory_WochenUmsatzList = "WochenUmsatzList";
        private const string PrintCategory_MonatsUmsatzList = "MonatsUmsatzList";
        private const string PrintCategory_MonatsUmsatzChart = "MonatsUmsatzChart";

        // SDisplay for print and send als PDF-file per Email
        private const string PrintDisplay_DetailUmsatzList = "Detaillierte Auftragsauflistung";
        /// <summary>
        /// These texts go to PrintList as the job's display name. The VAT-grouped page sets neither
        /// a category nor a text, so it prints with empty strings for both.
        /// </summary>
        private const string PrintDisplay_TagesUmsatzList = "Tagessummen";
        private const string PrintDisplay_WochenUmsatzList = "Wochensummen";
        private const string PrintDisplay_MonatsUmsatzList = "Monatssummen";
        private const string PrintDisplay_MonatsUmsatzChart = "Monatssummen";

        /// <summary>
        /// The values travel in the Tag of a context-menu item. Prepare_PrintJob sends
        /// Print_Main_List and Print_Main_Chart to the printer, the two AsPDF values to PDF and
        /// Print_Main_ListAsEXCEL to Excel. HandlePrintJob accepts exactly these five values.
        /// </summary>
        private enum Local_CallType_PrintSend
        {
            /// <summary>
            /// The values start at 1, so the default value 0 of PrintContext matches none of the
            /// cases in HandlePrintJob.
            /// </summary>
            Print_Main_List = 1,
            Print_Main_ListAsPDF = 2,
            Print_Main_ListAsEXCEL = 3,
            Print_Main_Chart = 4,
            Print_Main_ChartAsPDF = 5,
        }
        /// <summary>
        /// Written inside the PrintLock block right before PrintList and read in HandlePrintJob. A
        /// later request overwrites it, so it always holds the most recent call type.
        /// </summary>
        private Local_CallType_PrintSend PrintContext;
        /// <summary>
        /// Serves only as the monitor object for the lock in Prepare_PrintJob.
        /// </summary>
        private object PrintLock = new object();
        #endregion

        #region Sql parts for grid statement
        private const string cSQLFrom = "FROM (TVorgang LEFT JOIN A_Umsaetze_DatumBuchung ON TVorgang.VorgangID = A_Umsaetze_DatumBuchung.VorgangID) INNER JOIN [{0}] ON TVorgang.VorgangID = [{0}].[VorgangID]";
        private const string cSQLFrom_BerechGruppeMWSt_gruppiert = "FROM TBerechnungsGruppe_FixedChoice INNER JOIN ((TVorgang LEFT JOIN A_Umsaetze_DatumBuchung ON TVorgang.VorgangID = A_Umsaetze_DatumBuchung.VorgangID) INNER JOIN [{0}] ON TVorgang.VorgangID = [{0}].[VorgangID]) ON TBerechnungsGruppe_FixedChoice.BerechnungsGruppe_FixedChoiceID = [{0}].[BerechnungsGruppe_FixedChoiceID]";

        private const string cSQLWhere_ConstPart = "WHERE (((TVorgang.Geloescht)=False) AND ((TVorgang.VorgangNummer)<>'Neu') " +
                                                                    "AND ((TVorgang.VorgangTyp_FixedChoiceID)=11 Or (TVorgang.VorgangTyp_FixedChoiceID)=13" +
                                                                    " Or (TVorgang.VorgangTyp_FixedChoiceID)=15" +
                                                                    " Or (TVorgang.VorgangTyp_FixedChoiceID)=17" +
                                                                    " Or (TVorgang.VorgangTyp_FixedChoiceID)=27" +
                                                                    " Or (TVorgang.VorgangTyp_FixedChoiceID)=29" +
                                                                    ") AND ((TVorgang.VorgangStatus_FixedChoiceID)=4 Or (TVorgang.VorgangStatus_FixedChoiceID)=5) AND ((A_Umsaetze_DatumBuchung.VorgangDatumTyp_FixedChoiceID) Is Null Or (A_Umsaetze_DatumBuchung.VorgangDatumTyp_FixedChoiceID)=4))";
        private const string cSQLHaving_ConstPart = "HAVING (((Sum([{0}].[Netto]))<>0))";

        private const string cSQLSelect_Month = "SELECT DatePart('yyyy',[TVorgang].[Datum]) AS Jahr, DatePart('m',[TVorgang].[Datum]) AS Monat, Sum([{0}].[Netto]) AS {1}, Sum([{0}].[Brutto]) AS {2}, Sum(IIf(([TVorgang].[VorgangTyp_FixedChoiceID]=11 Or [TVorgang].[VorgangTyp_FixedChoiceID]=13 Or [TVorgang].[VorgangTyp_FixedChoiceID]=27 Or [TVorgang].[VorgangTyp_FixedChoiceID]=29),1,-1)*([TVorgang].[BetragGezahlt]*[{0}].[PercentOfTotal])) AS {3}";
        private const string cSQLGroupBy_Month = "GROUP BY DatePart('yyyy',[TVorgang].[Datum]), DatePart('m',[TVorgang].[Datum])";
        private const string cSQLOrderBy_Month = "ORDER BY DatePart('yyyy',[TVorgang].[Datum]), DatePart('m',[TVorgang].[Datum]);";

        private const string cSQLSelect_Month_BerechGruppeMWSt_gruppiert = "SELECT DatePart('yyyy',TVorgang.Datum) AS Jahr, DatePart('m',TVorgang.Datum) AS Monat, TBerechnungsGruppe_FixedChoice.Bezeichnung AS Gruppe, [{0}].[MWSt] AS {1}, Sum([{0}].[Netto]) AS {2}, Sum([{0}].[Brutto]) AS {3}";
        private const string cSQLGroupBy_Month_BerechGruppeMWSt_gruppiert = "GROUP BY DatePart('yyyy',TVorgang.Datum), DatePart('m',TVorgang.Datum), TBerechnungsGruppe_FixedChoice.Bezeichnung, [{0}].[MWSt]";
        private const string cSQLOrderBy_Month_BerechGruppeMWSt_gruppiert = "ORDER BY DatePart('yyyy',[TVorgang].[Datum]), DatePart('m',[TVorgang].[Datum]);";

        private const string cSQLSelect_Week = "SELECT DatePart('yyyy',[TVorgang].[Datum]) AS Jahr, DatePart('ww',[TVorgang].[Datum]) AS Woche, Sum([{0}].[Netto]) AS {1}, Sum([{0}].[Brutto]) AS {2}, Sum(IIf(([TVorgang].[VorgangTyp_FixedChoiceID]=11 Or [TVorgang].[VorgangTyp_FixedChoiceID]=13 Or [TVorgang].[VorgangTyp_FixedChoiceID]=27 Or [TVorgang].[VorgangTyp_FixedChoiceID]=29),1,-1)*([TVorgang].[BetragGezahlt]*[{0}].[PercentOfTotal])) AS {3}";
        private const string cSQLGroupBy_Week = "GROUP BY DatePart('yyyy',[TVorgang].[Datum]), DatePart('ww',[TVorgang].[Datum])";
        private const string cSQLOrderBy_Week = "ORDER BY DatePart('yyyy',[TVorgang].[Datum]), DatePart('ww',[TVorgang].[Datum]);";

        private const string cSQLSelect_Day = "SELECT DatePart('yyyy',[TVorgang].[Datum]) AS Jahr, TVorgang.Datum, Sum([{0}].[Netto]) AS {1}, Sum([{0}].[Brutto]) AS {2}, Sum(IIf(([TVorgang].[VorgangTyp_FixedChoiceID]=11 Or [TVorgang].[VorgangTyp_FixedChoiceID]=13 Or [TVorgang].[VorgangTyp_FixedChoiceID]=27 Or [TVorgang].[VorgangTyp_FixedChoiceID]=29),1,-1)*([TVorgang].[BetragGezahlt]*[{0}].[PercentOfTotal])) AS {3}";
        private const string cSQLGroupBy_Day = "GROUP BY DatePart('yyyy',[TVorgang].[Datum]), TVorgang.Datum";
        private const string cSQLOrderBy_Day = "ORDER BY DatePart('yyyy',[TVorgang].[Datum]), TVorgang.Datum;";

        private const string cSQLSelect_Detail = "SELECT TVorgang.Datum, A_Umsaetze_DatumBuchung.Datum, TVorgang.VorgangNummer AS Auftragsnummer, TVorgang.PersonNummer AS KundenNr, CONCAT(LTrim(RTrim(CONCAT(IIf([Firma] Is Null,'',CONCAT([Firma], ',  ')), [Nachname], ' ', [Vorname]))), IIf([Zusatz1] Is Null,'',CONCAT(',  ', [Zusatz1]))) AS Name, Sum([{0}].[Netto]) AS {1}, Sum([{0}].[Brutto]) AS {2}, Sum(IIf(([TVorgang].[VorgangTyp_FixedChoiceID]=11 Or [TVorgang].[VorgangTyp_FixedChoiceID]=13 Or [TVorgang].[VorgangTyp_FixedChoiceID]=27 Or [TVorgang].[VorgangTyp_FixedChoiceID]=29),1,-1)*([TVorgang].[BetragGezahlt])) AS {3}";
        private const string cSQLGroupBy_Detail = "GROUP BY TVorgang.Datum, TVorgang.VorgangNummer, TVorgang.PersonNummer, CONCAT(LTrim(RTrim(CONCAT(IIf([Firma] Is Null,'',CONCAT([Firma], ',  ')), [Nachname], ' ', [Vorname]))), IIf([Zusatz1] Is Null,'',CONCAT(',  ', [Zusatz1]))), TVorgangDatum.Datum, DatePart(yyyy,[TVorgang].[Datum])";
        private const string cSQLOrderBy_Detail = "ORDER BY DatePart(yyyy,[TVorgang].[Datum]), TVorgang.Datum, VorgangNummer;";
        #endregion

        #region DPI AdjustConstsToDpi

        /// <summary>
        /// Adjusts values of constants so that the appearance of the form looks the same at different DPI values.
        /// </summary>
        /// <return>True if constants where adjusted, false if not.</return>
        bool AdjustConstsToDpi()
        {
            // Nothing to do if this method has already been called.
            if(BasedOn.Equals(CurrentAutoScaleDimensions)) return false;

            // Adjust constants.
            DateButtonBarWidth = Convert.ToInt32(Math.Round((float)DateButtonBarWidth * AutoScaleFactor.Width));
            // Example at 144 dpi, where AutoScaleFactor is 1.5: DateButtonBarWidth 150 becomes
            // 225, NavigatorHeight 32 becomes 48 and PanelFussHeight 90 becomes 135. PaddingTop 15
            // gives 22.5, which Math.Round takes to the even 22. SplitterDistance 753 gives 1129.5
            // and rounds to 1130.
            NavigatorHeight = Convert.ToInt32(Math.Round(NavigatorHeight * AutoScaleFactor.Height));
            PaddingTop = Convert.ToInt32(Math.Round((float)PaddingTop * AutoScaleFactor.Height));
            PanelFussHeight = Convert.ToInt32(Math.Round((float)PanelFussHeight * AutoScaleFactor.Height));
            SplitterDistance = Convert.ToInt32(Math.Round(SplitterDistance * AutoScaleFactor.Width));

            // Remember DPI at which constants where set
            BasedOn = CurrentAutoScaleDimensions;
            // Once BasedOn equals the current DPI, a later ScaleControl at the same DPI skips the
            // base call, so neither the constants nor the controls are scaled twice.
            return true; // The values has been adjusted
        }

        /// <summary>
        /// Scale a control and it's children.
        /// <para>Call this in <see cref="Control.ScaleControl"/> when using <see cref="AutoScaleMode.Dpi"/>.</para>
        /// </summary>
        /// <param name="factor">The factor by which the height and width of the control will be scaled.</param>
        /// <param name="specified">A <see cref="BoundsSpecified"/> value that specifies the bounds of the control to use when defining its scaling ratio.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Recalculate constants based on DPI.
            if(AdjustConstsToDpi()) // Call base only if constants has-been adjusted.
                base.ScaleControl(factor, specified);
        }

        // All defaults are 96 dpi

        SizeF BasedOn = new SizeF(96,96); // Determines that nothing will change if constants are not changed.

        /// <summary>
        /// These sizes are 96-dpi values until AdjustConstsToDpi scales them. AdjustLayout places
        /// the navigator border line and the grid with them, and the constructor sets the footer
        /// height from PanelFussHeight.
        /// </summary>
        int DateButtonBarWidth = 150;
        int NavigatorHeight = 32;
        int PaddingTop = 15;
        int PanelFussHeight = 90;
        int SplitterDistance = 753;

        #endregion // DPI

        /// <summary>
        /// The constructor wires every handler once. All twelve period buttons share
        /// CreateDateTimeIntervall, which tells them apart by Name. Both date-basis radio buttons
        /// share ReDatum_BuDatum_CheckedChanged.
        /// </summary>
        public Umsatzlisten()
        {
            SuspendLayout();

            // InitializeComponent sets AutoScaleMode to Inherit. The lines below replace that with
            // Dpi at a 96-dpi base, which AdjustConstsToDpi compares against.
            InitializeComponent();
            // Do not remove this here, it will break all scaling mechanism
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;

            ResumeLayout(false);

            // Setup calculaton parameter input buttons
            Heute.Click += CreateDateTimeIntervall;
            Gestern.Click += CreateDateTimeIntervall;
            AktuelleWoche.Click += CreateDateTimeIntervall;
            LetzteWoche.Click += CreateDateTimeIntervall;
            AktuellerMonat.Click += CreateDateTimeIntervall;
            LetzterMonat.Click += CreateDateTimeIntervall;
            ErstesQuartal.Click += CreateDateTimeIntervall;
            ZweitesQuartal.Click += CreateDateTimeIntervall;
            DrittesQuartal.Click += CreateDateTimeIntervall;
            ViertesQuartal.Click += CreateDateTimeIntervall;
            AktuellesJahr.Click += CreateDateTimeIntervall;
            LetztesJahr.Click += CreateDateTimeIntervall;

            ReDatum.CheckedChanged += ReDatum_BuDatum_CheckedChanged;
            BuDatum.CheckedChanged += ReDatum_BuDatum_CheckedChanged;
 
            // Editing either date only swaps the Anzeigen image to the refresh icon. The grid is
            // refilled only by Anzeigen or by selecting a page.
            DatumVon.TextChanged += Berechnung_IsDirty;
            DatumBis.TextChanged += Berechnung_IsDirty;

            // CmdUmaetzeNeu is the KryptonCommand of BtnUmsaetzeNeu, so clicking that button runs
            // CmdUmaetzeNeu_Execute.
            CmdUmaetzeNeu.Execute += CmdUmaetzeNeu_Execute;

            // OnTabPageMenuItemClick reads each entry's Tag as an int page index, so every entry
            // attached here must carry that index.
            CreateAndAttachTabMenuEntries(Navigator, OnTabPageMenuItemClick);
            Anzeigen.Click += Anzeigen_Click;
            
            // Selecting empties the grid and the footer sums, and Selected refills the newly
            // chosen page. OkNavigatorContent_Selected is attached to the same event further down,
            // so it runs after the refill and applies the stored layout a second time.
            Navigator.Selecting += Navigator_Selecting;
            Navigator.Selected += Navigator_Selected;


            // The print context menu is rebuilt through CreateCMI_MasterPrint each time the split
            // button receives focus.
            OkButtonPrintSplit.GotFocus += OkButtonPrintSplit_GotFocus;

            // AdjustLayout subtracts PanelFuss.Height from the grid height, so the footer needs
            // its height before that layout runs.
            PanelFuss.Height = PanelFussHeight;

            SetLableForeColors();
            SetLableBackColors();

            // SetGridLayout docks the grid, and AdjustLayout later undocks it to place it by hand.
            // The three settings after this line turn on the no-data text, start that text with
            // the period prompt and switch the grid to non-sortable mode.
            this.SetGridLayout(DGVMain, Wo5MainWindow.GridAppearance.MasterReadOnly);
            DGVMain.DrawInfoNoData = true;
            DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_Zeitraum;
            DGVMain.NonSortableMode = true;

            // The six footer boxes only display sums. The sum handlers fill them, and
            // Anzeigen_Click and Navigator_Selecting clear them.
            GUIHelpers.SetInputControlInfoStyle(SumNettoerloesMark, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumBruttoMark, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumGezahltMark, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumNettoerloesGes, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumBruttoGes, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);
            GUIHelpers.SetInputControlInfoStyle(SumGezahltGes, Wo5Colors.InfoBackColor, Wo5Colors.InfoForeColor);

            // GetStateFromGrid in the Deselecting handler needs the old page's data still bound.
            // Once Navigator_Selecting has emptied the grid, the capture is skipped and the layout
            // of the page being left is not updated.
            Navigator.Deselecting += OkNavigatorContent_Deselecting;
            Navigator.Selected += OkNavigatorContent_Selected;
        }

        ContextMenuCreationHelper CMCHelper = new();
        /// <summary>
        /// OnFormClosed drops the table named here only when this string is not empty and a
        /// connection exists.
        /// </summary>
        private string _tmpTVorgangSummen = string.Empty;

        #region Command handling, drop down menusetc
        private void OnTabPageMenuItemClick(object sender, EventArgs e)
        {
            // The menu entry's Tag holds the page index. Disabled pages are never selected through
            // the menu.
            int index = (int)((OKToolStripMenuItem)sender).Tag;
            if(Navigator.Pages[index] != null && Navigator.Pages[index].Enabled)
                Navigator.SelectedIndex = index;
        }

        #endregion

        #region Overrides of Wo5MainWindow methods

        /// <summary>
        /// The color style is created before the StyleHelper calls that take it. The splitter
        /// separator is painted in the plugin color, while both split panels and the footer share
        /// the detail form background.
        /// </summary>
        protected override void CustomSettings()
        {
            base.CustomSettings();

            PCS = new PluginColorStyle(PluginColor);

            StyleHelper.ActiveStyleArtikelAuswertung(Navigator, PCS);
            StyleHelper.ActiveStyle(DGVMain, PCS);

            OKSplitContainer.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.StateCommon.Separator.Back.Color1 = PluginColor;

            OKSplitContainer.Panel1.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.Panel1.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            OKSplitContainer.Panel2.StateCommon.ColorStyle = PaletteColorStyle.Solid;
            OKSplitContainer.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
            PanelFuss.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

            StyleHelper.ActiveStyle(DatumVon, PCS);
            StyleHelper.ActiveStyle(DatumBis, PCS);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // The connection is created on first show. fillReportingDataGridView creates it as
            // well if it is still missing, so either path works first.
            if(dbAH == null)
                dbAH = DbManager.CreateMainDbAccess("UL_OnSh");
        }

        /// <summary>
        /// The separator and the reset entry are appended after the base items of the Aktionen
        /// menu. The entry's click calls CmdResetConfig_Execute directly.
        /// </summary>
        protected override void AfterLastAktionenItem()
        {
            base.AfterLastAktionenItem();

            // Add resetting view settings command to menu
            AktionenMenu.DropDownItems.Add(CreateMenuSeparator("DefaultSep"));
            ToolStripMenuItem tsmi_read = new ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, CmdResetConfig_Execute);
            AktionenMenu.DropDownItems.Add(tsmi_read);

        }

        protected override void InitializeNavigation()
        {
            // The Grundeinstellung configuration shows OK and Cancel instead of the close, print
            // and recalculation buttons.
            if(ConfigIdP == "Grundeinstellung")
            {
                base.InitializeNavigation(OkPanelButtonBar, OkButtonOK, OkButtonCancel);
                OkButtonOK.TabIndex = 0;
                OkButtonCancel.TabIndex = 1;
            }
            else
            {
                // Outside the Grundeinstellung configuration, the base navigation gets the close,
                // print split and recalculation buttons, with the tab order close, print,
                // recalculation.
                base.InitializeNavigation(OkPanelButtonBar, OkButtonClose, null, null, OkButtonPrintSplit, null, null, BtnUmsaetzeNeu);
                OkButtonClose.TabIndex = 0;
                OkButtonPrintSplit.TabIndex = 1;
                BtnUmsaetzeNeu.TabIndex = 2;
            }
        }

        #endregion

        #region State handling

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // GetStoredState ignores the format passed in and uses its own key format, so the null
            // argument has no effect. For print-type configurations it returns null.
            State = GetStoredState(null) as UmsatzlistenState;

            // From here on State is never null, which GetStateFromGrid relies on because it writes
            // into State without checking.
            if(State == null) State = new UmsatzlistenState();
        }
        #endregion

        /// <summary>
        /// A layout is applied only when data is bound, because the grid has no columns to restore
        /// until then.
        /// </summary>
        private void SetStateToGrid()
        {
            // A page name outside the five cases leaves the grid layout as it is. A null layout
            // for a known page is passed to SetState unchanged.
            if(Navigator.SelectedPage != null && State != null && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMain.DataSource))
            {
                switch (Navigator.SelectedPage.Name)
                {
                    case PageName_PageDetailliert:
                        DGVMain.SetState(State.DetailumsatzGridState);
                        break;
                    case PageName_PageTagesauswertung:
                        DGVMain.SetState(State.TagesumsatzGridState);
                        break;
                    case PageName_PageWochenauswertung:
                        DGVMain.SetState(State.WochenumsatzGridState);
                        break;
                    case PageName_PageMonatsauswertung:
                        DGVMain.SetState(State.MonatsumsatzGridState);
                        break;
                    case PageName_PageMonatsauswertung_MWStGruppiert:
                        DGVMain.SetState(State.MonatsumsatzMWStGruppiertGridState);
                        break;
                }
            }
        }
        private void GetStateFromGrid()
        {
            // Reading the grid without data would store an empty layout over the saved one, so the
            // layout is captured only while data is present.
            if(Navigator.SelectedPage != null && DataTableInBindingSourceTools.DataAvailable((BindingSource)DGVMain.DataSource))
            {
                switch (Navigator.SelectedPage.Name)
                {
                    case PageName_PageDetailliert:
                        // GetState's result is cast directly here, so it must be a Memento.
                        // Reading back in DeserializeOwnedData uses an as-cast instead.
                        State.DetailumsatzGridState = (Memento)DGVMain.GetState();
                        break;
                    case PageName_PageTagesauswertung:
                        State.TagesumsatzGridState = (Memento)DGVMain.GetState();
                        break;
                    case PageName_PageWochenauswertung:
                        State.WochenumsatzGridState = (Memento)DGVMain.GetState();
                        break;
                    case PageName_PageMonatsauswertung:
                        State.MonatsumsatzGridState = (Memento)DGVMain.GetState();
                        break;
                    case PageName_PageMonatsauswertung_MWStGruppiert:
                        State.MonatsumsatzMWStGruppiertGridState = (Memento)DGVMain.GetState();
                        break;
                }
            }
        }

        /// <summary>
        /// Deselecting can fire before OnLoad has set State, and GetStateFromGrid writes into State
        /// without a null check.
        /// </summary>
        private void OkNavigatorContent_Deselecting(object sender, KryptonPageCancelEventArgs e)
        {
            // Probably we are not completely initialized, so do not enter event handling and state transfer until
            // the DPI-affected stuff is done in InitializeMask
            if(State != null)
                GetStateFromGrid();
        }

        /// <summary>
        /// Runs after Navigator_Selected on the same event and reapplies the stored layout for the
        /// newly selected page.
        /// </summary>
        private void OkNavigatorContent_Selected(object sender, KryptonPageEventArgs e)
        {
            SetStateToGrid();
        }

        /// <summary>
        /// Print, PDF and e-mail runs load no stored grid layout and get null. OnLoad then creates
        /// a fresh state.
        /// </summary>
        protected override IMemento GetStoredState(string NameFormat)
        {
            UmsatzlistenState UL_State = null;
            // ConfigIdP selects the kind of run. Print, PrintAsPDF and SendAsEMail skip the
            // lookup. Every other value reads the layout stored under the fixed State_Default key
            // format.
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "SendAsEMail":
                    break;
                default:
                    UL_State = base.GetStoredState("{0}.{1}.State_Default") as UmsatzlistenState;
                    break;
            }
            return UL_State;
        }

        /// <summary>
        /// For the same print-type configurations, saving is reported as successful but nothing is
        /// written, so those runs never overwrite the interactive layout.
        /// </summary>
        protected override bool SaveState(string NameFormat, Memento State)
        {
            switch (ConfigIdP)
            {
                case "Print":
                case "PrintAsPDF":
                case "SendAsEMail":
                    return true;
                default:
                    return base.SaveState("{0}.{1}.State_Default", State);
            }
               
        }

        #region Date interval buttons

        /// <summary>
        /// Perform recalculations, depending on the button that raised the event.
        /// </summary>
        private void CreateDateTimeIntervall(object sender, System.EventArgs e)
        {
            // Period example from 15 May: the current month gives 1 May to 15 May. The last month
            // gives 1 April (start of month minus one month) to 30 April (start of month minus one
            // day).
            DateOffset DTOffset = new();

            // The case is picked by the sender's Name, so any control whose Name equals one of the
            // constants acts as that button. An unknown name falls through and leaves both dates
            // unchanged.
            switch (((Control)sender).Name)
            {
                case Name_Heute:
                    // Today has the same start and end. The inclusive bounds in the query make
                    // this a single day.
                    DatumVon.Date = DateTime.Now.ToShortDateString();
                    // Both boxes receive short date strings in the current culture.
                    // fillReportingDataGridView later reads Date back and uses it as the query
                    // parameter value.
                    DatumBis.Date = DateTime.Now.ToShortDateString();
                    break;
                case Name_Gestern:
                    // AddDays(-1).Date drops the time of day before formatting, which puts
                    // yesterday's date into both boxes.
                    DatumVon.Date = DateTime.Now.AddDays(-1).Date.ToShortDateString();
                    DatumBis.Date = DateTime.Now.AddDays(-1).Date.ToShortDateString();
                    break;
                case Name_AktuelleWoche:
                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Week;

                    // With a zero amount the result is the start of the current week itself. The
                    // end is today, so the range covers only the days of this week so far.
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    DatumBis.Date = DateTime.Now.ToShortDateString();
                    break;
                case Name_LetzteWoche:
                    // The last week runs from the start of the current week minus 7 days to the
                    // start of the current week minus 1 day, which covers seven full days.
                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-7));
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Week;
                    DatumVon.Date  = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-1));
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Week;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_AktuellerMonat:
                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Month;

                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    DatumBis.Date = DateTime.Now.ToShortDateString();
                    break;
                case Name_LetzterMonat:
                    // The amount moves by whole months, so the start of the previous month is
                    // found whatever the month lengths. For example, 1 March minus one month is 1
                    // February.
                    DTOffset.Amount = new TimeSpanExtra(0, -1, 0);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Month;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.FromDays(-1));
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Month;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_ErstesQuartal:
                    // The quarters are counted from 1 January of the current year. The
                    // three-argument amount is applied as years, months and days, as in the Jahr
                    // cases. Example: the second quarter runs from Jan 1 + 3 months = 1 April to
                    // Jan 1 + 6 months - 1 day = 30 June.
                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    // First quarter: 1 January + 3 months - 1 day = 31 March, so the range is 1
                    // January to 31 March.
                    DTOffset.Amount = new TimeSpanExtra(0, 3, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_ZweitesQuartal:
                    DTOffset.Amount = new TimeSpanExtra(0, 3, 0);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(0, 6, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_DrittesQuartal:
                    // Third quarter: 1 January + 6 months = 1 July, to 1 January + 9 months - 1
                    // day = 30 September.
                    DTOffset.Amount = new TimeSpanExtra(0, 6, 0);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(0, 9, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_ViertesQuartal:
                    // Fourth quarter: 1 January + 9 months = 1 October, to 1 January + 12 months -
                    // 1 day = 31 December.
                    DTOffset.Amount = new TimeSpanExtra(0, 9, 0);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(0, 12, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_AktuellesJahr:
                    DTOffset.Amount = new TimeSpanExtra(TimeSpan.Zero);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    // One year minus one day from 1 January is 31 December, so the current year
                    // always spans the whole year, including days still to come. The week and
                    // month buttons end today instead.
                    DTOffset.Amount = new TimeSpanExtra(1, 0, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
                case Name_LetztesJahr:
                    // Example in any year Y: the last year runs from 1 January Y-1 to 31 December
                    // Y-1, which is 1 January Y minus one day.
                    DTOffset.Amount = new TimeSpanExtra(-1, 0, 0);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumVon.Date = DTOffset.GetResultDateTime().ToShortDateString();

                    DTOffset.Amount = new TimeSpanExtra(0, 0, -1);
                    DTOffset.StartPoint = DateOffset.OffsetStartPoint.Year;
                    DatumBis.Date = DTOffset.GetResultDateTime().ToShortDateString();
                    break;
            }
        }

        #endregion

        #region Form handling and utility methods
        /// <summary>
        /// All ten description labels, including the six footer labels, take the same foreground
        /// color from Wo5Colors.
        /// </summary>
        private void SetLableForeColors()
        {
            ZeitraumWaehlenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            ZeitraumLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DatumVonLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            DatumBisLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumNettoerloesGesLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumBruttoGesLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumGezahltGesLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumNettoerloesMarkLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumBruttoMarkLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
            SumGezahltMarkLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
        }

        private void SetLableBackColors()
        {
        }

        /// <summary>
        /// The refill happens only when both date fields have text. Otherwise the page stays empty
        /// until Anzeigen is pressed.
        /// </summary>
        private void Navigator_Selected(object sender, KryptonPageEventArgs e)
        {
            if (!String.IsNullOrEmpty(DatumVon.Text) && !String.IsNullOrEmpty(DatumBis.Text))
            {
                // The wait cursor is set through Cursor.Current and reset right after the fill,
                // which runs synchronously on the UI thread.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                // Passing false runs the query for the newly selected page with the dates already
                // in the boxes.
                fillReportingDataGridView(false);

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// Updates the data in the signed grid.
        /// </summary>
        private void fillReportingDataGridView(bool clear)
        {
            // Handlers are detached from the old source first, so a refill never leaves the
            // previous binding source updating the footer sums.
            UnbindCalculation(DGVMain.DataSource);
            // A new table named Reporting and a new binding source are built on every call, so
            // nothing from the previous result is reused.
            System.Data.DataTable table = new("Reporting");
            var bs = new OKBindingSource();

            StringBuilder sbSelect = new();
            SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort).ToString();

            // With clear set, no query runs and the grid is bound to an empty source.
            // Navigator_Selecting uses this so the grid of the old page is emptied before the new
            // page's layout applies.
            if (!clear)
            {
                if (dbAH == null)
                    dbAH = DbManager.CreateMainDbAccess("UL_flRptDG");

                // The parameter names must match @DatumVon and @DatumBis in the inner select. Both
                // are typed DateTime and take the date boxes' Date values.
                DbParameter parameterDatumVon = dbAH.CreateParameter(typeof(DateTime), "@DatumVon");
                DbParameter parameterDatumBis = dbAH.CreateParameter(typeof(DateTime), "@DatumBis");
                parameterDatumVon.Value = DatumVon.Date;
                parameterDatumBis.Value = DatumBis.Date;

                string bezugsdatum = null;
                // ReDatum filters on the document date, BuDatum on the booking date from the
                // left-joined table. With BuDatum, a document without a matching booking row has a
                // NULL booking date. The range comparison is then not true, and the document is
                // left out.
                if (ReDatum.Checked) bezugsdatum = "v.[Datum]";
                else bezugsdatum = "u.[Datum]";

                string rechnungsdatum = null;
                    rechnungsdatum = "v.[Datum]";

                // The inner select yields one row per document summary line with its sign already
                // applied, so every page below only has to sum and group. Both date columns are
                // kept for the detailed page, while Datum always carries the document date and is
                // what the outer queries group on.
                var innerSelect = @$"
SELECT 
	v.[Datum] AS VorgangDatum,
    u.[Datum] AS BuchungDatum,
    {rechnungsdatum} as Datum,
    v.VorgangNummer AS Auftragsnummer, v.PersonNummer AS KundenNr,
    CONCAT(LTrim(RTrim(CONCAT(IIf(v.[Firma] IS NULL,'',CONCAT(v.[Firma], ',  ')), v.[Nachname], ' ', v.[Vorname]))), IIf(v.[Zusatz1] Is Null,'',CONCAT(',  ', v.[Zusatz1]))) AS [Name],
	bg.Bezeichnung AS Gruppe, 
	t.[MWSt] AS MWSt,
-- KLAUS KLAUS hier muß es rein vor die beiden ersten IIF IIf(v.[VorgangTyp_FixedChoiceID] IN(11,13,27,29),1,-1) * 
-- Prüfen, ob referenzierte Teilrechnungen in Schlussrechnungen korrekt herausgerechnet werden 
--	IIF(t.CalculationType=2, -1, 1) * t.Netto AS Netto,
--	IIF(t.CalculationType=2, -1, 1) * t.Brutto AS Brutto,
    IIf(v.[VorgangTyp_FixedChoiceID] IN(11,13,27,29),1,-1)*IIF(t.CalculationType IN(2,6,10,14,18,22,26,30), -1, 1) * t.Netto AS Netto,
	IIf(v.[VorgangTyp_FixedChoiceID] IN(11,13,27,29),1,-1)*IIF(t.CalculationType IN(2,6,10,14,18,22,26,30), -1, 1) * t.Brutto AS Brutto,
	IIf(v.[VorgangTyp_FixedChoiceID] IN(11,13,27,29),1,-1)*(v.[BetragGezahlt]*CAST(t.[PercentOfTotal] AS money)) AS Gezahlt 
FROM 
	TVorgang as v
	LEFT JOIN A_Umsaetze_DatumBuchung as u 
	ON v.VorgangID = u.VorgangID 
	INNER JOIN 
	TVorgangSummen AS t 
	ON v.VorgangID = t.VorgangID
	INNER JOIN TBerechnungsGruppe_FixedChoice as bg
	ON bg.BerechnungsGruppe_FixedChoiceID = t.[BerechnungsGruppe_FixedChoiceID] 
WHERE 
	v.Geloescht=0 
	AND v.VorgangNummer<>'Neu'
	AND v.VorgangTyp_FixedChoiceID IN(11,13,15,17,27,29) 
	AND v.VorgangStatus_FixedChoiceID IN(4,5) 
	AND (u.VorgangDatumTyp_FixedChoiceID Is Null Or u.VorgangDatumTyp_FixedChoiceID=4)
	AND {bezugsdatum} >= @DatumVon 
	AND {bezugsdatum} <= @DatumBis
";
                // Every page wraps the same inner select. Each page's column aliases must match
                // the names CalculateSelectedRowSum looks for, or the footer sums stay empty.
                switch (Navigator.SelectedPage.Name)
                {
                    // Sign example from the inner select: a Netto of 100 on a document of type 15,
                    // which is not among 11, 13, 27 and 29, gets the first factor -1. With
                    // CalculationType 2 the second factor is -1 as well, so the row adds +100. The
                    // same line with CalculationType 1 adds -100.
                    case PageName_PageDetailliert:

                        // Rows whose net sum is zero are dropped by HAVING. A document whose lines
                        // cancel out therefore does not appear, even if something was paid on it.
                        sbSelect.AppendFormat(@"
SELECT 
    VorgangDatum AS RechnungsDatum, 
    BuchungDatum AS BuchungsDatum, 
    Auftragsnummer, 
    KundenNr, 
    [Name], 
    SUM(Netto) AS {0}, 
    SUM(Brutto) AS {1}, 
    SUM(Gezahlt) AS {2} 
FROM (
{3}
) AS p
GROUP BY VorgangDatum, BuchungDatum, Auftragsnummer, KundenNr, [Name], DatePart(yyyy,[Datum]), Datum
HAVING (Sum([Netto])<>0)
ORDER BY DatePart(yyyy,[Datum]), [Datum], [Auftragsnummer]", ColumnName_DetailUmsatz, ColumnName_BruttoUmsatz, ColumnName_GezahltUmsatz, innerSelect);
                            break;

                    // Paid example: BetragGezahlt 200 on a type-11 document, with a summary line
                    // whose PercentOfTotal is 0.25, adds +1 * 200 * 0.25 = 50 to that day. Each
                    // summary line carries only its own share of the paid amount.
                    case PageName_PageTagesauswertung:
                        sbSelect.AppendFormat(@"
SELECT DatePart(yyyy, Datum) as Jahr, Datum, SUM(Netto) AS {0}, SUM(Brutto) AS {1}, SUM(Gezahlt) AS {2}
FROM(
{3}
) as a
GROUP BY DatePart(yyyy, Datum), Datum
HAVING(((Sum(Netto)) <> 0))
ORDER BY DatePart(yyyy, Datum), Datum", ColumnName_TagesUmsatz, ColumnName_BruttoUmsatz, ColumnName_GezahltUmsatz, innerSelect);
                        break;

                    case PageName_PageWochenauswertung:
                        // Year and week are grouped together, so a calendar week that spans 31
                        // December and 1 January appears as two rows, one for each year.
                        sbSelect.AppendFormat(@"
SELECT 
	DatePart(yyyy,[Datum]) AS Jahr, 
	DatePart(ww,[Datum]) AS Woche, 
	Sum([Netto]) AS {0}, 
	Sum([Brutto]) AS {1}, 
	Sum([Gezahlt]) AS {2} 
FROM (
{3}
) as a
GROUP BY DatePart(yyyy,[Datum]), DatePart(ww,[Datum]) 
HAVING ((SUM([Netto]))<>0)
ORDER BY DatePart(yyyy,[Datum]), DatePart(ww,[Datum]);
", ColumnName_WochenUmsatz, ColumnName_BruttoUmsatz, ColumnName_GezahltUmsatz, innerSelect);
                        break;

                    case PageName_PageMonatsauswertung:
                        // Example: documents dated 28 January and 3 February give two rows, Monat
                        // 1 and Monat 2 of the same Jahr. HAVING leaves out months whose net sum
                        // is zero.
                        sbSelect.AppendFormat(@"
SELECT 
	DatePart(yyyy,[Datum]) AS Jahr, 
	DatePart(m,[Datum]) AS Monat, 
	Sum([Netto]) AS {0}, 
	Sum([Brutto]) AS {1}, 
	Sum([Gezahlt]) AS {2} 
FROM (
{3}
) as a
GROUP BY DatePart(yyyy,[Datum]), DatePart(m,[Datum]) 
HAVING ((SUM([Netto]))<>0)
ORDER BY DatePart(yyyy,[Datum]), DatePart(m,[Datum]);
", ColumnName_MonatsUmsatz, ColumnName_BruttoUmsatz, ColumnName_GezahltUmsatz, innerSelect);
                        break;

                    case PageName_PageMonatsauswertung_MWStGruppiert:
                        // This page groups by calculation group and VAT rate within each month. It
                        // uses its own Netto/Brutto aliases, and the footer lookup finds these
                        // through the plain "Netto" and "Brutto" entries.
                        sbSelect.AppendFormat(@"
SELECT 
	DatePart(yyyy,[Datum]) AS Jahr, 
	DatePart(m,[Datum]) AS Monat,  
	Gruppe, 
	MWSt AS {0}, 
	Sum([Netto]) AS {1}, 
	Sum([Brutto]) AS {2}, 
	Sum([Gezahlt]) AS {3} 
FROM (
{4}
) as a
GROUP BY DatePart(yyyy,Datum), DatePart(m,Datum), Gruppe, MWSt 
HAVING Sum(Netto)<>0 
ORDER BY DatePart(yyyy,Datum), DatePart(m,Datum), Gruppe, MWSt
", ColumnName_MWSt, ColumnName_Netto_gruppiert, ColumnName_Brutto_gruppiert, ColumnName_GezahltUmsatz, innerSelect);
                        break;

                    default:
                        System.Windows.Forms.MessageBox.Show("Diese Auswertungsart ist nicht implementiert", "office freund", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        break;
                }
                // Both parameters are always passed, because every page query uses @DatumVon and
                // @DatumBis through the inner select.
                dbAH.FillTable(table, sbSelect.ToString(), System.Data.MissingSchemaAction.Ignore, parameterDatumVon, parameterDatumBis);

                // An empty result leaves bs without a DataSource. The grid is then still rebound,
                // so the no-data text is shown and the footer handlers stay attached.
                if (table != null)
                    if (table.Rows.Count > 0)
                    {
                        bs.DataSource = table;
                        // The check image marks the shown data as matching the current inputs.
                        // Berechnung_IsDirty swaps it back to the refresh image when a date or the
                        // date basis changes.
                        Anzeigen.Values.Image = Properties.Resources.Check_16;
                    }
            }
            else
                bs.DataSource = null;

            // The order matters: bind first, then attach the sum handlers, then ResetBindings.
            // ResetBindings raises ListChanged, which fills the totals, and only after that is the
            // stored column layout applied to the now existing columns.
            DGVMain.DataSource = bs;

            BindCalculation(bs);

            bs.ResetBindings(false);
            SetStateToGrid();
        }

        private void Anzeigen_Click(object sender, EventArgs e)
        {
            // All six sums are cleared first, so after the warning no totals from the previous
            // period remain on screen.
            SumNettoerloesMark.Text = string.Empty;
            SumBruttoMark.Text = string.Empty;
            SumGezahltMark.Text = string.Empty;

            SumNettoerloesGes.Text = string.Empty;
            SumBruttoGes.Text = string.Empty;
            SumGezahltGes.Text = string.Empty;

            // When only DatumBis is empty, no control gets focus. When DatumVon is empty, focus
            // goes to DatumVon, or to DatumBis if DatumVon cannot take focus.
            if (String.IsNullOrEmpty(DatumVon.Text) || String.IsNullOrEmpty(DatumBis.Text))
            {
                DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_Zeitraum;
                System.Windows.Forms.MessageBox.Show("Bitte tragen Sie jeweils für 'Datum von' und für 'Datum bis' Datumswerte ein", "office freund", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                if(String.IsNullOrEmpty(DatumVon.Text))
                {
                    // Each branch returns after setting focus. If neither box can take focus, the
                    // method simply ends after the message.
                    if(DatumVon.CanFocus) { DatumVon.Focus(); return; }
                    if(DatumBis.CanFocus) { DatumBis.Focus(); return; }
                }
            } else
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                // Unlike the page-change path, this path also sets InfoGridNoData from the row
                // count afterwards.
                fillReportingDataGridView(false);
                // The no-data text depends on the refill. It tells "no period chosen" apart from
                // "no revenue in this period".
                if (DGVMain.Rows.Count > 0)
                    DGVMain.InfoGridNoData = string.Empty;
                else
                    DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_KeinUmsatz;

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }


        /// <summary>
        /// Places the navigator border line and the grid by hand inside the left split panel, using
        /// the DPI-scaled constants. CustomLayout calls it after the base layout.
        /// </summary>
        private void AdjustLayout()
        {
            SuspendLayout();
            try
            {
                this.OKSplitContainer.IsSplitterFixed = false;
                // The splitter has to be unlocked while its distance is set, and it is locked
                // again afterwards.
                this.OKSplitContainer.SplitterDistance = this.SplitterDistance;
                // Panel2, which holds the period buttons, keeps its width when the window is
                // resized, and Panel1 with the grid takes up the change.
                this.OKSplitContainer.FixedPanel = FixedPanel.Panel2;
                this.OKSplitContainer.IsSplitterFixed = true;


                // The border line sits below the navigator plus the top padding, and the grid
                // starts one pixel lower. Example at 96 dpi: the line is at y = 32 + 15 = 47 and
                // the grid at 48.
                BE_Navigator_BT.Location = new System.Drawing.Point(0, this.NavigatorHeight + this.PaddingTop);
                // Width example with the designer's 893-pixel content panel at 96 dpi: 893 - 150 =
                // 743 pixels for both the line and the grid.
                BE_Navigator_BT.Width = OkPanelContent.Width - this.DateButtonBarWidth;
                BE_Navigator_BT.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));

                // SetGridLayout (MasterReadOnly) dockte das Raster (Fill); unter Mono behält es beim Setzen des Ankers die Lage des
                // Docks und liegt mit den Spaltenköpfen unter den Reitern.
                this.DGVMain.Dock = System.Windows.Forms.DockStyle.None;
                // Height example at 96 dpi for a panel 600 pixels high: 600 - 32 - 90 - 15 - 1 =
                // 462 pixels.
                this.DGVMain.Location = new System.Drawing.Point(0, this.NavigatorHeight + this.PaddingTop + 1);
                // The grid's height is whatever remains below the navigator and above the footer,
                // minus the padding and the 1 px border line.
                this.DGVMain.Height = OkHeaderGroupMain.Panel.Height - this.NavigatorHeight - this.PanelFuss.Height - this.PaddingTop - 1;
                this.DGVMain.Width = OkPanelContent.Width - this.DateButtonBarWidth;
                // After this one-time placement, the four-sided anchor lets the grid grow and
                // shrink with the window.
                this.DGVMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                                    | System.Windows.Forms.AnchorStyles.Left)
                                                                                    | System.Windows.Forms.AnchorStyles.Right)));
            }
            finally
            {
                // ResumeLayout(false) resumes layout without forcing an immediate layout pass.
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// The base layout runs first, so the positions set in AdjustLayout are the last ones
        /// applied here.
        /// </summary>
        protected override void CustomLayout()
        {
            base.CustomLayout();

            AdjustLayout();
        }

        /// <summary>
        /// Selecting a page clears all sums and empties the grid. Navigator_Selected then refills
        /// it for the new page if both dates are filled.
        /// </summary>
        private void Navigator_Selecting(object sender, KryptonPageCancelEventArgs e)
        {
            SumNettoerloesMark.Text = string.Empty;
            SumBruttoMark.Text = string.Empty;
            SumGezahltMark.Text = string.Empty;

            SumNettoerloesGes.Text = string.Empty;
            SumBruttoGes.Text = string.Empty;
            SumGezahltGes.Text = string.Empty;

            fillReportingDataGridView(true);
        }

        #endregion

        #region Printing related stuff

        /// <summary>
        /// The temporary table is dropped before the base close and before dbAH is disposed,
        /// because the DROP still needs the open connection.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if(dbAH != null && !string.IsNullOrEmpty(_tmpTVorgangSummen))
            {
                // The table name is placed in square brackets as a single identifier.
                var sql = "DROP TABLE [" + _tmpTVorgangSummen + "];";
                this.dbAH.ExecuteQueryExt(sql);
            }
            // Unter Mono meldet das DataGridView beim Entsorgen noch einen Auswahlwechsel, wenn OKGrid seine Datenquelle
            // schon losgelassen hat (NullReferenceException in CalculateSelectedRowSum): die Summen hängen vorher ab.
            UnbindCalculation(DGVMain.DataSource);
            base.OnFormClosed(e);

            // Disposed only after the DROP and the base close have run.
            if(dbAH != null)
                dbAH.Dispose();
        }

        /// <summary>
        /// Returns false only for an empty grid. In every other case, including an open modal
        /// plugin, it returns true. CmdPrint_Execute does not look at the result.
        /// </summary>
        private bool Prepare_PrintJob(object sender, EventArgs e)
        {
            // While a modal plugin is open, no job is prepared at all.
            if(!ModalPluginOpened)
            {
                // An empty grid returns false without any message, so nothing is printed for an
                // empty result.
                if(!DataTableInBindingSourceTools.DataAvailable(this.DGVMain.DataSource))
                    return false; // ignore error, if reporting is empty

                var callType = Local_CallType_PrintSend.Print_Main_List;
                // Only context-menu items carry a call type in Tag. Any other sender prints the
                // list to the printer.
                if(sender is KryptonContextMenuItem)
                    callType = (Local_CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;

                // Both keys stay empty unless the page switch below sets them.
                string keyCategory = string.Empty;
                string keyDisplay = string.Empty;
                // The selected page decides the category and the display text. The monthly page
                // also looks at the call type to choose list or chart.
                switch (Navigator.SelectedPage.Name)
                {
                    case PageName_PageDetailliert:
                            {
                                keyCategory = PrintCategory_DetailUmsatzList;
                                keyDisplay = PrintDisplay_DetailUmsatzList;
                                break;
                            }
                    case PageName_PageTagesauswertung:
                            {
                                keyCategory = PrintCategory_TagesUmsatzList;
                                keyDisplay = PrintDisplay_TagesUmsatzList;
                                break;
                            }
                    case PageName_PageWochenauswertung:
                            {
                                keyCategory = PrintCategory_WochenUmsatzList;
                                keyDisplay = PrintDisplay_WochenUmsatzList;
                                break;
                            }
                    case PageName_PageMonatsauswertung:
                        {
                            // Only the monthly page tells list from chart. On the detail, day and
                            // week pages, a chart call type still prints with the list category.
                            switch (callType)
                            {
                                case Local_CallType_PrintSend.Print_Main_List:
                                case Local_CallType_PrintSend.Print_Main_ListAsPDF:
                                case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
                                      {
                                        keyCategory = PrintCategory_MonatsUmsatzList;
                                        keyDisplay = PrintDisplay_MonatsUmsatzList;
                                        break;
                                      }
                                case Local_CallType_PrintSend.Print_Main_Chart:
                                case Local_CallType_PrintSend.Print_Main_ChartAsPDF:
                                      {
                                        keyCategory = PrintCategory_MonatsUmsatzChart;
                                        // The chart reuses the list's display text, so only the
                                        // print category differs between list and chart.
                                        keyDisplay = PrintDisplay_MonatsUmsatzList;
                                        break;
                                      }
                            }
                        break;
                        }
                    case PageName_PageMonatsauswertung_MWStGruppiert:
                        {
                                break;
                            }
                }

                // The print key is built as company, plugin and category. On the VAT-grouped page
                // the category stays empty, so the key ends in a dot.
                string keyPrint = string.Format("{0}.{1}.{2}", PluginInit.CompanyId, PluginInit.PluginId, keyCategory);

                // Use printing api for avoiding window handle problems in thread context
                PrintJob.Targets asyncTarget = 0;
                // The target depends only on the call type, never on the page.
                switch (callType)
                {
                    // printjobs to printer
                    case Local_CallType_PrintSend.Print_Main_List:
                    case Local_CallType_PrintSend.Print_Main_Chart:
                        asyncTarget = PrintJob.Targets.Printer;
                        break;

                    // printjobs as pdf
                    case Local_CallType_PrintSend.Print_Main_ListAsPDF:
                    case Local_CallType_PrintSend.Print_Main_ChartAsPDF:
                        asyncTarget = PrintJob.Targets.PDF;
                        break;
                    case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
                        asyncTarget = PrintJob.Targets.Excel;
                        break;
                    default:
                        // An unknown call type throws here, before PrintContext is changed, so the
                        // last stored context stays as it was.
                        throw new System.NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
                }

                if(asyncTarget != 0)
                {
                    // PrintContext is read later by HandlePrintJob. The lock keeps the call type
                    // and the job start together when print requests overlap.
                    lock(PrintLock)
                    {
                        PrintContext = callType; // make it available to print worker in PerformPrintJob

                        // PrintList is called with the List job type and no extra data.
                        PrintList(keyPrint, keyDisplay, asyncTarget, PrintJob.Types.List, null);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Checks the stored call type, enables the choice between all rows and selected rows, and
        /// presets whether only the marked rows are printed, before handing the job to the base
        /// handler.
        /// </summary>
        protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
        {

            // Every call type set by Prepare_PrintJob is listed here. A new type must be added in
            // both switches, or it throws.
            switch (this.PrintContext)
            {
                case Local_CallType_PrintSend.Print_Main_List:
                case Local_CallType_PrintSend.Print_Main_ListAsPDF:
                case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
                case Local_CallType_PrintSend.Print_Main_Chart:
                case Local_CallType_PrintSend.Print_Main_ChartAsPDF:
                    // All five accepted call types get the same job setting. Any other value
                    // throws before the base handler runs.
                    PJ.AllowSelectAllOrSelected = true;
                    break;
                default:
                    throw new System.NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
            }

            // The preset depends on DGVMain's selection. PerformPrintJob passes its negation to
            // GetDataRowsToProceed.
            PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(this.DGVMain);

            return base.HandlePrintJob(PA, PJ, performPrint);
        }

        /// <summary>
        /// Builds its data from DGVMain rather than from the Data argument before the base print
        /// runs.
        /// </summary>
        protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
        {
            var ds = this.DGVMain.DataSource;
            // The result starts as PrintingError and changes only if the base print runs.
            var ok = KitPrintJobResult.PrintingError;
            // Printing needs a DataSource without a DataMember. In all other cases the result
            // stays Error.
            if (ds != null && ds.DataMember.Length == 0)
            {
                // The chosen period is handed to the print template as extra document data, under
                // the keys DatumVon and DatumBis.
                Dictionary<string, object> special = new();
                // These are the boxes' Date values, the same ones the query used as parameters.
                special.Add("DatumVon", DatumVon.Date);
                special.Add("DatumBis", DatumBis.Date);
                PJ.ExtraSettings["Dokument.Spezialdaten"] = special;


                // Printing follows the grid's current sorting and filtering. With
                // PrintSelectedOnly set, only the marked rows are printed.
                var dataAvailable = GetSortedFilteredDataSet(DGVMain, GetDataRowsToProceed(DGVMain, !PJ.PrintSelectedOnly));
                ok = base.PerformPrintJob(PA, PJ, dataAvailable);
            }
            return ok;
        }

        private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
        {
            this.CreateCMI_MasterPrint();
        }

        /// <summary>
        /// The sender is passed on unchanged, because Prepare_PrintJob reads the call type from the
        /// Tag of a context-menu item.
        /// </summary>
        protected override void CmdPrint_Execute(object sender, EventArgs e)
        {
            this.Prepare_PrintJob(sender, e);
        }

        #endregion

        #region Calculation of Row-, Summary-Values for Display

        /// <summary>
        /// Each handler is removed before it is added, so repeated fills never subscribe it twice
        /// and the sums are computed once per event.
        /// </summary>
        private void BindCalculation(OKBindingSource BS)
        {
            BS.ListChanged -= CalculateAllRowsSum;
            DGVMain.SelectionChanged -= CalculateSelectedRowSum;
            // A page switch also recomputes the marked-row sums for the new binding.
            Navigator.SelectedPageChanged -= CalculateSelectedRowSum;

            BS.ListChanged += CalculateAllRowsSum;
            DGVMain.SelectionChanged += CalculateSelectedRowSum;
            Navigator.SelectedPageChanged += CalculateSelectedRowSum;

        }

        private void UnbindCalculation(OKBindingSource BS)
        {
            // The source is null before the first fill, so then only the grid and navigator
            // handlers are removed. Removing a handler that is not attached has no effect.
            if(BS != null)
                BS.ListChanged -= CalculateAllRowsSum;
            DGVMain.SelectionChanged -= CalculateSelectedRowSum;
            Navigator.SelectedPageChanged -= CalculateSelectedRowSum;
        }

        /// <summary>
        /// Net column lookup: each page names its net column differently, so the candidates are
        /// tried in order and the first one found in the table wins. If none is found, dataColumn
        /// stays null and is passed on as it is.
        /// </summary>
        private void CalculateSelectedRowSum(object sender, EventArgs e)
        {
            // Without an attached table the method returns, and the boxes keep their current text.
            var table = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVMain.DataSource);
            if (table == null) return;

            // Every page's net alias contains one of these names. The four period pages use
            // Detail-, Tages-, Wochen- and Monatsumsatz, and the VAT-grouped page uses Netto.
            string[] possibleColumnNames = new string[] { "Detailumsatz", "Tagesumsatz", "Wochenumsatz", "Monatsumsatz", "Netto" };
            DataColumn dataColumn = null;

            foreach(var columnName in possibleColumnNames)
            {
                dataColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(columnName, table);
                if(dataColumn != null)
                    break;
            }

            // Sums the marked rows of the found column as decimal and formats the result with the
            // short currency format from the settings.
            SumNettoerloesMark.Text = GUIHelpers.CaluculateColumnSum_SelectedRows<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));

            // "Brutto" and "Gezahlt" are both looked up in every page. The ColumnName comparison
            // routes each hit to its own box, and any column that is not gross lands in the paid
            // box.
            possibleColumnNames = new string[] { "Brutto", "Gezahlt" };

            foreach(var columnName in possibleColumnNames)
            {
                dataColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(columnName, table);
                if(dataColumn != null)
                {
                    if(dataColumn.ColumnName == ColumnName_BruttoUmsatz)
                        SumBruttoMark.Text = GUIHelpers.CaluculateColumnSum_SelectedRows<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
                    else
                        SumGezahltMark.Text = GUIHelpers.CaluculateColumnSum_SelectedRows<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
                }
            }
        }

        /// <summary>
        /// The selection sums are refreshed first, because a list change also invalidates what was
        /// summed for the marked rows.
        /// </summary>
        private void CalculateAllRowsSum(object sender, ListChangedEventArgs e)
        {
            CalculateSelectedRowSum(sender, e);
            var table = DataTableInBindingSourceTools.GetAttachedDataTable((BindingSource)DGVMain.DataSource);
            if (table == null) return;


            string[] possibleColumnNames = new string[] { "Detailumsatz", "Tagesumsatz", "Wochenumsatz", "Monatsumsatz", "Netto" };
            DataColumn dataColumn = null;

            foreach(var columnName in possibleColumnNames)
            {
                dataColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(columnName, table);
                if(dataColumn != null)
                    break;
            }

            // Same lookup as for the marked rows, but CalculateColumnSum takes every row of the
            // grid.
            SumNettoerloesGes.Text = GUIHelpers.CalculateColumnSum<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));

            // The gross and paid aliases are the same on every page, so this second lookup works
            // unchanged for all five pages.
            possibleColumnNames = new string[] { "Brutto", "Gezahlt" };

            foreach(var columnName in possibleColumnNames)
            {
                dataColumn = IxvoTia.OfficeKit.Shared.DataColumnParser.FindColumn(columnName, table);
                if(dataColumn != null)
                {
                    if(dataColumn.ColumnName == ColumnName_BruttoUmsatz)
                        SumBruttoGes.Text = GUIHelpers.CalculateColumnSum<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
                    else
                        SumGezahltGes.Text = GUIHelpers.CalculateColumnSum<decimal>(DGVMain, dataColumn, true).ToString((String)SettingsManager.GetSetting(SettingsManager.GlobalSetting.Format_CurrencyShort));
                }
            }
        }
        #endregion

        #region OnFormClosing
        protected override void OnValidateOnExit(FormClosingEventArgs e)
        {
            // Closing is blocked while the recalculation flag is set.
            e.Cancel |= IsRecalculating;
            
            base.OnValidateOnExit(e);
        }

        /// <summary>
        /// The base save runs first. Nothing of this window's state is saved when State is still
        /// null, that is, when OnLoad never ran.
        /// </summary>
        protected override void OnSaveOnExit(FormClosingEventArgs e)
        {
            base.OnSaveOnExit(e);

            // The layout of the page shown last is captured before saving, because it is only
            // stored in State when the page is switched away from.
            if(State != null)
            {
                GetStateFromGrid();
                SecureSaveState(null, State);
            }
        }

        /// <summary>
        /// Only an explicit Yes sets the flag. Any other answer leaves the stored layouts in place.
        /// </summary>
        private void CmdResetConfig_Execute(object sender, EventArgs e)
        {

            StringBuilder sb_msg = new();
            sb_msg.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
            sb_msg.Append(Environment.NewLine);
            sb_msg.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");

            if(MessageBox.Show(this, sb_msg.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The reset only sets a flag. As the message says, the default layout takes effect
                // the next time the window opens.
                ResetConfigToDefault = true;
            }
        }

        /// <summary>
        /// Passing true disables every input that could start a new query or another recalculation;
        /// passing false enables them all again.
        /// </summary>
        private void GUI_Lock(bool _lock)
        {
            // The recalculation and print buttons come first, then the twelve period buttons, both
            // date boxes, Anzeigen and both date-basis radio buttons.
            BtnUmsaetzeNeu.Enabled = !_lock;
            OkButtonPrintSplit.Enabled = !_lock;

            Heute.Enabled = !_lock;
            Gestern.Enabled = !_lock;
            AktuelleWoche.Enabled = !_lock;
            LetzteWoche.Enabled = !_lock;
            AktuellerMonat.Enabled = !_lock;
            LetzterMonat.Enabled = !_lock;
            ErstesQuartal.Enabled = !_lock;
            ZweitesQuartal.Enabled = !_lock;
            DrittesQuartal.Enabled = !_lock;
            ViertesQuartal.Enabled = !_lock;
            AktuellesJahr.Enabled = !_lock;
            LetztesJahr.Enabled = !_lock;
            DatumVon.Enabled = !_lock;
            DatumBis.Enabled = !_lock;
            Anzeigen.Enabled = !_lock;
            ReDatum.Enabled = !_lock;
            BuDatum.Enabled = !_lock;
        }

        #endregion

        private bool IsRecalculating;

        /// <summary>
        /// Only the Anzeigen image changes. The shown data and sums stay until the next fill with
        /// rows sets the check image again.
        /// </summary>
        private void Berechnung_IsDirty(object sender, EventArgs e)
        {
            Anzeigen.Values.Image = Properties.Resources.Refresh_16;
        }

        /// <summary>
        /// True only while ReDatum_BuDatum_CheckedChanged is setting the partner button. The
        /// finally block clears it even if setting Checked throws.
        /// </summary>
        private bool lockReDatum_BuDatum = false;
        /// <summary>
        /// Setting the partner button raises CheckedChanged again. The flag stops that nested call
        /// from toggling back, so exactly one of the two stays checked.
        /// </summary>
        private void ReDatum_BuDatum_CheckedChanged(object sender, EventArgs e)
        {
            // A call that arrives while the flag is set does nothing, not even the dirty marking.
            if (!lockReDatum_BuDatum)
            {
                try
                {
                    lockReDatum_BuDatum = true;
                    // Example: the user checks BuDatum, so ReDatum is set to unchecked. The
                    // CheckedChanged that this raises finds the flag set and returns, which leaves
                    // BuDatum checked and ReDatum unchecked.
                    if (((OKRadioButton)sender).Name == ReDatum.Name)
                        BuDatum.Checked = !ReDatum.Checked;
                    else
                        ReDatum.Checked = !BuDatum.Checked;
                }
                finally
                {
                    lockReDatum_BuDatum = false;
                    // This runs in finally, so the result is marked out of date after every change
                    // of the date basis, even a partial one.
                    Berechnung_IsDirty(sender, e);
                }
            }
           

        }

        /// <summary>
        /// Hands the period and GUI_Lock to the shared recalculation, together with the database
        /// manager, the status bar and the global settings.
        /// </summary>
        private void CmdUmaetzeNeu_Execute(object sender, EventArgs e)
        {
            // Missing bounds are widened to the full DateTime range, so an empty field means the
            // recalculation has no limit on that side.
            var von = (DatumVon.Date is DateTime ? (DateTime)DatumVon.Date : DateTime.MinValue);
            // Example: with DatumVon empty and DatumBis set to 31 March, the recalculation covers
            // everything from DateTime.MinValue up to 31 March.
            var bis = (DatumBis.Date is DateTime ? (DateTime)DatumBis.Date : DateTime.MaxValue);
            // GUI_Lock is handed over so the recalculation can disable the date, period and print
            // controls while it runs and enable them again afterwards.
            ArtikelCalculationManager.NettoErloesUndVorgangSummenNeuBerechnen(this, von, bis, new Action<bool>(GUI_Lock), (DbManager)this.ObjectBag.DataBaseManager, this.Wo5StatusBarMain, PersistedGlobalSettings.Settings, true);
        }

        #region Enhanced Dispose

        /// <summary>
        /// The designer container and the color style are released only when disposing is true. The
        /// base call runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing)
            {
                if(components != null)
                    components.Dispose();
                // PCS is created in CustomSettings and owned here, so it is disposed and cleared
                // together with the form.
                if(PCS != null)
                    PCS.Dispose();
                // Setting PCS to null after disposing makes a second Dispose skip it.
                PCS = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private OKSplitContainer OKSplitContainer;
        private OKNavigator Navigator;
        /// <summary>
        /// One grid serves all five pages. Each fill replaces its data source, and the stored
        /// layout for the selected page is applied afterwards.
        /// </summary>
        private OKGrid DGVMain;
        private OKPanel PanelFuss;
        private System.Windows.Forms.Label SumGesamtLbl;
        private OKTextboxLight SumGesamt;
        private OKBorderEdge okBorderEdge1;
        private OKButton LetztesJahr;
        private OKButton AktuellesJahr;
        private OKButton ViertesQuartal;
        private OKButton DrittesQuartal;
        private OKButton ZweitesQuartal;
        private OKButton ErstesQuartal;
        private OKButton LetzterMonat;
        private OKButton AktuellerMonat;
        private OKButton LetzteWoche;
        private OKButton AktuelleWoche;
        private OKButton Gestern;
        private System.Windows.Forms.Label DatumBisLbl;
        /// <summary>
        /// Both date boxes start with a null Date from the designer, so Anzeigen refuses to query
        /// until both contain text.
        /// </summary>
        private OKDateBox DatumBis;
        private System.Windows.Forms.Label DatumVonLbl;
        private OKDateBox DatumVon;
        private OKButton Heute;
        private OKBorderEdge okBorderEdge3;
        private System.Windows.Forms.Label ZeitraumWaehlenLbl;
        private System.Windows.Forms.Label ZeitraumLbl;
        /// <summary>
        /// Its image shows whether the grid matches the inputs. The designer starts it with the
        /// refresh image, and a fill that returns rows sets the check image.
        /// </summary>
        private OKButton Anzeigen;
        private OKBorderEdge BE_Navigator_BT;
        private OKBorderEdge BE_PanelFuss_T;
        private System.Windows.Forms.Label SumNettoerloesGesLbl;
        private OKTextboxLight SumNettoerloesGes;
        private System.Windows.Forms.Label SumNettoerloesMarkLbl;
        private OKTextboxLight SumNettoerloesMark;
        private OKCommand CmdResetConfig;
        private OKPage PageDetailliert;
        private OKPage PageTagesauswertung;
        private OKPage PageWochenauswertung;
        private OKPage PageMonatsauswertung;
        /// <summary>
        /// Bound to CmdUmaetzeNeu through KryptonCommand and hidden in the designer.
        /// </summary>
        private OKButton BtnUmsaetzeNeu;
        private OKCommand CmdUmaetzeNeu;
        private System.Windows.Forms.Label SumGezahltMarkLbl;
        private OKTextboxLight SumGezahltMark;
        private System.Windows.Forms.Label SumGezahltGesLbl;
        private OKTextboxLight SumGezahltGes;
        private System.Windows.Forms.Label SumBruttoMarkLbl;
        private OKTextboxLight SumBruttoMark;
        private System.Windows.Forms.Label SumBruttoGesLbl;
        private OKTextboxLight SumBruttoGes;
        private OKRadioButton BuDatum;
        /// <summary>
        /// ReDatum is checked in the designer, so filtering starts on the document date.
        /// </summary>
        private OKRadioButton ReDatum;
        /// <summary>
        /// The fifth page is a plain KryptonPage while the other four are OKPage. Every switch in
        /// this class tells pages apart by Name only.
        /// </summary>
        private KryptonPage PageMonatsauswertung_MWStGruppiert;

        /// <summary>
        /// Sets up all controls at 96 dpi. Besides sizes and texts, it sets the page Names that the
        /// PageName constants must match and the button Names that CreateDateTimeIntervall switches
        /// on.
        /// </summary>
        private void InitializeComponent()
        {
            this.OKSplitContainer = new OKSplitContainer();
            this.BE_Navigator_BT = new OKBorderEdge();
            this.Navigator = new OKNavigator();
            this.PageDetailliert = new OKPage();
            this.PageTagesauswertung = new OKPage();
            this.PageWochenauswertung = new OKPage();
            this.PageMonatsauswertung = new OKPage();
            this.PageMonatsauswertung_MWStGruppiert = new KryptonPage();
            this.DGVMain = new OKGrid();
            this.PanelFuss = new OKPanel();
            this.SumGezahltMarkLbl = new System.Windows.Forms.Label();
            this.SumGezahltMark = new OKTextboxLight();
            this.SumGezahltGesLbl = new System.Windows.Forms.Label();
            this.SumGezahltGes = new OKTextboxLight();
            this.SumBruttoMarkLbl = new System.Windows.Forms.Label();
            this.SumBruttoMark = new OKTextboxLight();
            this.SumBruttoGesLbl = new System.Windows.Forms.Label();
            this.SumBruttoGes = new OKTextboxLight();
            this.SumNettoerloesMarkLbl = new System.Windows.Forms.Label();
            this.SumNettoerloesMark = new OKTextboxLight();
            this.SumNettoerloesGesLbl = new System.Windows.Forms.Label();
            this.SumNettoerloesGes = new OKTextboxLight();
            this.BE_PanelFuss_T = new OKBorderEdge();
            this.SumGesamtLbl = new System.Windows.Forms.Label();
            this.SumGesamt = new OKTextboxLight();
            this.BuDatum = new OKRadioButton();
            this.ReDatum = new OKRadioButton();
            this.Anzeigen = new OKButton();
            this.ZeitraumWaehlenLbl = new System.Windows.Forms.Label();
            this.ZeitraumLbl = new System.Windows.Forms.Label();
            this.okBorderEdge1 = new OKBorderEdge();
            this.LetztesJahr = new OKButton();
            this.AktuellesJahr = new OKButton();
            this.ViertesQuartal = new OKButton();
            this.DrittesQuartal = new OKButton();
            this.ZweitesQuartal = new OKButton();
            this.ErstesQuartal = new OKButton();
            this.LetzterMonat = new OKButton();
            this.AktuellerMonat = new OKButton();
            this.LetzteWoche = new OKButton();
            this.AktuelleWoche = new OKButton();
            this.Gestern = new OKButton();
            this.DatumBisLbl = new System.Windows.Forms.Label();
            this.DatumBis = new OKDateBox();
            this.DatumVonLbl = new System.Windows.Forms.Label();
            this.DatumVon = new OKDateBox();
            this.Heute = new OKButton();
            this.okBorderEdge3 = new OKBorderEdge();
            this.CmdResetConfig = new OKCommand();
            this.BtnUmsaetzeNeu = new OKButton();
            this.CmdUmaetzeNeu = new OKCommand();
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
            this.OkNavigatorContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).BeginInit();
            this.OkPanelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
            this.OkHeaderGroupMain.Panel.SuspendLayout();
            this.OkHeaderGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
            this.OkPanelButtonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer.Panel1)).BeginInit();
            this.OKSplitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer.Panel2)).BeginInit();
            this.OKSplitContainer.Panel2.SuspendLayout();
            this.OKSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Navigator)).BeginInit();
            this.Navigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailliert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageTagesauswertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageWochenauswertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageMonatsauswertung)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageMonatsauswertung_MWStGruppiert)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).BeginInit();
            this.PanelFuss.SuspendLayout();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = TabStyle.DockActive;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.OkNavigatorContent.Group.GroupBackStyle = (PaletteBackStyle)45;
            this.OkNavigatorContent.Group.GroupBorderStyle = (PaletteBorderStyle)44;
            this.OkNavigatorContent.Size = new System.Drawing.Size(895, 643);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 647);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(903, 0);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                                | System.Windows.Forms.AnchorStyles.Left)
                                                                                | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.OKSplitContainer);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 643);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 682);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(237, 237, 237);
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 643);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Controls.Add(this.BtnUmsaetzeNeu);
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 643);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonExport, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSendSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.BtnUmsaetzeNeu, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSettings, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonClose, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNew, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonEdit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonDelete, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrint, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonNewSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonPrintSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonFilterSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOKSplit, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonOK, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonCancel, 0);
            this.OkPanelButtonBar.Controls.SetChildIndex(this.OkButtonSortSplit, 0);
            // 
            // Button bar buttons
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            this.OkButtonPrintSplit.Splitter = true;
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // OKSplitContainer
            // 
            this.OKSplitContainer.Cursor = System.Windows.Forms.Cursors.Default;
            this.OKSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OKSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.OKSplitContainer.IsSplitterFixed = true;
            this.OKSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.OKSplitContainer.Name = "OKSplitContainer";
            this.OKSplitContainer.Panel1.Controls.Add(this.BE_Navigator_BT);
            this.OKSplitContainer.Panel1.Controls.Add(this.Navigator);
            this.OKSplitContainer.Panel1.Controls.Add(this.DGVMain);
            this.OKSplitContainer.Panel1.Controls.Add(this.PanelFuss);
            this.OKSplitContainer.Panel1.PanelBackStyle = (PaletteBackStyle)52;
            this.OKSplitContainer.Panel2.Controls.Add(this.BuDatum);
            this.OKSplitContainer.Panel2.Controls.Add(this.ReDatum);
            this.OKSplitContainer.Panel2.Controls.Add(this.Anzeigen);
            this.OKSplitContainer.Panel2.Controls.Add(this.ZeitraumWaehlenLbl);
            this.OKSplitContainer.Panel2.Controls.Add(this.ZeitraumLbl);
            this.OKSplitContainer.Panel2.Controls.Add(this.okBorderEdge1);
            this.OKSplitContainer.Panel2.Controls.Add(this.LetztesJahr);
            this.OKSplitContainer.Panel2.Controls.Add(this.AktuellesJahr);
            this.OKSplitContainer.Panel2.Controls.Add(this.ViertesQuartal);
            this.OKSplitContainer.Panel2.Controls.Add(this.DrittesQuartal);
            this.OKSplitContainer.Panel2.Controls.Add(this.ZweitesQuartal);
            this.OKSplitContainer.Panel2.Controls.Add(this.ErstesQuartal);
            this.OKSplitContainer.Panel2.Controls.Add(this.LetzterMonat);
            this.OKSplitContainer.Panel2.Controls.Add(this.AktuellerMonat);
            this.OKSplitContainer.Panel2.Controls.Add(this.LetzteWoche);
            this.OKSplitContainer.Panel2.Controls.Add(this.AktuelleWoche);
            this.OKSplitContainer.Panel2.Controls.Add(this.Gestern);
            this.OKSplitContainer.Panel2.Controls.Add(this.DatumBisLbl);
            this.OKSplitContainer.Panel2.Controls.Add(this.DatumBis);
            this.OKSplitContainer.Panel2.Controls.Add(this.DatumVonLbl);
            this.OKSplitContainer.Panel2.Controls.Add(this.DatumVon);
            this.OKSplitContainer.Panel2.Controls.Add(this.Heute);
            this.OKSplitContainer.Panel2.Controls.Add(this.okBorderEdge3);
            this.OKSplitContainer.Panel2.PanelBackStyle = (PaletteBackStyle)52;
            this.OKSplitContainer.Panel2MinSize = 150;
            this.OKSplitContainer.Size = new System.Drawing.Size(893, 643);
            this.OKSplitContainer.SplitterDistance = 742;
            this.OKSplitContainer.SplitterWidth = 1;
            this.OKSplitContainer.TabIndex = 0;
            // 
            // BE_Navigator_BT
            // 
            this.BE_Navigator_BT.AutoSize = false;
            this.BE_Navigator_BT.BorderStyle = (PaletteBorderStyle)30;
            this.BE_Navigator_BT.Location = new System.Drawing.Point(345, 62);
            this.BE_Navigator_BT.Name = "BE_Navigator_BT";
            this.BE_Navigator_BT.Size = new System.Drawing.Size(200, 1);
            this.BE_Navigator_BT.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BE_Navigator_BT.TabIndex = 171;
            this.BE_Navigator_BT.TabStop = false;
            this.BE_Navigator_BT.Text = "okBorderEdge4";
            // 
            // Navigator
            // 
            this.Navigator.Bar.BarFirstItemInset = 5;
            this.Navigator.Bar.ItemMinimumSize = new System.Drawing.Size(20, 34);
            this.Navigator.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
            this.Navigator.Bar.TabStyle = TabStyle.DockActive;
            this.Navigator.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
            this.Navigator.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.Navigator.Dock = System.Windows.Forms.DockStyle.Top;
            this.Navigator.Location = new System.Drawing.Point(0, 0);
            this.Navigator.Name = "Navigator";
            this.Navigator.NavigatorMode = NavigatorMode.BarTabOnly;
            this.Navigator.PageBackStyle = (PaletteBackStyle)52;
            this.Navigator.Pages.AddRange(new KryptonPage[] {
            this.PageDetailliert,
            this.PageTagesauswertung,
            this.PageWochenauswertung,
            this.PageMonatsauswertung,
            this.PageMonatsauswertung_MWStGruppiert});
            this.Navigator.Size = new System.Drawing.Size(742, 33);
            this.Navigator.StateCommon.Panel.Color1 = System.Drawing.Color.LightGray;
            this.Navigator.StateCommon.Panel.Color2 = System.Drawing.Color.LightGray;
            this.Navigator.StateNormal.Panel.Color1 = System.Drawing.Color.LightGray;
            this.Navigator.StateNormal.Panel.Color2 = System.Drawing.Color.Silver;
            this.Navigator.StateNormal.Panel.ColorStyle = PaletteColorStyle.Linear;
            this.Navigator.TabIndex = 8;
            this.Navigator.Text = "Umsätze";
            // 
            // PageDetailliert
            // 
            this.PageDetailliert.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageDetailliert.Name = "PageDetailliert";
            this.PageDetailliert.Size = new System.Drawing.Size(758, 485);
            this.PageDetailliert.Text = "Detailliert";
            this.PageDetailliert.ToolTipTitle = "Page ToolTip";
            this.PageDetailliert.UniqueName = "31FC22DD923D4A0731FC22DD923D4A07";
            // 
            // PageTagesauswertung
            // 
            this.PageTagesauswertung.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageTagesauswertung.Name = "PageTagesauswertung";
            this.PageTagesauswertung.Size = new System.Drawing.Size(758, 438);
            this.PageTagesauswertung.Text = "Tagesauswertung";
            this.PageTagesauswertung.ToolTipTitle = "Page ToolTip";
            this.PageTagesauswertung.UniqueName = "0856AEEF8FF842650856AEEF8FF84265";
            // 
            // PageWochenauswertung
            // 
            this.PageWochenauswertung.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageWochenauswertung.Name = "PageWochenauswertung";
            this.PageWochenauswertung.Size = new System.Drawing.Size(100, 100);
            this.PageWochenauswertung.Text = "Wochenauswertung";
            this.PageWochenauswertung.ToolTipTitle = "Page ToolTip";
            this.PageWochenauswertung.UniqueName = "F53936C4D24D4625F53936C4D24D4625";
            // 
            // PageMonatsauswertung
            // 
            this.PageMonatsauswertung.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageMonatsauswertung.Name = "PageMonatsauswertung";
            this.PageMonatsauswertung.Size = new System.Drawing.Size(100, 100);
            this.PageMonatsauswertung.Text = "Monatsauswertung";
            this.PageMonatsauswertung.ToolTipTitle = "Page ToolTip";
            this.PageMonatsauswertung.UniqueName = "3F4D2461C97340743F4D2461C9734074";
            // 
            // PageMonatsauswertung_MWStGruppiert
            // 
            this.PageMonatsauswertung_MWStGruppiert.MinimumSize = new System.Drawing.Size(50, 50);
            this.PageMonatsauswertung_MWStGruppiert.Name = "PageMonatsauswertung_MWStGruppiert";
            this.PageMonatsauswertung_MWStGruppiert.Size = new System.Drawing.Size(100, 100);
            this.PageMonatsauswertung_MWStGruppiert.Text = "Monatsauswertung (Detail)";
            this.PageMonatsauswertung_MWStGruppiert.ToolTipTitle = "Page ToolTip";
            this.PageMonatsauswertung_MWStGruppiert.UniqueName = "BD1923C913C54BDFBD1923C913C54BDF";
            // 
            // DGVMain
            // 
            this.DGVMain.AllowUserToOrderColumns = true;
            this.DGVMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGVMain.DrawInfoNoData = false;
            this.DGVMain.Location = new System.Drawing.Point(103, 86);
            this.DGVMain.Name = "DGVMain";
            this.DGVMain.NonSortableMode = false;
            this.DGVMain.PluginStyle = null;
            this.DGVMain.RowHeadersWidth = 20;
            this.DGVMain.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DGVMain.Size = new System.Drawing.Size(240, 84);
            this.DGVMain.TabIndex = 10;
            // 
            // PanelFuss
            // 
            this.PanelFuss.Controls.Add(this.SumGezahltMarkLbl);
            this.PanelFuss.Controls.Add(this.SumGezahltMark);
            this.PanelFuss.Controls.Add(this.SumGezahltGesLbl);
            this.PanelFuss.Controls.Add(this.SumGezahltGes);
            this.PanelFuss.Controls.Add(this.SumBruttoMarkLbl);
            this.PanelFuss.Controls.Add(this.SumBruttoMark);
            this.PanelFuss.Controls.Add(this.SumBruttoGesLbl);
            this.PanelFuss.Controls.Add(this.SumBruttoGes);
            this.PanelFuss.Controls.Add(this.SumNettoerloesMarkLbl);
            this.PanelFuss.Controls.Add(this.SumNettoerloesMark);
            this.PanelFuss.Controls.Add(this.SumNettoerloesGesLbl);
            this.PanelFuss.Controls.Add(this.SumNettoerloesGes);
            this.PanelFuss.Controls.Add(this.BE_PanelFuss_T);
            this.PanelFuss.Controls.Add(this.SumGesamtLbl);
            this.PanelFuss.Controls.Add(this.SumGesamt);
            this.PanelFuss.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.PanelFuss.Location = new System.Drawing.Point(0, 553);
            this.PanelFuss.Name = "PanelFuss";
            this.PanelFuss.PanelBackStyle = (PaletteBackStyle)52;
            this.PanelFuss.Size = new System.Drawing.Size(742, 90);
            this.PanelFuss.TabIndex = 9;
            // 
            // SumGezahltMarkLbl
            // 
            this.SumGezahltMarkLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGezahltMarkLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumGezahltMarkLbl.Location = new System.Drawing.Point(17, 58);
            this.SumGezahltMarkLbl.Name = "SumGezahltMarkLbl";
            this.SumGezahltMarkLbl.Size = new System.Drawing.Size(216, 19);
            this.SumGezahltMarkLbl.TabIndex = 184;
            this.SumGezahltMarkLbl.Text = "Gezahlt:";
            this.SumGezahltMarkLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumGezahltMark
            // 
            this.SumGezahltMark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGezahltMark.Chars_Allowed = "";
            this.SumGezahltMark.Location = new System.Drawing.Point(239, 57);
            this.SumGezahltMark.MarkTextOnEnter = true;
            this.SumGezahltMark.Name = "SumGezahltMark";
            this.SumGezahltMark.PCS = null;
            this.SumGezahltMark.ProvidedInfo = "";
            this.SumGezahltMark.Size = new System.Drawing.Size(156, 20);
            this.SumGezahltMark.TabIndex = 183;
            this.SumGezahltMark.TabOnEnterKey = true;
            this.SumGezahltMark.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumGezahltGesLbl
            // 
            this.SumGezahltGesLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGezahltGesLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumGezahltGesLbl.Location = new System.Drawing.Point(401, 58);
            this.SumGezahltGesLbl.Name = "SumGezahltGesLbl";
            this.SumGezahltGesLbl.Size = new System.Drawing.Size(164, 19);
            this.SumGezahltGesLbl.TabIndex = 182;
            this.SumGezahltGesLbl.Text = "Gezahlt:";
            this.SumGezahltGesLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumGezahltGes
            // 
            this.SumGezahltGes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGezahltGes.Chars_Allowed = "";
            this.SumGezahltGes.Location = new System.Drawing.Point(571, 57);
            this.SumGezahltGes.MarkTextOnEnter = true;
            this.SumGezahltGes.Name = "SumGezahltGes";
            this.SumGezahltGes.PCS = null;
            this.SumGezahltGes.ProvidedInfo = "";
            this.SumGezahltGes.Size = new System.Drawing.Size(156, 20);
            this.SumGezahltGes.TabIndex = 181;
            this.SumGezahltGes.TabOnEnterKey = true;
            this.SumGezahltGes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumBruttoMarkLbl
            // 
            this.SumBruttoMarkLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumBruttoMarkLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumBruttoMarkLbl.Location = new System.Drawing.Point(17, 35);
            this.SumBruttoMarkLbl.Name = "SumBruttoMarkLbl";
            this.SumBruttoMarkLbl.Size = new System.Drawing.Size(216, 19);
            this.SumBruttoMarkLbl.TabIndex = 180;
            this.SumBruttoMarkLbl.Text = "Brutto:";
            this.SumBruttoMarkLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumBruttoMark
            // 
            this.SumBruttoMark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumBruttoMark.Chars_Allowed = "";
            this.SumBruttoMark.Location = new System.Drawing.Point(239, 34);
            this.SumBruttoMark.MarkTextOnEnter = true;
            this.SumBruttoMark.Name = "SumBruttoMark";
            this.SumBruttoMark.PCS = null;
            this.SumBruttoMark.ProvidedInfo = "";
            this.SumBruttoMark.Size = new System.Drawing.Size(156, 20);
            this.SumBruttoMark.TabIndex = 179;
            this.SumBruttoMark.TabOnEnterKey = true;
            this.SumBruttoMark.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumBruttoGesLbl
            // 
            this.SumBruttoGesLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumBruttoGesLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumBruttoGesLbl.Location = new System.Drawing.Point(401, 35);
            this.SumBruttoGesLbl.Name = "SumBruttoGesLbl";
            this.SumBruttoGesLbl.Size = new System.Drawing.Size(164, 19);
            this.SumBruttoGesLbl.TabIndex = 178;
            this.SumBruttoGesLbl.Text = "Brutto:";
            this.SumBruttoGesLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumBruttoGes
            // 
            this.SumBruttoGes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumBruttoGes.Chars_Allowed = "";
            this.SumBruttoGes.Location = new System.Drawing.Point(571, 34);
            this.SumBruttoGes.MarkTextOnEnter = true;
            this.SumBruttoGes.Name = "SumBruttoGes";
            this.SumBruttoGes.PCS = null;
            this.SumBruttoGes.ProvidedInfo = "";
            this.SumBruttoGes.Size = new System.Drawing.Size(156, 20);
            this.SumBruttoGes.TabIndex = 177;
            this.SumBruttoGes.TabOnEnterKey = true;
            this.SumBruttoGes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumNettoerloesMarkLbl
            // 
            this.SumNettoerloesMarkLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloesMarkLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumNettoerloesMarkLbl.Location = new System.Drawing.Point(17, 12);
            this.SumNettoerloesMarkLbl.Name = "SumNettoerloesMarkLbl";
            this.SumNettoerloesMarkLbl.Size = new System.Drawing.Size(216, 19);
            this.SumNettoerloesMarkLbl.TabIndex = 176;
            this.SumNettoerloesMarkLbl.Text = "(markiert) Netto:";
            this.SumNettoerloesMarkLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumNettoerloesMark
            // 
            this.SumNettoerloesMark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloesMark.Chars_Allowed = "";
            this.SumNettoerloesMark.Location = new System.Drawing.Point(239, 11);
            this.SumNettoerloesMark.MarkTextOnEnter = true;
            this.SumNettoerloesMark.Name = "SumNettoerloesMark";
            this.SumNettoerloesMark.PCS = null;
            this.SumNettoerloesMark.ProvidedInfo = "";
            this.SumNettoerloesMark.Size = new System.Drawing.Size(156, 20);
            this.SumNettoerloesMark.TabIndex = 175;
            this.SumNettoerloesMark.TabOnEnterKey = true;
            this.SumNettoerloesMark.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // SumNettoerloesGesLbl
            // 
            this.SumNettoerloesGesLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloesGesLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumNettoerloesGesLbl.Location = new System.Drawing.Point(401, 12);
            this.SumNettoerloesGesLbl.Name = "SumNettoerloesGesLbl";
            this.SumNettoerloesGesLbl.Size = new System.Drawing.Size(164, 19);
            this.SumNettoerloesGesLbl.TabIndex = 174;
            this.SumNettoerloesGesLbl.Text = "(Gesamt) Netto:";
            this.SumNettoerloesGesLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumNettoerloesGes
            // 
            this.SumNettoerloesGes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumNettoerloesGes.Chars_Allowed = "";
            this.SumNettoerloesGes.Location = new System.Drawing.Point(571, 11);
            this.SumNettoerloesGes.MarkTextOnEnter = true;
            this.SumNettoerloesGes.Name = "SumNettoerloesGes";
            this.SumNettoerloesGes.PCS = null;
            this.SumNettoerloesGes.ProvidedInfo = "";
            this.SumNettoerloesGes.Size = new System.Drawing.Size(156, 20);
            this.SumNettoerloesGes.TabIndex = 173;
            this.SumNettoerloesGes.TabOnEnterKey = true;
            this.SumNettoerloesGes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // BE_PanelFuss_T
            // 
            this.BE_PanelFuss_T.AutoSize = false;
            this.BE_PanelFuss_T.BorderStyle = (PaletteBorderStyle)30;
            this.BE_PanelFuss_T.Dock = System.Windows.Forms.DockStyle.Top;
            this.BE_PanelFuss_T.Location = new System.Drawing.Point(0, 0);
            this.BE_PanelFuss_T.Name = "BE_PanelFuss_T";
            this.BE_PanelFuss_T.Size = new System.Drawing.Size(742, 1);
            this.BE_PanelFuss_T.StateCommon.Color1 = System.Drawing.Color.Silver;
            this.BE_PanelFuss_T.TabIndex = 172;
            this.BE_PanelFuss_T.TabStop = false;
            this.BE_PanelFuss_T.Text = "okBorderEdge4";
            // 
            // SumGesamtLbl
            // 
            this.SumGesamtLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGesamtLbl.BackColor = System.Drawing.Color.Transparent;
            this.SumGesamtLbl.Location = new System.Drawing.Point(918, 12);
            this.SumGesamtLbl.Name = "SumGesamtLbl";
            this.SumGesamtLbl.Size = new System.Drawing.Size(156, 19);
            this.SumGesamtLbl.TabIndex = 133;
            this.SumGesamtLbl.Text = "Gesamtsumme:";
            this.SumGesamtLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // SumGesamt
            // 
            this.SumGesamt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SumGesamt.Chars_Allowed = "";
            this.SumGesamt.Enabled = false;
            this.SumGesamt.Location = new System.Drawing.Point(1080, 11);
            this.SumGesamt.MarkTextOnEnter = true;
            this.SumGesamt.Name = "SumGesamt";
            this.SumGesamt.PCS = null;
            this.SumGesamt.ProvidedInfo = "";
            this.SumGesamt.Size = new System.Drawing.Size(156, 20);
            this.SumGesamt.TabIndex = 132;
            this.SumGesamt.TabOnEnterKey = true;
            // 
            // BuDatum
            // 
            this.BuDatum.Location = new System.Drawing.Point(17, 477);
            this.BuDatum.Name = "BuDatum";
            this.BuDatum.Size = new System.Drawing.Size(78, 20);
            this.BuDatum.TabIndex = 246;
            this.BuDatum.TabStop = false;
            this.BuDatum.Values.Text = "Bu-Datum";
            // 
            // ReDatum
            // 
            this.ReDatum.Checked = true;
            this.ReDatum.Location = new System.Drawing.Point(17, 456);
            this.ReDatum.Name = "ReDatum";
            this.ReDatum.Size = new System.Drawing.Size(78, 20);
            this.ReDatum.TabIndex = 245;
            this.ReDatum.TabStop = false;
            this.ReDatum.Values.Text = "Re-Datum";
            // 
            // Anzeigen
            // 
            this.Anzeigen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Anzeigen.Location = new System.Drawing.Point(17, 602);
            this.Anzeigen.Name = "Anzeigen";
            this.Anzeigen.Size = new System.Drawing.Size(117, 28);
            this.Anzeigen.StateCommon.Content.ShortText.MultiLine = InheritBool.True;
            this.Anzeigen.TabIndex = 242;
            this.Anzeigen.Values.Image = Properties.Resources.Refresh_16;
            this.Anzeigen.Values.Text = "Umsatz best.";
            // 
            // ZeitraumWaehlenLbl
            // 
            this.ZeitraumWaehlenLbl.BackColor = System.Drawing.Color.Transparent;
            this.ZeitraumWaehlenLbl.Location = new System.Drawing.Point(14, 13);
            this.ZeitraumWaehlenLbl.Name = "ZeitraumWaehlenLbl";
            this.ZeitraumWaehlenLbl.Size = new System.Drawing.Size(120, 19);
            this.ZeitraumWaehlenLbl.TabIndex = 241;
            this.ZeitraumWaehlenLbl.Text = "Zeitraum auswählen";
            this.ZeitraumWaehlenLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ZeitraumLbl
            // 
            this.ZeitraumLbl.BackColor = System.Drawing.Color.Transparent;
            this.ZeitraumLbl.Location = new System.Drawing.Point(14, 429);
            this.ZeitraumLbl.Name = "ZeitraumLbl";
            this.ZeitraumLbl.Size = new System.Drawing.Size(120, 19);
            this.ZeitraumLbl.TabIndex = 240;
            this.ZeitraumLbl.Text = "Berechnungszeitraum";
            this.ZeitraumLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // okBorderEdge1
            // 
            this.okBorderEdge1.AutoSize = false;
            this.okBorderEdge1.Location = new System.Drawing.Point(14, 449);
            this.okBorderEdge1.Name = "okBorderEdge1";
            this.okBorderEdge1.Size = new System.Drawing.Size(120, 1);
            this.okBorderEdge1.TabIndex = 238;
            this.okBorderEdge1.TabStop = false;
            this.okBorderEdge1.Text = "okBorderEdge1";
            // 
            // LetztesJahr
            // 
            this.LetztesJahr.ButtonStyle = (ButtonStyle)13;
            this.LetztesJahr.Location = new System.Drawing.Point(17, 389);
            this.LetztesJahr.Name = "LetztesJahr";
            this.LetztesJahr.Size = new System.Drawing.Size(117, 28);
            this.LetztesJahr.TabIndex = 236;
            this.LetztesJahr.TabStop = false;
            this.LetztesJahr.Values.Text = "letztes Jahr";
            // 
            // AktuellesJahr
            // 
            this.AktuellesJahr.ButtonStyle = (ButtonStyle)13;
            this.AktuellesJahr.Location = new System.Drawing.Point(17, 360);
            this.AktuellesJahr.Name = "AktuellesJahr";
            this.AktuellesJahr.Size = new System.Drawing.Size(117, 28);
            this.AktuellesJahr.TabIndex = 235;
            this.AktuellesJahr.TabStop = false;
            this.AktuellesJahr.Values.Text = "aktuelles Jahr";
            // 
            // ViertesQuartal
            // 
            this.ViertesQuartal.ButtonStyle = (ButtonStyle)13;
            this.ViertesQuartal.Location = new System.Drawing.Point(17, 324);
            this.ViertesQuartal.Name = "ViertesQuartal";
            this.ViertesQuartal.Size = new System.Drawing.Size(117, 28);
            this.ViertesQuartal.TabIndex = 234;
            this.ViertesQuartal.TabStop = false;
            this.ViertesQuartal.Values.Text = "4. Quartal";
            // 
            // DrittesQuartal
            // 
            this.DrittesQuartal.ButtonStyle = (ButtonStyle)13;
            this.DrittesQuartal.Location = new System.Drawing.Point(17, 295);
            this.DrittesQuartal.Name = "DrittesQuartal";
            this.DrittesQuartal.Size = new System.Drawing.Size(117, 28);
            this.DrittesQuartal.TabIndex = 233;
            this.DrittesQuartal.TabStop = false;
            this.DrittesQuartal.Values.Text = "3. Quartal";
            // 
            // ZweitesQuartal
            // 
            this.ZweitesQuartal.ButtonStyle = (ButtonStyle)13;
            this.ZweitesQuartal.Location = new System.Drawing.Point(17, 266);
            this.ZweitesQuartal.Name = "ZweitesQuartal";
            this.ZweitesQuartal.Size = new System.Drawing.Size(117, 28);
            this.ZweitesQuartal.TabIndex = 232;
            this.ZweitesQuartal.TabStop = false;
            this.ZweitesQuartal.Values.Text = "2. Quartal";
            // 
            // ErstesQuartal
            // 
            this.ErstesQuartal.ButtonStyle = (ButtonStyle)13;
            this.ErstesQuartal.Location = new System.Drawing.Point(17, 237);
            this.ErstesQuartal.Name = "ErstesQuartal";
            this.ErstesQuartal.Size = new System.Drawing.Size(117, 28);
            this.ErstesQuartal.TabIndex = 231;
            this.ErstesQuartal.TabStop = false;
            this.ErstesQuartal.Values.Text = "1. Quartal";
            // 
            // LetzterMonat
            // 
            this.LetzterMonat.ButtonStyle = (ButtonStyle)13;
            this.LetzterMonat.Location = new System.Drawing.Point(17, 201);
            this.LetzterMonat.Name = "LetzterMonat";
            this.LetzterMonat.Size = new System.Drawing.Size(117, 28);
            this.LetzterMonat.TabIndex = 230;
            this.LetzterMonat.TabStop = false;
            this.LetzterMonat.Values.Text = "letzter Monat";
            // 
            // AktuellerMonat
            // 
            this.AktuellerMonat.ButtonStyle = (ButtonStyle)13;
            this.AktuellerMonat.Location = new System.Drawing.Point(17, 172);
            this.AktuellerMonat.Name = "AktuellerMonat";
            this.AktuellerMonat.Size = new System.Drawing.Size(117, 28);
            this.AktuellerMonat.TabIndex = 229;
            this.AktuellerMonat.TabStop = false;
            this.AktuellerMonat.Values.Text = "aktueller Monat";
            // 
            // LetzteWoche
            // 
            this.LetzteWoche.ButtonStyle = (ButtonStyle)13;
            this.LetzteWoche.Location = new System.Drawing.Point(17, 137);
            this.LetzteWoche.Name = "LetzteWoche";
            this.LetzteWoche.Size = new System.Drawing.Size(117, 28);
            this.LetzteWoche.TabIndex = 228;
            this.LetzteWoche.TabStop = false;
            this.LetzteWoche.Values.Text = "letzte Woche";
            // 
            // AktuelleWoche
            // 
            this.AktuelleWoche.ButtonStyle = (ButtonStyle)13;
            this.AktuelleWoche.Location = new System.Drawing.Point(17, 108);
            this.AktuelleWoche.Name = "AktuelleWoche";
            this.AktuelleWoche.Size = new System.Drawing.Size(117, 28);
            this.AktuelleWoche.TabIndex = 227;
            this.AktuelleWoche.TabStop = false;
            this.AktuelleWoche.Values.Text = "aktuelle Woche";
            // 
            // Gestern
            // 
            this.Gestern.ButtonStyle = (ButtonStyle)13;
            this.Gestern.Location = new System.Drawing.Point(17, 73);
            this.Gestern.Name = "Gestern";
            this.Gestern.Size = new System.Drawing.Size(117, 28);
            this.Gestern.TabIndex = 226;
            this.Gestern.TabStop = false;
            this.Gestern.Values.Text = "Gestern";
            // 
            // DatumBisLbl
            // 
            this.DatumBisLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumBisLbl.Location = new System.Drawing.Point(14, 551);
            this.DatumBisLbl.Name = "DatumBisLbl";
            this.DatumBisLbl.Size = new System.Drawing.Size(105, 19);
            this.DatumBisLbl.TabIndex = 225;
            this.DatumBisLbl.Text = "Datum bis:";
            this.DatumBisLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DatumBis
            // 
            this.DatumBis.Chars_Allowed = "";
            this.DatumBis.Date = null;
            this.DatumBis.Location = new System.Drawing.Point(17, 573);
            this.DatumBis.MarkTextOnEnter = true;
            this.DatumBis.Name = "DatumBis";
            this.DatumBis.PCS = null;
            this.DatumBis.ProvidedInfo = "";
            this.DatumBis.Size = new System.Drawing.Size(117, 20);
            this.DatumBis.TabIndex = 224;
            this.DatumBis.TabOnEnterKey = true;
            // 
            // DatumVonLbl
            // 
            this.DatumVonLbl.BackColor = System.Drawing.Color.Transparent;
            this.DatumVonLbl.Location = new System.Drawing.Point(14, 506);
            this.DatumVonLbl.Name = "DatumVonLbl";
            this.DatumVonLbl.Size = new System.Drawing.Size(105, 19);
            this.DatumVonLbl.TabIndex = 223;
            this.DatumVonLbl.Text = "Datum von:";
            this.DatumVonLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DatumVon
            // 
            this.DatumVon.Chars_Allowed = "";
            this.DatumVon.Date = null;
            this.DatumVon.Location = new System.Drawing.Point(17, 528);
            this.DatumVon.MarkTextOnEnter = true;
            this.DatumVon.Name = "DatumVon";
            this.DatumVon.PCS = null;
            this.DatumVon.ProvidedInfo = "";
            this.DatumVon.Size = new System.Drawing.Size(117, 20);
            this.DatumVon.TabIndex = 222;
            this.DatumVon.TabOnEnterKey = true;
            // 
            // Heute
            // 
            this.Heute.ButtonStyle = (ButtonStyle)13;
            this.Heute.Location = new System.Drawing.Point(17, 44);
            this.Heute.Name = "Heute";
            this.Heute.Size = new System.Drawing.Size(117, 28);
            this.Heute.TabIndex = 221;
            this.Heute.TabStop = false;
            this.Heute.Values.Text = "Heute";
            // 
            // okBorderEdge3
            // 
            this.okBorderEdge3.AutoSize = false;
            this.okBorderEdge3.Location = new System.Drawing.Point(14, 33);
            this.okBorderEdge3.Name = "okBorderEdge3";
            this.okBorderEdge3.Size = new System.Drawing.Size(120, 1);
            this.okBorderEdge3.TabIndex = 220;
            this.okBorderEdge3.TabStop = false;
            this.okBorderEdge3.Text = "okBorderEdge3";
            // 
            // CmdResetConfig
            // 
            this.CmdResetConfig.ActiveForAutomaticMenuGeneration = true;
            this.CmdResetConfig.ExtraText = "";
            this.CmdResetConfig.ImageLarge = null;
            this.CmdResetConfig.ImageSmall = null;
            this.CmdResetConfig.ShortcutKeyDisplayString = "";
            this.CmdResetConfig.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdResetConfig.Text = "Konfiguration zurücksetzen";
            this.CmdResetConfig.TextLine1 = "";
            this.CmdResetConfig.TextLine2 = "";
            // 
            // BtnUmsaetzeNeu
            // 
            this.BtnUmsaetzeNeu.ButtonStyle = (ButtonStyle)13;
            this.BtnUmsaetzeNeu.KryptonCommand = this.CmdUmaetzeNeu;
            this.BtnUmsaetzeNeu.Location = new System.Drawing.Point(13, 414);
            this.BtnUmsaetzeNeu.Name = "BtnUmsaetzeNeu";
            this.BtnUmsaetzeNeu.Size = new System.Drawing.Size(85, 24);
            this.BtnUmsaetzeNeu.StateCommon.Content.ShortText.Color1 = System.Drawing.Color.Maroon;
            this.BtnUmsaetzeNeu.TabIndex = 236;
            this.BtnUmsaetzeNeu.TabStop = false;
            this.BtnUmsaetzeNeu.Values.Text = "Vorgang-Umsätze neu berechnen";
            this.BtnUmsaetzeNeu.Visible = false;
            // 
            // CmdUmaetzeNeu
            // 
            this.CmdUmaetzeNeu.ActiveForAutomaticMenuGeneration = true;
            this.CmdUmaetzeNeu.ExtraText = "";
            this.CmdUmaetzeNeu.ImageLarge = null;
            this.CmdUmaetzeNeu.ImageSmall = null;
            this.CmdUmaetzeNeu.ShortcutKeyDisplayString = "";
            this.CmdUmaetzeNeu.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdUmaetzeNeu.Text = "Summen und Nettoerlöse neu berechnen ...";
            this.CmdUmaetzeNeu.TextLine1 = "";
            this.CmdUmaetzeNeu.TextLine2 = "";
            // 
            // Umsatzlisten
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.MaskViewMode = (Wo5MaskOnlyInputWindow.ViewMode)1;
            this.Name = "Umsatzlisten";
            this.TabPagesMainMenuText = "&Umsatzmodi";
            this.Text = "office freund  -  Mandant: ";
            ((System.ComponentModel.ISupportInitialize)(this.OkNavigatorContent)).EndInit();
            this.OkNavigatorContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelContent)).EndInit();
            this.OkPanelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
            this.OkHeaderGroupMain.Panel.ResumeLayout(false);
            this.OkHeaderGroupMain.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
            this.OkHeaderGroupMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
            this.OkPanelButtonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer.Panel1)).EndInit();
            this.OKSplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer.Panel2)).EndInit();
            this.OKSplitContainer.Panel2.ResumeLayout(false);
            this.OKSplitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OKSplitContainer)).EndInit();
            this.OKSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Navigator)).EndInit();
            this.Navigator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PageDetailliert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageTagesauswertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageWochenauswertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageMonatsauswertung)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PageMonatsauswertung_MWStGruppiert)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGVMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PanelFuss)).EndInit();
            this.PanelFuss.ResumeLayout(false);
            this.PanelFuss.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

    }
    #endregion
}
