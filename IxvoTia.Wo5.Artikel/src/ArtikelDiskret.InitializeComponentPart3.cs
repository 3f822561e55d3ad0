/*
 * Lays out the calculation and supplier panels of the article form, then fills lateBinder1 with
 * named event and property access objects for its controls and data fields. Each value-changed or
 * text-changed event built by the helpers also hands back its property access, which is later
 * added to BindingProperties. Other properties and the trigger events (Shown, Load, grid cell
 * events) are built without such a pair. Names follow "Owner.Property" or "Owner.Event", so the
 * strings passed in become the identifiers the binder sees.
 */
namespace IxvoTia.Wo5.Artikel 
{
    using System;
    using System.Windows.Forms;
    using IxvoTia.OfficeKit.GUIBase.BaseForms;
    using IxvoTia.OfficeKit.Krypton.Toolkit;
    using IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects;

    public sealed partial class ArtikelDiskret : Wo5MaskOnlyInputWindow
    {
        /// <summary>
        /// The out variables declared in the event registrations are reused in BindingProperties,
        /// so the events must be added before the properties that name them.
        /// </summary>
        private void InitializeComponentPart3()
        {
            //
            // HGrpKalkulation
            //
            this.HGrpKalkulation.Panel.Controls.Add(this.FesterAufschlagLbl);
            this.HGrpKalkulation.Panel.Controls.Add(this.MWStWert1);
            this.HGrpKalkulation.Panel.Controls.Add(this.MWSt1Lbl);
            this.HGrpKalkulation.Panel.Controls.Add(this.EK1Lbl);
            this.HGrpKalkulation.Panel.Controls.Add(this.Marge);
            this.HGrpKalkulation.Panel.Controls.Add(this.EK1);
            this.HGrpKalkulation.Panel.Padding = new System.Windows.Forms.Padding(15);
            this.HGrpKalkulation.Size = new System.Drawing.Size(873, 323);
            this.HGrpKalkulation.TabIndex = 0;
            this.HGrpKalkulation.ValuesPrimary.Heading = "Kalkulation";
            this.HGrpKalkulation.ValuesPrimary.Image = null;
            //
            // FesterAufschlagInfoLbl
            //
            this.FesterAufschlagInfoLbl.BackColor = System.Drawing.Color.Transparent;
            this.FesterAufschlagInfoLbl.Location = new System.Drawing.Point(286, 65);
            this.FesterAufschlagInfoLbl.Name = "FesterAufschlagInfoLbl";
            this.FesterAufschlagInfoLbl.Size = new System.Drawing.Size(293, 19);
            this.FesterAufschlagInfoLbl.TabIndex = 7;
            this.FesterAufschlagInfoLbl.Text = "fester Aufschlag Info";
            this.FesterAufschlagInfoLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // BtnVorhandeneErzeugen
            //
            this.BtnVorhandeneErzeugen.ButtonStyle = ButtonStyle.Custom1;
            this.BtnVorhandeneErzeugen.Location = new System.Drawing.Point(640, 155);
            this.BtnVorhandeneErzeugen.Name = "BtnVorhandeneErzeugen";
            this.BtnVorhandeneErzeugen.Size = new System.Drawing.Size(203, 28);
            this.BtnVorhandeneErzeugen.TabIndex = 6;
            this.BtnVorhandeneErzeugen.TabStop = false;
            this.BtnVorhandeneErzeugen.Values.Text = "Vorhandene Preise neu berechnen";
            //
            // BtnAlleErzeugen
            //
            this.BtnAlleErzeugen.ButtonStyle = ButtonStyle.Custom1;
            this.BtnAlleErzeugen.Location = new System.Drawing.Point(640, 121);
            this.BtnAlleErzeugen.Name = "BtnAlleErzeugen";
            this.BtnAlleErzeugen.Size = new System.Drawing.Size(203, 28);
            this.BtnAlleErzeugen.TabIndex = 5;
            this.BtnAlleErzeugen.TabStop = false;
            this.BtnAlleErzeugen.Values.Text = "Alle Preise berechnen bzw. erzeugen";
            //
            // PreisGruppenEdit
            //
            this.PreisGruppenEdit.ButtonStyle = ButtonStyle.Custom1;
            this.PreisGruppenEdit.Location = new System.Drawing.Point(818, 226);
            this.PreisGruppenEdit.Name = "PreisGruppenEdit";
            this.PreisGruppenEdit.Size = new System.Drawing.Size(25, 28);
            this.PreisGruppenEdit.TabIndex = 0;
            this.PreisGruppenEdit.TabStop = false;
            this.PreisGruppenEdit.Values.Text = ". . .";
            //
            // BtnPreiseBerechnen
            //
            this.BtnPreiseBerechnen.ButtonStyle = ButtonStyle.Custom1;
            this.BtnPreiseBerechnen.Location = new System.Drawing.Point(640, 47);
            this.BtnPreiseBerechnen.Name = "BtnPreiseBerechnen";
            this.BtnPreiseBerechnen.PluginStyle = null;
            this.BtnPreiseBerechnen.Size = new System.Drawing.Size(203, 28);
            this.BtnPreiseBerechnen.TabIndex = 0;
            this.BtnPreiseBerechnen.TabStop = false;
            this.BtnPreiseBerechnen.Values.Text = "Preise neue berechnen";
            //
            // KalkulationInfoLbl
            //
            this.KalkulationInfoLbl.BackColor = System.Drawing.Color.Transparent;
            this.KalkulationInfoLbl.Location = new System.Drawing.Point(151, 5);
            this.KalkulationInfoLbl.Name = "KalkulationInfoLbl";
            this.KalkulationInfoLbl.Size = new System.Drawing.Size(713, 19);
            this.KalkulationInfoLbl.TabIndex = 0;
            this.KalkulationInfoLbl.Text = "(Preise, Marge, %-Stufungen und Nachkommastellen werden zu diesem Artikel gespeichert)";
            this.KalkulationInfoLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // BtnStandardPreisStufenEinlesen
            //
            this.BtnStandardPreisStufenEinlesen.ButtonStyle = ButtonStyle.Custom1;
            this.BtnStandardPreisStufenEinlesen.Location = new System.Drawing.Point(640, 226);
            this.BtnStandardPreisStufenEinlesen.Name = "BtnStandardPreisStufenEinlesen";
            this.BtnStandardPreisStufenEinlesen.Size = new System.Drawing.Size(172, 28);
            this.BtnStandardPreisStufenEinlesen.TabIndex = 0;
            this.BtnStandardPreisStufenEinlesen.TabStop = false;
            this.BtnStandardPreisStufenEinlesen.Values.Text = "Standard %-Stufen einlesen";
            this.BtnStandardPreisStufenEinlesen.Click += new System.EventHandler(this.BtnStandardPreisStufenEinlesen_Click);
            //
            // DecimalplacesLbl
            //
            this.DecimalplacesLbl.BackColor = System.Drawing.Color.Transparent;
            this.DecimalplacesLbl.Location = new System.Drawing.Point(15, 263);
            this.DecimalplacesLbl.Name = "DecimalplacesLbl";
            this.DecimalplacesLbl.Size = new System.Drawing.Size(130, 19);
            this.DecimalplacesLbl.TabIndex = 0;
            this.DecimalplacesLbl.Text = "Nachkommastellen:";
            this.DecimalplacesLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // KalkulationLbl
            //
            this.KalkulationLbl.BackColor = System.Drawing.Color.Transparent;
            this.KalkulationLbl.Location = new System.Drawing.Point(148, 97);
            this.KalkulationLbl.Name = "KalkulationLbl";
            this.KalkulationLbl.Size = new System.Drawing.Size(690, 19);
            this.KalkulationLbl.TabIndex = 0;
            this.KalkulationLbl.Text = "-> (Einkaufspreis + fester Aufschlag) * (% der jeweiligen Preisgruppe / 100) = Netto der jeweiligen Preisgruppe";
            this.KalkulationLbl.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // GroupKalkulation
            //
            this.GroupKalkulation.GroupBorderStyle = PaletteBorderStyle.ControlCustom1;
            this.GroupKalkulation.Location = new System.Drawing.Point(150, 121);
            this.GroupKalkulation.Name = "GroupKalkulation";
            this.GroupKalkulation.Panel.Controls.Add(this.DGVKalkulation);
            this.GroupKalkulation.Size = new System.Drawing.Size(483, 134);
            this.GroupKalkulation.TabIndex = 0;
            //
            // FesterAufschlagLbl
            //
            this.FesterAufschlagLbl.BackColor = System.Drawing.Color.Transparent;
            this.FesterAufschlagLbl.Location = new System.Drawing.Point(15, 66);
            this.FesterAufschlagLbl.Name = "FesterAufschlagLbl";
            this.FesterAufschlagLbl.Size = new System.Drawing.Size(130, 19);
            this.FesterAufschlagLbl.TabIndex = 0;
            this.FesterAufschlagLbl.Text = "fester Aufschlag:";
            this.FesterAufschlagLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // MWSt1Lbl
            //
            this.MWSt1Lbl.BackColor = System.Drawing.Color.Transparent;
            this.MWSt1Lbl.Location = new System.Drawing.Point(291, 41);
            this.MWSt1Lbl.Name = "MWSt1Lbl";
            this.MWSt1Lbl.Size = new System.Drawing.Size(58, 19);
            this.MWSt1Lbl.TabIndex = 0;
            this.MWSt1Lbl.Text = "MWSt:";
            this.MWSt1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // EK1Lbl
            //
            this.EK1Lbl.BackColor = System.Drawing.Color.Transparent;
            this.EK1Lbl.Location = new System.Drawing.Point(12, 41);
            this.EK1Lbl.Name = "EK1Lbl";
            this.EK1Lbl.Size = new System.Drawing.Size(133, 19);
            this.EK1Lbl.TabIndex = 0;
            this.EK1Lbl.Text = "Einkaufspreis-EK (netto):";
            this.EK1Lbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // HGrpLieferant
            //
            this.HGrpLieferant.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.HGrpLieferant.HeaderVisibleSecondary = false;
            this.HGrpLieferant.Location = new System.Drawing.Point(15, 354);
            this.HGrpLieferant.Name = "HGrpLieferant";
            this.HGrpLieferant.Panel.Controls.Add(this.ArtikelnummerBeiLieferantLbl);
            this.HGrpLieferant.Panel.Controls.Add(this.ArtikelnummerBeiLieferant);
            this.HGrpLieferant.Panel.Controls.Add(this.Lieferant);
            this.HGrpLieferant.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 10, 15);
            this.HGrpLieferant.Size = new System.Drawing.Size(487, 213);
            this.HGrpLieferant.TabIndex = 0;
            this.HGrpLieferant.ValuesPrimary.Heading = "Lieferant";
            this.HGrpLieferant.ValuesPrimary.Image = null;
            //
            // lateBinder1
            //
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Einheit, "Einheit", "DisplayMember", out GUIPropertyAccess einheitDisplayMember));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Einheit, "Einheit", "SelectedIndex", out GUIPropertyAccess einheitSelectedIndex));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Einheit, "Einheit", "DataSource", out GUIPropertyAccess einheitDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt, "MWSt", "DisplayMember", out GUIPropertyAccess mwstDisplayMember));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt, "MWSt", "SelectedIndex", out GUIPropertyAccess mwstSelectedIndex));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt, "MWSt", "DataSource", out GUIPropertyAccess mwstDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lagerort, "Lagerort", "DisplayMember", out GUIPropertyAccess lagerortDisplayMember));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lagerort, "Lagerort", "SelectedIndex", out GUIPropertyAccess lagerortSelectedIndex));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lagerort, "Lagerort", "DataSource", out GUIPropertyAccess lagerortDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt1, "MWSt1", "DisplayMember", out GUIPropertyAccess mwst1DisplayMember));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt1, "MWSt1", "SelectedIndex", out GUIPropertyAccess mwst1SelectedIndex));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.MWSt1, "MWSt1", "DataSource", out GUIPropertyAccess mwst1DataSource));
            this.lateBinder1.BindingEvents.Add(CreateEvent(this, "ArtikelDiskret", "Shown", EventAccessCategory.TriggerAction));
            this.lateBinder1.BindingEvents.Add(CreateEvent(this, "ArtikelDiskret", "Load", EventAccessCategory.TriggerAction));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.BestandDetailsToControlBinder, "BestandDetailsToControlBinder", "DataSource", out GUIPropertyAccess bestandDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.BestandDetailsToControlBinder, "BestandDetailsToControlBinder", "Filter", out GUIPropertyAccess bestandFilter));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Bestand, "DB_Bestand", "ValueObject", out GUIPropertyAccess dbBestandValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_LagerOrt, "DB_LagerOrt", "ValueObject", out GUIPropertyAccess dbLagerOrtValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_LagerOrt, "DB_LagerOrt", "ParentData", out GUIPropertyAccess dbLagerOrtParentData));
            this.lateBinder1.BindingEvents.Add(CreateEvent(this.BestandDetailsToControlBinder, "BestandDetailsToControlBinder", "FilteredSourceChanged", EventAccessCategory.TriggerAction));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lagerort, "Lagerort", "ValueMember", out GUIPropertyAccess lagerortValueMember));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lagerort, "Lagerort", "SelectedValue", out GUIPropertyAccess lagerortSelectedValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.VKDetailsToControlBinder, "VKDetailsToControlBinder", "DataSource", out GUIPropertyAccess vkDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.VKDetailsToControlBinder, "VKDetailsToControlBinder", "Filter", out GUIPropertyAccess vkFilter));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_NettoVK1, "DB_NettoVK1", "ValueObject", out GUIPropertyAccess dbNettoVK1Value));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_BruttoVK1, "DB_BruttoVK1", "ValueObject", out GUIPropertyAccess dbBruttoVK1Value));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.EKDetailsToControlBinder, "EKDetailsToControlBinder", "DataSource", out GUIPropertyAccess ekDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.EKDetailsToControlBinder, "EKDetailsToControlBinder", "Filter", out GUIPropertyAccess ekFilter));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_EK, "DB_EK", "ValueObject", out GUIPropertyAccess dbEKValue));
            this.lateBinder1.BindingEvents.Add(CreateEvent(this.DGVKalkulation, "DGVKalkulation", "CellValueNeeded", EventAccessCategory.TriggerAction));
            this.lateBinder1.BindingEvents.Add(CreateEvent(this.DGVKalkulation, "DGVKalkulation", "CellValuePushed", EventAccessCategory.TriggerAction));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Lieferant, "Lieferant", "PersonID", out GUIPropertyAccess lieferantPersonID));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Marge, "DB_Marge", "ValueObject", out GUIPropertyAccess dbMargeValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_NummerDort, "DB_NummerDort", "ValueObject", out GUIPropertyAccess dbNummerDortValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.ArtikelZusätzeToControlBinder, "ArtikelZusätzeToControlBinder", "Filter", out GUIPropertyAccess zusaetzeFilter));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.ArtikelZusätzeToControlBinder, "ArtikelZusätzeToControlBinder", "DataSource", out GUIPropertyAccess zusaetzeDataSource));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_MatchCode, "DB_MatchCode", "ValueObject", out GUIPropertyAccess dbMatchCodeValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_EANCode, "DB_EANCode", "ValueObject", out GUIPropertyAccess dbEANCodeValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Gewicht, "DB_Gewicht", "ValueObject", out GUIPropertyAccess dbGewichtValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Breite, "DB_Breite", "ValueObject", out GUIPropertyAccess dbBreiteValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Hoehe, "DB_Hoehe", "ValueObject", out GUIPropertyAccess dbHoeheValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_Tiefe, "DB_Tiefe", "ValueObject", out GUIPropertyAccess dbTiefeValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.NettoVK1, "NettoVK1", "ValueText", out GUIPropertyAccess nettoVK1Text));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.BruttoVK1, "BruttoVK1", "ValueText", out GUIPropertyAccess bruttoVK1Text));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.EK, "EK", "ValueText", out GUIPropertyAccess ekText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.EK1, "EK1", "ValueText", out GUIPropertyAccess ek1Text));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Marge, "Marge", "ValueText", out GUIPropertyAccess margeText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.Artikelnummer, "Artikelnummer", out ControlText_GUIPA artikelnummerText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.Bezeichnung, "Bezeichnung", out ControlText_GUIPA bezeichnungText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.Matchcode, "Matchcode", out ControlText_GUIPA matchcodeText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.EANCode, "EANCode", out ControlText_GUIPA eanCodeText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.MWStWert, "MWStWert", out ControlText_GUIPA mwstWertText));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.MWStWert1, "MWStWert1", out ControlText_GUIPA mwstWert1Text));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Decimalplaces, "Decimalplaces", "Value", out GUIPropertyAccess decimalplacesValue));
            this.lateBinder1.BindingEvents.Add(CreateTextChangedEvent(this.ArtikelnummerBeiLieferant, "ArtikelnummerBeiLieferant", out ControlText_GUIPA artikelnummerBeiLieferantText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DB_LieferantID, "DB_LieferantID", "ValueObject", out GUIPropertyAccess dbLieferantIDValue));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Gewicht, "Gewicht", "ValueText", out GUIPropertyAccess gewichtText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Breite, "Breite", "ValueText", out GUIPropertyAccess breiteText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Tiefe, "Tiefe", "ValueText", out GUIPropertyAccess tiefeText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.Hoehe, "Hoehe", "ValueText", out GUIPropertyAccess hoeheText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.BestandFrei, "BestandFrei", "ValueText", out GUIPropertyAccess bestandFreiText));
            this.lateBinder1.BindingEvents.Add(CreateValueChangedEvent(this.DGVKalkulation, "DGVKalkulation", "DataSource", out GUIPropertyAccess dgvKalkulationDataSource));
            //
            // lateBinder1.BindingProperties
            //
            this.lateBinder1.BindingProperties.Add(artikelnummerText);
            this.lateBinder1.BindingProperties.Add(bezeichnungText);
            this.lateBinder1.BindingProperties.Add(einheitDisplayMember);
            this.lateBinder1.BindingProperties.Add(einheitSelectedIndex);
            this.lateBinder1.BindingProperties.Add(einheitDataSource);
            this.lateBinder1.BindingProperties.Add(mwstDisplayMember);
            this.lateBinder1.BindingProperties.Add(mwstSelectedIndex);
            this.lateBinder1.BindingProperties.Add(mwstDataSource);
            this.lateBinder1.BindingProperties.Add(lagerortDisplayMember);
            this.lateBinder1.BindingProperties.Add(lagerortValueMember);
            this.lateBinder1.BindingProperties.Add(lagerortSelectedIndex);
            this.lateBinder1.BindingProperties.Add(lagerortSelectedValue);
            this.lateBinder1.BindingProperties.Add(lagerortDataSource);
            this.lateBinder1.BindingProperties.Add(matchcodeText);
            this.lateBinder1.BindingProperties.Add(eanCodeText);
            this.lateBinder1.BindingProperties.Add(mwst1DisplayMember);
            this.lateBinder1.BindingProperties.Add(mwst1SelectedIndex);
            this.lateBinder1.BindingProperties.Add(mwst1DataSource);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.Gruppen, "Gruppen", "ResultDataSource"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.Gruppen, "Gruppen", "DisplayMember"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.Gruppen, "Gruppen", "CommonMember"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.Gruppen, "Gruppen", "Filter"));
            this.lateBinder1.BindingProperties.Add(dgvKalkulationDataSource);
            this.lateBinder1.BindingProperties.Add(bestandDataSource);
            this.lateBinder1.BindingProperties.Add(bestandFilter);
            this.lateBinder1.BindingProperties.Add(dbBestandValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Bestand, "DB_Bestand", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Bestand, "DB_Bestand", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbLagerOrtValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_LagerOrt, "DB_LagerOrt", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_LagerOrt, "DB_LagerOrt", "ParentFilter"));
            this.lateBinder1.BindingProperties.Add(dbLagerOrtParentData);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_LagerOrt, "DB_LagerOrt", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(vkDataSource);
            this.lateBinder1.BindingProperties.Add(vkFilter);
            this.lateBinder1.BindingProperties.Add(dbNettoVK1Value);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_NettoVK1, "DB_NettoVK1", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_NettoVK1, "DB_NettoVK1", "NullValue"));
            this.lateBinder1.BindingProperties.Add(dbBruttoVK1Value);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_BruttoVK1, "DB_BruttoVK1", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_BruttoVK1, "DB_BruttoVK1", "NullValue"));
            this.lateBinder1.BindingProperties.Add(ekDataSource);
            this.lateBinder1.BindingProperties.Add(ekFilter);
            this.lateBinder1.BindingProperties.Add(dbEKValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_EK, "DB_EK", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_EK, "DB_EK", "NullValue"));
            this.lateBinder1.BindingProperties.Add(mwstWertText);
            this.lateBinder1.BindingProperties.Add(mwstWert1Text);
            this.lateBinder1.BindingProperties.Add(lieferantPersonID);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Marge, "DB_Marge", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbMargeValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Marge, "DB_Marge", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_NummerDort, "DB_NummerDort", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbNummerDortValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_NummerDort, "DB_NummerDort", "NullValue"));
            this.lateBinder1.BindingProperties.Add(zusaetzeFilter);
            this.lateBinder1.BindingProperties.Add(zusaetzeDataSource);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_MatchCode, "DB_MatchCode", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbMatchCodeValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_MatchCode, "DB_MatchCode", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_EANCode, "DB_EANCode", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbEANCodeValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_EANCode, "DB_EANCode", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Gewicht, "DB_Gewicht", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbGewichtValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Gewicht, "DB_Gewicht", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Breite, "DB_Breite", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbBreiteValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Breite, "DB_Breite", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Hoehe, "DB_Hoehe", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbHoeheValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Hoehe, "DB_Hoehe", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Tiefe, "DB_Tiefe", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(dbTiefeValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_Tiefe, "DB_Tiefe", "NullValue"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.FixedSizeBindingList_PreisGruppe, "FixedSizeBindingList_PreisGruppe", "DataSource"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.FixedSizeBindingList_PreisGruppe, "FixedSizeBindingList_PreisGruppe", "ListSource"));
            this.lateBinder1.BindingProperties.Add(nettoVK1Text);
            this.lateBinder1.BindingProperties.Add(bruttoVK1Text);
            this.lateBinder1.BindingProperties.Add(ekText);
            this.lateBinder1.BindingProperties.Add(ek1Text);
            this.lateBinder1.BindingProperties.Add(margeText);
            this.lateBinder1.BindingProperties.Add(decimalplacesValue);
            this.lateBinder1.BindingProperties.Add(artikelnummerBeiLieferantText);
            this.lateBinder1.BindingProperties.Add(dbLieferantIDValue);
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_LieferantID, "DB_LieferantID", "ColumnName"));
            this.lateBinder1.BindingProperties.Add(CreatePropertyAccess(this.DB_LieferantID, "DB_LieferantID", "NullValue"));
            this.lateBinder1.BindingProperties.Add(gewichtText);
            this.lateBinder1.BindingProperties.Add(breiteText);
            this.lateBinder1.BindingProperties.Add(tiefeText);
            this.lateBinder1.BindingProperties.Add(hoeheText);
            this.lateBinder1.BindingProperties.Add(bestandFreiText);
        }

        /// <summary>
        /// ownerName only feeds Name; Owner holds the real object. Example: (DB_EK, "DB_EK",
        /// "ColumnName") yields the name "DB_EK.ColumnName".
        /// </summary>
        private static GUIPropertyAccess CreatePropertyAccess(System.ComponentModel.Component owner, string ownerName, string property)
        {
            GUIPropertyAccess propertyAccess = new GUIPropertyAccess();
            propertyAccess.Name = ownerName + "." + property;
            propertyAccess.Owner = owner;
            propertyAccess.Property = property;
            return propertyAccess;
        }

        /// <summary>
        /// The out property access is the same instance set as the event's parent, and it must
        /// still be added to BindingProperties separately. Example: (Marge, "Marge", "ValueText")
        /// yields "Marge.ValueText.ValueChanged".
        /// </summary>
        private static GUIEventAccess CreateValueChangedEvent(System.ComponentModel.Component owner, string ownerName, string property, out GUIPropertyAccess propertyAccess)
        {
            GUIEventAccess eventAccess = new GUIEventAccess();
            // Value-changed events get ProvideValue, while the calls to CreateEvent in this form
            // pass TriggerAction.
            eventAccess.EventCategory = EventAccessCategory.ProvideValue;
            eventAccess.Name = ownerName + "." + property + ".ValueChanged";
            eventAccess.Owner = owner;
            // Built through CreatePropertyAccess, so the property access name equals the event
            // name without the ".ValueChanged" suffix.
            propertyAccess = CreatePropertyAccess(owner, ownerName, property);
            eventAccess.ParentPropertyAccess = propertyAccess;
            return eventAccess;
        }

        /// <summary>
        /// The text variant sets no Property and fixes the name to the Text property. Example:
        /// "Matchcode" yields "Matchcode.Text" and "Matchcode.Text.ValueChanged".
        /// </summary>
        private static ControlText_GUIEA CreateTextChangedEvent(System.ComponentModel.Component owner, string ownerName, out ControlText_GUIPA propertyAccess)
        {
            ControlText_GUIEA eventAccess = new ControlText_GUIEA();
            eventAccess.EventCategory = EventAccessCategory.ProvideValue;
            eventAccess.Name = ownerName + ".Text.ValueChanged";
            eventAccess.Owner = owner;
            propertyAccess = new ControlText_GUIPA();
            propertyAccess.Name = ownerName + ".Text";
            propertyAccess.Owner = owner;
            eventAccess.ParentPropertyAccess = propertyAccess;
            return eventAccess;
        }

        /// <summary>
        /// Unlike the value-changed helpers, this sets Event and links no property access.
        /// </summary>
        private static GUIEventAccess CreateEvent(System.ComponentModel.Component owner, string ownerName, string eventName, EventAccessCategory category)
        {
            GUIEventAccess eventAccess = new GUIEventAccess();
            eventAccess.Event = eventName;
            eventAccess.EventCategory = category;
            // Example: (this, "ArtikelDiskret", "Load", ...) yields "ArtikelDiskret.Load".
            eventAccess.Name = ownerName + "." + eventName;
            eventAccess.Owner = owner;
            return eventAccess;
        }
    }
}
