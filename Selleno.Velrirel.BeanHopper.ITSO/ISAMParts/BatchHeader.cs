namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    using System.Collections.Generic;

    // This is a structured Batch Header for storing information in an easier to handle format as we exprt or discard 
    // from/to the SAM/ISAM. It has been flattened for ease of use.

    [System.SerializableAttribute()]
    public class BatchHeader
    {
        /// <summary>
        /// The fields are public so that the serializer includes them. The ID list starts empty,
        /// never null.
        /// </summary>
        public byte BatchHeaderRecordID;
        public uint BatchHeaderSequenceNumber;
        public List<ushort> TransactionFileIDs = new List<ushort>();
    }

}
