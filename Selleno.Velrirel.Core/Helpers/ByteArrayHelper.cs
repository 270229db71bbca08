using System;
using System.Globalization;
using System.Text;

namespace Selleno.Velrirel.Core.Helpers
{
    public static class ByteArrayHelper
    {
        /// <summary>
        /// Upper case hex with no separators; null gives an empty string.
        /// </summary>
        public static string ByteArrayToHexString(this byte[] data)
        {
            if (data == null)
                return "";

            var sb = new StringBuilder(data.Length * 2);
            foreach (var b in data)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// Parses hex digits two to a byte; an odd count is taken as having a leading zero. With
        /// ignoreWhitespace, spaces and line breaks between the digits are skipped.
        /// </summary>
        public static byte[] HexStringToByteArray(string hex, bool ignoreWhitespace = true)
        {
            if (hex == null)
                return null;

            if (ignoreWhitespace)
            {
                var sb = new StringBuilder(hex.Length);
                foreach (var c in hex)
                    if (!char.IsWhiteSpace(c))
                        sb.Append(c);
                hex = sb.ToString();
            }

            if (hex.Length % 2 != 0)
                hex = "0" + hex;

            var result = new byte[hex.Length / 2];
            for (var i = 0; i < result.Length; i++)
                result[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return result;
        }

        /// <summary>
        /// Orders two arrays byte by byte, then by length; 0 means equal.
        /// </summary>
        public static int Compare(byte[] a, byte[] b)
        {
            var result = Compare(a, 0, b, 0, Math.Min(a.Length, b.Length));
            return result != 0 ? result : a.Length.CompareTo(b.Length);
        }

        public static int Compare(byte[] a, int offsetA, byte[] b, int offsetB, int length)
        {
            for (var i = 0; i < length; i++)
            {
                if (a[offsetA + i] != b[offsetB + i])
                    return a[offsetA + i] < b[offsetB + i] ? -1 : 1;
            }
            return 0;
        }

        public static bool IsZeros(byte[] data)
        {
            return data == null || Array.TrueForAll(data, b => b == 0);
        }

        /// <summary>
        /// Pads data with padChar up to length bytes, on the left or on the right; longer data is
        /// returned unchanged.
        /// </summary>
        public static byte[] PadArray(byte[] data, int length, char padChar, bool padLeft)
        {
            data = data ?? new byte[0];
            if (data.Length >= length)
                return data;

            var result = new byte[length];
            for (var i = 0; i < length; i++)
                result[i] = (byte)padChar;
            Array.Copy(data, 0, result, padLeft ? length - data.Length : 0, data.Length);
            return result;
        }

        /// <summary>
        /// Moves every byte count places to the left, the first ones coming round to the end.
        /// </summary>
        public static byte[] RotateLeft(byte[] data, int count)
        {
            var result = new byte[data.Length];
            for (var i = 0; i < data.Length; i++)
                result[i] = data[(i + count) % data.Length];
            return result;
        }

        public static byte[] RotateRight(byte[] data, int count)
        {
            return RotateLeft(data, data.Length - count % data.Length);
        }

        /// <summary>
        /// Shifts the whole array right by the given number of bits, filling with zeros.
        /// </summary>
        public static byte[] ShiftRight(byte[] data, int bits)
        {
            var result = new byte[data.Length];
            for (var i = data.Length * 8 - 1; i >= bits; i--)
            {
                var from = i - bits;
                if ((data[from >> 3] & (0x80 >> (from & 7))) != 0)
                    result[i >> 3] |= (byte)(0x80 >> (i & 7));
            }
            return result;
        }

        /// <summary>
        /// Shifts the whole array left by the given number of bits, filling with zeros.
        /// </summary>
        public static byte[] ShiftLeft(byte[] data, int bits)
        {
            var result = new byte[data.Length];
            for (var i = 0; i < data.Length * 8 - bits; i++)
            {
                var from = i + bits;
                if ((data[from >> 3] & (0x80 >> (from & 7))) != 0)
                    result[i >> 3] |= (byte)(0x80 >> (i & 7));
            }
            return result;
        }

        /// <summary>
        /// The first length bytes of data.
        /// </summary>
        public static byte[] TrimEnd(byte[] data, int length)
        {
            var result = new byte[Math.Min(length, data.Length)];
            Array.Copy(data, result, result.Length);
            return result;
        }
    }
}
