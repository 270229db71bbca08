/*
 * Builds a create file command whose data block describes the new file: its type, file id, size,
 * record length and security attributes. Every setter that changes one of these fields calls
 * BuildData, which rebuilds the whole Data array from current values, so properties can be set in
 * any order and the last write wins. Until one of those setters runs, Data stays null and the
 * command carries no data. SFI is a view over the top five bits of FileId rather than a separate
 * field.
 */
using System;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class CreateFileCommand : Class3Command
    {
        public enum ITSOFileType
        {
            DataFile = 0x24,
            Transparent = 0xE9,
            TransparentInXMEM = 0x69,
            LinearFixedByFileId = 0x89,
            LinearFixedBySFI = 0x99,
            LinearFixedInXMEMByFileId = 0x09,
            LinearFixedInXMEMBySFI = 0x19,
            VariableByFileId = 0xA9,
            VariableBySFI = 0xB9,
            VariableInXMEMByFileId = 0x29,
            VariableInXMEMBySFI = 0x39,
            CyclicInXMEMByFileId = 0x49,
            CyclicInXMEMBySFI = 0x59,
            CyclicByFileId = 0xC9,
            CyclicBySFI = 0xD9,
        }

        /// <summary>
        /// Default type; it reaches Data only once a setter triggers BuildData.
        /// </summary>
        private ITSOFileType _fileType = ITSOFileType.LinearFixedBySFI;
        private byte[] _securityAttributes;
        private ushort _efSize;
        private byte _recordLength;
        private ushort _fileId;

        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.CREATE_FILE;
            }
        }

        /// <summary>
        /// Lists the enum names that FileTypeName can take.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string[] ITSOFileTypes
        {
            get
            {
                return Enum.GetNames(typeof (ITSOFileType));
            }
        }

        public string FileTypeName
        {
            get
            {
                return Enum.GetName(typeof(ITSOFileType), FileType);
            }
            set
            {
                // Strings that fail Enum.TryParse are ignored, leaving FileType and Data
                // unchanged.
                ITSOFileType fileType;
                if (Enum.TryParse(value, out fileType))
                    FileType = fileType;
            }
        }

        // Applies to all files
        public ITSOFileType FileType
        {
            get
            {
                return _fileType;
            }
            set
            {
                _fileType = value;
                BuildData();
            }
        }

        /// <summary>
        /// DataFile entries take a 7-byte header and other types a 12-byte header, each followed by
        /// the security attributes; if the total exceeds 255 bytes the base Data setter throws.
        /// </summary>
        private void BuildData()
        {
            if (FileType == ITSOFileType.DataFile)
            {
                // FileId is written big-endian after the fixed bytes; EFSize and RecordLength are
                // not part of this layout.
                Data = new byte[7 + LenSec];
                Data[0] = (byte) _fileType;
                Data[1] = 0xFA;
                Data[2] = 2;  // 2 bytes to follow for size
                Data[3] = LenSec;
                Data[4] = 0; //  never Length Fci
                Data[5] = (byte) (FileId >> 8);
                Data[6] = (byte) FileId;
                if (LenSec > 0)
                    Array.Copy(SecurityAttributes, 0, Data, 7, LenSec);
            }
            else
            {
                // Bytes 1, 2, 7 and 8 stay zero. Example: LinearFixedBySFI, FileId 0x2800, EFSize
                // 0x0120, RecordLength 32 and no attributes give 99 00 00 28 00 01 20 00 00 20 00
                // 00.
                Data = new byte[12 + LenSec];
                Data[0] = (byte) _fileType;
                Data[3] = (byte) (FileId >> 8);
                Data[4] = (byte) FileId;
                Data[5] = (byte) (EFSize >> 8);
                Data[6] = (byte) EFSize;
                Data[9] = RecordLength;
                Data[10] = LenSec;
                Data[11] = LenFCI;
                if (LenSec > 0)
                    Array.Copy(SecurityAttributes, 0, Data, 12, LenSec);
            }
        }

        // Applies to all files
        public byte[] SecurityAttributes
        {
            get
            {
                return _securityAttributes;
            }
            set
            {
                _securityAttributes = value;
                BuildData();
            }
        }

        /// <summary>
        /// Empty or null text clears the attributes, and a null array reads back as an empty
        /// string; both paths rebuild Data through SecurityAttributes.
        /// </summary>
        public string SecurityAttributesAsByteString
        {
            get
            {
                return SecurityAttributes == null ? "" : ByteArrayHelper.ByteArrayToHexString(SecurityAttributes);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    SecurityAttributes = null;
                    return;
                }
                SecurityAttributes = ByteArrayHelper.HexStringToByteArray(value, true);
            }
        }

        // Calculated length of SecurityAttributes
        public byte LenSec
        {
            get
            {
                // Zero when no attributes are set, so BuildData then skips the copy.
                return (byte) (SecurityAttributes == null ? 0 : SecurityAttributes.Length);
            }
        }

        // The length of any File Control Information -- Not Used
        public byte LenFCI { get { return 0; } }

        /// <summary>
        /// Written big-endian into bytes 5 and 6 for non-DataFile types only.
        /// </summary>
        public ushort EFSize
        {
            get
            {
                return _efSize;
            }
            set
            {
                _efSize = value;
                BuildData();
            }
        }

        /// <summary>
        /// Lands in byte 9 for non-DataFile types.
        /// </summary>
        public byte RecordLength
        {
            get
            {
                return _recordLength;
            }
            set
            {
                _recordLength = value;
                BuildData();
            }
        }

        public ushort FileId
        {
            get
            {
                return _fileId;
            }
            set
            {
                _fileId = value;
                BuildData();
            }
        }

        /// <summary>
        /// SFI 5 sets FileId to 0x2800; reading shifts right 11 bits, so the low 11 bits of FileId
        /// are ignored. Setting SFI also rebuilds Data through FileId.
        /// </summary>
        public byte SFI
        {
            get
            {
                return (byte) (FileId >> 11);
            }
            set
            {
                FileId = (ushort) (value << 11);
            }
        }

        /// <summary>
        /// True only for the six BySFI types; SFI and FileId are encoded the same way whatever this
        /// returns.
        /// </summary>
        public bool BySFI
        {
            get
            {
                switch (FileType)
                {
                    case ITSOFileType.LinearFixedInXMEMBySFI:
                    case ITSOFileType.VariableInXMEMBySFI:
                    case ITSOFileType.CyclicInXMEMBySFI:
                    case ITSOFileType.LinearFixedBySFI:
                    case ITSOFileType.VariableBySFI:
                    case ITSOFileType.CyclicBySFI:
                        return true;
                }
                return false;
            }
        }
    }
}
