using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Xml;

using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable = false)]
	[System.Runtime.Serialization.DataContract(Name = "TYP2ProductDetail", Namespace = "")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class TYP2ProductDetail : ProductDetail
	{
		private DateTime? autoTopUpStartDateField;

		private BankDetails bankDetailsField;

		private DateTime? dateTimeStamp1Field;

		private DateTime? dateTimeStamp2Field;

		private DateTime? dateTimeStamp3Field;

		private DateTime? dateTimeStamp4Field;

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

		private UInt16 depositAmountField;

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

        [XmlIgnore]
        internal ushort ApplyingAutoTopUp = 0;
        

		public TYP2ProductDetail()
		{
			bankDetailsField = new BankDetails();

			iPEPriorityOverrideField = false;

			autoTopUpInternalField = false;

			printTicketField = true;

			printReceiptField = true;

            depositAmountField = 0;

            depositMethodOfPaymentField = 0;

            depositCurrencyCodeField = 0;

            depositVATSalesTaxField = 0;

            cumulativeFareField = 0;

            countJourneyLegsField = 0;
					
            capStrategyCodeField = 0;
					
            capAccumulator1RuleField = 0;
					
            lastFarePaid1Field = 0;
					
            lastFarePaid1TransactionTypeField = 0;
					
            uncappedAccumulator1Field = 0;
					
            dayCapAccumulator1Field = 0;
					
            multidayCapAccumulator1Field = 0;
					
            cap1DayCountField = 0;
					
            capAccumulator2RuleField = 0;
					
            lastFarePaid2Field = 0;
					
            lastFarePaid2TransactionTypeField = 0;
					
            uncappedAccumulator2Field = 0;
					
            dayCapAccumulator2Field = 0;
					
            multidayCapAccumulator2Field = 0;
					
            cap2DayCountField = 0;
					
            capAccumulator3RuleField = 0;
					
            lastFarePaid3Field = 0;
					
            lastFarePaid3TransactionTypeField = 0;
					
            uncappedAccumulator3Field = 0;
					
            dayCapAccumulator3Field = 0;
					
            multidayCapAccumulator3Field = 0;
					
            cap3DayCountField = 0;
					
            capAccumulator4RuleField = 0;
					
            lastFarePaid4Field = 0;
					
            lastFarePaid4TransactionTypeField = 0;
					
            uncappedAccumulator4Field = 0;
					
            dayCapAccumulator4Field = 0;
					
            multidayCapAccumulator4Field = 0;
					
            cap4DayCountField = 0;
					
				}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public System.DateTime? AutoTopUpStartDate
		{
			get
			{
				return this.autoTopUpStartDateField;
			}
			set
			{
				this.autoTopUpStartDateField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public BankDetails BankDetails
		{
			get
			{
				return this.bankDetailsField;
			}
			set
			{
				this.bankDetailsField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public System.DateTime? DateTimeStamp1
		{
			get
			{
				return this.dateTimeStamp1Field;
			}
			set
			{
				this.dateTimeStamp1Field = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public System.DateTime? DateTimeStamp2
		{
			get
			{
				return this.dateTimeStamp2Field;
			}
			set
			{
				this.dateTimeStamp2Field = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public System.DateTime? DateTimeStamp3
		{
			get
			{
				return this.dateTimeStamp3Field;
			}
			set
			{
				this.dateTimeStamp3Field = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        [System.Runtime.Serialization.DataMember]
		public System.DateTime? DateTimeStamp4
		{
			get
			{
				return this.dateTimeStamp4Field;
			}
			set
			{
				this.dateTimeStamp4Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public int STRValue
		{
			get
			{
				return this.sTRValueField;
			}
			set
			{
				this.sTRValueField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public byte ValueCurrencyCode
		{
			get
			{
				return this.valueCurrencyCodeField;
			}
			set
			{
				this.valueCurrencyCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public ushort AutoTopUpAmount
		{
			get
			{
				return this.autoTopUpAmountField;
			}
			set
			{
				this.autoTopUpAmountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public ushort AutoTopUpThreshold
		{
			get
			{
				return this.autoTopUpThresholdField;
			}
			set
			{
				this.autoTopUpThresholdField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public bool AutoTopUpEnabled
		{
			get
			{
				return this.autoTopUpEnabledField;
			}
			set
			{
				this.autoTopUpEnabledField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public ushort MaxValue
		{
			get
			{
				return this.maxValueField;
			}
			set
			{
				this.maxValueField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public ushort MaxNegativeValue
		{
			get
			{
				return this.maxNegativeValueField;
			}
			set
			{
				this.maxNegativeValueField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
        [System.Runtime.Serialization.DataMember]
		public ushort ProductRetailer
		{
			get
			{
				return this.productRetailerField;
			}
			set
			{
				this.productRetailerField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
        [System.Runtime.Serialization.DataMember]
		public bool IPEPriorityOverride
		{
			get
			{
				return this.iPEPriorityOverrideField;
			}
			set
			{
				this.iPEPriorityOverrideField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
        [System.Runtime.Serialization.DataMember]
		public bool AutoTopUpInternal
		{
			get
			{
				return this.autoTopUpInternalField;
			}
			set
			{
				this.autoTopUpInternalField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
        [System.Runtime.Serialization.DataMember]
		public bool PrintTicket
		{
			get
			{
				return this.printTicketField;
			}
			set
			{
				this.printTicketField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
        [System.Runtime.Serialization.DataMember]
		public bool PrintReceipt
		{
			get
			{
				return this.printReceiptField;
			}
			set
			{
				this.printReceiptField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public UInt16 DepositAmount
		{
			get
			{
				return this.depositAmountField;
			}
			set
			{
				this.depositAmountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte DepositMethodOfPayment
		{
			get
			{
				return this.depositMethodOfPaymentField;
			}
			set
			{
				this.depositMethodOfPaymentField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte DepositCurrencyCode
		{
			get
			{
				return this.depositCurrencyCodeField;
			}
			set
			{
				this.depositCurrencyCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort DepositVATSalesTax
		{
			get
			{
				return this.depositVATSalesTaxField;
			}
			set
			{
				this.depositVATSalesTaxField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort CumulativeFare
		{
			get
			{
				return this.cumulativeFareField;
			}
			set
			{
				this.cumulativeFareField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte CountJourneyLegs
		{
			get
			{
				return this.countJourneyLegsField;
			}
			set
			{
				this.countJourneyLegsField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort CapStrategyCode
		{
			get
			{
				return this.capStrategyCodeField;
			}
			set
			{
				this.capStrategyCodeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte CapAccumulator1Rule
		{
			get
			{
				return this.capAccumulator1RuleField;
			}
			set
			{
				this.capAccumulator1RuleField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort LastFarePaid1
		{
			get
			{
				return this.lastFarePaid1Field;
			}
			set
			{
				this.lastFarePaid1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte LastFarePaid1TransactionType
		{
			get
			{
				return this.lastFarePaid1TransactionTypeField;
			}
			set
			{
				this.lastFarePaid1TransactionTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort UncappedAccumulator1
		{
			get
			{
				return this.uncappedAccumulator1Field;
			}
			set
			{
				this.uncappedAccumulator1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort DayCapAccumulator1
		{
			get
			{
				return this.dayCapAccumulator1Field;
			}
			set
			{
				this.dayCapAccumulator1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort MultidayCapAccumulator1
		{
			get
			{
				return this.multidayCapAccumulator1Field;
			}
			set
			{
				this.multidayCapAccumulator1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort Cap1DayCount
		{
			get
			{
				return this.cap1DayCountField;
			}
			set
			{
				this.cap1DayCountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte CapAccumulator2Rule
		{
			get
			{
				return this.capAccumulator2RuleField;
			}
			set
			{
				this.capAccumulator2RuleField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort LastFarePaid2
		{
			get
			{
				return this.lastFarePaid2Field;
			}
			set
			{
				this.lastFarePaid2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte LastFarePaid2TransactionType
		{
			get
			{
				return this.lastFarePaid2TransactionTypeField;
			}
			set
			{
				this.lastFarePaid2TransactionTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort UncappedAccumulator2
		{
			get
			{
				return this.uncappedAccumulator2Field;
			}
			set
			{
				this.uncappedAccumulator2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort DayCapAccumulator2
		{
			get
			{
				return this.dayCapAccumulator2Field;
			}
			set
			{
				this.dayCapAccumulator2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort MultidayCapAccumulator2
		{
			get
			{
				return this.multidayCapAccumulator2Field;
			}
			set
			{
				this.multidayCapAccumulator2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort Cap2DayCount
		{
			get
			{
				return this.cap2DayCountField;
			}
			set
			{
				this.cap2DayCountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte CapAccumulator3Rule
		{
			get
			{
				return this.capAccumulator3RuleField;
			}
			set
			{
				this.capAccumulator3RuleField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort LastFarePaid3
		{
			get
			{
				return this.lastFarePaid3Field;
			}
			set
			{
				this.lastFarePaid3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte LastFarePaid3TransactionType
		{
			get
			{
				return this.lastFarePaid3TransactionTypeField;
			}
			set
			{
				this.lastFarePaid3TransactionTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort UncappedAccumulator3
		{
			get
			{
				return this.uncappedAccumulator3Field;
			}
			set
			{
				this.uncappedAccumulator3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort DayCapAccumulator3
		{
			get
			{
				return this.dayCapAccumulator3Field;
			}
			set
			{
				this.dayCapAccumulator3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort MultidayCapAccumulator3
		{
			get
			{
				return this.multidayCapAccumulator3Field;
			}
			set
			{
				this.multidayCapAccumulator3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort Cap3DayCount
		{
			get
			{
				return this.cap3DayCountField;
			}
			set
			{
				this.cap3DayCountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte CapAccumulator4Rule
		{
			get
			{
				return this.capAccumulator4RuleField;
			}
			set
			{
				this.capAccumulator4RuleField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort LastFarePaid4
		{
			get
			{
				return this.lastFarePaid4Field;
			}
			set
			{
				this.lastFarePaid4Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        [System.Runtime.Serialization.DataMember]
		public byte LastFarePaid4TransactionType
		{
			get
			{
				return this.lastFarePaid4TransactionTypeField;
			}
			set
			{
				this.lastFarePaid4TransactionTypeField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort UncappedAccumulator4
		{
			get
			{
				return this.uncappedAccumulator4Field;
			}
			set
			{
				this.uncappedAccumulator4Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort DayCapAccumulator4
		{
			get
			{
				return this.dayCapAccumulator4Field;
			}
			set
			{
				this.dayCapAccumulator4Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort MultidayCapAccumulator4
		{
			get
			{
				return this.multidayCapAccumulator4Field;
			}
			set
			{
				this.multidayCapAccumulator4Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "0")]
        [System.Runtime.Serialization.DataMember]
		public ushort Cap4DayCount
		{
			get
			{
				return this.cap4DayCountField;
			}
			set
			{
				this.cap4DayCountField = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "hexBinary")]
        [System.Runtime.Serialization.DataMember]
		public byte[] Location1
		{
			get
			{
				return this.location1Field;
			}
			set
			{
				this.location1Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "hexBinary")]
        [System.Runtime.Serialization.DataMember]
		public byte[] Location2
		{
			get
			{
				return this.location2Field;
			}
			set
			{
				this.location2Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "hexBinary")]
        [System.Runtime.Serialization.DataMember]
		public byte[] Location3
		{
			get
			{
				return this.location3Field;
			}
			set
			{
				this.location3Field = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType = "hexBinary")]
        [System.Runtime.Serialization.DataMember]
		public byte[] Location4
		{
			get
			{
				return this.location4Field;
			}
			set
			{
				this.location4Field = value;
			}
		}

		#region conversion

		public IPETYP2 ToIPE(OID16 oid)
		{
			IPETYP2 ipe = new IPETYP2() { IPEFormatRevision = 1 };

			if (this.IPEFormatRevision > 0)
				ipe.IPEFormatRevision = this.IPEFormatRevision;

			PopulateIPE(ipe, oid);
			return ipe;
		}

		public void PopulateIPE(IPETYP2 ipe, OID16 oid = null)
		{
			if (oid == null && ipe.SourceDirectoryEntry != null)
				oid = new OID16 { Value = ipe.SourceDirectoryEntry.OID };

			IPETYP2.TYP2Flags typFlags = new IPETYP2.TYP2Flags()
			{
				PrintTicket = PrintTicket,
				PrintReceipt = PrintReceipt
			};

			if (ipe != null && ipe.TypFlags != null)
			{
				typFlags.RFU1 = ipe.TypFlags.RFU1;
				typFlags.RFU2 = ipe.TypFlags.RFU2;
				typFlags.RFU3 = ipe.TypFlags.RFU3;
				typFlags.RFU4 = ipe.TypFlags.RFU4;
				typFlags.RFU5 = ipe.TypFlags.RFU5;
				typFlags.RFU6 = ipe.TypFlags.RFU6;
			}

			IPETYP2.TYP2ValueFlags valueFlags = new IPETYP2.TYP2ValueFlags()
			{
				AutoTopUp = AutoTopUpEnabled,
				AutoTopUpInternal = AutoTopUpInternal,
				IPEPriorityOverride = IPEPriorityOverride
			};

			if (ipe.RemoveDate != 0xFF)
			{
				ipe.RemoveDate = 0xFF;
				ipe.Modified = true;
			}

			UInt16 productRetailer = 0;

			if (this.ProductRetailer != 0)
				productRetailer = this.ProductRetailer;
			else if (oid != null)
				productRetailer = oid.Value;

			if (ipe.ProductRetailer != productRetailer)
			{
				ipe.ProductRetailer = productRetailer;
				ipe.Modified = true;
			}

			if (ipe.TypFlags == null ||
				ipe.TypFlags.Value != typFlags.Value)
			{
				ipe.TypFlags = typFlags;
				ipe.Modified = true;
			}

			if (ipe.Threshold != this.AutoTopUpThreshold)
			{
				ipe.Threshold = this.AutoTopUpThreshold;
				ipe.Modified = true;
			}

			if (ipe.TopUpAmount != this.AutoTopUpAmount)
			{
				ipe.TopUpAmount = this.AutoTopUpAmount;
				ipe.Modified = true;
			}

			if (ipe.MaxValue2 != this.MaxValue)
			{
				ipe.MaxValue2 = this.MaxValue;
				ipe.Modified = true;
			}

			if (ipe.MaxNegativeValue != this.MaxNegativeValue)
			{
				ipe.MaxNegativeValue = this.MaxNegativeValue;
				ipe.Modified = true;
			}

            if (ipe.DepositAmount != this.DepositAmount)
            {
                ipe.DepositAmount = this.DepositAmount;
                ipe.Modified = true;
            }

			if (ipe.StartDateAutoTopUp != ITSODataConverter.DateTimeToITSODate(this.AutoTopUpStartDate))
			{
				ipe.StartDateAutoTopUp = ITSODataConverter.DateTimeToITSODate(this.AutoTopUpStartDate);
				ipe.Modified = true;
			}

			if (ipe.DepositMethodOfPayment != this.DepositMethodOfPayment)
			{
				ipe.DepositMethodOfPayment = this.DepositMethodOfPayment;
				ipe.Modified = true;
			}

			if (ipe.DepositCurrencyCode != this.DepositCurrencyCode)
			{
				ipe.DepositCurrencyCode = this.DepositCurrencyCode;
				ipe.Modified = true;
			}

			if (ipe.DepositVATSalesTax != this.DepositVATSalesTax)
			{
				ipe.DepositVATSalesTax = this.DepositVATSalesTax;
				ipe.Modified = true;
			}

			if (ipe.ValueGroupDataFile == null)
			{
				ipe.ValueGroupDataFile = new IPETYP2.TYP2ValueGroupFile()
				{
					IPE = ipe,
					VGBitMap = 0x30
				};
			}

			IPETYP2.TYP2ValueGroupData valueGroupData = ((IPETYP2.TYP2ValueGroupFile)ipe.ValueGroupDataFile).CreateNextValueGroupData();
			
			byte requiredVgResource = this.GetRequiredValueGroupVersion();
            if (requiredVgResource > 0)
            {
                if (ipe.ValueGroupDataFile.ValueGroupExtension == null)
                {
                    ipe.ValueGroupDataFile.VGBitMap |= 0x01;

                    ipe.ValueGroupDataFile.ValueGroupExtension = new IPETYP2.TYP2IPEValueGroupExtension()
                    {
                        VGXRef = new VGXReference()
                        {
                            EncodingType = VGXRefEncodingType.Restricted,
                            ReferenceNumber = requiredVgResource
                        }
                    };
                }
                else
                {
                    ipe.ValueGroupDataFile.ValueGroupExtension =
                        ipe.ValueGroupDataFile.ValueGroupExtension.Clone();
                }

                IPETYP2.TYP2IPEValueGroupExtension VGX =
                    ipe.ValueGroupDataFile.ValueGroupExtension as IPETYP2.TYP2IPEValueGroupExtension;

                if (VGX == null)
                    throw new System.Exception("Cannot locate required value group extension");

                if (VGX.CapStrategyCode != this.CapStrategyCode)
                {
                    VGX.CapStrategyCode = this.CapStrategyCode;
                    valueGroupData.Modified = true;
                }

                if (VGX.Cap1DayCount != this.Cap1DayCount)
                {
                    VGX.Cap1DayCount = this.Cap1DayCount;
                    valueGroupData.Modified = true;
                }

                if (VGX.Cap2DayCount != this.Cap2DayCount)
                {
                    VGX.Cap2DayCount = this.Cap2DayCount;
                    valueGroupData.Modified = true;
                }

                if (VGX.Cap3DayCount != this.Cap3DayCount)
                {
                    VGX.Cap3DayCount = this.Cap3DayCount;
                    valueGroupData.Modified = true;
                }

                if (VGX.Cap4DayCount != this.Cap4DayCount)
                {
                    VGX.Cap4DayCount = this.Cap4DayCount;
                    valueGroupData.Modified = true;
                }

                if (VGX.CapAccumulator1Rule != this.CapAccumulator1Rule)
                {
                    VGX.CapAccumulator1Rule = this.CapAccumulator1Rule;
                    valueGroupData.Modified = true;
                }

                if (VGX.CapAccumulator2Rule != this.CapAccumulator2Rule)
                {
                    VGX.CapAccumulator2Rule = this.CapAccumulator2Rule;
                    valueGroupData.Modified = true;
                }

                if (VGX.CapAccumulator3Rule != this.CapAccumulator3Rule)
                {
                    VGX.CapAccumulator3Rule = this.CapAccumulator3Rule;
                    valueGroupData.Modified = true;
                }

                if (VGX.CapAccumulator4Rule != this.CapAccumulator4Rule)
                {
                    VGX.CapAccumulator4Rule = this.CapAccumulator4Rule;
                    valueGroupData.Modified = true;
                }

                uint dts = this.DateTimeStamp1.HasValue ? 
                        ITSODataConverter.DateTimeToDTS(this.DateTimeStamp1.Value) : (uint)0;
                if (VGX.DateTimeStamp1 != dts)
                {
                    VGX.DateTimeStamp1 = dts;
                    valueGroupData.Modified = true;
                }

                dts = this.DateTimeStamp2.HasValue ?
                        ITSODataConverter.DateTimeToDTS(this.DateTimeStamp2.Value) : (uint)0;
                if (VGX.DateTimeStamp2 != dts)
                {
                    VGX.DateTimeStamp2 = dts;
                    valueGroupData.Modified = true;
                }

                dts = this.DateTimeStamp3.HasValue ?
                        ITSODataConverter.DateTimeToDTS(this.DateTimeStamp3.Value) : (uint)0;
                if (VGX.DateTimeStamp3 != dts)
                {
                    VGX.DateTimeStamp3 = dts;
                    valueGroupData.Modified = true;
                }

                dts = this.DateTimeStamp4.HasValue ?
                        ITSODataConverter.DateTimeToDTS(this.DateTimeStamp4.Value) : (uint)0;
                if (VGX.DateTimeStamp4 != dts)
                {
                    VGX.DateTimeStamp4 = dts;
                    valueGroupData.Modified = true;
                }

                if (VGX.DayCapAccumulator1 != this.DayCapAccumulator1)
                {
                    VGX.DayCapAccumulator1 = this.DayCapAccumulator1;
                    valueGroupData.Modified = true;
                }

                if (VGX.DayCapAccumulator2 != this.DayCapAccumulator2)
                {
                    VGX.DayCapAccumulator2 = this.DayCapAccumulator2;
                    valueGroupData.Modified = true;
                }

                if (VGX.DayCapAccumulator3 != this.DayCapAccumulator3)
                {
                    VGX.DayCapAccumulator3 = this.DayCapAccumulator3;
                    valueGroupData.Modified = true;
                }

                if (VGX.DayCapAccumulator4 != this.DayCapAccumulator4)
                {
                    VGX.DayCapAccumulator4 = this.DayCapAccumulator4;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid1 != this.LastFarePaid1)
                {
                    VGX.LastFarePaid1 = this.LastFarePaid1;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid2 != this.LastFarePaid2)
                {
                    VGX.LastFarePaid2 = this.LastFarePaid2;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid3 != this.LastFarePaid3)
                {
                    VGX.LastFarePaid3 = this.LastFarePaid3;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid4 != this.LastFarePaid4)
                {
                    VGX.LastFarePaid4 = this.LastFarePaid4;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid1TransactionType != this.LastFarePaid1TransactionType)
                {
                    VGX.LastFarePaid1TransactionType = this.LastFarePaid1TransactionType;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid2TransactionType != this.LastFarePaid2TransactionType)
                {
                    VGX.LastFarePaid2TransactionType = this.LastFarePaid2TransactionType;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid3TransactionType != this.LastFarePaid3TransactionType)
                {
                    VGX.LastFarePaid3TransactionType = this.LastFarePaid3TransactionType;
                    valueGroupData.Modified = true;
                }

                if (VGX.LastFarePaid4TransactionType != this.LastFarePaid4TransactionType)
                {
                    VGX.LastFarePaid4TransactionType = this.LastFarePaid4TransactionType;
                    valueGroupData.Modified = true;
                }

                if ((VGX.Location1 == null && this.Location1 != null ) || 
                    (VGX.Location1 != null && ByteArrayHelper.Compare(VGX.Location1.ToByteArray(), this.Location1) != 0))
                {
                    VGX.Location1 = LocationDefinition.ReadLocationDefinition((byte)1, this.Location1);
                    valueGroupData.Modified = true;
                }

                if ((VGX.Location2 == null && this.Location2 != null) ||
                    (VGX.Location2 != null && ByteArrayHelper.Compare(VGX.Location2.ToByteArray(), this.Location2) != 0))
                {
                    VGX.Location2 = LocationDefinition.ReadLocationDefinition((byte)1, this.Location2);
                    valueGroupData.Modified = true;
                }

                if ((VGX.Location3 == null && this.Location3 != null) ||
                    (VGX.Location3 != null && ByteArrayHelper.Compare(VGX.Location3.ToByteArray(), this.Location3) != 0))
                {
                    VGX.Location3 = LocationDefinition.ReadLocationDefinition((byte)1, this.Location3);
                    valueGroupData.Modified = true;
                }

                if ((VGX.Location4 == null && this.Location4 != null) ||
                    (VGX.Location4 != null && ByteArrayHelper.Compare(VGX.Location4.ToByteArray(), this.Location4) != 0))
                {
                    VGX.Location4 = LocationDefinition.ReadLocationDefinition((byte)1, this.Location4);
                    valueGroupData.Modified = true;
                }

                if (VGX.MultidayCapAccumulator1 != this.MultidayCapAccumulator1)
                {
                    VGX.MultidayCapAccumulator1 = this.MultidayCapAccumulator1;
                    valueGroupData.Modified = true;
                }

                if (VGX.MultidayCapAccumulator2 != this.MultidayCapAccumulator2)
                {
                    VGX.MultidayCapAccumulator2 = this.MultidayCapAccumulator2;
                    valueGroupData.Modified = true;
                }

                if (VGX.MultidayCapAccumulator3 != this.MultidayCapAccumulator3)
                {
                    VGX.MultidayCapAccumulator3 = this.MultidayCapAccumulator3;
                    valueGroupData.Modified = true;
                }

                if (VGX.MultidayCapAccumulator4 != this.MultidayCapAccumulator4)
                {
                    VGX.MultidayCapAccumulator4 = this.MultidayCapAccumulator4;
                    valueGroupData.Modified = true;
                }

                if (VGX.UncappedAccumulator1 != this.UncappedAccumulator1)
                {
                    VGX.UncappedAccumulator1 = this.UncappedAccumulator1;
                    valueGroupData.Modified = true;
                }

                if (VGX.UncappedAccumulator2 != this.UncappedAccumulator2)
                {
                    VGX.UncappedAccumulator2 = this.UncappedAccumulator2;
                    valueGroupData.Modified = true;
                }

                if (VGX.UncappedAccumulator3 != this.UncappedAccumulator3)
                {
                    VGX.UncappedAccumulator3 = this.UncappedAccumulator3;
                    valueGroupData.Modified = true;
                }

                if (VGX.UncappedAccumulator4 != this.UncappedAccumulator4)
                {
                    VGX.UncappedAccumulator4 = this.UncappedAccumulator4;
                    valueGroupData.Modified = true;
                }

            }
		
			if (valueGroupData.Value != this.STRValue)
			{
				if (valueGroupData.Value < this.STRValue)
					valueGroupData.TransactionType = (byte)TransactionType.STR_Increment;
				else
					valueGroupData.TransactionType = (byte)TransactionType.STR_Adjustment;

				valueGroupData.Value = (short)this.STRValue;
				valueGroupData.Modified = true;
			}

			if (valueGroupData.CountJourneyLegs != this.CountJourneyLegs)
			{
				valueGroupData.CountJourneyLegs = this.CountJourneyLegs;
				valueGroupData.Modified = true;
			}

			if (valueGroupData.CumulativeFare != this.CumulativeFare)
			{
				valueGroupData.CumulativeFare = this.CumulativeFare;
				valueGroupData.Modified = true;
			}
			
			if (valueGroupData.TYP2ValueFlags == null ||
				valueGroupData.TYP2ValueFlags.Value != valueFlags.Value)
			{
				valueGroupData.TYP2ValueFlags = valueFlags;
				valueGroupData.Modified = true;
			}

			if (!valueGroupData.Modified)
				ipe.ValueGroupDataFile.NextValueGroupData = null;
		}

		/// <summary>
		/// Get the minimum BERTLV version number (i.e. the value in VGX Reference) 
        /// that this iTransit object will require
        /// 
        /// returns 0 if defaults detected
		/// </summary>
		private byte GetRequiredValueGroupVersion()
		{
            // these fields (mostly related to capping strategy) indicate that they
            // correct VG BERTLV version should be used
            byte requiredVersion = 0;
            if (this.CapStrategyCode != 0 || this.CapAccumulator1Rule != 0 ||
                this.CapAccumulator2Rule != 0 || this.CapAccumulator3Rule != 0 ||
                this.CapAccumulator4Rule != 0 || this.UncappedAccumulator1 != 0 ||
                this.UncappedAccumulator2 != 0 || this.UncappedAccumulator3 != 0 ||
                this.UncappedAccumulator4 != 0 || this.DayCapAccumulator1 != 0 ||
                this.DayCapAccumulator2 != 0 || this.DayCapAccumulator3 != 0 ||
                this.DayCapAccumulator4 != 0 || this.MultidayCapAccumulator1 != 0 ||
                this.MultidayCapAccumulator2 != 0 || this.MultidayCapAccumulator3 != 0 ||
                this.MultidayCapAccumulator4 != 0 || this.Cap1DayCount != 0 ||
                this.Cap2DayCount != 0 || this.Cap3DayCount != 0 ||
                this.Cap4DayCount != 0 || this.Location1 != null)
            {
                requiredVersion = 1;
            }

            if (this.LastFarePaid1 != 0 || this.LastFarePaid2 != 0 ||
                this.LastFarePaid3 != 0 || this.LastFarePaid4 != 0 ||
                this.DateTimeStamp1.HasValue || this.DateTimeStamp2.HasValue ||
                this.DateTimeStamp3.HasValue || this.DateTimeStamp4.HasValue ||
                this.Location2 != null || this.Location3 != null ||
                this.Location4 != null)
            {
                requiredVersion = 2;
            }

			return requiredVersion;
		}

		public static TYP2ProductDetail FromIPE(IPETYP2 typ2)
		{
			TYP2ProductDetail productDetail = new TYP2ProductDetail();

			productDetail.ExpiryDate = typ2.SourceDirectoryEntry.ExpiryDate;
			productDetail.IPEFormatRevision = typ2.IPEFormatRevision;
			productDetail.ProductRetailer = typ2.ProductRetailer;

			if (typ2.TypFlags != null)
			{
				productDetail.PrintTicket = typ2.TypFlags.PrintTicket;
				productDetail.PrintReceipt = typ2.TypFlags.PrintReceipt;
			}

			productDetail.AutoTopUpThreshold = typ2.Threshold;
			productDetail.AutoTopUpAmount = typ2.TopUpAmount;
			productDetail.MaxValue = typ2.MaxValue2;
			productDetail.MaxNegativeValue = typ2.MaxNegativeValue;
            productDetail.DepositAmount = typ2.DepositAmount;
			productDetail.AutoTopUpStartDate = ITSODataConverter.ITSODateToDateTime(typ2.StartDateAutoTopUp);
			productDetail.DepositMethodOfPayment = typ2.DepositMethodOfPayment;
			productDetail.DepositCurrencyCode = typ2.DepositCurrencyCode;
			productDetail.DepositVATSalesTax = typ2.DepositVATSalesTax;

			IPETYP2.TYP2ValueGroupData VGData = typ2.GetCurrentValueGroupData() as IPETYP2.TYP2ValueGroupData;

			if (VGData != null)
			{
				productDetail.STRValue = VGData.Value;
				productDetail.ValueCurrencyCode = VGData.ValueCurrencyCode;
				productDetail.CountJourneyLegs = VGData.CountJourneyLegs;
				productDetail.CumulativeFare = VGData.CumulativeFare;
				productDetail.AutoTopUpEnabled = VGData.TYP2ValueFlags.AutoTopUp;
				productDetail.IPEPriorityOverride = VGData.TYP2ValueFlags.IPEPriorityOverride;
				productDetail.AutoTopUpInternal = VGData.TYP2ValueFlags.AutoTopUpInternal;
				productDetail.CumulativeFare = VGData.CumulativeFare;
			}

			if (typ2.ValueGroupDataFile != null)
			{
				IPETYP2.TYP2IPEValueGroupExtension extension =
					typ2.ValueGroupDataFile.ValueGroupExtension as IPETYP2.TYP2IPEValueGroupExtension;

				if (extension != null)
				{
					productDetail.CapStrategyCode = extension.CapStrategyCode;
					productDetail.DayCapAccumulator1 = extension.DayCapAccumulator1;
					productDetail.CapAccumulator1Rule = extension.CapAccumulator1Rule;
					productDetail.LastFarePaid1 = extension.LastFarePaid1;
					productDetail.LastFarePaid1TransactionType = extension.LastFarePaid1TransactionType;
					productDetail.UncappedAccumulator1 = extension.UncappedAccumulator1;
					productDetail.MultidayCapAccumulator1 = extension.MultidayCapAccumulator1;
					productDetail.Cap1DayCount = extension.Cap1DayCount;
					productDetail.DayCapAccumulator2 = extension.DayCapAccumulator2;
					productDetail.CapAccumulator2Rule = extension.CapAccumulator2Rule;
					productDetail.LastFarePaid2 = extension.LastFarePaid2;
					productDetail.LastFarePaid2TransactionType = extension.LastFarePaid2TransactionType;
					productDetail.UncappedAccumulator2 = extension.UncappedAccumulator2;
					productDetail.MultidayCapAccumulator2 = extension.MultidayCapAccumulator2;
					productDetail.Cap2DayCount = extension.Cap2DayCount;
					productDetail.DayCapAccumulator3 = extension.DayCapAccumulator3;
					productDetail.CapAccumulator3Rule = extension.CapAccumulator3Rule;
					productDetail.LastFarePaid3 = extension.LastFarePaid3;
					productDetail.LastFarePaid3TransactionType = extension.LastFarePaid3TransactionType;
					productDetail.UncappedAccumulator3 = extension.UncappedAccumulator3;
					productDetail.MultidayCapAccumulator3 = extension.MultidayCapAccumulator3;
					productDetail.Cap3DayCount = extension.Cap3DayCount;
					productDetail.DayCapAccumulator4 = extension.DayCapAccumulator4;
					productDetail.CapStrategyCode = extension.CapStrategyCode;
					productDetail.CapAccumulator4Rule = extension.CapAccumulator4Rule;
					productDetail.LastFarePaid4 = extension.LastFarePaid4;
					productDetail.LastFarePaid4TransactionType = extension.LastFarePaid4TransactionType;
					productDetail.UncappedAccumulator4 = extension.UncappedAccumulator4;
					productDetail.MultidayCapAccumulator4 = extension.MultidayCapAccumulator4;
					productDetail.Cap4DayCount = extension.Cap4DayCount;

                    if (extension.Location1 != null)
					    productDetail.Location1 = extension.Location1.ToByteArray();
        
                    if (extension.Location2 != null)
					    productDetail.Location2 = extension.Location2.ToByteArray();
                
                    if (extension.Location3 != null)
					    productDetail.Location3 = extension.Location3.ToByteArray();
                
                    if (extension.Location4 != null)
					    productDetail.Location4 = extension.Location4.ToByteArray();
                
                    productDetail.DateTimeStamp1 = ITSODataConverter.DTSToDateTime(extension.DateTimeStamp1);
					productDetail.DateTimeStamp2 = ITSODataConverter.DTSToDateTime(extension.DateTimeStamp2);
					productDetail.DateTimeStamp3 = ITSODataConverter.DTSToDateTime(extension.DateTimeStamp3);
					productDetail.DateTimeStamp4 = ITSODataConverter.DTSToDateTime(extension.DateTimeStamp4);
				}
			}

			return productDetail;
		}

		#endregion
	}
}
