using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common.Logging;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    /// One entry of the ITSO directory, 5 bytes on the media: TYP (5 bits), PTYP (5), State (2),
    /// OID (14) and the expiry date EXP (14, an ITSO date). The IPE of entry n starts in sector
    /// chain slot n + 1; the directory's sector chain table gives each slot the next slot of the
    /// chain, all ones ending it and zero marking an empty slot.
    /// </summary>
    [Serializable]
    public class IPEDirectoryEntry
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(IPEDirectoryEntry));

        public enum IPEState : byte
        {
            Unused,
            Virgin,
            Active,
            IPE_DELETED
        }

        private IPETYP _parsedIPE;

        public IPEDirectoryEntry() { }

        public IPEDirectoryEntry(ITSOShell shell, byte[] entry, byte index)
        {
            Shell = shell;
            DirectoryIndex = index;

            using (var bs = new BitStream(entry))
            {
                ulong val;
                bs.Read(out val, 0, 5);
                TYP = (byte)val;
                bs.Read(out val, 0, 5);
                PTYP = (byte)val;
                bs.Read(out val, 0, 2);
                State = (IPEState)val;
                bs.Read(out val, 0, 14);
                OID = (ushort)val;
                bs.Read(out val, 0, 14);
                EXP = (ushort)val;
            }
        }

        public byte[] ToByteArray()
        {
            using (var bs = new BitStream())
            {
                bs.Write(TYP, 0, 5);
                bs.Write(PTYP, 0, 5);
                bs.Write((byte)State, 0, 2);
                bs.Write(OID, 0, 14);
                bs.Write(EXP, 0, 14);
                return bs.ToByteArray();
            }
        }

        public void SetShell(ITSOShell shell)
        {
            Shell = shell;
        }

        [XmlIgnore]
        public ITSOShell Shell { get; private set; }

        public byte DirectoryIndex { get; set; }
        public byte TYP { get; set; }
        public byte PTYP { get; set; }
        public IPEState State { get; set; }
        public ushort OID { get; set; }
        [ITSODateFormat]
        public ushort EXP { get; set; }

        public DateTime? ExpiryDate
        {
            get { return ITSODataConverter.ITSODateToDateTime(EXP); }
            set { EXP = ITSODataConverter.DateTimeToITSODate(value); }
        }

        /// <summary>
        /// The IPE is followed by a value group file: stored value, season and ticket products.
        /// </summary>
        public bool VGP
        {
            get { return TYP == 2 || TYP == 22 || TYP == 23; }
        }

        public bool Verified { get; set; }

        /// <summary>
        /// The sector chain slots the IPE occupies, in order; empty when its first slot is empty.
        /// </summary>
        [XmlIgnore]
        public List<byte> SectorChainBreadcrumb
        {
            get
            {
                var chain = new List<byte>();
                var tables = Shell == null || State == IPEState.Unused ? null : Shell.ITSODirectory.SectorChainTables;
                if (tables == null)
                    return chain;

                var end = (1 << Shell.Psi) - 1;
                var slot = DirectoryIndex + 1;
                while (slot <= tables.Length && (chain.Count > 0 || tables[slot - 1] != 0))
                {
                    if (chain.Contains((byte)slot))
                        throw new ShellFormatException(ShellFormatException.ShellFormatExceptionReason.CyclicSectorChainTable);
                    chain.Add((byte)slot);

                    var next = tables[slot - 1];
                    if (next == end)
                        break;
                    if (next == 0)
                        throw new ShellFormatException(ShellFormatException.ShellFormatExceptionReason.ZeroTerminatedSectorChainTable);
                    slot = next;
                }
                return chain;
            }
        }

        /// <summary>
        /// The IPE read from the shell's files along the sector chain, by TYP; null while those
        /// files are not loaded, for a TYP without an IPE class, or when the IPE fails to parse.
        /// </summary>
        [XmlIgnore]
        public IPETYP ParsedIPE
        {
            get
            {
                if (_parsedIPE != null || Shell == null || Shell.Files == null || State == IPEState.Unused)
                    return _parsedIPE;

                try
                {
                    var data = new List<byte>();
                    foreach (var slot in SectorChainBreadcrumb)
                    {
                        var file = Shell.CardMediaDefinition.GetSectorNumberForSCT(slot, Shell);
                        if (file >= Shell.Files.Count || Shell.Files[file].FileData == null)
                            return null;
                        data.AddRange(Shell.Files[file].FileData);
                    }

                    IPETYP ipe;
                    switch (TYP)
                    {
                        case 2: ipe = new IPETYP2(); break;
                        case 14:
                        case 16: ipe = new IPETYP16(); break;
                        case 22: ipe = new IPETYP22(); break;
                        case 23: ipe = new IPETYP23(); break;
                        case 27: ipe = new IPETYP27(); break;
                        case 29: ipe = new IPETYP29(); break;
                        default: return null;
                    }
                    if (data.Count == 0)
                        return null;

                    ipe.SourceDirectoryEntry = this;
                    ipe.Load(data.ToArray());
                    _parsedIPE = ipe;
                }
                catch (Exception e)
                {
                    Log.Warn("Failed to parse the IPE of directory entry " + DirectoryIndex + " (TYP " + TYP + ")", e);
                }
                return _parsedIPE;
            }
            set
            {
                _parsedIPE = value;
            }
        }
    }
}
