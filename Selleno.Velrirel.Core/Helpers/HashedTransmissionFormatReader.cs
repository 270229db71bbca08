/*
 * Reads fixed-width hexadecimal fields from a string one after another, two characters per byte,
 * so a nibble is a single character. Each read consumes characters from the current position, so
 * fields must be read in the order they appear in the text, and every typed read parses its
 * characters with the hex number style.
 */
using System;
using System.IO;

namespace Selleno.Velrirel.Core.Helpers
{
    public class HashedTransmissionFormatReader : StringReader
    {
        public HashedTransmissionFormatReader(string s)
            : base(s)
        { 
        }
        
        /// <summary>
        /// bytesToRead is a double so half-byte widths work, e.g. 2.5 reads 5 characters; only
        /// widths larger than the type are rejected, and a width of 0 reads nothing, leaving an
        /// empty string that fails to parse.
        /// </summary>
        public ulong ReadULong(double bytesToRead = 8)
        {
            if(bytesToRead > 8)
                throw new ArgumentOutOfRangeException("bytesToRead");
            
            return ulong.Parse(GetConstructValue(bytesToRead), System.Globalization.NumberStyles.HexNumber);
        }

        public uint ReadUInt(double bytesToRead = 4)
        {
            if(bytesToRead > 4)
                throw new ArgumentOutOfRangeException("bytesToRead");

            return uint.Parse(GetConstructValue(bytesToRead), System.Globalization.NumberStyles.HexNumber);
        }

        public ushort ReadUShort(double bytesToRead = 2)
        {
            if(bytesToRead > 2)
                throw new ArgumentOutOfRangeException("bytesToRead");

            return ushort.Parse(GetConstructValue(bytesToRead), System.Globalization.NumberStyles.HexNumber);
        }
        
        public byte ReadByte()
        {
            return byte.Parse(GetConstructValue(1), System.Globalization.NumberStyles.HexNumber);
        }

        public byte ReadNibble()
        {
            return byte.Parse(GetConstructValue(0.5), System.Globalization.NumberStyles.HexNumber);
        }

        public byte[] ReadByteArray(double bytesToRead)
        {
            return ByteArrayHelper.HexStringToByteArray(GetConstructValue(bytesToRead));
        }

        public string ReadHexString(double bytesToRead)
        {
            return GetConstructValue(bytesToRead); 
        }

        protected string GetConstructValue(double bytesToRead)
        {
            int charsToRead = CalculateCharCount(bytesToRead);

            char[] buffer = new char[charsToRead];

            // Near the end of the string Read returns fewer characters than asked, and the
            // unfilled slots keep the '\0' the buffer started with.
            this.Read(buffer, 0, charsToRead);

            return new string(buffer);
        }

        private int CalculateCharCount(double bytesToRead)
        {
            // The cast truncates: 0.5 gives 1 character, 0.75 gives 1, 1.25 gives 2.
            return (int)(bytesToRead * 2);
        }
    }
}
