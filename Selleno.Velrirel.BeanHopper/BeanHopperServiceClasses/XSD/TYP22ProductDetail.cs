using System;

using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.BeanHopper.ITSO;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.Records;

namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD {
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute()]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	[System.Runtime.Serialization.DataContractAttribute(Name="TYP22ProductDetail", Namespace="")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	public class TYP22ProductDetail: ProductDetail {
		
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
		
		public TYP22ProductDetail() {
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
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<System.DateTime> PassExpiry {
			get {
				return this.passExpiryField;
			}
			set {
				this.passExpiryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<System.DateTime> CurrentPassExpiry {
			get {
				return this.currentPassExpiryField;
			}
			set {
				this.currentPassExpiryField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<System.DateTime> ValidityStart {
			get {
				return this.validityStartField;
			}
			set {
				this.validityStartField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public BankDetails BankDetails {
			get {
				return this.bankDetailsField;
			}
			set {
				this.bankDetailsField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<byte> PassDuration {
			get {
				return this.passDurationField;
			}
			set {
				this.passDurationField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public System.Nullable<System.DateTime> IssueDate {
			get {
				return this.issueDateField;
			}
			set {
				this.issueDateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "1")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte RemoveDate {
			get {
				return this.removeDateField;
			}
			set {
				this.removeDateField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public uint AmountPaid {
			get {
				return this.amountPaidField;
			}
			set {
				this.amountPaidField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte AmountPaidMethodOfPayment {
			get {
				return this.amountPaidMethodOfPaymentField;
			}
			set {
				this.amountPaidMethodOfPaymentField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort AmountPaidVAT {
			get {
				return this.amountPaidVATField;
			}
			set {
				this.amountPaidVATField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public uint NormalPrice {
			get {
				return this.normalPriceField;
			}
			set {
				this.normalPriceField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort ProductRetailer {
			get {
				return this.productRetailerField;
			}
			set {
				this.productRetailerField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public short NumberRemainingPasses {
			get {
				return this.numberRemainingPassesField;
			}
			set {
				this.numberRemainingPassesField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte PassbackTime {
			get {
				return this.passbackTimeField;
			}
			set {
				this.passbackTimeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool StoredTicketsEnabled {
			get {
				return this.storedTicketsEnabledField;
			}
			set {
				this.storedTicketsEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool AutoRenewEnabled {
			get {
				return this.autoRenewEnabledField;
			}
			set {
				this.autoRenewEnabledField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte AutoRenewQuantity {
			get {
				return this.autoRenewQuantityField;
			}
			set {
				this.autoRenewQuantityField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte ClassCode {
			get {
				return this.classCodeField;
			}
			set {
				this.classCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte ValidityCode {
			get {
				return this.validityCodeField;
			}
			set {
				this.validityCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte PromotionCode {
			get {
				return this.promotionCodeField;
			}
			set {
				this.promotionCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "1")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte PartySizeAdult {
			get {
				return this.partySizeAdultField;
			}
			set {
				this.partySizeAdultField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte PartySizeChild {
			get {
				return this.partySizeChildField;
			}
			set {
				this.partySizeChildField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "0")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte PartySizeConcession {
			get {
				return this.partySizeConcessionField;
			}
			set {
				this.partySizeConcessionField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort CPICC {
			get {
				return this.cPICCField;
			}
			set {
				this.cPICCField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(byte), "255")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte ValidOnDayCode {
			get {
				return this.validOnDayCodeField;
			}
			set {
				this.validOnDayCodeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(typeof(ushort), "1439")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public ushort ExpiryTime {
			get {
				return this.expiryTimeField;
			}
			set {
				this.expiryTimeField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool Transferable {
			get {
				return this.transferableField;
			}
			set {
				this.transferableField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool PrintTicket {
			get {
				return this.printTicketField;
			}
			set {
				this.printTicketField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool PrintReceipt {
			get {
				return this.printReceiptField;
			}
			set {
				this.printReceiptField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool OffPeakOnly {
			get {
				return this.offPeakOnlyField;
			}
			set {
				this.offPeakOnlyField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidAMWeekdays {
			get {
				return this.validAMWeekdaysField;
			}
			set {
				this.validAMWeekdaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidPMWeekdays {
			get {
				return this.validPMWeekdaysField;
			}
			set {
				this.validPMWeekdaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidAMSaturdays {
			get {
				return this.validAMSaturdaysField;
			}
			set {
				this.validAMSaturdaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidPMSaturdays {
			get {
				return this.validPMSaturdaysField;
			}
			set {
				this.validPMSaturdaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidAMSundays {
			get {
				return this.validAMSundaysField;
			}
			set {
				this.validAMSundaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidPMSundays {
			get {
				return this.validPMSundaysField;
			}
			set {
				this.validPMSundaysField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		[System.ComponentModel.DefaultValueAttribute(true)]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public bool ValidPublicHoliday {
			get {
				return this.validPublicHolidayField;
			}
			set {
				this.validPublicHolidayField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] ValidFrom {
			get {
				return this.validFromField;
			}
			set {
				this.validFromField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] ValidTo {
			get {
				return this.validToField;
			}
			set {
				this.validToField = value;
			}
		}
		
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
		[System.Runtime.Serialization.DataMemberAttribute()]
		public byte[] RouteCode {
			get {
				return this.routeCodeField;
			}
			set {
				this.routeCodeField = value;
			}
		}

		public IPETYP22 ToIPE(OID16 oid) {
			IPETYP22 ipe = new IPETYP22() { IPEFormatRevision = 1 };

			if (IPEFormatRevision > 0) {
				ipe.IPEFormatRevision = IPEFormatRevision;
			}

			PopulateIPE(ipe, oid);

			return ipe;
		}

		public void PopulateIPE(IPETYP22 ipe, OID16 oid = null) {
			if (oid == null && ipe.SourceDirectoryEntry != null) {
				oid = new OID16() { Value = ipe.SourceDirectoryEntry.OID };
			}

			IPETYP22.IPE22BitMap ipe22Bitmap = new IPETYP22.IPE22BitMap(ipe.IPEBitMap, ipe.IPEFormatRevision);

			if (RouteCode != null && RouteCode.Length > 0) {
				ipe.IPEFormatRevision = 2;
				ipe22Bitmap.IPEFormatRevision = 2;

				byte[] val = RouteCode.PadArray(5, '\0', true);

				if (ipe.RouteCode == null || ByteArrayHelper.Compare(ipe.RouteCode, val) != 0) {
					ipe.RouteCode = val;
					ipe22Bitmap.RouteCodePresent = true;
					ipe.Modified = true;
				}
			}

			if (ipe.SourceDirectoryEntry != null) {
				if (IIN.HasValue) {
					if (IIN.Value != ipe.SourceDirectoryEntry.Shell.IIN) {
						ipe.SourceDirectoryEntry.IINL = true;
						ipe.Modified = true;
					}
				}
			}

			if (IIN.HasValue && (!ipe22Bitmap.IINPresent || ipe.IIN != IIN.Value)) {
				ipe22Bitmap.IINPresent = true;
				ipe.IPEBitMap = ipe22Bitmap.Value;
				ipe.IIN = IIN.Value;
				ipe.Modified = true;
			}
			else if (!IIN.HasValue && ipe22Bitmap.IINPresent) {
				ipe22Bitmap.IINPresent = false;
				ipe.IPEBitMap = ipe22Bitmap.Value;
				ipe.Modified = true;
			}

			if (ipe.IssueDate != IssueDate.DateTimeToITSODate()) {
				ipe.IssueDate = IssueDate.DateTimeToITSODate();
				ipe.Modified = true;
			}

			if (ipe.ExpiryTime != ExpiryTime) {
				ipe.ExpiryTime = ExpiryTime;
				ipe.Modified = true;
			}

			if (ipe.RemoveDate != RemoveDate) {
				ipe.RemoveDate = RemoveDate;
				ipe.Modified = true;
			}

			ushort val2 = 0;

			if (ProductRetailer != 0) {
				val2 = ProductRetailer;
			}
			else if (oid != null) {
				val2 = oid.Value;
			}

			if (ipe.ProductRetailer == null || ipe.ProductRetailer.Value != val2) {
				ipe.ProductRetailer = new OID16() { Value = val2, Use = OID16.Usage.NonContractual };
				ipe.Modified = true;
			}

			if (ipe.AutoRenewQuantity1 != AutoRenewQuantity) {
				ipe.AutoRenewQuantity1 = AutoRenewQuantity;
				ipe.Modified = true;
			}

			if (PassDuration.HasValue) {
				if (ipe.PassDuration != PassDuration.Value || !ipe22Bitmap.PassDurationPresent) {
					ipe.PassDuration = PassDuration.Value;
					ipe22Bitmap.PassDurationPresent = true;
					ipe.Modified = true;
				}
			}
			else if (ipe22Bitmap.PassDurationPresent) {
				ipe22Bitmap.PassDurationPresent = false;
				ipe.Modified = true;
			}

			IPETYP22.TYP22Flags ipe22Flags = new IPETYP22.TYP22Flags() {
				OffPeakOnly = OffPeakOnly,
				PrintReceipt = PrintReceipt,
				PrintTicket = PrintTicket,
				Transferable = Transferable,
				ValidAMSaturdays = ValidAMSaturdays,
				ValidAMSundays = ValidAMSundays,
				ValidAMWeekdays = ValidAMWeekdays,
				ValidPMSaturdays = ValidPMSaturdays,
				ValidPMSundays = ValidPMSundays,
				ValidPMWeekdays = ValidPMWeekdays,
				ValidPublicHoliday = ValidPublicHoliday
			};

			if (ipe.TYPFlags == null || ipe.TYPFlags.Value != ipe22Flags.Value) {
				ipe.TYPFlags = ipe22Flags;
				ipe.Modified = true;
			}

			if (ipe.AmountPaid != AmountPaid) {
				ipe.AmountPaid = AmountPaid;
				ipe.Modified = true;

				if (AmountPaid > ushort.MaxValue && ipe.IPEFormatRevision < 2) {
					ipe.IPEFormatRevision = 2;
				}
			}

			if (ipe.AmountPaidVATSalesTax != AmountPaidVAT) {
				ipe.AmountPaidVATSalesTax = AmountPaidVAT;
				ipe.Modified = true;

				if (AmountPaidVAT > ushort.MaxValue && ipe.IPEFormatRevision < 2) {
					ipe.IPEFormatRevision = 2;
				}
			}

			if (ipe.AmountPaidMethodOfPayment != AmountPaidMethodOfPayment) {
				ipe.AmountPaidMethodOfPayment = AmountPaidMethodOfPayment;
				ipe.Modified = true;
			}

			if (ipe.CPICC != CPICC) {
				ipe.CPICC = CPICC;
				ipe22Bitmap.CPICCPresent = CPICC != 0;
				ipe.Modified = true;
			}

			if (ipe.ClassCode != ClassCode) {
				ipe.ClassCode = ClassCode;
				ipe.Modified = true;
			}

			if (ipe.PartySizeAdult != PartySizeAdult) {
				ipe.PartySizeAdult = PartySizeAdult;
				ipe.Modified = true;
			}

			if (ipe.PartySizeChild != PartySizeChild) {
				ipe.PartySizeChild = PartySizeChild;
				ipe.Modified = true;
			}

			if (ipe.PartySizeConcession != PartySizeConcession) {
				ipe.PartySizeConcession = PartySizeConcession;
				ipe.Modified = true;
			}

			if (ipe.ValidityCode != ValidityCode) {
				ipe.ValidityCode = ValidityCode;
				ipe.Modified = true;
			}

			if (ipe.PassbackTime != PassbackTime) {
				ipe.PassbackTime = PassbackTime;
				ipe.Modified = true;
			}

			if (ipe.PromotionCode != PromotionCode) {
				ipe.PromotionCode = PromotionCode;
				ipe.Modified = true;
			}

			if (ValidityStart.HasValue) {
				if (ipe.ValidityStartDTS != ValidityStart.Value.DateTimeToDTS()) {
					ipe.ValidityStartDTS = ValidityStart.Value.DateTimeToDTS();
					ipe.Modified = true;
				}
			}

			if (ipe.ValidOnDayCode != ValidOnDayCode) {
				ipe.ValidOnDayCode = ValidOnDayCode;
				ipe.Modified = true;
			}

			if (ValidFrom != null) {
				if (ipe.ValidAtOrFrom == null || ByteArrayHelper.Compare(ipe.ValidAtOrFrom.ToByteArray(), ValidFrom) != 0) {
					ipe.ValidAtOrFrom = ITSO.LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, ValidFrom);
					ipe.Modified = true;

					ipe22Bitmap.ValidAtOrFromPresent = true;
					ipe.IPEBitMap = ipe22Bitmap.Value;
				}
			}
			else if (ipe.ValidAtOrFrom != null) {
				ipe.ValidAtOrFrom = null;
				ipe.Modified = true;

				ipe22Bitmap.ValidAtOrFromPresent = false;
			}

			if (ValidTo != null) {
				if (ipe.ValidTo == null || ByteArrayHelper.Compare(ipe.ValidTo.ToByteArray(), ValidTo) != 0) {
					ipe.ValidTo = ITSO.LocationDefinitions.LocationDefinition.ReadLocationDefinition(1, ValidTo);
					ipe.Modified = true;

					ipe22Bitmap.ValidToPresent = true;
					ipe.IPEBitMap = ipe22Bitmap.Value;
				}
			}
			else if (ipe.ValidTo != null) {
				ipe.ValidTo = null;
				ipe.Modified = true;

				ipe22Bitmap.ValidToPresent = false;
			}

			if (ipe.IPEBitMap != ipe22Bitmap.Value) {
				ipe.IPEBitMap = ipe22Bitmap.Value;
				ipe.Modified = true;
			}

			IPETYP22.TYP22ValueFlags ipe22ValueFlags = new IPETYP22.TYP22ValueFlags() {
				AutoRenewEnabled = AutoRenewEnabled,
				StoredTickesEnabled = StoredTicketsEnabled
			};

			IPETYP22.TYP22ValueGroupData valueData = ipe.CreateNextValueGroupData();

			if (valueData.NumberRemainingPasses != NumberRemainingPasses) {
				valueData.NumberRemainingPasses = (byte)NumberRemainingPasses;
				valueData.Modified = true;
			}

			if (valueData.TYP22ValueFlags == null || valueData.TYP22ValueFlags.Value != ipe22ValueFlags.Value) {
				valueData.Modified |= valueData.TYP22ValueFlags != null || ipe22ValueFlags.Value != 0;
				valueData.TYP22ValueFlags = ipe22ValueFlags;
			}

			if (valueData.ExpiryDateSP != PassExpiry.DateTimeToITSODate()) {
				valueData.ExpiryDateSP = PassExpiry.DateTimeToITSODate();
				valueData.Modified = true;
			}

			if (valueData.ExpiryDateCurrent != CurrentPassExpiry.DateTimeToITSODate()) {
				valueData.ExpiryDateCurrent = CurrentPassExpiry.DateTimeToITSODate();
				valueData.Modified = true;
			}

			if (!valueData.Modified) {
				ipe.ValueGroupDataFile.NextValueGroupData = null;
			}
		}

		public static TYP22ProductDetail FromIPE(IPETYP22 typ22ipe) {
			TYP22ProductDetail product = new TYP22ProductDetail();
			IPETYP22.IPE22BitMap ipe22Bitmap = new IPETYP22.IPE22BitMap(typ22ipe.IPEBitMap, typ22ipe.IPEFormatRevision);
			IPETYP22.TYP22ValueGroupData ipeValueData = typ22ipe.GetCurrentValueGroupData() as IPETYP22.TYP22ValueGroupData;

			if (ipe22Bitmap.IINPresent) {
				product.IIN = typ22ipe.IIN;
			}

			product.ExpiryTime = typ22ipe.ExpiryTime;
			product.ExpiryDate = typ22ipe.SourceDirectoryEntry.ExpiryDate;
			product.IPEFormatRevision = typ22ipe.IPEFormatRevision;
			product.ProductRetailer = (ushort)typ22ipe.ProductRetailer.Value;
			product.RemoveDate = typ22ipe.RemoveDate;
			product.PassbackTime = typ22ipe.PassbackTime;
			product.AmountPaid = typ22ipe.AmountPaid;
			product.AmountPaidMethodOfPayment = typ22ipe.AmountPaidMethodOfPayment;
			product.AmountPaidVAT = typ22ipe.AmountPaidVATSalesTax;
			product.AutoRenewQuantity = typ22ipe.AutoRenewQuantity1;

			if (ipe22Bitmap.PassDurationPresent) {
				product.PassDuration = typ22ipe.PassDuration;
			}

			product.ValidityStart = typ22ipe.ValidityStartDTS.DTSToDateTime();
			product.CPICC = typ22ipe.CPICC;
			product.ClassCode = typ22ipe.ClassCode;
			product.PromotionCode = typ22ipe.PromotionCode;
			product.PartySizeAdult = typ22ipe.PartySizeAdult;
			product.PartySizeChild = typ22ipe.PartySizeChild;
			product.PartySizeConcession = typ22ipe.PartySizeConcession;
			product.ValidityCode = typ22ipe.ValidityCode;
			product.ValidOnDayCode = typ22ipe.ValidOnDayCode;
			product.RouteCode = typ22ipe.RouteCode;
			product.IssueDate = typ22ipe.IssueDate.ITSODateToDateTime();
			product.Transferable = typ22ipe.TYPFlags.Transferable;
			product.OffPeakOnly = typ22ipe.TYPFlags.OffPeakOnly;
			product.PrintTicket = typ22ipe.TYPFlags.PrintTicket;
			product.PrintReceipt = typ22ipe.TYPFlags.PrintReceipt;
			product.ValidAMSaturdays = typ22ipe.TYPFlags.ValidAMSaturdays;
			product.ValidAMSundays = typ22ipe.TYPFlags.ValidAMSundays;
			product.ValidAMWeekdays = typ22ipe.TYPFlags.ValidAMWeekdays;
			product.ValidPMSaturdays = typ22ipe.TYPFlags.ValidPMSaturdays;
			product.ValidPMSundays = typ22ipe.TYPFlags.ValidPMSundays;
			product.ValidPMWeekdays = typ22ipe.TYPFlags.ValidPMWeekdays;
			product.ValidPublicHoliday = typ22ipe.TYPFlags.ValidPublicHoliday;

			if (ipeValueData != null) {
				product.AutoRenewEnabled = ipeValueData.TYP22ValueFlags.AutoRenewEnabled;
				product.NumberRemainingPasses = ipeValueData.NumberRemainingPasses;
				product.StoredTicketsEnabled = ipeValueData.TYP22ValueFlags.StoredTickesEnabled;
				product.PassExpiry = ipeValueData.ExpiryDateSP.ITSODateToDateTime();
				product.CurrentPassExpiry = ipeValueData.ExpiryDateCurrent.ITSODateToDateTime();
			}

			if (ipe22Bitmap.ValidAtOrFromPresent) {
				product.ValidFrom = typ22ipe.ValidAtOrFrom.ToByteArray();
			}

			if (ipe22Bitmap.ValidToPresent) {
				product.ValidTo = typ22ipe.ValidTo.ToByteArray();
			}

			return product;
		}
	}
}
