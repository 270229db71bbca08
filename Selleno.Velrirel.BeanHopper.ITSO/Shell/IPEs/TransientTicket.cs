using System;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    /// A record of the cyclic log: TTLength (8 bits, the bytes used, 0 for an empty record),
    /// TTBitMap2 (8), the date-time stamp (24), the origin location definition and, when the
    /// bitmap says so, the destination location definition.
    /// </summary>
    public class TransientTicket
    {
        public class TTBitMap2Flags
        {
            public TTBitMap2Flags(byte value)
            {
                DestinationStructurePresent = (value & 0x01) != 0;
            }

            public bool DestinationStructurePresent { get; set; }
        }

        public byte TTLength { get; set; }
        public TTBitMap2Flags TTBitMap2 { get; set; }
        [DateTimeStampFormat]
        public uint DateTimeStamp { get; set; }
        public LocationDefinition OriginLocation { get; set; }
        public LocationDefinition DestinationTT { get; set; }

        public static TransientTicket ReadFromBitStream(BitStream bs)
        {
            var tt = new TransientTicket();
            ulong val;
            bs.Read(out val, 0, 8);
            tt.TTLength = (byte)val;
            bs.Read(out val, 0, 8);
            tt.TTBitMap2 = new TTBitMap2Flags((byte)val);
            if (tt.TTLength == 0)
                return tt;

            bs.Read(out val, 0, 24);
            tt.DateTimeStamp = (uint)val;
            tt.OriginLocation = LocationDefinition.ReadLocationDefinition(1, bs);
            if (tt.TTBitMap2.DestinationStructurePresent)
                tt.DestinationTT = LocationDefinition.ReadLocationDefinition(1, bs);
            return tt;
        }
    }
}
