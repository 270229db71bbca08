/*
 * Holds one 13-byte Log1 index entry, read from and written to bits in the same order, plus a list
 * of SecAck records carried in a separate SDF blob. LoadSDFData and ToLog1ByteArray share one
 * framing: each record is a 0xFF 0xFF marker, a one-byte length and that many bytes. The blob ends
 * in two zero bytes that stop the reader. The file ID and index properties split the 16-bit start
 * and end indexes.
 */
using System.Collections.Generic;
using System.IO;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class Log1Entry
    {
        public Log1Entry()
        {
        }

        public uint ISAM_SEQ { get; set; }
        public uint ISAM_GROUP_SEQ { get; set; }
        public ushort ISAM_LOG1_ID_MS15 { get; set; }
        public ushort Start_Index { get; set; }
        public ushort End_Index { get; set; }
        public byte C_Flag { get; set; }
        /// <summary>
        /// The top bit of each index replaces the low bit of the ID. With ID 0xAA04 and Start_Index
        /// 0x8005, StartFileID is 0xAA05 and StartFileIndex is 5.
        /// </summary>
        public ushort StartFileID { get { return (ushort)((ISAM_LOG1_ID_MS15 & 0xFFFE) | (Start_Index >> 15)); } }
        public ushort EndFileID { get { return (ushort)((ISAM_LOG1_ID_MS15 & 0xFFFE) | (End_Index >> 15)); } }
        public ushort StartFileIndex { get { return (ushort)(Start_Index & 0x7FFF); } }
        public ushort EndFileIndex { get { return (ushort)(End_Index & 0x7FFF); } }

        public List<SecAck> IDFs { get; set; }

        /// <summary>
        /// Reads 104 bits from bit 0: two 24-bit sequence numbers with the group sequence first,
        /// then three 16-bit fields and an 8-bit flag.
        /// </summary>
        public Log1Entry(byte[] bytes)
        {
            using (BitStream bs = new BitStream(bytes))
            {
                bs.Position = 0;

                uint value;

                bs.Read(out value, 0, 24);
                this.ISAM_GROUP_SEQ = value;

                bs.Read(out value, 0, 24);
                this.ISAM_SEQ = value;

                bs.Read(out value, 0, 16);
                this.ISAM_LOG1_ID_MS15 = (ushort)value;

                bs.Read(out value, 0, 16);
                this.Start_Index = (ushort)value;

                bs.Read(out value, 0, 16);
                this.End_Index = (ushort)value;

                bs.Read(out value, 0, 8);
                this.C_Flag = (byte)value;
            }
        }

        public byte[] ToIdxByteArray()
        {

            using (BitStream bs = new BitStream())
            {
                bs.Write(this.ISAM_GROUP_SEQ, 0, 24);
                bs.Write(this.ISAM_SEQ, 0, 24);
                bs.Write(this.ISAM_LOG1_ID_MS15, 0, 16);
                bs.Write(this.Start_Index, 0, 16);
                bs.Write(this.End_Index, 0, 16);
                bs.Write(this.C_Flag, 0, 8);
                return bs.ToByteArray();
            }
        }

        /// <summary>
        /// Fixes the ID to 0xAA04, whose low bit is zero, so the file ID properties take their low
        /// bit only from the top bit of each index.
        /// </summary>
        public Log1Entry(uint groupSeq, uint isamSeq, ushort startIndex, ushort endIndex, List<SecAck> idfs, byte cFlag)
        {
            this.ISAM_SEQ = isamSeq;
            this.ISAM_GROUP_SEQ = groupSeq;
            this.ISAM_LOG1_ID_MS15 = 0xAA04;
            this.Start_Index = startIndex;
            this.End_Index = endIndex;
            this.IDFs = idfs;
            this.C_Flag = cFlag;
        }

        /// <summary>
        /// Extracts the SDF records from the SDF data and fills the IDFs property
        /// </summary>
        /// <param name="bytes"></param>
        public void LoadSDFData(byte[] bytes)
        {
            List<SecAck> idfs = new List<SecAck>();

            ushort pos = 0;

            // At least six bytes must remain from pos for another record to be read. Any byte pair
            // other than 0xFF 0xFF, such as the two trailing zeros, ends the loop.
            while (bytes.Length > pos + 5 && bytes[pos] == 0xFF && bytes[pos + 1] == 0xFF)
            {
                byte length = bytes[pos + 2];
                pos += 3;

                // A body that runs past the last byte is skipped, but the position still
                // advances past it.
                if (pos + length <= bytes.Length)
                {
                    byte[] idfBytes = new byte[length];
                    System.Array.Copy(bytes, pos, idfBytes, 0, length);
                    idfs.Add(new SecAck(idfBytes));
                }

                pos += length;
            }

            this.IDFs = idfs;
        }

        /// <summary>
        /// Produces a 0xFF 0xFF marker and a length byte before each body, then two zero bytes,
        /// as LoadSDFData reads them.
        /// </summary>
        public byte[] ToLog1ByteArray()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // When IDFs is null the result is just the two zero bytes.
                if (this.IDFs != null)
                    foreach (var secAck in this.IDFs)
                    {
                        ms.WriteByte(0xFF);
                        ms.WriteByte(0xFF);
                        byte[] idf = secAck.ToByteArray();
                        // The length is stored in one byte, so only bodies of 255 bytes or fewer
                        // keep their length when LoadSDFData reads them back.
                        ms.WriteByte((byte)idf.Length);
                        ms.Write(idf, 0, idf.Length);
                    }

                ms.WriteByte(0);
                ms.WriteByte(0);

                return ms.ToArray();
            }
        }
    }
}
