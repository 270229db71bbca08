/*
 * Converts one kind of IPE between its packed bit layout and typed properties, and manages the
 * value group records kept with it. LoadIPESpecificData reads fixed-width fields, then uses
 * IPE23BitMapFlags, built from the base IPEBitMap and IPEFormatRevision, to decide which optional
 * blocks follow. GetIPESpecificData writes the same fields in the same order, so a change to one
 * must be mirrored in the other. The format revision sets both the bitmap's bit assignments and
 * the width of AmountPaid. Value group records come either from LoadVGSpecificData, which must
 * follow LoadIPESpecificData, or from CreateNextValueGroupData, which chains a new record onto an
 * existing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selleno.Velrirel.Core.Helpers;
using System.Xml.Serialization;


using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.Core.Attributes;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs {
    [Serializable]
    public class IPETYP23 : IPETYP {

        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(IPETYP23));

        /// <summary>
        /// A cached copy of the values that were loaded for this IPE.
        /// </summary>
        private IPETYP23 _loadedIPEValues;

        public override byte BlockSize {
            get { return 4; }
        }

        #region ITSO public properties
        /// <summary>
        /// Product Retailer OID
        /// </summary>
        public OID16 ProductRetailer { get; set; }

        /// <summary>
        /// Packed as one byte through TYP23Flags.Value, and must be non-null when
        /// GetIPESpecificData runs.
        /// </summary>
        public TYP23Flags TYPFlags { get; set; }

        /// <summary>
        /// Occupies 6 bits in the packed layout, after 2 filler bits.
        /// </summary>
        public byte PassbackTime { get; set; }

        /// <summary>
        /// Occupies 14 bits in the packed layout, after 2 filler bits.
        /// </summary>
        [ITSODateFormat]
        public ushort IssueDate { get; set; }

        /// <summary>
        /// Occupies 5 bits, and together with the 11-bit ExpiryTime fills two bytes.
        /// </summary>
        public byte ValidityCode { get; set; }

        public ushort ExpiryTime { get; set; }

        /// <summary>
        /// Occupies 3 bits, after 5 filler bits.
        /// </summary>
        public byte ClassCode { get; set; }

        public byte PartySizeAdult { get; set; }

        public byte PartySizeChild { get; set; }

        public byte PartySizeConcession { get; set; }

        /// <summary>
        /// Occupies 4 bits, after 4 filler bits.
        /// </summary>
        public byte AmountPaidCurrencyCode { get; set; }

        /// <summary>
        /// Stored in 16 bits when IPEFormatRevision is below 2 and in 32 bits from revision 2, so
        /// the revision decides where every later field starts.
        /// </summary>
        public uint AmountPaid { get; set; }

        public byte AmountPaidMethodOfPayment { get; set; }

        /// <summary>
        /// Occupies 12 bits, following the 4-bit method of payment.
        /// </summary>
        public UInt16 AmountPaidVATSalesTax { get; set; }

        public UInt32 PhotocardNumber { get; set; }

        public byte PromotionCode { get; set; }

        public UInt16 CPICC { get; set; }

        /// <summary>
        /// This and the next four values are only read and written when the bitmap's ModeEtcPresent
        /// flag is set; the mode and both currency codes are 4 bits wide.
        /// </summary>
        public byte TYP23Mode { get; set; }

        public byte MaxTransfers { get; set; }

        public byte TimeLimit { get; set; }

        public UInt16 ValueOfRideOrJourney { get; set; }

        public byte ValueOfRideOrJourneyCurrencyCode { get; set; }

        /// <summary>
        /// Read and written only when the bitmap reports origin present; a null value is replaced
        /// with LocationDefinition.Null on write.
        /// </summary>
        public Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions.LocationDefinition Origin { get; set; }

        public Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions.LocationDefinition Destination { get; set; }

        /// <summary>
        /// Serialised to XML as hex text; in the packed layout it is exactly 5 bytes and only
        /// carried when RouteCodePresent, which revision 1 never reports.
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] RouteCode { get; set; }
        #endregion

        #region IPE BitMap helper class
        /// <summary>
        /// Decodes and encodes the IPE bitmap byte, whose bit assignments depend on FormatRevision:
        /// revision 1 gives destination 0x02 and origin 0x04 separate bits and has no route code
        /// bit, while any other revision puts RFU1 at 0x04, RFU2 at 0x10, adds RFU3 at 0x20, and
        /// lets the single bit 0x02 stand for destination, origin and route code together.
        /// </summary>
        public class IPE23BitMapFlags {
            public IPE23BitMapFlags() {
                //When creating default flags the default is FormatRev 1
                FormatRevision = 1;
            }

            public IPE23BitMapFlags(byte formatRevision) {
                this.FormatRevision = formatRevision;
            }

            /// <summary>
            /// FormatRevision is set before Value because the Value setter picks its bit mapping
            /// from the revision; reversed, the byte would be decoded with the default revision 0,
            /// which is the shared-bit mapping.
            /// </summary>
            public IPE23BitMapFlags(byte value, byte formatRevision) {
                this.FormatRevision = formatRevision;
                this.Value = value;
            }

            /// <summary>
            /// The format revision denotes the IPETYP23 BitMap revision, the iPETYP23 BitMap bahaviour changes slightly with revision
            /// </summary>
            public byte FormatRevision { get; set; }

            /// <summary>
            /// Set if the IIN flag is present
            /// </summary>
            public bool IINPresent { get; set; }

            /// <summary>
            /// Set if the destination location definition field is present
            /// For format revisions other than 1 this flag is shared with
            /// OriginPresent and RouteCodePresent.
            /// </summary>
            public bool DestinationPresent { 
                get { return destinationPresent; }
                set { 
                    destinationPresent = value;
                    // Outside revision 1 the three location flags are kept equal by writing the
                    // backing fields directly, so setting any one of them sets the other two.
                    if (this.FormatRevision != 1) {
                        this.originPresent = value;
                        this.routeCodePresent = value;
                    }
                }
            }

            /// <summary>
            /// Set if the Origin location definition field is present
            /// </summary>
            public bool OriginPresent {
                get { return originPresent; }
                set {
                    originPresent = value;
                    // Same coupling as DestinationPresent: outside revision 1, origin, destination
                    // and route code move together.
                    if (this.FormatRevision != 1) {
                        this.routeCodePresent = value;
                        this.destinationPresent = value;
                    }
                }
            }

            public bool RFU1 { get; set; }

            public bool RFU2 { get; set; }

            /// <summary>
            /// Only encoded outside revision 1, at bit 0x20; in revision 1 that bit belongs to RFU2
            /// and RFU3 is neither read nor written.
            /// </summary>
            public bool RFU3 { get; set; }

            /// <summary>
            /// Bit 0x08 in every revision; when set, the 48-bit mode, transfer, time-limit and
            /// ride-value block is read and written.
            /// </summary>
            public bool ModeEtcPresent { get; set; }

            /// <summary>
            /// Set if the RouteCode field is present denotes a fixed length of 40 bits
            /// Note The bitFlag mapping for RouteCodePresent and OriginPresent and DestinationPresent isnt the same
            /// in decimal!!!.. thanks ITSO !!
            /// </summary>
            public bool RouteCodePresent { 
                // Revision 1 has no route code bit, so this reads false there whatever was stored.
                // Other revisions share bit 0x02, so a revision 0 bitmap of 0x02 gives destination,
                // origin and route code present.
                get { return FormatRevision == 1 ? false : this.routeCodePresent; } 
                set {
                    this.routeCodePresent = value;
                    if (this.FormatRevision != 1) {
                        this.originPresent = value;
                        this.destinationPresent = value;
                    }
                }
            }

            public byte Value {
                get {
                    byte flag;
                    // Worked example for revision 1: IIN, origin and mode set give 1 + 4 + 8 =
                    // 0x0D.
                    if (this.FormatRevision == 1) {
                        flag = (byte)
                            ((IINPresent ? 1 : 0) +
                             (DestinationPresent ? 2 : 0) +
                             (OriginPresent ? 4 : 0) +
                             (ModeEtcPresent ? 8 : 0) +
                             (RFU1 ? 16 : 0) +
                             (RFU2 ? 32 : 0)
                            );
                    }
                    else {
                        // Bit 0x02 is set if any location flag is set; for example IIN, route code
                        // and mode give 1 + 2 + 8 = 0x0B.
                        flag = (byte)
                           ((IINPresent ? 1 : 0) +
                             (DestinationPresent || OriginPresent || RouteCodePresent ? 2 : 0) +
                             (ModeEtcPresent ? 8 : 0) +
                             (RFU1 ? 4 : 0) +
                             (RFU2 ? 16 : 0) +
                             (RFU3 ? 32 : 0)
                            );                        
                    }

                    return flag;
                }
                set {
                    // Bits 0x40 and 0x80 are not decoded in either mapping, so they are lost on a
                    // round trip through Value.
                    if(this.FormatRevision == 1) {
                        IINPresent = (value & 0x1) != 0x0 ? true : false;
                        DestinationPresent = (value & 0x2) != 0x0 ? true : false; 
                        OriginPresent = (value & 0x4) != 0x0 ? true : false; 
                        ModeEtcPresent = (value & 0x8) != 0x0 ? true : false; 
                        RFU1 = (value & 0x10) != 0x0 ? true : false; 
                        RFU2 = (value & 0x20) != 0x0 ? true : false;
                    }
                    else {
                        // Bit 0x02 is copied into all three location flags, and because each
                        // setter also couples the others they end up equal.
                        IINPresent = (value & 0x1) != 0x0 ? true : false;
                        DestinationPresent = (value & 0x2) != 0x0 ? true : false;
                        OriginPresent = (value & 0x2) != 0x0 ? true : false;
                        RouteCodePresent = (value & 0x2) != 0x0 ? true : false;
                        ModeEtcPresent = (value & 0x8) != 0x0 ? true : false;
                        RFU1 = (value & 0x4) != 0x0 ? true : false; 
                        RFU2 = (value & 0x10) != 0x0 ? true : false; 
                        RFU3 = (value & 0x20) != 0x0 ? true : false;      
                    }
                }
            }

            /// <summary>
            /// Backing fields let the coupled setters change each other's state without calling
            /// back into the properties.
            /// </summary>
            private bool destinationPresent;
            private bool originPresent;
            private bool routeCodePresent;
        }


        /// <summary>
        /// Maps the TYP23 flag byte: UsedChecked is bit 0x01, PrintTicket 0x20 and PrintReceipt
        /// 0x40; other bits are dropped when decoding, so they do not survive a read and write.
        /// </summary>
        public class TYP23Flags {
            public bool UsedChecked { get; set; }
            public bool PrintTicket { get; set; }
            public bool PrintReceipt { get; set; }

            /// <summary>
            /// A new flag set prints both ticket and receipt, so Value reads 0x20 + 0x40 = 0x60.
            /// </summary>
            public TYP23Flags() {
                this.PrintTicket = true;
                this.PrintReceipt = true;
                this.UsedChecked = false;
            }

            public TYP23Flags(byte value) {
                this.Value = value;
            }

            public byte Value { 
                get {
                    return (byte) (
                        (UsedChecked ? 0x01 : 0x00) +
                        (PrintTicket ? 0x20 : 0x00) +
                        (PrintReceipt ? 0x40 : 0x00) 
                        );
                } 
                set {
                    UsedChecked = (value & 0x01) == 0x0 ? false : true;
                    PrintTicket = (value & 0x20) == 0x0 ? false : true;
                    PrintReceipt = (value & 0x40) == 0x0 ? false : true;
                }
            }

        }
        #endregion

        #region Value group data based properties
        /// <summary>
        /// Builds the first value group file for this IPE with two records, only the first stamped
        /// with the current time, and copies the header key fields from the IPE; if a file already
        /// exists it throws NotSupportedException instead.
        /// </summary>
        private TYP23ValueGroupFile CreateValueGroupDataFile() {
            if (this.ValueGroupDataFile != null) {
                throw new NotSupportedException("The ValueGroupDataFaile has already been created for this IPE");
            }

            // This count also drives how many presence bits are added below, at most five.
            int totalValueGroupDatas = 2;
            this.ValueGroupDataFile = new TYP23ValueGroupFile() {
                IPE = this,
                ValueGroupDatas = new TYP23ValueGroupData[totalValueGroupDatas]
            };

            for (int i = 0; i < totalValueGroupDatas; i++) {
                TYP23ValueGroupData vgd = new TYP23ValueGroupData();
                if (i == 0) {
                    vgd.DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now);
                }

                ValueGroupDataFile.ValueGroupDatas[i] = vgd;
            }

            // Mirror the IPE header data into the ValueGroupDataFile
            ValueGroupDataFile.INP = INP;
            ValueGroupDataFile.ISAMID = ISAMID;
            ValueGroupDataFile.ISAMS = ISAMS;
            ValueGroupDataFile.KID = KID;
            

            // Set the bitmap to indicate IPE data present and value group data 'x' present.
            if (totalValueGroupDatas > 0) {
                // Each record adds the next lower bit, starting at 0x20; with two records this
                // adds 0x20 and 0x10, 0x30 in all, and the later checks are skipped. The bits are
                // added to the file's current VGBitMap rather than assigned.
                ValueGroupDataFile.VGBitMap += 0x20;
                totalValueGroupDatas--;
            }
            if (totalValueGroupDatas > 0) {
                ValueGroupDataFile.VGBitMap += 0x10;
                totalValueGroupDatas--;
            }
            if (totalValueGroupDatas > 0) {
                ValueGroupDataFile.VGBitMap += 0x08;
                totalValueGroupDatas--;
            }
            if (totalValueGroupDatas > 0) {
                ValueGroupDataFile.VGBitMap += 0x04;
                totalValueGroupDatas--;
            }
            if (totalValueGroupDatas > 0) {
                ValueGroupDataFile.VGBitMap += 0x02;
                totalValueGroupDatas--;
            }


            return (TYP23ValueGroupFile)this.ValueGroupDataFile;
        }

        /// <summary>
        /// When we create an IPE, typically we also add a value group datafile. If this already exists, we need to create 
        /// the recently created value group data and pop it at the ptr to next in the existing one. With the 
        /// exception of the DateTimeStamp which gets initialized, Everything else is deep cloned from the current
        /// temporarily highest node.
        /// </summary>
        public TYP23ValueGroupData CreateNextValueGroupData() {

            // Set flag if vgd file still to be created
            bool vgdFileFirstCreation = false;
            // The first-creation case is recorded before the file is created, because afterwards
            // ValueGroupDataFile is no longer null and the case could not be told apart.
            if (this.ValueGroupDataFile == null) {
                vgdFileFirstCreation = true;
            }

            // See if a value group data file exists
            if (this.ValueGroupDataFile == null) {
                // On first creation the new file already holds two fresh records, and the record
                // returned below starts blank rather than as a clone.
                this.CreateValueGroupDataFile();
            }
            if (this.ValueGroupDataFile == null) {
                throw new Exception("Failed to create a value group data file");
            }

            // The first element of the sorted list is the record continued from; its choice
            // depends on the order GetSortedValueGroupData returns.
            List<IPEValueGroupData> valueGroupDatas = this.ValueGroupDataFile.GetSortedValueGroupData();
            IPEValueGroupData maxTSNValueGroupData = valueGroupDatas.FirstOrDefault();

            TYP23ValueGroupData newValueGroupData = null;
            if (maxTSNValueGroupData != null && !vgdFileFirstCreation) {
                newValueGroupData = ((TYP23ValueGroupData)maxTSNValueGroupData).Clone();
                // The sequence number wraps in 12 bits: 0x0FFE gives 0x0FFF, and 0x0FFF + 1 =
                // 0x1000 masked with 0x0FFF gives 0.
                newValueGroupData.TransactionSequenceNumber = (UInt16) ((maxTSNValueGroupData.TransactionSequenceNumber + 1) & 0x0FFF);
                // Overwrites the back link the shallow clone copied from its source, so the chain
                // points at the record it was cloned from.
                newValueGroupData.PreviousValueGroupData = maxTSNValueGroupData;
            }
            else {
                newValueGroupData = new TYP23ValueGroupData();
            }
            
            newValueGroupData.ValueGroupFile = ValueGroupDataFile;
            // Every new record gets a fresh timestamp, replacing any cloned one.
            newValueGroupData.DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now);

            // The record is only offered as the file's NextValueGroupData; it is not placed in the
            // ValueGroupDatas array here.
            ValueGroupDataFile.NextValueGroupData = newValueGroupData;
            return newValueGroupData;
        }

        /// <summary>
        /// Holds the TYP23-specific part of one value group record: remaining rides, transfers used
        /// and a flag byte, followed by 16 reserved bits, 40 bits in all.
        /// </summary>
        [Serializable]
        public class TYP23ValueGroupData : IPEValueGroupData {
            public byte CountRemainingRidesJourneys { get; set; }

            public byte CountTransfers { get; set; }

            public TYP23ValueFlags TYP23ValueFlags { get; set; }

            public TYP23ValueGroupData Clone() {
                // MemberwiseClone copies fields shallowly, so the flags object is copied
                // separately to keep the clone's flags independent; other reference members still
                // point at the same objects.
                TYP23ValueGroupData clone = (TYP23ValueGroupData)base.MemberwiseClone();
                clone.TYP23ValueFlags = this.TYP23ValueFlags == null ? null : this.TYP23ValueFlags.Clone();
                return clone;
            }

            #region PublicImplementedMethodsAnOverrides
            public override void WriteIPEVGData(BitStream bs) {
                bs.Write(CountRemainingRidesJourneys, 0, 8);
                bs.Write(CountTransfers, 0, 8);
                // A missing flags object is written as a zero byte.
                TYP23ValueFlags vals = TYP23ValueFlags ?? new TYP23ValueFlags();
                bs.Write(vals.Value, 0, 8);
                // Sixteen zero bits close the record; ReadIPEVGData reads and discards the same 16
                // bits so the stream stays aligned.
                bs.Write(0UL, 0, 16);
            }

            public override void ReadIPEVGData(BitStream bs) {
                ulong buffer;

                bs.Read(out buffer, 0, 8);
                CountRemainingRidesJourneys = (byte)buffer;

                bs.Read(out buffer, 0, 8);
                CountTransfers = (byte)buffer;

                bs.Read(out buffer, 0, 8);
                TYP23ValueFlags = new TYP23ValueFlags((byte)buffer);

                bs.Read(out buffer, 0, 16);
            }
            #endregion
        }

        /// <summary>
        /// AutoRenewEnabled is bit 0x1 and UsedChecked 0x2; Value is 16 bits wide but
        /// WriteIPEVGData writes only 8 bits of it, which holds both flags.
        /// </summary>
        public class TYP23ValueFlags {
            public bool AutoRenewEnabled { get; set; }
            public bool UsedChecked { get; set; }
        
            public TYP23ValueFlags() {}

            /// <summary>
            /// A member-wise copy is complete here because the type holds only two bools.
            /// </summary>
            public TYP23ValueFlags Clone() {
                return (TYP23ValueFlags)this.MemberwiseClone();
            }

            public TYP23ValueFlags(UInt16 value) {
                LoadFromValue(value);
            }

            public void LoadFromValue(UInt16 value) {
                AutoRenewEnabled =  (value & 0x1) != 0x0 ? true : false;
                UsedChecked = (value & 0x2) != 0x0 ? true : false;
            }

            public UInt16 Value {
                get {
                    return (UInt16)(
                        (AutoRenewEnabled ? 0x1 : 0x0) +
                        (UsedChecked ? 0x2 : 0x0)
                        );
                }
            }
        }


        #endregion

        #region Public Methods
        /// <summary>
        /// Requires the source directory entry to be TYP 23 and non-null data, then reads fields at
        /// fixed bit widths in the order GetIPESpecificData writes them. Afterwards a shallow
        /// member-wise copy is stored in _loadedIPEValues; reference values such as TYPFlags and
        /// the RouteCode array are shared with that copy, so changing them in place also changes
        /// it.
        /// </summary>
        public override void LoadIPESpecificData(byte[] ipeData) {

            if(this.SourceDirectoryEntry.TYP != 23) {
                throw new Exception("Attempt to create an IPETYP23 object for a DirectoryEntry other than TYP23");
            }

            if(ipeData == null) {
                throw new Exception("Attempt to create an IPETYP23 without any IPE data file");
            }

            using (BitStream bs = new BitStream(ipeData)) {                
                bs.Position = 0;
                ulong tmpData;
                bs.Read(out tmpData, 0, 8);  // RemoveDate
                this.RemoveDate = (byte)tmpData;

                bs.Read(out tmpData, 0, 16);
                this.ProductRetailer = new OID16() { Value = (UInt16) tmpData };

                bs.Read(out tmpData, 0, 8); // TYP23Flags
                this.TYPFlags = new TYP23Flags((byte)tmpData);

                // Skips the 2 filler bits that GetIPESpecificData writes before the 6-bit passback
                // time.
                bs.Position += 2;  // Filler

                bs.Read(out tmpData, 0, 6); // PassBack Time
                this.PassbackTime = (byte)tmpData;

                bs.Position += 2; // Filler

                bs.Read(out tmpData, 0, 14); // Issue Date
                this.IssueDate = (UInt16)tmpData;

                bs.Read(out tmpData, 0, 5); // Validity
                this.ValidityCode = (byte)tmpData;

                bs.Read(out tmpData, 0, 11); // Expiry Time
                this.ExpiryTime = (UInt16)tmpData;

                bs.Position += 5; // Filler

                bs.Read(out tmpData, 0, 3); // Class code
                this.ClassCode = (byte)tmpData;

                bs.Read(out tmpData, 0, 8); // Party Size Adult
                this.PartySizeAdult = (byte)tmpData;

                bs.Read(out tmpData, 0, 8); // Party Size Child
                this.PartySizeChild = (byte)tmpData;

                bs.Read(out tmpData, 0, 8); // Party concession
                this.PartySizeConcession = (byte)tmpData;

                bs.Position += 4; // Filler

                bs.Read(out tmpData, 0, 4); // AmountPaid Currency Code
                this.AmountPaidCurrencyCode = (byte)tmpData;

                // Uses the same revision test as the writer, so both agree on a 16-bit or 32-bit
                // field.
                bs.Read(out tmpData, 0, this.IPEFormatRevision < 2 ? 16 : 32); // AmountPaid
                this.AmountPaid = (uint)tmpData;

                bs.Read(out tmpData, 0, 4);  // Amount Paid method of payment
                this.AmountPaidMethodOfPayment = (byte)tmpData;

                bs.Read(out tmpData, 0, 12); // Amount paid VAT sales tax
                this.AmountPaidVATSalesTax = (UInt16)tmpData;

                bs.Read(out tmpData, 0, 32); // Photocard number
                this.PhotocardNumber = (UInt32)tmpData;

                bs.Read(out tmpData, 0, 8); // Promotion code
                this.PromotionCode = (byte)tmpData;

                bs.Read(out tmpData, 0, 16); // CPIC
                this.CPICC = (UInt16)tmpData;

                // The fixed part ends here at 200 bits (25 bytes), or 216 bits (27 bytes) with a
                // 32-bit AmountPaid. Optional blocks follow in the order mode data, route code,
                // origin, destination, each only if the bitmap says so.
                IPE23BitMapFlags bitMap = new IPE23BitMapFlags(this.IPEBitMap, this.IPEFormatRevision);
                if (bitMap.ModeEtcPresent) {
                    // The mode block totals 48 bits: 4 filler, 4 mode, 8 max transfers, 8 time
                    // limit, 16 ride value, 4 filler, 4 currency code.
                    bs.Position += 4; // Filler

                    bs.Read(out tmpData, 0, 4); // TYP23 mode
                    this.TYP23Mode = (byte)tmpData;

                    bs.Read(out tmpData, 0, 8); // Max transfers
                    this.MaxTransfers = (byte)tmpData;

                    bs.Read(out tmpData, 0, 8); // TimeLimit
                    this.TimeLimit = (byte)tmpData;

                    bs.Read(out tmpData, 0, 16); // Value of ride or journey
                    this.ValueOfRideOrJourney = (UInt16)tmpData;

                    bs.Position += 4; // Filler

                    bs.Read(out tmpData, 0, 4); // Value Of Ride or journey currency code
                    this.ValueOfRideOrJourneyCurrencyCode = (byte)tmpData;
                }

                // Never true in revision 1; in other revisions it is true whenever origin and
                // destination are, and the route code then comes before both locations.
                if(bitMap.RouteCodePresent) {
                    this.RouteCode = new byte[5];
                    bs.Read(this.RouteCode, 0, 5);
                }

                if (bitMap.OriginPresent) {
                    // The location reader advances the stream itself, so Destination starts where
                    // Origin ends.
                    this.Origin = LocationDefinition.ReadLocationDefinition(1, bs, false);
                }

                if (bitMap.DestinationPresent) {
                    this.Destination = LocationDefinition.ReadLocationDefinition(1, bs, false);
                }
            }
            //Cache a copy of the loaded Values into the _loadedIPEValues member variable
            _loadedIPEValues = (IPETYP23)this.MemberwiseClone();
        }

        /// <summary>
        /// Writes the layout LoadIPESpecificData reads, driven by the current IPEBitMap and
        /// IPEFormatRevision rather than by which properties are set: an Origin whose bit is clear
        /// is not written, and a missing one whose bit is set is filled in. It may replace
        /// RouteCode, Origin and Destination on this object while normalising them.
        /// </summary>
        public override byte[] GetIPESpecificData() {
            using (BitStream bs = new BitStream()) {
                bs.Write((UInt64)RemoveDate, 0, 8);
                // ProductRetailer and TYPFlags are used without a null check, so both must be set
                // first.
                bs.Write((UInt64)this.ProductRetailer.Value, 0, 16);
                bs.Write((UInt64)TYPFlags.Value, 0, 8);

                bs.Write(0UL, 0, 2); // Filler
                bs.Write(((UInt64) PassbackTime), 0, 6);

                bs.Write(0UL, 0, 2); // Filler
                bs.Write((UInt64)IssueDate, 0, 14);

                bs.Write((UInt64)ValidityCode, 0, 5);
                bs.Write((UInt64)ExpiryTime, 0, 11);

                bs.Write(0UL, 0, 5); // Filler
                bs.Write((UInt64)ClassCode, 0, 3);

                bs.Write((UInt64)PartySizeAdult, 0, 8);
                bs.Write((UInt64)PartySizeChild, 0, 8);
                bs.Write((UInt64)PartySizeConcession, 0, 8);
                bs.Write(0UL, 0, 4); // Filler
                
                bs.Write((UInt64)AmountPaidCurrencyCode, 0, 4);
                bs.Write((UInt64)AmountPaid, 0, this.IPEFormatRevision < 2 ? 16 : 32);
                bs.Write((UInt64)AmountPaidMethodOfPayment, 0, 4);
                
                bs.Write((UInt64)AmountPaidVATSalesTax, 0, 12);
                bs.Write((UInt64)PhotocardNumber, 0, 32);
                
                bs.Write((UInt64)PromotionCode, 0, 8);
                bs.Write((UInt64)CPICC, 0, 16);

                IPE23BitMapFlags bitMap = new IPE23BitMapFlags(this.IPEBitMap, this.IPEFormatRevision);
                if (bitMap.ModeEtcPresent) {
                    bs.Write(0UL, 0, 4); // Filler
                    bs.Write((UInt64)TYP23Mode, 0, 4);
                    bs.Write((UInt64)MaxTransfers, 0, 8);
                    bs.Write((UInt64)TimeLimit, 0, 8);
                    bs.Write((UInt64)ValueOfRideOrJourney, 0, 16);
                    bs.Write(0UL, 0, 4); // Filler
                    bs.Write((UInt64)ValueOfRideOrJourneyCurrencyCode, 0, 4);
                }


                if (bitMap.RouteCodePresent) {
                    // The route code is forced to exactly 5 bytes and stored back: null becomes
                    // five zero bytes, {0x01, 0x02, 0x03} becomes {0x01, 0x02, 0x03, 0x00, 0x00},
                    // and a 7-byte array keeps its first five.
                    if (RouteCode == null) {
                        RouteCode = new byte[5];
                    }

                    if (RouteCode.Length < 5) {
                        byte[] tmpRouteCode = new byte[5];
                        Array.Copy(RouteCode, tmpRouteCode, RouteCode.Length);
                        RouteCode = tmpRouteCode;
                    }

                    if (RouteCode.Length > 5) {
                        byte[] tmpRouteCode = new byte[5];
                        Array.Copy(RouteCode, tmpRouteCode, 5);
                        RouteCode = tmpRouteCode;
                    }

                    bs.Write(RouteCode, 0, 5);
                }


                if (bitMap.OriginPresent) {
                    // A missing location is written as the Null LocationDefinition so that the
                    // bitmap and the data stay consistent.
                    if (Origin == null) {
                        Origin = LocationDefinition.Null;
                    }

                    Origin.WriteToBitStream(bs);
                }


                if (bitMap.DestinationPresent) {
                    if (Destination == null) {
                        Destination = LocationDefinition.Null;
                    }

                    Destination.WriteToBitStream(bs);
                }

                return bs.ToByteArray();
            }
        }


        /// <summary>
        /// Provides a mechanism to load the VG specific data for an IPE
        /// </summary>
        /// <param name="data"></param>
        public override void LoadVGSpecificData(byte[] data) {
            // This IPE and the cached _loadedIPEValues each get their own file parsed from the
            // same bytes, so edits to the live records leave the cached ones unchanged;
            // _loadedIPEValues is only set by LoadIPESpecificData, which must therefore run first.
            this.ValueGroupDataFile = new TYP23ValueGroupFile(data, this);
            _loadedIPEValues.ValueGroupDataFile = new TYP23ValueGroupFile(data, _loadedIPEValues);
        }
        #endregion

        /// <summary>
        /// Ties a set of TYP23ValueGroupData records to their parent IPE; the data and stream
        /// constructors set the parent before calling Load, and the two overrides below read and
        /// write only the record payloads.
        /// </summary>
        public class TYP23ValueGroupFile : IPEValueGroupFile {

            public TYP23ValueGroupFile(byte[] data, IPETYP23 parent) {
                this.IPE = parent;
                Load(data);
            }
            
            /// <summary>
            /// Leaves IPE and ValueGroupDatas for the caller to fill, as CreateValueGroupDataFile
            /// does.
            /// </summary>
            public TYP23ValueGroupFile() {
            }

            public TYP23ValueGroupFile(BitStream bs, IPETYP23 parent) {
                this.IPE = parent;
                Load(bs);
            }

            public override void LoadVGSpecificData(byte[] data) {
                using(BitStream bs = new BitStream(data)) {
                    bs.Position = 0;

                    // The existing ValueGroupDatas array sets how many records are read, and each
                    // slot is replaced by a newly read record in stream order.
                    for(int i = 0;i < this.ValueGroupDatas.Length; i++) {
                        this.ValueGroupDatas[i] = new TYP23ValueGroupData();
                        this.ValueGroupDatas[i].ReadFromBitStream(bs);
                    }
                }

            }

            public override byte[] GetVGSpecificData() {
                byte[] outData;
                using (BitStream bs = new BitStream()) {
                    // Records are concatenated in array order with nothing between them, the order
                    // LoadVGSpecificData reads them back in.
                    foreach (IPEValueGroupData vgd in this.ValueGroupDatas) {
                        bs.Write(vgd.ToByteArray());
                    }
                    outData = bs.ToByteArray();
                }
                return outData;
            }
        }
    }
}
