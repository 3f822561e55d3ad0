/*
 * Ranks articles by net revenue over a chosen date range, with one tab page sorted descending and
 * one ascending, and shows the result in the single grid DGVMain. The date range comes from preset
 * buttons or the two date boxes. The evaluate button or a page switch runs
 * fillReportingDataGridView, which wraps INNER_SELECT in a grouping query and binds the result.
 * Grid layouts are kept per page in an ArtikelauswertungState memento: it is loaded in OnLoad,
 * captured on page deselect and on exit, reapplied after each reload, and serialized behind a flag
 * word. Printing records the requested output kind in PrintContext before calling the base
 * PrintList, and HandlePrintJob and PerformPrintJob later read that context and the grid rows.
 */
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System.Collections.Specialized;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxvoTia.OfficeKit;
using IxvoTia.OfficeKit.Data;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.OfficeKit.Krypton.Navigator;
using IxvoTia.OfficeKit.Krypton.Toolkit;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Memento;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IxvoTia.Wo5.Artikel.Properties;

namespace IxvoTia.Wo5.Artikel
{
  /// <summary>
  /// Diese Klasse dient dem Zugriff auf die Reporting-Funktion.
  /// </summary>
  [MenuListedPluginExt("KIT", "Artikelauswertung", "Allgemein+ArtikelauswertungAusArtikel", "Renner und Penner", "", "Ermitteln Sie Renner, bzw. Penner.", "#E2C10E",
    MenuCategorys.Artikel, "Renner und Penner (ansehen)", "KIT4.0002", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "", false)]

  [MenuListedPluginExt("KIT", "Artikelauswertung", "Allgemein+ArtikelauswertungAusBuchhaltung", "Renner und Penner", "", "Ermitteln Sie Renner, bzw. Penner.", "#E2C10E",
    MenuCategorys.Buchhaltung, "Renner und Penner (ansehen)", "KIT4.0003", StandardScopes.Artikelverwaltung, OfficeKit.UserAccessRights.Right.Read, "", false)]

  public sealed class ArtikelAuswertung : Wo5MaskOnlyInputWindow
  {
    #region Nested classes
    /// <summary>
    /// Aufzählung der Arten, wie gedruckt bzw. ausgegeben werden soll.
    /// </summary>
    private enum Local_CallType_PrintSend
    {
      /// <summary>
      /// Prepare_PrintJob casts a context menu item's Tag to this enum, so such Tags must hold one
      /// of these values. HandlePrintJob accepts only these five and throws on any other.
      /// </summary>
      Print_Main_List = 1,

      Print_Main_ListAsPDF = 2,

      Print_Main_ListAsEXCEL = 3,

      Print_Main_Chart = 4,

      Print_Main_ChartAsPDF = 5
    }

    /// <summary>
    /// Stellt einen Memento für den Zustand dieses Formulars dar.
    /// </summary>
    private sealed class ArtikelauswertungState : NoInternalDataMemento, IOwnedDataSerializableAndRecreatable, ISerializationDataNesting
    {
      // Serialization and stream data
      /// <summary>
      /// Status der Renner-DatenTabelle.
      /// </summary>
      internal Memento RennerGridState;
      /// <summary>
      /// Status der Penner-DatenTabelle.
      /// </summary>
      internal Memento PennerGridState;
      /// <summary>
      /// Status der Detail-DatenTabelle.
      /// </summary>
      internal Memento DetailsGridState;

      /// <summary>
      /// Konstante, ob das RennerGridState als folgendes Datum geführt wird.
      /// </summary>
      private const int HasRennerGridState = 0x01;
      /// <summary>
      /// Konstante, ob das PennerGridState als folgendes Datum geführt wird.
      /// </summary>
      private const int HasPennerGridState = 0x02;
      /// <summary>
      /// Konstante, ob das DetailsGridState als folgendes Datum geführt wird.
      /// </summary>
      private const int HasDetailsGridState = 0x04;

      // Constructors

      /// <summary>
      /// Initialisiert ein neues Objekt vom Typ <see cref="ArtikelauswertungState"/>.
      /// </summary>
      public ArtikelauswertungState()
      {
      }

      // Properties

      /// <summary>
      /// Ruft den Typ ab, auf den dieser Memento (dieser Status) anwendbar ist.
      /// </summary>
      /// <returns>
      /// Der Typ, auf den dieser Memento anwendbar ist.
      /// </returns>
      public override Type MementoOwnerType
      {
        get { return typeof(ArtikelauswertungState); }
      }

      /// <summary>
      /// Liefert alle SerialisationsVarianten die gespeichert werden können.
      /// </summary>
      /// <returns>Serialisationsvarianten als BitVector32.</returns>
      private BitVector32 GetSerializationContext()
      {
        // Each Has* constant is a bit mask for the BitVector32 indexer, so the flag word records
        // which of the three mementos are non-null. For example, with only PennerGridState set the
        // word holds 2; with all three set it holds 7.
        return new BitVector32()
        {
          [HasRennerGridState] = this.RennerGridState != null,
          [HasPennerGridState] = this.PennerGridState != null,
          [HasDetailsGridState] = this.DetailsGridState != null
        };
      }

      // Public methods

      /// <summary>
      /// Schreibt die Inhalt in das derzeitige SerializationObject.
      /// </summary>
      /// <param name="writer">
      /// Serialisationselement.
      /// </param>
      /// <param name="context">
      /// Serialisationsobjekt.
      /// </param>
      public void SerializeOwnedData(SerializationWriter writer, object context)
      {
        // Serialization
        BitVector32 serContext = this.GetSerializationContext();
        // Serialisationskontext
        writer.WriteOptimized(serContext);

        // Objects follow the flag word only when flagged and always in the order Renner, Penner,
        // Details. DeserializeOwnedData reads them back in that same order, so changing the order
        // on one side alone would mismatch every stored state.
        if (serContext[HasRennerGridState])
          writer.WriteObject(this.RennerGridState);

        if (serContext[HasPennerGridState])
          writer.WriteObject(this.PennerGridState);

        if (serContext[HasDetailsGridState])
          writer.WriteObject(this.DetailsGridState);
      }
      /// <summary>
      /// Holt den Inhalt aus dem derzeitigen SerializationObject.
      /// </summary>
      /// <param name="reader">
      /// Serialisationselement.
      /// </param>
      /// <param name="context">
      /// Serialisationsobjekt.
      /// </param>
      public void DeserializeOwnedData(SerializationReader reader, object context)
      {
        // Serialisationskontext
        BitVector32 serContext = reader.ReadOptimizedBitVector32();

        // An unset flag leaves the field untouched, so it stays null on a freshly created
        // instance. The as-cast yields null if the stored object is not a Memento.
        if (serContext[HasRennerGridState])
          this.RennerGridState = reader.ReadObject() as Memento;

        if (serContext[HasPennerGridState])
          this.PennerGridState = reader.ReadObject() as Memento;

        if (serContext[HasDetailsGridState]) {
          this.DetailsGridState = reader.ReadObject() as Memento;
        }
      }

      /// <summary>
      /// Holt die Mementos aus denen er sich selbst zusammensetzt.
      /// </summary>
      /// <returns>Liste von geschachtelten Elementen.</returns>
      public override IEnumerable<NestedDataGetter> GetNestedData()
      {
        // Only non-null mementos are yielded. Each getter reads the field when it is invoked, not
        // when it is yielded, so a later assignment to the field is what the caller receives.
        if (this.RennerGridState != null)
          yield return new NestedDataGetter(() => { return this.RennerGridState; });

        if (this.PennerGridState != null)
          yield return new NestedDataGetter(() => { return this.PennerGridState; });

        if (this.DetailsGridState != null)
          yield return new NestedDataGetter(() => { return this.DetailsGridState; });
      }
    }
    #endregion

    /// <summary>
    /// Message will be displayed if there's no result.
    /// </summary>
    private const string DGVMain_InfoGridNoData_KeinUmsatz = "Für diesen Zeitraum gibt es keine Renner, bzw. Penner!";

    /// <summary>
    /// Name der Seite der Renner.
    /// </summary>
    private const string PageName_PageRenner = "PageRenner";
    /// <summary>
    /// Name der Seite der Penner.
    /// </summary>
    private const string PageName_PagePenner = "PagePenner";

    // Namen der Zeitraum-Schaltflächen
    private const string Name_Heute = "Heute";
    /// <summary>
    /// These strings must equal the Name properties given to the preset buttons in
    /// InitializeComponent, because CreateDateTimeIntervall chooses its case by the sender's Name.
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

    /// <summary>
    /// Datengridview View Renner DatenBankZugriff.
    /// </summary>
    private IDbAccessHelpers dbAH;

    /// <summary>
    /// Hier wird ein Objekt vom Typ <see cref="ArtikelauswertungState"/> aufbewahrt, welches dem Überleben darüber hinaus dient.
    /// </summary>
    private ArtikelauswertungState State;

    /// <summary>
    /// Konstante der Linken Border der ButtonLeiste.
    /// </summary>
    private const int OkBorderEdgeButtonBarWidth = 5;

    /// <summary>
    /// Konstante der Linken Border der unteren horizontalen ButtonLeiste.
    /// </summary>
    private const int BE_Navigator_BTWidth = 1;

    /// <summary>
    /// Primärschlüsselfeld von Artikel.
    /// </summary>
    private const string PrimaryKey_Artikel = "ArtikelID";

    /// <summary>
    /// Farbschema des Plugins.
    /// </summary>
    private PluginColorStyle PCS;

    // Druckkategorien und Anzeigenamen der Listen
    private const string PrintCategory_RennerList = "RennerList";
    /// <summary>
    /// Prepare_PrintJob picks one category and display name per selected page. The category becomes
    /// the last segment of the print context, for example CompanyId.PluginId.PennerList.
    /// </summary>
    private const string PrintCategory_PennerList = "PennerList";
    private const string PrintDisplay_RennerList = "Renner Liste";
    private const string PrintDisplay_PennerList = "Penner Liste";

    /// <summary>
    /// Innere Abfrage der Vorgangsdetails im Auswertungszeitraum.
    /// </summary>
    private const string INNER_SELECT = @"
SELECT
    vd.ArtikelID,
    vd.Nummer,
    vd.Bezeichnung,
    v.VorgangID,
    v.Datum,
    vd.Anzahl,
    vd.Einheit as Einheit_in_Vorgang,
    e_inA.Bezeichnung as Standard_Einheit,
    ae.Netto as EK,
    IIf(v.[VorgangTyp_FixedChoiceID] IN(11, 13),vd.[Preis],(vd.[Preis]/(1+vd.[MWSt]))) as Netto_Einzeln,
	-- Experimentell: Hier wird die neueste Bestellung zum Artikel gesucht, die älter ist als der Vorgang und dort der EK entnommen
    (SELECT TOP 1 IIf(vt.[VorgangTyp_FixedChoiceID]= 21, vdt.[Preis], (vdt.[Preis]/(1+vd.[MWSt])))
		FROM TVorgang vt
            INNER JOIN TVorgangDetail vdt ON vt.VorgangID = vdt.VorgangID
        WHERE vt.VorgangTyp_FixedChoiceID IN(19,21)
            AND vt.Datum<v.Datum
            AND vdt.ArtikelID = vd.ArtikelID
        ORDER BY vt.Datum DESC) AS EK_Zum_Zeitpunkt,
    (SELECT TOP 1 IIf(vt.[VorgangTyp_FixedChoiceID]= 21, vdt.[Preis], (vdt.[Preis]/(1+vd.[MWSt])))
		FROM TVorgang vt
            INNER JOIN TVorgangDetail vdt ON vt.VorgangID = vdt.VorgangID
        WHERE vt.VorgangTyp_FixedChoiceID IN(19,21)
            AND vdt.ArtikelID = vd.ArtikelID
        ORDER BY vt.Datum DESC) AS EK_Aktuell
FROM(
    TVorgang as v
    INNER JOIN TVorgangStatus_FixedChoice as s
    ON v.VorgangStatus_FixedChoiceID = s.VorgangStatus_FixedChoiceID)

    INNER JOIN TVorgangDetail as vd
    ON v.VorgangID = vd.VorgangID

    LEFT JOIN TArtikelEinkauf as ae
    ON vd.ArtikelID = ae.ArtikelID

    INNER JOIN TArtikel as a
    ON vd.ArtikelID = a.ArtikelID

    LEFT JOIN TArtikelEinheit_FixedChoice as e_inA
    ON a.ArtikelEinheit_FixedChoiceID = e_inA.ArtikelEinheit_FixedChoiceID
WHERE
    v.Geloescht= 0
    AND v.VorgangNummer<>'Neu' 
    AND v.VorgangTyp_FixedChoiceID IN (11,13,27,29)
    AND vd.VorgangDetailTyp_FixedChoiceID IN(1,3)
    AND(NOT vd.Anzahl Is Null AND vd.Anzahl<>0)
    AND s.VorgangStatus_FixedChoiceID IN (4,5)
    AND v.Datum >= @DatumVon
    AND v.Datum <= @DatumBis";

    /// <summary>
    /// Die aktuell angeforderte Druckart.
    /// </summary>
    private Local_CallType_PrintSend PrintContext;

    /// <summary>
    /// Message will be displayed if there's no Datetimeintervall.
    /// </summary>
    private string DGVMain_InfoGridNoData_Zeitraum = "Bitte wählen Sie einen Auswertungszeitraum aus, " + Environment.NewLine +
                                                     " um die Renner, bzw. Penner bestimmen zu können!";

    #region Measurements for DPI

    /// <summary>
    /// Breite der Bar.
    /// </summary>
    private int DateButtonBarWidth = 150;
    /// <summary>
    /// Höhe der Navigation.
    /// </summary>
    private int NavigatorHeight = 32;
    /// <summary>
    /// Inneres padding.
    /// </summary>
    private int PaddingTop = 15;
    /// <summary>
    /// Höhe des Panels-Fuss.
    /// </summary>
    private int PanelFussHeight = 50;
    /// <summary>
    /// Separatorbreite.
    /// </summary>
    private int SplitterDistance = 753;
    /// <summary>
    /// Idealgrösse.
    /// </summary>
    private SizeF ConstsAtDpi = new SizeF(96F, 96F);

    /// <summary>
    /// Ändert den Wert ConstsAtDpi auf die aktuelle Größe, falls der Wert ConstsAtDpi falsch ist..
    /// </summary>
    /// <returns>
    /// <see cref="System.Boolean"/>: Falls der Wert ConstsAtDpi falsch, Wahr zurückgeben.
    ///                               Falls der Wert ConstsAtDpi korrekt ist, Falsch zurückgeben.
    /// </returns>
    private bool AdjustConstsToDpi()
    {
      // The fields are rescaled only when the current DPI differs from the one they were last
      // scaled for. AutoScaleFactor is measured against the 96-DPI AutoScaleDimensions set in the
      // constructor. At 144 DPI the factor is 1.5, so DateButtonBarWidth becomes 225,
      // NavigatorHeight 48, PanelFussHeight 75, and PaddingTop 22.5, which Math.Round takes to the
      // even value 22. SplitterDistance becomes 1129.5, rounded to 1130.
      if (!Equals(this.ConstsAtDpi, this.CurrentAutoScaleDimensions)) {
        this.DateButtonBarWidth = (int)Math.Round(DateButtonBarWidth * AutoScaleFactor.Width);
        this.NavigatorHeight = (int)Math.Round(NavigatorHeight * AutoScaleFactor.Height);
        this.PaddingTop = (int)Math.Round(PaddingTop * AutoScaleFactor.Height);
        this.PanelFussHeight = (int)Math.Round(PanelFussHeight * AutoScaleFactor.Height);
        this.SplitterDistance = (int)Math.Round(SplitterDistance * AutoScaleFactor.Width);
        // Storing the new dimensions makes a repeat call at the same DPI return false, so the
        // fields are scaled once per change and never compound.
        this.ConstsAtDpi = this.CurrentAutoScaleDimensions;
        return true;
      }
      return false;
    }

    /// <summary>
    /// Skaliert das Formular, sofern die DPI-abhängigen Maße angepasst wurden.
    /// </summary>
    /// <param name="factor">Skalierungsfaktor.</param>
    /// <param name="specified">Die zu skalierenden Grenzen.</param>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      // The base scaling runs only when AdjustConstsToDpi reported a change, so a second request
      // at unchanged DPI scales nothing.
      if (AdjustConstsToDpi())
        base.ScaleControl(factor, specified);
    }

    #endregion

    #region Private data
    /// <summary>
    /// Hält die Objektinstanz zur Erstellung des KontextMenüs des Headers des GridView.
    /// </summary>
    private ContextMenuCreationHelper CMCHelper = new ContextMenuCreationHelper();

    /// <summary>
    /// Sperrobjekt für den Druck.
    /// </summary>
    private object PrintLock = new object();
    #endregion

    /// <summary>
    /// Initialisiert eine neue Instanz der ArtikelAuswertung-Klasse. 
    /// </summary>
    public ArtikelAuswertung()
    {
      // Initialisierung aktiv
      SuspendLayout();
      // AutoScaleMode is set after InitializeComponent on purpose, so it replaces the Inherit
      // value assigned there.
      this.InitializeComponent();
      // AutoScale-Modus festlegen
      this.AutoScaleDimensions = new SizeF(96F, 96F);
      this.AutoScaleMode = AutoScaleMode.Dpi;
      //Initialisierung deaktiv
      ResumeLayout(false);

      // Events
      Heute.Click += new EventHandler(this.CreateDateTimeIntervall);
      // All twelve preset buttons share one handler, which tells them apart by the button's Name.
      Gestern.Click += new EventHandler(this.CreateDateTimeIntervall);
      AktuelleWoche.Click += new EventHandler(this.CreateDateTimeIntervall);
      LetzteWoche.Click += new EventHandler(this.CreateDateTimeIntervall);
      AktuellerMonat.Click += new EventHandler(this.CreateDateTimeIntervall);
      LetzterMonat.Click += new EventHandler(this.CreateDateTimeIntervall);
      ErstesQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
      ZweitesQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
      DrittesQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
      ViertesQuartal.Click += new EventHandler(this.CreateDateTimeIntervall);
      AktuellesJahr.Click += new EventHandler(this.CreateDateTimeIntervall);
      LetztesJahr.Click += new EventHandler(this.CreateDateTimeIntervall);

      // The generated tab menu entries call OnTabPageMenuItemClick, which reads the page index
      // from each entry's Tag.
      base.CreateAndAttachTabMenuEntries(Navigator, this.OnTabPageMenuItemClick);

      Anzeigen.Click += new EventHandler(this.Anzeigen_Click);
      // Selecting clears the grid through fillReportingDataGridView(true). Selected reloads it for
      // the new page when both dates are filled in.
      Navigator.Selecting += new EventHandler<KryptonPageCancelEventArgs>(this.Navigator_Selecting);
      Navigator.Selected += new EventHandler<KryptonPageEventArgs>(this.Navigator_Selected);

      // Druckmenü
      OkButtonPrintSplit.GotFocus += new EventHandler(this.OkButtonPrintSplit_GotFocus);

      //-------------------------
      // Füße
      //-------------------------
      PanelFuss.Height = this.PanelFussHeight;

      // Beschriftungen ForeColor
      this.SetLableForeColors();
      // Beschriftungen BackColor
      this.SetLableBackColors();

      //-------------------------
      // Detailgrid.
      //-------------------------

      // Gridform
      base.SetGridLayout(DGVMain, GridAppearance.MasterReadOnly);
      // Until an evaluation has run, the empty grid draws the hint asking for a date range.
      // Anzeigen_Click later swaps this text.
      DGVMain.DrawInfoNoData = true;
      DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_Zeitraum;
      DGVMain.NonSortableMode = true;

      //Ereignishändler
      this.DGVMain.CellDoubleClick += DGVMain_CellDoubleClick;
      // Navigator.Selected now has two handlers, called in the order they were attached.
      // Navigator_Selected reloads the grid, which already applies the saved layout, and then
      // OkNavigatorContent_Selected applies the layout once more.
      Navigator.Deselecting += new EventHandler<KryptonPageCancelEventArgs>(this.OkNavigatorContent_Deselecting);
      Navigator.Selected += new EventHandler<KryptonPageEventArgs>(this.OkNavigatorContent_Selected);
    }

    #region Behavior
    /// <summary>
    /// Wird ausgeführt wenn auf einem der TabPage-Knöpfe geklickt wird.
    /// </summary>
    /// <param name="sender">TabPageKnopf.</param>
    /// <param name="e">EventArgs.</param>
    private void OnTabPageMenuItemClick(object sender, EventArgs e)
    {
      // The Tag holds the page index as a boxed int. The page is switched only when that page
      // exists and is enabled.
      int tabPageIndex = (int)((OKToolStripMenuItem)sender).Tag;
      if (Navigator.Pages[tabPageIndex] != null && Navigator.Pages[tabPageIndex].Enabled)
        Navigator.SelectedIndex = tabPageIndex;
    }

    /// <summary>
    /// Custom Settings
    /// </summary>
    protected override void CustomSettings()
    {
      // Call Base
      base.CustomSettings();

      // Farbschema des Plugins erzeugen
      PCS = new PluginColorStyle(base.PluginColor);
      // Tabs Design festlegen
      StyleHelper.ActiveStyleArtikelAuswertung(Navigator, PCS);
      // Farbige Designschemata
      StyleHelper.ActiveStyle(DGVMain, PCS);

      // Separator einfärben
      OKSplitContainer.StateCommon.Separator.Back.ColorStyle = PaletteColorStyle.Solid;
      OKSplitContainer.StateCommon.Separator.Back.Color1 = base.PluginColor;

      // Panel1, der erste Container
      OKSplitContainer.Panel1.StateCommon.ColorStyle = PaletteColorStyle.Solid;
      OKSplitContainer.Panel1.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;
      // Panel2, der zweite Container
      OKSplitContainer.Panel2.StateCommon.ColorStyle = PaletteColorStyle.Solid;
      OKSplitContainer.Panel2.StateCommon.Color1 = Wo5Colors.DetailFormBackColor;

      // Navigator Border-Motiv festlegen
      BE_Navigator_BT.StateCommon.ColorStyle = PaletteColorStyle.Solid;
      // PCS is created at the top of this method from the plugin colour, and the styling calls
      // here depend on it. Dispose releases it.
      BE_Navigator_BT.StateCommon.Color1 = PCS.Hell;

      // Datumsfelder einfärben
      StyleHelper.ActiveStyle(DatumVon, this.PCS);
      StyleHelper.ActiveStyle(DatumBis, this.PCS);

    } // CustomSettings
    #endregion

    #region Overrides, custom handling for plugins
    /// <summary>
    /// Ruft Individuelle Menüpunkte unten auf.
    /// </summary>
    protected override void AfterLastAktionenItem()
    {
      // The reset entry only arms ResetConfigToDefault after a confirmation; see
      // CmdResetConfig_Execute.
      base.AfterLastAktionenItem();

      // Trennzeile
      this.AktionenMenu.DropDownItems.Add(base.CreateMenuSeparator("DefaultSep"));

      // Tabellenansichten
      var resetSetting = new ToolStripMenuItem("Tabellenansichten auf Grundeinstellungen setzen", null, CmdResetConfig_Execute);
      this.AktionenMenu.DropDownItems.Add(resetSetting);
    }

    /// <summary>
    /// Initialisiert die Navigationspunkte abhängig von der Konfiguration.
    /// </summary>
    protected override void InitializeNavigation()
    {
      // Any configuration other than Grundeinstellung gets close and print buttons, with the null
      // entries passed through as array positions. Grundeinstellung gets OK and Cancel instead.
      // Tab order is set to match in each case.
      if (ConfigIdP != "Grundeinstellung") {
        base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonClose, null, null, OkButtonPrintSplit, null, null });
        OkButtonClose.TabIndex = 0;
        OkButtonPrintSplit.TabIndex = 1;
      } else {
        base.InitializeNavigation(OkPanelButtonBar, new Control[] { OkButtonOK, OkButtonCancel });
        OkButtonOK.TabIndex = 0;
        OkButtonCancel.TabIndex = 1;
      }
    }

    #region Form & Grid-State
    /// <summary>
    /// Holt den Status-Stream oder erstellt ihn.
    /// </summary>
    /// <param name="e">Datenargumente.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // In the print and mail configurations GetStoredState returns null, so a fresh empty state
      // is used. Every later State access can then assume a non-null object.
      State = this.GetStoredState(null) as ArtikelauswertungState;
      if (State is null)
        State = new ArtikelauswertungState();
    }

    /// <summary>
    /// Überträgt den gespeicherten Status der ausgewählten Seite auf das GridView.
    /// </summary>
    private void SetStateToGrid()
    {
      // Nothing is applied before State exists, or while the grid has no bound data. The page's
      // memento is handed to the grid even if it is still null. Pages other than the two known
      // names are ignored.
      if (Navigator.SelectedPage != null && State != null && DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource)) {
        string pageName = Navigator.SelectedPage.Name;
        switch (pageName) {

          case PageName_PageRenner:
            DGVMain.SetState(State.RennerGridState);
            break;
          case PageName_PagePenner:
            DGVMain.SetState(State.PennerGridState);
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Übernimmt den Status des GridView für die ausgewählte Seite.
    /// </summary>
    private void GetStateFromGrid()
    {
      // This method dereferences State without checking it, so callers must ensure State is set;
      // both callers check first. The slot is chosen from the page selected at the moment of the
      // call.
      if (Navigator.SelectedPage != null && DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource)) {

        string pageName = Navigator.SelectedPage.Name;
        switch (pageName) {

          case PageName_PageRenner:
            this.State.RennerGridState = (Memento)DGVMain.GetState();
            break;
          case PageName_PagePenner:
            this.State.PennerGridState = (Memento)DGVMain.GetState();
            break;
          default:
            break;
        }
      }
    }

    /// <summary>
    /// Sichert den Gridstatus, bevor die Seite verlassen wird.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void OkNavigatorContent_Deselecting(object sender, KryptonPageCancelEventArgs e)
    {
      // State is assigned only in OnLoad, so events raised before loading skip the capture.
      if (State != null)
        this.GetStateFromGrid();
    }

    /// <summary>
    /// Setzt den Gridstatus, nachdem eine Seite ausgewählt wurde.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void OkNavigatorContent_Selected(object sender, KryptonPageEventArgs e)
    {
      this.SetStateToGrid();
    }

    /// <summary>
    /// Holt den gespeicherten Status dieses Fensters.
    /// </summary>
    /// <param name="NameFormat">Namensformat.</param>
    /// <returns>Ein IMemento (bzw. <see cref="Memento" />).</returns>
    protected override IMemento GetStoredState(string NameFormat)
    {
      // The local State shadows the field. For the print and mail configurations it stays null,
      // and every other configuration loads from the fixed key format, ignoring NameFormat.
      ArtikelauswertungState State = null;
      switch (ConfigIdP) {
        case "Print":
        case "PrintAsPDF":
        case "SendAsEMail":
          break;
        default:
          State = base.GetStoredState("{0}.{1}.State_Default") as ArtikelauswertungState;
          break;
      }
      return State;
    }

    /// <summary>
    /// Speichert den angegebenen Status ab.
    /// </summary>
    /// <param name="NameFormat">Namensformat.</param>
    /// <param name="State">der Memento zu speichern.</param>
    /// <returns>
    /// Wert, der zeigt, ob erfolgreich gespeichert wurde (<c>wahr</c>) oder nicht (<c>falsch</c>).
    /// </returns>
    protected override bool SaveState(string NameFormat, Memento State)
    {
      // In the print and mail configurations success is reported without storing anything, thanks
      // to short-circuit evaluation. Otherwise the result of the base save under the fixed key
      // format is returned.
      return (ConfigIdP == "Print" || ConfigIdP == "PrintAsPDF" || ConfigIdP == "SendAsEMail") || base.SaveState("{0}.{1}.State_Default", State);
    } 
    #endregion
    #endregion

    #region Implementation
    /// <summary>
    /// Setzt den Zeitraum.
    /// </summary>
    /// <param name="sender">OkSelectableButton.</param>
    /// <param name="e">EventArgs.</param>
    private void CreateDateTimeIntervall(object sender, EventArgs e)
    {
      // Every case writes short date strings into DatumVon.Date and DatumBis.Date. Apart from
      // Heute and Gestern, each date comes from one DateOffset whose Amount and StartPoint are
      // reassigned before each GetResultDateTime call.
      var tmpAmount = new DateOffset();

      switch ((sender as OKButton).Name) {
        case Name_Heute:
          // Both bounds get the same date, so the query's >= and <= conditions cover one calendar
          // date.
          DatumVon.Date = DatumBis.Date = DateTime.Now.ToShortDateString();
          break;
        case Name_Gestern:
          DatumVon.Date = DatumBis.Date = DateTime.Now.AddDays(-1).Date.ToShortDateString();
          break;
        case Name_AktuelleWoche:
          // The from-date uses a zero amount at the Week start point, and the to-date is today.
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.Zero);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Week;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          DatumBis.Date = DateTime.Now.ToShortDateString();
          break;
        case Name_LetzteWoche:
          // The from-date is the Week start point shifted by minus seven days, and the to-date is
          // the same start point shifted by minus one day.
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.FromDays(-7));
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Week;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.FromDays(-1));
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Week;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;
        case Name_AktuellerMonat:
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.Zero);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Month;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          DatumBis.Date = DateTime.Now.ToShortDateString();
          break;
        case Name_LetzterMonat:
          // The from-date and to-date are both relative to the Month start point: the first with
          // the amount (0, -1, 0), the second with minus one day.
          tmpAmount.Amount = new TimeSpanExtra(0, -1, 0);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Month;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.FromDays(-1));
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Month;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;

        // The four quarter cases and the year cases all use the Year start point. Each computes
        // its from-date and to-date from the two TimeSpanExtra amounts written in its case.
        case Name_ErstesQuartal:
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.Zero);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(0, 3, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;
        case Name_ZweitesQuartal:
          tmpAmount.Amount = new TimeSpanExtra(0, 3, 0);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(0, 6, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;
        case Name_DrittesQuartal:
          tmpAmount.Amount = new TimeSpanExtra(0, 6, 0);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(0, 9, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;
        case Name_ViertesQuartal:
          tmpAmount.Amount = new TimeSpanExtra(0, 9, 0);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(0, 12, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date= tmpAmount.GetResultDateTime().ToShortDateString();
          break;

        case Name_AktuellesJahr:
          tmpAmount.Amount = new TimeSpanExtra(System.TimeSpan.Zero);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(+1, 0, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;
        case Name_LetztesJahr:
          tmpAmount.Amount = new TimeSpanExtra(-1, 0, 0);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumVon.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          tmpAmount.Amount = new TimeSpanExtra(0, 0, -1);
          tmpAmount.StartPoint = DateOffset.OffsetStartPoint.Year;
          DatumBis.Date = tmpAmount.GetResultDateTime().ToShortDateString();
          break;

        // A sender with any other Name leaves both date boxes unchanged.
        default:
          break;
      }
    }

    // Private methods

    /// <summary>
    /// TextForColoring
    /// </summary>
    private void SetLableForeColors()
    {
      // Only these four description labels are coloured; SetLableBackColors below does nothing.
      this.ZeitraumWaehlenLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
      this.ZeitraumLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
      this.DatumVonLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
      this.DatumBisLbl.ForeColor = Wo5Colors.DescriptionLableForeColor;
    }

    /// <summary>
    /// LableForColoring
    /// </summary>
    private void SetLableBackColors() { }

    /// <summary>
    /// Lädt die Auswertung nach dem Wechsel der Seite, sofern ein Zeitraum gesetzt ist.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void Navigator_Selected(object sender, KryptonPageEventArgs e)
    {
      // The reload happens only when both boxes contain text. Unlike Anzeigen_Click, this path
      // shows no message and does not update the empty-grid hint.
      if (!string.IsNullOrEmpty(this.DatumVon.Text) && !string.IsNullOrEmpty(this.DatumBis.Text)) {
        Cursor.Current = Cursors.WaitCursor;
        this.fillReportingDataGridView(false);
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Füllt das Grid mit der Auswertung der ausgewählten Seite.
    /// </summary>
    /// <param name="clear">Wahr, um das Grid zu leeren.</param>
    private void fillReportingDataGridView(bool clear)
    {
      // A new DataTable and binding source are built on every call, so nothing from the previous
      // result is reused.
      var reportingTable = new DataTable("Reporting");
      OKBindingSource reportingBindingSource = new OKBindingSource();
      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      // Gets Settings of Application.
      // Get the UseEK-setting.
      string useEK = SettingsManager.GetSetting(SettingsManager.GlobalSetting.ArtikelViewAnsicht_Use_Einkaufspreise).ToString();
      // With clear set, the query is skipped and an empty binding source is bound.
      // Navigator_Selecting uses this to blank the grid while the page changes.
      if (!clear) {
        // The database access object is created once on first use and reused for later
        // evaluations. OnFormClosed disposes it.
        if (this.dbAH == null)
          this.dbAH = DbManager.CreateMainDbAccess("UL_flRptDG");

        // Both parameters are typed DateTime and take the Date values of the boxes. INNER_SELECT
        // returns one row per matching item line within that range, limited to non-deleted
        // transactions with the listed type and status ids and a non-zero quantity. For type ids
        // 11 and 13 the net price is the stored price; for the others it is price/(1+MWSt), so 119
        // with MWSt 0.19 gives 100.
        DbParameter owned_DatumVon = this.dbAH.CreateParameter(typeof(DateTime), "@DatumVon");
        DbParameter owned_DatumBis = this.dbAH.CreateParameter(typeof(DateTime), "@DatumBis");
        owned_DatumVon.Value = DatumVon.Date;
        owned_DatumBis.Value = DatumBis.Date;

        // Arten der Auswertung
        switch (Navigator.SelectedPage.Name) {
          case PageName_PageRenner:
            // Rows are grouped per article, unit pair and year. Anzahl_Artikel_Pro_Vorgang is the
            // quantity sum divided by the transaction count, so 12 pieces over 3 transactions
            // gives 4. Net revenue sums (Netto_Einzeln - EK) * Anzahl, so net 10, EK 6 and
            // quantity 5 gives 20. Rows whose EK is NULL from the left join add nothing to the
            // Warenwert and Netto_Erloes sums.
            sb.AppendFormat(@"
SELECT
    ArtikelID,
    Nummer,
    Bezeichnung,
    Count(VorgangID) as Anzahl_Vorgaenge,
    DatePart(yyyy, [Datum]) AS Jahr,
    Sum(Anzahl) AS Anzahl_Artikel,
    Sum(Anzahl) / Count(VorgangID) AS Anzahl_Artikel_Pro_Vorgang,
    Einheit_in_Vorgang, 
    Standard_Einheit, 
    Sum(EK * Anzahl) AS _vecy_Warenwert,
    Sum(Netto_Einzeln * Anzahl) AS _vecy_Umsatz,
    Sum(Netto_Einzeln * Anzahl) / Sum(Anzahl) AS _vecy_Umsatz_Pro_Artikel,
    Sum((Netto_Einzeln - EK) * Anzahl) AS _vecy_Netto_Erloes,
    Sum((Netto_Einzeln - EK) * Anzahl) / Sum(Anzahl) AS _vecy_Netto_Erloes_Pro_Artikel
FROM(
{0}
) as a
GROUP BY
   ArtikelID,
   Nummer,
   Bezeichnung,
   Einheit_in_Vorgang,
   Standard_Einheit,  
   DatePart(yyyy, Datum)
ORDER BY
    Sum((Netto_Einzeln - EK) * Anzahl) DESC,
	Sum((Netto_Einzeln - EK) * Anzahl) / Sum(Anzahl) DESC,
	Sum(Netto_Einzeln * Anzahl) DESC,
    DatePart(yyyy, Datum)
", INNER_SELECT);
            break;

          case PageName_PagePenner:
            // The aggregates match the Renner query, but the same three sort keys run ascending.
            // The lowest net revenue comes first, and ties then fall back to per-piece revenue and
            // turnover.
            sb.AppendFormat(@"
SELECT
    ArtikelID,
    Nummer,
    Bezeichnung,
    Count(VorgangID) as Anzahl_Vorgaenge,
    DatePart(yyyy, [Datum]) AS Jahr,
    Sum(Anzahl) AS Anzahl_Artikel,
    Sum(Anzahl) / Count(VorgangID) AS Anzahl_Artikel_Pro_Vorgang,
    Einheit_in_Vorgang,
    Standard_Einheit, 
    Sum(EK * Anzahl) AS _vecy_Warenwert,
    Sum(Netto_Einzeln * Anzahl) AS _vecy_Umsatz,
    Sum(Netto_Einzeln * Anzahl) / Sum(Anzahl) AS _vecy_Umsatz_Pro_Artikel,
    Sum((Netto_Einzeln - EK) * Anzahl) AS _vecy_Netto_Erloes,
    Sum((Netto_Einzeln - EK) * Anzahl) / Sum(Anzahl) AS _vecy_Netto_Erloes_Pro_Artikel
FROM(
{0}
) as a
GROUP BY
   ArtikelID,
   Nummer,
   Bezeichnung,
   Einheit_in_Vorgang, 
   Standard_Einheit, 
   DatePart(yyyy, Datum)
ORDER BY
    Sum((Netto_Einzeln - EK) * Anzahl) ASC,
	Sum((Netto_Einzeln - EK) * Anzahl) / Sum(Anzahl) ASC,
	Sum(Netto_Einzeln * Anzahl) ASC,
    DatePart(yyyy, Datum)
", INNER_SELECT);
            break;

          default:
            // This path only warns; the fill below still runs with the builder as it stands.
            MessageBox.Show("Diese Auswertungsart ist nicht implementiert", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            break;
        }

        // MissingSchemaAction.Ignore means only columns already present in the table are added, so
        // the empty DataTable receives no columns from the result.
        dbAH.FillTable(reportingTable, sb.ToString(), MissingSchemaAction.Ignore, owned_DatumVon, owned_DatumBis);

        // An empty result leaves the binding source without a DataSource, so the grid shows its
        // no-data hint instead of an empty table.
        if (reportingTable != null && reportingTable.Rows.Count > 0) {
          reportingBindingSource.DataSource = reportingTable;
        }
      } else {
        reportingBindingSource.DataSource = null;
      }
      // The new binding source replaces the previous one on every call, and ResetBindings makes
      // the grid re-read it.
      DGVMain.DataSource = reportingBindingSource;
      reportingBindingSource.ResetBindings(false);

      // The saved layout for the current page is applied after binding, because SetStateToGrid
      // does nothing while no data is available.
      this.SetStateToGrid();
    }

    /// <summary>
    /// Der Klickaktion der Schaltf.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void Anzeigen_Click(object sender, EventArgs e)
    {
      // Emptiness is judged on the boxes' Text. The hint is reset to the date-range request and
      // the query is not run.
      if (string.IsNullOrEmpty(this.DatumVon.Text) || string.IsNullOrEmpty(this.DatumBis.Text)) {
        DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_Zeitraum;
        MessageBox.Show("Bitte tragen Sie jeweils für 'Datum von' und für 'Datum bis' Datumswerte ein", "OfficeFreund", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        // Focus is moved only when DatumVon is empty. It falls back to DatumBis if DatumVon cannot
        // take focus; an empty DatumBis alone moves no focus.
        if (string.IsNullOrEmpty(this.DatumVon.Text)) {
          if (this.DatumVon.CanFocus) DatumVon.Focus();
          else if (this.DatumBis.CanFocus) DatumBis.Focus();
        }
      } else {
        Cursor.Current = Cursors.WaitCursor;
        this.fillReportingDataGridView(false);
        // The hint is cleared when rows came back; otherwise it says the range has no results.
        if (DGVMain.Rows.Count > 0) {
          DGVMain.InfoGridNoData = String.Empty;
        } else {
          DGVMain.InfoGridNoData = DGVMain_InfoGridNoData_KeinUmsatz;
        }
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Setzt die Layouteinstellungen tauglich.
    /// </summary>
    private void AdjustLayout()
    {
      // Layout is suspended so the splitter and grid changes are laid out once in finally, even if
      // a step throws.
      this.SuspendLayout();
      try {
        // The splitter must be unlocked to move it, and is locked again afterwards. With Panel2
        // fixed, resizing the window changes only the grid side.
        OKSplitContainer.IsSplitterFixed = false;
        OKSplitContainer.SplitterDistance = SplitterDistance;
        OKSplitContainer.FixedPanel = FixedPanel.Panel2;
        OKSplitContainer.IsSplitterFixed = true;

        // At 96 DPI the border line sits at 32 + 15 = 47 pixels and the grid one pixel below it,
        // at 48.
        BE_Navigator_BT.Location = new Point(0, this.NavigatorHeight + this.PaddingTop);
        BE_Navigator_BT.Width = this.OkPanelContent.Width - this.DateButtonBarWidth;
        BE_Navigator_BT.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

        DGVMain.Location = new Point(0, this.NavigatorHeight + this.PaddingTop + 1);
        // The grid fills what is left between that line and the footer. For example, a 643-pixel
        // panel with a 50-pixel footer gives 643 - 32 - 50 - 15 - 1 = 545.
        DGVMain.Height = OkHeaderGroupMain.Panel.Height - this.NavigatorHeight - PanelFuss.Height - this.PaddingTop - 1;
        DGVMain.Width = this.OkPanelContent.Width - this.DateButtonBarWidth;
        DGVMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      } finally {
        this.ResumeLayout(false);
      }
    }

    /// <summary>
    /// Führt die eigenen Layouteinstellungen durch.
    /// </summary>
    protected override void CustomLayout()
    {
      // The base layout runs first so that the sizes of the base panels are settled before
      // AdjustLayout reads them.
      base.CustomLayout();
      AdjustLayout();
    }

    /// <summary>
    /// OkNavigator on Selection.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void Navigator_Selecting(object sender, KryptonPageCancelEventArgs e)
    {
      // The grid is emptied while the page changes, so the previous page's figures never show
      // under the new tab.
      this.fillReportingDataGridView(true);
    }

    /// <summary>
    /// Gibt den Datenbankzugriff frei.
    /// </summary>
    /// <param name="e">Ereignisargumente.</param>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);
      // dbAH exists only after a first evaluation, hence the null check.
      if (!(this.dbAH is null))
        this.dbAH.Dispose();
    }

    /// <summary>
    /// A row index of -1 is the column header row, so double-clicking a header does not open the
    /// editor.
    /// </summary>
    private void DGVMain_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex != -1) {
        this.CmdEditDetail_Execute(null, EventArgs.Empty);
      }
    }


    ///<summary>
    ///Bearbeitet den Artikel der aktuellen Zeile.
    ///</summary>
    ///<param name="sender">sender-Objekt.</param>
    ///<param name="e">Das Ereignis.</param>
    private void CmdEditDetail_Execute(object sender, EventArgs e)
    {
      // Editing is skipped while another modal plugin is open or while no data is bound.
      if (this.ModalPluginOpened)
        return;
      if (!DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource))
        return;
      // Aufrufweise
      var tmpmode = CallMode.Edit_NoResult;
      // Name des Plugins, welches aufgerufen werden soll.
      string PluginClassId = string.Empty;
      // The format yields KIT.ArtikelDiskret.Bearbeiten+Einzelartikel as the id of the plugin to
      // call.
      PluginClassId = string.Format("{0}.{1}{2}{3}", "KIT.ArtikelDiskret", "Bearbeiten", "+", "Einzelartikel");

      int newMasterKey = 0;
      // The PK-Field to step on
      var engager = new DataTableInBindingSourceTools.CurrentRowSelector(DGVMain, PrimaryKey_Artikel);
      // The row selector is keyed on ArtikelID. A positive returned key causes a full
      // re-evaluation, after which the row with that article key is selected again.
      newMasterKey = CmdNewEditRemote_FromGrid<TArtikel>(DGVMain, PluginClassId, tmpmode, engager);
      if (newMasterKey > 0) {
        this.Anzeigen_Click(null, EventArgs.Empty);
        engager.SelectCurrentRowByKey(newMasterKey);
      }
    }

    #region Bedruckung
    /// <summary>
    /// Starts a print or export of the grid for the current page. It returns true without doing
    /// anything when a modal plugin is open, and false when no data is bound. The output kind comes
    /// from a context menu item's Tag, or is a plain list print for any other sender.
    /// </summary>
    private bool Prepare_PrintJob(object sender, EventArgs e)
    {
      if (this.ModalPluginOpened) {
        return true;
      }
      if (!DataTableInBindingSourceTools.DataAvailable(DGVMain.DataSource)) {
        return false;
      }
      var requestedPrintMode = Local_CallType_PrintSend.Print_Main_List;
      if (sender is KryptonContextMenuItem) {
        requestedPrintMode = (Local_CallType_PrintSend)((KryptonContextMenuItem)sender).Tag;
      }

      string PrintCategory_List = string.Empty;
      string PrintDisplay_List = string.Empty;
      // A page other than the two known ones leaves category and display name empty, so the
      // context ends in a bare dot.
      switch (Navigator.SelectedPage.Name) {
        case PageName_PageRenner:
          PrintCategory_List = PrintCategory_RennerList;
          PrintDisplay_List = PrintDisplay_RennerList;
          break;
        case PageName_PagePenner:
          PrintCategory_List = PrintCategory_PennerList;
          PrintDisplay_List = PrintDisplay_PennerList;
          break;
      }

      // nötige Parameter vorbereiten
      // Assembly-Name setzen
      string context = string.Format("{0}.{1}.{2}", base.PluginInit.CompanyId, base.PluginInit.PluginId, PrintCategory_List);

      // Ziel, falls nach bestimmtem Ziel gefragt werden muss
      PrintJob.Targets target = PrintJob.Targets.None;
      // Each known mode maps to a printer, PDF or Excel target. Any other value throws before
      // PrintContext is touched.
      switch (requestedPrintMode) {
        case Local_CallType_PrintSend.Print_Main_List:
        case Local_CallType_PrintSend.Print_Main_Chart:
          target = PrintJob.Targets.Printer;
          break;
        case Local_CallType_PrintSend.Print_Main_ListAsPDF:
        case Local_CallType_PrintSend.Print_Main_ChartAsPDF:
          target = PrintJob.Targets.PDF;
          break;
        case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
          target = PrintJob.Targets.ExcelExport;
          break;
        default:
          throw new NotImplementedException("Diese Druck-Ausgabe wird nicht unterstützt.");
      }
      // PrintContext is written under PrintLock and before PrintList, because HandlePrintJob in
      // this class decides by that field.
      if (target != PrintJob.Targets.None) {
        // Lock the print objects
        lock (this.PrintLock) {
          // Remember the print context
          this.PrintContext = requestedPrintMode;
          // Call the routine
          base.PrintList(context, PrintDisplay_List, target, PrintJob.Types.List, null);
        }
      }
      return true;
    }

    /// <summary>
    /// Druckt eine Liste.
    /// </summary>
    /// <param name="PA">Druckschnittstelle.</param>
    /// <param name="PJ">Druckauftrag.</param>
    /// <param name="performPrint">Ausführungsdruckaktivierung.</param>
    /// <param name="extra">Ist der Druck ein Haupt- oder Unterdruck.</param>
    /// <returns>Druckergebnis.</returns>
    protected override KitPrintJobResult HandlePrintJob(IPrintAdapter PA, PrintJob PJ, bool performPrint = true, PrintJob.Targets extra = PrintJob.Targets.None)
    {
      // Depending on the print context request the print action.
      switch (this.PrintContext) {
        // All five modes let the user choose between all rows and only the selected ones. A value
        // outside the enum throws.
        case Local_CallType_PrintSend.Print_Main_List:
        case Local_CallType_PrintSend.Print_Main_ListAsEXCEL:
        case Local_CallType_PrintSend.Print_Main_ListAsPDF:
        case Local_CallType_PrintSend.Print_Main_Chart:
        case Local_CallType_PrintSend.Print_Main_ChartAsPDF:
          PJ.AllowSelectAllOrSelected = true;
          break;
        default:
          throw new NotImplementedException("Diese Ausgabe-Art wird nicht unterstützt.");
      }

      // Depending on the output format.
      PJ.PrintSelectedOnly = Preset_PrintSelectedOnly(DGVMain);

      // The override receives an explicit target, but Targets.None is always passed on, so the
      // base routine never sees the value given in the extra parameter.
      return base.HandlePrintJob(PA, PJ, performPrint, PrintJob.Targets.None);
    }

    /// <summary>
    /// Druckvorgang durchführen.
    /// Dokument: Druckauftrag.
    /// </summary>
    /// <param name="PA">Druckschnittstelle.</param>
    /// <param name="PJ">Druckauftrag.</param>
    /// <param name="Data">Datenmenge.</param>
    /// <returns>Druckergebnis.</returns>
    protected override KitPrintJobResult PerformPrintJob(IPrintAdapter PA, PrintJob PJ, FastSerializableDataSet Data)
    {
      // Get the datasource
      OKBindingSource sndr = DGVMain.DataSource;
      KitPrintJobResult result = KitPrintJobResult.None;

      // Output happens only when a binding source is present and has no DataMember. Otherwise the
      // result stays None.
      if (!ReferenceEquals(sndr, null) && sndr.DataMember.Length == 0) {
        // Daten für individuelle Eigenschaften des Dokuments ermitteln und der Zusammenfassung übergeben.
        Dictionary<string, object> spezialData = new Dictionary<string, object>() { { "DatumVon", this.DatumVon.Date }, { "DatumBis", this.DatumBis.Date } };
        // The date range is passed to the document under the key Dokument.Spezialdaten, so the
        // printout can show the evaluated period.
        PJ.ExtraSettings["Dokument.Spezialdaten"] = spezialData;

        // The rows handed over follow the grid's current sort and filter. The negated
        // PrintSelectedOnly flag is passed as the second argument of GetDataRowsToProceed.
        result = base.PerformPrintJob(PA, PJ, base.GetSortedFilteredDataSet(DGVMain, this.GetDataRowsToProceed(DGVMain, !PJ.PrintSelectedOnly)));
      }
      return result;
    }

    /// <summary>
    /// Erstellt das Druckmenü vor einer Bedruckung.
    /// </summary>
    /// <param name="sender">reserviertes Argument.</param>
    /// <param name="e">EventArgs.</param>
    private void OkButtonPrintSplit_GotFocus(object sender, EventArgs e)
    {
      // The print menu is rebuilt each time the split button gains focus, before its items can be
      // chosen.
      CreateCMI_MasterPrint();
    }

    /// <summary>
    /// Startet den Druckvorgang.
    /// </summary>
    /// <param name="sender">Das Ereignis auslösende Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    protected override void CmdPrint_Execute(object sender, EventArgs e)
    {
      // The success value from Prepare_PrintJob is not used here.
      this.Prepare_PrintJob(sender, e);
    } 
    #endregion

    /// <summary>
    /// Prüfung beim Schließen des Fensters.
    /// </summary>
    /// <param name="e">Ereignisargumente.</param>
    protected override void OnValidateOnExit(FormClosingEventArgs e)
    {
      base.OnValidateOnExit(e);
    }

    /// <summary>
    /// Speichert beim Schließen des Fensters den Status.
    /// </summary>
    /// <param name="e">Ereignisargumente.</param>
    protected override void OnSaveOnExit(FormClosingEventArgs e)
    {
      base.OnSaveOnExit(e);
      // The layout of the page on display is captured first, because otherwise only page switches
      // record it. The whole state is then saved.
      if (this.State != null) {
        this.GetStateFromGrid();
        this.SecureSaveState(null, this.State);
      }
    }
    /// <summary>
    /// Setzt die Tabellenansichten auf die Grundeinstellungen zurück.
    /// </summary>
    /// <param name="sender">Sender-Objekt.</param>
    /// <param name="e">Ereignisargumente.</param>
    private void CmdResetConfig_Execute(object sender, EventArgs e)
    {
      StringBuilder text = new StringBuilder();
      text.Append("Wollen Sie wirklich die Tabellenansichten auf die Grundeinstellungen zurücksetzen?");
      text.Append(Environment.NewLine);
      text.Append("(Die Einstellungen werden bei dem nächsten Öffnen dieses Fensters auf die Grundeinstelungen zurückgesetzt.)");

      // Only the flag is set; going by the message text, the reset takes effect when the window is
      // next opened.
      if (MessageBox.Show(this, text.ToString(), "Tabellenansichten", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
        this.ResetConfigToDefault = true;

    }

    /// <summary>
    /// Methode zum GUI-Sperren.
    /// </summary>
    /// <param name="_lock"></param>
    private void GUI_Lock(bool _lock)
    {
      // A true argument disables printing, all preset buttons, both date boxes and the evaluate
      // button; false enables them again.
      this.OkButtonPrintSplit.Enabled = !_lock;
      this.Heute.Enabled = !_lock;
      this.Gestern.Enabled = !_lock;
      this.AktuelleWoche.Enabled = !_lock;
      this.LetzteWoche.Enabled = !_lock;
      this.AktuellerMonat.Enabled = !_lock;
      this.LetzterMonat.Enabled = !_lock;
      this.ErstesQuartal.Enabled = !_lock;
      this.ZweitesQuartal.Enabled = !_lock;
      this.DrittesQuartal.Enabled = !_lock;
      this.ViertesQuartal.Enabled = !_lock;
      this.AktuellesJahr.Enabled = !_lock;
      this.LetztesJahr.Enabled = !_lock;
      this.DatumVon.Enabled = !_lock;
      this.DatumBis.Enabled = !_lock;
      this.Anzeigen.Enabled = !_lock;
    }

    /// <summary>
    /// Wird aufgerufen, um belegte Ressourcen freizugeben.
    /// </summary>
    /// <param name="disposing">Wahr: verwaltete und nicht verwaltete Ressourcen freigeben; Falsch: nur nicht verwaltete Ressourcen freigeben.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
        // PCS is set to null after disposal, so a repeated Dispose call skips it.
        if (PCS != null) {
          PCS.Dispose();
          PCS = null;
        }
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Erforderliche Designervariable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Underlying collections
    /// </summary>
    private OKSplitContainer OKSplitContainer;
    /// <summary>
    /// One grid serves both pages. Each page switch clears it, reloads it and applies that page's
    /// saved layout.
    /// </summary>
    private OKGrid DGVMain;
    private OKPanel PanelFuss;
    private OKBorderEdge BE_PanelFuss_T;
    private Label SumGesamtLbl;
    private OKTextboxLight SumGesamt;
    private OKBorderEdge BE_Navigator_BT;
    private OKNavigator Navigator;
    /// <summary>
    /// These page Name values must match PageName_PageRenner and PageName_PagePenner, which every
    /// page switch statement in this class compares against.
    /// </summary>
    private OKPage PageRenner;
    private OKPage PagePenner;
    private OKButton Anzeigen;
    private Label ZeitraumWaehlenLbl;
    private Label ZeitraumLbl;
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
    private Label DatumBisLbl;
    /// <summary>
    /// DatumVon and DatumBis are read twice over: their Text decides whether an evaluation may run,
    /// and their Date feeds the query parameters and the print data.
    /// </summary>
    private OKDateBox DatumBis;
    private Label DatumVonLbl;
    private OKDateBox DatumVon;
    private OKButton Heute;
    private OKBorderEdge okBorderEdge3;
    private OKCommand CmdResetConfig;
    private OKCommand CmdUmaetzeNeu;
    private Label BtnDetailsInfo;
    private OKButton BtnEditDetail;
    private OKCommand CmdEditDetail;

    /// <summary>
    /// Erforderliche Methode für die Designerunterstützung.
    /// </summary>
    private void InitializeComponent()
    {
      this.OKSplitContainer = new OKSplitContainer();
      this.DGVMain = new OKGrid();
      this.Navigator = new OKNavigator();
      this.PageRenner = new OKPage();
      this.PagePenner = new OKPage();
      this.BE_Navigator_BT = new OKBorderEdge();
      this.PanelFuss = new OKPanel();
      this.BtnDetailsInfo = new Label();
      this.BtnEditDetail = new OKButton();
      this.CmdEditDetail = new OKCommand();
      this.BE_PanelFuss_T = new OKBorderEdge();
      this.SumGesamtLbl = new Label();
      this.SumGesamt = new OKTextboxLight();
      this.Anzeigen = new OKButton();
      this.ZeitraumWaehlenLbl = new Label();
      this.ZeitraumLbl = new Label();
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
      this.DatumBisLbl = new Label();
      this.DatumBis = new OKDateBox();
      this.DatumVonLbl = new Label();
      this.DatumVon = new OKDateBox();
      this.Heute = new OKButton();
      this.okBorderEdge3 = new OKBorderEdge();
      this.CmdResetConfig = new OKCommand();
      this.CmdUmaetzeNeu = new OKCommand();
      ((ISupportInitialize)(this.OkNavigatorContent)).BeginInit();
      this.OkNavigatorContent.SuspendLayout();
      ((ISupportInitialize)(this.OkPanelContent)).BeginInit();
      this.OkPanelContent.SuspendLayout();
      ((ISupportInitialize)(this.OkHeaderGroupMain)).BeginInit();
      ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).BeginInit();
      this.OkHeaderGroupMain.Panel.SuspendLayout();
      this.OkHeaderGroupMain.SuspendLayout();
      ((ISupportInitialize)(this.OkPanelButtonBar)).BeginInit();
      this.OkPanelButtonBar.SuspendLayout();
      ((ISupportInitialize)(this.OKSplitContainer)).BeginInit();
      ((ISupportInitialize)(this.OKSplitContainer.Panel1)).BeginInit();
      this.OKSplitContainer.Panel1.SuspendLayout();
      ((ISupportInitialize)(this.OKSplitContainer.Panel2)).BeginInit();
      this.OKSplitContainer.Panel2.SuspendLayout();
      this.OKSplitContainer.SuspendLayout();
      ((ISupportInitialize)(this.DGVMain)).BeginInit();
      ((ISupportInitialize)(this.Navigator)).BeginInit();
      this.Navigator.SuspendLayout();
      ((ISupportInitialize)(this.PageRenner)).BeginInit();
      ((ISupportInitialize)(this.PagePenner)).BeginInit();
      ((ISupportInitialize)(this.PanelFuss)).BeginInit();
      this.PanelFuss.SuspendLayout();
      this.SuspendLayout();
      // 
      // OkNavigatorContent
      // 
      this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
      this.OkNavigatorContent.Bar.ItemMinimumSize = new Size(20, 33);
      this.OkNavigatorContent.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
      this.OkNavigatorContent.Bar.TabStyle = TabStyle.Dock;
      this.OkNavigatorContent.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
      this.OkNavigatorContent.Button.CloseButtonAction = CloseButtonAction.None;
      this.OkNavigatorContent.Button.CloseButtonDisplay = ButtonDisplay.Hide;
      this.OkNavigatorContent.Group.GroupBackStyle = PaletteBackStyle.ControlClient;
      this.OkNavigatorContent.Group.GroupBorderStyle = PaletteBorderStyle.ControlClient;
      this.OkNavigatorContent.Size = new Size(895, 643);
      this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = PaletteDrawBorders.Top;
      this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
      // 
      // OkNavigatorControllerContent
      // 
      this.OkNavigatorControllerContent.Location = new Point(0, 647);
      this.OkNavigatorControllerContent.Size = new Size(903, 0);
      // 
      // OkPanelContent
      // 
      this.OkPanelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.OkPanelContent.Controls.Add(this.OKSplitContainer);
      this.OkPanelContent.Location = new Point(0, 0);
      this.OkPanelContent.Size = new Size(893, 643);
      // 
      // OkHeaderGroupMain
      // 
      this.OkHeaderGroupMain.Size = new Size(1008, 682);
      this.OkHeaderGroupMain.StateCommon.Back.Color1 = Color.FromArgb(237, 237, 237);
      this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = Color.WhiteSmoke;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = PaletteColorStyle.Solid;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new Padding(-1, 7, -1, 5);
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = Color.White;
      this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new Font("Microsoft Sans Serif", 15.75F);
      this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = PaletteDrawBorders.None;
      this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
      this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
      this.OkHeaderGroupMain.ValuesPrimary.Image = null;
      this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
      // 
      // OkBorderEdgeButtonBar
      // 
      this.OkBorderEdgeButtonBar.Location = new Point(897, 0);
      this.OkBorderEdgeButtonBar.Size = new Size(1, 643);
      // 
      // OkPanelButtonBar
      // 
      this.OkPanelButtonBar.Location = new Point(898, 0);
      this.OkPanelButtonBar.Size = new Size(110, 643);
      // 
      // Schaltflächen der Basisklasse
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
      this.OKSplitContainer.Cursor = Cursors.Default;
      this.OKSplitContainer.Dock = DockStyle.Fill;
      this.OKSplitContainer.FixedPanel = FixedPanel.Panel2;
      this.OKSplitContainer.IsSplitterFixed = true;
      this.OKSplitContainer.Location = new Point(0, 0);
      this.OKSplitContainer.Name = "OKSplitContainer";
      this.OKSplitContainer.Panel1.Controls.Add(this.DGVMain);
      this.OKSplitContainer.Panel1.Controls.Add(this.Navigator);
      this.OKSplitContainer.Panel1.Controls.Add(this.BE_Navigator_BT);
      this.OKSplitContainer.Panel1.Controls.Add(this.PanelFuss);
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
      this.OKSplitContainer.Panel2MinSize = 150;
      this.OKSplitContainer.Size = new Size(893, 643);
      this.OKSplitContainer.SplitterDistance = 742;
      this.OKSplitContainer.SplitterWidth = 1;
      this.OKSplitContainer.TabIndex = 0;
      // 
      // DGVMain
      // 
      this.DGVMain.AllowUserToOrderColumns = true;
      this.DGVMain.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.DGVMain.DrawInfoNoData = false;
      this.DGVMain.Location = new Point(63, 86);
      this.DGVMain.Name = "DGVMain";
      this.DGVMain.NonSortableMode = false;
      this.DGVMain.PluginStyle = null;
      this.DGVMain.RowHeadersWidth = 20;
      this.DGVMain.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
      this.DGVMain.Size = new Size(240, 84);
      this.DGVMain.TabIndex = 174;
      // 
      // Navigator
      // 
      this.Navigator.Bar.BarFirstItemInset = 5;
      this.Navigator.Bar.ItemMinimumSize = new Size(20, 34);
      this.Navigator.Bar.TabBorderStyle = TabBorderStyle.SquareEqualSmall;
      this.Navigator.Bar.TabStyle = TabStyle.Dock;
      this.Navigator.Button.ButtonDisplayLogic = ButtonDisplayLogic.None;
      this.Navigator.Button.CloseButtonDisplay = ButtonDisplay.Hide;
      this.Navigator.Dock = DockStyle.Top;
      this.Navigator.Location = new Point(0, 0);
      this.Navigator.Name = "Navigator";
      this.Navigator.NavigatorMode = NavigatorMode.BarTabOnly;
      this.Navigator.PageBackStyle = PaletteBackStyle.PanelClient;
      this.Navigator.Pages.AddRange(new KryptonPage[] {
            this.PageRenner,
            this.PagePenner});
      this.Navigator.Size = new Size(742, 33);
      this.Navigator.StateCommon.Panel.Color1 = Color.LightGray;
      this.Navigator.StateCommon.Panel.Color2 = Color.LightGray;
      this.Navigator.StateNormal.Panel.Color1 = Color.LightGray;
      this.Navigator.StateNormal.Panel.Color2 = Color.Silver;
      this.Navigator.StateNormal.Panel.ColorStyle = PaletteColorStyle.Linear;
      this.Navigator.TabIndex = 173;
      this.Navigator.Text = "Renner";
      // 
      // PageRenner
      // 
      this.PageRenner.MinimumSize = new Size(50, 50);
      this.PageRenner.Name = "PageRenner";
      this.PageRenner.Size = new Size(758, 485);
      this.PageRenner.Text = "Renner";
      this.PageRenner.ToolTipTitle = "Page ToolTip";
      this.PageRenner.UniqueName = "31FC22DD923D4A0731FC22DD923D4A07";
      // 
      // PagePenner
      // 
      this.PagePenner.MinimumSize = new Size(50, 50);
      this.PagePenner.Name = "PagePenner";
      this.PagePenner.Size = new Size(758, 438);
      this.PagePenner.Text = "Penner";
      this.PagePenner.ToolTipTitle = "Page ToolTip";
      this.PagePenner.UniqueName = "0856AEEF8FF842650856AEEF8FF84265";
      // 
      // BE_Navigator_BT
      // 
      this.BE_Navigator_BT.AutoSize = false;
      this.BE_Navigator_BT.BorderStyle = PaletteBorderStyle.SeparatorLowProfile;
      this.BE_Navigator_BT.Location = new Point(343, 86);
      this.BE_Navigator_BT.Name = "BE_Navigator_BT";
      this.BE_Navigator_BT.Size = new Size(200, 1);
      this.BE_Navigator_BT.StateCommon.Color1 = Color.Silver;
      this.BE_Navigator_BT.TabIndex = 172;
      this.BE_Navigator_BT.TabStop = false;
      this.BE_Navigator_BT.Text = "okBorderEdge4";
      // 
      // PanelFuss
      // 
      this.PanelFuss.Controls.Add(this.BtnDetailsInfo);
      this.PanelFuss.Controls.Add(this.BtnEditDetail);
      this.PanelFuss.Controls.Add(this.BE_PanelFuss_T);
      this.PanelFuss.Controls.Add(this.SumGesamtLbl);
      this.PanelFuss.Controls.Add(this.SumGesamt);
      this.PanelFuss.Dock = DockStyle.Bottom;
      this.PanelFuss.Location = new Point(0, 593);
      this.PanelFuss.Name = "PanelFuss";
      this.PanelFuss.PanelBackStyle = PaletteBackStyle.PanelClient;
      this.PanelFuss.Size = new Size(742, 50);
      this.PanelFuss.TabIndex = 10;
      // 
      // BtnDetailsInfo
      // 
      this.BtnDetailsInfo.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.BtnDetailsInfo.AutoSize = true;
      this.BtnDetailsInfo.BackColor = Color.Transparent;
      this.BtnDetailsInfo.Location = new Point(634, 17);
      this.BtnDetailsInfo.Name = "BtnDetailsInfo";
      this.BtnDetailsInfo.Size = new Size(64, 13);
      this.BtnDetailsInfo.TabIndex = 186;
      this.BtnDetailsInfo.Text = "Detaildaten:";
      this.BtnDetailsInfo.TextAlign = ContentAlignment.MiddleRight;
      // 
      // BtnEditDetail
      // 
      this.BtnEditDetail.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.BtnEditDetail.ButtonStyle = ButtonStyle.InputControl;
      this.BtnEditDetail.Enabled = false;
      this.BtnEditDetail.KryptonCommand = this.CmdEditDetail;
      this.BtnEditDetail.Location = new Point(703, 12);
      this.BtnEditDetail.Name = "BtnEditDetail";
      this.BtnEditDetail.Size = new Size(24, 24);
      this.BtnEditDetail.TabIndex = 0;
      this.BtnEditDetail.TabStop = false;
      this.BtnEditDetail.Values.Text = "okButton1";
      this.BtnEditDetail.Click += new EventHandler(this.CmdEditDetail_Execute);
      // 
      // CmdEditDetail
      // 
      this.CmdEditDetail.ActiveForAutomaticMenuGeneration = true;
      this.CmdEditDetail.ExtraText = "";
      this.CmdEditDetail.ImageLarge = null;
      this.CmdEditDetail.ImageSmall = Resources.Edit_16;
      this.CmdEditDetail.ShortcutKeyDisplayString = "";
      this.CmdEditDetail.ShortcutKeys = Keys.None;
      this.CmdEditDetail.Text = "";
      this.CmdEditDetail.TextLine1 = "";
      this.CmdEditDetail.TextLine2 = "";
      // 
      // BE_PanelFuss_T
      // 
      this.BE_PanelFuss_T.AutoSize = false;
      this.BE_PanelFuss_T.BorderStyle = PaletteBorderStyle.SeparatorLowProfile;
      this.BE_PanelFuss_T.Dock = DockStyle.Top;
      this.BE_PanelFuss_T.Location = new Point(0, 0);
      this.BE_PanelFuss_T.Name = "BE_PanelFuss_T";
      this.BE_PanelFuss_T.Size = new Size(742, 1);
      this.BE_PanelFuss_T.StateCommon.Color1 = Color.Silver;
      this.BE_PanelFuss_T.TabIndex = 172;
      this.BE_PanelFuss_T.TabStop = false;
      this.BE_PanelFuss_T.Text = "okBorderEdge4";
      // 
      // SumGesamtLbl
      // 
      this.SumGesamtLbl.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.SumGesamtLbl.BackColor = Color.Transparent;
      this.SumGesamtLbl.Location = new Point(918, 12);
      this.SumGesamtLbl.Name = "SumGesamtLbl";
      this.SumGesamtLbl.Size = new Size(156, 19);
      this.SumGesamtLbl.TabIndex = 133;
      this.SumGesamtLbl.Text = "Gesamtsumme:";
      this.SumGesamtLbl.TextAlign = ContentAlignment.MiddleRight;
      // 
      // SumGesamt
      // 
      this.SumGesamt.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this.SumGesamt.Chars_Allowed = "";
      this.SumGesamt.Enabled = false;
      this.SumGesamt.Location = new Point(1080, 11);
      this.SumGesamt.MarkTextOnEnter = true;
      this.SumGesamt.Name = "SumGesamt";
      this.SumGesamt.PCS = null;
      this.SumGesamt.ProvidedInfo = "";
      this.SumGesamt.Size = new Size(156, 20);
      this.SumGesamt.TabIndex = 132;
      this.SumGesamt.TabOnEnterKey = true;
      // 
      // Anzeigen
      // 
      this.Anzeigen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      this.Anzeigen.Location = new Point(17, 601);
      this.Anzeigen.Name = "Anzeigen";
      this.Anzeigen.Size = new Size(117, 28);
      this.Anzeigen.StateCommon.Content.ShortText.MultiLine = InheritBool.True;
      this.Anzeigen.TabIndex = 263;
      this.Anzeigen.Values.Text = "Auswertung";
      // 
      // ZeitraumWaehlenLbl
      // 
      this.ZeitraumWaehlenLbl.BackColor = Color.Transparent;
      this.ZeitraumWaehlenLbl.Location = new Point(14, 25);
      this.ZeitraumWaehlenLbl.Name = "ZeitraumWaehlenLbl";
      this.ZeitraumWaehlenLbl.Size = new Size(120, 19);
      this.ZeitraumWaehlenLbl.TabIndex = 262;
      this.ZeitraumWaehlenLbl.Text = "Zeitraum auswählen";
      this.ZeitraumWaehlenLbl.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // ZeitraumLbl
      // 
      this.ZeitraumLbl.BackColor = Color.Transparent;
      this.ZeitraumLbl.Location = new Point(14, 453);
      this.ZeitraumLbl.Name = "ZeitraumLbl";
      this.ZeitraumLbl.Size = new Size(120, 19);
      this.ZeitraumLbl.TabIndex = 261;
      this.ZeitraumLbl.Text = "Berechnungszeitraum";
      this.ZeitraumLbl.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // okBorderEdge1
      // 
      this.okBorderEdge1.AutoSize = false;
      this.okBorderEdge1.Location = new Point(14, 473);
      this.okBorderEdge1.Name = "okBorderEdge1";
      this.okBorderEdge1.Size = new Size(120, 1);
      this.okBorderEdge1.TabIndex = 260;
      this.okBorderEdge1.TabStop = false;
      this.okBorderEdge1.Text = "okBorderEdge1";
      // 
      // LetztesJahr
      // 
      this.LetztesJahr.ButtonStyle = ButtonStyle.InputControl;
      this.LetztesJahr.Location = new Point(17, 414);
      this.LetztesJahr.Name = "LetztesJahr";
      this.LetztesJahr.Size = new Size(117, 28);
      this.LetztesJahr.TabIndex = 259;
      this.LetztesJahr.TabStop = false;
      this.LetztesJahr.Values.Text = "letztes Jahr";
      // 
      // AktuellesJahr
      // 
      this.AktuellesJahr.ButtonStyle = ButtonStyle.InputControl;
      this.AktuellesJahr.Location = new Point(17, 384);
      this.AktuellesJahr.Name = "AktuellesJahr";
      this.AktuellesJahr.Size = new Size(117, 28);
      this.AktuellesJahr.TabIndex = 258;
      this.AktuellesJahr.TabStop = false;
      this.AktuellesJahr.Values.Text = "aktuelles Jahr";
      // 
      // ViertesQuartal
      // 
      this.ViertesQuartal.ButtonStyle = ButtonStyle.InputControl;
      this.ViertesQuartal.Location = new Point(17, 346);
      this.ViertesQuartal.Name = "ViertesQuartal";
      this.ViertesQuartal.Size = new Size(117, 28);
      this.ViertesQuartal.TabIndex = 257;
      this.ViertesQuartal.TabStop = false;
      this.ViertesQuartal.Values.Text = "4. Quartal";
      // 
      // DrittesQuartal
      // 
      this.DrittesQuartal.ButtonStyle = ButtonStyle.InputControl;
      this.DrittesQuartal.Location = new Point(17, 316);
      this.DrittesQuartal.Name = "DrittesQuartal";
      this.DrittesQuartal.Size = new Size(117, 28);
      this.DrittesQuartal.TabIndex = 256;
      this.DrittesQuartal.TabStop = false;
      this.DrittesQuartal.Values.Text = "3. Quartal";
      // 
      // ZweitesQuartal
      // 
      this.ZweitesQuartal.ButtonStyle = ButtonStyle.InputControl;
      this.ZweitesQuartal.Location = new Point(17, 286);
      this.ZweitesQuartal.Name = "ZweitesQuartal";
      this.ZweitesQuartal.Size = new Size(117, 28);
      this.ZweitesQuartal.TabIndex = 255;
      this.ZweitesQuartal.TabStop = false;
      this.ZweitesQuartal.Values.Text = "2. Quartal";
      // 
      // ErstesQuartal
      // 
      this.ErstesQuartal.ButtonStyle = ButtonStyle.InputControl;
      this.ErstesQuartal.Location = new Point(17, 256);
      this.ErstesQuartal.Name = "ErstesQuartal";
      this.ErstesQuartal.Size = new Size(117, 28);
      this.ErstesQuartal.TabIndex = 254;
      this.ErstesQuartal.TabStop = false;
      this.ErstesQuartal.Values.Text = "1. Quartal";
      // 
      // LetzterMonat
      // 
      this.LetzterMonat.ButtonStyle = ButtonStyle.InputControl;
      this.LetzterMonat.Location = new Point(17, 220);
      this.LetzterMonat.Name = "LetzterMonat";
      this.LetzterMonat.Size = new Size(117, 28);
      this.LetzterMonat.TabIndex = 253;
      this.LetzterMonat.TabStop = false;
      this.LetzterMonat.Values.Text = "letzter Monat";
      // 
      // AktuellerMonat
      // 
      this.AktuellerMonat.ButtonStyle = ButtonStyle.InputControl;
      this.AktuellerMonat.Location = new Point(17, 190);
      this.AktuellerMonat.Name = "AktuellerMonat";
      this.AktuellerMonat.Size = new Size(117, 28);
      this.AktuellerMonat.TabIndex = 252;
      this.AktuellerMonat.TabStop = false;
      this.AktuellerMonat.Values.Text = "aktueller Monat";
      // 
      // LetzteWoche
      // 
      this.LetzteWoche.ButtonStyle = ButtonStyle.InputControl;
      this.LetzteWoche.Location = new Point(17, 152);
      this.LetzteWoche.Name = "LetzteWoche";
      this.LetzteWoche.Size = new Size(117, 28);
      this.LetzteWoche.TabIndex = 251;
      this.LetzteWoche.TabStop = false;
      this.LetzteWoche.Values.Text = "letzte Woche";
      // 
      // AktuelleWoche
      // 
      this.AktuelleWoche.ButtonStyle = ButtonStyle.InputControl;
      this.AktuelleWoche.Location = new Point(17, 122);
      this.AktuelleWoche.Name = "AktuelleWoche";
      this.AktuelleWoche.Size = new Size(117, 28);
      this.AktuelleWoche.TabIndex = 250;
      this.AktuelleWoche.TabStop = false;
      this.AktuelleWoche.Values.Text = "aktuelle Woche";
      // 
      // Gestern
      // 
      this.Gestern.ButtonStyle = ButtonStyle.InputControl;
      this.Gestern.Location = new Point(17, 84);
      this.Gestern.Name = "Gestern";
      this.Gestern.Size = new Size(117, 28);
      this.Gestern.TabIndex = 249;
      this.Gestern.TabStop = false;
      this.Gestern.Values.Text = "Gestern";
      // 
      // DatumBisLbl
      // 
      this.DatumBisLbl.BackColor = Color.Transparent;
      this.DatumBisLbl.Location = new Point(14, 522);
      this.DatumBisLbl.Name = "DatumBisLbl";
      this.DatumBisLbl.Size = new Size(105, 19);
      this.DatumBisLbl.TabIndex = 248;
      this.DatumBisLbl.Text = "Datum bis:";
      this.DatumBisLbl.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // DatumBis
      // 
      this.DatumBis.Chars_Allowed = "";
      this.DatumBis.Date = null;
      this.DatumBis.Location = new Point(17, 544);
      this.DatumBis.MarkTextOnEnter = true;
      this.DatumBis.Name = "DatumBis";
      this.DatumBis.PCS = null;
      this.DatumBis.ProvidedInfo = "";
      this.DatumBis.Size = new Size(117, 20);
      this.DatumBis.TabIndex = 247;
      this.DatumBis.TabOnEnterKey = true;
      // 
      // DatumVonLbl
      // 
      this.DatumVonLbl.BackColor = Color.Transparent;
      this.DatumVonLbl.Location = new Point(14, 477);
      this.DatumVonLbl.Name = "DatumVonLbl";
      this.DatumVonLbl.Size = new Size(105, 19);
      this.DatumVonLbl.TabIndex = 246;
      this.DatumVonLbl.Text = "Datum von:";
      this.DatumVonLbl.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // DatumVon
      // 
      this.DatumVon.Chars_Allowed = "";
      this.DatumVon.Date = null;
      this.DatumVon.Location = new Point(17, 499);
      this.DatumVon.MarkTextOnEnter = true;
      this.DatumVon.Name = "DatumVon";
      this.DatumVon.PCS = null;
      this.DatumVon.ProvidedInfo = "";
      this.DatumVon.Size = new Size(117, 20);
      this.DatumVon.TabIndex = 245;
      this.DatumVon.TabOnEnterKey = true;
      // 
      // Heute
      // 
      this.Heute.ButtonStyle = ButtonStyle.InputControl;
      this.Heute.Location = new Point(17, 54);
      this.Heute.Name = "Heute";
      this.Heute.Size = new Size(117, 28);
      this.Heute.TabIndex = 244;
      this.Heute.TabStop = false;
      this.Heute.Values.Text = "Heute";
      // 
      // okBorderEdge3
      // 
      this.okBorderEdge3.AutoSize = false;
      this.okBorderEdge3.Location = new Point(14, 45);
      this.okBorderEdge3.Name = "okBorderEdge3";
      this.okBorderEdge3.Size = new Size(120, 1);
      this.okBorderEdge3.TabIndex = 243;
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
      this.CmdResetConfig.ShortcutKeys = Keys.None;
      this.CmdResetConfig.Text = "Konfiguration zurücksetzen";
      this.CmdResetConfig.TextLine1 = "";
      this.CmdResetConfig.TextLine2 = "";
      // 
      // CmdUmaetzeNeu
      // 
      this.CmdUmaetzeNeu.ActiveForAutomaticMenuGeneration = true;
      this.CmdUmaetzeNeu.ExtraText = "";
      this.CmdUmaetzeNeu.ImageLarge = null;
      this.CmdUmaetzeNeu.ImageSmall = null;
      this.CmdUmaetzeNeu.ShortcutKeyDisplayString = "";
      this.CmdUmaetzeNeu.ShortcutKeys = Keys.None;
      this.CmdUmaetzeNeu.Text = "Nettoerlös neu...";
      this.CmdUmaetzeNeu.TextLine1 = "";
      this.CmdUmaetzeNeu.TextLine2 = "";
      // 
      // ArtikelAuswertung
      // 
      this.AutoScaleMode = AutoScaleMode.Inherit;
      this.ClientSize = new Size(1008, 730);
      this.MaskViewMode = Wo5MaskOnlyInputWindow.ViewMode.Standard;
      this.Name = "ArtikelAuswertung";
      this.OptimizedResolution = new Size(1360, 1030);
      this.TabPagesMainMenuText = "&Auswertungsmodi";
      this.Text = "OfficeFreund  -  Mandant: ";
      ((ISupportInitialize)(this.OkNavigatorContent)).EndInit();
      this.OkNavigatorContent.ResumeLayout(false);
      ((ISupportInitialize)(this.OkPanelContent)).EndInit();
      this.OkPanelContent.ResumeLayout(false);
      ((ISupportInitialize)(this.OkHeaderGroupMain.Panel)).EndInit();
      this.OkHeaderGroupMain.Panel.ResumeLayout(false);
      this.OkHeaderGroupMain.Panel.PerformLayout();
      ((ISupportInitialize)(this.OkHeaderGroupMain)).EndInit();
      this.OkHeaderGroupMain.ResumeLayout(false);
      ((ISupportInitialize)(this.OkPanelButtonBar)).EndInit();
      this.OkPanelButtonBar.ResumeLayout(false);
      ((ISupportInitialize)(this.OKSplitContainer.Panel1)).EndInit();
      this.OKSplitContainer.Panel1.ResumeLayout(false);
      ((ISupportInitialize)(this.OKSplitContainer.Panel2)).EndInit();
      this.OKSplitContainer.Panel2.ResumeLayout(false);
      this.OKSplitContainer.Panel2.PerformLayout();
      ((ISupportInitialize)(this.OKSplitContainer)).EndInit();
      this.OKSplitContainer.ResumeLayout(false);
      ((ISupportInitialize)(this.DGVMain)).EndInit();
      ((ISupportInitialize)(this.Navigator)).EndInit();
      this.Navigator.ResumeLayout(false);
      ((ISupportInitialize)(this.PageRenner)).EndInit();
      ((ISupportInitialize)(this.PagePenner)).EndInit();
      ((ISupportInitialize)(this.PanelFuss)).EndInit();
      this.PanelFuss.ResumeLayout(false);
      this.PanelFuss.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
#endregion
