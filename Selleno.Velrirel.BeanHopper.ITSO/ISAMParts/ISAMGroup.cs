/*
 * Decodes an ISAM group record and exposes its ISG, IIN and ID fields to XML as fixed-width hex
 * strings, while the serializer skips the numeric properties. Derived properties turn the two date
 * fields into a validity window. They also split the 32-bit ID into an OID when its low half is
 * zero.
 */
using System.Globalization;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class ISAMGroup
    {
        public ISAMGroup()
        {
        }

        /// <summary>
        /// Reads from bit 0 in order: two 8-bit fields, three 16-bit fields, a 24-bit IIN, a 32-bit
        /// ID and a 16-bit key, which is 136 bits in all.
        /// </summary>
        public ISAMGroup(byte[] bytes)
        {
            using (BitStream bs = new BitStream(bytes))
            {
                bs.Position = 0;

                uint val;

                bs.Read(out val, 0, 8);
                this.ISAMGroupRecordNumber = (byte)val;

                bs.Read(out val, 0, 8);
                this.RecordVersionNumber = (byte)val;

                bs.Read(out val, 0, 16);
                this.VFR = (ushort)val;

                bs.Read(out val, 0, 16);
                this.VUT = (ushort)val;

                bs.Read(out val, 0, 16);
                this.ISG = (ushort)val;

                bs.Read(out val, 0, 24);
                this.IIN = val;

                bs.Read(out val, 0, 32);
                this.ISAM_ID_or_OID = val;

                bs.Read(out val, 0, 16);
                this.AsymKey = (ushort)val;
            }
        }

        public byte ISAMGroupRecordNumber { get; set; }
        public byte RecordVersionNumber { get; set; }
        public ushort VFR { get; set; }
        public ushort VUT { get; set; }

        [XmlIgnore]
        public ushort ISG { get; set; }

        [XmlElement(ElementName = "ISG")]
        public string ISGHex
        {
            get
            {
                return this.ISG.ToString("X4");
            }
            // Text that does not parse as hex leaves ISG unchanged rather than resetting it, and
            // the IIN and ID setters below behave the same way.
            set
            {
                ushort outValue = 0;
                if (ushort.TryParse(value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out outValue))
                {
                    this.ISG = outValue;
                }
            }
        }

        [XmlIgnore]
        public uint IIN { get; set; }

        [XmlElement(ElementName = "IIN")]
        public string IINHex
        {
            get
            {
                return this.IIN.ToString("X6");
            }
            set
            {
                uint outValue = 0;
                if (uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out outValue))
                {
                    this.IIN = outValue;
                }
            }
        }

        [XmlIgnore]
        public uint ISAM_ID_or_OID { get; set; }

        [XmlElement(ElementName = "ISAM_ID_or_OID")]
        public string ISAM_ID_or_OIDHex
        {
            get
            {
                return this.ISAM_ID_or_OID.ToString("X8");
            }
            set
            {
                uint outValue = 0;
                if (uint.TryParse(value, NumberStyles.HexNumber, CultureInfo.CurrentCulture, out outValue))
                {
                    this.ISAM_ID_or_OID = outValue;
                }
            }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get
            {
                // There is no separator between IIN and ID, so ISG 0x0102, IIN 0x00ABCD and ID
                // 0x12340000 give "0102-00ABCD12340000".
                return this.ISGHex + "-" + this.IINHex + this.ISAM_ID_or_OIDHex;
            }
        }

        public ushort AsymKey { get; set; }

        public System.DateTime? ValidFrom
        {
            get
            {
                return ITSODataConverter.ITSODateToDateTime(this.VFR);
            }
        }

        public System.DateTime? ValidTo
        {
            get
            {
                return ITSODataConverter.ITSODateToDateTime(this.VUT);
            }
        }

        public bool Current
        {
            get
            {
                // Compares against local time. A missing start counts as already begun and a
                // missing end as never ending. The end is exclusive, so a group whose ValidTo
                // equals now is not current.
                return (ValidFrom ?? System.DateTime.MinValue) <= System.DateTime.Now && (ValidTo ?? System.DateTime.MaxValue) > System.DateTime.Now;
            }
        }

        public bool ForOID
        {
            get
            {
                // True when the low 16 bits are zero, as in 0x12340000, while 0x12340001 gives
                // false.
                return ((ISAM_ID_or_OID & 0xFFFF) == 0);
            }
        }

        public ushort OID
        {
            get
            {
                // Returns 0 when the low half is non-zero, and otherwise the top 16 bits, so
                // 0x12340000 gives 0x1234.
                if (!ForOID)
                    return 0;

                return (ushort)(ISAM_ID_or_OID >> 16);
            }
        }
    }

}
