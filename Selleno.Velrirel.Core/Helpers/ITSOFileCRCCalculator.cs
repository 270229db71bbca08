/*
 * A running 16-bit CRC kept in the CRC field across calls. The array overload inverts the value
 * before and after feeding its bytes, while the single-byte overload applies one step with no
 * inversion.
 */
using System;

namespace Selleno.Velrirel.Core.Helpers
{
    public class ITSOFileCRCCalculator
    {
        public UInt16 CRC = 0;

        public void UpdateCRC(byte[] bytes)
        {
            //Invert then xor with each byte
            CRC = (UInt16)~CRC;

            foreach (byte b in bytes)
            {
                UpdateCRC(b);
            }

            //Finally invert
            CRC = (UInt16)~CRC;
        }


        public void UpdateCRC(byte ch)
        {
            ch ^= (byte)(CRC & 0xff);
            ch = (byte)(ch ^ (ch << 4));
            CRC = (UInt16)((CRC >> 8) ^ (ch << 8) ^ (ch << 3) ^ (ch >> 4));
        }
    }
}
