using System;
using System.IO;

namespace Selleno.Velrirel.Core.Helpers
{
    /// <summary>
    /// A stream addressed in bits, most significant bit first. Position and Length count bits.
    /// Values are written and read as the count bits of the value starting at bitIndex (bit 0 is
    /// the least significant), so Write(0x2A, 0, 6) puts 101010 on the stream. Byte array reads
    /// and writes count whole bytes.
    /// </summary>
    public class BitStream : IDisposable
    {
        private byte[] _buffer;

        public BitStream()
        {
            _buffer = new byte[16];
        }

        /// <summary>
        /// Holds a copy of data, positioned at its first bit.
        /// </summary>
        public BitStream(byte[] data)
        {
            _buffer = (byte[])data.Clone();
            Length = data.Length * 8L;
        }

        public long Position { get; set; }

        public long Length { get; private set; }

        #region Bits
        private void WriteBit(bool bit)
        {
            var index = (int)(Position >> 3);
            if (index >= _buffer.Length)
                Array.Resize(ref _buffer, Math.Max(index + 1, _buffer.Length * 2));

            var mask = (byte)(0x80 >> (int)(Position & 7));
            if (bit)
                _buffer[index] |= mask;
            else
                _buffer[index] &= (byte)~mask;

            Position++;
            if (Position > Length)
                Length = Position;
        }

        private bool ReadBit()
        {
            if (Position >= Length)
                throw new EndOfStreamException("Attempt to read beyond the end of the bit stream");

            var bit = (_buffer[Position >> 3] & (0x80 >> (int)(Position & 7))) != 0;
            Position++;
            return bit;
        }
        #endregion

        #region Write
        public void Write(ulong bits, int bitIndex, int count)
        {
            for (var i = bitIndex + count - 1; i >= bitIndex; i--)
                WriteBit(i < 64 && ((bits >> i) & 1) != 0);
        }

        public void Write(long bits, int bitIndex, int count)
        {
            Write(unchecked((ulong)bits), bitIndex, count);
        }

        public void Write(uint bits, int bitIndex, int count)
        {
            Write((ulong)bits, bitIndex, count);
        }

        public void Write(int bits, int bitIndex, int count)
        {
            Write((long)bits, bitIndex, count);
        }

        public void Write(ushort bits, int bitIndex, int count)
        {
            Write((ulong)bits, bitIndex, count);
        }

        public void Write(short bits, int bitIndex, int count)
        {
            Write((long)bits, bitIndex, count);
        }

        public void Write(byte bits, int bitIndex, int count)
        {
            Write((ulong)bits, bitIndex, count);
        }

        /// <summary>
        /// One bit.
        /// </summary>
        public void Write(bool bit)
        {
            WriteBit(bit);
        }

        /// <summary>
        /// All 8 bits.
        /// </summary>
        public void Write(byte bits)
        {
            Write(bits, 0, 8);
        }

        /// <summary>
        /// All 16 bits.
        /// </summary>
        public void Write(ushort bits)
        {
            Write(bits, 0, 16);
        }

        public void Write(byte[] bytes)
        {
            Write(bytes, 0, bytes.Length);
        }

        public void Write(byte[] bytes, int offset, int count)
        {
            for (var i = offset; i < offset + count; i++)
                Write(bytes[i], 0, 8);
        }
        #endregion

        #region Read
        public void Read(out ulong bits, int bitIndex, int count)
        {
            ulong value = 0;
            for (var i = 0; i < count; i++)
                value = (value << 1) | (ReadBit() ? 1UL : 0UL);
            bits = value << bitIndex;
        }

        public void Read(out uint bits, int bitIndex, int count)
        {
            ulong value;
            Read(out value, bitIndex, count);
            bits = (uint)value;
        }

        public void Read(out int bits, int bitIndex, int count)
        {
            ulong value;
            Read(out value, bitIndex, count);
            bits = unchecked((int)value);
        }

        public void Read(out ushort bits, int bitIndex, int count)
        {
            ulong value;
            Read(out value, bitIndex, count);
            bits = (ushort)value;
        }

        public void Read(out byte bits, int bitIndex, int count)
        {
            ulong value;
            Read(out value, bitIndex, count);
            bits = (byte)value;
        }

        /// <summary>
        /// One bit.
        /// </summary>
        public void Read(out bool bit)
        {
            bit = ReadBit();
        }

        public void Read(byte[] bytes)
        {
            Read(bytes, 0, bytes.Length);
        }

        public void Read(byte[] bytes, int offset, int count)
        {
            for (var i = offset; i < offset + count; i++)
                Read(out bytes[i], 0, 8);
        }
        #endregion

        /// <summary>
        /// The whole stream; a final partial byte is padded with zero bits.
        /// </summary>
        public byte[] ToByteArray()
        {
            var result = new byte[(Length + 7) / 8];
            Array.Copy(_buffer, result, result.Length);
            if ((Length & 7) != 0)
                result[result.Length - 1] &= (byte)(0xFF << (int)(8 - (Length & 7)));
            return result;
        }

        public void Dispose()
        {
        }
    }
}
