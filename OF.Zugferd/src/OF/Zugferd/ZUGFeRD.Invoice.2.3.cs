/*
 * Builds a ZUGFeRD cross-industry invoice in memory, lets callers fill it in, and writes and
 * checks it as XML. The constructor creates the whole object tree with the invoice number, date,
 * currency, payment reference and empty parties and summation. The properties then read and write
 * that one tree, mostly through short-lived wrappers or dictionaries bound to its live parts. Save
 * serialises the tree with fixed namespace prefixes and SaveToBytes turns that into a byte array.
 * Validate checks those bytes against the XSD files in the installation folder, and
 * ValidateWithSchematron runs them through an XSLT validation stylesheet whose bytes come from
 * GenerateSchematronValidator. The nested resolver lets that stylesheet find its includes on disk
 * even though the stylesheet itself is read from memory.
 */
using IxvoTia.OfficeKit.ErrorHandling;
using IxvoTia.OfficeKit.Helpers;
using IxvoTia.OfficeKit.LifetimeServices;
using IxvoTia.OfficeKit.Remoting.Helpers.ImpersonatedIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using IxvoTia.ZUGFeRD.V2p3p0;
using KI = IxvoTia.ZUGFeRD.V2p3p0;

namespace OF.Zugferd
{
    /// <summary>
    /// Owns one invoice object tree for its whole lifetime; every property and every save or
    /// validate method works on the single tree held in _invoice.
    /// </summary>
    class ZUGFeRD_Invoice : KITDisposableMarshalByRefObject
    {
        /// <summary>
        /// Basis-Profil gemäß EN 16931
        /// </summary>
        internal const string ID_EN_16931 = "urn:cen.eu:en16931:2017";
        /// <summary>
        /// Guideline identifier that appends an XRechnung 3.0 compliance suffix to the EN 16931 ID;
        /// the constructor writes ID_EN_16931 into the guideline parameter, not this value.
        /// </summary>
        internal const string ID_XRechnung3p0 = @"urn:cen.eu:en16931:2017#compliant#urn:xeinkauf.de:kosit:xrechnung_3.0";
        /// <summary>
        /// Root of the tree, assigned once in the constructor; Instance hands out this same live
        /// object, so changes made through it show up in Save.
        /// </summary>
        KI.CrossIndustryInvoiceType _invoice;
        internal KI.CrossIndustryInvoiceType Instance => _invoice;
        /// <summary>
        /// Currency code derived from WaehrungCode in the constructor and kept so that
        /// TaxTotalAmount can tag its amount with the invoice currency.
        /// </summary>
        KI.CurrencyCodeType CC;

        /// <summary>
        /// These shortcuts walk the path from _invoice on every access instead of caching, so they
        /// always reach whatever child objects are currently in the tree.
        /// </summary>
        private KI.HeaderTradeAgreementType _agreement => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement;
        private KI.HeaderTradeSettlementType _settlement => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement;
        internal KI.HeaderTradeDeliveryType Delivery => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeDelivery;
        private KI.TradeSettlementHeaderMonetarySummationType _summation => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeSettlement.SpecifiedTradeSettlementHeaderMonetarySummation;

        /// <summary>
        /// RNum becomes the document ID, RDate the issue date, WaehrungCode both CC and
        /// InvoiceCurrencyCode, and RefRNum the payment reference; for example ("R-1", date) yields
        /// an invoice with EUR currency and a payment reference built from the empty string.
        /// </summary>
        public ZUGFeRD_Invoice(string RNum, DateTime RDate, string WaehrungCode = "EUR", string RefRNum = "", bool IsTest = false)
        {
            // WaehrungCode is converted twice: once here for CC and once more below for
            // InvoiceCurrencyCode.
            CC = WaehrungCode.ToZUGFeRD_CC();
            // Seller and buyer get empty address objects and empty tax registration arrays, so
            // callers can set their fields without creating them first. Every summation amount
            // starts as null. Line items, payment means and additional documents also start null
            // until set.
            _invoice = new KI.CrossIndustryInvoiceType()
            {
                ExchangedDocumentContext =
                new KI.ExchangedDocumentContextType()
                {
                    BusinessProcessSpecifiedDocumentContextParameter = "urn:fdc:peppol.eu:2017:poacc:billing:01:1.0".ToZUGFeRD_DocumentContextParameter(),
                    GuidelineSpecifiedDocumentContextParameter =
                    new KI.DocumentContextParameterType()
                    {
                        ID =
                        new KI.IDType()
                        {
                            Value = ID_EN_16931,
                        },
                    }
                },
                ExchangedDocument =
                new KI.ExchangedDocumentType()
                {
                    ID = RNum.ToZUGFeRD_ID(),
                    TypeCode =
                    new KI.DocumentCodeType()
                    {
                        Value = "380",
                    },
                    IssueDateTime = RDate.ToZUGFeRD(),
                    IncludedNote = new KI.NoteType[] { },
                },
                SupplyChainTradeTransaction =
                new KI.SupplyChainTradeTransactionType()
                {
                    ApplicableHeaderTradeAgreement =
                    new KI.HeaderTradeAgreementType()
                    {
                        BuyerReference = null,
                        SellerTradeParty =
                        new KI.TradePartyType()
                        {
                            GlobalID = null,
                            Name = null,
                            Description = null,
                            SpecifiedLegalOrganization = null,
                            DefinedTradeContact = null,
                            PostalTradeAddress =
                            new KI.TradeAddressType()
                            {
                                LineOne = null,
                                LineTwo = null,
                                LineThree = null,
                                CityName = null,
                                PostcodeCode = null,
                                CountryID = null,
                                CountrySubDivisionName = null
                            },
                            URIUniversalCommunication = null,
                            SpecifiedTaxRegistration = new KI.TaxRegistrationType[] { }
                        },
                        BuyerTradeParty =
                        new KI.TradePartyType()
                        {
                            ID = null,
                            GlobalID = null,
                            Name = null,
                            Description = null,
                            SpecifiedLegalOrganization = null,
                            DefinedTradeContact = null,
                            PostalTradeAddress =
                            new KI.TradeAddressType()
                            {
                                LineOne = null,
                                LineTwo = null,
                                LineThree = null,
                                CityName = null,
                                PostcodeCode = null,
                                CountryID = null,
                                CountrySubDivisionName = null
                            },
                            URIUniversalCommunication = null,
                            SpecifiedTaxRegistration = new KI.TaxRegistrationType[] { }
                        },
                        SellerTaxRepresentativeTradeParty = null,
                        SellerOrderReferencedDocument = null,
                        BuyerOrderReferencedDocument = null,
                        ContractReferencedDocument = null,
                        AdditionalReferencedDocument = null,
                        SpecifiedProcuringProject = null
                    },
                    ApplicableHeaderTradeDelivery =
                    new KI.HeaderTradeDeliveryType()
                    {
                        ShipToTradeParty = null,
                        ActualDeliverySupplyChainEvent = null,
                        DespatchAdviceReferencedDocument = null,
                        ReceivingAdviceReferencedDocument = null,
                    },
                    ApplicableHeaderTradeSettlement =
                    new KI.HeaderTradeSettlementType()
                    {
                        CreditorReferenceID = null,
                        PaymentReference = RefRNum.ToZUGFeRD(),
                        TaxCurrencyCode = null,
                        InvoiceCurrencyCode = WaehrungCode.ToZUGFeRD_CC(),
                        PayeeTradeParty = null,
                        SpecifiedTradeSettlementPaymentMeans = null,
                        ApplicableTradeTax = new KI.TradeTaxType[] { },
                        BillingSpecifiedPeriod = null,
                        SpecifiedTradeAllowanceCharge = new KI.TradeAllowanceChargeType[] { },
                        SpecifiedTradeSettlementHeaderMonetarySummation =
                        new KI.TradeSettlementHeaderMonetarySummationType()
                        {
                            LineTotalAmount = null,
                            ChargeTotalAmount = null,
                            AllowanceTotalAmount = null,
                            TaxBasisTotalAmount = null,
                            TaxTotalAmount = null,
                            RoundingAmount = null,
                            GrandTotalAmount = null,
                            TotalPrepaidAmount = null,
                            DuePayableAmount = null,
                        },
                        InvoiceReferencedDocument = null,
                    },
                    IncludedSupplyChainTradeLineItem = null,
                }
            };
        }

        /// <summary>
        /// The getter converts the agreement into a name-value dictionary; the setter hands the
        /// existing agreement object to SetFromDictionary, so the object in the tree stays the same
        /// one.
        /// </summary>
        public Dictionary<string, object> Agreement { get => ObjectHelper<KI.HeaderTradeAgreementType>.ToDictionary(_agreement); set => ObjectHelper<KI.HeaderTradeAgreementType>.SetFromDictionary(_agreement, value); }
        public Dictionary<string, object> Settlement { get => ObjectHelper<KI.HeaderTradeSettlementType>.ToDictionary(_settlement); set => ObjectHelper<KI.HeaderTradeSettlementType>.SetFromDictionary(_settlement, value); }
        /// <summary>
        /// Each read creates a new wrapper whose lambdas go through _settlement on every call.
        /// Reads therefore see the current array, and an array replaced through the wrapper is
        /// written back into the invoice.
        /// </summary>
        public IArray<KI.TradeSettlementPaymentMeansType> PaymentMeans => new ArrayTypeWrapper<KI.TradeSettlementPaymentMeansType>(() => _settlement.SpecifiedTradeSettlementPaymentMeans, val => _settlement.SpecifiedTradeSettlementPaymentMeans = val);
        /// <summary>
        /// Passed straight through; null after construction until a caller assigns terms.
        /// </summary>
        public KI.TradePaymentTermsType PaymentTerms { get => _settlement.SpecifiedTradePaymentTerms; set => _settlement.SpecifiedTradePaymentTerms = value; }
        /// <summary>
        /// Notes start as an empty array from the constructor, while AdditionalDocuments below
        /// starts as null.
        /// </summary>
        public IArray<KI.NoteType> Notes => new ArrayTypeWrapper<KI.NoteType>(() => _invoice.ExchangedDocument.IncludedNote, val => _invoice.ExchangedDocument.IncludedNote = val);
        public IArray<KI.ReferencedDocumentType> AdditionalDocuments => new ArrayTypeWrapper<KI.ReferencedDocumentType>(() => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.AdditionalReferencedDocument, val => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.AdditionalReferencedDocument = val);

        /// <summary>
        /// Reads and writes the procuring project on the agreement directly; null after
        /// construction.
        /// </summary>
        public KI.ProcuringProjectType SpecifiedProcuringProject { get => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SpecifiedProcuringProject; set => _invoice.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SpecifiedProcuringProject = value; }

        /// <summary>
        /// Different than Zugferd 1.0:
        /// Optional, because PEPPOL framework recommends to leave it out if "Reverse Charge"
        /// </summary>
        public IArray<KI.TradeTaxType> Taxes { get => new ArrayTypeWrapper<KI.TradeTaxType>(() => _settlement.ApplicableTradeTax, val => _settlement.ApplicableTradeTax = val); }
        /// <summary>
        /// Different than Zugferd 1.0:
        /// A document level allowance or charge is optional, because it might already be applied as line level allowances and charges.
        /// Refer to BR-41 ff, BR-CO-4 and BR-46 ff in CEN/TS 16931-1:2017
        /// </summary>
        public IArray<KI.TradeAllowanceChargeType> AllowanceCharge { get => new ArrayTypeWrapper<KI.TradeAllowanceChargeType>(() => _settlement.SpecifiedTradeAllowanceCharge, val => _settlement.SpecifiedTradeAllowanceCharge = val); }
        /// <summary>
        /// The line item array is null after construction until a value is stored through this
        /// wrapper's setter.
        /// </summary>
        public IArray<KI.SupplyChainTradeLineItemType> TradeLineItem { get => new ArrayTypeWrapper<KI.SupplyChainTradeLineItemType>(() => _invoice.SupplyChainTradeTransaction.IncludedSupplyChainTradeLineItem, val => _invoice.SupplyChainTradeTransaction.IncludedSupplyChainTradeLineItem = val); }
        /// <summary>
        /// Converts between the stored issue date-time object and a nullable DateTime in both
        /// directions.
        /// </summary>
        public DateTime? InvoiceDate { get => _invoice.ExchangedDocument.IssueDateTime.ToDotNet(); set => _invoice.ExchangedDocument.IssueDateTime = value.ToZUGFeRD(); }
        /// <summary>
        /// Uses its own conversion, ToZUGFeRD_LieferDatum, because the value is stored as the
        /// delivery event object and not as a plain date-time.
        /// </summary>
        public DateTime? ActualDeliveryDate { get => Delivery.ActualDeliverySupplyChainEvent.ToDotNet(); set => Delivery.ActualDeliverySupplyChainEvent = value.ToZUGFeRD_LieferDatum(); }

        /// <summary>
        /// The setter creates the referenced document on first use so that SetFromDictionary has an
        /// object to fill; the getter passes the current value, which stays null until the first
        /// set.
        /// </summary>
        public Dictionary<string, object> Auftragsbestaetigung { get => ObjectHelper<KI.ReferencedDocumentType>.ToDictionary(_agreement.SellerOrderReferencedDocument); set { if (_agreement.SellerOrderReferencedDocument == null) _agreement.SellerOrderReferencedDocument = new KI.ReferencedDocumentType(); ObjectHelper<KI.ReferencedDocumentType>.SetFromDictionary(_agreement.SellerOrderReferencedDocument, value); } }
        /// <summary>
        /// Same pattern as Auftragsbestaetigung, but for the buyer order reference.
        /// </summary>
        public Dictionary<string, object> Bestellung { get => ObjectHelper<KI.ReferencedDocumentType>.ToDictionary(_agreement.BuyerOrderReferencedDocument); set { if (_agreement.BuyerOrderReferencedDocument == null) _agreement.BuyerOrderReferencedDocument = new KI.ReferencedDocumentType(); ObjectHelper<KI.ReferencedDocumentType>.SetFromDictionary(_agreement.BuyerOrderReferencedDocument, value); } }

        #region Settlement Summation

        /// <summary>
        /// Getters turn the nullable stored amount into a plain decimal through NullToDefault.
        /// Setters store the converted value without a currency argument, unlike TaxTotalAmount,
        /// which passes CC.
        /// </summary>
        public decimal AllowanceTotalAmount { get => _summation.AllowanceTotalAmount.ToDotNet().NullToDefault(); set => _summation.AllowanceTotalAmount = value.ToZUGFeRD(); }
        public decimal ChargeTotalAmount { get => _summation.ChargeTotalAmount.ToDotNet().NullToDefault(); set => _summation.ChargeTotalAmount = value.ToZUGFeRD(); }
        public decimal DuePayableAmount { get => _summation.DuePayableAmount.ToDotNet().NullToDefault(); set => _summation.DuePayableAmount = value.ToZUGFeRD(); }
        public decimal GrandTotalAmount { get => _summation.GrandTotalAmount.ToDotNet().NullToDefault(); set => _summation.GrandTotalAmount = value.ToZUGFeRD(); }
        public decimal LineTotalAmount { get => _summation.LineTotalAmount.ToDotNet().NullToDefault(); set => _summation.LineTotalAmount = value.ToZUGFeRD(); }
        public decimal TaxBasisAmount { get => _summation.TaxBasisTotalAmount.ToDotNet().NullToDefault(); set => _summation.TaxBasisTotalAmount = value.ToZUGFeRD(); }
        /// <summary>
        /// Different than Zugferd 1.0: Tax Total Amount is an array of tax amounts. In EUROPEN case, usually only one element. 
        /// </summary>
        public decimal TaxTotalAmount { get => (_summation.TaxTotalAmount ?? new KI.AmountType[0]).FirstOrDefault().ToDotNet().NullToDefault(); set { if (_summation.TaxTotalAmount == null || _summation.TaxTotalAmount.Length == 0) _summation.TaxTotalAmount = new KI.AmountType[1]; _summation.TaxTotalAmount[0] = value.ToZUGFeRD(CC); } }
        public decimal TotalPrepaidAmount { get => _summation.TotalPrepaidAmount.ToDotNet().NullToDefault(); set => _summation.TotalPrepaidAmount = value.ToZUGFeRD(); }

        #endregion

        /// <summary>
        /// Serialises the current tree into the given stream. The caller owns the stream: it is
        /// neither rewound nor disposed here, so its position is left after the written XML.
        /// </summary>
        internal void Save(Stream ms)
        {
            // Fixes the prefixes used for the CII namespaces in the output, so elements come out
            // as rsm:, ram:, udt: and qdt: rather than generated prefixes.
            var xns = new XmlSerializerNamespaces();
            xns.Add("rsm", "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100");
            xns.Add("qdt", "urn:un:unece:uncefact:data:standard:QualifiedDataType:100");
            xns.Add("ram", "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100");
            xns.Add("xs", "http://www.w3.org/2001/XMLSchema");
            xns.Add("udt", "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100");
            // The serializer is built from the runtime type of the root object.
            XmlSerializer ser = new XmlSerializer(this.Instance.GetType());
            var xmlWriterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = false, Encoding = System.Text.Encoding.UTF8 };
            ser.Serialize(ms, Instance, xns);
        }

        /// <summary>
        /// Returns the complete serialised XML as bytes; this is the input that Validate and
        /// ValidateWithSchematron expect.
        /// </summary>
        internal byte[] SaveToBytes()
        {
            using (var ms = new MemoryStream())
            {
                Save(ms);
                // ToArray copies all written bytes regardless of the stream position, so no rewind
                // is needed after Save.
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Returns every schema validation event for the given XML, or null. Null comes back both
        /// when the schema folder is missing and when the document produced no events, so callers
        /// cannot tell those two cases apart.
        /// </summary>
        internal ValidationEventArgs[] Validate(byte[] xmlbytes)
        {
            // The schema folder sits under the caller assembly folder beneath the installation
            // base path, in XSD/v2.3.2_EN16931.
            string validationpath = System.IO.Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), Path.Combine(OfficeKitHelpers.GetCallerAssemblyFolder(), "XSD", "v2.3.2_EN16931"));

            XmlSchemaSet schemaSet = new XmlSchemaSet();
            if (!Directory.Exists(validationpath)) return null;
            // Every .xsd file in the folder is loaded into one schema set, so imports between the
            // CII schema files can be resolved within that set.
            string[] files = Directory.GetFiles(validationpath, "*.xsd");
            foreach (string file in files)
            {
                using (FileStream fs = File.OpenRead(file))
                {
                    // Schema problems found while reading go to the empty handler instead of
                    // throwing, but a file that is not well-formed XML still throws here.
                    var schema = XmlSchema.Read(fs, (s, args) => { });
                    schemaSet.Add(schema);
                }
            }
            using (var ms = new MemoryStream(xmlbytes))
            {
                using (var xr = XmlReader.Create(ms))
                {
                    var xdoc = XDocument.Load(xr);
                    List<ValidationEventArgs> results = new List<ValidationEventArgs>();
                    // Because a handler is supplied, errors and warnings are both collected and no
                    // exception is raised for an invalid document. The schema set is compiled as
                    // part of this call.
                    xdoc.Validate(schemaSet, (s, args) =>
                    {
                        results.Add(args);
                    });
                    // An empty list is reported as null, not as an empty array.
                    if (results.Count > 0)
                    {
                        return results.ToArray();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// File name of the cached copy of the validation stylesheet in the application data
        /// folder.
        /// </summary>
        const string cValidateSchematron1 = @"validate_zugferd2p2p0_en16931.xsl";
        const string cValidateSchematron1_extended = @"validate_zugferd2p2p0_extended.xsl";

        /// <summary>
        /// Runs the XML through the stylesheet returned by GenerateSchematronValidator and returns
        /// the output as text, or null when no stylesheet could be found.
        /// </summary>
        public string ValidateWithSchematron(byte[] xmlbytes)
        {
            var validator = GenerateSchematronValidator();
            if (validator == null) return null;
            var inst_path = Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), OfficeKitHelpers.GetCallerAssemblyFolder());
            // Includes and documents referenced by the stylesheet are resolved against this
            // installed folder, the same one GenerateSchematronValidator reads the stylesheet
            // from.
            var validationpath_en16931 = Path.Combine(inst_path, "XSD", "v2.2 EN16931");
            using (var ms = new MemoryStream(xmlbytes))
            {
                using (var mss = new MemoryStream(validator))
                {
                    using (var msResult = new MemoryStream())
                    {
                        using (var xwr = XmlWriter.Create(msResult))
                        {
                            // The stylesheet comes from a memory stream with no file location, so
                            // the resolver's base folder is what makes its relative references
                            // resolvable.
                            ApplyStyleSheet(ms, mss, validationpath_en16931, xwr);
                            // The transformation output written into msResult is turned into a
                            // string by DebugHelpers.GetText.
                            return DebugHelpers.GetText(msResult.ToArray());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the validation stylesheet bytes, or null if neither a cached copy nor the
        /// installed file exists. A cached copy in the application data folder is used only when
        /// the installed file is missing. Otherwise the installed file is
        /// copied over the cache and returned.
        /// </summary>
        internal byte[] GenerateSchematronValidator()
        {
            // The cache lives under the application data path for "OfficeFreund", in the caller
            // assembly folder.
            var appdatapath = System.IO.Path.Combine(OfficeKitHelpers.GetApplicationDataPath("OfficeFreund"), OfficeKitHelpers.GetCallerAssemblyFolder());
            var inst_path = Path.Combine(OfficeKitHelpers.GetInstallationBasePath(), OfficeKitHelpers.GetCallerAssemblyFolder());
            var validationpath_en16931 = Path.Combine(inst_path, "XSD", "v2.2 EN16931");

            var validator1 = Path.Combine(appdatapath, cValidateSchematron1);

            var xsltValidator1 = Path.Combine(validationpath_en16931, "EN16931-CII-validation.xslt");

            // The cached copy is returned only in the case where the installed stylesheet is
            // missing.
            if (File.Exists(validator1))
            {
                if (!File.Exists(xsltValidator1))
                {
                    return File.ReadAllBytes(validator1);
                }
            }
            // When the installed stylesheet exists it always wins, even over an existing cache,
            // and it refreshes the cache on every call.
            if (File.Exists(xsltValidator1))
            {
                var arr = File.ReadAllBytes(xsltValidator1);
                if (File.Exists(validator1)) File.Delete(validator1);
                File.WriteAllBytes(validator1, arr);
                // Grants FullControl on the cached copy to authenticated users, so later runs
                // under other accounts can delete and rewrite it.
                OfficeKitHelpers<NoImpersonation>.AddFileSecurity(validator1, FileSystemRights.FullControl, AccessControlType.Allow, WellKnownSidType.AuthenticatedUserSid);
                return arr;
            }
            return null;
        }

        /// <summary>
        /// Loads the XML, compiles the stylesheet read from a file path, and writes the result to
        /// output. Relative references inside the stylesheet resolve against that file's folder.
        /// </summary>
        private static void ApplyStyleSheet(Stream xmlFile, String styleSheet, XmlWriter output)
        {
            XPathDocument myXPathDoc = new XPathDocument(xmlFile);
            XslCompiledTransform myXslTrans = new XslCompiledTransform();
            var resolver = new MyResolver(Path.GetDirectoryName(styleSheet));
            using (var xr = XmlReader.Create(styleSheet))
            {
                try
                {
                    // XsltSettings(true, false) enables the XSLT document() function and keeps
                    // embedded script disabled.
                    myXslTrans.Load(xr, new XsltSettings(true, false), resolver);
                }
                catch (Exception e)
                {
                    // Compilation errors are logged with the debug information and then rethrown
                    // unchanged; errors raised by Transform are not logged here.
                    ErrorHandler.WriteMessageFileToLog("Fehler bei XSL Kompilierung", ErrorHandler.GetDebugInfo(e), 3);
                    throw;
                }
            }
            myXslTrans.Transform(myXPathDoc, (XsltArgumentList)null, output);
        }

        /// <summary>
        /// Same steps as the path overload, but the stylesheet comes from a stream and references
        /// resolve against ressources. The resolver is passed to both Load and Transform, so
        /// includes at compile time and document() calls at run time use the same folder.
        /// </summary>
        private static void ApplyStyleSheet(Stream xmlFile, Stream styleSheet, string ressources, XmlWriter output)
        {
            var myXPathDoc = new XPathDocument(xmlFile);
            var myXslTrans = new XslCompiledTransform();
            using (var xr = XmlReader.Create(styleSheet))
            {
                myXslTrans.Load(xr, new XsltSettings(true, false), new MyResolver(ressources));
            }
            myXslTrans.Transform(myXPathDoc, null, output, new MyResolver(ressources));
        }

        /// <summary>
        /// Resolves stylesheet references against a fixed folder whenever the referencing document
        /// has no existing file behind it, and loads the resolved entities with a standard
        /// XmlUrlResolver.
        /// </summary>
        private class MyResolver : System.Xml.XmlResolver
        {
            private System.Uri basePath;
            private System.Xml.XmlUrlResolver resolver;
            public MyResolver(string basePath)
            {
                // The trailing slash makes the URI denote a folder. Resolving "a.xsl" against
                // ".../v2.2 EN16931/" gives ".../v2.2 EN16931/a.xsl"; without the slash the last
                // segment would be replaced, giving ".../a.xsl".
                this.basePath = new Uri(basePath + "/");
                resolver = new System.Xml.XmlUrlResolver();
            }

            public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
            {
                // Entity loading is delegated to XmlUrlResolver; only the resolution of URIs is
                // changed here.
                return resolver.GetEntity(absoluteUri, role, ofObjectToReturn);
            }

            public override Uri ResolveUri(Uri baseUri, string relativeUri)
            {
                // The caller's base URI is kept only if it names an existing file, for example an
                // included stylesheet already read from disk. A null base, or one from a
                // stylesheet loaded out of memory, falls back to basePath.
                var usebase = baseUri != null && File.Exists(baseUri.AbsolutePath);
                return base.ResolveUri(usebase ? baseUri : basePath, relativeUri);
            }
        }

        /// <summary>
        /// Buyer and Seller return the live party objects created in the constructor, so callers
        /// fill the invoice's parties by setting fields on them.
        /// </summary>
        public KI.TradePartyType Buyer => Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.BuyerTradeParty;

        public KI.TradePartyType Seller => Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeAgreement.SellerTradeParty;

        /// <summary>
        /// The null-conditional access protects against a missing delivery. ShipToTradeParty is
        /// null after construction, so this returns null until a ship-to party is assigned.
        /// </summary>
        public KI.TradePartyType Liefer => Instance.SupplyChainTradeTransaction.ApplicableHeaderTradeDelivery?.ShipToTradeParty;
    }
}
