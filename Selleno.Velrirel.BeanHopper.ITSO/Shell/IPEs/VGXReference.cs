/*
 * Holds a VGX reference as an encoding type plus a reference number, and converts it to and from a
 * bit stream or a two-part hex string. WriteToBitStream and FromBitStream mirror each other: a
 * type code, then 8 reference bits for Plain, 16 for Extended, and nothing for ASN1 or RFU.
 * ToByteArray wraps WriteToBitStream in its packed form. Set EncodingType before ReferenceNumber,
 * because the setter checks the value against whichever type is current.
 */
using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    // EPC 4.14 50073 Section 3.5.4.2 Table 4 pp23
    // Figure 7a EPC 4.14 (pg 40) shows the ReferenceToVgxiii When Its 1st Bit is Zero
    public class VGXReference
    {
        private VGXRefEncodingType _encodingType;
        public VGXRefEncodingType EncodingType
        {
            get { return _encodingType; }
            set { _encodingType = value; }
        }

        private ushort _referenceNumber;
        public ushort ReferenceNumber
        {
            get { return _referenceNumber; }
            set
            {
                // Plain carries a single byte, so while Plain is set, 0x1F4 (500) throws here and
                // must be stored as Extended instead.
                if (EncodingType == VGXRefEncodingType.Plain && value > 0xFF)
                    throw new ArgumentOutOfRangeException("value", value, "The reference number is too high, consider changing the VGXRefEncodingType to Extended");
                if (EncodingType == VGXRefEncodingType.Extended && value > 0xFFFF)
                    throw new ArgumentOutOfRangeException("value", value, "The reference number is too high, consider changing the VGXRefEncodingType to ASN1");

                _referenceNumber = value;
            }
        }

        public byte[] ToByteArray()
        {
            using (var bs = new BitStream())
            {
                WriteToBitStream(bs);
                return bs.ToByteArray();
            }
        }

        public string EncodingPart
        {
            // The enum's underlying number, written as two uppercase hex digits.
            get { return ((byte)EncodingType).ToString("X2"); }
        }

        public string RefNumberPart
        {
            get
            {
                // Plain gives two hex digits and Extended four, so 0x1F4 becomes "01F4". ASN1 and
                // RFU carry no number and give an empty part.
                switch (EncodingType)
                {
                    case VGXRefEncodingType.Plain:
                        return ReferenceNumber.ToString("X2");
                    case VGXRefEncodingType.Extended:
                        return (ReferenceNumber).ToString("X4");
                    default:
                        return "";
                }
            }
        }

        public string ToString()
        {
            return EncodingPart + ',' + RefNumberPart;
        }

        /// <summary>
        /// Enum.Parse reads start as a type name or number. The end part is hex, and an empty end
        /// gives 0. The initializer assigns EncodingType first, so ReferenceNumber is checked
        /// against the parsed type.
        /// </summary>
        public static VGXReference FromString(string start, string end)
        {
            return new VGXReference
                       {
                           EncodingType = (VGXRefEncodingType)Enum.Parse(typeof(VGXRefEncodingType), start),
                           ReferenceNumber = end == "" ? (ushort)0 : ushort.Parse(end, System.Globalization.NumberStyles.HexNumber)
                       };
        }

        /// <summary>
        /// The type code takes 2 bits in packed form or a whole byte in transmission format.
        /// Extended 0x1F4 packed is 2 + 16 = 18 bits.
        /// </summary>
        public void WriteToBitStream(BitStream bs, bool forTransmissionFormat = false)
        {
            switch (EncodingType)
            {
                case VGXRefEncodingType.Plain:
                    bs.Write(0, 0, forTransmissionFormat ? 8 : 2);
                    bs.Write(_referenceNumber, 0, 8);
                    break;
                case VGXRefEncodingType.Extended:
                    bs.Write(1, 0, forTransmissionFormat ? 8 : 2);
                    bs.Write(_referenceNumber, 0, 16);
                    break;
                case VGXRefEncodingType.ASN1:
                    bs.Write(2, 0, forTransmissionFormat ? 8 : 2);
                    break;
                case VGXRefEncodingType.RFU:
                    bs.Write(3, 0, forTransmissionFormat ? 8 : 2);
                    break;
            }
        }

        // AP-70637.0 Section 9.6.7
        public static VGXReference FromBitStream(BitStream bs, bool forTransmissionFormat = false)
        {
            var vgx = new VGXReference();

            ushort tmp;
            // In transmission format the code can exceed 3. Such a code matches no case, so the
            // reference keeps its default EncodingType and nothing more is read.
            bs.Read(out tmp, 0, forTransmissionFormat ? 8 : 2); // Reference type bits
            switch (tmp)
            {
                case 0: // Vgx Reference to Device Directory Entry
                    vgx.EncodingType = VGXRefEncodingType.Plain;
                    bs.Read(out tmp, 0, 8); // C 4 - Device Directory Entries
                    // This is assigned after EncodingType, so the range check uses the type just
                    // decoded.
                    vgx.ReferenceNumber = tmp;
                    break;
                case 1: // Vgx Reference 16 bit Number only
                    vgx.EncodingType = VGXRefEncodingType.Extended;
                    bs.Read(out tmp, 0, 16); // FF 255 Device Directory Entries
                    vgx.ReferenceNumber = tmp;
                    break;
                case 2: // Vgx Reference, reference ASN1 value  - RFU
                    vgx.EncodingType = VGXRefEncodingType.ASN1;
                    break;
                case 3: // Vgx Reference, RFU
                    vgx.EncodingType = VGXRefEncodingType.RFU;
                    break;
            }

            return vgx;
        }
    }
}
