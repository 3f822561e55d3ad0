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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class TradeSettlementHeaderMonetarySummationType {

        private AmountType lineTotalAmountField;

        private AmountType chargeTotalAmountField;

        private AmountType allowanceTotalAmountField;

        private AmountType taxBasisTotalAmountField;

        private AmountType[] taxTotalAmountField;

        private AmountType roundingAmountField;

        private AmountType grandTotalAmountField;

        private AmountType totalPrepaidAmountField;

        private AmountType duePayableAmountField;

        public AmountType LineTotalAmount {
            get {
                return this.lineTotalAmountField;
            }
            set {
                this.lineTotalAmountField = value;
            }
        }

        public AmountType ChargeTotalAmount {
            get {
                return this.chargeTotalAmountField;
            }
            set {
                this.chargeTotalAmountField = value;
            }
        }

        public AmountType AllowanceTotalAmount {
            get {
                return this.allowanceTotalAmountField;
            }
            set {
                this.allowanceTotalAmountField = value;
            }
        }

        public AmountType TaxBasisTotalAmount {
            get {
                return this.taxBasisTotalAmountField;
            }
            set {
                this.taxBasisTotalAmountField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TaxTotalAmount")]
        public AmountType[] TaxTotalAmount {
            get {
                return this.taxTotalAmountField;
            }
            set {
                this.taxTotalAmountField = value;
            }
        }

        public AmountType RoundingAmount {
            get {
                return this.roundingAmountField;
            }
            set {
                this.roundingAmountField = value;
            }
        }

        public AmountType GrandTotalAmount {
            get {
                return this.grandTotalAmountField;
            }
            set {
                this.grandTotalAmountField = value;
            }
        }

        public AmountType TotalPrepaidAmount {
            get {
                return this.totalPrepaidAmountField;
            }
            set {
                this.totalPrepaidAmountField = value;
            }
        }

        public AmountType DuePayableAmount {
            get {
                return this.duePayableAmountField;
            }
            set {
                this.duePayableAmountField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
    public class AmountType {

        private string currencyIDField;

        private decimal valueField;

        [System.Xml.Serialization.XmlAttributeAttribute(DataType = "token")]
        public string currencyID {
            get {
                return this.currencyIDField;
            }
            set {
                this.currencyIDField = value;
            }
        }

        [System.Xml.Serialization.XmlTextAttribute()]
        public decimal Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        public override string ToString()
        {
            return string.Format("{0}{1}", valueField, currencyIDField);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class TradePaymentTermsType {

        private TextType descriptionField;

        private DateTimeType dueDateDateTimeField;

        private IDType directDebitMandateIDField;

        public TextType Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public DateTimeType DueDateDateTime {
            get {
                return this.dueDateDateTimeField;
            }
            set {
                this.dueDateDateTimeField = value;
            }
        }

        public IDType DirectDebitMandateID {
            get {
                return this.directDebitMandateIDField;
            }
            set {
                this.directDebitMandateIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
    public class TextType {

        private string valueField;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.valueField;
            }
            set {
                this.valueField = value;
            }
        }
        public override string ToString()
        {
            return string.Format("'{0}'", valueField);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
    public class DateTimeType {

        private DateTimeTypeDateTimeString itemField;

        [System.Xml.Serialization.XmlElementAttribute("DateTimeString")]
        public DateTimeTypeDateTimeString Item {
            get {
                return this.itemField;
            }
            set {
                this.itemField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "urn:un:unece:uncefact:data:standard:UnqualifiedDataType:100")]
    public class DateTimeTypeDateTimeString {

        private string formatField;

        private string valueField;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string format {
            get {
                return this.formatField;
            }
            set {
                this.formatField = value;
            }
        }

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

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class CreditorFinancialInstitutionType {

        private IDType bICIDField;

        public IDType BICID {
            get {
                return this.bICIDField;
            }
            set {
                this.bICIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class CreditorFinancialAccountType {

        private IDType iBANIDField;

        private TextType accountNameField;

        private IDType proprietaryIDField;

        public IDType IBANID {
            get {
                return this.iBANIDField;
            }
            set {
                this.iBANIDField = value;
            }
        }

        public TextType AccountName {
            get {
                return this.accountNameField;
            }
            set {
                this.accountNameField = value;
            }
        }

        public IDType ProprietaryID {
            get {
                return this.proprietaryIDField;
            }
            set {
                this.proprietaryIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class DebtorFinancialAccountType {

        private IDType iBANIDField;

        public IDType IBANID {
            get {
                return this.iBANIDField;
            }
            set {
                this.iBANIDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100")]
    public class TradeSettlementFinancialCardType {

        private IDType idField;

        private TextType cardholderNameField;

        public IDType ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public TextType CardholderName {
            get {
                return this.cardholderNameField;
            }
            set {
                this.cardholderNameField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:un:unece:uncefact:data:standard:QualifiedDataType:100")]
    public class PaymentMeansCodeType {

        private string valueField;

        [System.Xml.Serialization.XmlTextAttribute(DataType = "token")]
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
