/*
 * Holds a file index, its raw bytes, modified and read-only flags and a MAC, and can zero-pad the
 * bytes to a multiple of eight. XmlSerializer writes FileData as hex and emits Modified and
 * ReadOnly only when they are true.
 */
using System;
using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell
{
    // this is actually a wrapper class enclosing the file index and the file data
    public class ShellFile
    {
        /// <summary>
        /// FileData starts null, so it must be set before PadTo8Bytes reads its Length.
        /// </summary>
        public ShellFile()
        {
            FileIndex = 0;
            FileData = null;
            Modified = false;
            MAC = null;
            ReadOnly = false;
        }

        /// <summary>
        /// Keeps a reference to the caller's array, not a copy, until padding replaces it.
        /// </summary>
        public ShellFile(byte index, byte[] data)
        {
            FileIndex = index;
            FileData = data;
            Modified = false;
            MAC = null;
            ReadOnly = false;
        }

        public byte FileIndex
        {
            get;
            set;
        }
        [XmlElement(DataType = "hexBinary")]
        public byte[] FileData
        {
            get;
            set;
        }

        public void PadTo8Bytes()
        {
            // For example, length 13 gives 13 % 8 = 5, so 3 bytes are added to reach 16. Length 16
            // gives 8, which means no padding.
            int addBytes = 8 - (FileData.Length % 8);
            if (addBytes == 8)
            {   // file length is multiple of 8
                addBytes = 0;
            }

            if (addBytes > 0)
            {
                // New array elements default to zero, so the padding bytes are 0x00.
                byte[] newFileData = new byte[FileData.Length + addBytes];
                Array.Copy(FileData, 0, newFileData, 0, FileData.Length);
                FileData = newFileData;
            }
        }

        public bool Modified
        {
            get;
            set;
        }

        public bool ModifiedSpecified
        {
            get
            {
                return Modified;
            }
        }

        public bool ReadOnly
        {
            get;
            set;
        }

        public bool ReadOnlySpecified
        {
            get
            {
                return ReadOnly;
            }
        }

        public byte[] MAC
        {
            get;
            set;
        }
    }
}
