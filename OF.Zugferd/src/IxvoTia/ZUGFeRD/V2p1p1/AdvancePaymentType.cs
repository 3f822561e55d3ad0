namespace IxvoTia.ZUGFeRD.V2p1p1 {
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public partial class AdvancePaymentType {
        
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
}
