/*
 * Builds an update binary command carrying a 16-bit offset in P1 and P2 and the bytes to write as
 * data, which can also be given as a hex string.
 */
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class UpdateBinaryCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.UPDATE_BINARY;
            }
        }

        public ushort FileOffset
        {
            get
            {
                // Offset 0x0104 gives P1 0x01 and P2 0x04.
                return (ushort)((P1 << 8) + P2);
            }
            set
            {
                P1 = (byte)(value >> 8);
                P2 = (byte)value;
            }
        }

        /// <summary>
        /// Public setter over the base one, so the 255-byte limit still applies.
        /// </summary>
        public new byte[] Data { 
            get
            {
                return base.Data;
            }
            set
            {
                base.Data = value;
            } 
        }

        public string DataAsHexString
        {
            get
            {
                return ByteArrayHelper.ByteArrayToHexString(Data);
            }
            set
            {
                Data = ByteArrayHelper.HexStringToByteArray(value, true);
            }
        }
    }
}
