using IxvoTia.OfficeKit.Business;
using IxvoTia.OfficeKit.GUIBase.BaseForms;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using static IxvoTia.OfficeKit.Shared.DataBaseSearch;
using static IxvoTia.OfficeKit.UserAccessRights;
using IxvoTia.Wo5.Constants;
using IxvoTia.Wo5.GUITools;
using IxvoTia.Wo5.Korrespondenz.Properties;

using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxvoTia.Wo5.Korrespondenz
{
    public sealed partial class KorrespondenzDiskret : Wo5MaskOnlyInputWindow
    {
        #region [ private ]


        /// <summary>
        /// Designer-generated layout and late-binding setup; the controls used in the binder and
        /// search definitions must be created before they are referenced, so keep statement order
        /// intact.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess10 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess11 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess12 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess13 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess14 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess8 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess15 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess9 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess16 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess10 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess17 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess11 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess18 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess12 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA1 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA2 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA3 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA4 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA5 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA6 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA7 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA8 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA8 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA9 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA9 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA10 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA10 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA11 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA11 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA12 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA12 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA13 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA13 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA14 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA14 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA15 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA15 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA16 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA16 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA17 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA17 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA18 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA18 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA19 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA19 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA20 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA20 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA controlText_GUIEA21 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIEA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA21 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess41 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess33 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess42 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess34 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess43 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess35 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess44 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess36 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess45 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess37 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess guiEventAccess46 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIEventAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess38 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess39 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess40 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess41 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess42 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess43 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess44 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess45 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess46 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess47 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess48 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess49 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA controlText_GUIPA22 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.ControlText_GUIPA();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess50 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess51 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess guiPropertyAccess52 = new IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.GUIPropertyAccess();
            this.Kunde = new IxvoTia.Wo5.GUITools.OKMaskSearch();
            this.Datum = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.DB_PNr = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.KorrespondenzZusatzToControl = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_Anlage = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Bitte = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.Editor = new IxvoTia.Wo5.GUITools.OKRichTextEditorLight();
            this.KorrespondenzZusaetzeToControlBinder = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder();
            this.DB_Fax = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_Email = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.DB_DatumVersand = new IxvoTia.OfficeKit.Business.OKDetailBusinessObjectToControlBinder.DetailBinding();
            this.Betreff = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Anrede = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.CreateAnrede = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny();
            this.Anlage = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.Bitte = new IxvoTia.Wo5.GUITools.OKTextboxLight();
            this.DatumVersand = new IxvoTia.Wo5.GUITools.OKDateBox();
            this.Original = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.SplitContainer = new IxvoTia.Wo5.GUITools.OKSplitContainer();
            this.HGrpSchriftverkehrSuchen = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.dummy = new IxvoTia.Wo5.GUITools.OKTextbox();
            this.AlleBriefeSuchen = new IxvoTia.Wo5.GUITools.OKButton();
            this.LetzterInhalt = new IxvoTia.Wo5.GUITools.OKButton();
            this.AnEmpfaenger = new IxvoTia.Wo5.GUITools.OKButton();
            this.LetzterAnEmpfaenger = new IxvoTia.Wo5.GUITools.OKButton();
            this.StandardbriefSuchen = new IxvoTia.Wo5.GUITools.OKButton();
            this.HGrpKunde = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.BtnSpcClearPerson = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this.CmdClearPerson = new IxvoTia.Wo5.GUITools.OKCommand();
            this.BtnSpcBewertung = new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecHeaderGroup();
            this.HGrpDokument = new IxvoTia.Wo5.GUITools.OKHeaderGroupForMask();
            this.BtnSignaturSplit = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.SplitContainerEditor = new IxvoTia.Wo5.GUITools.OKSplitContainer();
            this.MitDerBitteUmLbl = new System.Windows.Forms.Label();
            this.AlsAnlageLbl = new System.Windows.Forms.Label();
            this.MitBitteExtra = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Anruf = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Erledigung = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Stellungnahme = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Kenntnisnahme = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Zusendung = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Ruecksprache = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.AnlageExtra = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.CD = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Kopie = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Muster = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Prospekt = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.Zeichnung = new IxvoTia.Wo5.GUITools.OKCheckBox();
            this.DivMitDerBitteUm = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.DivAlsAnlage = new IxvoTia.Wo5.GUITools.OKBorderEdge();
            this.BtnAnhangHinzufügen = new IxvoTia.Wo5.GUITools.OKButton();
            this.AnhaengeGrp = new IxvoTia.Wo5.GUITools.OKGroup();
            this.Anhaenge = new System.Windows.Forms.FlowLayoutPanel();
            this.AttachmentButtonTemplate = new IxvoTia.Wo5.GUITools.OKSplitButton();
            this.AttachmentItemSaveAs = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.AttachmentItemDelete = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.AttachmentItemOpen = new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItem();
            this.AnhangLbl = new System.Windows.Forms.Label();
            this.DateLbl = new System.Windows.Forms.Label();
            this.AnredeLbl = new System.Windows.Forms.Label();
            this.BetreffLbl = new System.Windows.Forms.Label();
            this.lateBinder1 = new IxvoTia.OfficeKit.Business.LateBinder();
            this.DataBaseSearch_Korrespondenz = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.searchTrigger_LetzterAnEmpfaenger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.searchTrigger_AnEmpfaenger = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.searchTrigger_LetzterInhalt = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.searchTrigger_AllCorrespondence = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.SearchDataSetDefinition_KorrespondenzFull = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.SearchDataSetDefinition_KorrespondenzTop = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.okSearchDataSetDefinition_KorrespondenzFast = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.DataBaseSearch_Templates = new IxvoTia.Wo5.GUITools.OKDataBaseSearch();
            this.searchTrigger_Standardbrief = new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger_Click();
            this.okSearchDataSetDefinition_Standardbrief = new IxvoTia.Wo5.GUITools.OKSearchDataSetDefinition_PluginOwned();
            this.ownedSearchDefinitionExtender1 = new IxvoTia.Wo5.GUIBase.Helpers.OwnedSearchDefinitionExtender(this.components);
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
            ((System.ComponentModel.ISupportInitialize)(this.Kunde)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel1)).BeginInit();
            this.SplitContainer.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel2)).BeginInit();
            this.SplitContainer.Panel2.SuspendLayout();
            this.SplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpSchriftverkehrSuchen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpSchriftverkehrSuchen.Panel)).BeginInit();
            this.HGrpSchriftverkehrSuchen.Panel.SuspendLayout();
            this.HGrpSchriftverkehrSuchen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKunde)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKunde.Panel)).BeginInit();
            this.HGrpKunde.Panel.SuspendLayout();
            this.HGrpKunde.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpDokument)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpDokument.Panel)).BeginInit();
            this.HGrpDokument.Panel.SuspendLayout();
            this.HGrpDokument.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor.Panel1)).BeginInit();
            this.SplitContainerEditor.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor.Panel2)).BeginInit();
            this.SplitContainerEditor.Panel2.SuspendLayout();
            this.SplitContainerEditor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AnhaengeGrp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AnhaengeGrp.Panel)).BeginInit();
            this.AnhaengeGrp.Panel.SuspendLayout();
            this.AnhaengeGrp.SuspendLayout();
            this.Anhaenge.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Korrespondenz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Templates)).BeginInit();
            this.SuspendLayout();
            // 
            // OkNavigatorContent
            // 
            this.OkNavigatorContent.Bar.BarFirstItemInset = 5;
            this.OkNavigatorContent.Bar.ItemMinimumSize = new System.Drawing.Size(20, 33);
            this.OkNavigatorContent.Bar.TabBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabBorderStyle.SquareEqualSmall;
            this.OkNavigatorContent.Bar.TabStyle = IxvoTia.OfficeKit.Krypton.Toolkit.TabStyle.Dock;
            this.OkNavigatorContent.Button.ButtonDisplayLogic = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplayLogic.None;
            this.OkNavigatorContent.Button.CloseButtonAction = IxvoTia.OfficeKit.Krypton.Navigator.CloseButtonAction.None;
            this.OkNavigatorContent.Button.CloseButtonDisplay = IxvoTia.OfficeKit.Krypton.Navigator.ButtonDisplay.Logic;
            this.OkNavigatorContent.Group.GroupBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.FormCustom1;
            this.OkNavigatorContent.Group.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormCustom1;
            this.OkNavigatorContent.Size = new System.Drawing.Size(903, 1116);
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.Top;
            this.OkNavigatorContent.StateCommon.HeaderGroup.Border.Width = 1;
            // 
            // OkNavigatorControllerContent
            // 
            this.OkNavigatorControllerContent.Location = new System.Drawing.Point(0, 1123);
            this.OkNavigatorControllerContent.Size = new System.Drawing.Size(906, 1);
            // 
            // OkPanelContent
            // 
            this.OkPanelContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.OkPanelContent.Controls.Add(this.SplitContainer);
            this.OkPanelContent.Location = new System.Drawing.Point(0, 0);
            this.OkPanelContent.Size = new System.Drawing.Size(893, 642);
            // 
            // Wo5StatusBarMain
            // 
            this.Wo5StatusBarMain.Location = new System.Drawing.Point(0, 705);
            // 
            // OkHeaderGroupMain
            // 
            this.OkHeaderGroupMain.Size = new System.Drawing.Size(1008, 681);
            this.OkHeaderGroupMain.StateCommon.Back.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.OkHeaderGroupMain.StateCommon.Back.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Border.Width = 1;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.Color1 = System.Drawing.Color.WhiteSmoke;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.LongText.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.Solid;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.Padding = new System.Windows.Forms.Padding(-1, 7, -1, 5);
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Color1 = System.Drawing.Color.White;
            this.OkHeaderGroupMain.StateCommon.HeaderPrimary.Content.ShortText.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F);
            this.OkHeaderGroupMain.StateNormal.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.StateNormal.HeaderPrimary.Border.DrawBorders = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteDrawBorders.None;
            this.OkHeaderGroupMain.ValuesPrimary.Description = "12.02.2008";
            this.OkHeaderGroupMain.ValuesPrimary.Heading = "... PluginTitle";
            this.OkHeaderGroupMain.ValuesPrimary.Image = null;
            this.OkHeaderGroupMain.ValuesSecondary.Heading = "";
            // 
            // OkBorderEdgeButtonBar
            // 
            this.OkBorderEdgeButtonBar.Location = new System.Drawing.Point(897, 0);
            this.OkBorderEdgeButtonBar.Size = new System.Drawing.Size(1, 642);
            // 
            // OkPanelButtonBar
            // 
            this.OkPanelButtonBar.Location = new System.Drawing.Point(898, 0);
            this.OkPanelButtonBar.Size = new System.Drawing.Size(110, 642);
            // 
            // OkButtonSortSplit
            // 
            this.OkButtonSortSplit.Values.ExtraText = "Sortieren";
            this.OkButtonSortSplit.Values.Text = "";
            // 
            // OkButtonSendSplit
            // 
            this.OkButtonSendSplit.Splitter = false;
            this.OkButtonSendSplit.Values.ExtraText = "Senden";
            this.OkButtonSendSplit.Values.Text = "";
            // 
            // OkButtonExport
            // 
            this.OkButtonExport.Values.ExtraText = "Exportieren";
            this.OkButtonExport.Values.Text = "";
            // 
            // OkButtonCancel
            // 
            this.OkButtonCancel.Values.ExtraText = "Abbrechen";
            this.OkButtonCancel.Values.Text = "";
            // 
            // OkButtonOK
            // 
            this.OkButtonOK.Values.ExtraText = "OK";
            this.OkButtonOK.Values.Text = "";
            // 
            // OkButtonOKSplit
            // 
            this.OkButtonOKSplit.Values.ExtraText = "OK";
            this.OkButtonOKSplit.Values.Text = "";
            // 
            // OkButtonSettings
            // 
            this.OkButtonSettings.Values.ExtraText = "Einstellungen";
            this.OkButtonSettings.Values.Text = "";
            // 
            // OkButtonFilterSplit
            // 
            this.OkButtonFilterSplit.Values.ExtraText = "Filtern";
            this.OkButtonFilterSplit.Values.Text = "";
            // 
            // OkButtonPrintSplit
            // 
            this.OkButtonPrintSplit.Values.ExtraText = "Drucken";
            this.OkButtonPrintSplit.Values.Text = "";
            // 
            // OkButtonNewSplit
            // 
            this.OkButtonNewSplit.Values.ExtraText = "Neu";
            this.OkButtonNewSplit.Values.Text = "";
            // 
            // OkButtonPrint
            // 
            this.OkButtonPrint.Values.ExtraText = "Drucken";
            this.OkButtonPrint.Values.Text = "";
            // 
            // OkButtonDelete
            // 
            this.OkButtonDelete.Values.ExtraText = "Löschen";
            this.OkButtonDelete.Values.Text = "";
            // 
            // OkButtonEdit
            // 
            this.OkButtonEdit.Values.ExtraText = "Bearbeiten";
            this.OkButtonEdit.Values.Text = "";
            // 
            // OkButtonNew
            // 
            this.OkButtonNew.Values.ExtraText = "Neu";
            this.OkButtonNew.Values.Text = "";
            // 
            // OkButtonClose
            // 
            this.OkButtonClose.Values.ExtraText = "Schließen";
            this.OkButtonClose.Values.Text = "";
            // 
            // Kunde
            // 
            this.Kunde.AnredeInKorrespondenz = null;
            this.Kunde.Bemerkung = null;
            this.Kunde.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Kunde.Location = new System.Drawing.Point(15, 15);
            this.Kunde.ManualInput = false;
            this.Kunde.Name = "Kunde";
            this.Kunde.OrientationMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Orientation.vertical;
            this.Kunde.PCS = null;
            this.Kunde.PersonBewertung_FixedChoiceID = 0;
            this.Kunde.PersonID = 0;
            this.Kunde.PersonPreisGruppe_FixedChoiceID = 0;
            this.Kunde.SearchMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Search.All;
            this.Kunde.ShowMode = IxvoTia.Wo5.GUITools.OKMaskSearch.Mode.search_editable_with_editbutton;
            this.Kunde.Size = new System.Drawing.Size(455, 100);
            this.Kunde.SuchNotiz = null;
            this.Kunde.TabIndex = 0;
            this.Kunde.UnsereNummerdort = null;
            this.Kunde.ViewMode = IxvoTia.Wo5.GUITools.OKMaskSearch.View.All;
            this.Kunde.ZahlungsverkehrKontoID = 0;
            this.Kunde.PersonBewertung_FixedChoiceIDChanged += new System.EventHandler(this.Kunde_PersonBewertung_FixedChoiceIDChanged);
            this.Kunde.BemerkungChanged += new System.EventHandler(this.Kunde_PersonBewertung_FixedChoiceIDChanged);
            this.Kunde.SuchNotizChanged += new System.EventHandler(this.Kunde_PersonBewertung_FixedChoiceIDChanged);
            // 
            // Datum
            // 
            this.Datum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Datum.Chars_Allowed = "";
            this.Datum.Date = null;
            this.Datum.Location = new System.Drawing.Point(726, 19);
            this.Datum.MarkTextOnEnter = true;
            this.Datum.Name = FieldName_Datum;
            this.Datum.PCS = null;
            this.Datum.ProvidedInfo = "";
            this.Datum.Size = new System.Drawing.Size(119, 23);
            this.Datum.TabIndex = 2;
            this.Datum.TabOnEnterKey = true;
            // 
            // DB_PNr
            // 
            this.DB_PNr.Owner = this.KorrespondenzZusatzToControl;
            // 
            // KorrespondenzZusatzToControl
            // 
            this.KorrespondenzZusatzToControl.ExposedBindingDetails.Add(this.DB_PNr);
            this.KorrespondenzZusatzToControl.ExposedBindingDetails.Add(this.DB_Anlage);
            this.KorrespondenzZusatzToControl.ExposedBindingDetails.Add(this.DB_Bitte);
            // 
            // DB_Anlage
            // 
            this.DB_Anlage.Owner = this.KorrespondenzZusatzToControl;
            // 
            // DB_Bitte
            // 
            this.DB_Bitte.Owner = this.KorrespondenzZusatzToControl;
            // 
            // Editor
            // 
            this.Editor.BackColor_ButtonBar = System.Drawing.Color.LightGray;
            this.Editor.BackColor_Splitter = System.Drawing.Color.Empty;
            this.Editor.BackColor_TLSpellCheck = System.Drawing.Color.FromArgb(((int)(((byte)(237)))), ((int)(((byte)(237)))), ((int)(((byte)(237)))));
            this.Editor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Editor.Location = new System.Drawing.Point(0, 0);
            this.Editor.Name = "Editor";
            this.Editor.Rtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft S" +
    "ans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.RtfExt = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Microsoft S" +
    "ans Serif;}}\r\n\\viewkind4\\uc1\\pard\\f0\\fs17\\par\r\n}\r\n";
            this.Editor.Size = new System.Drawing.Size(830, 186);
            this.Editor.TabIndex = 0;
            this.Editor.TabStop = false;
            // 
            // KorrespondenzZusaetzeToControlBinder
            // 
            this.KorrespondenzZusaetzeToControlBinder.ExposedBindingDetails.Add(this.DB_Fax);
            this.KorrespondenzZusaetzeToControlBinder.ExposedBindingDetails.Add(this.DB_Email);
            this.KorrespondenzZusaetzeToControlBinder.ExposedBindingDetails.Add(this.DB_DatumVersand);
            // 
            // DB_Fax
            // 
            this.DB_Fax.ColumnName = "Fax";
            this.DB_Fax.Owner = this.KorrespondenzZusaetzeToControlBinder;
            // 
            // DB_Email
            // 
            this.DB_Email.ColumnName = "Email";
            this.DB_Email.Owner = this.KorrespondenzZusaetzeToControlBinder;
            // 
            // DB_DatumVersand
            // 
            this.DB_DatumVersand.ColumnName = "DatumVersand";
            this.DB_DatumVersand.Owner = this.KorrespondenzZusaetzeToControlBinder;
            // 
            // Betreff
            // 
            this.Betreff.Chars_Allowed = "";
            this.Betreff.Location = new System.Drawing.Point(152, 18);
            this.Betreff.MarkTextOnEnter = true;
            this.Betreff.Name = "Betreff";
            this.Betreff.PCS = null;
            this.Betreff.ProvidedInfo = "";
            this.Betreff.Size = new System.Drawing.Size(497, 23);
            this.Betreff.TabIndex = 0;
            this.Betreff.TabOnEnterKey = true;
            // 
            // Anrede
            // 
            this.Anrede.AllowButtonSpecToolTips = true;
            this.Anrede.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecAny[] {
            this.CreateAnrede});
            this.Anrede.Chars_Allowed = "";
            this.Anrede.Location = new System.Drawing.Point(152, 44);
            this.Anrede.MarkTextOnEnter = true;
            this.Anrede.Name = "Anrede";
            this.Anrede.PCS = null;
            this.Anrede.ProvidedInfo = "";
            this.Anrede.Size = new System.Drawing.Size(497, 23);
            this.Anrede.TabIndex = 1;
            this.Anrede.TabOnEnterKey = true;
            // 
            // CreateAnrede
            // 
            this.CreateAnrede.ToolTipBody = "Erzeugen Sie sich mit einem Klick\r\ndie Anrede.\r\n\r\nEs werden die Felder:\r\n- Anrede\r" +
    "\n- Titel\r\n- Nachname\r\nverwendet.";
            this.CreateAnrede.ToolTipImage = global::IxvoTia.Wo5.Korrespondenz.Properties.Resources.InfoVista_16;
            this.CreateAnrede.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
            this.CreateAnrede.ToolTipTitle = "Information";
            this.CreateAnrede.Type = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonSpecStyle.DropDown;
            this.CreateAnrede.UniqueName = "1CCCE6118C5440E91CCCE6118C5440E9";
            // 
            // Anlage
            // 
            this.Anlage.Chars_Allowed = "";
            this.Anlage.Location = new System.Drawing.Point(64, 108);
            this.Anlage.MarkTextOnEnter = true;
            this.Anlage.Name = "Anlage";
            this.Anlage.PCS = null;
            this.Anlage.ProvidedInfo = "";
            this.Anlage.Size = new System.Drawing.Size(300, 23);
            this.Anlage.TabIndex = 10;
            this.Anlage.TabOnEnterKey = true;
            // 
            // Bitte
            // 
            this.Bitte.Chars_Allowed = "";
            this.Bitte.Location = new System.Drawing.Point(470, 106);
            this.Bitte.MarkTextOnEnter = true;
            this.Bitte.Name = "Bitte";
            this.Bitte.PCS = null;
            this.Bitte.ProvidedInfo = "";
            this.Bitte.Size = new System.Drawing.Size(299, 23);
            this.Bitte.TabIndex = 18;
            this.Bitte.TabOnEnterKey = true;
            // 
            // DatumVersand
            // 
            this.DatumVersand.Chars_Allowed = "";
            this.DatumVersand.Date = null;
            this.DatumVersand.Location = new System.Drawing.Point(285, 45);
            this.DatumVersand.MarkTextOnEnter = true;
            this.DatumVersand.Name = "DatumVersand";
            this.DatumVersand.PCS = null;
            this.DatumVersand.ProvidedInfo = "";
            this.DatumVersand.Size = new System.Drawing.Size(47, 23);
            this.DatumVersand.TabIndex = 2;
            this.DatumVersand.TabOnEnterKey = true;
            this.DatumVersand.TabStop = false;
            this.DatumVersand.Visible = false;
            // 
            // Original
            // 
            this.Original.Location = new System.Drawing.Point(46, 64);
            this.Original.Name = "Original";
            this.Original.Size = new System.Drawing.Size(67, 20);
            this.Original.TabIndex = 5;
            this.Original.Values.Text = "Original";
            // 
            // SplitContainer
            // 
            this.SplitContainer.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitContainer.IsSplitterFixed = true;
            this.SplitContainer.Location = new System.Drawing.Point(0, 0);
            this.SplitContainer.Name = "SplitContainer";
            this.SplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitContainer.Panel1
            // 
            this.SplitContainer.Panel1.Controls.Add(this.HGrpSchriftverkehrSuchen);
            this.SplitContainer.Panel1.Controls.Add(this.HGrpKunde);
            this.SplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(15);
            this.SplitContainer.Panel1.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonCustom1;
            // 
            // SplitContainer.Panel2
            // 
            this.SplitContainer.Panel2.Controls.Add(this.HGrpDokument);
            this.SplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(15, 0, 15, 15);
            this.SplitContainer.Panel2.PanelBackStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBackStyle.ButtonCustom1;
            this.SplitContainer.Size = new System.Drawing.Size(893, 642);
            this.SplitContainer.SplitterDistance = 212;
            this.SplitContainer.SplitterWidth = 0;
            this.SplitContainer.TabIndex = 0;
            // 
            // HGrpSchriftverkehrSuchen
            // 
            this.HGrpSchriftverkehrSuchen.HeaderVisibleSecondary = false;
            this.HGrpSchriftverkehrSuchen.Location = new System.Drawing.Point(516, 15);
            this.HGrpSchriftverkehrSuchen.Name = "HGrpSchriftverkehrSuchen";
            // 
            // HGrpSchriftverkehrSuchen.Panel
            // 
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.DatumVersand);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.dummy);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.AlleBriefeSuchen);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.LetzterInhalt);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.AnEmpfaenger);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.LetzterAnEmpfaenger);
            this.HGrpSchriftverkehrSuchen.Panel.Controls.Add(this.StandardbriefSuchen);
            this.HGrpSchriftverkehrSuchen.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 20, 15);
            this.HGrpSchriftverkehrSuchen.Size = new System.Drawing.Size(364, 182);
            this.HGrpSchriftverkehrSuchen.TabIndex = 0;
            this.HGrpSchriftverkehrSuchen.ValuesPrimary.Heading = "Schriftverkehr suchen";
            this.HGrpSchriftverkehrSuchen.ValuesPrimary.Image = null;
            // 
            // dummy
            // 
            this.dummy.Chars_Allowed = "";
            this.dummy.Enabled = false;
            this.dummy.Location = new System.Drawing.Point(285, 15);
            this.dummy.MarkTextOnEnter = true;
            this.dummy.Name = "dummy";
            this.dummy.PCS = null;
            this.dummy.ProvidedInfo = "";
            this.dummy.Size = new System.Drawing.Size(47, 23);
            this.dummy.TabIndex = 1;
            this.dummy.TabOnEnterKey = true;
            this.dummy.TabStop = false;
            this.dummy.Text = "dummy";
            this.dummy.Visible = false;
            // 
            // AlleBriefeSuchen
            // 
            this.AlleBriefeSuchen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.AlleBriefeSuchen.Location = new System.Drawing.Point(178, 76);
            this.AlleBriefeSuchen.Name = "AlleBriefeSuchen";
            this.AlleBriefeSuchen.Size = new System.Drawing.Size(154, 28);
            this.AlleBriefeSuchen.TabIndex = 0;
            this.AlleBriefeSuchen.TabStop = false;
            this.AlleBriefeSuchen.Values.Text = "kompletter Schriftverkehr...";
            // 
            // LetzterInhalt
            // 
            this.LetzterInhalt.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.LetzterInhalt.Location = new System.Drawing.Point(178, 109);
            this.LetzterInhalt.Name = "LetzterInhalt";
            this.LetzterInhalt.Size = new System.Drawing.Size(154, 28);
            this.LetzterInhalt.TabIndex = 0;
            this.LetzterInhalt.TabStop = false;
            this.LetzterInhalt.Values.Text = "letzter Inhalt...";
            // 
            // AnEmpfaenger
            // 
            this.AnEmpfaenger.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.AnEmpfaenger.Location = new System.Drawing.Point(18, 76);
            this.AnEmpfaenger.Name = "AnEmpfaenger";
            this.AnEmpfaenger.Size = new System.Drawing.Size(154, 28);
            this.AnEmpfaenger.TabIndex = 0;
            this.AnEmpfaenger.TabStop = false;
            this.AnEmpfaenger.Values.Text = "an Empfänger...";
            // 
            // LetzterAnEmpfaenger
            // 
            this.LetzterAnEmpfaenger.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.LetzterAnEmpfaenger.Location = new System.Drawing.Point(18, 109);
            this.LetzterAnEmpfaenger.Name = "LetzterAnEmpfaenger";
            this.LetzterAnEmpfaenger.Size = new System.Drawing.Size(154, 28);
            this.LetzterAnEmpfaenger.TabIndex = 0;
            this.LetzterAnEmpfaenger.TabStop = false;
            this.LetzterAnEmpfaenger.Values.Text = "letzter an Empfänger...";
            // 
            // StandardbriefSuchen
            // 
            this.StandardbriefSuchen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.StandardbriefSuchen.Location = new System.Drawing.Point(18, 15);
            this.StandardbriefSuchen.Name = "StandardbriefSuchen";
            this.StandardbriefSuchen.Size = new System.Drawing.Size(154, 28);
            this.StandardbriefSuchen.TabIndex = 0;
            this.StandardbriefSuchen.TabStop = false;
            this.StandardbriefSuchen.Values.Text = "Standardbrief...";
            // 
            // HGrpKunde
            // 
            this.HGrpKunde.AllowButtonSpecToolTips = true;
            this.HGrpKunde.ButtonSpecs.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.ButtonSpecHeaderGroup[] {
            this.BtnSpcClearPerson,
            this.BtnSpcBewertung});
            this.HGrpKunde.Dock = System.Windows.Forms.DockStyle.Left;
            this.HGrpKunde.HeaderVisibleSecondary = false;
            this.HGrpKunde.Location = new System.Drawing.Point(15, 15);
            this.HGrpKunde.Name = "HGrpKunde";
            // 
            // HGrpKunde.Panel
            // 
            this.HGrpKunde.Panel.Controls.Add(this.Kunde);
            this.HGrpKunde.Panel.Padding = new System.Windows.Forms.Padding(15);
            this.HGrpKunde.Size = new System.Drawing.Size(487, 182);
            this.HGrpKunde.TabIndex = 0;
            this.HGrpKunde.ValuesPrimary.Heading = "Kunde";
            this.HGrpKunde.ValuesPrimary.Image = null;
            // 
            // BtnSpcClearPerson
            // 
            this.BtnSpcClearPerson.Enabled = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonEnabled.False;
            this.BtnSpcClearPerson.KryptonCommand = this.CmdClearPerson;
            this.BtnSpcClearPerson.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Gallery;
            this.BtnSpcClearPerson.UniqueName = "FC010B2864EE426BFC010B2864EE426B";
            this.BtnSpcClearPerson.Visible = false;
            // 
            // CmdClearPerson
            // 
            this.CmdClearPerson.ActiveForAutomaticMenuGeneration = false;
            this.CmdClearPerson.Enabled = false;
            this.CmdClearPerson.ExtraText = "";
            this.CmdClearPerson.ImageLarge = null;
            this.CmdClearPerson.ImageSmall = null;
            this.CmdClearPerson.ShortcutKeyDisplayString = "";
            this.CmdClearPerson.ShortcutKeys = System.Windows.Forms.Keys.None;
            this.CmdClearPerson.Text = "Adresse leeren";
            this.CmdClearPerson.TextLine1 = "";
            this.CmdClearPerson.TextLine2 = "";
            // 
            // BtnSpcBewertung
            // 
            this.BtnSpcBewertung.Style = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteButtonStyle.Alternate2;
            this.BtnSpcBewertung.ToolTipImage = global::IxvoTia.Wo5.Korrespondenz.Properties.Resources.InfoVista_16;
            this.BtnSpcBewertung.ToolTipStyle = IxvoTia.OfficeKit.Krypton.Toolkit.LabelStyle.ToolTip;
            this.BtnSpcBewertung.ToolTipTitle = "Bemerkungen";
            this.BtnSpcBewertung.UniqueName = "CC9705CA343D4463CC9705CA343D4463";
            // 
            // HGrpDokument
            // 
            this.HGrpDokument.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HGrpDokument.HeaderVisibleSecondary = false;
            this.HGrpDokument.Location = new System.Drawing.Point(15, 0);
            this.HGrpDokument.Name = "HGrpDokument";
            // 
            // HGrpDokument.Panel
            // 
            this.HGrpDokument.Panel.Controls.Add(this.BtnSignaturSplit);
            this.HGrpDokument.Panel.Controls.Add(this.SplitContainerEditor);
            this.HGrpDokument.Panel.Controls.Add(this.BtnAnhangHinzufügen);
            this.HGrpDokument.Panel.Controls.Add(this.AnhaengeGrp);
            this.HGrpDokument.Panel.Controls.Add(this.AnhangLbl);
            this.HGrpDokument.Panel.Controls.Add(this.DateLbl);
            this.HGrpDokument.Panel.Controls.Add(this.Datum);
            this.HGrpDokument.Panel.Controls.Add(this.AnredeLbl);
            this.HGrpDokument.Panel.Controls.Add(this.Anrede);
            this.HGrpDokument.Panel.Controls.Add(this.BetreffLbl);
            this.HGrpDokument.Panel.Controls.Add(this.Betreff);
            this.HGrpDokument.Panel.Padding = new System.Windows.Forms.Padding(15, 15, 20, 15);
            this.HGrpDokument.Size = new System.Drawing.Size(863, 415);
            this.HGrpDokument.TabIndex = 0;
            this.HGrpDokument.ValuesPrimary.Heading = "Dokument";
            this.HGrpDokument.ValuesPrimary.Image = null;
            // 
            // BtnSignaturSplit
            // 
            this.BtnSignaturSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnSignaturSplit.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.BtnSignaturSplit.Location = new System.Drawing.Point(15, 354);
            this.BtnSignaturSplit.Margin = new System.Windows.Forms.Padding(15, 2, 3, 17);
            this.BtnSignaturSplit.Name = "BtnSignaturSplit";
            this.BtnSignaturSplit.PluginStyle = null;
            this.BtnSignaturSplit.Size = new System.Drawing.Size(90, 27);
            this.BtnSignaturSplit.Splitter = false;
            this.BtnSignaturSplit.TabIndex = 0;
            this.BtnSignaturSplit.TabStop = false;
            this.BtnSignaturSplit.Values.Text = "Signatur";
            // 
            // SplitContainerEditor
            // 
            this.SplitContainerEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SplitContainerEditor.Cursor = System.Windows.Forms.Cursors.Default;
            this.SplitContainerEditor.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.SplitContainerEditor.IsSplitterFixed = true;
            this.SplitContainerEditor.Location = new System.Drawing.Point(15, 15);
            this.SplitContainerEditor.Name = "SplitContainerEditor";
            this.SplitContainerEditor.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // SplitContainerEditor.Panel1
            // 
            this.SplitContainerEditor.Panel1.Controls.Add(this.MitDerBitteUmLbl);
            this.SplitContainerEditor.Panel1.Controls.Add(this.AlsAnlageLbl);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Bitte);
            this.SplitContainerEditor.Panel1.Controls.Add(this.MitBitteExtra);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Anruf);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Erledigung);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Stellungnahme);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Kenntnisnahme);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Zusendung);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Ruecksprache);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Anlage);
            this.SplitContainerEditor.Panel1.Controls.Add(this.AnlageExtra);
            this.SplitContainerEditor.Panel1.Controls.Add(this.CD);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Kopie);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Muster);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Original);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Prospekt);
            this.SplitContainerEditor.Panel1.Controls.Add(this.Zeichnung);
            this.SplitContainerEditor.Panel1.Controls.Add(this.DivMitDerBitteUm);
            this.SplitContainerEditor.Panel1.Controls.Add(this.DivAlsAnlage);
            this.SplitContainerEditor.Panel1.StateCommon.Color1 = System.Drawing.Color.WhiteSmoke;
            this.SplitContainerEditor.Panel1.StateCommon.Color2 = System.Drawing.Color.Transparent;
            this.SplitContainerEditor.Panel1.StateCommon.ColorStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteColorStyle.OneNote;
            // 
            // SplitContainerEditor.Panel2
            // 
            this.SplitContainerEditor.Panel2.Controls.Add(this.Editor);
            this.SplitContainerEditor.Size = new System.Drawing.Size(830, 337);
            this.SplitContainerEditor.SplitterDistance = 151;
            this.SplitContainerEditor.SplitterWidth = 0;
            this.SplitContainerEditor.TabIndex = 0;
            // 
            // MitDerBitteUmLbl
            // 
            this.MitDerBitteUmLbl.AutoSize = true;
            this.MitDerBitteUmLbl.BackColor = System.Drawing.Color.Transparent;
            this.MitDerBitteUmLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MitDerBitteUmLbl.Location = new System.Drawing.Point(448, 14);
            this.MitDerBitteUmLbl.Name = "MitDerBitteUmLbl";
            this.MitDerBitteUmLbl.Size = new System.Drawing.Size(100, 13);
            this.MitDerBitteUmLbl.TabIndex = 0;
            this.MitDerBitteUmLbl.Text = "Mit der Bitte um:";
            // 
            // AlsAnlageLbl
            // 
            this.AlsAnlageLbl.AutoSize = true;
            this.AlsAnlageLbl.BackColor = System.Drawing.Color.Transparent;
            this.AlsAnlageLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AlsAnlageLbl.Location = new System.Drawing.Point(43, 14);
            this.AlsAnlageLbl.Name = "AlsAnlageLbl";
            this.AlsAnlageLbl.Size = new System.Drawing.Size(143, 13);
            this.AlsAnlageLbl.TabIndex = 0;
            this.AlsAnlageLbl.Text = "Als Anlage erhalten Sie:";
            // 
            // MitBitteExtra
            // 
            this.MitBitteExtra.Location = new System.Drawing.Point(451, 110);
            this.MitBitteExtra.Name = "MitBitteExtra";
            this.MitBitteExtra.Size = new System.Drawing.Size(19, 13);
            this.MitBitteExtra.TabIndex = 17;
            this.MitBitteExtra.Values.Text = "";
            // 
            // Anruf
            // 
            this.Anruf.Location = new System.Drawing.Point(654, 84);
            this.Anruf.Name = "Anruf";
            this.Anruf.Size = new System.Drawing.Size(54, 20);
            this.Anruf.TabIndex = 16;
            this.Anruf.Values.Text = "Anruf";
            // 
            // Erledigung
            // 
            this.Erledigung.Location = new System.Drawing.Point(451, 84);
            this.Erledigung.Name = "Erledigung";
            this.Erledigung.Size = new System.Drawing.Size(82, 20);
            this.Erledigung.TabIndex = 15;
            this.Erledigung.Values.Text = "Erledigung";
            // 
            // Stellungnahme
            // 
            this.Stellungnahme.Location = new System.Drawing.Point(654, 62);
            this.Stellungnahme.Name = "Stellungnahme";
            this.Stellungnahme.Size = new System.Drawing.Size(105, 20);
            this.Stellungnahme.TabIndex = 14;
            this.Stellungnahme.Values.Text = "Stellungnahme";
            // 
            // Kenntnisnahme
            // 
            this.Kenntnisnahme.Location = new System.Drawing.Point(451, 62);
            this.Kenntnisnahme.Name = "Kenntnisnahme";
            this.Kenntnisnahme.Size = new System.Drawing.Size(108, 20);
            this.Kenntnisnahme.TabIndex = 13;
            this.Kenntnisnahme.Values.Text = "Kenntnisnahme";
            // 
            // Zusendung
            // 
            this.Zusendung.Location = new System.Drawing.Point(654, 40);
            this.Zusendung.Name = "Zusendung";
            this.Zusendung.Size = new System.Drawing.Size(85, 20);
            this.Zusendung.TabIndex = 12;
            this.Zusendung.Values.Text = "Zusendung";
            // 
            // Ruecksprache
            // 
            this.Ruecksprache.Location = new System.Drawing.Point(451, 40);
            this.Ruecksprache.Name = "Ruecksprache";
            this.Ruecksprache.Size = new System.Drawing.Size(92, 20);
            this.Ruecksprache.TabIndex = 11;
            this.Ruecksprache.Values.Text = "Rücksprache";
            // 
            // AnlageExtra
            // 
            this.AnlageExtra.Location = new System.Drawing.Point(46, 112);
            this.AnlageExtra.Name = "AnlageExtra";
            this.AnlageExtra.Size = new System.Drawing.Size(19, 13);
            this.AnlageExtra.TabIndex = 9;
            this.AnlageExtra.Values.Text = "";
            // 
            // CD
            // 
            this.CD.Location = new System.Drawing.Point(249, 86);
            this.CD.Name = "CD";
            this.CD.Size = new System.Drawing.Size(40, 20);
            this.CD.TabIndex = 8;
            this.CD.Values.Text = "CD";
            // 
            // Kopie
            // 
            this.Kopie.Location = new System.Drawing.Point(46, 86);
            this.Kopie.Name = "Kopie";
            this.Kopie.Size = new System.Drawing.Size(55, 20);
            this.Kopie.TabIndex = 7;
            this.Kopie.Values.Text = "Kopie";
            // 
            // Muster
            // 
            this.Muster.Location = new System.Drawing.Point(249, 64);
            this.Muster.Name = "Muster";
            this.Muster.Size = new System.Drawing.Size(62, 20);
            this.Muster.TabIndex = 6;
            this.Muster.Values.Text = "Muster";
            // 
            // Prospekt
            // 
            this.Prospekt.Location = new System.Drawing.Point(249, 42);
            this.Prospekt.Name = "Prospekt";
            this.Prospekt.Size = new System.Drawing.Size(71, 20);
            this.Prospekt.TabIndex = 4;
            this.Prospekt.Values.Text = "Prospekt";
            // 
            // Zeichnung
            // 
            this.Zeichnung.Location = new System.Drawing.Point(46, 42);
            this.Zeichnung.Name = "Zeichnung";
            this.Zeichnung.Size = new System.Drawing.Size(81, 20);
            this.Zeichnung.TabIndex = 3;
            this.Zeichnung.Values.Text = "Zeichnung";
            // 
            // DivMitDerBitteUm
            // 
            this.DivMitDerBitteUm.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DivMitDerBitteUm.AutoSize = false;
            this.DivMitDerBitteUm.Location = new System.Drawing.Point(451, 33);
            this.DivMitDerBitteUm.Name = "DivMitDerBitteUm";
            this.DivMitDerBitteUm.Size = new System.Drawing.Size(330, 1);
            this.DivMitDerBitteUm.TabIndex = 0;
            this.DivMitDerBitteUm.TabStop = false;
            this.DivMitDerBitteUm.Text = "okBorderEdge2";
            // 
            // DivAlsAnlage
            // 
            this.DivAlsAnlage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DivAlsAnlage.AutoSize = false;
            this.DivAlsAnlage.Location = new System.Drawing.Point(46, 35);
            this.DivAlsAnlage.Name = "DivAlsAnlage";
            this.DivAlsAnlage.Size = new System.Drawing.Size(330, 1);
            this.DivAlsAnlage.TabIndex = 0;
            this.DivAlsAnlage.TabStop = false;
            this.DivAlsAnlage.Text = "okBorderEdge2";
            // 
            // BtnAnhangHinzufügen
            // 
            this.BtnAnhangHinzufügen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAnhangHinzufügen.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.ButtonSpec;
            this.BtnAnhangHinzufügen.Location = new System.Drawing.Point(758, 355);
            this.BtnAnhangHinzufügen.Name = "BtnAnhangHinzufügen";
            this.BtnAnhangHinzufügen.Size = new System.Drawing.Size(87, 28);
            this.BtnAnhangHinzufügen.TabIndex = 0;
            this.BtnAnhangHinzufügen.TabStop = false;
            this.BtnAnhangHinzufügen.Values.Text = "Hinzufügen...";
            this.BtnAnhangHinzufügen.Visible = false;
            this.BtnAnhangHinzufügen.Click += new System.EventHandler(this.BtnAnhangHinzufügen_Click);
            // 
            // AnhaengeGrp
            // 
            this.AnhaengeGrp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AnhaengeGrp.GroupBorderStyle = IxvoTia.OfficeKit.Krypton.Toolkit.PaletteBorderStyle.FormCustom2;
            this.AnhaengeGrp.Location = new System.Drawing.Point(210, 353);
            this.AnhaengeGrp.Name = "AnhaengeGrp";
            // 
            // AnhaengeGrp.Panel
            // 
            this.AnhaengeGrp.Panel.Controls.Add(this.Anhaenge);
            this.AnhaengeGrp.Size = new System.Drawing.Size(542, 30);
            this.AnhaengeGrp.TabIndex = 0;
            this.AnhaengeGrp.Visible = false;
            // 
            // Anhaenge
            // 
            this.Anhaenge.AutoScroll = true;
            this.Anhaenge.BackColor = System.Drawing.Color.Transparent;
            this.Anhaenge.Controls.Add(this.AttachmentButtonTemplate);
            this.Anhaenge.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Anhaenge.Location = new System.Drawing.Point(0, 0);
            this.Anhaenge.Name = "Anhaenge";
            this.Anhaenge.Size = new System.Drawing.Size(540, 28);
            this.Anhaenge.TabIndex = 0;
            // 
            // AttachmentButtonTemplate
            // 
            this.AttachmentButtonTemplate.ButtonStyle = IxvoTia.OfficeKit.Krypton.Toolkit.ButtonStyle.BreadCrumb;
            this.AttachmentButtonTemplate.KitContextMenuItems.Items.AddRange(new IxvoTia.OfficeKit.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.AttachmentItemSaveAs,
            this.AttachmentItemDelete,
            this.AttachmentItemOpen});
            this.AttachmentButtonTemplate.Location = new System.Drawing.Point(3, 3);
            this.AttachmentButtonTemplate.Name = "AttachmentButtonTemplate";
            this.AttachmentButtonTemplate.PluginStyle = null;
            this.AttachmentButtonTemplate.Size = new System.Drawing.Size(90, 22);
            this.AttachmentButtonTemplate.Splitter = false;
            this.AttachmentButtonTemplate.TabIndex = 0;
            this.AttachmentButtonTemplate.Values.Text = "AnhangXYZ";
            // 
            // AttachmentItemSaveAs
            // 
            this.AttachmentItemSaveAs.Text = "speichern unter...";
            // 
            // AttachmentItemDelete
            // 
            this.AttachmentItemDelete.Text = "löschen";
            // 
            // AttachmentItemOpen
            // 
            this.AttachmentItemOpen.Text = "öffnen";
            this.AttachmentItemOpen.Visible = false;
            // 
            // AnhangLbl
            // 
            this.AnhangLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.AnhangLbl.BackColor = System.Drawing.Color.Transparent;
            this.AnhangLbl.Location = new System.Drawing.Point(140, 358);
            this.AnhangLbl.Name = "AnhangLbl";
            this.AnhangLbl.Size = new System.Drawing.Size(68, 23);
            this.AnhangLbl.TabIndex = 0;
            this.AnhangLbl.Text = "Anhänge:";
            this.AnhangLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.AnhangLbl.Visible = false;
            // 
            // DateLbl
            // 
            this.DateLbl.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.DateLbl.BackColor = System.Drawing.Color.Transparent;
            this.DateLbl.Location = new System.Drawing.Point(663, 19);
            this.DateLbl.Name = "DateLbl";
            this.DateLbl.Size = new System.Drawing.Size(57, 19);
            this.DateLbl.TabIndex = 0;
            this.DateLbl.Text = "Datum:";
            this.DateLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // AnredeLbl
            // 
            this.AnredeLbl.BackColor = System.Drawing.Color.Transparent;
            this.AnredeLbl.Location = new System.Drawing.Point(58, 45);
            this.AnredeLbl.Name = "AnredeLbl";
            this.AnredeLbl.Size = new System.Drawing.Size(88, 19);
            this.AnredeLbl.TabIndex = 0;
            this.AnredeLbl.Text = "Anrede:";
            this.AnredeLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BetreffLbl
            // 
            this.BetreffLbl.BackColor = System.Drawing.Color.Transparent;
            this.BetreffLbl.Location = new System.Drawing.Point(58, 20);
            this.BetreffLbl.Name = "BetreffLbl";
            this.BetreffLbl.Size = new System.Drawing.Size(88, 19);
            this.BetreffLbl.TabIndex = 0;
            this.BetreffLbl.Text = "Betreff:";
            this.BetreffLbl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // guiEventAccess1
            // 
            guiEventAccess1.Event = "Load";
            guiEventAccess1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.TriggerAction;
            guiEventAccess1.Name = "KorrespondenzDiskret.Load";
            guiEventAccess1.Owner = this;
            // 
            // guiEventAccess2
            // 
            guiEventAccess2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess2.Name = "Kunde.PersonID.ValueChanged";
            guiEventAccess2.Owner = this.Kunde;
            guiPropertyAccess1.Name = "Kunde.PersonID";
            guiPropertyAccess1.Owner = this.Kunde;
            guiPropertyAccess1.Property = "PersonID";
            guiEventAccess2.ParentPropertyAccess = guiPropertyAccess1;
            // 
            // guiEventAccess4
            // 
            guiEventAccess4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess4.Name = "Datum.Date.ValueChanged";
            guiEventAccess4.Owner = this.Datum;
            guiPropertyAccess2.Name = "Datum.Date";
            guiPropertyAccess2.Owner = this.Datum;
            guiPropertyAccess2.Property = "Date";
            guiEventAccess4.ParentPropertyAccess = guiPropertyAccess2;
            // 
            // guiEventAccess5
            // 
            guiEventAccess5.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess5.Name = "DB_PNr.ValueObject.ValueChanged";
            guiEventAccess5.Owner = this.DB_PNr;
            guiPropertyAccess3.Name = "DB_PNr.ValueObject";
            guiPropertyAccess3.Owner = this.DB_PNr;
            guiPropertyAccess3.Property = "ValueObject";
            guiEventAccess5.ParentPropertyAccess = guiPropertyAccess3;
            // 
            // guiEventAccess10
            // 
            guiEventAccess10.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess10.Name = "DB_Anlage.ValueObject.ValueChanged";
            guiEventAccess10.Owner = this.DB_Anlage;
            guiPropertyAccess4.Name = "DB_Anlage.ValueObject";
            guiPropertyAccess4.Owner = this.DB_Anlage;
            guiPropertyAccess4.Property = "ValueObject";
            guiEventAccess10.ParentPropertyAccess = guiPropertyAccess4;
            // 
            // guiEventAccess11
            // 
            guiEventAccess11.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess11.Name = "DB_Bitte.ValueObject.ValueChanged";
            guiEventAccess11.Owner = this.DB_Bitte;
            guiPropertyAccess5.Name = "DB_Bitte.ValueObject";
            guiPropertyAccess5.Owner = this.DB_Bitte;
            guiPropertyAccess5.Property = "ValueObject";
            guiEventAccess11.ParentPropertyAccess = guiPropertyAccess5;
            // 
            // guiEventAccess12
            // 
            guiEventAccess12.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess12.Name = "KorrespondenzZusatzToControl.DataSource.ValueChanged";
            guiEventAccess12.Owner = this.KorrespondenzZusatzToControl;
            guiPropertyAccess6.Name = "KorrespondenzZusatzToControl.DataSource";
            guiPropertyAccess6.Owner = this.KorrespondenzZusatzToControl;
            guiPropertyAccess6.Property = "DataSource";
            guiEventAccess12.ParentPropertyAccess = guiPropertyAccess6;
            // 
            // guiEventAccess13
            // 
            guiEventAccess13.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess13.Name = "Editor.RtfExt.ValueChanged";
            guiEventAccess13.Owner = this.Editor;
            guiPropertyAccess7.Name = "Editor.RtfExt";
            guiPropertyAccess7.Owner = this.Editor;
            guiPropertyAccess7.Property = "RtfExt";
            guiEventAccess13.ParentPropertyAccess = guiPropertyAccess7;
            // 
            // guiEventAccess14
            // 
            guiEventAccess14.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess14.Name = "KorrespondenzZusatzToControl.Filter.ValueChanged";
            guiEventAccess14.Owner = this.KorrespondenzZusatzToControl;
            guiPropertyAccess8.Name = "KorrespondenzZusatzToControl.Filter";
            guiPropertyAccess8.Owner = this.KorrespondenzZusatzToControl;
            guiPropertyAccess8.Property = "Filter";
            guiEventAccess14.ParentPropertyAccess = guiPropertyAccess8;
            // 
            // guiEventAccess15
            // 
            guiEventAccess15.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess15.Name = "KorrespondenzZusaetzeToControlBinder.Filter.ValueChanged";
            guiEventAccess15.Owner = this.KorrespondenzZusaetzeToControlBinder;
            guiPropertyAccess9.Name = "KorrespondenzZusaetzeToControlBinder.Filter";
            guiPropertyAccess9.Owner = this.KorrespondenzZusaetzeToControlBinder;
            guiPropertyAccess9.Property = "Filter";
            guiEventAccess15.ParentPropertyAccess = guiPropertyAccess9;
            // 
            // guiEventAccess16
            // 
            guiEventAccess16.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess16.Name = "KorrespondenzZusaetzeToControlBinder.DataSource.ValueChanged";
            guiEventAccess16.Owner = this.KorrespondenzZusaetzeToControlBinder;
            guiPropertyAccess10.Name = "KorrespondenzZusaetzeToControlBinder.DataSource";
            guiPropertyAccess10.Owner = this.KorrespondenzZusaetzeToControlBinder;
            guiPropertyAccess10.Property = "DataSource";
            guiEventAccess16.ParentPropertyAccess = guiPropertyAccess10;
            // 
            // guiEventAccess17
            // 
            guiEventAccess17.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess17.Name = "DB_Fax.ValueObject.ValueChanged";
            guiEventAccess17.Owner = this.DB_Fax;
            guiPropertyAccess11.Name = "DB_Fax.ValueObject";
            guiPropertyAccess11.Owner = this.DB_Fax;
            guiPropertyAccess11.Property = "ValueObject";
            guiEventAccess17.ParentPropertyAccess = guiPropertyAccess11;
            // 
            // guiEventAccess18
            // 
            guiEventAccess18.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess18.Name = "DB_Email.ValueObject.ValueChanged";
            guiEventAccess18.Owner = this.DB_Email;
            guiPropertyAccess12.Name = "DB_Email.ValueObject";
            guiPropertyAccess12.Owner = this.DB_Email;
            guiPropertyAccess12.Property = "ValueObject";
            guiEventAccess18.ParentPropertyAccess = guiPropertyAccess12;
            // 
            // controlText_GUIEA1
            // 
            controlText_GUIEA1.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA1.Name = "Betreff.Text.ValueChanged";
            controlText_GUIEA1.Owner = this.Betreff;
            controlText_GUIPA1.Name = "Betreff.Text";
            controlText_GUIPA1.Owner = this.Betreff;
            controlText_GUIEA1.ParentPropertyAccess = controlText_GUIPA1;
            // 
            // controlText_GUIEA2
            // 
            controlText_GUIEA2.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA2.Name = "Anrede.Text.ValueChanged";
            controlText_GUIEA2.Owner = this.Anrede;
            controlText_GUIPA2.Name = "Anrede.Text";
            controlText_GUIPA2.Owner = this.Anrede;
            controlText_GUIEA2.ParentPropertyAccess = controlText_GUIPA2;
            // 
            // controlText_GUIEA3
            // 
            controlText_GUIEA3.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA3.Name = "Datum.Text.ValueChanged";
            controlText_GUIEA3.Owner = this.Datum;
            controlText_GUIPA3.Name = "Datum.Text";
            controlText_GUIPA3.Owner = this.Datum;
            controlText_GUIEA3.ParentPropertyAccess = controlText_GUIPA3;
            // 
            // controlText_GUIEA4
            // 
            controlText_GUIEA4.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA4.Name = "Editor.Text.ValueChanged";
            controlText_GUIEA4.Owner = this.Editor;
            controlText_GUIPA4.Name = "Editor.Text";
            controlText_GUIPA4.Owner = this.Editor;
            controlText_GUIEA4.ParentPropertyAccess = controlText_GUIPA4;
            // 
            // controlText_GUIEA5
            // 
            controlText_GUIEA5.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA5.Name = "Anlage.Text.ValueChanged";
            controlText_GUIEA5.Owner = this.Anlage;
            controlText_GUIPA5.Name = "Anlage.Text";
            controlText_GUIPA5.Owner = this.Anlage;
            controlText_GUIEA5.ParentPropertyAccess = controlText_GUIPA5;
            // 
            // controlText_GUIEA6
            // 
            controlText_GUIEA6.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA6.Name = "Bitte.Text.ValueChanged";
            controlText_GUIEA6.Owner = this.Bitte;
            controlText_GUIPA6.Name = "Bitte.Text";
            controlText_GUIPA6.Owner = this.Bitte;
            controlText_GUIEA6.ParentPropertyAccess = controlText_GUIPA6;
            // 
            // controlText_GUIEA7
            // 
            controlText_GUIEA7.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA7.Name = "Kunde.Anrede.ValueChanged";
            controlText_GUIPA7.Name = "Kunde.Anrede";
            controlText_GUIPA7.Property = "Anrede";
            controlText_GUIPA7.Provider = this.Kunde;
            controlText_GUIEA7.ParentPropertyAccess = controlText_GUIPA7;
            // 
            // controlText_GUIEA8
            // 
            controlText_GUIEA8.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA8.Name = "Kunde.Kundennummer.ValueChanged";
            controlText_GUIPA8.Name = "Kunde.Kundennummer";
            controlText_GUIPA8.Property = "Kundennummer";
            controlText_GUIPA8.Provider = this.Kunde;
            controlText_GUIEA8.ParentPropertyAccess = controlText_GUIPA8;
            // 
            // controlText_GUIEA9
            // 
            controlText_GUIEA9.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA9.Name = "Kunde.UStId.ValueChanged";
            controlText_GUIPA9.Name = "Kunde.UStId";
            controlText_GUIPA9.Property = "UStId";
            controlText_GUIPA9.Provider = this.Kunde;
            controlText_GUIEA9.ParentPropertyAccess = controlText_GUIPA9;
            // 
            // controlText_GUIEA10
            // 
            controlText_GUIEA10.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA10.Name = "Kunde.Titel.ValueChanged";
            controlText_GUIPA10.Name = "Kunde.Titel";
            controlText_GUIPA10.Property = "Titel";
            controlText_GUIPA10.Provider = this.Kunde;
            controlText_GUIEA10.ParentPropertyAccess = controlText_GUIPA10;
            // 
            // controlText_GUIEA11
            // 
            controlText_GUIEA11.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA11.Name = "Kunde.Vorname.ValueChanged";
            controlText_GUIPA11.Name = "Kunde.Vorname";
            controlText_GUIPA11.Property = "Vorname";
            controlText_GUIPA11.Provider = this.Kunde;
            controlText_GUIEA11.ParentPropertyAccess = controlText_GUIPA11;
            // 
            // controlText_GUIEA12
            // 
            controlText_GUIEA12.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA12.Name = "Kunde.Nachname.ValueChanged";
            controlText_GUIPA12.Name = "Kunde.Nachname";
            controlText_GUIPA12.Property = "Nachname";
            controlText_GUIPA12.Provider = this.Kunde;
            controlText_GUIEA12.ParentPropertyAccess = controlText_GUIPA12;
            // 
            // controlText_GUIEA13
            // 
            controlText_GUIEA13.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA13.Name = "Kunde.Firma.ValueChanged";
            controlText_GUIPA13.Name = "Kunde.Firma";
            controlText_GUIPA13.Property = "Firma";
            controlText_GUIPA13.Provider = this.Kunde;
            controlText_GUIEA13.ParentPropertyAccess = controlText_GUIPA13;
            // 
            // controlText_GUIEA14
            // 
            controlText_GUIEA14.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA14.Name = "Kunde.Zusatz1.ValueChanged";
            controlText_GUIPA14.Name = "Kunde.Zusatz1";
            controlText_GUIPA14.Property = "Zusatz1";
            controlText_GUIPA14.Provider = this.Kunde;
            controlText_GUIEA14.ParentPropertyAccess = controlText_GUIPA14;
            // 
            // controlText_GUIEA15
            // 
            controlText_GUIEA15.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA15.Name = "Kunde.Zusatz2.ValueChanged";
            controlText_GUIPA15.Name = "Kunde.Zusatz2";
            controlText_GUIPA15.Property = "Zusatz2";
            controlText_GUIPA15.Provider = this.Kunde;
            controlText_GUIEA15.ParentPropertyAccess = controlText_GUIPA15;
            // 
            // controlText_GUIEA16
            // 
            controlText_GUIEA16.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA16.Name = "Kunde.Strasse.ValueChanged";
            controlText_GUIPA16.Name = "Kunde.Strasse";
            controlText_GUIPA16.Property = "Strasse";
            controlText_GUIPA16.Provider = this.Kunde;
            controlText_GUIEA16.ParentPropertyAccess = controlText_GUIPA16;
            // 
            // controlText_GUIEA17
            // 
            controlText_GUIEA17.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA17.Name = "Kunde.Land.ValueChanged";
            controlText_GUIPA17.Name = "Kunde.Land";
            controlText_GUIPA17.Property = "Land";
            controlText_GUIPA17.Provider = this.Kunde;
            controlText_GUIEA17.ParentPropertyAccess = controlText_GUIPA17;
            // 
            // controlText_GUIEA18
            // 
            controlText_GUIEA18.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA18.Name = "Kunde.PLZ.ValueChanged";
            controlText_GUIPA18.Name = "Kunde.PLZ";
            controlText_GUIPA18.Property = "PLZ";
            controlText_GUIPA18.Provider = this.Kunde;
            controlText_GUIEA18.ParentPropertyAccess = controlText_GUIPA18;
            // 
            // controlText_GUIEA19
            // 
            controlText_GUIEA19.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA19.Name = "Kunde.Ort.ValueChanged";
            controlText_GUIPA19.Name = "Kunde.Ort";
            controlText_GUIPA19.Property = "Ort";
            controlText_GUIPA19.Provider = this.Kunde;
            controlText_GUIEA19.ParentPropertyAccess = controlText_GUIPA19;
            // 
            // controlText_GUIEA20
            // 
            controlText_GUIEA20.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA20.Name = "Kunde.EMail.ValueChanged";
            controlText_GUIPA20.Name = "Kunde.EMail";
            controlText_GUIPA20.Property = "EMail";
            controlText_GUIPA20.Provider = this.Kunde;
            controlText_GUIEA20.ParentPropertyAccess = controlText_GUIPA20;
            // 
            // controlText_GUIEA21
            // 
            controlText_GUIEA21.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            controlText_GUIEA21.Name = "Kunde.Fax.ValueChanged";
            controlText_GUIPA21.Name = "Kunde.Fax";
            controlText_GUIPA21.Property = "Fax";
            controlText_GUIPA21.Provider = this.Kunde;
            controlText_GUIEA21.ParentPropertyAccess = controlText_GUIPA21;
            // 
            // guiEventAccess41
            // 
            guiEventAccess41.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess41.Name = "Kunde.Bemerkung.ValueChanged";
            guiEventAccess41.Owner = this.Kunde;
            guiPropertyAccess33.Name = "Kunde.Bemerkung";
            guiPropertyAccess33.Owner = this.Kunde;
            guiPropertyAccess33.Property = "Bemerkung";
            guiEventAccess41.ParentPropertyAccess = guiPropertyAccess33;
            // 
            // guiEventAccess42
            // 
            guiEventAccess42.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess42.Name = "Kunde.SuchNotiz.ValueChanged";
            guiEventAccess42.Owner = this.Kunde;
            guiPropertyAccess34.Name = "Kunde.SuchNotiz";
            guiPropertyAccess34.Owner = this.Kunde;
            guiPropertyAccess34.Property = "SuchNotiz";
            guiEventAccess42.ParentPropertyAccess = guiPropertyAccess34;
            // 
            // guiEventAccess43
            // 
            guiEventAccess43.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess43.Name = "Kunde.PersonBewertung_FixedChoiceID.ValueChanged";
            guiEventAccess43.Owner = this.Kunde;
            guiPropertyAccess35.Name = "Kunde.PersonBewertung_FixedChoiceID";
            guiPropertyAccess35.Owner = this.Kunde;
            guiPropertyAccess35.Property = "PersonBewertung_FixedChoiceID";
            guiEventAccess43.ParentPropertyAccess = guiPropertyAccess35;
            // 
            // guiEventAccess44
            // 
            guiEventAccess44.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess44.Name = "DatumVersand.Date.ValueChanged";
            guiEventAccess44.Owner = this.DatumVersand;
            guiPropertyAccess36.Name = "DatumVersand.Date";
            guiPropertyAccess36.Owner = this.DatumVersand;
            guiPropertyAccess36.Property = "Date";
            guiEventAccess44.ParentPropertyAccess = guiPropertyAccess36;
            // 
            // guiEventAccess45
            // 
            guiEventAccess45.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess45.Name = "DB_DatumVersand.ValueObject.ValueChanged";
            guiEventAccess45.Owner = this.DB_DatumVersand;
            guiPropertyAccess37.Name = "DB_DatumVersand.ValueObject";
            guiPropertyAccess37.Owner = this.DB_DatumVersand;
            guiPropertyAccess37.Property = "ValueObject";
            guiEventAccess45.ParentPropertyAccess = guiPropertyAccess37;
            // 
            // guiEventAccess46
            // 
            guiEventAccess46.EventCategory = IxvoTia.OfficeKit.Business.TypeDescription.AccessObjects.EventAccessCategory.ProvideValue;
            guiEventAccess46.Name = "Kunde.AnredeInKorrespondenz.ValueChanged";
            guiEventAccess46.Owner = this.Kunde;
            guiPropertyAccess38.Name = "Kunde.AnredeInKorrespondenz";
            guiPropertyAccess38.Owner = this.Kunde;
            guiPropertyAccess38.Property = "AnredeInKorrespondenz";
            guiEventAccess46.ParentPropertyAccess = guiPropertyAccess38;
            // 
            // lateBinder1
            // 
            this.lateBinder1.BindingEvents.Add(guiEventAccess1);
            this.lateBinder1.BindingEvents.Add(guiEventAccess2);
            this.lateBinder1.BindingEvents.Add(guiEventAccess4);
            this.lateBinder1.BindingEvents.Add(guiEventAccess5);
            this.lateBinder1.BindingEvents.Add(guiEventAccess10);
            this.lateBinder1.BindingEvents.Add(guiEventAccess11);
            this.lateBinder1.BindingEvents.Add(guiEventAccess12);
            this.lateBinder1.BindingEvents.Add(guiEventAccess13);
            this.lateBinder1.BindingEvents.Add(guiEventAccess14);
            this.lateBinder1.BindingEvents.Add(guiEventAccess15);
            this.lateBinder1.BindingEvents.Add(guiEventAccess16);
            this.lateBinder1.BindingEvents.Add(guiEventAccess17);
            this.lateBinder1.BindingEvents.Add(guiEventAccess18);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA1);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA2);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA3);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA4);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA5);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA6);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA7);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA8);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA9);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA10);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA11);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA12);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA13);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA14);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA15);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA16);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA17);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA18);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA19);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA20);
            this.lateBinder1.BindingEvents.Add(controlText_GUIEA21);
            this.lateBinder1.BindingEvents.Add(guiEventAccess41);
            this.lateBinder1.BindingEvents.Add(guiEventAccess42);
            this.lateBinder1.BindingEvents.Add(guiEventAccess43);
            this.lateBinder1.BindingEvents.Add(guiEventAccess44);
            this.lateBinder1.BindingEvents.Add(guiEventAccess45);
            this.lateBinder1.BindingEvents.Add(guiEventAccess46);
            // 
            // guiPropertyAccess39
            // 
            guiPropertyAccess39.Name = "KorrespondenzDiskret.PNr";
            guiPropertyAccess39.Owner = this;
            guiPropertyAccess39.Property = "PNr";
            // 
            // guiPropertyAccess40
            // 
            guiPropertyAccess40.Name = "DB_PNr.ColumnName";
            guiPropertyAccess40.Owner = this.DB_PNr;
            guiPropertyAccess40.Property = "ColumnName";
            // 
            // guiPropertyAccess41
            // 
            guiPropertyAccess41.Name = "DB_PNr.NullValue";
            guiPropertyAccess41.Owner = this.DB_PNr;
            guiPropertyAccess41.Property = "NullValue";
            // 
            // guiPropertyAccess42
            // 
            guiPropertyAccess42.Name = "DB_Anlage.ColumnName";
            guiPropertyAccess42.Owner = this.DB_Anlage;
            guiPropertyAccess42.Property = "ColumnName";
            // 
            // guiPropertyAccess43
            // 
            guiPropertyAccess43.Name = "DB_Anlage.NullValue";
            guiPropertyAccess43.Owner = this.DB_Anlage;
            guiPropertyAccess43.Property = "NullValue";
            // 
            // guiPropertyAccess44
            // 
            guiPropertyAccess44.Name = "DB_Bitte.ColumnName";
            guiPropertyAccess44.Owner = this.DB_Bitte;
            guiPropertyAccess44.Property = "ColumnName";
            // 
            // guiPropertyAccess45
            // 
            guiPropertyAccess45.Name = "DB_Bitte.NullValue";
            guiPropertyAccess45.Owner = this.DB_Bitte;
            guiPropertyAccess45.Property = "NullValue";
            // 
            // guiPropertyAccess46
            // 
            guiPropertyAccess46.Name = "DB_Fax.ColumnName";
            guiPropertyAccess46.Owner = this.DB_Fax;
            guiPropertyAccess46.Property = "ColumnName";
            // 
            // guiPropertyAccess47
            // 
            guiPropertyAccess47.Name = "DB_Fax.NullValue";
            guiPropertyAccess47.Owner = this.DB_Fax;
            guiPropertyAccess47.Property = "NullValue";
            // 
            // guiPropertyAccess48
            // 
            guiPropertyAccess48.Name = "DB_Email.ColumnName";
            guiPropertyAccess48.Owner = this.DB_Email;
            guiPropertyAccess48.Property = "ColumnName";
            // 
            // guiPropertyAccess49
            // 
            guiPropertyAccess49.Name = "DB_Email.NullValue";
            guiPropertyAccess49.Owner = this.DB_Email;
            guiPropertyAccess49.Property = "NullValue";
            // 
            // controlText_GUIPA22
            // 
            controlText_GUIPA22.Name = "Kunde.Text";
            controlText_GUIPA22.Owner = this.Kunde;
            // 
            // guiPropertyAccess50
            // 
            guiPropertyAccess50.Name = "KorrespondenzDiskret.AttachmentSource";
            guiPropertyAccess50.Owner = this;
            guiPropertyAccess50.Property = "AttachmentSource";
            // 
            // guiPropertyAccess51
            // 
            guiPropertyAccess51.Name = "DB_DatumVersand.ColumnName";
            guiPropertyAccess51.Owner = this.DB_DatumVersand;
            guiPropertyAccess51.Property = "ColumnName";
            // 
            // guiPropertyAccess52
            // 
            guiPropertyAccess52.Name = "DB_DatumVersand.NullValue";
            guiPropertyAccess52.Owner = this.DB_DatumVersand;
            guiPropertyAccess52.Property = "NullValue";
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess1);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA1);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA2);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess2);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA3);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess39);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess8);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess6);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess3);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess40);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess41);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess42);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess4);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess43);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess44);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess5);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess45);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA5);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA6);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess7);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess9);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess10);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess46);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess11);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess47);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess48);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess12);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess49);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA22);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA8);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA9);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA7);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess38);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA10);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA11);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA12);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA13);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA14);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA15);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA16);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA17);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA18);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA19);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA20);
            this.lateBinder1.BindingProperties.Add(controlText_GUIPA21);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess33);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess34);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess35);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess50);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess36);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess51);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess37);
            this.lateBinder1.BindingProperties.Add(guiPropertyAccess52);
            this.lateBinder1.ConfigDialogLocation = new System.Drawing.Point(0, 0);
            this.lateBinder1.ConfigDialogSize = new System.Drawing.Size(697, 396);
            this.lateBinder1.EditOnSelect = false;
            // 
            // DataBaseSearch_Korrespondenz
            // 
            this.DataBaseSearch_Korrespondenz.EditPluginID = "";
            this.DataBaseSearch_Korrespondenz.NewPluginID = "";
            this.DataBaseSearch_Korrespondenz.Owner = this;
            this.DataBaseSearch_Korrespondenz.SearchDataSetConfig_Full = this.SearchDataSetDefinition_KorrespondenzFull;
            this.DataBaseSearch_Korrespondenz.Settings.CombiSearchColumns = new string[] {
        "Nachname,Betreff"};
            this.DataBaseSearch_Korrespondenz.Settings.ExtraViewControlType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.ExtraView.RTF;
            this.DataBaseSearch_Korrespondenz.Settings.ExtraViewSettings.ColumnName = "Text";
            this.DataBaseSearch_Korrespondenz.Settings.HeaderText = "Korrespondenz suchen";
            this.DataBaseSearch_Korrespondenz.Trigger.Add(this.searchTrigger_LetzterAnEmpfaenger);
            this.DataBaseSearch_Korrespondenz.Trigger.Add(this.searchTrigger_AnEmpfaenger);
            this.DataBaseSearch_Korrespondenz.Trigger.Add(this.searchTrigger_LetzterInhalt);
            this.DataBaseSearch_Korrespondenz.Trigger.Add(this.searchTrigger_AllCorrespondence);
            // 
            // searchTrigger_LetzterAnEmpfaenger
            // 
            this.searchTrigger_LetzterAnEmpfaenger.AutoOkWithOneResult = true;
            this.searchTrigger_LetzterAnEmpfaenger.ClickTrigger = this.LetzterAnEmpfaenger;
            this.searchTrigger_LetzterAnEmpfaenger.DropDownControl = this.LetzterAnEmpfaenger;
            this.searchTrigger_LetzterAnEmpfaenger.FastSearch = this.SearchDataSetDefinition_KorrespondenzTop;
            this.searchTrigger_LetzterAnEmpfaenger.UseFullSearch = false;
            this.searchTrigger_LetzterAnEmpfaenger.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Korrespondenz_SearchResultDataAvailable);
            this.searchTrigger_LetzterAnEmpfaenger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_LetzterAnEmpfaenger_BeforeSearchCall);
            // 
            // searchTrigger_AnEmpfaenger
            // 
            this.searchTrigger_AnEmpfaenger.ClickTrigger = this.AnEmpfaenger;
            this.searchTrigger_AnEmpfaenger.FastSearch = this.okSearchDataSetDefinition_KorrespondenzFast;
            this.searchTrigger_AnEmpfaenger.UseFullSearch = false;
            this.searchTrigger_AnEmpfaenger.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Korrespondenz_SearchResultDataAvailable);
            this.searchTrigger_AnEmpfaenger.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_AnEmpfaenger_BeforeSearchCall);
            // 
            // searchTrigger_LetzterInhalt
            // 
            this.searchTrigger_LetzterInhalt.ClickTrigger = this.LetzterInhalt;
            this.searchTrigger_LetzterInhalt.DropDownControl = this.LetzterInhalt;
            this.searchTrigger_LetzterInhalt.FastSearch = this.SearchDataSetDefinition_KorrespondenzTop;
            this.searchTrigger_LetzterInhalt.UseFullSearch = false;
            this.searchTrigger_LetzterInhalt.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Korrespondenz_SearchResultDataAvailable);
            this.searchTrigger_LetzterInhalt.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_LetzterInhalt_BeforeSearchCall);
            // 
            // searchTrigger_AllCorrespondence
            // 
            this.searchTrigger_AllCorrespondence.ClickTrigger = this.AlleBriefeSuchen;
            this.searchTrigger_AllCorrespondence.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Korrespondenz_SearchResultDataAvailable);
            this.searchTrigger_AllCorrespondence.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_AllKorrespondenz);
            // 
            // SearchDataSetDefinition_KorrespondenzFull
            // 
            this.SearchDataSetDefinition_KorrespondenzFull.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.SearchDataSetDefinition_KorrespondenzFull, true);
            this.SearchDataSetDefinition_KorrespondenzFull.Owner = this;
            this.SearchDataSetDefinition_KorrespondenzFull.SearchSessionName = "KorrespondenzFull";
            this.SearchDataSetDefinition_KorrespondenzFull.Sorting = null;
            // 
            // SearchDataSetDefinition_KorrespondenzTop
            // 
            this.SearchDataSetDefinition_KorrespondenzTop.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.SearchDataSetDefinition_KorrespondenzTop, true);
            this.SearchDataSetDefinition_KorrespondenzTop.Mode = IxvoTia.Wo5.GUITools.OKSearchDataSetDefinitionBase.SearchSessionMode.Normal;
            this.SearchDataSetDefinition_KorrespondenzTop.Owner = this;
            this.SearchDataSetDefinition_KorrespondenzTop.RowCount = 5;
            this.SearchDataSetDefinition_KorrespondenzTop.SearchSessionName = "KorrespondenzFull";
            this.SearchDataSetDefinition_KorrespondenzTop.Sorting = new string[] {
        "TKorrespondenz.TouchDate,desc",
        "TKorrespondenz.KorrespondenzID,desc"};
            // 
            // okSearchDataSetDefinition_KorrespondenzFast
            // 
            this.okSearchDataSetDefinition_KorrespondenzFast.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.okSearchDataSetDefinition_KorrespondenzFast, true);
            this.okSearchDataSetDefinition_KorrespondenzFast.Owner = this;
            this.okSearchDataSetDefinition_KorrespondenzFast.SearchSessionName = "KorrespondenzFast";
            this.okSearchDataSetDefinition_KorrespondenzFast.Sorting = null;
            // 
            // DataBaseSearch_Templates
            // 
            this.DataBaseSearch_Templates.Owner = this;
            this.DataBaseSearch_Templates.SearchDataSetConfig_Full = this.okSearchDataSetDefinition_Standardbrief;
            this.DataBaseSearch_Templates.Settings.CombiSearchColumns = new string[] {
        "Schlüsselworte,Schlüsselworte,Schlüsselworte",
        "Betreff,Schlüsselworte",
        "Schlüsselworte,Betreff"};
            this.DataBaseSearch_Templates.Settings.ExtraViewControlType = IxvoTia.OfficeKit.Shared.DataBaseSearch.SearchSettings.ExtraView.RTF;
            this.DataBaseSearch_Templates.Settings.ExtraViewSettings.ColumnName = "Text";
            this.DataBaseSearch_Templates.Settings.NewButtonSplitEntries = new string[] {
        ""};
            this.DataBaseSearch_Templates.Trigger.Add(this.searchTrigger_Standardbrief);
            // 
            // searchTrigger_Standardbrief
            // 
            this.searchTrigger_Standardbrief.ClickTrigger = this.StandardbriefSuchen;
            this.searchTrigger_Standardbrief.SearchResultDataAvailable += new IxvoTia.Wo5.GUITools.OKDataBaseSearch.SearchTrigger.SearchResultDataAvailableEventHandler(this.searchTrigger_Standardbrief_SearchResultDataAvailable);
            this.searchTrigger_Standardbrief.BeforeSearchCall += new System.ComponentModel.CancelEventHandler(this.searchTrigger_Standardbrief_BeforeSearchCall);
            // 
            // okSearchDataSetDefinition_Standardbrief
            // 
            this.okSearchDataSetDefinition_Standardbrief.DisplayName = null;
            this.ownedSearchDefinitionExtender1.SetIsConnected(this.okSearchDataSetDefinition_Standardbrief, true);
            this.okSearchDataSetDefinition_Standardbrief.Owner = this;
            this.okSearchDataSetDefinition_Standardbrief.SearchSessionName = "KorrespondenzTemplateFull";
            this.okSearchDataSetDefinition_Standardbrief.Sorting = null;
            // 
            // ownedSearchDefinitionExtender1
            // 
            this.ownedSearchDefinitionExtender1.Owner = this;
            // 
            // KorrespondenzDiskret
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1008, 729);
            this.CreateTabPagesMenu = false;
            this.MaskViewMode = IxvoTia.OfficeKit.GUIBase.BaseForms.Wo5MaskOnlyInputWindow.ViewMode.OnlyInDialogView;
            this.Name = "KorrespondenzDiskret";
            this.OptimizedResolution = new System.Drawing.Size(1024, 1030);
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
            ((System.ComponentModel.ISupportInitialize)(this.Kunde)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel1)).EndInit();
            this.SplitContainer.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer.Panel2)).EndInit();
            this.SplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainer)).EndInit();
            this.SplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpSchriftverkehrSuchen.Panel)).EndInit();
            this.HGrpSchriftverkehrSuchen.Panel.ResumeLayout(false);
            this.HGrpSchriftverkehrSuchen.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpSchriftverkehrSuchen)).EndInit();
            this.HGrpSchriftverkehrSuchen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKunde.Panel)).EndInit();
            this.HGrpKunde.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpKunde)).EndInit();
            this.HGrpKunde.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.HGrpDokument.Panel)).EndInit();
            this.HGrpDokument.Panel.ResumeLayout(false);
            this.HGrpDokument.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.HGrpDokument)).EndInit();
            this.HGrpDokument.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor.Panel1)).EndInit();
            this.SplitContainerEditor.Panel1.ResumeLayout(false);
            this.SplitContainerEditor.Panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor.Panel2)).EndInit();
            this.SplitContainerEditor.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.SplitContainerEditor)).EndInit();
            this.SplitContainerEditor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AnhaengeGrp.Panel)).EndInit();
            this.AnhaengeGrp.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AnhaengeGrp)).EndInit();
            this.AnhaengeGrp.ResumeLayout(false);
            this.Anhaenge.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Korrespondenz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DataBaseSearch_Templates)).EndInit();
            this.ResumeLayout(false);

        }


        #endregion
    }
}
