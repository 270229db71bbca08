namespace Selleno.Velrirel.Barista.Communications
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using ProductDetail = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ProductDetail;
    using BankDetails = Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.BankDetails;

    [GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [SerializableAttribute()]
    [DesignerCategoryAttribute("code")]
    [XmlTypeAttribute()]
    [XmlRootAttribute(IsNullable=false)]
    public class TYP22ProductDetail : ProductDetail
    {
        private System.Nullable<System.DateTime> passExpiryField;
        private System.Nullable<System.DateTime> currentPassExpiryField;
        private System.Nullable<System.DateTime> validityStartField;
        private BankDetails bankDetailsField;
        private System.Nullable<byte> passDurationField;
        private System.Nullable<System.DateTime> issueDateField;
        private byte removeDateField;
        private uint amountPaidField;
        private byte amountPaidMethodOfPaymentField;
        private ushort amountPaidVATField;
        private uint normalPriceField;
        private ushort productRetailerField;
        private short numberRemainingPassesField;
        private byte passbackTimeField;
        private bool storedTicketsEnabledField;
        private bool autoRenewEnabledField;
        private byte autoRenewQuantityField;
        private byte classCodeField;
        private byte validityCodeField;
        private byte promotionCodeField;
        private byte partySizeAdultField;
        private byte partySizeChildField;
        private byte partySizeConcessionField;
        private ushort cPICCField;
        private byte validOnDayCodeField;
        private ushort expiryTimeField;
        private bool transferableField;
        private bool printTicketField;
        private bool printReceiptField;
        private bool offPeakOnlyField;
        private bool validAMWeekdaysField;
        private bool validPMWeekdaysField;
        private bool validAMSaturdaysField;
        private bool validPMSaturdaysField;
        private bool validAMSundaysField;
        private bool validPMSundaysField;
        private bool validPublicHolidayField;
        private byte[] validFromField;
        private byte[] validToField;
        private byte[] routeCodeField;

        public TYP22ProductDetail()
        {
            this.bankDetailsField = new BankDetails();
            this.removeDateField = ((byte)(1));
            this.passbackTimeField = ((byte)(0));
            this.storedTicketsEnabledField = false;
            this.autoRenewEnabledField = false;
            this.autoRenewQuantityField = ((byte)(0));
            this.partySizeAdultField = ((byte)(1));
            this.partySizeChildField = ((byte)(0));
            this.partySizeConcessionField = ((byte)(0));
            this.validOnDayCodeField = ((byte)(255));
            this.expiryTimeField = ((ushort)(1439));
            this.transferableField = false;
            this.printTicketField = true;
            this.printReceiptField = true;
            this.offPeakOnlyField = false;
            this.validAMWeekdaysField = true;
            this.validPMWeekdaysField = true;
            this.validAMSaturdaysField = true;
            this.validPMSaturdaysField = true;
            this.validAMSundaysField = true;
            this.validPMSundaysField = true;
            this.validPublicHolidayField = true;
        }

        [XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> PassExpiry
        {
            get
            { return this.passExpiryField; }
            set
            {
                if ((this.passExpiryField.HasValue == false || this.passExpiryField.Equals(value) == false))
                {
                    this.passExpiryField = value;
                    this.OnPropertyChanged("PassExpiry");
                }
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> CurrentPassExpiry
        {
            get
            { return this.currentPassExpiryField; }
            set
            {
                if ((this.currentPassExpiryField.HasValue == false || this.currentPassExpiryField.Equals(value) == false))
                {
                    this.currentPassExpiryField = value;
                    this.OnPropertyChanged("CurrentPassExpiry");
                }
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> ValidityStart
        {
            get
            { return this.validityStartField; }
            set
            {
                if ((this.validityStartField.HasValue == false || this.validityStartField.Equals(value) == false))
                {
                    this.validityStartField = value;
                    this.OnPropertyChanged("ValidityStart");
                }
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public BankDetails BankDetails
        {
            get
            { return this.bankDetailsField; }
            set
            {
                if ((this.bankDetailsField == null || this.bankDetailsField.Equals(value) == false))
                {
                    this.bankDetailsField = value;
                    this.OnPropertyChanged("BankDetails");
                }
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public System.Nullable<byte> PassDuration
        {
            get
            { return this.passDurationField; }
            set
            {
                if ((this.passDurationField.HasValue == false || this.passDurationField.Equals(value) == false))
                {
                    this.passDurationField = value;
                    this.OnPropertyChanged("PassDuration");
                }
            }
        }

        [XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> IssueDate
        {
            get
            { return this.issueDateField; }
            set
            {
                if ((this.issueDateField.HasValue == false || this.issueDateField.Equals(value) == false))
                {
                    this.issueDateField = value;
                    this.OnPropertyChanged("IssueDate");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "1")]
        public byte RemoveDate
        {
            get
            { return this.removeDateField; }
            set
            {
								if ((this.removeDateField.Equals(value) == false))
								{
                    this.removeDateField = value;
                    this.OnPropertyChanged("RemoveDate");
								}
            }
        }

        [XmlAttributeAttribute]
        public uint AmountPaid
        {
            get
            { return this.amountPaidField; }
            set
            {
								if ((this.amountPaidField.Equals(value) == false))
								{
                    this.amountPaidField = value;
                    this.OnPropertyChanged("AmountPaid");
								}
            }
        }

        [XmlAttributeAttribute]
        public byte AmountPaidMethodOfPayment
        {
            get
            { return this.amountPaidMethodOfPaymentField; }
            set
            {
								if ((this.amountPaidMethodOfPaymentField.Equals(value) == false))
								{
                    this.amountPaidMethodOfPaymentField = value;
                    this.OnPropertyChanged("AmountPaidMethodOfPayment");
								}
            }
        }

        [XmlAttributeAttribute]
        public ushort AmountPaidVAT
        {
            get
            { return this.amountPaidVATField; }
            set
            {
								if ((this.amountPaidVATField.Equals(value) == false))
								{
                    this.amountPaidVATField = value;
                    this.OnPropertyChanged("AmountPaidVAT");
								}
            }
        }

        [XmlAttributeAttribute]
        public uint NormalPrice
        {
            get
            { return this.normalPriceField; }
            set
            {
								if ((this.normalPriceField.Equals(value) == false))
								{
                    this.normalPriceField = value;
                    this.OnPropertyChanged("NormalPrice");
								}
            }
        }

        [XmlAttributeAttribute]
        public ushort ProductRetailer
        {
            get
            { return this.productRetailerField; }
            set
            {
								if ((this.productRetailerField.Equals(value) == false))
								{
                    this.productRetailerField = value;
                    this.OnPropertyChanged("ProductRetailer");
								}
            }
        }

        [XmlAttributeAttribute]
        public short NumberRemainingPasses
        {
            get
            { return this.numberRemainingPassesField; }
            set
            {
								if ((this.numberRemainingPassesField.Equals(value) == false))
								{
                    this.numberRemainingPassesField = value;
                    this.OnPropertyChanged("NumberRemainingPasses");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        public byte PassbackTime
        {
            get
            { return this.passbackTimeField; }
            set
            {
								if ((this.passbackTimeField.Equals(value) == false))
								{
                    this.passbackTimeField = value;
                    this.OnPropertyChanged("PassbackTime");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool StoredTicketsEnabled
        {
            get
            { return this.storedTicketsEnabledField; }
            set
            {
                if ((this.storedTicketsEnabledField.Equals(value) == false))
                {
                    this.storedTicketsEnabledField = value;
                    this.OnPropertyChanged("StoredTicketsEnabled");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool AutoRenewEnabled
        {
            get
            { return this.autoRenewEnabledField; }
            set
            {
                if ((this.autoRenewEnabledField.Equals(value) == false))
                {
                    this.autoRenewEnabledField = value;
                    this.OnPropertyChanged("AutoRenewEnabled");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        public byte AutoRenewQuantity
        {
            get
            { return this.autoRenewQuantityField; }
            set
            {
								if ((this.autoRenewQuantityField.Equals(value) == false))
								{
                    this.autoRenewQuantityField = value;
                    this.OnPropertyChanged("AutoRenewQuantity");
								}
            }
        }

        [XmlAttributeAttribute]
        public byte ClassCode
        {
            get
            { return this.classCodeField; }
            set
            {
								if ((this.classCodeField.Equals(value) == false))
								{
                    this.classCodeField = value;
                    this.OnPropertyChanged("ClassCode");
                }
            }
        }

        [XmlAttributeAttribute]
        public byte ValidityCode
        {
            get
            { return this.validityCodeField; }
            set
            {
								if ((this.validityCodeField.Equals(value) == false))
								{
                    this.validityCodeField = value;
                    this.OnPropertyChanged("ValidityCode");
                }
            }
        }

        [XmlAttributeAttribute]
        public byte PromotionCode
        {
            get
            { return this.promotionCodeField; }
            set
            {
								if ((this.promotionCodeField.Equals(value) == false))
								{
                    this.promotionCodeField = value;
                    this.OnPropertyChanged("PromotionCode");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "1")]
        public byte PartySizeAdult
        {
            get
            { return this.partySizeAdultField; }
            set
            {
								if ((this.partySizeAdultField.Equals(value) == false))
								{
                    this.partySizeAdultField = value;
                    this.OnPropertyChanged("PartySizeAdult");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        public byte PartySizeChild
        {
            get
            { return this.partySizeChildField; }
            set
            {
								if ((this.partySizeChildField.Equals(value) == false))
								{
                    this.partySizeChildField = value;
                    this.OnPropertyChanged("PartySizeChild");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
        public byte PartySizeConcession
        {
            get
            { return this.partySizeConcessionField; }
            set
            {
								if ((this.partySizeConcessionField.Equals(value) == false))
								{
                    this.partySizeConcessionField = value;
                    this.OnPropertyChanged("PartySizeConcession");
								}
            }
        }

        [XmlAttributeAttribute]
        public ushort CPICC
        {
            get
            { return this.cPICCField; }
            set
            {
								if ((this.cPICCField.Equals(value) == false))
								{
                    this.cPICCField = value;
                    this.OnPropertyChanged("CPICC");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(byte), "255")]
        public byte ValidOnDayCode
        {
            get
            { return this.validOnDayCodeField; }
            set
            {
								if ((this.validOnDayCodeField.Equals(value) == false))
								{
                    this.validOnDayCodeField = value;
                    this.OnPropertyChanged("ValidOnDayCode");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(typeof(ushort), "1439")]
        public ushort ExpiryTime
        {
            get
            { return this.expiryTimeField; }
            set
            {
                if ((this.expiryTimeField.Equals(value) == false))
								{
                    this.expiryTimeField = value;
                    this.OnPropertyChanged("ExpiryTime");
								}
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool Transferable
        {
            get
            { return this.transferableField; }
            set
            {
                if ((this.transferableField.Equals(value) == false))
                {
                    this.transferableField = value;
                    this.OnPropertyChanged("Transferable");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PrintTicket
        {
            get
            { return this.printTicketField; }
            set
            {
                if ((this.printTicketField.Equals(value) == false))
                {
                    this.printTicketField = value;
                    this.OnPropertyChanged("PrintTicket");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool PrintReceipt
        {
            get
            { return this.printReceiptField; }
            set
            {
                if ((this.printReceiptField.Equals(value) == false))
                {
                    this.printReceiptField = value;
                    this.OnPropertyChanged("PrintReceipt");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(false)]
        public bool OffPeakOnly
        {
            get
            { return this.offPeakOnlyField; }
            set
            {
                if ((this.offPeakOnlyField.Equals(value) == false))
                {
                    this.offPeakOnlyField = value;
                    this.OnPropertyChanged("OffPeakOnly");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidAMWeekdays
        {
            get
            { return this.validAMWeekdaysField; }
            set
            {
                if ((this.validAMWeekdaysField.Equals(value) == false))
                {
                    this.validAMWeekdaysField = value;
                    this.OnPropertyChanged("ValidAMWeekdays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidPMWeekdays
        {
            get
            { return this.validPMWeekdaysField; }
            set
            {
                if ((this.validPMWeekdaysField.Equals(value) == false))
                {
                    this.validPMWeekdaysField = value;
                    this.OnPropertyChanged("ValidPMWeekdays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidAMSaturdays
        {
            get
            { return this.validAMSaturdaysField; }
            set
            {
                if ((this.validAMSaturdaysField.Equals(value) == false))
                {
                    this.validAMSaturdaysField = value;
                    this.OnPropertyChanged("ValidAMSaturdays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidPMSaturdays
        {
            get
            { return this.validPMSaturdaysField; }
            set
            {
                if ((this.validPMSaturdaysField.Equals(value) == false))
                {
                    this.validPMSaturdaysField = value;
                    this.OnPropertyChanged("ValidPMSaturdays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidAMSundays
        {
            get
            { return this.validAMSundaysField; }
            set
            {
                if ((this.validAMSundaysField.Equals(value) == false))
                {
                    this.validAMSundaysField = value;
                    this.OnPropertyChanged("ValidAMSundays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidPMSundays
        {
            get
            { return this.validPMSundaysField; }
            set
            {
                if ((this.validPMSundaysField.Equals(value) == false))
                {
                    this.validPMSundaysField = value;
                    this.OnPropertyChanged("ValidPMSundays");
                }
            }
        }

        [XmlAttributeAttribute]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool ValidPublicHoliday
        {
            get
            { return this.validPublicHolidayField; }
            set
            {
                if ((this.validPublicHolidayField.Equals(value) == false))
                {
                    this.validPublicHolidayField = value;
                    this.OnPropertyChanged("ValidPublicHoliday");
                }
            }
        }

        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] ValidFrom
        {
            get
            { return this.validFromField; }
            set
            {
                if ((this.validFromField == null || this.validFromField.Equals(value) == false))
                {
                    this.validFromField = value;
                    this.OnPropertyChanged("ValidFrom");
                }
            }
        }

        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] ValidTo
        {
            get
            { return this.validToField; }
            set
            {
                if ((this.validToField == null || this.validToField.Equals(value) == false))
                {
                    this.validToField = value;
                    this.OnPropertyChanged("ValidTo");
                }
            }
        }

        [XmlAttributeAttribute(DataType="hexBinary")]
        public byte[] RouteCode
        {
            get
            { return this.routeCodeField; }
            set
            {
                if ((this.routeCodeField == null || this.routeCodeField.Equals(value) == false))
                {
                    this.routeCodeField = value;
                    this.OnPropertyChanged("RouteCode");
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidMonday
        {
            get
            {
                return (this.ValidOnDayCode & (0x1)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x1);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x1));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidTuesday
        {
            get
            {
                return (this.ValidOnDayCode & (0x2)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x2);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x2));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidWednesday
        {
            get
            {
                return (this.ValidOnDayCode & (0x4)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x4);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x4));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidThursday
        {
            get
            {
                return (this.ValidOnDayCode & (0x8)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x8);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x8));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidFriday
        {
            get
            {
                return (this.ValidOnDayCode & (0x10)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x10);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x10));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidSaturday
        {
            get
            {
                return (this.ValidOnDayCode & (0x20)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x20);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x20));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidSunday
        {
            get
            {
                return (this.ValidOnDayCode & (0x40)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x40);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x40));
                }
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ValidSpecialDay
        {
            get
            {
                return (this.ValidOnDayCode & (0x80)) > 0;
            }
            set
            {
                if (value)
                {
                    this.ValidOnDayCode |= (0x80);
                }
                else
                {
                    this.ValidOnDayCode &= unchecked((byte)~(0x80));
                }
            }
        }

        /// <summary>
        /// Method <v>FromIPE</v> Attempts to load product data from the typ IPE by
        /// extracting the bits from the raw bitmap to load the product properly
        /// </summary>
        public static TYP22ProductDetail FromIPE(
            Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP22 typ22ipe)
        {
            try
            {
		            TYP22ProductDetail details = new TYP22ProductDetail();

                Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP22.IPE22BitMap rawBitMap = new Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP22.IPE22BitMap(
                  typ22ipe.IPEBitMap,
                  typ22ipe.IPEFormatRevision
                );

                Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP22.TYP22ValueGroupData valueData = typ22ipe.GetCurrentValueGroupData() as Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs.IPETYP22.TYP22ValueGroupData;

                if (rawBitMap.IINPresent)
                {
                    details.IIN = typ22ipe.IIN;
                }

                details.ExpiryTime = typ22ipe.ExpiryTime;
                details.ExpiryDate = typ22ipe.SourceDirectoryEntry.ExpiryDate;
                details.IPEFormatRevision = typ22ipe.IPEFormatRevision;

                details.ProductRetailer = typ22ipe.ProductRetailer == null ? (ushort)0 : typ22ipe.ProductRetailer.Value;
                details.RemoveDate = typ22ipe.RemoveDate;
                details.PassbackTime = typ22ipe.PassbackTime;
                details.AmountPaid = typ22ipe.AmountPaid;
                details.AmountPaidMethodOfPayment = typ22ipe.AmountPaidMethodOfPayment;
                details.AmountPaidVAT = typ22ipe.AmountPaidVATSalesTax;
                details.AutoRenewQuantity = typ22ipe.AutoRenewQuantity1;

                if (rawBitMap.PassDurationPresent)
                {
                    details.PassDuration = typ22ipe.PassDuration;
                }

                details.ValidityStart = Selleno.Velrirel.Core.Helpers.ITSODataConverter.DTSToDateTime(
                  typ22ipe.ValidityStartDTS
                );

                details.CPICC = typ22ipe.CPICC;
                details.ClassCode = typ22ipe.ClassCode;
                details.PromotionCode = typ22ipe.PromotionCode;
                details.PartySizeAdult = typ22ipe.PartySizeAdult;
                details.PartySizeChild = typ22ipe.PartySizeChild;
                details.PartySizeConcession = typ22ipe.PartySizeConcession;
                details.ValidityCode = typ22ipe.ValidityCode;
                details.ValidOnDayCode = typ22ipe.ValidOnDayCode;
                details.RouteCode = typ22ipe.RouteCode;
                details.IssueDate = Selleno.Velrirel.Core.Helpers.ITSODataConverter.ITSODateToDateTime(typ22ipe.IssueDate);
                details.Transferable = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.Transferable;
                details.OffPeakOnly = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.OffPeakOnly;
                details.PrintTicket = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.PrintTicket;
                details.PrintReceipt = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.PrintReceipt;
                details.ValidAMSaturdays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidAMSaturdays;
                details.ValidAMSundays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidAMSundays;
                details.ValidAMWeekdays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidAMWeekdays;
                details.ValidPMSaturdays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidPMSaturdays;
                details.ValidPMSundays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidPMSundays;
                details.ValidPMWeekdays = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidPMWeekdays;
                details.ValidPublicHoliday = typ22ipe.TYPFlags != null && typ22ipe.TYPFlags.ValidPublicHoliday;

                if (valueData != null)
                {
                    details.AutoRenewEnabled = valueData.TYP22ValueFlags.AutoRenewEnabled;
                    details.NumberRemainingPasses = valueData.NumberRemainingPasses;
                    details.StoredTicketsEnabled = valueData.TYP22ValueFlags.StoredTickesEnabled;
                    details.PassExpiry = Selleno.Velrirel.Core.Helpers.ITSODataConverter.ITSODateToDateTime(valueData.ExpiryDateSP);
                    details.CurrentPassExpiry = Selleno.Velrirel.Core.Helpers.ITSODataConverter.ITSODateToDateTime(valueData.ExpiryDateCurrent);
                }

                if (rawBitMap.ValidAtOrFromPresent)
                {
                    details.ValidFrom = typ22ipe.ValidAtOrFrom.ToByteArray();
                }

                if (rawBitMap.ValidToPresent)
                {
                    details.ValidTo = typ22ipe.ValidTo.ToByteArray();
                }

                return details;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
    }
}
