using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    [Serializable]
    public class ISAMHeader
    {
        /// <summary>
        /// Reads from the stream's current position and advances it. The first 16 bits are skipped
        /// without being checked.
        /// </summary>
        public static ISAMHeader FromBitStream(BitStream bs)
        {
            ISAMHeader sostdTag = new ISAMHeader();

            uint val = 0;

            // Skip the Magic Number.
            bs.Position += 16;

            bs.Read(out val, 0, 24);
            sostdTag.IIN = val;

            bs.Read(out val, 0, 16);
            sostdTag.IID = (ushort)val;

            // The 28-bit IRN and the 4-bit ICHD together fill four bytes.
            bs.Read(out val, 0, 28);
            sostdTag.IRN = val;

            bs.Read(out val, 0, 4);
            sostdTag.ICHD = (byte)val;

            bs.Read(out val, 0, 8);
            sostdTag.IFVC = (byte)val;

            bs.Read(out val, 0, 16);
            sostdTag.IVALID = (ushort)val;

            bs.Read(out val, 0, 16);
            sostdTag.IEXP = (ushort)val;

            bs.Read(out val, 0, 16);
            sostdTag.IHCRC = (ushort)val;

            return sostdTag;
        }

        public static ISAMHeader FromByteArray(byte[] data)
        {
            using (BitStream bs = new BitStream(data))
            {
                bs.Position = 0;
                return FromBitStream(bs);
            }
        }

        public uint IIN { get; set; }
        public ushort IID { get; set; }
        public uint IRN { get; set; }
        public byte ICHD { get; set; }
        public byte IFVC { get; set; }
        public ushort IVALID { get; set; }
        public ushort IEXP { get; set; }
        public ushort IHCRC { get; set; }
    }
}
