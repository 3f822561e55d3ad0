namespace IxvoTia.ZUGFeRD.V2p0 {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeDeliveryTermsType {
        private DeliveryTermsCodeType deliveryTypeCodeField;

        public DeliveryTermsCodeType DeliveryTypeCode {
            get {
                return this.deliveryTypeCodeField;
            }
            set {
                this.deliveryTypeCodeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class HeaderTradeAgreementType {
        private TextType buyerReferenceField;
        private TradePartyType sellerTradePartyField;
        private TradePartyType buyerTradePartyField;
        private TradePartyType sellerTaxRepresentativeTradePartyField;
        private TradePartyType productEndUserTradePartyField;
        private TradeDeliveryTermsType applicableTradeDeliveryTermsField;
        private ReferencedDocumentType sellerOrderReferencedDocumentField;
        private ReferencedDocumentType buyerOrderReferencedDocumentField;
        private ReferencedDocumentType contractReferencedDocumentField;
        private ReferencedDocumentType[] additionalReferencedDocumentField;
        private ProcuringProjectType specifiedProcuringProjectField;
        private ReferencedDocumentType[] ultimateCustomerOrderReferencedDocumentField;

        public TextType BuyerReference {
            get {
                return this.buyerReferenceField;
            }
            set {
                this.buyerReferenceField = value;
            }
        }

        public TradePartyType SellerTradeParty {
            get {
                return this.sellerTradePartyField;
            }
            set {
                this.sellerTradePartyField = value;
            }
        }

        public TradePartyType BuyerTradeParty {
            get {
                return this.buyerTradePartyField;
            }
            set {
                this.buyerTradePartyField = value;
            }
        }

        public TradePartyType SellerTaxRepresentativeTradeParty {
            get {
                return this.sellerTaxRepresentativeTradePartyField;
            }
            set {
                this.sellerTaxRepresentativeTradePartyField = value;
            }
        }

        public TradePartyType ProductEndUserTradeParty {
            get {
                return this.productEndUserTradePartyField;
            }
            set {
                this.productEndUserTradePartyField = value;
            }
        }

        public TradeDeliveryTermsType ApplicableTradeDeliveryTerms {
            get {
                return this.applicableTradeDeliveryTermsField;
            }
            set {
                this.applicableTradeDeliveryTermsField = value;
            }
        }

        public ReferencedDocumentType SellerOrderReferencedDocument {
            get {
                return this.sellerOrderReferencedDocumentField;
            }
            set {
                this.sellerOrderReferencedDocumentField = value;
            }
        }

        public ReferencedDocumentType BuyerOrderReferencedDocument {
            get {
                return this.buyerOrderReferencedDocumentField;
            }
            set {
                this.buyerOrderReferencedDocumentField = value;
            }
        }

        public ReferencedDocumentType ContractReferencedDocument {
            get {
                return this.contractReferencedDocumentField;
            }
            set {
                this.contractReferencedDocumentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AdditionalReferencedDocument")]
        public ReferencedDocumentType[] AdditionalReferencedDocument {
            get {
                return this.additionalReferencedDocumentField;
            }
            set {
                this.additionalReferencedDocumentField = value;
            }
        }

        public ProcuringProjectType SpecifiedProcuringProject {
            get {
                return this.specifiedProcuringProjectField;
            }
            set {
                this.specifiedProcuringProjectField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UltimateCustomerOrderReferencedDocument")]
        public ReferencedDocumentType[] UltimateCustomerOrderReferencedDocument {
            get {
                return this.ultimateCustomerOrderReferencedDocumentField;
            }
            set {
                this.ultimateCustomerOrderReferencedDocumentField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeSettlementLineMonetarySummationType {
        private AmountType lineTotalAmountField;
        private AmountType totalAllowanceChargeAmountField;

        public AmountType LineTotalAmount {
            get {
                return this.lineTotalAmountField;
            }
            set {
                this.lineTotalAmountField = value;
            }
        }

        public AmountType TotalAllowanceChargeAmount {
            get {
                return this.totalAllowanceChargeAmountField;
            }
            set {
                this.totalAllowanceChargeAmountField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LineTradeSettlementType {
        private TradeTaxType[] applicableTradeTaxField;
        private SpecifiedPeriodType billingSpecifiedPeriodField;
        private TradeAllowanceChargeType[] specifiedTradeAllowanceChargeField;
        private TradeSettlementLineMonetarySummationType specifiedTradeSettlementLineMonetarySummationField;
        private ReferencedDocumentType[] additionalReferencedDocumentField;
        private TradeAccountingAccountType[] receivableSpecifiedTradeAccountingAccountField;
        
        [System.Xml.Serialization.XmlElementAttribute("ApplicableTradeTax")]
        public TradeTaxType[] ApplicableTradeTax {
            get {
                return this.applicableTradeTaxField;
            }
            set {
                this.applicableTradeTaxField = value;
            }
        }
        
        public SpecifiedPeriodType BillingSpecifiedPeriod {
            get {
                return this.billingSpecifiedPeriodField;
            }
            set {
                this.billingSpecifiedPeriodField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SpecifiedTradeAllowanceCharge")]
        public TradeAllowanceChargeType[] SpecifiedTradeAllowanceCharge {
            get {
                return this.specifiedTradeAllowanceChargeField;
            }
            set {
                this.specifiedTradeAllowanceChargeField = value;
            }
        }
        
        public TradeSettlementLineMonetarySummationType SpecifiedTradeSettlementLineMonetarySummation {
            get {
                return this.specifiedTradeSettlementLineMonetarySummationField;
            }
            set {
                this.specifiedTradeSettlementLineMonetarySummationField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AdditionalReferencedDocument")]
        public ReferencedDocumentType[] AdditionalReferencedDocument {
            get {
                return this.additionalReferencedDocumentField;
            }
            set {
                this.additionalReferencedDocumentField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ReceivableSpecifiedTradeAccountingAccount")]
        public TradeAccountingAccountType[] ReceivableSpecifiedTradeAccountingAccount {
            get {
                return this.receivableSpecifiedTradeAccountingAccountField;
            }
            set {
                this.receivableSpecifiedTradeAccountingAccountField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LineTradeDeliveryType {
        private QuantityType billedQuantityField;
        private QuantityType chargeFreeQuantityField;
        private QuantityType packageQuantityField;
        private TradePartyType shipToTradePartyField;
        private TradePartyType ultimateShipToTradePartyField;
        private SupplyChainEventType actualDeliverySupplyChainEventField;
        private ReferencedDocumentType despatchAdviceReferencedDocumentField;
        private ReferencedDocumentType receivingAdviceReferencedDocumentField;
        private ReferencedDocumentType deliveryNoteReferencedDocumentField;

        public QuantityType BilledQuantity {
            get {
                return this.billedQuantityField;
            }
            set {
                this.billedQuantityField = value;
            }
        }

        public QuantityType ChargeFreeQuantity {
            get {
                return this.chargeFreeQuantityField;
            }
            set {
                this.chargeFreeQuantityField = value;
            }
        }

        public QuantityType PackageQuantity {
            get {
                return this.packageQuantityField;
            }
            set {
                this.packageQuantityField = value;
            }
        }

        public TradePartyType ShipToTradeParty {
            get {
                return this.shipToTradePartyField;
            }
            set {
                this.shipToTradePartyField = value;
            }
        }

        public TradePartyType UltimateShipToTradeParty {
            get {
                return this.ultimateShipToTradePartyField;
            }
            set {
                this.ultimateShipToTradePartyField = value;
            }
        }

        public SupplyChainEventType ActualDeliverySupplyChainEvent {
            get {
                return this.actualDeliverySupplyChainEventField;
            }
            set {
                this.actualDeliverySupplyChainEventField = value;
            }
        }

        public ReferencedDocumentType DespatchAdviceReferencedDocument {
            get {
                return this.despatchAdviceReferencedDocumentField;
            }
            set {
                this.despatchAdviceReferencedDocumentField = value;
            }
        }

        public ReferencedDocumentType ReceivingAdviceReferencedDocument {
            get {
                return this.receivingAdviceReferencedDocumentField;
            }
            set {
                this.receivingAdviceReferencedDocumentField = value;
            }
        }

        public ReferencedDocumentType DeliveryNoteReferencedDocument {
            get {
                return this.deliveryNoteReferencedDocumentField;
            }
            set {
                this.deliveryNoteReferencedDocumentField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradePriceType {
        private AmountType chargeAmountField;
        private QuantityType basisQuantityField;
        private TradeAllowanceChargeType[] appliedTradeAllowanceChargeField;
        private TradeTaxType includedTradeTaxField;

        public AmountType ChargeAmount {
            get {
                return this.chargeAmountField;
            }
            set {
                this.chargeAmountField = value;
            }
        }

        public QuantityType BasisQuantity {
            get {
                return this.basisQuantityField;
            }
            set {
                this.basisQuantityField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AppliedTradeAllowanceCharge")]
        public TradeAllowanceChargeType[] AppliedTradeAllowanceCharge {
            get {
                return this.appliedTradeAllowanceChargeField;
            }
            set {
                this.appliedTradeAllowanceChargeField = value;
            }
        }

        public TradeTaxType IncludedTradeTax {
            get {
                return this.includedTradeTaxField;
            }
            set {
                this.includedTradeTaxField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LineTradeAgreementType {
        private ReferencedDocumentType buyerOrderReferencedDocumentField;
        private ReferencedDocumentType contractReferencedDocumentField;
        private ReferencedDocumentType[] additionalReferencedDocumentField;
        private TradePriceType grossPriceProductTradePriceField;
        private TradePriceType netPriceProductTradePriceField;
        private ReferencedDocumentType[] ultimateCustomerOrderReferencedDocumentField;

        public ReferencedDocumentType BuyerOrderReferencedDocument {
            get {
                return this.buyerOrderReferencedDocumentField;
            }
            set {
                this.buyerOrderReferencedDocumentField = value;
            }
        }

        public ReferencedDocumentType ContractReferencedDocument {
            get {
                return this.contractReferencedDocumentField;
            }
            set {
                this.contractReferencedDocumentField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("AdditionalReferencedDocument")]
        public ReferencedDocumentType[] AdditionalReferencedDocument {
            get {
                return this.additionalReferencedDocumentField;
            }
            set {
                this.additionalReferencedDocumentField = value;
            }
        }

        public TradePriceType GrossPriceProductTradePrice {
            get {
                return this.grossPriceProductTradePriceField;
            }
            set {
                this.grossPriceProductTradePriceField = value;
            }
        }

        public TradePriceType NetPriceProductTradePrice {
            get {
                return this.netPriceProductTradePriceField;
            }
            set {
                this.netPriceProductTradePriceField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UltimateCustomerOrderReferencedDocument")]
        public ReferencedDocumentType[] UltimateCustomerOrderReferencedDocument {
            get {
                return this.ultimateCustomerOrderReferencedDocumentField;
            }
            set {
                this.ultimateCustomerOrderReferencedDocumentField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ReferencedProductType {
        private IDType globalIDField;
        private IDType sellerAssignedIDField;
        private IDType buyerAssignedIDField;
        private TextType nameField;
        private TextType descriptionField;
        private QuantityType unitQuantityField;

        public IDType GlobalID {
            get {
                return this.globalIDField;
            }
            set {
                this.globalIDField = value;
            }
        }

        public IDType SellerAssignedID {
            get {
                return this.sellerAssignedIDField;
            }
            set {
                this.sellerAssignedIDField = value;
            }
        }

        public IDType BuyerAssignedID {
            get {
                return this.buyerAssignedIDField;
            }
            set {
                this.buyerAssignedIDField = value;
            }
        }

        public TextType Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public TextType Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public QuantityType UnitQuantity {
            get {
                return this.unitQuantityField;
            }
            set {
                this.unitQuantityField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeCountryType {
        private CountryIDType idField;
        
        public CountryIDType ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductClassificationType {
        private CodeType classCodeField;
        private TextType classNameField;

        public CodeType ClassCode {
            get {
                return this.classCodeField;
            }
            set {
                this.classCodeField = value;
            }
        }

        public TextType ClassName {
            get {
                return this.classNameField;
            }
            set {
                this.classNameField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ProductCharacteristicType {
        private CodeType typeCodeField;
        private TextType descriptionField;
        private MeasureType valueMeasureField;
        private TextType valueField;
        
        public CodeType TypeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }
        
        public TextType Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        public MeasureType ValueMeasure {
            get {
                return this.valueMeasureField;
            }
            set {
                this.valueMeasureField = value;
            }
        }
        
        public TextType Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TradeProductType {
        private IDType globalIDField;
        private IDType sellerAssignedIDField;
        private IDType buyerAssignedIDField;
        private TextType nameField;
        private TextType descriptionField;
        private ProductCharacteristicType[] applicableProductCharacteristicField;
        private ProductClassificationType[] designatedProductClassificationField;
        private TradeCountryType originTradeCountryField;
        private ReferencedProductType[] includedReferencedProductField;

        public IDType GlobalID {
            get {
                return this.globalIDField;
            }
            set {
                this.globalIDField = value;
            }
        }

        public IDType SellerAssignedID {
            get {
                return this.sellerAssignedIDField;
            }
            set {
                this.sellerAssignedIDField = value;
            }
        }

        public IDType BuyerAssignedID {
            get {
                return this.buyerAssignedIDField;
            }
            set {
                this.buyerAssignedIDField = value;
            }
        }

        public TextType Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public TextType Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ApplicableProductCharacteristic")]
        public ProductCharacteristicType[] ApplicableProductCharacteristic {
            get {
                return this.applicableProductCharacteristicField;
            }
            set {
                this.applicableProductCharacteristicField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DesignatedProductClassification")]
        public ProductClassificationType[] DesignatedProductClassification {
            get {
                return this.designatedProductClassificationField;
            }
            set {
                this.designatedProductClassificationField = value;
            }
        }
        
        public TradeCountryType OriginTradeCountry {
            get {
                return this.originTradeCountryField;
            }
            set {
                this.originTradeCountryField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludedReferencedProduct")]
        public ReferencedProductType[] IncludedReferencedProduct {
            get {
                return this.includedReferencedProductField;
            }
            set {
                this.includedReferencedProductField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LineStatusCodeType {
        private string valueField;

        [System.Xml.Serialization.XmlTextAttribute(DataType="token")]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentLineDocumentType {
        private IDType lineIDField;
        private LineStatusCodeType lineStatusCodeField;
        private CodeType lineStatusReasonCodeField;
        private NoteType[] includedNoteField;

        public IDType LineID {
            get {
                return this.lineIDField;
            }
            set {
                this.lineIDField = value;
            }
        }
        
        public LineStatusCodeType LineStatusCode {
            get {
                return this.lineStatusCodeField;
            }
            set {
                this.lineStatusCodeField = value;
            }
        }
        
        public CodeType LineStatusReasonCode {
            get {
                return this.lineStatusReasonCodeField;
            }
            set {
                this.lineStatusReasonCodeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludedNote")]
        public NoteType[] IncludedNote {
            get {
                return this.includedNoteField;
            }
            set {
                this.includedNoteField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class NoteType {
        private CodeType contentCodeField;
        private TextType contentField;
        private CodeType subjectCodeField;

        public CodeType ContentCode {
            get {
                return this.contentCodeField;
            }
            set {
                this.contentCodeField = value;
            }
        }

        public TextType Content {
            get {
                return this.contentField;
            }
            set {
                this.contentField = value;
            }
        }

        public CodeType SubjectCode {
            get {
                return this.subjectCodeField;
            }
            set {
                this.subjectCodeField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeLineItemType {
        private DocumentLineDocumentType associatedDocumentLineDocumentField;
        private TradeProductType specifiedTradeProductField;
        private LineTradeAgreementType specifiedLineTradeAgreementField;
        private LineTradeDeliveryType specifiedLineTradeDeliveryField;
        private LineTradeSettlementType specifiedLineTradeSettlementField;

        public DocumentLineDocumentType AssociatedDocumentLineDocument {
            get {
                return this.associatedDocumentLineDocumentField;
            }
            set {
                this.associatedDocumentLineDocumentField = value;
            }
        }

        public TradeProductType SpecifiedTradeProduct {
            get {
                return this.specifiedTradeProductField;
            }
            set {
                this.specifiedTradeProductField = value;
            }
        }

        public LineTradeAgreementType SpecifiedLineTradeAgreement {
            get {
                return this.specifiedLineTradeAgreementField;
            }
            set {
                this.specifiedLineTradeAgreementField = value;
            }
        }

        public LineTradeDeliveryType SpecifiedLineTradeDelivery {
            get {
                return this.specifiedLineTradeDeliveryField;
            }
            set {
                this.specifiedLineTradeDeliveryField = value;
            }
        }
        
        public LineTradeSettlementType SpecifiedLineTradeSettlement {
            get {
                return this.specifiedLineTradeSettlementField;
            }
            set {
                this.specifiedLineTradeSettlementField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class SupplyChainTradeTransactionType {
        private SupplyChainTradeLineItemType[] includedSupplyChainTradeLineItemField;
        private HeaderTradeAgreementType applicableHeaderTradeAgreementField;
        private HeaderTradeDeliveryType applicableHeaderTradeDeliveryField;
        private HeaderTradeSettlementType applicableHeaderTradeSettlementField;
        
        [System.Xml.Serialization.XmlElementAttribute("IncludedSupplyChainTradeLineItem")]
        public SupplyChainTradeLineItemType[] IncludedSupplyChainTradeLineItem {
            get {
                return this.includedSupplyChainTradeLineItemField;
            }
            set {
                this.includedSupplyChainTradeLineItemField = value;
            }
        }
        
        public HeaderTradeAgreementType ApplicableHeaderTradeAgreement {
            get {
                return this.applicableHeaderTradeAgreementField;
            }
            set {
                this.applicableHeaderTradeAgreementField = value;
            }
        }
        
        public HeaderTradeDeliveryType ApplicableHeaderTradeDelivery {
            get {
                return this.applicableHeaderTradeDeliveryField;
            }
            set {
                this.applicableHeaderTradeDeliveryField = value;
            }
        }
        
        public HeaderTradeSettlementType ApplicableHeaderTradeSettlement {
            get {
                return this.applicableHeaderTradeSettlementField;
            }
            set {
                this.applicableHeaderTradeSettlementField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class ExchangedDocumentType {
        private IDType idField;
        private TextType nameField;
        private DocumentCodeType typeCodeField;
        private DateTimeType issueDateTimeField;
        private IndicatorType copyIndicatorField;
        private IDType languageIDField;
        private NoteType[] includedNoteField;
        private SpecifiedPeriodType effectiveSpecifiedPeriodField;

        public IDType ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public TextType Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public DocumentCodeType TypeCode {
            get {
                return this.typeCodeField;
            }
            set {
                this.typeCodeField = value;
            }
        }

        public DateTimeType IssueDateTime {
            get {
                return this.issueDateTimeField;
            }
            set {
                this.issueDateTimeField = value;
            }
        }

        public IndicatorType CopyIndicator {
            get {
                return this.copyIndicatorField;
            }
            set {
                this.copyIndicatorField = value;
            }
        }
        
        public IDType LanguageID {
            get {
                return this.languageIDField;
            }
            set {
                this.languageIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IncludedNote")]
        public NoteType[] IncludedNote {
            get {
                return this.includedNoteField;
            }
            set {
                this.includedNoteField = value;
            }
        }
        
        public SpecifiedPeriodType EffectiveSpecifiedPeriod {
            get {
                return this.effectiveSpecifiedPeriodField;
            }
            set {
                this.effectiveSpecifiedPeriodField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentContextParameterType {
        private IDType idField;
        
        public IDType ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    public enum AccountingAccountTypeCodeContentType {

        [System.Xml.Serialization.XmlEnumAttribute("1")]
        Item1,

        [System.Xml.Serialization.XmlEnumAttribute("2")]
        Item2,

        [System.Xml.Serialization.XmlEnumAttribute("3")]
        Item3,

        [System.Xml.Serialization.XmlEnumAttribute("4")]
        Item4,

        [System.Xml.Serialization.XmlEnumAttribute("5")]
        Item5,

        [System.Xml.Serialization.XmlEnumAttribute("6")]
        Item6,

        [System.Xml.Serialization.XmlEnumAttribute("7")]
        Item7,
    }
}
