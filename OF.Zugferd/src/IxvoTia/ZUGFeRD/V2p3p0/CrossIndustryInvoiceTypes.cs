using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace IxvoTia.ZUGFeRD.V2p3p0
{
	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(AnonymousType = true, Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class FormattedDateTimeTypeDateTimeString
	{
		private string formatField;
		private string valueField;

		[XmlAttribute]
		public string format
		{
			get { return formatField; }
			set { formatField = value; }
		}

		[XmlText]
		public string Value
		{
			get { return valueField; }
			set { valueField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeAccountingAccountType
	{
		private IDType idField;

		public IDType ID
		{
			get { return idField; }
			set { idField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class SupplyChainEventType
	{
		private DateTimeType occurrenceDateTimeField;

		public DateTimeType OccurrenceDateTime
		{
			get { return occurrenceDateTimeField; }
			set { occurrenceDateTimeField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class HeaderTradeDeliveryType
	{
		private TradePartyType shipToTradePartyField;
		private SupplyChainEventType actualDeliverySupplyChainEventField;
		private ReferencedDocumentType despatchAdviceReferencedDocumentField;
		private ReferencedDocumentType receivingAdviceReferencedDocumentField;

		public TradePartyType ShipToTradeParty
		{
			get { return shipToTradePartyField; }
			set { shipToTradePartyField = value; }
		}

		public SupplyChainEventType ActualDeliverySupplyChainEvent
		{
			get { return actualDeliverySupplyChainEventField; }
			set { actualDeliverySupplyChainEventField = value; }
		}

		public ReferencedDocumentType DespatchAdviceReferencedDocument
		{
			get { return despatchAdviceReferencedDocumentField; }
			set { despatchAdviceReferencedDocumentField = value; }
		}

		public ReferencedDocumentType ReceivingAdviceReferencedDocument
		{
			get { return receivingAdviceReferencedDocumentField; }
			set { receivingAdviceReferencedDocumentField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ProcuringProjectType
	{
		private IDType idField;
		private TextType nameField;

		public IDType ID
		{
			get { return idField; }
			set { idField = value; }
		}

		public TextType Name
		{
			get { return nameField; }
			set { nameField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class HeaderTradeAgreementType
	{
		private TextType buyerReferenceField;
		private TradePartyType sellerTradePartyField;
		private TradePartyType buyerTradePartyField;
		private TradePartyType sellerTaxRepresentativeTradePartyField;
		private ReferencedDocumentType sellerOrderReferencedDocumentField;
		private ReferencedDocumentType buyerOrderReferencedDocumentField;
		private ReferencedDocumentType contractReferencedDocumentField;
		private ReferencedDocumentType[] additionalReferencedDocumentField;
		private ProcuringProjectType specifiedProcuringProjectField;

		public TextType BuyerReference
		{
			get { return buyerReferenceField; }
			set { buyerReferenceField = value; }
		}

		public TradePartyType SellerTradeParty
		{
			get { return sellerTradePartyField; }
			set { sellerTradePartyField = value; }
		}

		public TradePartyType BuyerTradeParty
		{
			get { return buyerTradePartyField; }
			set { buyerTradePartyField = value; }
		}

		public TradePartyType SellerTaxRepresentativeTradeParty
		{
			get { return sellerTaxRepresentativeTradePartyField; }
			set { sellerTaxRepresentativeTradePartyField = value; }
		}

		public ReferencedDocumentType SellerOrderReferencedDocument
		{
			get { return sellerOrderReferencedDocumentField; }
			set { sellerOrderReferencedDocumentField = value; }
		}

		public ReferencedDocumentType BuyerOrderReferencedDocument
		{
			get { return buyerOrderReferencedDocumentField; }
			set { buyerOrderReferencedDocumentField = value; }
		}

		public ReferencedDocumentType ContractReferencedDocument
		{
			get { return contractReferencedDocumentField; }
			set { contractReferencedDocumentField = value; }
		}

		[XmlElement("AdditionalReferencedDocument")]
		public ReferencedDocumentType[] AdditionalReferencedDocument
		{
			get { return additionalReferencedDocumentField; }
			set { additionalReferencedDocumentField = value; }
		}

		public ProcuringProjectType SpecifiedProcuringProject
		{
			get { return specifiedProcuringProjectField; }
			set { specifiedProcuringProjectField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeSettlementLineMonetarySummationType
	{
		private AmountType lineTotalAmountField;

		public AmountType LineTotalAmount
		{
			get { return lineTotalAmountField; }
			set { lineTotalAmountField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class LineTradeSettlementType
	{
		private TradeTaxType applicableTradeTaxField;
		private SpecifiedPeriodType billingSpecifiedPeriodField;
		private TradeAllowanceChargeType[] specifiedTradeAllowanceChargeField;
		private TradeSettlementLineMonetarySummationType specifiedTradeSettlementLineMonetarySummationField;
		private ReferencedDocumentType additionalReferencedDocumentField;
		private TradeAccountingAccountType receivableSpecifiedTradeAccountingAccountField;

		public TradeTaxType ApplicableTradeTax
		{
			get { return applicableTradeTaxField; }
			set { applicableTradeTaxField = value; }
		}

		public SpecifiedPeriodType BillingSpecifiedPeriod
		{
			get { return billingSpecifiedPeriodField; }
			set { billingSpecifiedPeriodField = value; }
		}

		[XmlElement("SpecifiedTradeAllowanceCharge")]
		public TradeAllowanceChargeType[] SpecifiedTradeAllowanceCharge
		{
			get { return specifiedTradeAllowanceChargeField; }
			set { specifiedTradeAllowanceChargeField = value; }
		}

		public TradeSettlementLineMonetarySummationType SpecifiedTradeSettlementLineMonetarySummation
		{
			get { return specifiedTradeSettlementLineMonetarySummationField; }
			set { specifiedTradeSettlementLineMonetarySummationField = value; }
		}

		public ReferencedDocumentType AdditionalReferencedDocument
		{
			get { return additionalReferencedDocumentField; }
			set { additionalReferencedDocumentField = value; }
		}

		public TradeAccountingAccountType ReceivableSpecifiedTradeAccountingAccount
		{
			get { return receivableSpecifiedTradeAccountingAccountField; }
			set { receivableSpecifiedTradeAccountingAccountField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class LineTradeDeliveryType
	{
		private QuantityType billedQuantityField;

		public QuantityType BilledQuantity
		{
			get { return billedQuantityField; }
			set { billedQuantityField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class QuantityType
	{
		private string unitCodeField;
		private decimal valueField;

		[XmlAttribute(DataType = "token")]
		public string unitCode
		{
			get { return unitCodeField; }
			set { unitCodeField = value; }
		}

		[XmlText]
		public decimal Value
		{
			get { return valueField; }
			set { valueField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradePriceType
	{
		private AmountType chargeAmountField;
		private QuantityType basisQuantityField;
		private TradeAllowanceChargeType appliedTradeAllowanceChargeField;

		public AmountType ChargeAmount
		{
			get { return chargeAmountField; }
			set { chargeAmountField = value; }
		}

		public QuantityType BasisQuantity
		{
			get { return basisQuantityField; }
			set { basisQuantityField = value; }
		}

		public TradeAllowanceChargeType AppliedTradeAllowanceCharge
		{
			get { return appliedTradeAllowanceChargeField; }
			set { appliedTradeAllowanceChargeField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class LineTradeAgreementType
	{
		private ReferencedDocumentType buyerOrderReferencedDocumentField;
		private TradePriceType grossPriceProductTradePriceField;
		private TradePriceType netPriceProductTradePriceField;

		public ReferencedDocumentType BuyerOrderReferencedDocument
		{
			get { return buyerOrderReferencedDocumentField; }
			set { buyerOrderReferencedDocumentField = value; }
		}

		public TradePriceType GrossPriceProductTradePrice
		{
			get { return grossPriceProductTradePriceField; }
			set { grossPriceProductTradePriceField = value; }
		}

		public TradePriceType NetPriceProductTradePrice
		{
			get { return netPriceProductTradePriceField; }
			set { netPriceProductTradePriceField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeCountryType
	{
		private CountryIDType idField;

		public CountryIDType ID
		{
			get { return idField; }
			set { idField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ProductClassificationType
	{
		private CodeType classCodeField;

		public CodeType ClassCode
		{
			get { return classCodeField; }
			set { classCodeField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ProductCharacteristicType
	{
		private TextType descriptionField;
		private TextType valueField;

		public TextType Description
		{
			get { return descriptionField; }
			set { descriptionField = value; }
		}

		public TextType Value
		{
			get { return valueField; }
			set { valueField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeProductType
	{
		private IDType globalIDField;
		private IDType sellerAssignedIDField;
		private IDType buyerAssignedIDField;
		private TextType nameField;
		private TextType descriptionField;
		private ProductCharacteristicType[] applicableProductCharacteristicField;
		private ProductClassificationType[] designatedProductClassificationField;
		private TradeCountryType originTradeCountryField;

		public IDType GlobalID
		{
			get { return globalIDField; }
			set { globalIDField = value; }
		}

		public IDType SellerAssignedID
		{
			get { return sellerAssignedIDField; }
			set { sellerAssignedIDField = value; }
		}

		public IDType BuyerAssignedID
		{
			get { return buyerAssignedIDField; }
			set { buyerAssignedIDField = value; }
		}

		public TextType Name
		{
			get { return nameField; }
			set { nameField = value; }
		}

		public TextType Description
		{
			get { return descriptionField; }
			set { descriptionField = value; }
		}

		[XmlElement("ApplicableProductCharacteristic")]
		public ProductCharacteristicType[] ApplicableProductCharacteristic
		{
			get { return applicableProductCharacteristicField; }
			set { applicableProductCharacteristicField = value; }
		}

		[XmlElement("DesignatedProductClassification")]
		public ProductClassificationType[] DesignatedProductClassification
		{
			get { return designatedProductClassificationField; }
			set { designatedProductClassificationField = value; }
		}

		public TradeCountryType OriginTradeCountry
		{
			get { return originTradeCountryField; }
			set { originTradeCountryField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class DocumentLineDocumentType
	{
		private IDType lineIDField;
		private NoteType includedNoteField;

		public IDType LineID
		{
			get { return lineIDField; }
			set { lineIDField = value; }
		}

		public NoteType IncludedNote
		{
			get { return includedNoteField; }
			set { includedNoteField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class NoteType
	{
		private TextType contentField;
		private CodeType subjectCodeField;

		public TextType Content
		{
			get { return contentField; }
			set { contentField = value; }
		}

		public CodeType SubjectCode
		{
			get { return subjectCodeField; }
			set { subjectCodeField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class SupplyChainTradeLineItemType
	{
		private DocumentLineDocumentType associatedDocumentLineDocumentField;
		private TradeProductType specifiedTradeProductField;
		private LineTradeAgreementType specifiedLineTradeAgreementField;
		private LineTradeDeliveryType specifiedLineTradeDeliveryField;
		private LineTradeSettlementType specifiedLineTradeSettlementField;

		public DocumentLineDocumentType AssociatedDocumentLineDocument
		{
			get { return associatedDocumentLineDocumentField; }
			set { associatedDocumentLineDocumentField = value; }
		}

		public TradeProductType SpecifiedTradeProduct
		{
			get { return specifiedTradeProductField; }
			set { specifiedTradeProductField = value; }
		}

		public LineTradeAgreementType SpecifiedLineTradeAgreement
		{
			get { return specifiedLineTradeAgreementField; }
			set { specifiedLineTradeAgreementField = value; }
		}

		public LineTradeDeliveryType SpecifiedLineTradeDelivery
		{
			get { return specifiedLineTradeDeliveryField; }
			set { specifiedLineTradeDeliveryField = value; }
		}

		public LineTradeSettlementType SpecifiedLineTradeSettlement
		{
			get { return specifiedLineTradeSettlementField; }
			set { specifiedLineTradeSettlementField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class SupplyChainTradeTransactionType
	{
		private SupplyChainTradeLineItemType[] includedSupplyChainTradeLineItemField;
		private HeaderTradeAgreementType applicableHeaderTradeAgreementField;
		private HeaderTradeDeliveryType applicableHeaderTradeDeliveryField;
		private HeaderTradeSettlementType applicableHeaderTradeSettlementField;

		[XmlElement("IncludedSupplyChainTradeLineItem")]
		public SupplyChainTradeLineItemType[] IncludedSupplyChainTradeLineItem
		{
			get { return includedSupplyChainTradeLineItemField; }
			set { includedSupplyChainTradeLineItemField = value; }
		}

		public HeaderTradeAgreementType ApplicableHeaderTradeAgreement
		{
			get { return applicableHeaderTradeAgreementField; }
			set { applicableHeaderTradeAgreementField = value; }
		}

		public HeaderTradeDeliveryType ApplicableHeaderTradeDelivery
		{
			get { return applicableHeaderTradeDeliveryField; }
			set { applicableHeaderTradeDeliveryField = value; }
		}

		public HeaderTradeSettlementType ApplicableHeaderTradeSettlement
		{
			get { return applicableHeaderTradeSettlementField; }
			set { applicableHeaderTradeSettlementField = value; }
		}
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ExchangedDocumentType
	{
		private IDType idField;
		private DocumentCodeType typeCodeField;
		private DateTimeType issueDateTimeField;
		private NoteType[] includedNoteField;

		public IDType ID
		{
			get { return idField; }
			set { idField = value; }
		}

		public DocumentCodeType TypeCode
		{
			get { return typeCodeField; }
			set { typeCodeField = value; }
		}

		public DateTimeType IssueDateTime
		{
			get { return issueDateTimeField; }
			set { issueDateTimeField = value; }
		}

		[XmlElement("IncludedNote")]
		public NoteType[] IncludedNote
		{
			get { return includedNoteField; }
			set { includedNoteField = value; }
		}
	}
}
