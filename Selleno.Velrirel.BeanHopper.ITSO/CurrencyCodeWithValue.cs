/*
 * Pairs a packed currency-code byte with an amount stored unscaled: bits 0–1 choose the symbol,
 * bits 2–3 choose a power-of-ten multiplier, and bits 4–7 are ignored.
 */
using System;

namespace Selleno.Velrirel.BeanHopper.ITSO
{
    public class CurrencyCodeWithValue
    {
        public CurrencyCodeWithValue(byte bits, long value)
        {
            this.CurrencyCodeBits = bits;
            this.UnScaledValue = value;
        }

        public byte CurrencyCodeBits { get; set; }

        public long UnScaledValue { get; set; }

        /// <summary>
        /// Example: bits 0x05 give symbol € (0x05 &amp; 3 = 1) and factor 10 ((0x05 &gt;&gt; 2)
        /// &amp; 3 = 1), so an unscaled 123 becomes 1230.
        /// </summary>
        public long ScaledValue { get { return UnScaledValue * ScalingFactor; } }

        public string Symbol
        {
            get
            {
                switch(CurrencyCodeBits & 0x3)
                {
                    case 0:
                        return "£";
                    case 1:
                        return "€";
                    default:
                        // Codes 2 and 3 have no symbol and yield an empty string.
                        return "";
                }
            }
        }

        public UInt16 ScalingFactor
        {
            get
            {
                switch((CurrencyCodeBits >> 2) & 0x3)
                {
                    case 0:
                        return 1;
                    case 1:
                        return 10;
                    case 2:
                        return 100;
                    default:
                        return 1000;
                }
            }
        }
    }
}
