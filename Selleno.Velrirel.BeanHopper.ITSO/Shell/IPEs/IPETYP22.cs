/*
 * Decodes and encodes a type-22 IPE record and its value group file as bit-packed data.
 * LoadIPESpecificData reads a fixed run of fields, then the optional fields that the IPE bitmap
 * and format revision select, and keeps a shallow snapshot of what it loaded. GetIPESpecificData
 * writes the same layout back in the same order, so each field width and each read/write pair must
 * change together. Two nested flag classes turn packed integers into booleans and back. Value
 * group code builds a two-entry file, derives each next entry from the first sorted one, and reads
 * or writes each entry's 40-bit type-specific part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Common.Logging;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs {
    [Serializable]
    public class IPETYP22: IPETYP {
        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(IPETYP22));
        // IPE Bitmap
        public class IPE22BitMap {
            /// <summary>
            /// IPEFormatRevision is set before Value because the Value setter reads the revision to
            /// choose its bit layout.
            /// </summary>
            public IPE22BitMap (byte value, byte ipeFormatRevision) {
                IPEFormatRevision = ipeFormatRevision;
                this.Value = value;
            }
            public byte IPEFormatRevision { get; set; }
            public bool RFU { get; set; }
            public byte Value {
                get {
                    // In revision 1 each bit has its own flag: 1 IIN, 2 ValidAtOrFrom, 4 ValidTo,
                    // 8 PassDuration, 16 CPICC, 32 RFU. For example, 0x1B gives IIN,
                    // ValidAtOrFrom, PassDuration and CPICC, with no ValidTo.
                    if(IPEFormatRevision == 1) {
                        return (byte)((IINPresent ? 1 : 0) + (ValidAtOrFromPresent ? 2 : 0) + (ValidToPresent ? 4 : 0) +
                                      (PassDurationPresent ? 8 : 0) + (CPICCPresent ? 16 : 0) + (RFU ? 32 : 0));
                    } else {
                        // In any other revision, bit 2 stands for ValidAtOrFrom, ValidTo and
                        // RouteCode together, so setting any one of them sets bit 2. Bit 4 is
                        // never produced here.
                        return (byte)((IINPresent ? 1 : 0) + (ValidAtOrFromPresent || ValidToPresent || 
                                      RouteCodePresent ? 2 : 0) + (PassDurationPresent ? 8 : 0) + (CPICCPresent ? 16 : 0) + (RFU ? 32 : 0));
                    }
                }
                // Bits outside 1, 2, 4, 8, 16 and 32 are dropped, so reading Value back can give a
                // smaller byte than the one stored.
                set {
                    if(IPEFormatRevision == 1) {
                        IINPresent = ((value & 1) != 0);
                        ValidAtOrFromPresent = ((value & 2) != 0);
                        ValidToPresent = ((value & 4) != 0);
                        PassDurationPresent = ((value & 8) != 0);
                        CPICCPresent = ((value & 16) != 0);
                        RFU = ((value & 32) != 0);
                        // Revision 1 has no route code bit, so RouteCodePresent is cleared to stop
                        // a value left over from another revision.
                        RouteCodePresent = false;
                    } else {
                        IINPresent = ((value & 1) != 0);
                        ValidAtOrFromPresent = ((value & 2) != 0);
                        // ValidTo and RouteCode take the same bit 2 as ValidAtOrFrom. All three
                        // become true or false together, and the reader treats them as one block.
                        ValidToPresent = ((value & 2) != 0);
                        RouteCodePresent = ((value & 2) != 0);
                        PassDurationPresent = ((value & 8) != 0);
                        CPICCPresent = ((value & 16) != 0);
                        RFU = ((value & 32) != 0);
                    }                        
                }
            }
            public bool RouteCodePresent { get; set; }
            public bool IINPresent { get; set; }
            public bool ValidAtOrFromPresent { get; set; }
            public bool ValidToPresent { get; set; }
            public bool PassDurationPresent { get; set; }
            public bool CPICCPresent { get; set; }
        }
        // TYP22Flags
        public class TYP22Flags {
            /// <summary>
            /// Each flag maps to one bit of the 16-bit value: Transferable 1, PrintTicket 32,
            /// PrintReceipt 64, OffPeakOnly 256, then the day and time flags from 512 up to
            /// PublicHoliday at 32768.
            /// </summary>
            public bool Transferable { get; set; }
            public bool PrintTicket { get; set; }
            public bool PrintReceipt { get; set; }
            public bool OffPeakOnly { get; set; }
            public bool ValidAMWeekdays { get; set; }
            public bool ValidPMWeekdays { get; set; }
            public bool ValidAMSaturdays { get; set; }
            public bool ValidPMSaturdays { get; set; }
            public bool ValidAMSundays { get; set; }
            public bool ValidPMSundays { get; set; }
            public bool ValidPublicHoliday { get; set; }
            /// <summary>
            /// With these defaults Value is 32+64+512+1024+2048+4096+8192+16384+32768 = 65120
            /// (0xFE60). That means printable, valid at every day and time, not transferable and
            /// not off-peak.
            /// </summary>
            public TYP22Flags() {
                this.PrintTicket = true;
                this.PrintReceipt = true;
                this.ValidAMSaturdays = true;
                this.ValidAMSundays = true;
                this.ValidAMWeekdays = true;
                this.ValidPMSaturdays = true;
                this.ValidPMSundays = true;
                this.ValidPMWeekdays = true;
                this.ValidPublicHoliday = true;
            }
            public TYP22Flags(UInt16 value) {
                this.Value = value;
            }
            /// <summary>
            /// Bits 2, 4, 8, 16 and 128 have no property. The setter drops them, and the getter
            /// always writes them as zero.
            /// </summary>
            public UInt16 Value {
                get {
                    return (UInt16)(
                        (Transferable ? 1 : 0) +
                        (PrintTicket ? 32 : 0) +
                        (PrintReceipt ? 64 : 0) +
                        (OffPeakOnly ? 256 : 0) +
                        (ValidAMWeekdays ? 512 : 0) +
                        (ValidPMWeekdays ? 1024 : 0) +
                        (ValidAMSaturdays ? 2048 : 0) +
                        (ValidPMSaturdays ? 4096 : 0) +
                        (ValidAMSundays ? 8192 : 0) +
                        (ValidPMSundays ? 16384 : 0) +
                        (ValidPublicHoliday ? 32768 : 0)
                        );
                }
                set {
                    Transferable = ((value & 1) != 0);
                    PrintTicket = ((value & 32) != 0);
                    PrintReceipt = ((value & 64) != 0);
                    OffPeakOnly = ((value & 256) != 0);
                    ValidAMWeekdays = ((value & 512) != 0);
                    ValidPMWeekdays = ((value & 1024) != 0);
                    ValidAMSaturdays = ((value & 2048) != 0);
                    ValidPMSaturdays = ((value & 4096) != 0);
                    ValidAMSundays = ((value & 8192) != 0);
                    ValidPMSundays = ((value & 16384) != 0);
                    ValidPublicHoliday = ((value & 32768) != 0);
                }
            }

        }

        public override byte BlockSize {
            get { return 4; }
        }

        /// <summary>
        /// The properties below are filled in the same order as the bit fields that
        /// LoadIPESpecificData reads. GetIPESpecificData writes them in that order too.
        /// </summary>
        public OID16 ProductRetailer { get; set; }
        public TYP22Flags TYPFlags { get; set; }
        public byte PassbackTime { get; set; }
        [ITSODateFormat]
        public UInt16 IssueDate { get; set; }
        /// <summary>
        /// Only the low 11 bits are stored on the card. Larger values are cut down to their stored
        /// width by the bit stream write.
        /// </summary>
        public UInt16 ExpiryTime { get; set; }
        public byte AutoRenewQuantity1 { get; set; }
        public byte ClassCode { get; set; }
        public byte ValidityCode { get; set; }
        [DateTimeStampFormat]
        public UInt32 ValidityStartDTS { get; set; }
        public byte PromotionCode { get; set; }
        public byte ValidOnDayCode { get; set; }
        public byte PartySizeAdult { get; set; }
        public byte PartySizeChild { get; set; }
        public byte PartySizeConcession { get; set; }
        public byte AmountPaidCurrencyCode { get; set; }
        /// <summary>
        /// 16 bits wide in format revision 1 and 32 bits in others, so values above 65535 only
        /// survive in later revisions.
        /// </summary>
        public UInt32 AmountPaid { get; set; }
        public byte AmountPaidMethodOfPayment { get; set; }
        public UInt16 AmountPaidVATSalesTax { get; set; }
        public UInt16 CPICC { get; set; }
        public LocationDefinition ValidAtOrFrom { get; set; }
        public LocationDefinition ValidTo { get; set; }
        public byte PassDuration { get; set; }
        [XmlElement(DataType = "hexBinary")]
        public byte[] RouteCode { get; set; }

        #region Private members & backing fields
        /// <summary>
        /// Shallow copy taken at the end of LoadIPESpecificData. Reference-typed properties such as
        /// TYPFlags, the locations and RouteCode are shared with the live object, not copied.
        /// </summary>
        private IPETYP22 _loadedIPEValues;
        #endregion

        /// <summary>
        /// The fixed part uses 192 bits (24 bytes) in revision 1 and 208 bits (26 bytes) otherwise.
        /// The only difference is the width of AmountPaid. The optional fields follow.
        /// </summary>
        public override void LoadIPESpecificData(byte[] ipeData) {
            // The directory entry must already be set and must describe TYP 22 before any data is
            // read.
            if(SourceDirectoryEntry.TYP != 22) {
                throw new Exception("Attempt to create an IPETYP22 object for a DirectoryEntry other than TYP22");
            }
            if(ipeData == null) {
                throw new Exception("Attempt to create an IPETYP22 without any IPE data file");
            }

            using (BitStream bs = new BitStream(ipeData)) {
                bs.Position = 0;
                ulong val;
                // Every Read fills val from the current position and moves the position on, so
                // field order here is the layout itself.
                bs.Read(out val, 0, sizeof(byte) * 8);
                RemoveDate = (byte)val;
                bs.Read(out val, 0, sizeof(UInt16) * 8);
                ProductRetailer = new OID16 { Value = (UInt16)val };
                bs.Read(out val, 0, sizeof(UInt16) * 8);
                TYPFlags = new TYP22Flags((UInt16)val);
                // The two skipped bits must match the two zero bits written after TYPFlags in
                // GetIPESpecificData.
                bs.Position += 2;              // unused bits...
                bs.Read(out val, 0, 6);
                PassbackTime = (byte)val;
                bs.Read(out val, 0, 14);
                IssueDate = (UInt16)val;
                bs.Read(out val, 0, 11);
                ExpiryTime = (UInt16)val;
                bs.Position += 1;              // RFU
                bs.Read(out val, 0, 6);
                AutoRenewQuantity1 = (byte)val;
                bs.Read(out val, 0, 3);
                ClassCode = (byte)val;
                bs.Read(out val, 0, 5);
                ValidityCode = (byte)val;
                bs.Read(out val, 0, 24);
                ValidityStartDTS = (UInt32)val;
                bs.Read(out val, 0, 8);
                PromotionCode = (byte)val;
                bs.Read(out val, 0, 8);
                ValidOnDayCode = (byte)val;
                bs.Read(out val, 0, 8);
                PartySizeAdult = (byte)val;
                bs.Read(out val, 0, 8);
                PartySizeChild = (byte)val;
                bs.Read(out val, 0, 8);
                PartySizeConcession = (byte)val;
                bs.Position += 4;  // RFU
                bs.Read(out val, 0, 4);
                AmountPaidCurrencyCode = (byte)val;
                // The width choice must match the one in GetIPESpecificData, or every later field
                // shifts by 16 bits.
                bs.Read(out val, 0, IPEFormatRevision == 1 ? 16 : 32);
                AmountPaid = (UInt32)val;
                bs.Read(out val, 0, 4);
                AmountPaidMethodOfPayment = (byte)val;
                bs.Read(out val, 0, 12);
                AmountPaidVATSalesTax = (UInt16)val;

                // Optional elements
                IPE22BitMap bm = new IPE22BitMap(IPEBitMap, IPEFormatRevision);
                // CPICC is bit 16 in both revisions, so it is read before the revision-specific
                // fields.
                if(bm.CPICCPresent) {
                    bs.Read(out val, 0, 16);
                    CPICC = (UInt16)val;
                }
                // Revision 1 order: ValidAtOrFrom, ValidTo, then PassDuration, each only if its
                // own bit is set.
                if(IPEFormatRevision == 1) {      /* IPEBitMap defines ValidAtOrFrom alone, not by AltUsed */
                    if(bm.ValidAtOrFromPresent) {
                        ValidAtOrFrom = LocationDefinition.ReadLocationDefinition(1, bs, false);
                    }
                    if(bm.ValidToPresent) {
                        ValidTo = LocationDefinition.ReadLocationDefinition(1, bs, false);
                    }
                    if(bm.PassDurationPresent) {
                        bs.Read(out val, 0, sizeof(byte) * 8);
                        PassDuration = (byte)val;
                    }
                } else {            /* IPEBitMap defines ValidAtOrFrom, ValidTo, PassDuration and RouteCode if AltUsed */
                    // Other revisions put PassDuration first. After it, one bitmap bit brings in a
                    // five-byte route code plus both locations together.
                    if(bm.PassDurationPresent) {
                        bs.Read(out val, 0, sizeof(byte) * 8);
                        PassDuration = (byte)val;
                    }
                    if(bm.ValidAtOrFromPresent) {
                        RouteCode = new byte[5];
                        bs.Read(RouteCode, 0, RouteCode.Length);
                        ValidAtOrFrom = LocationDefinition.ReadLocationDefinition(1, bs, false);
                        ValidTo = LocationDefinition.ReadLocationDefinition(1, bs, false);
                    }
                }
            }

            // Taken after every field is set, so the snapshot holds the values exactly as decoded.
            _loadedIPEValues = (IPETYP22)MemberwiseClone();
        }

        /// <summary>
        /// The output must follow the read order in LoadIPESpecificData bit for bit, including the
        /// zero RFU fields and the revision-based AmountPaid width.
        /// </summary>
        public override byte[] GetIPESpecificData() {
            using (BitStream bs = new BitStream()) {

                bs.Write(this.RemoveDate, 0, sizeof(byte) * 8);
                // The retailer goes out as the whole OID16.Value, as it is read back.
                bs.Write(this.ProductRetailer.Value, 0, sizeof(UInt16) * 8);
                bs.Write(this.TYPFlags.Value, 0, sizeof(UInt16) * 8);
                bs.Write(0, 0, 2);  //RFU
                bs.Write(this.PassbackTime, 0, 6);
                bs.Write(this.IssueDate, 0, 14);
                bs.Write(this.ExpiryTime, 0, 11);
                bs.Write(0, 0, 1);  // RFU
                bs.Write(this.AutoRenewQuantity1, 0, 6);
                bs.Write(this.ClassCode, 0, 3);
                bs.Write(this.ValidityCode, 0, 5);
                bs.Write(this.ValidityStartDTS, 0, 24);
                bs.Write(this.PromotionCode, 0, 8);
                bs.Write(this.ValidOnDayCode, 0, 8);
                bs.Write(this.PartySizeAdult, 0, 8);
                bs.Write(this.PartySizeChild, 0, 8);
                bs.Write(this.PartySizeConcession, 0, 8);
                bs.Write(0, 0, 4);  // RFU
                bs.Write(this.AmountPaidCurrencyCode, 0, 4);
                bs.Write(this.AmountPaid, 0, IPEFormatRevision == 1 ? 16 : 32);
                bs.Write(this.AmountPaidMethodOfPayment, 0, 4);
                bs.Write(this.AmountPaidVATSalesTax, 0, 12);

                // Optional elements
                if((IPEBitMap & 0x010) != 0) {
                    bs.Write(this.CPICC, 0, sizeof(UInt16) * 8);
                }

                if(IPEFormatRevision == 1) {      /* IPEBitMap defines ValidAtOrFrom alone, not by AltUsed */
                    if((IPEBitMap & 0x002) != 0) {
                        // If bit 2 is set but the location is null, LocationDefinition.Null is
                        // written and stored back, so later fields stay where the bitmap puts them.
                        if(ValidAtOrFrom == null) {
                            ValidAtOrFrom = LocationDefinition.Null;
                        }
                        ValidAtOrFrom.WriteToBitStream(bs);
                    }
                    // Revision 1 only: a set ValidTo bit with no location writes
                    // LocationDefinition.Null and stores it back into ValidTo.
                    if((IPEBitMap & 0x004) != 0) {
                        if(ValidTo == null) {
                            ValidTo = LocationDefinition.Null;
                        }
                        ValidTo.WriteToBitStream(bs);
                    }
                    if((IPEBitMap & 0x008) != 0) {
                        bs.Write(PassDuration, 0, sizeof(byte) * 8);
                    }
                } else {            /* IPEBitMap defines ValidAtOrFrom, ValidTo, PassDuration and RouteCode if AltUsed */
                    // Same order as the reader for non-1 revisions: PassDuration comes before the
                    // route code block.
                    if((IPEBitMap & 0x008) != 0) {
                        bs.Write(PassDuration, 0, sizeof(byte) * 8);
                    }
                    // Before writing, the route code is brought to exactly five bytes. A
                    // three-byte code gets two zero bytes added; a seven-byte code keeps its first
                    // five.
                    if((IPEBitMap & 0x002) != 0) {
                        if(RouteCode == null) {
                            RouteCode = new byte[5];
                        }

                        if(RouteCode.Length < 5) {
                            byte[] tmp = new byte[5];
                            Array.Copy(RouteCode, 0, tmp, 0, RouteCode.Length);
                            RouteCode = tmp;
                        }

                        if(RouteCode.Length > 5) {
                            byte[] tmp = new byte[5];
                            Array.Copy(RouteCode, 0, tmp, 0, 5);
                            RouteCode = tmp;
                        }

                        // Both locations are always written with the route code because the reader
                        // expects all three after bit 2. Missing ones become
                        // LocationDefinition.Null, and that value is stored on this object.
                        if(ValidAtOrFrom == null) {
                            ValidAtOrFrom = LocationDefinition.Null;
                        }

                        if(ValidTo == null) {
                            ValidTo = LocationDefinition.Null;
                        }

                        bs.Write(RouteCode, 0, RouteCode.Length);
                        ValidAtOrFrom.WriteToBitStream(bs);
                        ValidTo.WriteToBitStream(bs);
                    }
                }

                return bs.ToByteArray();
            }
        }

        #region Value group data handling

        /// <summary>
        /// Can only run once per IPE. A second call throws rather than replacing the existing file.
        /// </summary>
        private TYP22ValueGroupFile CreateValueGroupDataFile() {
            // Create a blank value group data file with (2) value group structures
            if(ValueGroupDataFile != null) {
                throw new NotSupportedException("The ValueGroupDataFaile has already been created for this IPE");
            }
            // Two entries give a VGBitMap of 32 + 16 = 48 from the cascade below.
            int valueGroupCount = 2;  // TYP22 always uses 2 vg's at a time
            ValueGroupDataFile = new TYP22ValueGroupFile {
                IPE = this,
                ValueGroupDatas = new TYP22ValueGroupData[valueGroupCount]
            };
            for(int i = 0; i < valueGroupCount; i++) {
                TYP22ValueGroupData vgd = new TYP22ValueGroupData();
                // Only the first entry gets the current timestamp. The second keeps the default
                // that a new TYP22ValueGroupData has.
                if (i == 0) {
                    vgd.DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now);
                }
                ValueGroupDataFile.ValueGroupDatas[i] = vgd;
            }

            // Inherit handles from associated contactless parent
            ValueGroupDataFile.INP = INP;
            ValueGroupDataFile.ISAMID = ISAMID;
            ValueGroupDataFile.ISAMS = ISAMS;
            ValueGroupDataFile.KID = KID;

            // Set the VG Bitmap according to the number of value groups
            int offset = valueGroupCount;
            // Each step adds the next lower bit while entries remain: 32 for the first, 16 for the
            // second, and so on down to 2 for a sixth. Larger counts add nothing more.
            if(offset > 0) {
                ValueGroupDataFile.VGBitMap += 32;
                offset--;
            } if(offset > 0) {
                ValueGroupDataFile.VGBitMap += 16;
                offset--;
            } if(offset > 0) {
                ValueGroupDataFile.VGBitMap += 8;
                offset--;
            } if(offset > 0) {
                ValueGroupDataFile.VGBitMap += 4;
                offset--;
            } if(offset > 0) {
                ValueGroupDataFile.VGBitMap += 2;
            }

            return (TYP22ValueGroupFile)ValueGroupDataFile;
        }

        /// <summary>
        /// Creates the file on first use. For an existing file it clones the first entry that
        /// GetSortedValueGroupData returns and adds one to its sequence number.
        /// </summary>
        public TYP22ValueGroupData CreateNextValueGroupData() {
            var vgdfIsNew = (ValueGroupDataFile == null);
            if(vgdfIsNew) {
                CreateValueGroupDataFile();
            }
            if(ValueGroupDataFile == null) {
                throw new Exception("Failed to create a value group data file");
            }

            List<IPEValueGroupData> tmpVGDs = ValueGroupDataFile.GetSortedValueGroupData();
            var prevVGD = tmpVGDs.FirstOrDefault(); // use last TSR written to file as base
            TYP22ValueGroupData nvgd = null;

            // A file created by this same call only holds blank entries, so it starts from a fresh
            // entry instead of a clone.
            if(prevVGD != null && !vgdfIsNew) {
                nvgd = ((TYP22ValueGroupData)prevVGD).Clone();
                // The sequence number wraps at 12 bits, so 4095 becomes 0.
                nvgd.TransactionSequenceNumber = (UInt16)((prevVGD.TransactionSequenceNumber + 1) & 0xfff);
                // The clone keeps a link to the entry it came from.
                nvgd.PreviousValueGroupData = prevVGD;
            } else {
                nvgd = new TYP22ValueGroupData();
            }

            nvgd.ValueGroupFile = ValueGroupDataFile;
            nvgd.DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Now);

            // The new entry is stored as NextValueGroupData and is not put into ValueGroupDatas
            // here.
            ValueGroupDataFile.NextValueGroupData = nvgd;
            return (nvgd);
        }

        /// <summary>
        /// _loadedIPEValues must already be set by LoadIPESpecificData. The snapshot gets its own
        /// file parsed from the same bytes, so edits to the live file do not reach it.
        /// </summary>
        public override void LoadVGSpecificData(byte[] data) {
            ValueGroupDataFile = new TYP22ValueGroupFile(data, this);
            _loadedIPEValues.ValueGroupDataFile = new TYP22ValueGroupFile(data, _loadedIPEValues);
        }
        #endregion

        public class TYP22ValueGroupFile: IPEValueGroupFile {
            public TYP22ValueGroupFile(byte[] data, IPETYP22 parent) {
                IPE = parent;
                Load(data);
            }

            public TYP22ValueGroupFile() {
            }
            public TYP22ValueGroupFile(BitStream bs, IPETYP22 parent) {
                IPE = parent;
                Load(bs);
            }

            /// <summary>
            /// Fills each existing slot of ValueGroupDatas in order. The array length, not the data
            /// length, decides how many entries are read.
            /// </summary>
            public override void LoadVGSpecificData(byte[] data) {
                using(var stream = new BitStream(data)) {
                    stream.Position = 0;
                    for(int i = 0; i < ValueGroupDatas.Length; i++) {
                        ValueGroupDatas[i] = new IPETYP22.TYP22ValueGroupData();
                        ValueGroupDatas[i].ReadFromBitStream(stream);
                    }
                }
            }

            /// <summary>
            /// Joins each entry's ToByteArray output in array order. The array must not contain
            /// null entries.
            /// </summary>
            public override byte[] GetVGSpecificData() {
                byte[] retVal;
                using(BitStream bs = new BitStream()) {
                    foreach(var vgd in ValueGroupDatas) {
                        bs.Write(vgd.ToByteArray());
                    }
                    retVal = bs.ToByteArray();
                }
                return (retVal);
            }
        }

        [Serializable()]
        public class TYP22ValueGroupData: IPEValueGroupData {
            public Byte NumberRemainingPasses { get; set; }
            public TYP22ValueFlags TYP22ValueFlags { get; set; }
            public UInt16 ExpiryDateSP { get; set; }
            public UInt16 ExpiryDateCurrent { get; set; }

            /// <summary>
            /// The flags are copied as well, so changing the clone's flags leaves the source entry
            /// alone. Other reference members, such as PreviousValueGroupData, stay shared.
            /// </summary>
            public TYP22ValueGroupData Clone() {
                TYP22ValueGroupData retVal = (TYP22ValueGroupData)this.MemberwiseClone();
                if(this.TYP22ValueFlags != null) {
                    retVal.TYP22ValueFlags = this.TYP22ValueFlags.Clone();
                }
                return (retVal);
            }
            /// <summary>
            /// Writes 6 + 6 + 14 + 14 = 40 bits. This must match ReadIPEVGData field for field.
            /// </summary>
            public override void WriteIPEVGData(BitStream bs) {
                bs.Write(NumberRemainingPasses, 0, 6);
                // Missing flags are written as zero without creating a flags object on this entry.
                TYP22ValueFlags valueFlags = TYP22ValueFlags ?? new TYP22ValueFlags();
                bs.Write(valueFlags.Value, 0, 6);
                bs.Write(ExpiryDateSP, 0, 14);
                bs.Write(ExpiryDateCurrent, 0, 14);
            }

            public override void ReadIPEVGData(BitStream bs) {
                ulong val;
                bs.Read(out val, 0, 6);
                NumberRemainingPasses = (byte)val;
                bs.Read(out val, 0, 6);
                // Only bits 1 and 2 of the 6-bit field are kept. Other bits read here are written
                // back as zero.
                TYP22ValueFlags = new TYP22ValueFlags((byte)val);
                bs.Read(out val, 0, 14);
                ExpiryDateSP = (UInt16)val;
                bs.Read(out val, 0, 14);
                ExpiryDateCurrent = (UInt16)val;
            }
        }

        /// <summary>
        /// Bit 1 is AutoRenewEnabled and bit 2 is StoredTickesEnabled. For example, 3 sets both and
        /// 2 sets only StoredTickesEnabled.
        /// </summary>
        public class TYP22ValueFlags {
            public bool AutoRenewEnabled { get; set; }
            public bool StoredTickesEnabled { get; set; }
            public TYP22ValueFlags() {
            }
            /// <summary>
            /// Both members are booleans, so a memberwise copy is fully independent.
            /// </summary>
            public TYP22ValueFlags Clone() {
                return (TYP22ValueFlags)this.MemberwiseClone();
            }
            public TYP22ValueFlags(byte value) {
                LoadFromValue(value);
            }
            /// <summary>
            /// Overwrites both flags from the given byte and ignores its higher bits.
            /// </summary>
            public void LoadFromValue(byte value) {
                AutoRenewEnabled = ((value & 1) != 0);
                StoredTickesEnabled = ((value & 2) != 0);
            }
            public byte Value {
                get {
                    return (byte)(
                        (AutoRenewEnabled ? 1 : 0) +
                        (StoredTickesEnabled ? 2 : 0));
                }
            }
        }
    }
}
