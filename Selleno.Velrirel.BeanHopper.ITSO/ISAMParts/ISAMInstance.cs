/*
 * Converts a 96-bit ISAM instance record between bytes and properties: an index, a revision, two
 * 16-bit dates, a 32-bit ISAM ID and a 16-bit field. ToByteArray writes the fields in the same
 * order and widths that FromBitStream reads them, so a parsed record encodes back to the same
 * bits. The ID is exposed to XML as an eight-digit hex string, and its top 16 bits serve as the
 * OID.
 */
using System;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    [Serializable]
    public class ISAMInstance
    {
        public static ISAMInstance FromByteArray(byte[] data)
        {
            using (BitStream bs = new BitStream(data))
            {
                bs.Position = 0;
                return FromBitStream(bs);
            }
        }

        /// <summary>
        /// Reads from the stream's current position and leaves it after the 96th bit, so several
        /// instances can be read back to back from one stream.
        /// </summary>
        public static ISAMInstance FromBitStream(BitStream bs)
        {
            ISAMInstance instance = new ISAMInstance();

            uint val;

            bs.Read(out val, 0, 8);
            instance.ISAM_Idx = (byte)val;

            bs.Read(out val, 0, 8);
            instance.RevNum = (byte)val;

            bs.Read(out val, 0, 16);
            instance.VFR = (ushort)val;

            bs.Read(out val, 0, 16);
            instance.VUT = (ushort)val;

            bs.Read(out val, 0, 32);
            instance.ISAMID = val;

            bs.Read(out val, 0, 16);
            instance.FN_S = (ushort)val;
            
            return instance;
        }

        public byte[] ToByteArray()
        {
            using (BitStream bs = new BitStream())
            {
                bs.Write(this.ISAM_Idx, 0, 8);
                bs.Write(this.RevNum, 0, 8);
                bs.Write(this.VFR, 0, 16);
                bs.Write(this.VUT, 0, 16);
                bs.Write(this.ISAMID, 0, 32);
                bs.Write(this.FN_S, 0, 16);
                return bs.ToByteArray();
            }
        }

        public byte ISAM_Idx { get; set; }

        public byte RevNum { get; set; }

        public ushort VFR { get; set; }

        public ushort VUT { get; set; }

        public DateTime? ValidFrom
        {
            get 
            {
                return ITSODataConverter.ITSODateToDateTime(this.VFR);
            }
            set 
            {
            }
        }

        public DateTime? ValidTo
        {
            get
            {
                return ITSODataConverter.ITSODateToDateTime(this.VUT);
            }
            set
            {
            }
        }

        public ushort OID
        {
            get
            {
                try
                {
                    // OID16 is built from the top 16 bits of ISAMID and its Value is returned. If
                    // building it throws any exception, the same top 16 bits are returned
                    // unchanged, so reading OID does not throw.
                    return new OID16((ushort)(this.ISAMID >> 16), OID16.Usage.Any).Value;
                }
                catch (Exception)
                {
                    return (ushort)(this.ISAMID >> 16);
                }
            }
            set
            {
            }
        }

        [XmlIgnore]
        public uint ISAMID { get; set; }

        [XmlElement(ElementName="ISAMID")]
        public string ISAMIDHex
        {
            get
            {
                return this.ISAMID.ToString("X8");
            }
            // Unparsable hex text leaves ISAMID unchanged, while valid text such as "0000ABCD"
            // sets 0xABCD.
            set
            {
                uint outValue;
                if (uint.TryParse(value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out outValue))
                {
                    this.ISAMID = outValue;
                }
            }
        }

        public ushort FN_S { get; set; }
    }
}
