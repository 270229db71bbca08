using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    /// Base of the value group files of TYP2, TYP22 and TYP23. On the media: VGLength (6 bits, in
    /// 4 byte blocks, the whole file), VGBitMap (6: one bit per value group data record from 0x20
    /// down to 0x02, and 0x01 for a value group extension), 4 RFU bits, the records and extension
    /// (the TYP specific part), zero padding, then the same seal trailer as the IPE.
    /// </summary>
    [Serializable]
    public abstract class IPEValueGroupFile
    {
        const int BlockSize = 4;

        [XmlIgnore]
        public IPETYP IPE { get; set; }

        public byte VGLength { get; set; }
        public byte VGBitMap { get; set; }
        public IPEValueGroupData[] ValueGroupDatas { get; set; }
        public IPEValueGroupExtension ValueGroupExtension { get; set; }

        /// <summary>
        /// The record prepared for the next write, not yet among ValueGroupDatas.
        /// </summary>
        [XmlIgnore]
        public IPEValueGroupData NextValueGroupData { get; set; }

        public byte KID { get; set; }
        public byte INP { get; set; }
        public uint ISAMID { get; set; }
        public uint ISAMS { get; set; }
        [XmlElement(DataType = "hexBinary")]
        public byte[] Seal { get; set; }

        public bool Verified { get; set; }
        public bool VMaxWarn { get; set; }

        public abstract void LoadVGSpecificData(byte[] data);

        public abstract byte[] GetVGSpecificData();

        public void Load(byte[] data)
        {
            using (var bs = new BitStream(data))
            {
                Load(bs);
            }
        }

        /// <summary>
        /// Reads the file from the stream's position and leaves the stream after it.
        /// </summary>
        public void Load(BitStream bs)
        {
            var start = bs.Position;
            ulong val;
            bs.Read(out val, 0, 6);
            VGLength = (byte)val;
            bs.Read(out val, 0, 6);
            VGBitMap = (byte)val;
            bs.Position += 4;

            var count = 0;
            for (var bit = 0x20; bit > 0x01; bit >>= 1)
                if ((VGBitMap & bit) != 0)
                    count++;
            ValueGroupDatas = new IPEValueGroupData[count];

            var body = new byte[VGLength * BlockSize - 2 - IPETYP.TrailerLength];
            bs.Read(body);
            LoadVGSpecificData(body);
            foreach (var vgd in ValueGroupDatas)
                vgd.ValueGroupFile = this;

            byte kid, inp;
            uint isamId, isamS;
            IPETYP.ReadTrailer(bs, out kid, out inp, out isamId, out isamS);
            KID = kid;
            INP = inp;
            ISAMID = isamId;
            ISAMS = isamS;
            Seal = new byte[8];
            bs.Read(Seal);
            bs.Position = start + VGLength * BlockSize * 8L;
        }

        /// <summary>
        /// The file as held on the media; VGLength is worked out afresh.
        /// </summary>
        public byte[] ToByteArray()
        {
            using (var bs = new BitStream())
            {
                bs.Write(0, 0, 6);
                bs.Write(VGBitMap, 0, 6);
                bs.Write(0, 0, 4);
                bs.Write(GetVGSpecificData());
                while ((bs.Length / 8 + IPETYP.TrailerLength) % BlockSize != 0)
                    bs.Write(0, 0, 8);
                VGLength = (byte)((bs.Length / 8 + IPETYP.TrailerLength) / BlockSize);
                IPETYP.WriteTrailer(bs, KID, INP, ISAMID, ISAMS);
                bs.Write(Seal ?? new byte[8]);
                bs.Position = 0;
                bs.Write(VGLength, 0, 6);
                return bs.ToByteArray();
            }
        }

        /// <summary>
        /// The records, most recent first: latest date-time stamp, then highest transaction
        /// sequence number.
        /// </summary>
        public List<IPEValueGroupData> GetSortedValueGroupData()
        {
            if (ValueGroupDatas == null)
                return new List<IPEValueGroupData>();

            return ValueGroupDatas.Where(x => x != null)
                .OrderByDescending(x => x.DateTimeStamp)
                .ThenByDescending(x => x.TransactionSequenceNumber)
                .ToList();
        }
    }
}
