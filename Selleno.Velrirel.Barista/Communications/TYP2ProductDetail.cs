#pragma warning disable 1591

namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    using System.ComponentModel;
    using ProductDetail = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ProductDetail;
    using BankDetails = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.BankDetails;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [XmlTypeAttribute()]
    [XmlRootAttribute(IsNullable=false)]
	/// <summary>
    /// Represents a TYP2 product detail
    /// </summary>
    public class TYP2ProductDetail : ProductDetail {
        
        private System.Nullable<System.DateTime> autoTopUpStartDateField;
        
        private BankDetails bankDetailsField;
        
        private System.Nullable<System.DateTime> dateTimeStamp1Field;
        
        private System.Nullable<System.DateTime> dateTimeStamp2Field;
        
        private System.Nullable<System.DateTime> dateTimeStamp3Field;
        
        private System.Nullable<System.DateTime> dateTimeStamp4Field;
        
        private int sTRValueField;
        
        private byte valueCurrencyCodeField;
        
        private ushort autoTopUpAmountField;
        
        private ushort autoTopUpThresholdField;
        
        private bool autoTopUpEnabledField;
        
        private ushort maxValueField;
        
        private ushort maxNegativeValueField;
        
        private ushort productRetailerField;
        
        private bool iPEPriorityOverrideField;
        
        private bool autoTopUpInternalField;
        
        private bool printTicketField;
        
        private bool printReceiptField;
        
        private ushort depositAmountField;
        
        private byte depositMethodOfPaymentField;
        
        private byte depositCurrencyCodeField;
        
        private ushort depositVATSalesTaxField;
        
        private ushort cumulativeFareField;
        
        private byte countJourneyLegsField;
        
        private ushort capStrategyCodeField;
        
        private byte capAccumulator1RuleField;
        
        private ushort lastFarePaid1Field;
        
        private byte lastFarePaid1TransactionTypeField;
        
        private ushort uncappedAccumulator1Field;
        
        private ushort dayCapAccumulator1Field;
        
        private ushort multidayCapAccumulator1Field;
        
        private ushort cap1DayCountField;
        
        private byte capAccumulator2RuleField;
        
        private ushort lastFarePaid2Field;
        
        private byte lastFarePaid2TransactionTypeField;
        
        private ushort uncappedAccumulator2Field;
        
        private ushort dayCapAccumulator2Field;
        
        private ushort multidayCapAccumulator2Field;
        
        private ushort cap2DayCountField;
        
        private byte capAccumulator3RuleField;
        
        private ushort lastFarePaid3Field;
        
        private byte lastFarePaid3TransactionTypeField;
        
        private ushort uncappedAccumulator3Field;
        
        private ushort dayCapAccumulator3Field;
        
        private ushort multidayCapAccumulator3Field;
        
        private ushort cap3DayCountField;
        
        private byte capAccumulator4RuleField;
        
        private ushort lastFarePaid4Field;
        
        private byte lastFarePaid4TransactionTypeField;
        
        private ushort uncappedAccumulator4Field;
        
        private ushort dayCapAccumulator4Field;
        
        private ushort multidayCapAccumulator4Field;
        
        private ushort cap4DayCountField;
        
        private byte[] location1Field;
        
        private byte[] location2Field;
        
        private byte[] location3Field;
        
        private byte[] location4Field;
        
        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(TYP2ProductDetail));
        
        public TYP2ProductDetail() {
            this.bankDetailsField = new BankDetails();
            this.iPEPriorityOverrideField = false;
            this.autoTopUpInternalField = false;
            this.printTicketField = true;
            this.printReceiptField = true;
            this.depositAmountField = ((ushort)(0));
            this.depositMethodOfPaymentField = ((byte)(0));
            this.depositCurrencyCodeField = ((byte)(0));
            this.depositVATSalesTaxField = ((ushort)(0));
            this.cumulativeFareField = ((ushort)(0));
            this.countJourneyLegsField = ((byte)(0));
            this.capStrategyCodeField = ((ushort)(0));
            this.capAccumulator1RuleField = ((byte)(0));
            this.lastFarePaid1Field = ((ushort)(0));
            this.lastFarePaid1TransactionTypeField = ((byte)(0));
            this.uncappedAccumulator1Field = ((ushort)(0));
            this.dayCapAccumulator1Field = ((ushort)(0));
            this.multidayCapAccumulator1Field = ((ushort)(0));
            this.cap1DayCountField = ((ushort)(0));
            this.capAccumulator2RuleField = ((byte)(0));
            this.lastFarePaid2Field = ((ushort)(0));
            this.lastFarePaid2TransactionTypeField = ((byte)(0));
            this.uncappedAccumulator2Field = ((ushort)(0));
            this.dayCapAccumulator2Field = ((ushort)(0));
            this.multidayCapAccumulator2Field = ((ushort)(0));
            this.cap2DayCountField = ((ushort)(0));
            this.capAccumulator3RuleField = ((byte)(0));
            this.lastFarePaid3Field = ((ushort)(0));
            this.lastFarePaid3TransactionTypeField = ((byte)(0));
            this.uncappedAccumulator3Field = ((ushort)(0));
            this.dayCapAccumulator3Field = ((ushort)(0));
            this.multidayCapAccumulator3Field = ((ushort)(0));
            this.cap3DayCountField = ((ushort)(0));
            this.capAccumulator4RuleField = ((byte)(0));
            this.lastFarePaid4Field = ((ushort)(0));
            this.lastFarePaid4TransactionTypeField = ((byte)(0));
            this.uncappedAccumulator4Field = ((ushort)(0));
            this.dayCapAccumulator4Field = ((ushort)(0));
            this.multidayCapAccumulator4Field = ((ushort)(0));
            this.cap4DayCountField = ((ushort)(0));
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> AutoTopUpStartDate {
            get {
                return this.autoTopUpStartDateField;
            }
            set {
                if ((this.autoTopUpStartDateField.HasValue == false || this.autoTopUpStartDateField.Equals(value) != true)) {
                    this.autoTopUpStartDateField = value;
                    this.OnPropertyChanged("AutoTopUpStartDate");
                }
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public BankDetails BankDetails {
            get {
                return this.bankDetailsField;
            }
            set {
                if ((this.bankDetailsField == null || this.bankDetailsField.Equals(value) != true)) {
                    this.bankDetailsField = value;
                    this.OnPropertyChanged("BankDetails");
                }
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTimeStamp1 {
            get {
                return this.dateTimeStamp1Field;
            }
            set {
                if ((this.dateTimeStamp1Field.HasValue == false || this.dateTimeStamp1Field.Equals(value) != true)) {
                    this.dateTimeStamp1Field = value;
                    this.OnPropertyChanged("DateTimeStamp1");
                }
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTimeStamp2 {
            get {
                return this.dateTimeStamp2Field;
            }
            set {
                if ((this.dateTimeStamp2Field.HasValue == false || this.dateTimeStamp2Field.Equals(value) != true)) {
                    this.dateTimeStamp2Field = value;
                    this.OnPropertyChanged("DateTimeStamp2");
                }
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTimeStamp3 {
            get {
                return this.dateTimeStamp3Field;
            }
            set {
                if ((this.dateTimeStamp3Field.HasValue == false || this.dateTimeStamp3Field.Equals(value) != true)) {
                    this.dateTimeStamp3Field = value;
                    this.OnPropertyChanged("DateTimeStamp3");
                }
            }
        }
        
        /// <remarks/>
        [XmlElementAttribute(IsNullable=true)]
        public System.Nullable<System.DateTime> DateTimeStamp4 {
            get {
                return this.dateTimeStamp4Field;
            }
            set {
                if ((this.dateTimeStamp4Field.HasValue == false || this.dateTimeStamp4Field.Equals(value) != true)) {
                    this.dateTimeStamp4Field = value;
                    this.OnPropertyChanged("DateTimeStamp4");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public int STRValue {
            get {
                return this.sTRValueField;
            }
            set {
                if ((this.sTRValueField.Equals(value) != true)) {
                    this.sTRValueField = value;
                    this.OnPropertyChanged("STRValue");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public byte ValueCurrencyCode {
            get {
                return this.valueCurrencyCodeField;
            }
            set {
                if ((this.valueCurrencyCodeField.Equals(value) != true)) {
                    this.valueCurrencyCodeField = value;
                    this.OnPropertyChanged("ValueCurrencyCode");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public ushort AutoTopUpAmount {
            get {
                return this.autoTopUpAmountField;
            }
            set {
                if ((this.autoTopUpAmountField.Equals(value) != true)) {
                    this.autoTopUpAmountField = value;
                    this.OnPropertyChanged("AutoTopUpAmount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public ushort AutoTopUpThreshold {
            get {
                return this.autoTopUpThresholdField;
            }
            set {
                if ((this.autoTopUpThresholdField.Equals(value) != true)) {
                    this.autoTopUpThresholdField = value;
                    this.OnPropertyChanged("AutoTopUpThreshold");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public bool AutoTopUpEnabled {
            get {
                return this.autoTopUpEnabledField;
            }
            set {
                if ((this.autoTopUpEnabledField.Equals(value) != true)) {
                    this.autoTopUpEnabledField = value;
                    this.OnPropertyChanged("AutoTopUpEnabled");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public ushort MaxValue {
            get {
                return this.maxValueField;
            }
            set {
                if ((this.maxValueField.Equals(value) != true)) {
                    this.maxValueField = value;
                    this.OnPropertyChanged("MaxValue");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public ushort MaxNegativeValue {
            get {
                return this.maxNegativeValueField;
            }
            set {
                if ((this.maxNegativeValueField.Equals(value) != true)) {
                    this.maxNegativeValueField = value;
                    this.OnPropertyChanged("MaxNegativeValue");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        public ushort ProductRetailer {
            get {
                return this.productRetailerField;
            }
            set {
                if ((this.productRetailerField.Equals(value) != true)) {
                    this.productRetailerField = value;
                    this.OnPropertyChanged("ProductRetailer");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool IPEPriorityOverride {
            get {
                return this.iPEPriorityOverrideField;
            }
            set {
                if ((this.iPEPriorityOverrideField.Equals(value) != true)) {
                    this.iPEPriorityOverrideField = value;
                    this.OnPropertyChanged("IPEPriorityOverride");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(false)]
        public bool AutoTopUpInternal {
            get {
                return this.autoTopUpInternalField;
            }
            set {
                if ((this.autoTopUpInternalField.Equals(value) != true)) {
                    this.autoTopUpInternalField = value;
                    this.OnPropertyChanged("AutoTopUpInternal");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool PrintTicket {
            get {
                return this.printTicketField;
            }
            set {
                if ((this.printTicketField.Equals(value) != true)) {
                    this.printTicketField = value;
                    this.OnPropertyChanged("PrintTicket");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(true)]
        public bool PrintReceipt {
            get {
                return this.printReceiptField;
            }
            set {
                if ((this.printReceiptField.Equals(value) != true)) {
                    this.printReceiptField = value;
                    this.OnPropertyChanged("PrintReceipt");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DepositAmount {
            get {
                return this.depositAmountField;
            }
            set {
                if ((this.depositAmountField.Equals(value) != true)) {
                    this.depositAmountField = value;
                    this.OnPropertyChanged("DepositAmount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte DepositMethodOfPayment {
            get {
                return this.depositMethodOfPaymentField;
            }
            set {
                if ((this.depositMethodOfPaymentField.Equals(value) != true)) {
                    this.depositMethodOfPaymentField = value;
                    this.OnPropertyChanged("DepositMethodOfPayment");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte DepositCurrencyCode {
            get {
                return this.depositCurrencyCodeField;
            }
            set {
                if ((this.depositCurrencyCodeField.Equals(value) != true)) {
                    this.depositCurrencyCodeField = value;
                    this.OnPropertyChanged("DepositCurrencyCode");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DepositVATSalesTax {
            get {
                return this.depositVATSalesTaxField;
            }
            set {
                if ((this.depositVATSalesTaxField.Equals(value) != true)) {
                    this.depositVATSalesTaxField = value;
                    this.OnPropertyChanged("DepositVATSalesTax");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort CumulativeFare {
            get {
                return this.cumulativeFareField;
            }
            set {
                if ((this.cumulativeFareField.Equals(value) != true)) {
                    this.cumulativeFareField = value;
                    this.OnPropertyChanged("CumulativeFare");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte CountJourneyLegs {
            get {
                return this.countJourneyLegsField;
            }
            set {
                if ((this.countJourneyLegsField.Equals(value) != true)) {
                    this.countJourneyLegsField = value;
                    this.OnPropertyChanged("CountJourneyLegs");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort CapStrategyCode {
            get {
                return this.capStrategyCodeField;
            }
            set {
                if ((this.capStrategyCodeField.Equals(value) != true)) {
                    this.capStrategyCodeField = value;
                    this.OnPropertyChanged("CapStrategyCode");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte CapAccumulator1Rule {
            get {
                return this.capAccumulator1RuleField;
            }
            set {
                if ((this.capAccumulator1RuleField.Equals(value) != true)) {
                    this.capAccumulator1RuleField = value;
                    this.OnPropertyChanged("CapAccumulator1Rule");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort LastFarePaid1 {
            get {
                return this.lastFarePaid1Field;
            }
            set {
                if ((this.lastFarePaid1Field.Equals(value) != true)) {
                    this.lastFarePaid1Field = value;
                    this.OnPropertyChanged("LastFarePaid1");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte LastFarePaid1TransactionType {
            get {
                return this.lastFarePaid1TransactionTypeField;
            }
            set {
                if ((this.lastFarePaid1TransactionTypeField.Equals(value) != true)) {
                    this.lastFarePaid1TransactionTypeField = value;
                    this.OnPropertyChanged("LastFarePaid1TransactionType");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort UncappedAccumulator1 {
            get {
                return this.uncappedAccumulator1Field;
            }
            set {
                if ((this.uncappedAccumulator1Field.Equals(value) != true)) {
                    this.uncappedAccumulator1Field = value;
                    this.OnPropertyChanged("UncappedAccumulator1");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DayCapAccumulator1 {
            get {
                return this.dayCapAccumulator1Field;
            }
            set {
                if ((this.dayCapAccumulator1Field.Equals(value) != true)) {
                    this.dayCapAccumulator1Field = value;
                    this.OnPropertyChanged("DayCapAccumulator1");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort MultidayCapAccumulator1 {
            get {
                return this.multidayCapAccumulator1Field;
            }
            set {
                if ((this.multidayCapAccumulator1Field.Equals(value) != true)) {
                    this.multidayCapAccumulator1Field = value;
                    this.OnPropertyChanged("MultidayCapAccumulator1");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort Cap1DayCount {
            get {
                return this.cap1DayCountField;
            }
            set {
                if ((this.cap1DayCountField.Equals(value) != true)) {
                    this.cap1DayCountField = value;
                    this.OnPropertyChanged("Cap1DayCount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte CapAccumulator2Rule {
            get {
                return this.capAccumulator2RuleField;
            }
            set {
                if ((this.capAccumulator2RuleField.Equals(value) != true)) {
                    this.capAccumulator2RuleField = value;
                    this.OnPropertyChanged("CapAccumulator2Rule");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort LastFarePaid2 {
            get {
                return this.lastFarePaid2Field;
            }
            set {
                if ((this.lastFarePaid2Field.Equals(value) != true)) {
                    this.lastFarePaid2Field = value;
                    this.OnPropertyChanged("LastFarePaid2");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte LastFarePaid2TransactionType {
            get {
                return this.lastFarePaid2TransactionTypeField;
            }
            set {
                if ((this.lastFarePaid2TransactionTypeField.Equals(value) != true)) {
                    this.lastFarePaid2TransactionTypeField = value;
                    this.OnPropertyChanged("LastFarePaid2TransactionType");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort UncappedAccumulator2 {
            get {
                return this.uncappedAccumulator2Field;
            }
            set {
                if ((this.uncappedAccumulator2Field.Equals(value) != true)) {
                    this.uncappedAccumulator2Field = value;
                    this.OnPropertyChanged("UncappedAccumulator2");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DayCapAccumulator2 {
            get {
                return this.dayCapAccumulator2Field;
            }
            set {
                if ((this.dayCapAccumulator2Field.Equals(value) != true)) {
                    this.dayCapAccumulator2Field = value;
                    this.OnPropertyChanged("DayCapAccumulator2");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort MultidayCapAccumulator2 {
            get {
                return this.multidayCapAccumulator2Field;
            }
            set {
                if ((this.multidayCapAccumulator2Field.Equals(value) != true)) {
                    this.multidayCapAccumulator2Field = value;
                    this.OnPropertyChanged("MultidayCapAccumulator2");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort Cap2DayCount {
            get {
                return this.cap2DayCountField;
            }
            set {
                if ((this.cap2DayCountField.Equals(value) != true)) {
                    this.cap2DayCountField = value;
                    this.OnPropertyChanged("Cap2DayCount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte CapAccumulator3Rule {
            get {
                return this.capAccumulator3RuleField;
            }
            set {
                if ((this.capAccumulator3RuleField.Equals(value) != true)) {
                    this.capAccumulator3RuleField = value;
                    this.OnPropertyChanged("CapAccumulator3Rule");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort LastFarePaid3 {
            get {
                return this.lastFarePaid3Field;
            }
            set {
                if ((this.lastFarePaid3Field.Equals(value) != true)) {
                    this.lastFarePaid3Field = value;
                    this.OnPropertyChanged("LastFarePaid3");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte LastFarePaid3TransactionType {
            get {
                return this.lastFarePaid3TransactionTypeField;
            }
            set {
                if ((this.lastFarePaid3TransactionTypeField.Equals(value) != true)) {
                    this.lastFarePaid3TransactionTypeField = value;
                    this.OnPropertyChanged("LastFarePaid3TransactionType");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort UncappedAccumulator3 {
            get {
                return this.uncappedAccumulator3Field;
            }
            set {
                if ((this.uncappedAccumulator3Field.Equals(value) != true)) {
                    this.uncappedAccumulator3Field = value;
                    this.OnPropertyChanged("UncappedAccumulator3");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DayCapAccumulator3 {
            get {
                return this.dayCapAccumulator3Field;
            }
            set {
                if ((this.dayCapAccumulator3Field.Equals(value) != true)) {
                    this.dayCapAccumulator3Field = value;
                    this.OnPropertyChanged("DayCapAccumulator3");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort MultidayCapAccumulator3 {
            get {
                return this.multidayCapAccumulator3Field;
            }
            set {
                if ((this.multidayCapAccumulator3Field.Equals(value) != true)) {
                    this.multidayCapAccumulator3Field = value;
                    this.OnPropertyChanged("MultidayCapAccumulator3");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort Cap3DayCount {
            get {
                return this.cap3DayCountField;
            }
            set {
                if ((this.cap3DayCountField.Equals(value) != true)) {
                    this.cap3DayCountField = value;
                    this.OnPropertyChanged("Cap3DayCount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte CapAccumulator4Rule {
            get {
                return this.capAccumulator4RuleField;
            }
            set {
                if ((this.capAccumulator4RuleField.Equals(value) != true)) {
                    this.capAccumulator4RuleField = value;
                    this.OnPropertyChanged("CapAccumulator4Rule");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort LastFarePaid4 {
            get {
                return this.lastFarePaid4Field;
            }
            set {
                if ((this.lastFarePaid4Field.Equals(value) != true)) {
                    this.lastFarePaid4Field = value;
                    this.OnPropertyChanged("LastFarePaid4");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(byte), "0")]
        public byte LastFarePaid4TransactionType {
            get {
                return this.lastFarePaid4TransactionTypeField;
            }
            set {
                if ((this.lastFarePaid4TransactionTypeField.Equals(value) != true)) {
                    this.lastFarePaid4TransactionTypeField = value;
                    this.OnPropertyChanged("LastFarePaid4TransactionType");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort UncappedAccumulator4 {
            get {
                return this.uncappedAccumulator4Field;
            }
            set {
                if ((this.uncappedAccumulator4Field.Equals(value) != true)) {
                    this.uncappedAccumulator4Field = value;
                    this.OnPropertyChanged("UncappedAccumulator4");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort DayCapAccumulator4 {
            get {
                return this.dayCapAccumulator4Field;
            }
            set {
                if ((this.dayCapAccumulator4Field.Equals(value) != true)) {
                    this.dayCapAccumulator4Field = value;
                    this.OnPropertyChanged("DayCapAccumulator4");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort MultidayCapAccumulator4 {
            get {
                return this.multidayCapAccumulator4Field;
            }
            set {
                if ((this.multidayCapAccumulator4Field.Equals(value) != true)) {
                    this.multidayCapAccumulator4Field = value;
                    this.OnPropertyChanged("MultidayCapAccumulator4");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute()]
        [DefaultValueAttribute(typeof(ushort), "0")]
        public ushort Cap4DayCount {
            get {
                return this.cap4DayCountField;
            }
            set {
                if ((this.cap4DayCountField.Equals(value) != true)) {
                    this.cap4DayCountField = value;
                    this.OnPropertyChanged("Cap4DayCount");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] Location1 {
            get {
                return this.location1Field;
            }
            set {
                if ((this.location1Field == null || this.location1Field.Equals(value) != true)) {
                    this.location1Field = value;
                    this.OnPropertyChanged("Location1");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] Location2 {
            get {
                return this.location2Field;
            }
            set {
                if ((this.location2Field == null || this.location2Field.Equals(value) != true)) {
                    this.location2Field = value;
                    this.OnPropertyChanged("Location2");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] Location3 {
            get {
                return this.location3Field;
            }
            set {
                if ((this.location3Field == null || this.location3Field.Equals(value) != true)) {
                    this.location3Field = value;
                    this.OnPropertyChanged("Location3");
                }
            }
        }
        
        /// <remarks/>
        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] Location4 {
            get {
                return this.location4Field;
            }
            set {
                if ((this.location4Field == null || this.location4Field.Equals(value) != true)) {
                    this.location4Field = value;
                    this.OnPropertyChanged("Location4");
                }
            }
        }
        
        public static TYP2ProductDetail FromIPE(Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP2 typ2) {
            TYP2ProductDetail newProductDetail = new TYP2ProductDetail();
            
            newProductDetail.ExpiryDate         = typ2.SourceDirectoryEntry.ExpiryDate;
            newProductDetail.IPEFormatRevision  = typ2.IPEFormatRevision;
            newProductDetail.ProductRetailer    = typ2.ProductRetailer;

            if (typ2.TypFlags != null) {
                newProductDetail.PrintTicket        = typ2.TypFlags.PrintTicket;
                newProductDetail.PrintReceipt       = typ2.TypFlags.PrintReceipt;
            }

            newProductDetail.AutoTopUpThreshold = typ2.Threshold;
            newProductDetail.AutoTopUpAmount    = typ2.TopUpAmount;
            newProductDetail.MaxValue           = typ2.MaxValue2;
            newProductDetail.MaxNegativeValue   = typ2.MaxNegativeValue;

            newProductDetail.DepositAmount          = typ2.DepositAmount;
            newProductDetail.AutoTopUpStartDate     = Core.Helpers.ITSODataConverter.ITSODateToDateTime(typ2.StartDateAutoTopUp);
            newProductDetail.DepositMethodOfPayment = typ2.DepositMethodOfPayment;
            newProductDetail.DepositCurrencyCode    = typ2.DepositCurrencyCode;
            newProductDetail.DepositVATSalesTax     = typ2.DepositVATSalesTax;

            var vgData = typ2.GetCurrentValueGroupData() as Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP2.TYP2ValueGroupData;

            if (vgData != null) {
                newProductDetail.STRValue                = vgData.Value;
                newProductDetail.ValueCurrencyCode       = vgData.ValueCurrencyCode;
                newProductDetail.CountJourneyLegs        = vgData.CountJourneyLegs;
                newProductDetail.CumulativeFare          = vgData.CumulativeFare;
                newProductDetail.AutoTopUpEnabled        = vgData.TYP2ValueFlags.AutoTopUp;
                newProductDetail.IPEPriorityOverride     = vgData.TYP2ValueFlags.IPEPriorityOverride;
                newProductDetail.AutoTopUpInternal       = vgData.TYP2ValueFlags.AutoTopUpInternal;
                newProductDetail.CumulativeFare          = vgData.CumulativeFare;
            }

            if (typ2.ValueGroupDataFile != null) {
                var valueGroupExtension = typ2.ValueGroupDataFile.ValueGroupExtension as Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP2.TYP2IPEValueGroupExtension;

                if (valueGroupExtension != null) {
                    newProductDetail.CapStrategyCode            = valueGroupExtension.CapStrategyCode;
                    newProductDetail.DayCapAccumulator1         = valueGroupExtension.DayCapAccumulator1;
                    newProductDetail.CapAccumulator1Rule        = valueGroupExtension.CapAccumulator1Rule;
                    newProductDetail.LastFarePaid1              = valueGroupExtension.LastFarePaid1;
                    newProductDetail.LastFarePaid1TransactionType = valueGroupExtension.LastFarePaid1TransactionType;
                    newProductDetail.UncappedAccumulator1       = valueGroupExtension.UncappedAccumulator1;
                    newProductDetail.MultidayCapAccumulator1    = valueGroupExtension.MultidayCapAccumulator1;
                    newProductDetail.Cap1DayCount               = valueGroupExtension.Cap1DayCount;
                    newProductDetail.DayCapAccumulator2         = valueGroupExtension.DayCapAccumulator2;
                    newProductDetail.CapAccumulator2Rule        = valueGroupExtension.CapAccumulator2Rule;
                    newProductDetail.LastFarePaid2              = valueGroupExtension.LastFarePaid2;
                    newProductDetail.LastFarePaid2TransactionType = valueGroupExtension.LastFarePaid2TransactionType;
                    newProductDetail.UncappedAccumulator2       = valueGroupExtension.UncappedAccumulator2;
                    newProductDetail.MultidayCapAccumulator2    = valueGroupExtension.MultidayCapAccumulator2;
                    newProductDetail.Cap2DayCount               = valueGroupExtension.Cap2DayCount;
                    newProductDetail.DayCapAccumulator3         = valueGroupExtension.DayCapAccumulator3;
                    newProductDetail.CapAccumulator3Rule        = valueGroupExtension.CapAccumulator3Rule;
                    newProductDetail.LastFarePaid3              = valueGroupExtension.LastFarePaid3;
                    newProductDetail.LastFarePaid3TransactionType = valueGroupExtension.LastFarePaid3TransactionType;
                    newProductDetail.UncappedAccumulator3       = valueGroupExtension.UncappedAccumulator3;
                    newProductDetail.MultidayCapAccumulator3    = valueGroupExtension.MultidayCapAccumulator3;
                    newProductDetail.Cap3DayCount               = valueGroupExtension.Cap3DayCount;
                    newProductDetail.DayCapAccumulator4         = valueGroupExtension.DayCapAccumulator4;
                    newProductDetail.CapStrategyCode            = valueGroupExtension.CapStrategyCode;
                    newProductDetail.CapAccumulator4Rule        = valueGroupExtension.CapAccumulator4Rule;
                    newProductDetail.LastFarePaid4              = valueGroupExtension.LastFarePaid4;
                    newProductDetail.LastFarePaid4TransactionType = valueGroupExtension.LastFarePaid4TransactionType;
                    newProductDetail.UncappedAccumulator4       = valueGroupExtension.UncappedAccumulator4;
                    newProductDetail.MultidayCapAccumulator4    = valueGroupExtension.MultidayCapAccumulator4;
                    newProductDetail.Cap4DayCount               = valueGroupExtension.Cap4DayCount;

                    if (valueGroupExtension.Location1 != null) {
                        newProductDetail.Location1 = valueGroupExtension.Location1.ToByteArray();
                    }

                    if (valueGroupExtension.Location2 != null) {
                        newProductDetail.Location2 = valueGroupExtension.Location2.ToByteArray();
                    }

                    if (valueGroupExtension.Location3 != null) {
                        newProductDetail.Location3 = valueGroupExtension.Location3.ToByteArray();
                    }

                    if (valueGroupExtension.Location4 != null) {
                        newProductDetail.Location4 = valueGroupExtension.Location4.ToByteArray();
                    }

                    newProductDetail.DateTimeStamp1 = Core.Helpers.ITSODataConverter.DTSToDateTime(valueGroupExtension.DateTimeStamp1);
                    newProductDetail.DateTimeStamp2 = Core.Helpers.ITSODataConverter.DTSToDateTime(valueGroupExtension.DateTimeStamp2);
                    newProductDetail.DateTimeStamp3 = Core.Helpers.ITSODataConverter.DTSToDateTime(valueGroupExtension.DateTimeStamp3);
                    newProductDetail.DateTimeStamp4 = Core.Helpers.ITSODataConverter.DTSToDateTime(valueGroupExtension.DateTimeStamp4);
                }
            }
            
            return newProductDetail;
        }
    }
}

#pragma warning restore 1591
