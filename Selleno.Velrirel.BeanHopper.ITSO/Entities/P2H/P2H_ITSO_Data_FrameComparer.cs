/*
 * Treats two P2H data frames as the same transaction when their trailer sealer ID and sequence
 * number strings are equal, which lets sets and Distinct drop duplicates. The comparison is
 * ordinal and case-sensitive, so "00000A" and "00000a" count as different.
 */
using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    public class P2H_ITSO_Data_FrameComparer : IEqualityComparer<ITSO_Data_Frame>
    {
        public bool Equals(ITSO_Data_Frame x, ITSO_Data_Frame y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
            {
                return false;
            }

            return x.ITSO_DF_Trailer.ITSO_SealerID == y.ITSO_DF_Trailer.ITSO_SealerID 
                && x.ITSO_DF_Trailer.ITSO_Seq_Num == y.ITSO_DF_Trailer.ITSO_Seq_Num;
        }

        public int GetHashCode(ITSO_Data_Frame dataFrame)
        {
            if (ReferenceEquals(dataFrame, null))
            {
                return 0;
            }

            int hashSealerId = dataFrame.ITSO_DF_Trailer.ITSO_SealerID == null ? 0 : dataFrame.ITSO_DF_Trailer.ITSO_SealerID.GetHashCode();
            int hashSequenceNumber = dataFrame.ITSO_DF_Trailer.ITSO_Seq_Num == null ? 0 : dataFrame.ITSO_DF_Trailer.ITSO_Seq_Num.GetHashCode();

            // XOR of the two field hashes, with a null field counting as 0. Frames that Equals
            // accepts therefore always get the same hash.
            return hashSealerId ^ hashSequenceNumber;

        }
    }
}
