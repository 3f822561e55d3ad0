/*
 * Builds a ZUGFeRD or XRechnung XML invoice from a print job's DataSet and extra settings, as a
 * virtual print job with no setup dialog. PerformPrintJob leads through PerformVirtualPrintJob to
 * CreateERechnung. That method loads an INI mapping, either the shared file or the built-in
 * default, compiles every entry into a ValueAccessor, and then runs the ZF_Handle_* steps in a
 * fixed order. Those steps share one ValueProviderSession that holds the invoice, VAT info,
 * surcharge factors and totals, and each step relies on what earlier steps stored there. At the
 * end the totals are written, the XML is validated through Mustang.ImportFacade, and the XML,
 * preview and errors are placed in PrintJobInfos.ExtraSettings.
 */
using IxvoTia.OfficeKit.DataBase.DataTableTyping;
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Logon;
using IxvoTia.OfficeKit.Plugin;
using IxvoTia.OfficeKit.Printing;
using IxvoTia.OfficeKit.Remoting.Data;
using IxvoTia.OfficeKit.Remoting.Helpers;
using ImpersonatedIO = IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using IxvoTia.OfficeKit.Shared;
using IxvoTia.ZUGFeRD.V2p3p0;
using Newtonsoft.Json;
using OF.Zugferd.ExtraSettings;
using SimmoTech.Utils.Data;
using SimmoTech.Utils.Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace OF.Zugferd
{
    internal partial class ZUGFeRD_PrintAdapter : KITDisposableMarshalByRefObject, IPrintAdapter
    {
        /// <summary>
        /// Owning service. PrintServiceProvider is forwarded to it on every read, so the adapter
        /// keeps no copy of the provider info.
        /// </summary>
        private ZUGFeRDServices Owner;
        private IntPtr Handle;

        public ZUGFeRD_PrintAdapter(ZUGFeRDServices Owner, IntPtr Handle) : base()
        {
            this.Owner = Owner;
            this.Handle = Handle;
        }

        /// <summary>
        /// Both accessors route to the part-wise methods with PrintSetupParts.All. Those methods
        /// throw NotSupportedException, so reading or writing this property always throws.
        /// </summary>
        public byte[] ProviderSpecificPrintSetup
        {
            get
            {
                return GetProviderSpecificPrintSetupParts(PrintSetupParts.All);
            }

            set
            {
                SetProviderSpecificPrintSetupParts(PrintSetupParts.All, value);
            }
        }

        /// <summary>
        /// PartsToGet is never looked at. Every request throws, whatever part selection it names.
        /// </summary>
        public byte[] GetProviderSpecificPrintSetupParts(PrintSetupParts PartsToGet)
        {
            throw new NotSupportedException();
        }

        public void SetProviderSpecificPrintSetupParts(PrintSetupParts PartsToSet, byte[] SetupData)
        {
            throw new NotSupportedException();
        }

        // Das XML entsteht nur als virtueller Druck: kein Einrichtungsdialog, kein Hintergrunddruck;
        // ein Druckauftrag erzeugt das XML (in PrintJobInfos.ExtraSettings["ZUGFeRD.XML"]).
        public IxvoTia.OfficeKit.Plugin.HandlingInterfaces.KitDialogResult ShowSetupDialog()
        {
            throw new NotSupportedException();
        }

        public KitPrintJobResult PerformPrintWithSetupDialog(IxvoTia.OfficeKit.Plugin.Communication.ICallbackMessages<Tuple<PrintSetupCallbackRequest, IxvoTia.OfficeKit.Plugin.Communication.ICallbackMessages<KitPrintJobResult>>> Message)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The XML bytes from the out parameter are discarded here. The caller still gets the XML
        /// text, because CreateERechnung also stores it in
        /// PrintJobInfos.ExtraSettings["ZUGFeRD.XML"].
        /// </summary>
        public KitPrintJobResult PerformPrintJob()
        {
            return PerformVirtualPrintJob(out _);
        }

        public OperationThread PerformBackgroundPrintJob(OperationThread.IOperationFeedback Feedback)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Backing field of PrintJobInfos. The setter below calls CleanUp on the replaced job.
        /// </summary>
        private PrintJob _PrintJobInfos;

        public PrintJob PrintJobInfos
        {
            get
            {
                return _PrintJobInfos;
            }

            set
            {
                // object.Equals is used, so null on either side is handled. Assigning the same job
                // again does nothing and does not clean it up.
                if (!Equals(value, this._PrintJobInfos))
                {
                    var oldPrintJob = _PrintJobInfos;
                    // The new job is stored before the old one is cleaned up, so the adapter never
                    // refers to a job that has already had CleanUp called. Assigning null also
                    // cleans up the previous job.
                    this._PrintJobInfos = value;

                    if (oldPrintJob != null)
                    {
                        oldPrintJob.CleanUp();
                    }
                }
            }
        }

        /// <summary>
        /// Read through Owner every time, so it reflects the owner's current provider info.
        /// </summary>
        public KitPrintServiceInfos PrintServiceProvider
        {
            get
            {
                return Owner.PrintServiceProvider;
            }
        }

        /// <summary>
        /// Reports the plugin interface type, not the concrete adapter class.
        /// </summary>
        public Type PluginType
        {
            get
            {
                return typeof(IPrintAdapter);
            }
        }

        /// <summary>
        /// Built-in default mapping, written to the shared folder when no mapping file exists
        /// there. Each section describes one invoice part, and each entry is a value path that
        /// ValueAccessor compiles: data., xtra., format., use., load., validate(key) or a quoted
        /// constant. In this verbatim string a doubled quote stands for one quote, so """" becomes
        /// the empty constant "" and ""AAI"" becomes the constant AAI. The code reads sections and
        /// keys in lower case, for example mapping["basis"]["rnum"] for RNum. The @ keys sit in
        /// _Format_ and feed the letterhead variable replacement.
        /// </summary>
        private const string cMapping =
@"
[Basis]
RNum=data.[VorgangNummer]
RDat=data.[Datum]
Waehrung=data.parent.TVorgang_TWaehrung_FixedChoice|[Kuerzel]
RRefNum=format.[Kundennummer]-[Vorgangsnummer]
BestellNr=data.[BestellNummer]
BestellArt=data.parent.TVorgang_TVorgangBestellArt_FixedChoice|[Bezeichnung]
BestellDatum=data.parent.TVorgangDatum_TVorgang:BestellDatumID|[Datum]
LieferDatum=data.parent.TVorgangDatum_TVorgang:LieferDatumID|[Datum]
LieferArt=data.parent.TVorgang_TVorgangVersandArt_FixedChoice|[Bezeichnung]
NummerBeiPerson=data.[NummerBeiPerson]

[refdocument]
invoice2correct=data.history.invoice2Correct|
invoiceparts=data.history.invoiceParts|
all=data.history.invoiceParts|
refnum=data.[VorgangNummer]
date=data.[Datum]

[Agreement]
BuyerReference=data.[LeitwegNr]
SellerTradeParty=use.[Seller]
BuyerTradeParty=use.[Buyer]
SellerTaxRepresentativeTradeParty=use.[TaxRepresentative]
ProductEndUserTradeParty=use.[EndUser]
ApplicableTradeDeliveryTerms=""""
SellerOrderReferencedDocument=use.[RefAuftragsbestaetigung]
BuyerOrderReferencedDocument=use.[RefBestellNummer]
ContractReferencedDocument=use.[RefVertrag]
AdditionalReferencedDocument=""""
SpecifiedProcuringProject=use.[RefProjekt]

[RefBestellNummer]
IssuerAssignedID=data.[BestellNummer]

;##################### Buyer #########################
[Buyer]
ID=use.[BuyerIDs]
GlobalID=use.[BuyerGlobalIDs]
Name=format.[Name]|[Firma]
;Description=""""
SpecifiedLegalOrganization=use.[BuyerCompany]
DefinedTradeContact=use.[BuyerContact]
PostalTradeAddress=use.[BuyerAddress]
URIUniversalCommunication=validate(unc)xtra.[Dokument.Fremddaten]|[Email]
SpecifiedTaxRegistration=use.[BuyerTaxRegistrations]

[BuyerIDs]
Item1=data.[PersonNummer]

[BuyerTaxRegistrations]
Item1=data.[USTIdNr]

[BuyerGlobalIDs]
;Empty!

[BuyerAddress]
LineOne=data.[Strasse]
LineTwo=data.[Zusatz1]
LineThree=data.[Zusatz2]
CityName=data.[Ort]
PostcodeCode=data.[PLZ]
CountryID=data.[Land]

[BuyerCompany]
ID=use.[BuyerCompanyIDs]
TradingBusinessName=data.[Firma]
PostalTradeAddress=use.[BuyerAddress]

[BuyerCompanyIDs]
;Empty!

[BuyerContact]
DepartmentName=""""
PersonName=format.[vorname] [nachname]
EmailURIUniversalCommunication=xtra.[Dokument.Fremddaten]|[Email]
FaxUniversalCommunication=""""
TelephoneUniversalCommunication=""""


[ShipToTradeParty]
ID=""""
GlobalID=""""
Name=format.[LieferName]|[LieferFirma]
PostalTradeAddress=use.[BuyerLieferAddress]

[BuyerLieferAddress]
LineOne=data.[Strasse]
LineTwo=data.[Zusatz1]
LineThree=data.[Zusatz2]
CityName=data.[Ort]
PostcodeCode=data.[PLZ]
CountryID=data.[Land]

;#################### Seller #######################
[Seller]
ID=use.[SellerIDs]
GlobalID=use.[SellerGlobalIDs]
Name=format.[eigenname]|[eigenfirma]
Description=""""
SpecifiedLegalOrganization=use.[SellerCompany]
DefinedTradeContact=use.[SellerContact]
PostalTradeAddress=use.[SellerAddress]
URIUniversalCommunication=validate(unc)xtra.[Dokument.Eigendaten]|[Email]
SpecifiedTaxRegistration=use.[SellerTaxRegistrations]

[SellerIDs]
Item1=data.[NummerBeiPerson]

[SellerGlobalIDs]
;Empty!

[SellerTaxRegistrations]
Item1=xtra.[Dokument.Eigendaten]|[USTIdNr]

[SellerAddress]
LineOne=xtra.[Dokument.Eigendaten]|[Strasse]
LineTwo=xtra.[Dokument.Eigendaten]|[Zusatz1]
LineThree=xtra.[Dokument.Eigendaten]|[Zusatz2]
CityName=xtra.[Dokument.Eigendaten]|[Ort]
PostcodeCode=xtra.[Dokument.Eigendaten]|[PLZ]
CountryID=xtra.[Dokument.Eigendaten]|[Land]

[SellerCompany]
ID=use.[SellerCompanyIDs]
TradingBusinessName=xtra.[Dokument.Eigendaten]|[Firma]
PostalTradeAddress=use.[SellerAddress]

[SellerCompanyIDs]
;Item1=data.[NummerBeiPerson]
;Empty

[SellerContact]
DepartmentName=""""
PersonName=validate(bt-41)format.[eigenvorname] [eigennachname]
EmailURIUniversalCommunication=xtra.[Dokument.Eigendaten]|[Email]
FaxUniversalCommunication=validate(tel)xtra.[Dokument.Eigendaten]|[Fax]
;TelephoneUniversalCommunication=validate(tel)xtra.[Dokument.Eigendaten]|[Telefon1]
TelephoneUniversalCommunication=validate(tel)format.[EigenTelefon1]|[EigenMobil]|[EigenTelefon2]

;################### PaymentMeans ######################
[PaymentMeans]
ZahlungsArt=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[ZUGFeRD]
Information=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[Bezeichnung]

[ZahlungBank]
TypeCode=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[ZUGFeRD]
Information=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[Bezeichnung]
PayeePartyCreditorFinancialAccount=use.[SellerBankAccount]
PayeeSpecifiedCreditorFinancialInstitution=xtra.[Dokument.Eigendaten]|[BIC]

[ZahlungNoBank]
TypeCode=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[ZUGFeRD]
Information=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[Bezeichnung]

[ZahlungLastschrift]
TypeCode=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[ZUGFeRD]
Information=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[Bezeichnung]
PayerPartyDebtorFinancialAccount=""TODO: Käuferbankkonto""
PayeeSpecifiedCreditorFinancialInstitution=""fixe TestBIC""

[ZahlungKarte]
TypeCode=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[ZUGFeRD]
Information=data.parent.TVorgang_TVorgangZahlungsArt_FixedChoice|[Bezeichnung]
ApplicableTradeSettlementFinancialCard=use.[BuyerCard]

[SellerBankAccount]
AccountName=xtra.[Dokument.Eigendaten]|[Inhaber]
IBANID=xtra.[Dokument.Eigendaten]|[IBAN]

[BuyerCard]
ID=""TODO: Kartennummer""
CardholderName=""TODO: Inhaber der Karte""

;################### Notes ######################
[Notes]
VorText=""""
NachText=""""
FussText=""""
Regulatory=""""

[NotesFahrzeug]
Fahrzeug=""""

[ExtraSettings]
VorText=data.[KopfText]

[VorText]
Content=validate(xtraSettings)data.[KopfText]
ContentCode=""""
SubjectCode=""AAI""

[NachText]
Content=data.[FussText]
ContentCode=""""
SubjectCode=""AAI""

[FussText]
Content=format.[@FussText1]lf[@FussText2]lf[@FussText3]lf[@FussText4]
ContentCode=""""
SubjectCode=""AAI""

[Regulatory]
Content=load.Regulatory.txt
ContentCode=""""
SubjectCode=""REG""

[Fahrzeug]
Content=format.[@FahrzeugKfzLabel] [@FahrzeugKfz]lf[@FahrzeugHerstellerLabel] [@FahrzeugHersteller]lf[@FahrzeugModellLabel] [@FahrzeugModell]lf[@FahrzeugFINLabel] [@FahrzeugFIN]
ContentCode=""""
SubjectCode=""AAI""
;###################### Details ########################
[TradeLineItem]
Sortierung=data.[Sorting]
Typ=data.[Typ]
Gruppe=data.[Gruppe]
Vorschrift=data.[Berechnungsvorschrift]
Position=data.[Position]
BasisMenge=""1""
Menge=data.[Anzahl]
MengeBerechnet=data.[Anzahl]
Einheit=data.[ZF_Einheit]
ArtikelNr=data.[Artikel Nr]
ArtikelNrKunde=""""
GlobalId=data.[EANCode]
GlobalIdType=""0088""
Name=validate(xtraSettings)data.zeile1.[Bezeichnung]
Beschreibung=validate(xtraSettings)data.abzeile2.[Bezeichnung]
NettoStueckPreis=data.[Preis]
Preis=data.[Netto]
ProcZuschlagAbzug=data.[Abzug]
MWSt=data.[MWSt]
MWStCode=data.[ZF_Steuerkategorie]
MWStType=""VAT""
Freitext=data.[Bezeichnung]
ZwischenSumme=data.[Netto]

[ZuschlagVorRechnungsbetrag]
Menge=data.[Anzahl]
Einheit=data.[Einheit]
Id=data.[Artikel Nr]
Beschreibung=data.[Bezeichnung]
EinzelPreis=data.[Preis]
Preis=data.[Netto]
MWSt=data.[MWSt]

[ZuschlagAbzug]
Beschreibung=data.[Bezeichnung]
Prozent=data.[Prozent]
Betrag=data.[Wert]

[Taxes]
Netto=data.[Netto]
Brutto=data.[Brutto]
MWSt=data.[MWSt]
MWStCode=""S""
MWStType=""VAT""

[PaymentTerms]
Description=data.[Beschreibung]
Frist=data.[Frist]
Wert=data.[Wert]
Datum=data.[Datum]

;################### Technische Umsetzung #####################
[Konstanten]
Arbeitsleistung=""Arbeitsleistung""
Materialkosten=""Materialkosten""
Durchlaufend=""durchlaufender Posten""
NoRabatt=""nicht rabattierbar""
NoSkonto=""nicht skontierbar""
Rabatt=""Rabatt""
Aufschlag=""Aufschlag""
fZuschlagVorRechnungsBetrag=""{0} {1} {3} zu je {4} (zzgl. {5:P} MWSt)""
fZwischenSumme=""Zwischensumme: {0}""
fGruppenSumme=""Abschnittssumme: {0}""
fAlternativArtikel=""Nicht berechneter alternativer Artikel: Vorgeschlagene Menge: {0}""
fZuschlagAbzugVorRechnungsBetrag=""{0}: {1:P}""
fZuschlagAbzugNachRechnungsBetrag=""{0}: {1}""
FahrzeugProjektName=""Fahrzeugservice""

[_Format_]
SellerUniversalCommunication=
BuyerUniversalCommunication=
Anrede=data.[Anrede]
Titel=data.[Titel]
Vorname=data.[VorName]
Nachname=data.[NachName]
Firma=data.[Firma]
Name=format.[Vorname] [Nachname]
;Name=format.[Anrede] [Titel] [Vorname] [Nachname]
LieferAnrede=data.[Anrede]
LieferTitel=data.[Titel]
LieferVorname=data.[VorName]
LieferNachname=data.[NachName]
LieferFirma=data.[Firma]
LieferName=format.[LieferVorname] [LieferNachname]
;LieferName=format.[LieferAnrede] [LieferTitel] [LieferVorname] [LieferNachname]
Eigenvorname=xtra.[Dokument.Eigendaten]|[Vorname]
Eigennachname=xtra.[Dokument.Eigendaten]|[Nachname]
Eigenfirma=xtra.[Dokument.Eigendaten]|[Firma]
Eigenname=format.[Eigenvorname] [Eigennachname]
EigenTelefon1=xtra.[Dokument.Eigendaten]|[Telefon1]
EigenTelefon2=xtra.[Dokument.Eigendaten]|[Telefon2]
EigenMobil=xtra.[Dokument.Eigendaten]|[Mobil]
Vorgangsnummer=data.[VorgangNummer]
Kundennummer=data.[PersonNummer]
FussText1=xtra.[Dokument.Eigendaten]|[Fusszeilentext1]
FussText2=xtra.[Dokument.Eigendaten]|[Fusszeilentext2]
FussText3=xtra.[Dokument.Eigendaten]|[Fusszeilentext3]
FussText4=xtra.[Dokument.Eigendaten]|[Fusszeilentext4]
FahrzeugKfzLabel=""KFZ-Nummer:""
FahrzeugKfz=data.child.TVorgang_TVorgangFahrzeug|[KFZKennzeichen]
FahrzeugHerstellerLabel=""Hersteller:""
FahrzeugHersteller=data.child.TVorgang_TVorgangFahrzeug|[Hersteller]
FahrzeugModellLabel=""Modell:""
FahrzeugModell=data.child.TVorgang_TVorgangFahrzeug|[Modell]
FahrzeugFINLabel=""Fahrgestellnummer""
FahrzeugFIN=data.child.TVorgang_TVorgangFahrzeug|[FIN]

;############ Briefpapiervariablen für Fußtextersetzungen ###############
@IBAN=xtra.[Dokument.Eigendaten]|[IBAN]
@BIC=xtra.[Dokument.Eigendaten]|[BIC]
@BANK=xtra.[Dokument.Eigendaten]|[Bank]
@INHABER=xtra.[Dokument.Eigendaten]|[Inhaber]
@EMAIL=xtra.[Dokument.Eigendaten]|[Email]
@WWW=xtra.[Dokument.Eigendaten]|[WWW]
@VORNAME=xtra.[Dokument.Eigendaten]|[Vorname]
@NACHNAME=xtra.[Dokument.Eigendaten]|[Nachname]
@FIRMA=xtra.[Dokument.Eigendaten]|[Firma]
@USTIDNR=xtra.[Dokument.Eigendaten]|[USTIdNr]
";
        /// <summary>
        /// The current directory is saved and restored in finally, because the steps run here may
        /// change it.
        /// </summary>
        public KitPrintJobResult PerformVirtualPrintJob(out byte[] OutputData)
        {
            // capture current directory:
            var oldCurDir = Environment.CurrentDirectory;
            // Stays null until CreateERechnung hands back the serialized XML.
            OutputData = null;
            try
            {
                // A non-empty "Watermark.Draft" setting marks a test invoice, which is passed to
                // the session as isTest.
                var WASM_IRM = PrintJobInfos.ExtraSettings.ContainsKey("Watermark.Draft") && !string.IsNullOrEmpty(PrintJobInfos.ExtraSettings["Watermark.Draft"] as string);
                // The job's DataSet is disposed when this block ends, whether the invoice was
                // built or an exception left the block.
                using (var ds = PrintJobInfos.Data)
                {
                    // The init object bundles the DataSet, the extra settings, the shared ZUGFeRD
                    // folder and the test flag. CreateERechnung later uses init.path to find the
                    // mapping file.
                    var init = new ZF_Session_Init(ds, PrintJobInfos.ExtraSettings, ZUGFeRD_SharedFiles, WASM_IRM);
                    // Writes the session input as binary and as JSON to the log, on debug or on
                    // failure. Its own errors are swallowed so that they never hide the original
                    // result or exception.
                    Action debugHelper = () =>
                    {
                        try
                        {
                            string jsonSerializedData;
                            using (var SWDat = new SerializationWriter())
                            {
                                init.SerializeOwnedData(SWDat, null);
                                ErrorHandler.WriteBytesFileToLog("ZUGFeRDCreateSession.dat", SWDat.ToArray());
                            }
                            jsonSerializedData = JsonConvert.SerializeObject(init, Formatting.Indented);
                            ErrorHandler.WriteMessageFileToLog("ZUGFeRDCreateSession.json", jsonSerializedData);
                        }
                        catch
                        {
                        }
                    };
                    // With debugging on, the session input is logged before processing. After a
                    // failure it is logged again through the same helper under the same file
                    // names.
                    if (ShouldDebug())
                    {
                        debugHelper();
                    }
                    try
                    {
                        // returnPDF keeps its default of false here, so a regular print job never
                        // asks the validator for a PDF preview.
                        var result = CreateERechnung(init, out OutputData);


                        // A result other than success is logged together with the session dump,
                        // but it is returned to the caller, not thrown.
                        if (result != KitPrintJobResult.FinishedSuccessfully)
                        {
                            ErrorHandler.WriteMessageFileToLog("CreateERechnungFailed.log", "KitPrintJobResult == " + result);
                            debugHelper();
                        }
                        return result;
                    }
                    catch (Exception ex)
                    {
                        // The detailed exception text goes to the log before wrapping, so the full
                        // stack of the inner failure is kept even if the caller shows only the
                        // outer message.
                        ErrorHandler.WriteMessageFileToLog("CreateERechnung.err", ErrorHandler.GetDebugInfo(ex));
                        debugHelper();

                        // The original exception stays available as InnerException. The German
                        // InvalidDataException messages from CreateERechnung therefore reach the
                        // caller only wrapped in this one.
                        throw new Exception("Exception in ZUGFeRD-VirtualPrintJob.", ex);
                    }
                }
            }

            finally
            {
                // re-set current directory:
                Environment.CurrentDirectory = oldCurDir;
            }

        }
        /// <summary>
        /// Fixed order: validation and session, header values, VAT pre-check, agreement, notes,
        /// taxes, percentage notes, special totals, order, delivery, payment, lines. The percentage
        /// notes step must come before the totals step, because it fills ZuschlagAbzugInfos, and
        /// the totals step must come before payment, which reads Totals. The VAT pre-check must
        /// come before any tax category is set, because those use session.vatInfo.
        /// </summary>
        internal KitPrintJobResult CreateERechnung(ZF_Session_Init init, out byte[] OutputData, bool returnPDF = false)
        {
            // Fails with InvalidOperationException before any mapping or invoice work when the
            // DataSet, the TVorgang table, the extra settings or the special data are missing.
            var session = ZF_InitialValidation(init);

            // The Mapping constructor links itself into the session. The xtra. and load. values
            // are looked up here, once, while the entries are compiled.
            var mapping = new Mapping(GetIniMapping(init.path), session);

            // Creates session.Rechnung from the Basis section. Every later step writes into
            // session.Rechnung, so this call must come first.
            var invoice = this.ZF_CreateInitialInvoiceAndInitSession(mapping, init.isTest);

            // The return value is not used here. The later steps read the stored session.vatInfo
            // instead.
            this.ZF_PreInvestigateVat(session);

            ZF_Handle_ApplicableHeaderTradeAgreement(mapping);

            ZF_Handle_Notes(mapping);

            ZF_Handle_ApplicapleTradeTax(mapping);

            ZF_Handle_ZuschlagAbzugAsNotes(mapping);

            // The returned totals object is also stored in session.Totals, where the payment step
            // reads GrandTotal and SkontoTotalBrutto.
            var totals = ZF_Handle_OfficeFreund_MWStAuswertung(mapping);

            ZF_Handle_OrderInfos(mapping);

            // Kept because the empty-delivery fallback below needs the delivery and buyer
            // addresses collected here.
            var deliveryInfos = ZF_Handle_DeliveryInfos(mapping);

            ZF_Handle_PaymentInfos(mapping);

            // Line-level allowances and charges from surcharge rows land in
            // invoice.AllowanceCharge, next to the percentage allowances from the totals step. The
            // summing loop below adds up both kinds.
            ZF_Handle_LineItemsAllowanceCharges(mapping);

            ExtraSettingsExtensions.ZF_VorTextParser(session);

            #region Summen berechnen

            // AllowanceTotal is kept negative here and negated when written. Example: allowances
            // of 10 and 5 give AllowanceTotal −15, written as 15.00.
            foreach (var allow in invoice.AllowanceCharge.Items)
            {
                if (allow.ChargeIndicator.ToDotNet().Value)
                {
                    // Charges are added with their positive amount. Allowances go the other way,
                    // into the negative AllowanceTotal.
                    totals.ChargeTotal += allow.ActualAmount.Value;
                }
                else
                {
                    totals.AllowanceTotal -= allow.ActualAmount.Value;
                }
            }
            // Each header total is fixed to two decimals before it is combined, so the derived tax
            // basis and tax total below come from the same values that appear in the XML.
            invoice.LineTotalAmount = totals.LineTotal.SetDecimals(2);
            invoice.AllowanceTotalAmount = (-totals.AllowanceTotal).SetDecimals(2);
            invoice.ChargeTotalAmount = totals.ChargeTotal.SetDecimals(2);

            // Tax basis = line total − allowances + charges, taken from the rounded values so the
            // document totals add up exactly. Tax total is derived as grand total − basis.
            // Example: 100.00 − 15.00 + 5.00 = 90.00; with a grand total of 107.10 the tax is
            // 17.10.
            var wasBasis = invoice.LineTotalAmount - invoice.AllowanceTotalAmount + invoice.ChargeTotalAmount;
            invoice.TaxBasisAmount = wasBasis;
            invoice.GrandTotalAmount = totals.GrandTotal.SetDecimals(2);
            invoice.TaxTotalAmount = invoice.GrandTotalAmount - invoice.TaxBasisAmount;
            // Example: a grand total of 107.10 and absolute surcharges after the invoice amount of
            // 20 give a prepaid amount of −20.00 and a due amount of 127.10. The due amount is
            // computed from the unrounded totals and is also stored back in totals.PayableTotal.
            invoice.TotalPrepaidAmount = totals.PrepaidTotal.SetDecimals(2);
            // Due amount = grand total − prepaid. PrepaidTotal starts as the negative of the
            // absolute surcharges after the invoice amount, so those surcharges raise the due
            // amount.
            invoice.DuePayableAmount = totals.PayableTotal = (totals.GrandTotal - totals.PrepaidTotal);

            // The header tax entries were added by several steps with full precision. They are
            // fixed to two decimals only here, after every step has contributed.
            foreach (var item in invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement.ApplicableTradeTax)
            {
                if (item.CalculatedAmount != null) item.CalculatedAmount.Value = item.CalculatedAmount.Value.SetDecimals(2);
                if (item.BasisAmount != null) item.BasisAmount.Value = item.BasisAmount.Value.SetDecimals(2);
            }
            // Header allowances and charges get the same two-decimal treatment, including their
            // basis amounts where one is set.
            foreach (var item in invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement.SpecifiedTradeAllowanceCharge)
            {
                if (item.ActualAmount != null) item.ActualAmount.Value = item.ActualAmount.Value.SetDecimals(2);
                if (item.BasisAmount != null) item.BasisAmount.Value = item.BasisAmount.Value.SetDecimals(2);
            }
            // Only lines with a gross price are checked. A line with just a net price keeps its
            // value as computed.
            foreach (var item in invoice.Instance.SupplyChainTradeTransaction.IncludedSupplyChainTradeLineItem)
            {
                var gp = item.SpecifiedLineTradeAgreement.GrossPriceProductTradePrice;
                if (gp != null)
                {
                    // Unit prices are rounded to 4 decimals only on lines without a gross-price
                    // allowance. Lines with one keep full precision, so gross − allowance = net
                    // still holds.
                    if (gp.AppliedTradeAllowanceCharge == null || gp.AppliedTradeAllowanceCharge.ActualAmount == null || gp.AppliedTradeAllowanceCharge.ActualAmount.Value == 0)
                    {
                        if (item.SpecifiedLineTradeAgreement.NetPriceProductTradePrice != null)
                        {
                            item.SpecifiedLineTradeAgreement.NetPriceProductTradePrice.ChargeAmount.Value = item.SpecifiedLineTradeAgreement.NetPriceProductTradePrice.ChargeAmount.Value.SetDecimals(4);
                        }
                        if (item.SpecifiedLineTradeAgreement.GrossPriceProductTradePrice != null)
                        {
                            item.SpecifiedLineTradeAgreement.GrossPriceProductTradePrice.ChargeAmount.Value = item.SpecifiedLineTradeAgreement.GrossPriceProductTradePrice.ChargeAmount.Value.SetDecimals(4);
                        }
                    }
                }
            }
            // If the delivery block is empty, the ship-to address is taken from the delivery
            // address, or from the buyer address if there is none, so the invoice always has a
            // delivery party.
            if (invoice.Delivery != null && invoice.Delivery.IsEmpty())
            {
                invoice.Delivery.ShipToTradeParty = new TradePartyType()
                {
                    PostalTradeAddress = deliveryInfos.LieferAddress == null ? deliveryInfos.BuyerAddress.ToObject<TradeAddressType>() : deliveryInfos.LieferAddress.ToObject<TradeAddressType>()
                };

            }

            #endregion

            // The conformance level in ExtraSettings and the guideline ID are set together, so the
            // embedded XML and the PDF metadata agree.
            if (session.isXRechnung)
            {
                PrintJobInfos.ExtraSettings["PDF.ZUGFeRDConformanceLevel"] = "XRECHNUNG";
                // Only XRechnung overwrites the guideline ID. Other invoices keep the value that
                // ZUGFeRD_Invoice set up.
                invoice.Instance.ExchangedDocumentContext.GuidelineSpecifiedDocumentContextParameter.ID.Value = "urn:cen.eu:en16931:2017#compliant#urn:xeinkauf.de:kosit:xrechnung_3.0";
            }
            else
            {
                PrintJobInfos.ExtraSettings["PDF.ZUGFeRDConformanceLevel"] = "EN 16931";
            }

            if (session.isXRechnung)
            {
                var Buyer = invoice.Buyer;
                string email = null;
                var Seller = invoice.Seller;
                // XRechnung needs electronic addresses for buyer and seller. For the buyer, the
                // contact email is tried first, then the "Email" entry of "Dokument.Fremddaten".
                if (Buyer.URIUniversalCommunication == null &&
                            Buyer.DefinedTradeContact != null &&
                            Buyer.DefinedTradeContact.EmailURIUniversalCommunication != null &&
                            Buyer.DefinedTradeContact.EmailURIUniversalCommunication.URIID != null)
                {
                    Buyer.URIUniversalCommunication = Buyer.DefinedTradeContact.EmailURIUniversalCommunication.URIID.Value.ToZUGFeRD_UniversalCommunication(true);
                }
                else if (
                    (email =
                    session.xtras.Where(a => a.Key == "Dokument.Fremddaten").
                    Select(a => a.Value).Cast<Dictionary<string, object>>().
                    Select(a => a.Where(c => c.Key == "Email").Select(c => c.Value as string).
                        Where(c => !string.IsNullOrWhiteSpace(c)).FirstOrDefault()).FirstOrDefault()) != null)
                {
                    Buyer.URIUniversalCommunication = email.ToZUGFeRD_UniversalCommunication(true);
                }

                // The seller only gets the contact email fallback. No extra-settings source is
                // tried for the seller here.
                if (Seller.URIUniversalCommunication == null &&
                   Seller.DefinedTradeContact != null &&
                   Seller.DefinedTradeContact.EmailURIUniversalCommunication != null &&
                   Seller.DefinedTradeContact.EmailURIUniversalCommunication.URIID != null)
                {
                    Seller.URIUniversalCommunication = Seller.DefinedTradeContact.EmailURIUniversalCommunication.URIID.Value.ToZUGFeRD_UniversalCommunication(true);
                }
            }

            // Cleanup removes empty sub-elements. A party left with nothing after cleanup stops
            // the job with a German message, which is shown to the user.
            if (invoice.Buyer.CleanupAndCheckIfEmpty())
            {
                throw new InvalidDataException("Käufer enthält keine Daten");
            }
            if (invoice.Seller.CleanupAndCheckIfEmpty())
            {
                throw new InvalidDataException("Verkäufer enthält keine Daten");
            }
            if (invoice.Delivery.CleanupAndCheckIfEmpty())
            {
                throw new InvalidDataException("Lieferinformationen enthält keine Daten");
            }

            // Payment means that are empty after cleanup are removed, so an unmatched payment code
            // does not leave an empty element in the XML.
            var paymeans = invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement.SpecifiedTradeSettlementPaymentMeans.Where(i => !i.CleanupAndCheckIfEmpty()).ToArray();
            invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement.SpecifiedTradeSettlementPaymentMeans = paymeans;

            // The invoice object is serialized once at this point. Nothing changed on it after
            // this line reaches the XML.
            var ZUGFeRDInvoice = invoice.SaveToBytes();
            string errorInvoice = null;
            #region SCHEMA-Validierung
            string errorSchema = null;

            string htmlResult = null;
            string jsonResult = null;
            string embedToken = null;
            byte[] pdfResult = null;

            // errorInvoice is never assigned above, so validation always runs.
            if (string.IsNullOrEmpty(errorInvoice))
            {
                ImportResponse ResultImport;
                if (!session.isXRechnung)
                {
                    // Two different validator calls are used: the strict call with token for
                    // ZUGFeRD, and the XML validation for XRechnung. Both pass on returnPDF, so a
                    // PDF preview is produced only when it was requested.
                    ResultImport = Mustang.ImportFacade.ValidateStrictWithToken(ZUGFeRDInvoice, null, returnPDF).GetResult();
                }
                else
                {
                    ResultImport = Mustang.ImportFacade.ValidateXml(ZUGFeRDInvoice, true, null, returnPDF).GetResult();
                }
                // Only a valid result provides the preview, token and optional PDF. Otherwise the
                // numbered errors are collected from the validation report's "messages/error"
                // elements into the SCHEMATRON setting.
                if (ResultImport != null && ResultImport.IsValid.HasValue && ResultImport.IsValid.Value)
                {
                    // The pending results are waited for before the preview HTML, JSON, token and
                    // optional PDF are read from ResultImport.
                    ResultImport.WaitAll(false);

                    errorSchema = string.Empty;
                    htmlResult = ResultImport.VisualHTML.GetText();
                    jsonResult = ResultImport.XmlValidation2Json();
                    embedToken = ResultImport.GetToken();
                    pdfResult = returnPDF ? ResultImport.VisualPDF : null;
                }
                else
                {
                    // The validation report is parsed as XML. The element names are compared as
                    // XNames without a namespace, so only unqualified "messages" and "error"
                    // elements are collected.
                    var ResultXML = XDocument.Parse(ResultImport.XmlValidationResult.GetText());

                    // Errors are numbered in document order and separated by a blank line.
                    // Example: two errors give "1. first", an empty line, then "2. second".
                    errorSchema = string.Join(Environment.NewLine + Environment.NewLine, ResultXML.Descendants().Where(d => d.Name == "messages").Descendants().Where(d => d.Name == "error").Select((error, i) => ((i + 1) + ". " + error.Value)).ToArray());
                    // In the failure case the JSON is the raw validation report turned into JSON,
                    // not the XmlValidation2Json form that the success case uses.
                    jsonResult = JsonConvert.SerializeXNode(ResultXML);
                    htmlResult = ResultImport.VisualHTML.GetText();
                }
            }
            #endregion


            OutputData = ZUGFeRDInvoice;

            var xmlResultAsString = ZUGFeRDInvoice.GetText();
            PrintJobInfos.ExtraSettings["PDF.ZUGFeRDVersion"] = "2.1";
            PrintJobInfos.ExtraSettings["ZUGFeRD.Validation.XSD"] = errorInvoice;
            // A valid result leaves errorSchema empty, which is stored as null. A non-null
            // SCHEMATRON entry therefore always means that validation found errors.
            PrintJobInfos.ExtraSettings["ZUGFeRD.Validation.SCHEMATRON"] = (!string.IsNullOrWhiteSpace(errorSchema) ? errorSchema : null);
            PrintJobInfos.ExtraSettings["ZUGFeRD.XML"] = xmlResultAsString;
            PrintJobInfos.ExtraSettings["ZUGFeRD.PreviewHtml"] = htmlResult;
            PrintJobInfos.ExtraSettings["ZUGFeRD.InfoJson"] = jsonResult;
            PrintJobInfos.ExtraSettings["ZUGFeRD.EmbedToken"] = embedToken;
            // The PDF entry is written only when requested. Otherwise an earlier value under that
            // key is left as it was.
            if (returnPDF)
            {
                PrintJobInfos.ExtraSettings["ZUGFeRD.PreviewPdf"] = pdfResult;
            }

            // The log files are written only after the ExtraSettings entries are set, and failures
            // while logging are ignored, so they cannot change the result.
            if (ShouldDebug())
            {
                try
                {
                    ErrorHandler.WriteMessageFileToLog("ZUGFeRDCreateSession.result.json", jsonResult);
                    if (!string.IsNullOrEmpty(htmlResult)) ErrorHandler.WriteMessageFileToLog("ZUGFeRDCreateSession.result.html", htmlResult);
                    ErrorHandler.WriteMessageFileToLog("ZUGFeRDCreateSession.result.xml", xmlResultAsString);
                }
                catch
                {

                }
            }

            // The XML is returned even when validation fails. The validation errors reach the
            // caller through ExtraSettings, not through the result code.
            return (OutputData == null ? KitPrintJobResult.VirtualPrintJobNotSupported : KitPrintJobResult.FinishedSuccessfully);
        }

        /// <summary>
        /// For VAT IDs with scheme "VA", the country code of the address is prefixed if it is
        /// missing, case-insensitively. Example: "123456789" with DE becomes "DE123456789".
        /// </summary>
        private void Fix(TaxRegistrationType[] specifiedTaxRegistration, CountryIDType countryID)
        {
            // Without a country there is no prefix to add, so the VAT IDs stay as they are.
            if (specifiedTaxRegistration == null || countryID == null || countryID.Value == null)
            {
                return;
            }

            // Only registrations whose ID carries scheme "VA" are touched. Other registrations,
            // such as plain tax numbers, stay unchanged.
            foreach (var tax in specifiedTaxRegistration.Where(a => a.ID != null && a.ID.schemeID == "VA"))
            {
                // The country code is escaped and anchored at the start. An ID that already begins
                // with it, in any case such as "de123", is left alone.
                if (!Regex.IsMatch(tax.ID.Value, "^" + Regex.Escape(countryID.Value.ToString()), RegexOptions.IgnoreCase))
                {
                    tax.ID.Value = countryID.Value.ToString() + tax.ID.Value;
                }
            }
        }

        private void ZuMWStAufschlüsselungHinzufuegen(StringBuilder sb_mwstAufschl, Mapping mapping, ValueProviderSession session, Dictionary<string, KeyValuePair<string[], object>[]> valsProz, Dictionary<string, KeyValuePair<string[], object>[]> valsSkonto)
        {
        }

        /// <summary>
        /// Dictionary of accessors for one ini section. Its indexer and Add wrap failures in
        /// messages that name both the entry and the section (MainKey), so mapping errors can be
        /// located.
        /// </summary>
        internal class AccessorMap : Dictionary<string, ValueAccessor>
        {
            /// <summary>
            /// Set when the map is added to a Mapping. While TranslateEntriesForSection is still
            /// filling the map, it is empty.
            /// </summary>
            internal string MainKey = "";

            public new ValueAccessor this[string key]
            {
                get
                {
                    try
                    {
                        // A missing key makes the base indexer throw. The rethrown
                        // KeyNotFoundException names the entry and the section. TryGetValue is not
                        // wrapped and simply returns false.
                        return base[key];
                    }
                    catch (Exception ex)
                    {
                        throw new KeyNotFoundException(string.Format("Mappingfehler: '{0}' wurde nicht in '{1}' gefunden.", key, MainKey), ex);
                    }
                }
                set
                {
                    try
                    {
                        base[key] = value;
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException(string.Format("Mappingfehler: '{0}' konnte nicht in '{1}' gesetzt werden.", key, MainKey), ex);
                    }
                }
            }

            /// <summary>
            /// A key that appears twice in one section makes base.Add throw. The rethrown
            /// InvalidOperationException names that entry.
            /// </summary>
            public new void Add(string key, ValueAccessor value)
            {
                try
                {
                    base.Add(key, value);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Mappingfehler: '{0}' konnte nicht in '{1}' gesetzt werden.", key, MainKey), ex);
                }
            }
        }

        /// <summary>
        /// Whole mapping, keyed by section. Building it also sets session.mapping, which "use." and
        /// "format." accessors need at read time.
        /// </summary>
        internal class Mapping : Dictionary<string, AccessorMap>
        {
            /// <summary>
            /// The session is shared by every accessor of this mapping. The setter is private, so
            /// it is fixed at construction.
            /// </summary>
            internal ValueProviderSession session { get; private set; }

            public Mapping(IniFile_InMemory ini, ValueProviderSession session) : base()
            {
                // Set first, so the session and the mapping refer to each other. The use. and
                // format. accessors read session.mapping only when they are evaluated.
                session.mapping = this;
                this.session = session;

                // make entries:

                foreach (var kv in ini.Enumerate().AsParallel().Select(kv => TranslateEntriesForSection(kv)))
                {
                    this.Add(kv.Key, kv.Value);
                }
            }

            private KeyValuePair<string, AccessorMap> TranslateEntriesForSection(KeyValuePair<string, IEnumerable<KeyValuePair<string, string>>> info)
            {
                // Entries are also compiled in parallel, so ValueAccessor constructors, including
                // xtra. lookups and load. file reads, must not depend on one another.
                var entry = info.Value.AsParallel().Select(kv => TranslateEntry(kv));
                var accessor = new AccessorMap();
                foreach (var e in entry)
                {
                    accessor.Add(e.Key, e.Value);
                }
                return new KeyValuePair<string, AccessorMap>(info.Key, accessor);
            }

            private KeyValuePair<string, ValueAccessor> TranslateEntry(KeyValuePair<string, string> kv)
            {
                // Each value path is compiled at once by the ValueAccessor constructor. A bad path
                // is stored as a deferred error, not thrown here.
                return new KeyValuePair<string, ValueAccessor>(kv.Key, new ValueAccessor(kv.Value, session));
            }

            /// <summary>
            /// Reads use the lower-cased key, but the setter and Add store the key as given.
            /// Lookups therefore rely on section names already being lower case in the ini.
            /// </summary>
            public new AccessorMap this[string key]
            {
                get
                {
                    try
                    {
                        return base[key.ToLower()];
                    }
                    catch (Exception ex)
                    {
                        throw new KeyNotFoundException(string.Format("Mappingfehler: Kategorie '{0}' wurde nicht gefunden.", key), ex);
                    }
                }
                set
                {
                    try
                    {
                        if (value != null)
                        {
                            value.MainKey = key;
                        }
                        base[key] = value;
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException(string.Format("Mappingfehler: Kategorie '{0}' konnte nicht gesetzt werden.", key), ex);
                    }
                }
            }

            public new void Add(string key, AccessorMap value)
            {
                try
                {
                    if (value != null)
                    {
                        value.MainKey = key;
                    }
                    base.Add(key, value);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format("Mappingfehler: Kategorie '{0}' konnte nicht gesetzt werden.", key), ex);
                }
            }
        }

        /// <summary>
        /// One compiled mapping entry. It keeps the original path for error messages and a Func
        /// that reads a value for a given row. The getters choose the row, turn error values into
        /// thrown exceptions and convert the result.
        /// </summary>
        internal class ValueAccessor
        {
            private readonly ValueProviderSession session;
            private readonly string valuePath;
            /// <summary>
            /// Each accessor builds its own validator table. The keys are lower case to match the
            /// lower-casing in GetValidationWrapper.
            /// </summary>
            private Dictionary<string, Func<object, object>> validators = new Dictionary<string, Func<object, object>>();

            public ValueAccessor(string valuePath, ValueProviderSession session)
            {
                this.session = session;
                this.valuePath = valuePath;
                CreateValidatorDictionary();
                // The accessor function is built once here and reused for every row it is
                // evaluated with.
                this._Value = GetAccessorFor(valuePath);
            }

            private void CreateValidatorDictionary()
            {
                // "tel" and "fax" share the same phone cleanup.
                validators.Add("tel", (input) => validatePhone(input));
                validators.Add("fax", (input) => validatePhone(input));
                // Only string input yields a value. DBNull or any other type becomes null.
                validators.Add("unc", (input) => validateUniversalCommunication(input));
                validators.Add("bt-41", x => validateEmtpyToDefault("Zentrale", x));
                // Applies RemoveWeidezaun to the text form of the value. Null stays null.
                validators.Add("xtrasettings", (input) => removeExtraSettingsWeidezaun(input));
            }

            /// <summary>
            /// Used for "bt-41", the seller contact person. A null or blank name is replaced by
            /// "Zentrale", so the contact never ends up empty.
            /// </summary>
            private static object validateEmtpyToDefault(string defaultText, object input)
            {
                if (input == null) return defaultText;
                if (!string.IsNullOrWhiteSpace(input.ToString())) return input;
                return defaultText;
            }

            /// <summary>
            /// Keeps only digits and a '+' in first position, then writes that '+' as "00".
            /// Example: "+49 (30) 123-45" becomes "00493012345". A '+' later in the string is
            /// dropped.
            /// </summary>
            private static object validatePhone(object input)
            {
                if (input == null) return null;
                // The index in the '+' test counts within the already filtered characters.
                // Example: " +49 30" keeps its '+' and gives "004930", while "0+49" drops the '+'
                // and gives "049".
                return new string((input.ToString().Where(c => Char.IsDigit(c) || c == '+').Where((c, i) => c != '+' || i == 0).ToArray())).Replace("+", "00");
            }

            private static object removeExtraSettingsWeidezaun(object input)
            {
                if (input == null) return null;
                return input.ToString().RemoveWeidezaun();
            }

            private static object validateUniversalCommunication(object input)
            {
                // A DBNull from a data column is not a string, so it also yields null.
                if (!(input is string)) return null;
                return ((string)input).ToZUGFeRD_UniversalCommunication(true);
            }

            /// <summary>
            /// Turns one mapping value into a row accessor. The first character picks the source: a
            /// quote for a constant, then data., xtra., special., format., use., load. or
            /// validate(key). Errors are returned as exception objects, not thrown, so a bad entry
            /// fails only when it is read, and then with its path attached.
            /// </summary>
            private Func<DataRow, object> GetAccessorFor(string valuePath)
            {
                // An empty or whitespace entry maps to an empty string, never to null. Sections
                // can therefore declare optional fields with "" and still resolve them.
                if (string.IsNullOrWhiteSpace(valuePath)) return row => "";
                try
                {
                    // Trimmed first, so blanks after '=' in the INI do not hide the prefix
                    // character.
                    valuePath = valuePath.Trim();
                    switch (valuePath[0])
                    {
                        case '"':
                            // Only the opening quote is removed here, and GetAccessorForConstant
                            // drops an optional closing quote. Example: "AAI" becomes AAI, and ""
                            // becomes the empty string.
                            return GetAccessorForConstant(valuePath.Substring(1));
                        case 'd':
                        case 'D':
                            if (valuePath.StartsWith("data.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForDataSet(valuePath.Substring(5));
                            break;
                        case 'x':
                        case 'X':
                            if (valuePath.StartsWith("xtra.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForXtra(valuePath.Substring(5));
                            break;
                        case 's':
                        case 'S':
                            // The special data is looked up on every read. A missing key throws
                            // KeyNotFoundException straight from the dictionary instead of coming
                            // back as an error value.
                            if (valuePath.StartsWith("special.", StringComparison.OrdinalIgnoreCase)) return row => GetAccessorForDictionary(valuePath.Substring(8)).Invoke(session.special);
                            break;
                        case 'f':
                        case 'F':
                            if (valuePath.StartsWith("format.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForFormat(valuePath.Substring(7));
                            break;
                        case 'u':
                        case 'U':
                            if (valuePath.StartsWith("use.", StringComparison.OrdinalIgnoreCase)) return GetSubObjectAccessor(valuePath.Substring(4));
                            break;
                        case 'l':
                        case 'L':
                            if (valuePath.StartsWith("load.", StringComparison.OrdinalIgnoreCase)) return GetFileAccessor(valuePath.Substring(5));

                            break;
                        case 'v':
                        case 'V':
                            if (valuePath.StartsWith("validate(", StringComparison.OrdinalIgnoreCase))
                            {
                                // Example: validate(tel)xtra.[Dokument.Eigendaten]|[Fax] gives the
                                // key "tel" and the inner path xtra.[Dokument.Eigendaten]|[Fax].
                                // Without a ')' the path falls through to the deferred
                                // FormatException.
                                var r = valuePath.Substring(9);
                                var end = r.IndexOf(')');
                                if (end != -1)
                                {
                                    var key = r.Substring(0, end);
                                    r = r.Substring(end + 1);
                                    return GetValidationWrapper(key, r);
                                }
                            }
                            break;
                    }
                    // An unknown prefix does not throw at parse time. It yields a FormatException
                    // value that GetObjectValue and the other getters turn into a thrown error on
                    // first access.
                    return row => new FormatException(valuePath);
                }
                catch (Exception ex)
                {
                    // Exceptions thrown while parsing, for example by GetSubObjectAccessor or by
                    // the history path checks, are caught here and deferred to the first read as
                    // well.
                    return row => new FormatException(valuePath, ex);
                }
            }

            /// <summary>
            /// An unknown validator key is ignored and the inner accessor is returned unwrapped.
            /// Validator keys are compared in lower case, so "validate(xtraSettings)" matches
            /// "xtrasettings".
            /// </summary>
            private Func<DataRow, object> GetValidationWrapper(string key, string v)
            {
                Func<object, object> validator;
                // The inner path is parsed with the same dispatcher, so a validator can wrap any
                // prefix, including another validate(...).
                var accessor = GetAccessorFor(v);
                if (validators.TryGetValue(key.ToLower(), out validator))
                {
                    // The validator runs on every read, on the raw value returned by the inner
                    // accessor.
                    return row => validator(accessor(row));
                }
                return accessor;
            }

            /// <summary>
            /// The file is read once, when the mapping is built, and its text is cached for all
            /// rows. If the file does not exist, the value is null and the note is dropped by the
            /// empty-content filter.
            /// </summary>
            private Func<DataRow, object> GetFileAccessor(string v)
            {
                var folder = session.sharedfiles;
                // The file name is taken relative to the session's shared folder. Example:
                // load.Regulatory.txt reads Regulatory.txt from that folder.
                var file = Path.Combine(folder, v);
                if (ImpersonatedIO.File<ImpersonatedIO.OFUser>.Exists(file))
                {
                    var text = ImpersonatedIO.File<ImpersonatedIO.OFUser>.ReadAllText(file);
                    return row => text;
                }
                return row => null;
            }

            /// <summary>
            /// "use.[Section]" resolves at read time to the whole named section as a value
            /// dictionary. This lets sections nest, for example Buyer using BuyerAddress. A missing
            /// section gives null, not an error.
            /// </summary>
            private Func<DataRow, object> GetSubObjectAccessor(string v)
            {
                // An empty name makes v[0] throw. The exception is caught in GetAccessorFor and
                // deferred like any other parse error.
                if (v[0] == '[')
                {
                    if (v[v.Length - 1] != ']')
                    {
                        throw new FormatException("schließendes ']' erwartet.");
                    }
                    v = v.Substring(1, v.Length - 2);
                    return row =>
                     {
                         AccessorMap map;
                         // The section is looked up with a lower-cased name on the base
                         // dictionary. This works only because the ini section keys are stored in
                         // lower case, as the indexer of Mapping also assumes.
                         if (session.mapping.TryGetValue(v.ToLower(), out map))
                         {
                             // Each read evaluates the whole referenced section for the same row,
                             // so nested sections such as Buyer and BuyerAddress see the same data
                             // row.
                             return map.GetValues(row);
                         }
                         return null;
                     };
                }
                throw new FormatException("[ erwartet.");
            }

            /// <summary>
            /// One bracketed field: '[', then at least one character other than ']', then ']'.
            /// </summary>
            private static string cFeld = @"(\[[^\]]+\])";
            /// <summary>
            /// A format definition must start and end with a bracketed field. Fields may be joined
            /// only by '_', '-', '+', whitespace, '|', "lf" or "olf". Any other text fails the
            /// match, and the accessor then returns a FormatException for every row.
            /// </summary>
            private static Regex FormatParameters = new Regex("^(?<parts>" + cFeld + ")((?<parts>_|-|\\+|\\s|\\||o?lf)(?<parts>" + cFeld + "))*$", RegexOptions.ExplicitCapture);
            private static Regex BriefpapierVariablenErsetzer = new Regex(@"\@(IBAN|BIC|BANK|USTIDNR|INHABER|EMAIL|WWW|VORNAME|NACHNAME|FIRMA)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

            private Func<DataRow, object> GetAccessorForFormat(string v)
            {
                var m = FormatParameters.Match(v);
                // The regex is checked once, when the entry is compiled. A definition that does
                // not match yields an error value on every read.
                if (!m.Success) return row => new FormatException("format - Definition fehlerhaft: " + v);
                return row => GenerateFormatString(m, row, session);
            }

            private string ReplaceBriefpapierVariables(string input, DataRow row)
            {
                // Each variable is read from the "_format_" section under "@" plus the lower-cased
                // name, for example "@iban". A missing key there throws KeyNotFoundException.
                Func<string, string> get = k => session.mapping["_format_"]["@" + k.ToLower()].GetValue(row);

                return BriefpapierVariablenErsetzer.Replace(input, m =>
                {
                    string key = "";
                    // The matched name is upper-cased, so "@iban" and "@IBAN" are treated the
                    // same.
                    switch (m.Value.Substring(1).ToUpper())
                    {
                        case "IBAN":
                            key = "IBAN";
                            break;
                        case "BIC":
                            key = "BIC";
                            break;
                        case "BANK":
                            key = "Bank";
                            break;
                        // When no account holder is set, this falls through to the surname, so
                        // @INHABER never expands to an empty holder while a surname exists.
                        case "INHABER":
                            key = "Inhaber";
                            var result = get(key);
                            if (result == null || string.IsNullOrEmpty(result.ToString()))
                            {
                                goto case "NACHNAME";
                            }
                            return result.ToString();
                        case "EMAIL":
                            key = "Email";
                            break;
                        case "WWW":
                            key = "WWW";
                            break;
                        case "VORNAME":
                            key = "Vorname";
                            break;
                        case "NACHNAME":
                            key = "Nachname";
                            break;
                        case "FIRMA":
                            key = "Firma";
                            break;
                        case "USTIDNR":
                            key = "USTIdNr";
                            break;
                        default:
                            {
                                return m.Value;
                            }
                    }

                    // Only a null value becomes "". Any other value is inserted as its text.
                    var value = get(key);
                    if (value == null)
                        return "";
                    return value.ToString();
                });
            }

            /// <summary>
            /// Walks the captures of the format regex: even indexes are field references, odd
            /// indexes are the separators between them. Example: "[Vorname] [Nachname]" gives parts
            /// "[Vorname]", " ", "[Nachname]". Each field is looked up in the "_format_" section of
            /// the mapping, not in the data row directly.
            /// </summary>
            private object GenerateFormatString(Match m, DataRow row, ValueProviderSession session)
            {
                CaptureCollection parts;
                try
                {
                    parts = m.Groups["parts"].Captures;
                    var sb = new StringBuilder();

                    Func<int, string> toString = index =>
                    {
                        var part = parts[index].Value;
                        // The brackets are stripped and the name is lower-cased. Example:
                        // "[EigenTelefon1]" looks up "eigentelefon1" in "_format_".
                        var column = part.Substring(1, part.Length - 2).ToLower();

                        var replace = false;
                        // A leading '@' marks a field whose text is run through the letterhead
                        // variable replacement after lookup, so footer texts can contain @IBAN,
                        // @BIC and similar tokens.
                        if (column[0] == '@')
                        {
                            column = column.Substring(1);
                            replace = true;
                        }
                        // The field's own accessor is evaluated with the same row. Nested format
                        // entries, such as Name built from Vorname and Nachname, therefore resolve
                        // on that row as well.
                        var text = session.mapping["_format_"][column].GetValue(row);
                        if (replace)
                        {
                            text = ReplaceBriefpapierVariables(text, row);
                        }

                        return text;
                    };

                    // The first field is appended without any condition. lastchar starts equal to
                    // it, so a first non-empty value already wins a following '|'.
                    var lastvalue = toString(0);
                    var lastchar = lastvalue;
                    var function = string.Empty;
                    sb.Append(lastvalue);
                    // Separators only take effect when the following value is non-empty, so an
                    // empty field never leaves a dangling space, dash or line break. Example:
                    // "[Vorname] [Nachname]" with an empty first name yields just the last name
                    // without a leading space.
                    for (var partindex = 1; partindex < parts.Count; partindex++)
                    {
                        var puffer = parts[partindex];
                        // Odd positions hold separators. The separator is only remembered here and
                        // applied when the next field is processed.
                        if (partindex % 2 == 1)
                        {
                            function = puffer.Value;
                        }
                        else
                        {
                            var currentvalue = toString(partindex);
                            if (!string.IsNullOrEmpty(currentvalue))
                            {
                                switch (function.ToLower())
                                {
                                    case "+":
                                        {
                                            // "+" joins the value directly, even when the previous
                                            // value was empty.
                                            sb.Append(currentvalue);
                                            break;
                                        }
                                    case " ":
                                    case "-":
                                    case "_":
                                        {
                                            if (!string.IsNullOrEmpty(lastvalue))
                                            {
                                                sb.Append(function);
                                            }
                                            sb.Append(currentvalue);
                                            break;
                                        }
                                    // "olf" adds a line break only after a non-empty value, while
                                    // "lf" always adds one, so "lf" keeps empty lines in place.
                                    case "olf":
                                        {
                                            if (!string.IsNullOrEmpty(lastvalue))
                                            {
                                                sb.AppendLine();
                                            }
                                            sb.Append(currentvalue);
                                            break;
                                        }
                                    case "lf":
                                        {
                                            // Example: "[@FussText1]lf[@FussText2]" with an empty
                                            // first footer and a second footer "B" gives a line
                                            // break followed by "B". An empty current value adds
                                            // nothing at all.
                                            sb.AppendLine();
                                            sb.Append(currentvalue);
                                            break;
                                        }
                                    // The '|' separator keeps the first non-empty value of a
                                    // chain. If the previous value was non-empty, the current one
                                    // is replaced by it and not appended. Example:
                                    // "[Name]|[Firma]" yields the name if set, otherwise the
                                    // company.
                                    case "|":
                                        {
                                            // Example:
                                            // "[EigenTelefon1]|[EigenMobil]|[EigenTelefon2]" with
                                            // Telefon1 empty, Mobil "0171" and Telefon2 "030"
                                            // appends "" and then "0171". Telefon2 then sees
                                            // lastchar "0171", takes that value and is not
                                            // appended, so the result is "0171".
                                            if (!string.IsNullOrEmpty(lastchar))
                                            {
                                                currentvalue = lastchar;
                                            }
                                            else
                                            {
                                                sb.Append(currentvalue);
                                            }
                                            break;
                                        }
                                }
                                // In the '|' case this records the earlier value that was kept, so
                                // a longer '|' chain keeps skipping later values.
                                lastchar = lastvalue = currentvalue;
                            }
                            else
                            {
                                // An empty value clears lastchar, so a later '|' alternative is
                                // appended. lastvalue is kept, so ' ', '-', '_' and "olf" still
                                // see the last non-empty value.
                                lastchar = null;
                            }
                        }
                    }
                    return sb.ToString();
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing "_format_" key, is returned as an error
                    // value. GetValue and the other getters then throw it.
                    return new FormatException("format - Definition fehlerhaft: " + ex.Message, ex);
                }
            }

            private Func<Dictionary<string, object>, object> GetAccessorForDictionary(string v)
            {
                // Evaluated on every read. A missing key throws KeyNotFoundException at that
                // point.
                return dic => dic[v];
            }

            /// <summary>
            /// The xtra path is resolved once, when the mapping is built, not per row, so it always
            /// returns the same object. Each "[name]" step must be a dictionary except the last
            /// one. A missing step yields a FormatException value.
            /// </summary>
            private Func<DataRow, object> GetAccessorForXtra(string v)
            {
                // Example: "[Dokument.Eigendaten]|[Email]" gives two steps. Each step drops its
                // first and last character as brackets, without checking them.
                var parts = v.Split('|');
                var current = session.xtras;
                object o = null;
                foreach (var part in parts)
                {
                    var name = part.Substring(1, part.Length - 2);
                    if (current != null && current.TryGetValue(name, out o))
                    {
                        // A value that is not a dictionary leaves current null, so any further
                        // step fails and yields the deferred FormatException.
                        current = o as Dictionary<string, object>;
                    }
                    else
                    {
                        return row => new FormatException("xtra - Definition fehlerhaft: " + v);
                    }
                }
                return row => o;
            }

            /// <summary>
            /// "data.[Col]" reads a column of the row being evaluated. The column is found through
            /// DataColumnParser, not by the plain name. "zeile1." returns only the first line of
            /// the text, and "abzeile2." returns the text from the second line on.
            /// </summary>
            private Func<DataRow, object> GetAccessorForDataSet(string v)
            {
                try
                {
                    switch (v[0])
                    {
                        case '[':
                            {
                                if (v[v.Length - 1] != ']') throw new FormatException("schließendes ']' erwartet.");
                                v = v.Substring(1, v.Length - 2);
                                // The column is found on every read against the row's own table.
                                // The same entry, such as [Datum], therefore works for TVorgang
                                // rows as well as for history or skonto rows.
                                return row => row[DataColumnParser.FindColumn(v, row.Table)];
                            }
                        case 'p':
                        case 'P':
                            if (v.StartsWith("parent.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForParentRow(v.Substring(7));
                            break;
                        case 'c':
                        case 'C':
                            if (v.StartsWith("child.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForChildRow(v.Substring(6));
                            break;
                        case 'h':
                        case 'H':
                            if (v.StartsWith("history.", StringComparison.OrdinalIgnoreCase)) return GetAccessorForHistoryRow(v.Substring(8));
                            break;
                        case 'a':
                        case 'A':
                            if (v.StartsWith("abzeile2.", StringComparison.OrdinalIgnoreCase))
                            {
                                // The rest of the path is parsed as a data path of its own.
                                // Example: abzeile2.[Bezeichnung] reads the column [Bezeichnung].
                                var zeile2 = GetAccessorForDataSet(v.Substring(9));
                                return row => GetTextStartingFromLine(2, zeile2, row);
                            }
                            break;
                        case 'z':
                        case 'Z':
                            if (v.StartsWith("zeile1.", StringComparison.OrdinalIgnoreCase))
                            {
                                var zeile1 = GetAccessorForDataSet(v.Substring(7));
                                return row => GetTextFromLine(1, zeile1, row);
                            }
                            break;
                    }
                    throw new FormatException("parent, child oder [ erwartet.");
                }
                catch (Exception ex)
                {
                    // Build-time errors from nested helpers, such as a missing '|' or an unknown
                    // relation, become a per-row FormatException value whose message starts with
                    // "data.".
                    return row => new FormatException("data." + v, ex);
                }
            }

            /// <summary>
            /// A null source becomes DBNull, which GetObjectValue turns into null. A text with
            /// fewer lines than requested yields null.
            /// </summary>
            private object GetTextFromLine(int line, Func<DataRow, object> accessor, DataRow row)
            {
                var text = accessor(row);
                if (text == null) return DBNull.Value;
                // An error value from the inner accessor is thrown here. GetObjectValue then wraps
                // it together with the entry path.
                if (text is Exception) throw (Exception)text;
                using (var reader = new StringReader(text.ToString()))
                {
                    var currentLine = reader.ReadLine();
                    var currentLineNumber = 1;
                    while (currentLine != null)
                    {
                        if (currentLineNumber == line) return currentLine;

                        currentLineNumber++;
                        currentLine = reader.ReadLine();
                    }
                }

                return null;
            }

            private object GetTextStartingFromLine(int startline, Func<DataRow, object> accessor, DataRow row)
            {
                var text = accessor(row);
                if (text == null) return DBNull.Value;
                if (text is Exception) throw (Exception)text;
                var sb = new StringBuilder();
                using (var reader = new StringReader(text.ToString()))
                {
                    var currentLine = reader.ReadLine();
                    var currentLineNumber = 1;
                    while (currentLine != null)
                    {
                        if (currentLineNumber >= startline)
                        {
                            // Example: three lines "Hammer", "Stahl", "500 g" give "Stahl" and
                            // "500 g", each followed by Environment.NewLine.
                            sb.AppendLine(currentLine);
                        }
                        currentLineNumber++;
                        currentLine = reader.ReadLine();
                    }
                    // Only trailing line breaks are added by AppendLine, so a single-line text
                    // gives null here. The line item description is then left out instead of
                    // repeating the name.
                    return !string.IsNullOrWhiteSpace(sb.ToString()) ? sb.ToString() : null;
                }
            }

            /// <summary>
            /// "data.history.Type|Path": an empty path after '|' passes the row itself, so
            /// invoice2correct returns the history rows, which the correction-invoice code casts to
            /// DataRow.
            /// </summary>
            private Func<DataRow, object> GetAccessorForHistoryRow(string v)
            {
                var seperatorIndex = v.IndexOf('|');
                // An index below 1 means the '|' is missing or comes first.
                if (seperatorIndex < 1) throw new FormatException("data.history - Definition fehlerhaft: Trenner '|' fehlt oder zu Beginn: " + v);


                HistoryHelper.AccessType accessType;
                // Enum.TryParse is used without ignoreCase, so the type name must match the member
                // exactly, as "invoice2Correct" does in the default mapping.
                if (!Enum.TryParse(v.Substring(0, seperatorIndex), out accessType)) throw new FormatException("data.history - Definition fehlerhaft: accessType nicht gültig: " + v);

                var childvalue = v.Substring(seperatorIndex + 1, v.Length - (seperatorIndex + 1));
                try
                {
                    // An empty part after '|' gives an identity accessor that returns the row
                    // itself, so HistoryHelper receives the rows and not a column value.
                    Func<DataRow, object> accessor = string.IsNullOrWhiteSpace(childvalue) ? row => row : GetAccessorForDataSet(childvalue);

                    return row => HistoryHelper.GetHistoryDetail(row, accessor, accessType);
                }
                catch (Exception ex)
                {
                    throw new FormatException("data.child -Definition fehlerhaft: Child-Feld Format: " + childvalue, ex);
                }
            }

            /// <summary>
            /// Only the first child row of the relation is used, for example the first vehicle
            /// record. A row without children yields null. The relation name is checked against the
            /// DataSet when the mapping is built, so a misspelled name fails at once.
            /// </summary>
            private Func<DataRow, object> GetAccessorForChildRow(string v)
            {
                var seperatorIndex = v.IndexOf('|');
                if (seperatorIndex < 1) throw new FormatException("data.child - Definition fehlerhaft: Trenner '|' fehlt oder zu Beginn: " + v);

                var relationName = v.Substring(0, seperatorIndex);
                // The relation name must exist in the session's DataSet. If it does not, parsing
                // throws, and GetAccessorForDataSet turns that into a per-row error value.
                if (!session.ds.Relations.Contains(relationName)) throw new FormatException("data.child - Definition fehlerhaft: Relation existiert nicht: " + relationName);

                var childvalue = v.Substring(seperatorIndex + 1, v.Length - (seperatorIndex + 1));
                try
                {
                    var accessor = GetAccessorForDataSet(childvalue);
                    return row =>
                     {
                         // The relation is looked up by name on every read. The child path is
                         // always evaluated on the first child row.
                         var first = row.GetChildRows(relationName).FirstOrDefault();
                         if (first == null) return null;
                         return accessor(first);
                     };
                }
                catch (Exception ex)
                {
                    throw new FormatException("data.child -Definition fehlerhaft: Child-Feld Format: " + childvalue, ex);
                }
            }

            private Func<DataRow, object> GetAccessorForParentRow(string v)
            {
                var seperatorIndex = v.IndexOf('|');
                if (seperatorIndex < 1) throw new FormatException("data.parent - Definition fehlerhaft: Trenner '|' fehlt oder zu Beginn: " + v);

                var relationName = v.Substring(0, seperatorIndex);
                if (!session.ds.Relations.Contains(relationName)) throw new FormatException("data.parent - Definition fehlerhaft: Relation existiert nicht: " + relationName);

                var childvalue = v.Substring(seperatorIndex + 1, v.Length - (seperatorIndex + 1));
                try
                {
                    var accessor = GetAccessorForDataSet(childvalue);
                    return row =>
                     {
                         // A row without a parent yields null, which GetValue renders as "" and
                         // the typed getters as null.
                         var parent = row.GetParentRow(relationName);
                         if (parent == null) return null;
                         return accessor(parent);
                     };
                }
                catch (Exception ex)
                {
                    throw new FormatException("data.parent -Definition fehlerhaft: Parent-Feld Format: " + childvalue, ex);
                }
            }

            private Func<DataRow, object> GetAccessorForConstant(string path)
            {
                // The closing quote is optional. Example: "abc and "abc" both yield abc.
                if (path.EndsWith("\""))
                {
                    path = path.Substring(0, path.Length - 1);
                }
                return row => path;
            }

            /// <summary>
            /// Compiled accessor. It returns either a value or an Exception object, and the getters
            /// below decide what to do with an Exception.
            /// </summary>
            public Func<DataRow, object> _Value { get; private set; }

            /// <summary>
            /// Without a row, the first row of the first table (TVorgang) is used, which is what
            /// header fields expect. Detail fields must always be given their own row.
            /// </summary>
            public object GetObjectValue(DataRow row = null)
            {
                // An empty TVorgang table makes Rows[0] throw IndexOutOfRangeException here.
                if (row == null) row = session.ds.Tables[0].Rows[0];
                var result = _Value(row);
                // The path is attached to the exception so a mapping error can be traced to the
                // ini entry that caused it.
                if (result is Exception) throw new Exception("Zugriffsfehler auf " + valuePath, (Exception)result) { Data = { { "Path", valuePath } } };
                // DBNull from a data column is reported as null, so callers see one kind of
                // missing value.
                if (result is DBNull) return null;
                return result;
            }

            public string GetValue(DataRow row = null)
            {
                if (row == null) row = session.ds.Tables[0].Rows[0];
                var result = _Value(row);
                // Unlike GetObjectValue, the error is rethrown without adding the path. DBNull
                // turns into "" through its ToString.
                if (result is Exception) throw (Exception)result;
                return (result == null ? "" : result.ToString());
            }

            public int? GetIntValue(DataRow row = null)
            {
                if (row == null) row = session.ds.Tables[0].Rows[0];
                var result = _Value(row);
                if (result is Exception) throw (Exception)result;
                // Only boxed int values or parsable strings count. Example: a long or decimal
                // column value of 3 yields null.
                if (result is int) return (int)result;
                if (result == null) return null;
                int value;
                if (result is string && int.TryParse((string)result, out value)) return value;
                return null;
            }

            public decimal? GetDecimalValue(DataRow row = null)
            {
                if (row == null) row = session.ds.Tables[0].Rows[0];
                var result = _Value(row);
                if (result is Exception) throw (Exception)result;
                // Numbers are converted directly, and strings are parsed with the current culture.
                // Anything else, including DBNull, gives null.
                if (result is decimal || result is double || result is float || result is int) return Convert.ToDecimal(result);
                if (result == null) return null;
                decimal value;
                if (result is string && decimal.TryParse((string)result, out value)) return value;
                return null;
            }

            public DateTime? GetDateTimeValue(DataRow row = null)
            {
                if (row == null) row = session.ds.Tables[0].Rows[0];
                var result = _Value(row);
                if (result is Exception) throw (Exception)result;
                // Strings are parsed with DateTime.TryParse in the current culture. Values of
                // other types yield null.
                if (result is DateTime) return (DateTime)result;
                if (result == null) return null;
                DateTime value;
                if (result is string && DateTime.TryParse((string)result, out value)) return value;
                return null;
            }

            /// <summary>
            /// The data holds rates as fractions, so this multiplies by 100. Example: 0.19 becomes
            /// 19.
            /// </summary>
            public decimal? GetPercentValue(DataRow row = null)
            {
                var value = GetDecimalValue(row);
                if (value != null)
                {
                    value = value.Value * 100;
                }
                return value;
            }
        }

        #region Server-Interna

        private static string ZUGFeRD_SharedFiles
        {
            get
            {
                // Recomputed on every access from PrincipalAccess.SharedFileFolderPath, with a
                // "ZUGFeRD" subfolder.
                return System.IO.Path.Combine(PrincipalAccess.SharedFileFolderPath, "ZUGFeRD");
            }
        }

        private static string GetIniMappingFilePath(string sharedFiles = null)
        {
            if (sharedFiles == null)
            {
                sharedFiles = ZUGFeRD_SharedFiles;
            }
            // The mapping file name comes from Versioning.FileName_Mapping, inside the given
            // folder or the default shared folder.
            return System.IO.Path.Combine(sharedFiles, Versioning.FileName_Mapping);
        }

        /// <summary>
        /// Returns false instead of throwing when the file cannot be deleted, for example while it
        /// is locked.
        /// </summary>
        internal static bool DeleteCurrentIniMappingFile()
        {
            string maping;
            try
            {
                maping = GetIniMappingFilePath();
                if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(maping))
                {
                    ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Delete(maping);
                }
                // Also returns true when no file existed. The next mapping load then writes the
                // built-in default again.
                return true;
            }
            catch
            {
                // Do nothing (maybe file is locked)
                return false;
            }
        }

        /// <summary>
        /// If no mapping file exists, or it is empty, the built-in default is written to the shared
        /// folder and used. Extra INIs are parsed in parallel and joined in the given order, with
        /// the file first.
        /// </summary>
        private static IniFile_InMemory GetIniMapping(string path, params string[] INIs)
        {
            // init.path is passed in from CreateERechnung. A null path falls back to the default
            // shared folder.
            var defaultfile = GetIniMappingFilePath(path);
            string text = null;

            if (ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.Exists(defaultfile))
            {
                text = ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.ReadAllText(defaultfile);
            }
            var MappingDefaults = cMapping;
            // Only a missing or zero-length file triggers the default. A file holding only
            // whitespace is used as it is.
            if (string.IsNullOrEmpty(text))
            {
                text = MappingDefaults;
                using (FileAccessRightsSession<DbCheckAccessInfo>.New<ImpersonatedIO.OFAdmin>(defaultfile, true, true, null))
                {
                    ImpersonatedIO.File<ImpersonatedIO.OFAdmin>.WriteAllText(defaultfile, MappingDefaults);
                }
            }

            // Each text gets its position before the parallel parse, and OrderBy restores that
            // order afterwards. CreateERechnung passes no extra INIs, so only the mapping text is
            // joined.
            var files = new[] { text }.Concat(INIs).Where(a => !string.IsNullOrEmpty(a)).Select((a, i) => new { a, i }).AsParallel().Select(a => new Tuple<int, IniFile_FromString>(a.i, new IniFile_FromString(a.a, true, true))).OrderBy(a => a.Item1).Select(a => a.Item2);
            return IniFile_FromString.Join(files.ToArray(), true);
        }

        #endregion Server-Interna

        #region Server-Aufrufe

        /// <summary>
        /// Requires a DataSet whose first table is TVorgang, extra settings, and a
        /// "Dokument.Spezialdaten" dictionary. Detail rows come from the relation
        /// TVorgang_TVorgangDetail on the first row.
        /// </summary>
        private ValueProviderSession ZF_InitialValidation(ZF_Session_Init init)
        {
            if (init.ds == null)
            {
                throw new InvalidOperationException("Kein DataSet mit Rechnungsdaten übergeben!");
            }
            if (init.ds.Tables.Count == 0 || !(init.ds.Tables[0].TableName.Equals("TVorgang")))
            {
                throw new InvalidOperationException("Kein Vorgangs-DataSet");
            }
            if (init.xtras == null)
            {
                throw new InvalidOperationException("Keine Extra-Settings vorhanden!");
            }

            // The value is cast with "as", so a value of another type is treated like a missing
            // one and hits the error below.
            var special = init.xtras["Dokument.Spezialdaten"] as Dictionary<string, object>;

            if (special == null)
            {
                throw new InvalidOperationException("Keine Spezial-Daten vorhanden!");
            }

            var session = new ValueProviderSession(init.ds, init.xtras, special, init.path);
            // Only the children of the first TVorgang row are taken. All later steps work on
            // session.VorgangDetail instead of querying the relation again.
            var detailRows = session.ds.Tables[0].Rows[0].GetChildRows(session.ds.Relations["TVorgang_TVorgangDetail"]);

            session.VorgangDetail = detailRows;
            return session;
        }

        /// <summary>
        /// Any failure to reach the owner disables debugging rather than breaking the print job.
        /// </summary>
        internal static bool ShouldDebug()
        {
            try
            {
                // Instance is read through TryGetTarget, so once the service object is gone,
                // debugging counts as off.
                if (ZUGFeRDServices.Instance != null)
                {
                    ZUGFeRDServices owner;
                    if (ZUGFeRDServices.Instance.TryGetTarget(out owner))
                    {
                        return owner.DebugPrinting;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        private ZUGFeRD_Invoice ZF_CreateInitialInvoiceAndInitSession(Mapping mapping, bool IsTest)
        {
            var session = mapping.session;
            // Called without a row, so the Basis values come from the first TVorgang row.
            session.Rechnungsnummer = mapping["basis"]["rnum"].GetValue();
            // DateTime.Parse uses the current culture and throws if the invoice date is missing.
            session.RechnungsDatum = DateTime.Parse(mapping["basis"]["rdat"].GetValue());
            session.Waehrung = mapping["basis"]["waehrung"].GetValue();
            session.RefRNum = mapping["basis"]["rrefnum"].GetValue();
            session.Rechnung = new ZUGFeRD_Invoice(
                session.Rechnungsnummer,
                session.RechnungsDatum,
                session.Waehrung,
                session.RefRNum, IsTest
                );

            // A correction invoice gets type code 384 and references the corrected invoices from
            // the history rows. A correction credit note gets type code 385.
            switch (session.VorgangsTyp)
            {
                case TVorgangTyp_FixedChoice.ID.KorrekturRechnung:
                    session.Rechnung.Instance.ExchangedDocument.TypeCode.Value = "384";

                    // A result that is not an object array leaves histories null, and no corrected
                    // invoice is referenced.
                    var histories = mapping["refdocument"]["invoice2correct"].GetObjectValue() as object[];
                    if (histories != null)
                    {
                        // The refdocument entries are evaluated on each history row, so number and
                        // date come from the corrected invoice and not from the current one.
                        var relatedDocuments = histories.Cast<DataRow>().Select(refrow =>
                          new ReferencedDocumentType()
                          {
                              IssuerAssignedID = mapping["refdocument"]["refnum"].GetValue(refrow).ToZUGFeRD_ID(),
                              FormattedIssueDateTime = mapping["refdocument"]["date"].GetDateTimeValue(refrow).ToZUGFeRD_Formatted()
                          }
                        );

                        var head = session.Rechnung.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement;
                        // New references are appended to any that already exist, not put in their
                        // place.
                        head.InvoiceReferencedDocument = head.InvoiceReferencedDocument == null ? relatedDocuments.ToArray() : head.InvoiceReferencedDocument.Concat(relatedDocuments).ToArray();
                    }
                    break;
                case TVorgangTyp_FixedChoice.ID.KorrekturGutschrift:
                    session.Rechnung.Instance.ExchangedDocument.TypeCode.Value = "385";
                    break;
                default:
                    break;
            }

            return mapping.session.Rechnung;
        }

        /// <summary>
        /// Checks the taxable line types: every line needs a tax category, and reverse charge
        /// requires "AE" on every line. If any line has 0 % VAT, all non-"S" categories must be
        /// equal. That one category and its exemption reason code from the settings then apply to
        /// all 0 % amounts.
        /// </summary>
        private VatInfos ZF_PreInvestigateVat(ValueProviderSession session)
        {
            int?[] zuTestendePositionstypen = new int?[] {
                (int)TVorgangDetailTyp_FixedChoice.ID.Position,
                (int)TVorgangDetailTyp_FixedChoice.ID.AlternativPosition,
                (int)TVorgangDetailTyp_FixedChoice.ID.LohnPosition,
            };
            // Only position, alternative and labour rows are checked. Material, comment, subtotal
            // and surcharge rows are left out of the VAT checks.
            var rows = session.VorgangDetail.Where(r => zuTestendePositionstypen.Contains(r.GetNullable<int>("Typ"))).ToArray();
            var mwstCategories = rows.Select(r => r.Get<string>("ZF_Steuerkategorie", true));
            var mwstValues = rows.Select(r => r.GetNullable<double>("MWSt"));
            if (mwstCategories.Any(item => string.IsNullOrWhiteSpace(item)))
            {
                throw new InvalidOperationException("Alle ZUGFeRD MWSt-Kategorien müssen gesetzt sein");
            }
            if (session.IsReverseCharge)
            {
                if (!mwstCategories.All(item => "AE".Equals(item, StringComparison.OrdinalIgnoreCase)))
                {
                    throw new InvalidOperationException("Bei Reverse Charge müssen alle ZUGFeRD MWSt-Kategorien auf 'AE' gesetzt sein");
                }
            }

            // A line without a VAT value makes item.Value throw here.
            bool hasNullMWSt = mwstValues.Any(item => item.Value == 0);
            string vatEx_Code = null;
            var vatEx_Category = null as string;
            if (hasNullMWSt)
            {
                // The comparison with "S" is case-sensitive. Example: categories S, Z, Z pass with
                // Z as the shared category, while S, E, Z throw.
                if (!mwstCategories.Where(mc => "S" != mc).AllEqual())
                {
                    throw new InvalidOperationException("Wenn ein 0% MWSt Position vorhanden ist, müssen diese die selbe ZUGFeRD Steuerkategorie besitzen.");
                }
                // If every checked category is "S" while a line has 0 %, this is null. A null
                // string falls to the default case and throws "not supported".
                vatEx_Category = mwstCategories.Where(mc => "S" != mc).FirstOrDefault();
                switch (vatEx_Category)
                {
                    case "E":
                        // Each exemption category takes its reason code from a global setting. "S"
                        // and "Z" get none, so vatEx_Code stays null for them.
                        vatEx_Code = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_E);
                        break;
                    case "AE":
                        vatEx_Code = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_AE);
                        break;
                    case "K":
                        vatEx_Code = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_K);
                        break;
                    case "G":
                        vatEx_Code = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_G);
                        break;
                    case "O":
                        vatEx_Code = (string)SettingsManager.GetSetting(SettingsManager.GlobalSetting.ZUGFeRD_VATEX_O);
                        break;
                    case "S":
                    case "Z":
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Die MWSt Kategorie {0} wird nicht unterstützt.", vatEx_Category));
                }
                if (vatEx_Code != null)
                {
                    vatEx_Code = vatEx_Code.ToUpper();
                }
            }
            // Stored on the session, where the tax, allowance and line steps read HasNullMWSt,
            // NullMWStCategory and VatEx_Code.
            session.vatInfo = new VatInfos(hasNullMWSt, vatEx_Category, vatEx_Code);
            return session.vatInfo;
        }

        private void ZF_Handle_ApplicableHeaderTradeAgreement(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = mapping.session.Rechnung;

            // The values are keyed in lower case, as the lookup of "buyerreference" below shows.
            var Values = mapping["agreement"].GetValues();

            var nr = mapping["basis"]["bestellnr"].GetValue();

            object bestellrefnum;
            // If no Leitweg-ID is mapped, the buyer reference falls back to a value chosen by Bt10
            // between the order number and the number at the person.
            if (!Values.TryGetValue("buyerreference", out bestellrefnum) || bestellrefnum == null || string.IsNullOrWhiteSpace(bestellrefnum.ToString()))
            {
                var personenNummer = mapping["basis"]["nummerbeiperson"].GetValue();
                var newrefnum = Bt10.ChooseValue(
                    Tuple.Create(Bt10.Options.Bestellnummer, nr),
                    Tuple.Create(Bt10.Options.NummerBeiPerson, personenNummer)
                    ).Item2;
                Values["buyerreference"] = newrefnum;
            }

            // Assigning the value dictionary fills the header agreement. The lines below then read
            // the seller and buyer parties from invoice.Instance.
            invoice.Agreement = Values;

            var stp = invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SellerTradeParty;
            // The wrapper reads and writes the seller's SpecifiedTaxRegistration array through the
            // two delegates given here.
            var specifiedTaxRegistrationForAnyCombinationOfExistingOrCurrentlyNotExistingMembers = new ArrayTypeWrapper<TaxRegistrationType>(() => stp.SpecifiedTaxRegistration, val => stp.SpecifiedTaxRegistration = val);
            // The seller must have at least one tax registration, so the job stops with a message
            // asking for it in the company data.
            if (specifiedTaxRegistrationForAnyCombinationOfExistingOrCurrentlyNotExistingMembers.Items == null || specifiedTaxRegistrationForAnyCombinationOfExistingOrCurrentlyNotExistingMembers.Items.Length == 0)
            {
                throw new InvalidDataException("Bitte setzen Sie die Steuernummer in den Eigendaten!");
            }
            // The country prefix is added first for the seller and then for the buyer, each using
            // the country of its own postal address.
            Fix(stp.SpecifiedTaxRegistration, stp.PostalTradeAddress.CountryID);
            var invoiceBuyerTradeParty = invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.BuyerTradeParty;
            Fix(invoiceBuyerTradeParty.SpecifiedTaxRegistration, invoiceBuyerTradeParty.PostalTradeAddress.CountryID);
            // Null when the buyer has no address or no country. It is stored for later steps on
            // the session.
            session.BuyerCountry = invoiceBuyerTradeParty != null && invoiceBuyerTradeParty.PostalTradeAddress != null && invoiceBuyerTradeParty.PostalTradeAddress.CountryID != null ? invoiceBuyerTradeParty.PostalTradeAddress.CountryID.Value : null;

            var SellerOrderReferencedDocument = invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SellerOrderReferencedDocument;
            // Order references without an ID are removed, so that no empty referenced-document
            // elements are written.
            if (SellerOrderReferencedDocument != null)
            {
                if (SellerOrderReferencedDocument.IssuerAssignedID == null || string.IsNullOrWhiteSpace(SellerOrderReferencedDocument.IssuerAssignedID.Value))
                {
                    invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SellerOrderReferencedDocument = null;
                }
            }

            var BuyerOrderReferencedDocument = invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.BuyerOrderReferencedDocument;
            if (BuyerOrderReferencedDocument != null)
            {
                if (BuyerOrderReferencedDocument.IssuerAssignedID == null || string.IsNullOrWhiteSpace(BuyerOrderReferencedDocument.IssuerAssignedID.Value))
                {
                    invoice.Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.BuyerOrderReferencedDocument = null;
                }
            }
        }

        private void ZF_Handle_Notes(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            // Notes with missing or blank content are filtered out, so empty default sections add
            // no note.
            invoice.Notes.SetFrom(mapping, "notes", note => note.Content != null && !string.IsNullOrWhiteSpace(note.Content.Value));

            var row = session.VorgangFahrzeug;
            if (row != null)
            {
                // The licence plate is read from the vehicle row directly through the column
                // parser, not through the mapping.
                var kfz = DataSetHelpers.GetValue<string>(row, DataColumnParser.FindColumn("KFZKennzeichen", row.Table));
                if (!string.IsNullOrWhiteSpace(kfz))
                {
                    string mapped;
                    ValueAccessor accessor;
                    // If a project name constant is set, the licence plate becomes the procuring
                    // project ID. Otherwise it is added as an additional document with type code
                    // 130. Vehicle notes are added in both cases.
                    if (mapping["konstanten"].TryGetValue("fahrzeugprojektname", out accessor)
                        && !string.IsNullOrWhiteSpace(mapped = accessor.GetValue()))
                    {
                        invoice.SpecifiedProcuringProject = new ProcuringProjectType() { ID = kfz.ToZUGFeRD_ID(), Name = mapped.ToZUGFeRD() };
                    }
                    else
                    {
                        invoice.AdditionalDocuments.Add(new ReferencedDocumentType()
                        {
                            TypeCode = "130".ToZUGFeRD_DocumentCode(),
                            IssuerAssignedID = kfz.ToZUGFeRD_ID()
                        });
                    }
                    invoice.Notes.SetFrom(mapping, "notesfahrzeug", note => note.Content != null && !string.IsNullOrWhiteSpace(note.Content.Value));
                }
            }
        }

        private void ZF_Handle_ApplicapleTradeTax(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            var vatInfos = session.vatInfo;

            // One entry per child row of TVorgang_TVorgangSummen. Rates come from the fractional
            // MWSt value through GetPercentValue.
            var taxGroups = session.ds.Tables[0].Rows[0].GetChildRows(session.ds.Relations["TVorgang_TVorgangSummen"])
                .Select(r =>
                {
                    var percent = mapping["taxes"]["mwst"].GetPercentValue(r).NullToDefault();
                    return new
                    {
                        TaxInfo = new Tuple<decimal, string, string>(
                            percent,
                            percent == 0 && vatInfos.HasNullMWSt && vatInfos.NullMWStCategory != null ? vatInfos.NullMWStCategory : mapping["taxes"]["mwstcode"].GetValue(r),
                            mapping["taxes"]["mwsttype"].GetValue(r)),
                        Netto = mapping["taxes"]["netto"].GetDecimalValue(r).NullToDefault(),
                        Brutto = mapping["taxes"]["brutto"].GetDecimalValue(r).NullToDefault(),
                        TNum = (int)r["CalculationType"]
                    };
                })
                .Where(a => (a.TNum & 3) == 1 || (a.TNum & 3) == 3)
                .GroupBy(a => a.TaxInfo)
                .ToArray();

            foreach (var taxGroup in taxGroups)
            {
                var tax = invoice.Taxes.CreateEmpty();
                var key = taxGroup.Key;
                decimal netto = 0;
                decimal taxAmount = 0;
                foreach (var item in taxGroup)
                {
                    netto += item.Netto;
                    // Tax = gross − net for each row, summed per group and rounded to 2 decimals
                    // only after summing, so rounding is done once per group.
                    taxAmount += item.Brutto - item.Netto;
                }
                tax.CategoryCode = key.Item2.ToZUGFeRD_TaxCategoryCode();
                tax.TypeCode = key.Item3.ToZUGFeRD_TaxTypeCode();
                tax.RateApplicablePercent = key.Item1.ToZUGFeRD_Percent();
                // Math.Round without a mode rounds half to even. Example: 0.125 becomes 0.12.
                tax.BasisAmount = Math.Round(netto, 2).ToZUGFeRD();
                tax.CalculatedAmount = Math.Round(taxAmount, 2).ToZUGFeRD();
                // An exemption reason is set only on 0 % groups when a code is configured. Reverse
                // charge groups also get the "reversechargetext" constant, or a German default.
                if (tax.RateApplicablePercent.Value == 0 && vatInfos.HasNullMWSt && !string.IsNullOrEmpty(vatInfos.VatEx_Code))
                {
                    tax.ExemptionReasonCode = vatInfos.VatEx_Code.ToZUGFeRD_Code();
                    if (session.IsReverseCharge && key.Item2.Equals("AE"))
                    {
                        var reverseChargeText = MappingExtensions.GetConstant(mapping, "reversechargetext");
                        tax.ExemptionReason = (string.IsNullOrEmpty(reverseChargeText) ? "Umkehrung der Steuerschuldnerschaft" : reverseChargeText).ToZUGFeRD();
                    }
                }
                invoice.Taxes.Add(tax);
            }
        }

        /// <summary>
        /// Absolute surcharges after the invoice amount and percentage surcharges before it are
        /// written as separate notes. The percentage factors are multiplied together. Example: +10
        /// % and −5 % give 1.10 × 0.95 = 1.045, shown as 4.5 % in total. Separate products are kept
        /// for positive and for negative percentages.
        /// </summary>
        private ZuschlagAbzugInfos ZF_Handle_ZuschlagAbzugAsNotes(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;

            var sb_zuschlaege = new StringBuilder();
            // The two format strings come from Konstanten. The "after" format shows the amount as
            // it is, and the "before" format uses {1:P}, which multiplies the fraction by 100.
            var nr = mapping["konstanten"]["fzuschlagabzugnachrechnungsbetrag"].GetValue();
            decimal verrechnetZuschläge_Nach_Rechnungsbetrag = 0;

            var sb_abschlaege = new StringBuilder();
            var spbe = mapping["konstanten"]["fzuschlagabzugvorrechnungsbetrag"].GetValue();
            var zusMult = 1.0m;
            var zusMultUni = 1.0m;
            var zusMultUni_pos = 1.0m;

            var positionen = session.ds.Tables[0].Rows[0].GetChildRows(session.ds.Relations["TVorgang_TVorgangZuschlagAbzug"]);

            foreach (var position in positionen)
            {
                var descrition = mapping["zuschlagabzug"]["beschreibung"].GetValue(position);
                var zFProz = mapping["zuschlagabzug"]["prozent"].GetDecimalValue(position).NullToDefault();
                var zFWert = mapping["zuschlagabzug"]["betrag"].GetDecimalValue(position).NullToDefault();
                // A non-zero amount makes the row an absolute surcharge after the invoice amount.
                // Its percentage is then ignored, even if one is set.
                if (zFWert != decimal.Zero)
                {
                    sb_zuschlaege.AppendFormat(nr, descrition, zFWert).AppendLine();
                    verrechnetZuschläge_Nach_Rechnungsbetrag += zFWert;
                }
                else
                {
                    if (zFProz != decimal.Zero)
                    {
                        // Example: a row "Aufschlag" with 0.1 is listed as "Aufschlag: " followed
                        // by 10 % in percent format.
                        sb_abschlaege.AppendFormat(spbe, descrition, zFProz).AppendLine();

                        zusMult *= (1.0m + zFProz);

                        if (zFProz > 0)
                        {
                            // zusMultUni collects only the positive percentages and zusMultUni_pos
                            // only the negative ones, while zusMult combines all of them.
                            zusMultUni *= (1.0m + zFProz);
                        }
                        else
                        {
                            zusMultUni_pos *= (1.0m + zFProz);
                        }
                    }
                }
            }
            if (sb_abschlaege.Length > 0)
            {
                sb_abschlaege.Insert(0, "Prozentuale Zuschläge u. Abzüge vor Rechnungsbetrag:" + Environment.NewLine)
                    .AppendFormat(spbe, "entspricht Zuschläge gesamt", (zusMultUni - 1.0m)).AppendLine()
                    .AppendFormat(spbe, "entspricht Abschläge gesamt", (zusMultUni_pos - 1.0m)).AppendLine()
                    .AppendFormat(spbe, "entspricht verrechnet", (zusMult - 1.0m)).AppendLine();

                var Notes = invoice.Notes.CreateEmpty();
                Notes.Content = sb_abschlaege.ToString().ToZUGFeRD();
                invoice.Notes.Add(Notes);
            }
            if (sb_zuschlaege.Length > 0)
            {
                sb_zuschlaege.Insert(0, "Zuschläge u. Abzüge nach Rechnungsbetrag:" + Environment.NewLine).AppendFormat(nr, "entspricht gesamt", verrechnetZuschläge_Nach_Rechnungsbetrag).AppendLine();
                var Notes = invoice.Notes.CreateEmpty();
                Notes.Content = sb_zuschlaege.ToString().ToZUGFeRD();
                invoice.Notes.Add(Notes);
            }

            // Stored on the session. The totals step reads Sum_za_n_RB, ProcCharges and
            // ProcAllowances from it.
            return session.ZuschlagAbzugInfos = new ZuschlagAbzugInfos(verrechnetZuschläge_Nach_Rechnungsbetrag, zusMultUni, zusMultUni_pos);
        }

        private Totals ZF_Handle_OfficeFreund_MWStAuswertung(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            var specialinfos = session.ZuschlagAbzugInfos;
            // Splits the dotted keys of the special data into a four-level dictionary. Example:
            // "ARTIKELTOTAL.Summe.Netto" becomes ["ARTIKELTOTAL"]["Summe"]["Netto"][""]. Missing
            // levels use an empty key.
            var Daten = session.special
                .AsParallel()
                .Select(kv => new { keys = kv.Key.Split('.'), value = kv.Value })
                .GroupBy(a => a.keys[0])
                .ToDictionary(a => a.Key, a => a
                .GroupBy(b => b.keys.Length > 1 ? b.keys[1] : string.Empty)
                .ToDictionary(b => b.Key, b => b
                .GroupBy(c => c.keys.Length > 2 ? c.keys[2] : string.Empty)
                .ToDictionary(c => c.Key, c => c
                .GroupBy(d => d.keys.Length > 3 ? d.keys[3] : string.Empty)
                .ToDictionary(d => d.Key, d => d
                .Select(e => new KeyValuePair<string[], object>(e.keys, e.value)).ToArray()
                ))));

            var sb_mwstAufschl = new StringBuilder();
            var total = session.Totals = new Totals();
            {
                total.LineTotal = 0;
                total.AllowanceTotal = 0;
                total.ChargeTotal = 0;
                total.GrandTotal = 0;
                // Starts as the negative sum of the absolute surcharges after the invoice amount,
                // as collected by the previous step.
                total.PrepaidTotal = -specialinfos.Sum_za_n_RB;
                total.PayableTotal = 0;
                total.SkontoTotalNetto = 0;
                total.SkontoTotalBrutto = 0;
                total.SchlussrechnungAbschlag = 0;
            }
            foreach (var sonderposten in Daten)
            {
                var sonderpostenart = sonderposten.Value;

                switch (sonderposten.Key)
                {
                    case "ARTIKELTOTAL":
                        // Missing groups, such as NichtRabattierbar or ARTIKELPROZ, make the
                        // dictionary indexer throw KeyNotFoundException.
                        var artikelart = sonderpostenart["NichtRabattierbar"];
                        var artikelartDurchlaufNichtRabattierbar = sonderpostenart["DurchlaufNichtRabattierbar"];
                        var summen_proz = Daten["ARTIKELPROZ"];
                        var summen_skonto = Daten["ARTIKELSKONTO"];
                        var zaSums = Daten["ZUSCHLABABSOLUT"];
                        var quellen = sonderpostenart["Quellen"];

                        // Flattens each source to its last key part. Example:
                        // "ARTIKELTOTAL.NichtRabattierbar.Quellen.0.Netto" becomes
                        // mwstsSg["0"]["Netto"], and "…Quellen.Anzahl" becomes
                        // mwstsSg["Anzahl"]["Anzahl"].
                        var mwstsSg = artikelart["Quellen"].Select(a => new KeyValuePair<string, Dictionary<string, object>>(a.Key, a.Value.ToDictionary(k => k.Key.Last(), v => v.Value))).ToDictionary(k => k.Key, v => v.Value);
                        var mwstsSg2 = artikelartDurchlaufNichtRabattierbar["Quellen"].Select(a => new KeyValuePair<string, Dictionary<string, object>>(a.Key, a.Value.ToDictionary(k => k.Key.Last(), v => v.Value))).ToDictionary(k => k.Key, v => v.Value);
                        var quellenProz = summen_proz["Quellen"];
                        var quellenSkonto = summen_skonto["Quellen"];
                        var quellenZaSums = zaSums["Quellen"];

                        // Example: "ARTIKELTOTAL.Summe.Netto" has no fourth part, so its value
                        // sits under the empty key as the first array item.
                        total.LineTotal = sonderpostenart["Summe"]["Netto"][string.Empty][0].Value.ToDecimal();
                        total.GrandTotal = summen_proz["Summe"]["Brutto"][string.Empty][0].Value.ToDecimal();
                        total.SkontoTotalNetto = summen_skonto["Summe"]["Netto"][string.Empty][0].Value.ToDecimal();
                        total.SkontoTotalBrutto = summen_skonto["Summe"]["Brutto"][string.Empty][0].Value.ToDecimal();

                        bool unternehmerrechnung = false;
                        // These are unboxing casts, so each count must be stored as an int. Any
                        // other boxed type throws InvalidCastException.
                        int countsum_proz = (int)quellen["Anzahl"][string.Empty][0].Value;
                        int countzaSums = (int)quellenZaSums["Anzahl"][string.Empty][0].Value;
                        int countmwstsSg = (int)mwstsSg["Anzahl"]["Anzahl"];
                        int countmwstsSg2 = (int)mwstsSg2["Anzahl"]["Anzahl"];
                        for (int i = 0; i < countsum_proz; i++)
                        {
                            // Sources are keyed by their index as text: "0", "1" and so on up to
                            // the count minus one.
                            var quellezeile = quellen[i.ToString()];
                            var Gruppe = quellezeile["Gruppe"][0].Value;
                            var mwst = quellezeile["MWStTyp"][0].Value.ToDecimal();
                            // Partner rows are matched by group and VAT rate. Only the first
                            // "Anzahl" entries are used, in key order.
                            var zuabs = quellenZaSums.OrderBy(a => a.Key).Take(countzaSums).Where(a => (string)a.Value["Gruppe"][0].Value == (string)Gruppe && a.Value["MWStTyp"][0].Value.ToDecimal() == mwst).Select(a => a.Value).FirstOrDefault();
                            // In the usual string order, digit keys sort before "Anzahl", so Take
                            // with the count leaves the "Anzahl" entry out.
                            var skonto = mwstsSg.OrderBy(a => a.Key).Take(countmwstsSg).Where(a => (string)a.Value["Gruppe"] == (string)Gruppe && a.Value["MWStTyp"].ToDecimal() == mwst).Select(a => a.Value).FirstOrDefault();
                            var mwst2 = mwstsSg2.OrderBy(a => a.Key).Take(countmwstsSg2).Where(a => (string)a.Value["Gruppe"] == (string)Gruppe && a.Value["MWStTyp"].ToDecimal() == mwst).Select(a => a.Value).FirstOrDefault();

                            var artikelwert = quellezeile["Netto"][0].Value.ToDecimal();
                            var wertpos = zuabs != null ? zuabs["Netto"][0].Value.ToDecimal() : 0m;

                            // The ARTIKELPROZ and ARTIKELSKONTO sources are taken by the same
                            // index as ARTIKELTOTAL. A missing index throws KeyNotFoundException.
                            var procRowProz = quellenProz[i.ToString()];
                            var procRowSkonto = quellenSkonto[i.ToString()];
                            var wertProz = procRowProz["Netto"][0].Value.ToDecimal();
                            var wertposWithoutZA = wertProz - wertpos;

                            decimal? skontoValue = skonto != null ? skonto["Netto"].ToDecimal() : (decimal?)null;
                            decimal? zaAbsValue = mwst2 != null ? mwst2["Netto"].ToDecimal() : (decimal?)null;

                            // skTotal is the net of the matching NichtRabattierbar source plus
                            // that of the matching DurchlaufNichtRabattierbar source, with 0 for
                            // each one not found.
                            var skTotal = (skontoValue.HasValue ? skontoValue.Value : 0m) +
                                (zaAbsValue.HasValue ? zaAbsValue.Value : 0m);

                            // For each source group, the percentage charge is the base times
                            // (product of the positive factors − 1). Example: base 200 with factor
                            // 1.10 gives a 20 charge. Vdab < 0 becomes an allowance of its
                            // absolute value. Both use rate mwst, and category "S" unless the rate
                            // is 0.
                            decimal? Diff = artikelwert - skTotal;

                            if (Diff.HasValue)
                            {
                                var nDiff = Diff.Value;
                                // Example: artikelwert 200, skTotal 0, ProcCharges 1.10 and
                                // wertProz 209 give ZAbs 220 and Vcab 20, so a charge of 20. Vdab
                                // = 209 − 220 = −11, so an allowance of 11.
                                var ZAbs = nDiff * specialinfos.ProcCharges;
                                var Vcab = ZAbs - nDiff;
                                var Vdab = wertposWithoutZA - skTotal - ZAbs;
                                if (Vcab > decimal.Zero)
                                {
                                    var allowance = invoice.AllowanceCharge.CreateEmpty();
                                    allowance.ActualAmount = (unternehmerrechnung ? decimal.Zero : Math.Abs(Vcab)).ToZUGFeRD();
                                    allowance.ChargeIndicator = true.ToZUGFeRD();
                                    // The reason shows the combined positive percentage and the
                                    // group. Example: a factor of 1.10 is shown as 10 % in percent
                                    // format.
                                    allowance.Reason = string.Format("Gruppe {1}: Prozentuale Zuschläge vor Rechnungsbetrag: {0:P}", session.ZuschlagAbzugInfos.ProcCharges - decimal.One, Gruppe).ToZUGFeRD();
                                    var tax = allowance.CategoryTradeTax = invoice.Taxes.CreateEmpty();
                                    tax.RateApplicablePercent = (mwst * 100).ToZUGFeRD_Percent();
                                    tax.CategoryCode = (mwst == 0 ? session.vatInfo.NullMWStCategory : "S").ToZUGFeRD_TaxCategoryCode();
                                    tax.TypeCode = "VAT".ToZUGFeRD_TaxTypeCode();
                                    invoice.AllowanceCharge.Add(allowance);
                                }
                                if (Vdab < decimal.Zero)
                                {
                                    var allowance = invoice.AllowanceCharge.CreateEmpty();
                                    allowance.ActualAmount = (unternehmerrechnung ? decimal.Zero : Math.Abs(Vdab)).ToZUGFeRD();
                                    allowance.ChargeIndicator = false.ToZUGFeRD();
                                    allowance.Reason = string.Format("Gruppe {1}: Prozentuale Zuschläge vor Rechnungsbetrag: {0:P}", session.ZuschlagAbzugInfos.ProcAllowances - decimal.One, Gruppe).ToZUGFeRD();
                                    var tax = allowance.CategoryTradeTax = invoice.Taxes.CreateEmpty();
                                    tax.RateApplicablePercent = (mwst * 100).ToZUGFeRD_Percent();
                                    tax.CategoryCode = (mwst == 0 ? session.vatInfo.NullMWStCategory : "S").ToZUGFeRD_TaxCategoryCode();
                                    tax.TypeCode = "VAT".ToZUGFeRD_TaxTypeCode();
                                    invoice.AllowanceCharge.Add(allowance);
                                }
                            }

                            ZuMWStAufschlüsselungHinzufuegen(sb_mwstAufschl, mapping, session, procRowProz, procRowSkonto);
                        }
                        break;
                    case "ABSCHLAG":
                        // The count is unboxed as int and the gross sum as decimal. Values stored
                        // as other types throw InvalidCastException.
                        if ((int)sonderpostenart["Quellen"]["Anzahl"][string.Empty][0].Value > 0)
                        {
                            // Advance invoices already billed are summed from the gross values for
                            // final invoices.
                            total.SchlussrechnungAbschlag += (decimal)sonderpostenart["Summe"]["Brutto"][string.Empty][0].Value;
                        }
                        break;
                    default:
                        break;
                }
            }

            if (sb_mwstAufschl.Length > 0)
            {
                var Notes = invoice.Notes.CreateEmpty();
                Notes.Content = sb_mwstAufschl.ToString().ToZUGFeRD();
                invoice.Notes.Add(Notes);
            }

            return total;
        }

        private OrderInfos ZF_Handle_OrderInfos(Mapping mapping)
        {
            // Reads order date, number and kind from Basis into an OrderInfos object. Nothing is
            // written to the invoice here.
            return new OrderInfos()
            {
                Bestelldatum = mapping["basis"]["bestelldatum"].GetDateTimeValue(),
                BestellNr = mapping["basis"]["bestellnr"].GetValue(),
                BestellArt = mapping["basis"]["bestellart"].GetValue(),
            };
        }

        private DeliveryInfos ZF_Handle_DeliveryInfos(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            Dictionary<string, object> lieferadresse = null;
            if (session.VorgangLieferAdresse == null || !session.VorgangLieferAdresse.IsEmpty(string.Empty, null).Item1)
            {
                // A non-empty delivery address row is the source for ShipToTradeParty. Otherwise
                // the section is evaluated with a null row instead.
                lieferadresse = mapping["shiptotradeparty"].GetValues(session.VorgangLieferAdresse);
            }
            else
            {
                lieferadresse = mapping["shiptotradeparty"].GetValues(null);
            }
            invoice.Delivery.ShipToTradeParty = lieferadresse.ToObject<TradePartyType>();

            var käuferadresse = mapping["buyeraddress"].GetValues();
            var ArdatInfo = mapping["basis"]["lieferdatum"].GetDateTimeValue();

            // A ship-to address is kept only with country, city and postcode. Without them
            // LieferAddress is null, and the empty-delivery fallback uses the buyer address.
            if (invoice.Delivery.ShipToTradeParty == null || invoice.Delivery.ShipToTradeParty.PostalTradeAddress == null || string.IsNullOrWhiteSpace(invoice.Delivery.ShipToTradeParty.PostalTradeAddress.CountryID.ToDotNet()) || string.IsNullOrWhiteSpace(invoice.Delivery.ShipToTradeParty.PostalTradeAddress.CityName.ToDotNet()) || string.IsNullOrWhiteSpace(invoice.Delivery.ShipToTradeParty.PostalTradeAddress.PostcodeCode.ToDotNet()))
            {
                lieferadresse = null;
            }

            var result = new DeliveryInfos()
            {
                Lieferdatum = ArdatInfo,
                LieferArt = mapping["basis"]["lieferart"].GetValue(),
                LieferAddress = lieferadresse,
                BuyerAddress = käuferadresse,
            };
            // The delivery date is written only when one is mapped. Otherwise the delivery event
            // stays unset.
            if (result.Lieferdatum.HasValue) invoice.Delivery.ActualDeliverySupplyChainEvent = result.Lieferdatum.ToZUGFeRD_LieferDatum();
            return result;
        }

        private void ZF_Handle_PaymentInfos(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;

            var zahlungsart = mapping["paymentmeans"]["zahlungsart"].GetValue();
            var info = mapping["paymentmeans"]["information"].GetValue();

            // GetValue never returns null, so Trim is safe. Surrounding blanks in the stored code
            // do not stop a match.
            zahlungsart = zahlungsart.Trim();
            // Maps UNTDID payment codes to the payment sections: bank transfer, no bank, direct
            // debit or card. Unknown codes add no payment means, and the empty result is removed
            // later.
            switch (zahlungsart)
            {
                case "1":
                case "30":
                case "42":
                case "58":
                    invoice.PaymentMeans.Add(mapping["ZahlungBank"].GetValues());
                    break;
                case "97":
                case "20":
                case "10":
                case "ZZZ":
                    invoice.PaymentMeans.Add(mapping["ZahlungNoBank"].GetValues());
                    break;
                case "49":
                case "59":
                    invoice.PaymentMeans.Add(mapping["ZahlungLastschrift"].GetValues());
                    break;
                case "48":
                    invoice.PaymentMeans.Add(mapping["ZahlungKarte"].GetValues());
                    break;
                default:
                    break;
            }
            var totals = session.Totals;
            var skontoRow = session.mainrow.GetParentRow("TVorgangSkonto_TVorgang:SkontoID");
            var skontoSummary = string.Empty;
            if (skontoRow != null)
            {
                // The discount value is a fraction. Example: 0.02 is written as 2.00 in the
                // structured line. A value of 0 adds no discount text.
                var prozent = mapping["paymentterms"]["wert"].GetDecimalValue(skontoRow).GetValueOrDefault();
                if (prozent != 0)
                {
                    var skontoDescription = mapping["paymentterms"]["description"].GetValue(skontoRow);
                    var frist = mapping["paymentterms"]["frist"].GetIntValue(skontoRow).GetValueOrDefault();
                    var duedate = session.RechnungsDatum.AddDays(frist);
                    // Discount base = grand total − amount not eligible for discount. The
                    // structured line uses the invariant culture. Example: 2 % within 10 days
                    // gives "#SKONTO#TAGE=10#PROZENT=2.00#BASISBETRAG=…#".
                    var basis = totals.GrandTotal - totals.SkontoTotalBrutto;
                    // Example: grand total 119.00 and non-discountable gross 11.90 give a base of
                    // 107.10, so the line reads #SKONTO#TAGE=10#PROZENT=2.00#BASISBETRAG=107.10#.
                    var basisBetrag = basis;
                    // In the description built next, "@SkontoBetrag" is replaced before "@Skonto".
                    // The other order would turn "@SkontoBetrag" into the percentage followed by
                    // "Betrag".
                    var frmStd = string.Format(System.Globalization.CultureInfo.InvariantCulture, "#SKONTO#TAGE={4}#PROZENT={1:0.00}#BASISBETRAG={5:0.00}#", duedate, 100.00m * prozent, basis, session.Waehrung, frist, basisBetrag);
                    // In the description text, "@Datum", "@SkontoBetrag" and "@Skonto" are
                    // replaced with the due date, the base with currency, and the percentage.
                    skontoSummary = string.Format(skontoDescription.Replace("@Datum", "{0:d}").Replace("@SkontoBetrag", "{2} {3}").Replace("@Skonto", "{1:P}") + Environment.NewLine + Environment.NewLine + frmStd, duedate, prozent, basis, session.Waehrung, Environment.NewLine);
                }
            }

            var zahlzielRow = session.mainrow.GetParentRow("TVorgangZahlungsZiel_TVorgang:ZahlungszielID");
            var zahlungsZielSummary = string.Empty;
            var duedate2 = DateTime.MinValue;
            if (zahlzielRow != null)
            {
                var zztext = mapping["paymentterms"]["description"].GetValue(zahlzielRow);
                var zzfrist = mapping["paymentterms"]["frist"].GetIntValue(zahlzielRow).GetValueOrDefault();
                // The payment target date comes from the row's Datum column. It stays
                // DateTime.MinValue when there is no payment target row.
                duedate2 = mapping["paymentterms"]["datum"].GetDateTimeValue(zahlzielRow).GetValueOrDefault();
                // "@Datum" becomes the due date, and {1} is the term in days, so the description
                // may also use {1} directly.
                zahlungsZielSummary = string.Format(zztext.Replace("@Datum", "{0:d}"), duedate2, zzfrist);
            }
            var ok = !string.IsNullOrEmpty(zahlungsart);
            var hzz = !string.IsNullOrWhiteSpace(zahlungsZielSummary);
            var hsk = !string.IsNullOrWhiteSpace(skontoSummary);
            // Payment target text, discount text and "Zahlungsart: " with the payment text are
            // joined by line breaks, and each part appears only when present.
            var summary = (hzz ? zahlungsZielSummary : "") + ((hzz && hsk) ? Environment.NewLine : "")
                + (hsk ? skontoSummary : "") + (((hzz || hsk) && ok) ? Environment.NewLine : "") + (ok ? "Zahlungsart: " + info : "");

            if (!string.IsNullOrWhiteSpace(summary))
            {
                invoice.PaymentTerms = new TradePaymentTermsType()
                {
                    Description = summary.ToZUGFeRD(),
                    DueDateDateTime = duedate2.ToZUGFeRD(),
                };
                // Whenever a payment target text exists, a fixed AAK note about discount and bonus
                // agreements is also added.
                if (hzz)
                {
                    var paymentConditions = invoice.Notes.CreateEmpty();
                    paymentConditions.Content = "Es bestehen Rabatt und Bonusvereinbarungen.".ToZUGFeRD();
                    paymentConditions.SubjectCode = "AAK".ToZUGFeRD_Code();
                    invoice.Notes.Add(paymentConditions);
                }
            }
        }

        private void ZF_Handle_LineItemsAllowanceCharges(Mapping mapping)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            var mwst = session.vatInfo;
            var sbNotesPosten = new StringBuilder();
            var details = session.VorgangDetail;
            // Lines are sorted by the sort field as text, so "10" sorts before "9".
            var ordered = details.OrderBy(r => mapping["tradelineitem"]["sortierung"].GetValue(r));

            foreach (var detailrow in ordered)
            {
                // A missing type, group or rule becomes 0. A type of 0 matches no case below and
                // the row is skipped.
                var zeilentyp = mapping["tradelineitem"]["typ"].GetIntValue(detailrow).NullToDefault();
                var berechnungsgruppe = mapping["tradelineitem"]["gruppe"].GetIntValue(detailrow).NullToDefault();
                var berechnungsvorschrift = mapping["tradelineitem"]["vorschrift"].GetIntValue(detailrow).NullToDefault();

                switch (zeilentyp)
                {
                    case (int)TVorgangDetailTyp_FixedChoice.ID.Position:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.AlternativPosition:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.LohnPosition:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.MaterialPosition:
                        ZF_Handle_LineItem(mapping, detailrow, zeilentyp, berechnungsgruppe, berechnungsvorschrift);
                        break;
                    case (int)TVorgangDetailTyp_FixedChoice.ID.ZuAbschlagVorRechnungsBetrag:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.ZuAbschlagAbsolut:
                        // Typ=9: Zu- Abschlag vor Rechnungsbetrag
                        // Typ=10: Zu-Abschlag absolut
                        ZF_Handle_AllowanceCharge(mapping, detailrow, zeilentyp, berechnungsgruppe, berechnungsvorschrift);
                        break;
                    case (int)TVorgangDetailTyp_FixedChoice.ID.WartungRabatMeisterbereich:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.ServicestundenintervallDefinitionspositionen:
                        // Service row types are always treated as surcharges before the invoice
                        // amount, because ZF_Handle_Service always returns that type.
                        switch (ZF_Handle_Service(mapping, detailrow, zeilentyp, berechnungsgruppe, berechnungsvorschrift))
                        {
                            case (int)TVorgangDetailTyp_FixedChoice.ID.Position:
                                ZF_Handle_LineItem(mapping, detailrow, zeilentyp, berechnungsgruppe, berechnungsvorschrift);
                                break;
                            case (int)TVorgangDetailTyp_FixedChoice.ID.ZuAbschlagVorRechnungsBetrag:
                                ZF_Handle_AllowanceCharge(mapping, detailrow, zeilentyp, berechnungsgruppe, berechnungsvorschrift);
                                break;
                            default:
                                break;
                        }
                        break;
                    case (int)TVorgangDetailTyp_FixedChoice.ID.KommentarPosition:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.KommentarPositionMitAutoinkrement:
                        // Typ=4: Kommentarposition
                        // Typ=7: Kommentarposition mit Autoinkrement
                        ZF_Handle_TextLineItem(mapping, detailrow, zeilentyp, sbNotesPosten);
                        break;
                    case (int)TVorgangDetailTyp_FixedChoice.ID.Zwischensumme:
                    case (int)TVorgangDetailTyp_FixedChoice.ID.Gruppensumme:
                        // Typ=5: Zwischensumme
                        // Typ=11: Gruppensumme
                        ZF_Handle_InfoLineItem(mapping, detailrow, zeilentyp, sbNotesPosten);
                        break;
                    default:
                        break;
                }
            }
            if (sbNotesPosten.Length > 0)
            {
                sbNotesPosten.Insert(0, string.Format("Rechnungspositionen mit reinem Informationsgehalt{0}{0}", Environment.NewLine));

                var Notes = invoice.Notes.CreateEmpty();
                Notes.Content = sbNotesPosten.ToString().ToZUGFeRD();
                invoice.Notes.Add(Notes);
            }
        }

        private void ZF_Handle_InfoLineItem(Mapping mapping, DataRow detailrow, int Zeilentyp, StringBuilder sbNotesPosten)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            // The subtotal or group-sum format constant is chosen by row type. If that constant is
            // empty, the row adds nothing to the notes.
            var line = mapping["konstanten"][Zeilentyp == (int)TVorgangDetailTyp_FixedChoice.ID.Zwischensumme ? "fzwischensumme" : "fgruppensumme"].GetValue(detailrow);
            if (!string.IsNullOrEmpty(line))
            {
                var artikelwert = mapping["tradelineitem"]["zwischensumme"].GetDecimalValue(detailrow);
                var text = string.Format(line, artikelwert);
                // Each entry starts with "Position n:" and the row kind, followed by the text.
                // Continuation lines are indented by nine spaces so they line up under the first
                // text line.
                sbNotesPosten.Append("Position ").Append(mapping["tradelineitem"]["position"].GetIntValue(detailrow).NullToDefault()).Append(": ").AppendLine(Zeilentyp == (int)TVorgangDetailTyp_FixedChoice.ID.Zwischensumme ? "Zwischensumme" : "Gruppensumme").Append("         ").AppendLine(text.Replace(Environment.NewLine, Environment.NewLine + "         ")).AppendLine();
            }
        }

        private void ZF_Handle_TextLineItem(Mapping mapping, DataRow detailrow, int Zeilentyp, StringBuilder sbNotesPosten)
        {
            var session = mapping.session;
            var invoice = session.Rechnung;
            // The free text is the row's full Bezeichnung. Plain comment rows are labelled
            // "Information", rows with auto increment "Teilrechnungsinformation".
            var text = mapping["tradelineitem"]["freitext"].GetValue(detailrow);
            sbNotesPosten.Append("Position ").Append(mapping["tradelineitem"]["position"].GetIntValue(detailrow).NullToDefault()).Append(": ").AppendLine(Zeilentyp == (int)TVorgangDetailTyp_FixedChoice.ID.KommentarPosition ? "Information" : "Teilrechnungsinformation").Append("         ").AppendLine(text.Replace(Environment.NewLine, Environment.NewLine + "         ")).AppendLine();
        }

        private int ZF_Handle_Service(Mapping mapping, DataRow detailrow, int zeilentyp, int Berechnungsgruppe, int Berechnungsvorschrift)
        {
            var session = mapping.session;
            var mwst = session.vatInfo;
            var invoice = session.Rechnung;
            // Typ=12: Wartung Rabattmeisterbereich - Hiermit wird der Hinweis auf den Rabatt automatisch angezeigt
            // Typ=13: Servicestundenintervall-Definitionspositionen - Sonderfeld-Kennung Service-/Sonderpositionen

            return (int)TVorgangDetailTyp_FixedChoice.ID.ZuAbschlagVorRechnungsBetrag;
        }

        private void ZF_Handle_AllowanceCharge(Mapping mapping, DataRow detailrow, int zeilentyp, int Berechnungsgruppe, int Berechnungsvorschrift)
        {
            var session = mapping.session;
            var mwst = session.vatInfo;
            var invoice = session.Rechnung;
            var _menge = mapping["zuschlagvorrechnungsbetrag"]["menge"].GetDecimalValue(detailrow);
            var einheit = mapping["zuschlagvorrechnungsbetrag"]["einheit"].GetDecimalValue(detailrow);
            string artikelNr = mapping["zuschlagvorrechnungsbetrag"]["id"].GetValue(detailrow);
            var artikelText = mapping["zuschlagvorrechnungsbetrag"]["beschreibung"].GetValue(detailrow);
            var artikelpreis = mapping["zuschlagvorrechnungsbetrag"]["einzelpreis"].GetDecimalValue(detailrow);
            var artikelmwst = mapping["zuschlagvorrechnungsbetrag"]["mwst"].GetDecimalValue(detailrow);
            var artikelwert = mapping["zuschlagvorrechnungsbetrag"]["preis"].GetDecimalValue(detailrow);
            var artikelformatstring = mapping["konstanten"]["fzuschlagvorrechnungsbetrag"].GetValue(detailrow);

            var xint = invoice.AllowanceCharge.CreateEmpty();
            // A non-positive value is an allowance, written with its absolute amount. A missing
            // value makes .Value throw.
            var isCharge = artikelwert.Value > 0; //  false ist Abschlag, true ist Zuschlag
            xint.ActualAmount = Math.Abs(artikelwert.Value).ToZUGFeRD();
            xint.ChargeIndicator = isCharge.ToZUGFeRD();

            var noSkonto = string.Empty;
            if (Berechnungsvorschrift == (int)TBerechnungsVorschrift_FixedChoice.ID.nicht_skontierbar || Berechnungsvorschrift == (int)TBerechnungsVorschrift_FixedChoice.ID.weder_skont_noch_rabattierbar)
            {
                noSkonto = mapping["konstanten"]["noskonto"].GetValue(detailrow);
            }
            // Arguments: {0} quantity, {1} unit, {2} item number, {3} text, {4} unit price, {5}
            // VAT fraction, {6} the "not discountable" text. Example: 2, "Fracht", 10 and 0.19
            // fill the default as "2 … Fracht zu je 10 (zzgl. 19 % MWSt)".
            xint.Reason = string.Format(artikelformatstring, _menge, einheit, artikelNr, artikelText, artikelpreis, artikelmwst, noSkonto).ToZUGFeRD();

            // 0 % uses the shared exemption category from the VAT pre-check, otherwise "S".
            var currMwst = (artikelmwst.Value == 0 && mwst.HasNullMWSt && mwst.NullMWStCategory != null ? mwst.NullMWStCategory : "S"); // „E“, „AE“, „K“, „G“, „O“ oder „Z“

            var xsmall = new TradeTaxType()
            {
                RateApplicablePercent = (artikelmwst.Value * 100).ToZUGFeRD_Percent(),
                CategoryCode = currMwst.ToZUGFeRD_TaxCategoryCode(),
                TypeCode = "VAT".ToZUGFeRD_TaxTypeCode()
            };

            xint.CategoryTradeTax = xsmall;
            invoice.AllowanceCharge.Add(xint);
        }

        private void ZF_Handle_LineItem(Mapping mapping, DataRow detailrow, int Zeilentyp, int Berechnungsgruppe, int Berechnungsvorschrift)
        {
            var session = mapping.session;
            var mwst = session.vatInfo;
            var invoice = session.Rechnung;

            var lineitem = invoice.TradeLineItem.CreateEmpty();

            var positionNr = mapping["tradelineitem"]["position"].GetIntValue(detailrow);
            var docLineId = mapping["tradelineitem"]["position"].GetValue(detailrow);
            // Every priced line needs a position number as its LineID, otherwise the job stops.
            if (string.IsNullOrWhiteSpace(docLineId))
            {
                throw new System.MissingFieldException("Alle Rechnungsdetailzeilen müssen eine eindeutige Positionsnummer besitzen!");
            }
            // The position text is the LineID, and later this line's notes are attached to it as
            // well.
            lineitem.AssociatedDocumentLineDocument = new DocumentLineDocumentType()
            {
                LineID = docLineId.ToZUGFeRD_ID()
            };
            var lineitemlineId = lineitem.AssociatedDocumentLineDocument;

            var sbNotes = new StringBuilder();

            var settle = lineitem.SpecifiedLineTradeSettlement = new LineTradeSettlementType();
            var quantity = lineitem.SpecifiedLineTradeDelivery = new LineTradeDeliveryType();
            var agreement = lineitem.SpecifiedLineTradeAgreement = new LineTradeAgreementType();
            var lineproduct = lineitem.SpecifiedTradeProduct = new TradeProductType();

            var konstanten = mapping["konstanten"];

            // The calculation group adds its constant text as a line note. Groups outside the
            // three listed add nothing.
            switch (Berechnungsgruppe)
            {
                case (int)TBerechnungsGruppe_FixedChoice.ID.Arbeitsleistung:
                    sbNotes.AppendLine(konstanten["arbeitsleistung"].GetValue(detailrow)).AppendLine();
                    break;

                case (int)TBerechnungsGruppe_FixedChoice.ID.Materialkosten:
                    sbNotes.AppendLine(konstanten["materialkosten"].GetValue(detailrow)).AppendLine();
                    break;

                case (int)TBerechnungsGruppe_FixedChoice.ID.DurchlaufenderPosten:
                    sbNotes.AppendLine(konstanten["durchlaufend"].GetValue(detailrow)).AppendLine();
                    break;

                default:
                    break;
            }
            switch (Berechnungsvorschrift)
            {
                case (int)TBerechnungsVorschrift_FixedChoice.ID.nicht_rabattierbar:
                    sbNotes.AppendLine(konstanten["norabatt"].GetValue(detailrow)).AppendLine();
                    break;

                case (int)TBerechnungsVorschrift_FixedChoice.ID.nicht_skontierbar:
                    sbNotes.AppendLine(konstanten["noskonto"].GetValue(detailrow)).AppendLine();
                    break;

                case (int)TBerechnungsVorschrift_FixedChoice.ID.weder_skont_noch_rabattierbar:
                    sbNotes.AppendLine(konstanten["norabatt"].GetValue(detailrow)).AppendLine();
                    sbNotes.AppendLine(konstanten["noskonto"].GetValue(detailrow)).AppendLine();
                    break;

                default:
                    break;
            }

            var grossPriceProductTradePrice = new TradePriceType();

            var netPriceProductTradePrice = agreement.NetPriceProductTradePrice = new TradePriceType();

            var einheit = mapping["tradelineitem"]["einheit"].GetValue(detailrow);
            var _menge = mapping["tradelineitem"]["menge"].GetDecimalValue(detailrow);
            // Alternative items are billed with quantity 0. Their suggested quantity is added as a
            // line note.
            var mengeBerechnet = Zeilentyp == (int)TVorgangDetailTyp_FixedChoice.ID.AlternativPosition ? (decimal?)null : mapping["tradelineitem"]["mengeberechnet"].GetDecimalValue(detailrow);
            quantity.BilledQuantity = new QuantityType() { Value = mengeBerechnet.NullToDefault(), unitCode = einheit };
            // For an alternative item, mengeBerechnet is null, and comparing it with a quantity of
            // 3 is true. A note with the suggested quantity 3 is then added.
            if (mengeBerechnet != _menge)
            {
                string text = string.Format(mapping["konstanten"]["falternativartikel"].GetValue(), _menge);
                sbNotes.AppendLine(text).AppendLine();
            }
            lineproduct.SellerAssignedID = mapping["tradelineitem"]["artikelnr"].GetValue(detailrow).ToZUGFeRD_ID();
            lineproduct.BuyerAssignedID = mapping["tradelineitem"]["artikelnrkunde"].GetValue(detailrow).ToZUGFeRD_ID();
            // The scheme type from the mapping is applied only when an ID object exists for the
            // global ID.
            lineproduct.GlobalID = mapping["tradelineitem"]["globalid"].GetValue(detailrow).ToZUGFeRD_ID();
            if (lineproduct.GlobalID != null)
            {
                lineproduct.GlobalID.schemeID = mapping["tradelineitem"]["globalidtype"].GetValue(detailrow);
            }
            lineproduct.Name = mapping["tradelineitem"]["name"].GetValue(detailrow).ToZUGFeRD();
            lineproduct.Description = mapping["tradelineitem"]["beschreibung"].GetValue(detailrow).ToZUGFeRD();

            // Missing unit or line prices make Nullable.Value throw InvalidOperationException and
            // stop the job.
            var nettostueckpreis = mapping["tradelineitem"]["nettostueckpreis"].GetDecimalValue(detailrow).Value;
            var nettopreis = mapping["tradelineitem"]["preis"].GetDecimalValue(detailrow).Value;
            // Only whether this value is present matters: it decides between the gross-price block
            // and the rounding note. The value itself is not used further.
            var skontoanteil = mapping["tradelineitem"]["proczuschlagabzug"].GetDecimalValue(detailrow);

            decimal stueckpreis, treffervergleich, summeabzug;
            // With quantity 0 the line total must also be 0, so the unit price cannot be divided
            // out.
            if (mengeBerechnet.NullToDefault() == 0)
            {
                if (nettopreis != 0)
                    throw new System.DivideByZeroException($"Position {positionNr}: Anzahl ist 0, Gesamtpreis jedoch nicht!");
                stueckpreis = 0;
                treffervergleich = 0;
                summeabzug = 0;
            }
            else
            {
                // The unit price is derived from the rounded line total. Example: total 10.00 / 3
                // = 3.3333. treffervergleich is listed price − derived price, and its sign chooses
                // charge or allowance on the gross price.
                stueckpreis = nettopreis / mengeBerechnet.NullToDefault();
                treffervergleich = nettostueckpreis - stueckpreis;
                summeabzug = treffervergleich * mengeBerechnet.NullToDefault();
            }
            if (skontoanteil != null)
            {
                // Example: a listed price of 10.00 and a derived price of 9.50 give an allowance
                // of 0.50 on a gross price of 10.00. A derived price above the listed one gives a
                // charge.
                grossPriceProductTradePrice.AppliedTradeAllowanceCharge = new TradeAllowanceChargeType()
                {
                    ActualAmount = System.Math.Abs(treffervergleich).ToZUGFeRD(),
                    ChargeIndicator = (treffervergleich < decimal.Zero).ToZUGFeRD()
                };
                grossPriceProductTradePrice.ChargeAmount = nettostueckpreis.ToZUGFeRD();
                agreement.GrossPriceProductTradePrice = grossPriceProductTradePrice;
            }
            netPriceProductTradePrice.ChargeAmount = stueckpreis.ToZUGFeRD();

            // Without a discount share, a price difference from rounding is explained in a line
            // note instead of a gross-price allowance.
            if (skontoanteil == null && stueckpreis != nettostueckpreis)
            {
                sbNotes.AppendLine("Durch die Rundung des Gesamtbetrags dieser Positionszeile ergibt sich rechnerisch ein veränderter Stückpreis:")
                    .AppendFormat(string.Format("{0} * ", _menge) + "{4:0.0000} = {5:0.0000}, gerundet {6:0.00} {0}Der Rundungsunterschied von {2:+0.0000} in der Zeilensumme ergibt eine Änderung von {1:+0.0000} im Stückpreis.", Environment.NewLine, (-treffervergleich), (-summeabzug), stueckpreis, nettostueckpreis, nettostueckpreis * _menge, nettopreis)
                        .AppendLine();
            }

            var summation = settle.SpecifiedTradeSettlementLineMonetarySummation = new TradeSettlementLineMonetarySummationType();
            // The line total is the rounded row total as it is stored, so the line sums match the
            // line total amounts in the header.
            summation.LineTotalAmount = nettopreis.ToZUGFeRD();

            var _mwst = mapping["tradelineitem"]["mwst"].GetPercentValue(detailrow);
            var zfProzent = _mwst.GetValueOrDefault().ToZUGFeRD_Percent();
            // A 0 % line takes the shared exemption category from the VAT pre-check, as the header
            // taxes do, so line and header categories agree.
            var zfCatCode = (mwst.HasNullMWSt && zfProzent.Value == 0 && mwst.NullMWStCategory != null) ? mwst.NullMWStCategory : mapping["tradelineitem"]["mwstcode"].GetValue(detailrow);

            settle.ApplicableTradeTax = new TradeTaxType()
            {
                RateApplicablePercent = zfProzent,
                CategoryCode = zfCatCode.ToZUGFeRD_TaxCategoryCode(),
                TypeCode = mapping["tradelineitem"]["mwsttype"].GetValue(detailrow).ToZUGFeRD_TaxTypeCode(),
            };
            if (sbNotes.Length > 0)
            {
                // All collected texts go into one note on the line's document line.
                lineitemlineId.IncludedNote = new NoteType() { Content = sbNotes.ToString().ToZUGFeRD() };
            }
            invoice.TradeLineItem.Add(lineitem);
        }

        #endregion Server-Aufrufe
    }
}
