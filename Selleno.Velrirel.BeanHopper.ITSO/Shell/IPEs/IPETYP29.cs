using System;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;

#pragma warning disable 419
namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    /// An IPE that represents a pass.
    /// </summary>
    /// <remarks>
    /// In AP-ANG-70600.0-4 Section 7.7.1, the document refers to Table 17 - Number Space.  However, Number Space is not present in Table 17.
    /// In AP-ANG-70600.0-4 Section 7.7.4.6 , the document refers to Table 41 - TYP 29 MTPC (Ticket Types).  However, there is no Table 41 - TYP 29 MTPC (Ticket Types) in the document.
    /// </remarks>
    [Serializable]
    public class IPETYP29 : IPETYP
    {
        /// <summary>
        /// Used only to warn when a revision 2 quantity is cut down to one byte.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(IPETYP29));

        /// <summary>
        /// Pad fields keep the bits read from the card so that writing the record back gives the
        /// same length and the same pad contents.
        /// </summary>
        private bool _padBit1 = false;
        private byte _padByte1 = 0;

        private ushort _quantityRemaining;
        private uint _scaledQtyBackup;
        private ushort _padShort1 = 0;

        #region Methods

        /// <summary>
        /// BRG CSC 24.0, Version 003.000, 16/09/2013, Section 5.2.2 states that this should not be used for IFR version 2, though still defines it.  Not clear on order but in Section 3.1.3.4.2 it says Ticket: left to right, Pass: left to right, so assuming bit 1 of octet 1, through bit 8 of octet 15.
        /// 
        /// Added PadBit1 and PadByte1 to ensure that BitStream is filled 
        /// 
        /// </summary>
        /// <param name="ipeData"></param>
        public override void LoadIPESpecificData(byte[] ipeData)
        {
            using (var stream = new BitStream(ipeData))
            {
                stream.Position = 0;
                ulong ul;

                // Only the scaled quantity backup and sequence number flags are used here; they
                // decide whether the two trailing fields are read at all.
                IPETYP29BitMap bitmap = new IPETYP29BitMap(IPEBitMap);

                stream.Read(out ul, 0, 14);
                IssueDate = (ushort)ul;

                stream.Read(out ul, 0, 1);
                EuroNotSterling = (ul != 0);

                // Both revisions take 25 bits here (1+4+4+16 against 1+4+4+4+4+8), so the flags
                // nibble and everything after it start at the same offset either way.
                if (IPEFormatRevision == 1)
                {
                    stream.Read(out ul, 0, 1);
                    CouponsNotTickets = (ul != 0);

                    stream.Read(out ul, 0, 4);
                    ScalingFactor = (byte)ul;

                    stream.Read(out ul, 0, 4);
                    AmountPaidMethodOfPayment = (byte)ul;

                    stream.Read(out ul, 0, 16);
                    AmountPaid = (ushort)ul;
                }
                else
                {
                    stream.Read(out ul, 0, 1);
                    _padBit1 = (ul != 0);

                    stream.Read(out ul, 0, 4);
                    PassbackTime = (byte)ul;

                    stream.Read(out ul, 0, 4);
                    MaxDailyJourneys = (byte)ul;

                    stream.Read(out ul, 0, 4);
                    MaxTransfers = (byte)ul;

                    stream.Read(out ul, 0, 4);
                    ScalingFactor = (byte)ul;

                    stream.Read(out ul, 0, 8);
                    _padByte1 = (byte)ul;
                }

                stream.Read(out ul, 0, 4);
                TYPFlags = new TYP29PassFlags((byte)ul);

                // A non-zero nibble marks an area validity block; a zero nibble means one of the
                // two 64-bit fare forms follows.
                stream.Read(out ul, 0, 4);
                if (ul != 0)
                {
                    // Area validity is used
                    stream.Position -= 4;
                    AreaValidity = LocationDefinition.ReadLocationDefinition(3, stream, false);
                }
                else
                {
                    bool reference = false;
                    stream.Read(out reference);
                    // The single bit after the zero nibble chooses between a direct fare value and
                    // a fare reference code.
                    if (reference) // Adjust for high nibble containing Area Validity flag, as this is 0
                    {
                        // In both branches the flag bit is rewound and read as the top of the
                        // first byte, then removed with the 0x3F mask together with the bit above
                        // it.
                        stream.Position -= 1;
                        FareValue = new byte[8];
                        stream.Read(FareValue);
                        FareValue[0] = (byte)(FareValue[0] & 0x3F);     // Clear the reserved bits
                    }
                    else
                    {
                        stream.Position -= 1;
                        // References to the fare value by some numeric code.
                        ReferenceFareCode = new byte[8];
                        stream.Read(ReferenceFareCode);
                        ReferenceFareCode[0] = (byte)(ReferenceFareCode[0] & 0x3F);     // Clear the reserved bits
                    }
                }

                // Both revisions take 64 bits here (16+3+13+32 against 24+8+4+4+24), so the
                // optional trailing fields line up.
                if (IPEFormatRevision == 1)
                {
                    stream.Read(out ul, 0, 16);
                    _padShort1 = (ushort)ul;

                    stream.Read(out ul, 0, 3);
                    TYP29UsageRecCode = (byte)ul;

                    stream.Read(out ul, 0, 13);
                    QuantityRemaining = (ushort)ul;

                    UsageRec = new byte[4];
                    stream.Read(UsageRec);
                }
                else
                {
                    stream.Read(out ul, 0, 24);
                    JourneyCommencedDTS = (uint)ul;

                    stream.Read(out ul, 0, 8);
                    QuantityRemaining = (ushort)ul;

                    stream.Read(out ul, 0, 4);
                    TransferCounter = (byte)ul;

                    stream.Read(out ul, 0, 4);
                    DailyJnyCounter = (byte)ul;

                    stream.Read(out ul, 0, 24);
                    LastUseDTS = (uint)ul;
                }

                // The backup and sequence number are read only when the bitmap says they are
                // present; without the flag their bits are left unread.
                if (bitmap.ScaledQtyBackupPresent)
                {
                    stream.Read(out ul, 0, 32);
                    ScaledQtyBackup = (uint)ul;
                }

                if (bitmap.SequenceNumberPresent)
                {
                    stream.Read(out ul, 0, 8);
                    SequenceNumber = (byte)ul;
                }
            } // using
        } // LoadIPESpecificData


        /// <summary>
        /// Similar to the Product Seller Attributable Data field
        /// </summary>
        /// <returns></returns>
        public override byte[] GetIPESpecificData()
        {
            using (var bs = new BitStream())
            {
                bs.Position = 0;
                bs.Write(IssueDate, 0, 14);
                bs.Write(EuroNotSterling);

                if (IPEFormatRevision == 1)
                {
                    bs.Write(CouponsNotTickets);
                }
                else
                {
                    bs.Write(_padBit1);
                    bs.Write(PassbackTime, 0, 4);
                    bs.Write(MaxDailyJourneys, 0, 4);
                    bs.Write(MaxTransfers, 0, 4);
                }

                // Revision 1 reads the scaling factor right after CouponsNotTickets and revision 2
                // reads it after MaxTransfers, so writing it here between the two branches puts it
                // at the right offset for both.
                bs.Write(ScalingFactor, 0, 4);

                if (IPEFormatRevision == 1)
                {
                    bs.Write(AmountPaidMethodOfPayment, 0, 4);
                    bs.Write(AmountPaid, 0, 16);
                }
                else
                {
                    bs.Write(_padByte1);
                }

                bs.Write(TYPFlags.Value, 0, 4);

                // When both are set, ReferenceFareCode wins over FareValue, and either one wins
                // over AreaValidity.
                if (ReferenceFareCode != null)
                {
                    // The zero nibble tells the reader that a fare form follows rather than an
                    // area validity block.
                    bs.Write((uint)0, 0, 4);

                    var arr = new byte[8];
                    // A longer array is cut to its first 8 bytes; a shorter one is right-aligned
                    // with leading zero bytes, e.g. {0x12, 0x34} becomes six zero bytes then 0x12
                    // 0x34.
                    if (ReferenceFareCode.Length >= 8)
                    {
                        Array.Copy(ReferenceFareCode, 0, arr, 0, 8);
                    }
                    else
                    {
                        Array.Copy(ReferenceFareCode, 0, arr, 8 - ReferenceFareCode.Length, ReferenceFareCode.Length);
                    }

                    // The top two bits of the first byte must be clear, because the reader takes
                    // the fare form's selector bit from there and clears the bit below it.
                    if ((arr[0] & 0xC0) != 0)
                    {
                        throw new NotSupportedException("The ReferenceFareCode MSB cannot be set");
                    }

                    bs.Write(arr);
                }
                else if (FareValue != null)
                {
                    bs.Write((uint)0, 0, 4);

                    var arr = new byte[8];
                    if (FareValue.Length >= 8)
                    {
                        Array.Copy(FareValue, 0, arr, 0, 8);
                    }
                    else
                    {
                        Array.Copy(FareValue, 0, arr, 8 - FareValue.Length, FareValue.Length);
                    }

                    if ((arr[0] & 0xC0) != 0)
                    {
                        throw new NotSupportedException("The FareValue MSB cannot be set");
                    }

                    // The selector bit marks a fare value; Load clears it again.
                    arr[0] = (byte)(arr[0] | 0x80);
                    bs.Write(arr);
                }
                else
                {
                    if (AreaValidity == null)
                    {
                        throw new NotSupportedException("Location information is missing for IPETYP29");
                    }

                    // The location block is padded to 9 bytes so that 8 whole bytes plus 4 bits of
                    // the ninth can be written. That gives 68 bits, the same as the 4-bit nibble
                    // plus 64 bits of the fare branches.
                    var tmpLocDefAsByteArray = ByteArrayHelper.PadArray(AreaValidity.ToByteArray(), 9, '\0', false);
                    bs.Write(tmpLocDefAsByteArray, 0, 8);
                    bs.Write(tmpLocDefAsByteArray[8], 4, 4);
                }

                // ScaledQtyBackup is written in both branches whatever the bitmap says, and
                // SequenceNumber after it when the bitmap says it is present.
                if (IPEFormatRevision == 1)
                {
                    bs.Write(_padShort1);
                    bs.Write(TYP29UsageRecCode, 0, 3);
                    bs.Write(QuantityRemaining, 0, 13);
                    bs.Write(UsageRec ?? new byte[4]);
                    bs.Write(ScaledQtyBackup, 0, 32);
                }
                else
                {
                    bs.Write(JourneyCommencedDTS, 0, 24);
                    bs.Write(QuantityRemaining, 0, 8);
                    bs.Write(TransferCounter, 0, 4);
                    bs.Write(DailyJnyCounter, 0, 4);
                    bs.Write(LastUseDTS, 0, 24);

                    //NOTE: According to AP-ANDG-70600.0-4 Section 7.14.2 Scaled Quantity Backup is Mandatory then counting 32bits backup should always be written
                    bs.Write(ScaledQtyBackup, 0, 32);
                }

                if (new IPETYP29BitMap(IPEBitMap).SequenceNumberPresent)
                {
                    bs.Write(SequenceNumber, 0, 8);
                }

                return bs.ToByteArray();
            }
        }
        #endregion Methods

        #region Properties

        [ITSODateFormat]
        public ushort IssueDate { get; set; }
        public bool EuroNotSterling { get; set; }
        public bool CouponsNotTickets { get; set; }
        public byte ScalingFactor { get; set; }
        public byte AmountPaidMethodOfPayment { get; set; }
        public ushort AmountPaid { get; set; }
        public TYP29PassFlags TYPFlags { get; set; }
        public LocationDefinition AreaValidity { get; set; }

        // referenceToFareValue
        /// <summary>
        /// OR reference to the fare value, which is commonly a fare code used a key element
        /// for the look-up of value. 
        /// </summary>
        public byte[] FareValue { get; set; }

        public byte[] ReferenceFareCode { get; set; }

        /// <summary>
        /// 0 - None, 1 - Number Saved in UsageRec
        /// </summary>
        public byte TYP29UsageRecCode { get; set; }
        /// <summary>
        /// This holds a count of units used, not units left: revision 1 keeps 13 bits (up to 8191)
        /// and revision 2 keeps 8 bits (up to 255).
        /// </summary>
        public ushort QuantityRemaining
        {
            get { return _quantityRemaining; }
            set
            {
                if (IPEFormatRevision == 1 && value > 8191)
                {
                    throw new NotSupportedException("IPE TYP 29 IFR 1 does not support a Quantitiy Remaining value in excess of 8191");
                }
                if (IPEFormatRevision == 2 && value > 255)
                {
                    Log.WarnFormat("IPE TYP 29 IFR 2 does not support a Quantitiy Remaining value in excess of 255, limiting value of {0:N0} to one byte i.e. {1:N0}", value, value & 0xFF);
                    // Only the low byte is kept, e.g. 300 is stored as 44. This happens before the
                    // check below, so that check compares the cut-down value.
                    value = (ushort)(value & 0xFF);
                }
                // Once the source directory entry has been verified, the used count may only grow.
                if (value < _quantityRemaining && SourceDirectoryEntry != null && SourceDirectoryEntry.Verified)
                {
                    throw new NotSupportedException("The quantity remaining property should only ever increase in value");
                }
                _quantityRemaining = value;
            }
        }

        // AC-216-U changes for TYP29
        //Start........
        public ushort ActualQuantityRemaining
        {
            get
            {
                switch (IPEFormatRevision)
                {
                    case 1:
                        return (ushort)(8191 - QuantityRemaining);
                    case 2:
                        return (ushort)(255 - QuantityRemaining);
                    default:
                        throw new NotSupportedException(string.Format("IPE TYP 29 IFR {0} is not supported", IPEFormatRevision));
                }
            }
            set
            {
                // A verified entry can only be spent down. An unverified one may be raised again,
                // but only as far as the value kept in the backup bits.
                if (SourceDirectoryEntry != null && SourceDirectoryEntry.Verified)
                {
                    if (value > ActualQuantityRemaining)
                    {
                        throw new NotSupportedException("The ActualQuantityRemaining property should only ever decrease in value");
                    }
                }
                else if (value > ActualQuantityBackup)
                {
                    throw new NotSupportedException(
                        "The ActualQuantityRemaining property should only ever decrease in value but in the case where the IPE failed verification it can be increased back up to the ActualQuantityBackup value");
                }

                // Converting back to a used count goes through QuantityRemaining, so its range and
                // increase-only checks also apply.
                switch (IPEFormatRevision)
                {
                    case 1:
                        QuantityRemaining = (ushort)(8191 - value);
                        break;
                    case 2:
                        QuantityRemaining = (ushort)(255 - value);
                        break;
                    default:
                        throw new NotSupportedException(string.Format("IPE TYP 29 IFR {0} is not supported", IPEFormatRevision));
                }
            }
        }

        public byte[] UsageRec { get; set; }

        /// <summary>
        /// Keep track of what quantity points we have transitions.
        /// </summary>
        public uint ScaledQtyBackup
        {
            get { return _scaledQtyBackup; }
            set
            {
                const uint bits1 = 0x00000001;
                // The mask runs through all 32 bits, bit 31 included; it ends when it shifts out
                // to zero.
                for (uint bitMask = bits1; bitMask != 0; bitMask = bitMask << 1)
                {
                    // stop at the first bit not yet programmed; every programmed bit below it must stay set
                    if ((_scaledQtyBackup & bitMask) == 0)
                    {
                        break;
                    }
                    if ((value & bitMask) == 0)
                    {
                        throw new NotSupportedException("Cannot revert a one time programmable bit to zero");
                    }
                }
                // For example, with 0x00000007 held, 0x0000000F is accepted and 0x00000005 throws,
                // because bit 1 would be cleared.
                _scaledQtyBackup = value;
            }
        }

        /// <summary>
        /// Section 7.11.3 Field Values defines the potential values of the Scaling Factor field:
        /// ie. 0000 = 1, recharge allowed; 0001 = 2, recharge not allowed; 0010 = 4, recharge not allowed
        /// 
        /// In addition the values when the scaling factor has a value of 1011, 1100, 1101, 1110 and 1111
        /// will define the scaling factor as 20d, 32d, 64d, 128d and 256d respectively
        /// </summary>
        public ushort ActualScalingFactor
        {
            get
            {
                if (this.ScalingFactor <= 2)
                    return (ushort)(1 << this.ScalingFactor);
                if (this.ScalingFactor <= 10)
                    return this.ScalingFactor;

                switch (this.ScalingFactor)
                {
                    case 11:
                        return 20;
                    case 12:
                        return 32;
                    case 13:
                        return 64;
                    case 14:
                        return 128;
                    case 15:
                        return 256;
                    default:
                        throw new NotSupportedException("Unsupported scaling factor in TYP29 IPE of " + this.ScalingFactor);
                }
            }
            // Only 0 to 10 and the five listed values can be stored; any other value throws and
            // leaves ScalingFactor as it was.
            set
            {
                if (value <= 10)
                {
                    ScalingFactor = (byte)(value == 1 ? 0 : value == 2 ? 1 : value == 4 ? 2 : value);
                    return;
                }

                switch (value)
                {
                    case 20:
                        ScalingFactor = 11;
                        break;
                    case 32:
                        ScalingFactor = 12;
                        break;
                    case 64:
                        ScalingFactor = 13;
                        break;
                    case 128:
                        ScalingFactor = 14;
                        break;
                    case 256:
                        ScalingFactor = 15;
                        break;
                    default:
                        throw new NotSupportedException("Unsupported scaling factor in TYP29 IPE of " + value);
                }
            }
        }

        /// <summary>
        /// Determine the actual amount of Quantity Backup based on the Scaling Factor and Scaled Quantity Backup
        /// </summary>
        /// <remarks>
        /// The length calculation for the matchingBits count is done BEFORE NOR therefore topUpAmt will also need to be calculated BEFORE NOR
        /// </remarks>
        public uint ActualQuantityBackup
        {
            get
            {
                int matchingBits = 0;
                const uint bits1 = 0x00000001;
                // Unlike ScaledQtyBackup, this loop covers all 32 bits; it ends when the mask
                // shifts out to zero.
                for (uint bitMask = bits1; bitMask != 0x00000000; bitMask = bitMask << 1)
                {
                    if ((_scaledQtyBackup & bitMask) == 00000000)
                    {
                        matchingBits++;
                    }
                }
                return (uint)(matchingBits * ActualScalingFactor);
            }
            set
            {
                // Units are rounded down, e.g. a value of 42 with factor 4 gives 10 clear bits, so
                // the low 22 bits are set.
                var bits = (uint)Math.Floor((double)value / ActualScalingFactor);
                if (bits > 32)
                {
                    throw new NotSupportedException("The scaling factor is to small to support this value");
                }
                bits = 32 - bits;
                uint qbackup = 0;
                uint bit = 0x00000001;
                for (; bits > 0; bits--)
                {
                    qbackup |= bit;
                    bit = bit << 1;
                }
                // Goes through the ScaledQtyBackup setter, so a value that would clear an already
                // set bit throws.
                this.ScaledQtyBackup = qbackup;
            }
        }
        // End......

        /// <summary>
        /// A sequence number used to investigate standing data problems (The Sequence Number has value of 112 when it has not be overwritten / not been set)
        /// </summary>
        public byte SequenceNumber { get; set; }

        // Not used on IFR revision 1
        public byte PassbackTime { get; set; }
        public byte MaxDailyJourneys { get; set; }
        public byte MaxTransfers { get; set; }

        public uint JourneyCommencedDTS { get; set; }

        public byte TransferCounter { get; set; }
        public byte DailyJnyCounter { get; set; }
        public uint LastUseDTS { get; set; }

        #endregion Properties

        // Written as class to allow pass by reference
        #region Classes

        /// <summary>
        /// 7.7.4.4 - TYP 29 Bitmap
        /// </summary>
        public class IPETYP29BitMap
        {
            // Need to declare explicitly so that can access bits via Value
            public bool RFU1 { get; set; } // added for ICC 75447
            public bool RFU2 { get; set; }
            public bool RFU3 { get; set; }
            public bool RFU4 { get; set; }
            public bool ScaledQtyBackupPresent { get; set; }
            public bool SequenceNumberPresent { get; set; }

            /// <summary>
            /// Bit meanings are 0x01, 0x02, 0x04 and 0x20 for the RFU flags, 0x08 for the scaled
            /// quantity backup and 0x10 for the sequence number. Bits 0x40 and 0x80 are dropped
            /// when read, so Value does not always give back the byte it was set from.
            /// </summary>
            public byte Value
            {
                set
                {
                    RFU1 = ((value & 0x01) != 0);
                    RFU2 = ((value & 0x02) != 0);
                    RFU3 = ((value & 0x04) != 0);
                    ScaledQtyBackupPresent = ((value & 0x08) != 0);
                    SequenceNumberPresent = ((value & 0x10) != 0);
                    RFU4 = ((value & 0x20) != 0);
                }
                get
                {
                    return (byte)((RFU1 ? 0x01 : 0) +
                                  (RFU2 ? 0x02 : 0) +
                                  (RFU3 ? 0x04 : 0) +
                                  (ScaledQtyBackupPresent ? 0x08 : 0) +
                                  (SequenceNumberPresent ? 0x10 : 0) +
                                  (RFU4 ? 0x20 : 0)
                                 );
                }
            }

            public IPETYP29BitMap() { }

            public IPETYP29BitMap(byte value)
            {
                Value = value;
            }
        }

        /// <summary>
        /// 7.7.4.5 - TYP 29 Pass Flags
        /// </summary>
        public class TYP29PassFlags
        {
            public TYP29PassFlags() { }

            public TYP29PassFlags(byte value)
            {
                Value = value;
            }

            /// <summary>
            /// Only the low four bits carry flags, which matches the 4-bit field in the record;
            /// higher bits are dropped.
            /// </summary>
            public byte Value
            {
                get
                {
                    return (byte)((OffPeakOnly ? 0x01 : 0) +
                                  (WeekdayOnly ? 0x02 : 0) +
                                  (FirstClass ? 0x04 : 0) +
                                  (ExpiryTimeFlag ? 0x08 : 0)
                                 );
                }
                set
                {
                    OffPeakOnly = ((value & 0x01) != 0);
                    WeekdayOnly = ((value & 0x02) != 0);
                    FirstClass = ((value & 0x04) != 0);
                    ExpiryTimeFlag = ((value & 0x08) != 0);
                }
            }

            public bool OffPeakOnly { get; set; }
            public bool WeekdayOnly { get; set; }
            public bool FirstClass { get; set; }
            public bool ExpiryTimeFlag { get; set; }
        }
        #endregion Classes
    }
}
