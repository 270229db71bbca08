using System;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    /// Base of the IPE (product) classes. On the media an IPE is: IPELength (6 bits, in blocks of
    /// BlockSize bytes, the whole IPE), IPEBitMap (6), IPEFormatRevision (4), the IIN (24) when
    /// bit 0 of the bitmap is set, the TYP specific data, zero padding, then the seal trailer: KID
    /// (4), INP (4), ISAMID (32), ISAMS (32) and the 8 byte Seal. A value group file follows the
    /// IPE when the directory entry has value groups.
    /// </summary>
    [Serializable]
    public abstract class IPETYP
    {
        /// <summary>
        /// Bytes of the seal trailer that ends both the IPE and its value group file.
        /// </summary>
        public const int TrailerLength = 17;

        public byte IPELength { get; set; }
        public byte IPEBitMap { get; set; }
        public byte IPEFormatRevision { get; set; }
        [HexFormat]
        public uint IIN { get; set; }
        [ITSODateFormat]
        public byte RemoveDate { get; set; }
        public byte KID { get; set; }
        public byte INP { get; set; }
        [HexFormat]
        public uint ISAMID { get; set; }
        public uint ISAMS { get; set; }
        [XmlElement(DataType = "hexBinary")]
        public byte[] Seal { get; set; }
        public bool Modified { get; set; }

        public virtual byte BlockSize
        {
            get { return 4; }
        }

        [XmlIgnore]
        public IPEDirectoryEntry SourceDirectoryEntry { get; set; }

        [XmlIgnore]
        public IPEValueGroupFile ValueGroupDataFile { get; set; }

        public abstract void LoadIPESpecificData(byte[] ipeData);

        public abstract byte[] GetIPESpecificData();

        /// <summary>
        /// Only the TYPs with value groups override this.
        /// </summary>
        public virtual void LoadVGSpecificData(byte[] data)
        {
        }

        public virtual IPETYP Clone()
        {
            return (IPETYP)MemberwiseClone();
        }

        /// <summary>
        /// The most recent value group data, or null without a value group file.
        /// </summary>
        public IPEValueGroupData GetCurrentValueGroupData()
        {
            if (ValueGroupDataFile == null)
                return null;

            var sorted = ValueGroupDataFile.GetSortedValueGroupData();
            return sorted.Count == 0 ? null : sorted[0];
        }

        /// <summary>
        /// Parses the IPE from the start of data, and the value group file after it when the
        /// directory entry says there is one.
        /// </summary>
        public void Load(byte[] data)
        {
            int ipeBytes;
            using (var bs = new BitStream(data))
            {
                ulong val;
                bs.Read(out val, 0, 6);
                IPELength = (byte)val;
                bs.Read(out val, 0, 6);
                IPEBitMap = (byte)val;
                bs.Read(out val, 0, 4);
                IPEFormatRevision = (byte)val;
                if ((IPEBitMap & 0x01) != 0)
                {
                    bs.Read(out val, 0, 24);
                    IIN = (uint)val;
                }

                ipeBytes = IPELength * BlockSize;
                var start = (int)(bs.Position / 8);
                if (ipeBytes < start + TrailerLength || ipeBytes > data.Length)
                    throw new Exception("The IPE length " + IPELength + " does not fit the IPE data of " + data.Length + " bytes");

                var specific = new byte[ipeBytes - TrailerLength - start];
                Array.Copy(data, start, specific, 0, specific.Length);
                LoadIPESpecificData(specific);

                bs.Position = (ipeBytes - TrailerLength) * 8L;
                byte kid, inp;
                uint isamId, isamS;
                ReadTrailer(bs, out kid, out inp, out isamId, out isamS);
                KID = kid;
                INP = inp;
                ISAMID = isamId;
                ISAMS = isamS;
                Seal = new byte[8];
                bs.Read(Seal);
            }

            if (SourceDirectoryEntry != null && SourceDirectoryEntry.VGP && data.Length > ipeBytes)
            {
                var vg = new byte[data.Length - ipeBytes];
                Array.Copy(data, ipeBytes, vg, 0, vg.Length);
                LoadVGSpecificData(vg);
            }
        }

        /// <summary>
        /// The IPE as held on the media, followed by its value group file if it has one.
        /// IPELength is worked out afresh.
        /// </summary>
        public byte[] ToByteArray()
        {
            using (var bs = new BitStream())
            {
                bs.Write(0, 0, 6);
                bs.Write(IPEBitMap, 0, 6);
                bs.Write(IPEFormatRevision, 0, 4);
                if ((IPEBitMap & 0x01) != 0)
                    bs.Write(IIN, 0, 24);
                bs.Write(GetIPESpecificData());

                while ((bs.Length / 8 + TrailerLength) % BlockSize != 0)
                    bs.Write(0, 0, 8);
                IPELength = (byte)((bs.Length / 8 + TrailerLength) / BlockSize);
                WriteTrailer(bs, KID, INP, ISAMID, ISAMS);
                bs.Write(Seal ?? new byte[8]);

                bs.Position = 0;
                bs.Write(IPELength, 0, 6);
                bs.Position = bs.Length;

                if (ValueGroupDataFile != null)
                    bs.Write(ValueGroupDataFile.ToByteArray());

                return bs.ToByteArray();
            }
        }

        internal static void ReadTrailer(BitStream bs, out byte kid, out byte inp, out uint isamId, out uint isamS)
        {
            bs.Read(out kid, 0, 4);
            bs.Read(out inp, 0, 4);
            bs.Read(out isamId, 0, 32);
            bs.Read(out isamS, 0, 32);
        }

        internal static void WriteTrailer(BitStream bs, byte kid, byte inp, uint isamId, uint isamS)
        {
            bs.Write(kid, 0, 4);
            bs.Write(inp, 0, 4);
            bs.Write(isamId, 0, 32);
            bs.Write(isamS, 0, 32);
        }
    }
}
