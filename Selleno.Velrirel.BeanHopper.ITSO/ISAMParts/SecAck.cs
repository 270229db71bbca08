/*
 * Parses a secure acknowledgement record bit by bit into fixed fields, a counted list of 16-bit
 * script statuses, a second block of fields and a trailing signature. The input array is kept, and
 * ToByteArray returns it as is whenever it exists. Only an instance built with the parameterless
 * constructor is encoded from its properties, using the same field order and widths the parser
 * uses.
 */
using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class SecAck
    {
        /// <summary>
        /// Set only by the parsing constructor. While it is non-null, later property changes have
        /// no effect on ToByteArray.
        /// </summary>
        private byte[] _originalBytes;

        public byte TDF { get; set; }
        public byte AD { get; set; }
        public byte KID { get; set; }
        public uint DTS { get; set; }
        public ushort ISG { get; set; }
        public uint D_IIN { get; set; }
        public uint D_ISAMID { get; set; }
        public uint S_IIN { get; set; }
        public uint S_ISAMID { get; set; }
        public uint FTS { get; set; }
        public ushort TDFLen { get; set; }
        public ushort[] ScriptStatuses { get; set; }
        public byte TDF2 { get; set; }
        public uint D_ISG2 { get; set; }
        public uint D_IIN2 { get; set; }
        public uint D_ISAMID2 { get; set; }
        public uint S_IIN2 { get; set; }
        public uint S_ISAMID2 { get; set; }
        public uint FTS2 { get; set; }
        public ushort Status { get; set; }
        public byte[] Signature { get; set; }

        public SecAck()
        {
        }

        /// <summary>
        /// The first fields take 27 bytes, then come one count byte, two bytes per status and 22
        /// more bytes. A record with 3 statuses therefore carries 56 bytes before its signature.
        /// </summary>
        public SecAck(byte[] bytes)
        {
            _originalBytes = bytes;

            using (BitStream bs = new BitStream(bytes))
            {
                bs.Position = 0;

                uint val;

                bs.Read(out val, 0, 8);
                this.TDF = (byte)val;

                bs.Read(out val, 0, 8);
                this.AD = (byte)val;

                bs.Read(out val, 0, 8);
                this.KID = (byte)val;

                bs.Read(out val, 0, 24);
                this.DTS = val;

                bs.Read(out val, 0, 16);
                this.ISG = (ushort)val;

                bs.Read(out val, 0, 24);
                this.D_IIN = val;

                bs.Read(out val, 0, 32);
                this.D_ISAMID = val;

                bs.Read(out val, 0, 24);
                this.S_IIN = val;

                bs.Read(out val, 0, 32);
                this.S_ISAMID = val;

                bs.Read(out val, 0, 24);
                this.FTS = val;

                bs.Read(out val, 0, 16);
                this.TDFLen = (ushort)val;

                bs.Read(out val, 0, 8);
                // The count is 8 bits wide, so there can be at most 255 statuses, and a count of
                // zero reads none.
                this.ScriptStatuses = new ushort[val];
                for (int i = 0; i < this.ScriptStatuses.Length; i++)
                {
                    bs.Read(out val, 0, 16);
                    this.ScriptStatuses[i] = (ushort)val;
                }

                bs.Read(out val, 0, 8);
                this.TDF2 = (byte)val;

                // Read at 16 bits even though the property is a uint, and written back at 16 bits.
                bs.Read(out val, 0, 16);
                this.D_ISG2 = val;

                bs.Read(out val, 0, 24);
                this.D_IIN2 = val;

                bs.Read(out val, 0, 32);
                this.D_ISAMID2 = val;

                bs.Read(out val, 0, 24);
                this.S_IIN2 = val;

                bs.Read(out val, 0, 32);
                this.S_ISAMID2 = val;

                bs.Read(out val, 0, 24);
                this.FTS2 = val;

                bs.Read(out val, 0, 16);
                this.Status = (ushort)val;

                // All data after Status becomes the signature. Its size is the remaining bit count
                // divided by 8 and rounded up, so 20 leftover bits give a 3-byte array.
                this.Signature = new byte[(int)Math.Ceiling((bs.Length - bs.Position) / 8.0)];
                bs.Read(this.Signature);
            }
        }

        public byte[] ToByteArray()
        {
            // If we loaded this from data we need to return it exactly as read.
            if (_originalBytes != null)
            {
                // The caller gets the same array that was parsed, not a copy, so changing its
                // bytes also changes what this instance returns later.
                return _originalBytes;
            }

            // ScriptStatuses must be set before this path runs, because its Length is read without
            // a null check.
            using (BitStream bs = new BitStream())
            {
                bs.Write(this.TDF, 0, 8);
                bs.Write(this.AD, 0, 8);
                bs.Write(this.KID, 0, 8);
                bs.Write(this.DTS, 0, 24);
                bs.Write(this.ISG, 0, 16);
                bs.Write(this.D_IIN, 0, 24);
                bs.Write(this.D_ISAMID, 0, 32);
                bs.Write(this.S_IIN, 0, 24);
                bs.Write(this.S_ISAMID, 0, 32);
                bs.Write(this.FTS, 0, 24);
                bs.Write(this.TDFLen, 0, 16);
                
                // The count goes into 8 bits ahead of the statuses, matching the parser.
                bs.Write(this.ScriptStatuses.Length, 0, 8);
                for (int i = 0; i < this.ScriptStatuses.Length; i++)
                {
                    bs.Write(this.ScriptStatuses[i], 0, 16);
                }

                bs.Write(this.TDF2, 0, 8);
                bs.Write(this.D_ISG2, 0, 16);
                bs.Write(this.D_IIN2, 0, 24);
                bs.Write(this.D_ISAMID2, 0, 32);
                bs.Write(this.S_IIN2, 0, 24);
                bs.Write(this.S_ISAMID2, 0, 32);
                bs.Write(this.FTS2, 0, 24);
                bs.Write(this.Status, 0, 16);

                bs.Write(this.Signature);

                return bs.ToByteArray();
            }
        }
    }
}
