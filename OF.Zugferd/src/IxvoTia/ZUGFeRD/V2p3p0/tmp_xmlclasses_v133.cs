using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace IxvoTia.ZUGFeRD.V2p3p0
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100")]
    [System.Xml.Serialization.XmlRootAttribute("CrossIndustryInvoice", Namespace = "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100", IsNullable = false)]
    public class CrossIndustryInvoiceType {

        private ExchangedDocumentContextType exchangedDocumentContextField;

        private ExchangedDocumentType exchangedDocumentField;

        private SupplyChainTradeTransactionType supplyChainTradeTransactionField;

        public ExchangedDocumentContextType ExchangedDocumentContext {
            get {
                return this.exchangedDocumentContextField;
            }
            set {
                this.exchangedDocumentContextField = value;
            }
        }

        public ExchangedDocumentType ExchangedDocument {
            get {
                return this.exchangedDocumentField;
            }
            set {
                this.exchangedDocumentField = value;
            }
        }

        public SupplyChainTradeTransactionType SupplyChainTradeTransaction {
            get {
                return this.supplyChainTradeTransactionField;
            }
            set {
                this.supplyChainTradeTransactionField = value;
            }
        }
    }
}
namespace IxvoTia.ZUGFeRD.V2p3p0
{
	#region Ausgelagerte Typen

	#region Neue / geänderte Absatzklassen für Release 2.3.0
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class ExchangedDocumentContextType
	{

		private DocumentContextParameterType businessProcessSpecifiedDocumentContextParameterField;

		private DocumentContextParameterType guidelineSpecifiedDocumentContextParameterField;

		public DocumentContextParameterType BusinessProcessSpecifiedDocumentContextParameter
		{
			get
			{
				return this.businessProcessSpecifiedDocumentContextParameterField;
			}
			set
			{
				this.businessProcessSpecifiedDocumentContextParameterField = value;
			}
		}

		public DocumentContextParameterType GuidelineSpecifiedDocumentContextParameter
		{
			get
			{
				return this.guidelineSpecifiedDocumentContextParameterField;
			}
			set
			{
				this.guidelineSpecifiedDocumentContextParameterField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
	public class DocumentContextParameterType
	{

		private IDType idField;

		public IDType ID
		{
			get
			{
				return this.idField;
			}
			set
			{
				this.idField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class IDType
	{

		private string schemeIDField;

		private string valueField;

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "token")]
		public string schemeID
		{
			get
			{
				return this.schemeIDField;
			}
			set
			{
				this.schemeIDField = value;
			}
		}

		[System.Xml.Serialization.XmlTextAttribute(DataType = "token")]
		public string Value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
	}

	#endregion

	#endregion
}
