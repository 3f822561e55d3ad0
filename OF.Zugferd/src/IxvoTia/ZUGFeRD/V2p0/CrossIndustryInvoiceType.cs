using System.Xml.Serialization;

// 
// Dieser Quellcode wurde automatisch generiert von xsd, Version=4.0.30319.33440.
// 

namespace IxvoTia.ZUGFeRD.V2p0 {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100")]
	[System.Xml.Serialization.XmlRootAttribute("CrossIndustryInvoice", Namespace="urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100", IsNullable=false)]
	public class CrossIndustryInvoiceType {
		private ExchangedDocumentContextType exchangedDocumentContextField;

		private ExchangedDocumentType exchangedDocumentField;

		private SupplyChainTradeTransactionType supplyChainTradeTransactionField;

		/// <remarks/>
		public ExchangedDocumentContextType ExchangedDocumentContext {
			get {
				return this.exchangedDocumentContextField;
			}
			set {
				this.exchangedDocumentContextField = value;
			}
		}
		
		/// <remarks/>
		public ExchangedDocumentType ExchangedDocument {
			get {
				return this.exchangedDocumentField;
			}
			set {
				this.exchangedDocumentField = value;
			}
		}
		
		/// <remarks/>
		public SupplyChainTradeTransactionType SupplyChainTradeTransaction {
			get {
				return this.supplyChainTradeTransactionField;
			}
			set {
				this.supplyChainTradeTransactionField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ExchangedDocumentContextType {
		private IndicatorType testIndicatorField;

		private DocumentContextParameterType businessProcessSpecifiedDocumentContextParameterField;

		private DocumentContextParameterType guidelineSpecifiedDocumentContextParameterField;

		/// <remarks/>
		public IndicatorType TestIndicator {
			get {
				return this.testIndicatorField;
			}
			set {
				this.testIndicatorField = value;
			}
		}
		
		/// <remarks/>
		public DocumentContextParameterType BusinessProcessSpecifiedDocumentContextParameter {
			get {
				return this.businessProcessSpecifiedDocumentContextParameterField;
			}
			set {
				this.businessProcessSpecifiedDocumentContextParameterField = value;
			}
		}
		
		/// <remarks/>
		public DocumentContextParameterType GuidelineSpecifiedDocumentContextParameter {
			get {
				return this.guidelineSpecifiedDocumentContextParameterField;
			}
			set {
				this.guidelineSpecifiedDocumentContextParameterField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class AdvancePaymentType {
		private AmountType paidAmountField;

		private FormattedDateTimeType formattedReceivedDateTimeField;

		private TradeTaxType[] includedTradeTaxField;

		/// <remarks/>
		public AmountType PaidAmount {
			get {
				return this.paidAmountField;
			}
			set {
				this.paidAmountField = value;
			}
		}
		
		/// <remarks/>
		public FormattedDateTimeType FormattedReceivedDateTime {
			get {
				return this.formattedReceivedDateTimeField;
			}
			set {
				this.formattedReceivedDateTimeField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("IncludedTradeTax")]
		public TradeTaxType[] IncludedTradeTax {
			get {
				return this.includedTradeTaxField;
			}
			set {
				this.includedTradeTaxField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class AmountType {
		private string currencyIDField;

		private decimal valueField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="token")]
		public string currencyID {
			get {
				return this.currencyIDField;
			}
			set {
				this.currencyIDField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public decimal Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class FormattedDateTimeTypeDateTimeString {
		private string formatField;

		private string valueField;

		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string format {
			get {
				return this.formatField;
			}
			set {
				this.formatField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlTextAttribute()]
		public string Value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
