using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

// Aus V2p0/CrossIndustryInvoiceType.cs hierher verschoben: die Typen gleichen sich in beiden Versionen.
namespace IxvoTia.ZUGFeRD.V2p3p0 {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
	public class IndicatorType {
		private bool itemField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("Indicator")]
		public bool Item {
			get {
				return this.itemField;
			}
			set {
				this.itemField = value;
			}
		}
	}

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
	public class FormattedDateTimeType {
		private FormattedDateTimeTypeDateTimeString dateTimeStringField;

		/// <remarks/>
		public FormattedDateTimeTypeDateTimeString DateTimeString {
			get {
				return this.dateTimeStringField;
			}
			set {
				this.dateTimeStringField = value;
			}
		}
	}

}
