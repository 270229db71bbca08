/*
 * Builds an append record command, picking the target file through P2 and sending the record bytes
 * as command data; this class never sets P1.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class AppendRecordCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.APPEND_RECORD;
            }
        }

        /// <summary>
        /// SFI sits in the top five bits of P2, so SFI 5 gives P2 0x28; values above 31 lose high
        /// bits in the byte cast.
        /// </summary>
        public byte SFI
        {
            get
            {
                return (byte) (P2 >> 3);
            }
            set
            {
                P2 = (byte) (value << 3);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ForSFI
        {
            get
            {
                return SFI != 0;
            }
            // True stores SFI 1 and false stores SFI 0, which makes ForFileId true.
            set
            {
                SFI = (byte) (value ? 1 : 0);
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool ForFileId
        {
            get
            {
                return !ForSFI;
            }
            set
            {
                ForSFI = !value;
            }
        }

        public byte[] RecordData
        {
            get
            {
                return Data;
            }
            set
            {
                Data = value;
            }
        }

    }
}
