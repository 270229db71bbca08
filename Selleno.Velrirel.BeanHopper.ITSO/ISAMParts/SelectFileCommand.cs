/*
 * Builds a select file command that carries a big-endian file id as its two data bytes and always
 * sends an Le of 0.
 */
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class SelectFileCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.SELECT_FILE;
            }
        }

        public ushort FileId
        {
            get
            {
                // Reads 0 when Data is not exactly two bytes.
                return (ushort)(Data == null || Data.Length != 2 ? 0 : (Data[0] << 8) + Data[1]);
            }
            set
            {
                Data = new byte[2];
                Data[0] = (byte)(value >> 8);
                Data[1] = (byte)value;
            }
        }

        public override byte? Le
        {
            get
            {
                // So ToByteArray appends a trailing zero byte.
                return 0;
            }
        }
    }
}
