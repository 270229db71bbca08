/*
 * Packs the EN1545 day-type flags into one byte, with one bit for each weekday and one for a
 * special day, and unpacks them again through Value.
 */
using System;
using Selleno.Velrirel.Core;

namespace Selleno.Velrirel.Core.EN1545
{
    /// <summary>   
    /// EN1545 day type structure used as the different DayType structures are a similar 
    /// format
    /// </summary>
    public class DayOfWeek
    {
        public DayOfWeek() { }
        /// <summary>
        /// Sets all eight flags at once from the byte through the Value setter.
        /// </summary>
        public DayOfWeek(byte value) { Value = value; }

        public bool Monday { get; set; }
        public bool Tuesday { get; set; }
        public bool Wednesday { get; set; }
        public bool Thursday { get; set; }
        public bool Friday { get; set; }
        public bool Saturday { get; set; }
        public bool Sunday { get; set; }
        public bool SpecialDay { get; set; }

        public byte Value
        {
            get
            {
                // Adds the weight of each set flag; because the weights are distinct powers of
                // two, the sum is the same as a bitwise OR. For example, Monday, Friday and Sunday
                // give 0x01+0x10+0x40 = 0x51.
                return (byte)( ( Monday ? 0x01 : 0x00 ) +
                               ( Tuesday ? 0x02 : 0x00 ) +
                               ( Wednesday ? 0x04 : 0x00 ) +
                               ( Thursday ? 0x08 : 0x00 ) +
                               ( Friday ? 0x10 : 0x00 ) +
                               ( Saturday ? 0x20 : 0x00 ) +
                               ( Sunday ? 0x40 : 0x00 ) +
                               ( SpecialDay ? 0x80 : 0x00 ) );
            }

            set
            {
                // Every flag is overwritten, so assigning 0 clears all eight, and 0x81 sets only
                // Monday and SpecialDay.
                Monday = ( ( value & 0x01 ) != 0x00 );
                Tuesday = ( ( value & 0x02 ) != 0x00 );
                Wednesday = ( ( value & 0x04 ) != 0x00 );
                Thursday = ( ( value & 0x08 ) != 0x00 );
                Friday = ( ( value & 0x10 ) != 0x00 );
                Saturday = ( ( value & 0x20 ) != 0x00 );
                Sunday = ( ( value & 0x40 ) != 0x00 );
                SpecialDay = ( ( value & 0x80 ) != 0x00 );
            }
        }
    }
}
