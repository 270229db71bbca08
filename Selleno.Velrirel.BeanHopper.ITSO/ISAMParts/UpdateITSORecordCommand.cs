/*
 * Presents a Class3Command of type UPDATE_ITSO_RECORD. P1 holds the record number, P2 holds a
 * shifted SFI, and Data holds the record bytes, which can also be edited as hex text.
 */
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class UpdateITSORecordCommand : Class3Command
    {
        public override CommandTypeEnum CommandType
        {
            get
            {
                return Class3Command.CommandTypeEnum.UPDATE_ITSO_RECORD;
            }
        }

        public byte RecordToUpdate
        {
            get { return P1; }
            set { P1 = value; }
        }

        public byte SFI
        {
            get { return (byte)(P2 >> 3); }
            // The SFI sits in bit 3 and above of P2, and 4 is always set below it. SFI 1 gives P2
            // 0x0C, and reading shifts 0x0C right by 3 to get 1 back.
            set { P2 = (byte)((value << 3) | 4); }
        }

        [XmlIgnore]
        public bool ForSFI
        {
            get { return SFI != 0; }
            // Sets SFI only to 1 or 0, so false makes P2 equal 4 and ForFileId true.
            set { SFI = (byte)(value ? 1 : 0); }
        }

        [XmlIgnore]
        public bool ForFileId
        {
            get { return !ForSFI; }
            set { ForSFI = !value; }
        }

        public string DataAsHexString
        {
            get { return ByteArrayHelper.ByteArrayToHexString(this.RecordData); }
            set { this.RecordData = ByteArrayHelper.HexStringToByteArray(value, true); }
        }

        public byte[] RecordData
        {
            get { return Data; }
            set { Data = value; }
        }
    }
}
