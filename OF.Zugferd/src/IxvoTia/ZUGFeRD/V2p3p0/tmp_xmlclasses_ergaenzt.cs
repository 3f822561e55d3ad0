using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// CII-Typen (ZUGFeRD 2.3 / Factur-X, Schema CrossIndustryInvoice D16B), die keine der tmp_xmlclasses-Dateien enthält:
// Elemente in der Reihenfolge des Schemas, nur die, die der Code und das Mapping (ZUGFeRD_PrintAdapter.cMapping) ansprechen.
namespace IxvoTia.ZUGFeRD.V2p3p0
{
	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class CodeType
	{
		[XmlText(DataType = "token")]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class PercentType
	{
		[XmlText]
		public decimal Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class CountryIDType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class CurrencyCodeType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class DocumentCodeType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class ReferenceCodeType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class TaxTypeCodeType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class TaxCategoryCodeType
	{
		[XmlText]
		public string Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class BinaryObjectType
	{
		[XmlAttribute]
		public string mimeCode { get; set; }
		[XmlAttribute]
		public string filename { get; set; }
		[XmlText(DataType = "base64Binary")]
		public byte[] Value { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class UniversalCommunicationType
	{
		public IDType URIID { get; set; }
		public TextType CompleteNumber { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TaxRegistrationType
	{
		public IDType ID { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeAddressType
	{
		public CodeType PostcodeCode { get; set; }
		public TextType LineOne { get; set; }
		public TextType LineTwo { get; set; }
		public TextType LineThree { get; set; }
		public TextType CityName { get; set; }
		public CountryIDType CountryID { get; set; }
		public TextType CountrySubDivisionName { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeContactType
	{
		public TextType PersonName { get; set; }
		public TextType DepartmentName { get; set; }
		public UniversalCommunicationType TelephoneUniversalCommunication { get; set; }
		public UniversalCommunicationType FaxUniversalCommunication { get; set; }
		public UniversalCommunicationType EmailURIUniversalCommunication { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class LegalOrganizationType
	{
		[XmlElement("ID")]
		public IDType[] ID { get; set; }
		public TextType TradingBusinessName { get; set; }
		public TradeAddressType PostalTradeAddress { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradePartyType
	{
		[XmlElement("ID")]
		public IDType[] ID { get; set; }
		[XmlElement("GlobalID")]
		public IDType[] GlobalID { get; set; }
		public TextType Name { get; set; }
		public TextType Description { get; set; }
		public LegalOrganizationType SpecifiedLegalOrganization { get; set; }
		public TradeContactType DefinedTradeContact { get; set; }
		public TradeAddressType PostalTradeAddress { get; set; }
		public UniversalCommunicationType URIUniversalCommunication { get; set; }
		[XmlElement("SpecifiedTaxRegistration")]
		public TaxRegistrationType[] SpecifiedTaxRegistration { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ReferencedDocumentType
	{
		public IDType IssuerAssignedID { get; set; }
		public IDType URIID { get; set; }
		public IDType LineID { get; set; }
		public DocumentCodeType TypeCode { get; set; }
		public TextType Name { get; set; }
		public BinaryObjectType AttachmentBinaryObject { get; set; }
		public ReferenceCodeType ReferenceTypeCode { get; set; }
		public FormattedDateTimeType FormattedIssueDateTime { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class SpecifiedPeriodType
	{
		public DateTimeType StartDateTime { get; set; }
		public DateTimeType EndDateTime { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeTaxType
	{
		public AmountType CalculatedAmount { get; set; }
		public TaxTypeCodeType TypeCode { get; set; }
		public TextType ExemptionReason { get; set; }
		public AmountType BasisAmount { get; set; }
		public TaxCategoryCodeType CategoryCode { get; set; }
		public CodeType ExemptionReasonCode { get; set; }
		public PercentType RateApplicablePercent { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeAllowanceChargeType
	{
		public IndicatorType ChargeIndicator { get; set; }
		public PercentType CalculationPercent { get; set; }
		public AmountType BasisAmount { get; set; }
		public AmountType ActualAmount { get; set; }
		public CodeType ReasonCode { get; set; }
		public TextType Reason { get; set; }
		public TradeTaxType CategoryTradeTax { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class TradeSettlementPaymentMeansType
	{
		public PaymentMeansCodeType TypeCode { get; set; }
		public TextType Information { get; set; }
		public TradeSettlementFinancialCardType ApplicableTradeSettlementFinancialCard { get; set; }
		public DebtorFinancialAccountType PayerPartyDebtorFinancialAccount { get; set; }
		public CreditorFinancialAccountType PayeePartyCreditorFinancialAccount { get; set; }
		public CreditorFinancialInstitutionType PayeeSpecifiedCreditorFinancialInstitution { get; set; }
	}

	[Serializable]
	[GeneratedCode("xsd", "4.8.9037.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[XmlType(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class HeaderTradeSettlementType
	{
		public IDType CreditorReferenceID { get; set; }
		public TextType PaymentReference { get; set; }
		public CurrencyCodeType TaxCurrencyCode { get; set; }
		public CurrencyCodeType InvoiceCurrencyCode { get; set; }
		public TradePartyType PayeeTradeParty { get; set; }
		[XmlElement("SpecifiedTradeSettlementPaymentMeans")]
		public TradeSettlementPaymentMeansType[] SpecifiedTradeSettlementPaymentMeans { get; set; }
		[XmlElement("ApplicableTradeTax")]
		public TradeTaxType[] ApplicableTradeTax { get; set; }
		public SpecifiedPeriodType BillingSpecifiedPeriod { get; set; }
		[XmlElement("SpecifiedTradeAllowanceCharge")]
		public TradeAllowanceChargeType[] SpecifiedTradeAllowanceCharge { get; set; }
		public TradePaymentTermsType SpecifiedTradePaymentTerms { get; set; }
		public TradeSettlementHeaderMonetarySummationType SpecifiedTradeSettlementHeaderMonetarySummation { get; set; }
		[XmlElement("InvoiceReferencedDocument")]
		public ReferencedDocumentType[] InvoiceReferencedDocument { get; set; }
	}
}
