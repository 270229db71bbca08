/*
 * Builds a serializable ISAM header from 144 bits. A 16-bit leading field is skipped, then eight
 * fields of 24, 16, 28, 4, 8, 16, 16 and 16 bits are read in that order.
 */
using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    [Serializable]
    public class ISAMHeader
    {
        /// <summary>
        /// Reads from the stream's current position rather than resetting it, so the caller must
        /// place the stream at the header's start. On return the stream sits just past the last
        /// field.
        /// </summary>
        public static ISAMHeader FromBitStream(BitStream bs)
        {
            ISAMHeader header = new ISAMHeader();

            uint val = 0;

            // Skip the Magic Number.
            bs.Position += 16;

            bs.Read(out val, 0, 24);
            header.IIN = val;

            bs.Read(out val, 0, 16);
            header.IID = (ushort)val;

            bs.Read(out val, 0, 28);
            header.IRN = val;

            bs.Read(out val, 0, 4);
            header.ICHD = (byte)val;

            bs.Read(out val, 0, 8);
            header.IFVC = (byte)val;

            bs.Read(out val, 0, 16);
            header.IVALID = (ushort)val;

            bs.Read(out val, 0, 16);
            header.IEXP = (ushort)val;

            bs.Read(out val, 0, 16);
            header.IHCRC = (ushort)val;

            return header;
        }

        /// <summary>
        /// Starts at bit 0 of the array and disposes the stream once the header is read.
        /// </summary>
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
