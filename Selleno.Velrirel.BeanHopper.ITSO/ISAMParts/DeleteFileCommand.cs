/*
 * Builds a delete file command whose target is encoded purely by the length of Data: one byte
 * holds an SFI shifted left three bits, two bytes hold a big-endian file id. SFI and FileId share
 * that one array, so setting either replaces the other, and each getter returns null unless Data
 * has its length.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class DeleteFileCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.DELETE_FILE;
            }
        }

        /// <summary>
        ///     Target file SFI Value (5 bits) or null if to delete by FID
        /// </summary>
        public byte? SFI
        {
            get
            {
                return (Data == null || Data.Length != 1 ? (byte?) null : (byte) (Data[0] >> 3));
            }
            set
            {
                if (value == null)
                {
                    Data = null;
                    return;
                }
                Data = new byte[1];
                // SFI 5 gives Data 0x28.
                Data[0] = (byte) (value << 3);
            }
        }

        /// <summary>
        ///     Target file FID or null if to delete by SFI
        /// </summary>
        public ushort? FileId
        {
            get
            {
                return (Data == null || Data.Length != 2 ? (ushort?) null : (ushort)((Data[0] << 8) + Data[1]));
            }
            set
            {
                if (value == null)
                {
                    Data = null;
                    return;
                }
                Data = new byte[2];
                // FileId 0x1234 gives Data 12 34.
                Data[0] = (byte) (value >> 8);
                Data[1] = (byte) value;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ForSFI
        {
            get
            {
                return SFI.HasValue;
            }
            // True selects SFI 0; false clears Data even when it held a file id, so ForFileId then
            // also reads false.
            set
            {
                SFI = value ? (byte?) 0 : null;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool ForFileId
        {
            get
            {
                return FileId.HasValue;
            }
            // True selects file id 0; false clears Data the same way.
            set
            {
                FileId = value ? (ushort?) 0 : null;
            }
        }
    }
}
