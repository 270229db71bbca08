/*
 * Presents an UPDATE_BINARY Class3Command whose six data bytes hold two 24-bit big-endian sequence
 * numbers, the group number first and then the ISAM number.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class UpdateLog1SequenceNumbersCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return Class3Command.CommandTypeEnum.UPDATE_BINARY;
            }
        }

        /// <summary>
        /// Stored big-endian in bytes 0 to 2.
        /// </summary>
        public uint GroupSequenceNumber
        {
            get
            {
                // Data that is null or not exactly six bytes long reads as 0, both here and in
                // ISAMSequenceNumber.
                if (this.Data == null || this.Data.Length != 6)
                    return 0;

                return (uint)((this.Data[0] << 16) + (this.Data[1] << 8) + this.Data[2]);
            }
            set
            {
                // Data of any other length is replaced by six zero bytes, which discards the other
                // sequence number. Once six bytes exist, each setter touches only its own half.
                if (this.Data == null || this.Data.Length != 6)
                    this.Data = new byte[6];

                // Only the low 24 bits are kept, so 0x01234567 stores 23 45 67 and reads back as
                // 0x234567.
                this.Data[0] = (byte)(value >> 16);
                this.Data[1] = (byte)(value >> 8);
                this.Data[2] = (byte)(value);
            }
        }

        public uint ISAMSequenceNumber
        {
            get
            {
                if (this.Data == null || this.Data.Length != 6)
                    return 0;

                return (uint)((this.Data[3] << 16) + (this.Data[4] << 8) + this.Data[5]);
            }
            set
            {
                if (this.Data == null || this.Data.Length != 6)
                    this.Data = new byte[6];

                this.Data[3] = (byte)(value >> 16);
                this.Data[4] = (byte)(value >> 8);
                this.Data[5] = (byte)(value);
            }
        }
    }
}
