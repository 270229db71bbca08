/*
 * Holds one ISAM batch header's fields, its transactions, and the raw header bytes rebuilt from
 * those fields. State drives both BatchState and whether IBatchHeader returns anything, and
 * TotalTransactions is derived from the sequence number fields. BatchHeadersCollection is an
 * observable list of these records with an IsExpanded flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    [System.Serializable]
    public class ISAMBatchHeaderRecord
    {

        public enum StateEnum
        {
            Not_Current,
            Current,
            Deleted
        }

        [ByteArrayClassConverterProperty]
        public byte State { get; set; }

        public StateEnum BatchState
        {
            get
            {
                // Only 0 and 1 have their own states; every other byte maps to Deleted.
                switch (State)
                {
                    case 0:
                        return StateEnum.Not_Current;
                    case 1:
                        return StateEnum.Current;
                    default:
                        return StateEnum.Deleted;
                }
            }
        }

        [ByteArrayClassConverterProperty]
        public uint ISAMID { get; set; }
        
        [ByteArrayClassConverterProperty(ActualSize=3)]
        public uint H { get; set; }

        [ByteArrayClassConverterProperty(ActualSize = 3)]
        public uint STS { get; set; }
        
        [ByteArrayClassConverterProperty(ActualSize = 3)]
        public uint ETS { get; set; }

        [ByteArrayClassConverterProperty]
        public byte VER { get; set; }

        [ByteArrayClassConverterProperty]
        public uint VAL_Add { get; set; }

        [ByteArrayClassConverterProperty]
        public uint VAL_Dec { get; set; }

        [ByteArrayClassConverterProperty(ActualSize = 3)]
        public uint N_Add { get; set; }
        [ByteArrayClassConverterProperty(ActualSize = 3)]
        public uint N_Dec { get; set; }

        /// <summary>
        /// Random 8 byte number appended to the batch header on the SAM to secure writes
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        [ByteArrayClassConverterProperty(ActualSize = 8)]
        public byte[] RND_H { get; set; }

        /// <summary>
        /// Hashed Key Message authentication code on the whole batch header
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        [ByteArrayClassConverterProperty(ActualSize = 8)]
        public byte[] HMAC { get; set; }

        public uint ActualEndSequenceNumber { get; set; }

        public uint TotalTransactions
        {
            get
            {
                // With no actual end recorded but an ETS present, the count is ETS - STS, e.g. STS
                // 100 and ETS 150 give 50. Otherwise it is ActualEndSequenceNumber - STS, plus one
                // for the Current batch: STS 100 and actual end 120 give 21 when current and 20
                // otherwise. The math is uint, so an end below STS wraps to a large number.
                if (ActualEndSequenceNumber == 0 && ETS != 0)
                    return ETS - STS;
                return ActualEndSequenceNumber - STS + (BatchState == StateEnum.Current ? 1U : 0);
            }
            // Assigned values are discarded.
            set { }
        }

        public List<TransactionRecord> Transactions { get; set; } 

        [XmlAttribute(DataType = "hexBinary")]
        public byte[] IBatchHeader
        {
            get
            {
                // A Current batch (State 1) yields null; otherwise fields are written in
                // declaration order, with H, STS, ETS, N_Add and N_Dec as 24-bit values matching
                // their three-byte ActualSize.
                if (State == 1)
                    return null;
                using (var bs = new BitStream())
                {
                    bs.Write(ISAMID);
                    bs.Write(H, 0, 24);
                    bs.Write(STS, 0, 24);
                    bs.Write(ETS, 0, 24);
                    bs.Write(VER);
                    bs.Write(VAL_Add);
                    bs.Write(VAL_Dec);
                    bs.Write(N_Add, 0, 24);
                    bs.Write(N_Dec, 0, 24);
                    bs.Write(RND_H);
                    bs.Write(HMAC);
                    return bs.ToByteArray();
                }
            }
            // Assigned bytes are discarded; the fields remain the source.
            set
            {
            }
        }

    }

    [System.Serializable]
    public class BatchHeadersCollection : ObservableCollection<ISAMBatchHeaderRecord>
    {
        public BatchHeadersCollection(): base()
        {
            IsExpanded = true;  // so the root is open by default
        }

        public bool IsExpanded { get; set; }        // Use to display tree control

    }
}
