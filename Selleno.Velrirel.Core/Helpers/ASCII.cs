using System;
using System.Linq;
using System.Text;

namespace Selleno.Velrirel.Core.Helpers
{
    /// <summary>
    /// Helper Class for strings and Ascii stuff
    /// </summary>
    public static class ASCII
    {
        /// <summary>
        /// Get the Bytes from string in UTF-8 Format
        /// </summary>
        /// <param name="s">string to convert to bytes</param>
        /// <returns>UTF-8 byte array of string</returns>
        public static byte[] GetBytes(string s)
        {
            // Despite the class name, output is UTF-8, so non-ASCII characters take several bytes.
            return Encoding.UTF8.GetBytes(s);
        }

        /// <summary>
        /// Get a string from a byte array in UTF-8
        /// </summary>
        /// <param name="s">byte array to convert in UTF-8 format</param>
        /// <returns>String decoded from UTF-8</returns>
        public static string GetString(byte[] s)
        {
            // Uses the three-argument overload with the full length, so the whole array is
            // decoded.
            return Encoding.UTF8.GetString(s, 0, s.Length);
        }

        /// <summary>
        /// Decodes only bytes start through start+len-1 as UTF-8; both must lie inside s, e.g.
        /// start 2, len 3 reads s[2]..s[4].
        /// </summary>
        public static string GetString(byte[] s, int start, int len)
        {
            return Encoding.UTF8.GetString(s, start, len);
        }


    }
}
