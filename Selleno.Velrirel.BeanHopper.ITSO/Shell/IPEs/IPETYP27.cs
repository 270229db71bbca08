/*
 * Converts a second kind of IPE between its packed bit layout and typed properties.
 * LoadIPESpecificData and GetIPESpecificData walk the same sequence of fields with two variable
 * points: a 100-bit block holding a location definition, a fare value or a reference fare code,
 * and a trailing sequence number present only when IPEBitMap has bit 0x10. The four pass flags are
 * packed into 4 bits through TYP27PassFlags.
 */
using System;
using Selleno.Velrirel.Core.Helpers;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs {
    [Serializable]
    public class IPETYP27 : IPETYP {

        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(IPETYP27));

        #region ITSO public properties
        [ITSODateFormat]
        public UInt16 IssueDate { get; set; }

        /// <summary>
        /// Read and written as a single bit, as is Child.
        /// </summary>
        public bool EuroNotSterling { get; set; }

        public bool Child { get; set; }

        /// <summary>
        /// Occupies 4 bits in this layout.
        /// </summary>
        public byte PassbackTime { get; set; }

        public byte AmountPaidMethodOfPayment { get; set; }

        public UInt16 AmountPaid { get; set; }

        public TYP27PassFlags TYPFlags { get; set; }

        /// <summary>
        /// Only one of GeoValidity, ReferenceFareCode and FareValue is written; GetIPESpecificData
        /// prefers ReferenceFareCode, then FareValue, then GeoValidity.
        /// </summary>
        public LocationDefinition GeoValidity { get; set; }

        public byte[] ReferenceFareCode { get; set; }

        public byte[] FareValue { get; set; }

        public byte Event1 { get; set; }

        public byte Event2 { get; set; }

        /// <summary>
        /// Occupies 24 bits in the packed layout, as does PhotocardNumber.
        /// </summary>
        public UInt32 LastUseDTS { get; set; }

        public UInt32 PhotocardNumber { get; set; }

        public byte TYP27ExpiryDate { get; set; }

        /// <summary>
        /// Present only when IPEBitMap has bit 0x10.
        /// </summary>
        public byte SequenceNumber { get; set; }
        #endregion

        #region TYP27 Bit flag helper
        /// <summary>
        /// OffPeakOnly is bit 0x1, WeekdayOnly 0x2, FirstClass 0x4 and ExpiryTimeFlag 0x8; for
        /// example 0x5 decodes to off-peak only and first class. Higher bits are ignored when
        /// decoding.
        /// </summary>
        public class TYP27PassFlags {
            public TYP27PassFlags() { }

            public TYP27PassFlags(byte value) {
                this.Value = value;
            }

            /// <summary>
            /// Returns the 4 bit wide flag mask which flags store the state of various pass flags
            /// </summary>
            public byte Value {
                get {
                    return (byte) (
                        (this.OffPeakOnly ? 0x01 : 0x00 ) +
                        (this.WeekdayOnly ? 0x02 : 0x00 ) +
                        (this.FirstClass   ? 0x04 : 0x00 ) +
                        (this.ExpiryTimeFlag   ? 0x08 : 0x00 )
                        );
                }
                set {
                    this.OffPeakOnly    = (value & 0x1) != 0x0 ? true : false;
                    this.WeekdayOnly    = (value & 0x2) != 0x0 ? true : false;
                    this.FirstClass  = (value & 0x4) != 0x0 ? true : false;
                    this.ExpiryTimeFlag = (value & 0x8) != 0x0 ? true : false;
                }
            }

            public bool OffPeakOnly { get; set; }

            public bool WeekdayOnly { get; set; }

            public bool FirstClass { get; set; }

            public bool ExpiryTimeFlag { get; set; }
        }
        #endregion

        #region Inherited public methods
        public override void LoadIPESpecificData(byte[] ipeData) {
            using (BitStream bs = new BitStream(ipeData)) {
                ulong tmpData;
                bs.Position = 0;

                bs.Read(out tmpData, 0, 14); // Issue Date
                this.IssueDate = (UInt16)tmpData;

                bs.Read(out tmpData, 0, 1); // Euro Not sterling
                this.EuroNotSterling = (tmpData == 0) ? false : true;

                bs.Read(out tmpData, 0, 1); // Child
                this.Child = (tmpData == 0) ? false : true;

                bs.Read(out tmpData, 0, 4); // PassbackTime
                this.PassbackTime = (byte)tmpData;

                bs.Read(out tmpData, 0, 4); // AmountPaidMethodOfPayment
                this.AmountPaidMethodOfPayment = (byte)tmpData;

                bs.Read(out tmpData, 0, 16); // AmountPaid
                this.AmountPaid = (UInt16)tmpData;

                bs.Read(out tmpData, 0, 4); // TYP2 Flags
                this.TYPFlags = new TYP27PassFlags((byte)tmpData);

                // Get either FARE REF or fare value
                bs.Read(out tmpData, 0, 4);
                // A non-zero first nibble marks a location definition; a zero nibble marks a
                // 12-byte fare block whose top bit chooses FareValue or ReferenceFareCode. Both
                // forms fill 100 bits.
                if (tmpData != 0) {
                    byte[] geoTest = new byte[4]; // used to check if location type is 4 + Fare Value
                    bs.Position += 64; // Jump to where the type would be

                    bs.Read(geoTest);

                    // Moving back 4 + 64 + 32 = 100 bits returns to the nibble just read, so the
                    // location reader sees the definition from its start.
                    bs.Position -= 100; // Jump back to start of location definition
                    
                    this.GeoValidity = Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions.LocationDefinition.ReadLocationDefinition(
                        4,
                        bs,
                        false
                        );
                }
                else {
                    bool bitValue = false; // Is MSB set after reading
                    // The next bit is peeked: read, then stepped back, so the 12-byte read below
                    // includes it.
                    bs.Read(out bitValue);
                    bs.Position -= 1;

                    if (bitValue) {
                        this.FareValue = new byte[12];
                        bs.Read(this.FareValue);
                        // Clears the marker bit: a FareValue whose first byte is 0x12 is written
                        // as 0x92 and loads back as 0x12.
                        this.FareValue[0] &= 0x7F;
                    }
                    else {
                        this.ReferenceFareCode = new byte[12];
                        bs.Read(this.ReferenceFareCode);
                        this.ReferenceFareCode[0] &= 0x7F;
                    }
                }

                bs.Read(out tmpData, 0, 4);
                this.Event1 = (byte)tmpData;

                bs.Read(out tmpData, 0, 4);
                this.Event2 = (byte)tmpData;

                bs.Read(out tmpData, 0, 24);
                this.LastUseDTS = (UInt32)tmpData;

                bs.Read(out tmpData, 0, 24);
                this.PhotocardNumber = (UInt32)tmpData;

                bs.Read(out tmpData, 0, 8);
                this.TYP27ExpiryDate = (byte)tmpData;

                // The fixed part ends at 208 bits (26 bytes); the optional sequence number makes
                // 216 bits (27 bytes).
                if ((this.IPEBitMap & 0x10) != 0x0) {
                    bs.Read(out tmpData, 0, 8);
                    this.SequenceNumber = (byte)tmpData;
                }
            }
        }

        /// <summary>
        /// Mirrors LoadIPESpecificData field for field; TYPFlags must be set, and with none of the
        /// three fare or location properties set it throws NotSupportedException.
        /// </summary>
        public override byte[] GetIPESpecificData() {
            using (BitStream bs = new BitStream()) {
                bs.Position = 0;
                
                bs.Write(IssueDate, 0, 14);
                bs.Write(EuroNotSterling);
                bs.Write(Child);
                bs.Write(PassbackTime, 0, 4);
                bs.Write(AmountPaidMethodOfPayment, 0, 4);
                bs.Write(AmountPaid, 0, 16);
                bs.Write(TYPFlags.Value, 0, 4);

                
                // ReferenceFareCode wins over FareValue and GeoValidity if more than one is set.
                if (ReferenceFareCode != null) {
                    byte[] tmp = ByteArrayHelper.PadArray(ReferenceFareCode, 12, (char)0x0, false);
                    
                    // The top bit is the fare-value marker, so a reference code that already uses
                    // it is rejected rather than later read back as a fare value.
                    if ((tmp[0] & 0x80) != 0x0) {
                        throw new NotSupportedException("The Reference fare code MSB cannot be set");
                    }

                    // Four zero bits tell the reader this is a fare block, not a location.
                    bs.Write(0, 0, 4);
                    bs.Write(tmp);
                }
                else if (FareValue != null) {
                    byte[] tmp = ByteArrayHelper.PadArray(FareValue, 12, (char)0x0, false);
                    
                    if ((tmp[0] & 0x80) != 0x0) {
                        throw new NotSupportedException("The FareValue MSB cannot be set");
                    }

                    // Sets the marker that LoadIPESpecificData tests to pick FareValue.
                    tmp[0] = (byte)(tmp[0] | 0x80);
                    bs.Write(0, 0, 4);
                    bs.Write(tmp);
                }
                else {
                    // Note: the location definition bytes are padded to 13, the last byte is written as 4 bits
                    if (this.GeoValidity == null) {
                        throw new NotSupportedException("Location information is missing for IPETYP27");
                    }
                    byte[] tmp = this.GeoValidity.ToByteArray();
                    tmp = ByteArrayHelper.PadArray(tmp, 13, (char)0x0, false);
                    // Twelve bytes plus the 4 bits below give the same 100 bits the fare forms
                    // use, keeping later fields aligned.
                    bs.Write(tmp, 0, 12);
                    bs.Write((ulong)tmp[12], 4, 4);
                }
                
                bs.Write(this.Event1, 0, 4);
                bs.Write(this.Event2, 0, 4);
                
                bs.Write(this.LastUseDTS, 0, 24);
                bs.Write(this.PhotocardNumber, 0, 24);
                bs.Write(this.TYP27ExpiryDate, 0, 8);

                // Uses the same bitmap test as the reader, so both agree on whether the trailing
                // byte exists.
                if ((this.IPEBitMap & 0x10) != 0x0) {
                    bs.Write(this.SequenceNumber, 0, 8);
                }

                return bs.ToByteArray();
            }
        }
        #endregion
    }
}
