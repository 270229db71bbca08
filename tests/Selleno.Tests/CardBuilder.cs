using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Tests
{
    /// <summary>
    /// Builds DESFire ITSO cards with the project's own writers: the shell, the directory, one
    /// file per product and the cyclic log, and writes them as stand-in card files; or the blocks
    /// of a Mifare 4K card (FVC 3), or the pages of an Ultralight.
    /// </summary>
    public class CardBuilder
    {
        public const string StationNLC = "00001234";
        public const string OtherStationNLC = "00005678";

        public readonly ITSOShell Shell;
        public readonly ITSODirectory Directory;
        public readonly Dictionary<byte, byte[]> Files = new Dictionary<byte, byte[]>();
        readonly List<byte[]> _tickets = new List<byte[]>();
        int _products;
        int _nextSlot = 9;

        public CardBuilder(ushort shellOid = 154, bool blocked = false, byte fvc = 7)
        {
            Shell = new ITSOShell
            {
                ShellBitMap = new ShellBitMap(1),
                ShellFormatRevision = 1,
                IIN = 0x633597,
                OID = shellOid,
                ISSN = 1234567,
                CHD = 4,
                FVC = fvc,
                S = (byte)(fvc == 3 ? 40 : 16),
                E = 8,
                SCTL = (byte)(fvc == 3 ? 28 : 7),
                ExpiryDate = new DateTime(2035, 1, 1)
            };
            Shell.CalculateSECRC();
            Directory = new ITSODirectory(Shell)
            {
                DIRBitMap = (byte)(0x02 | (blocked ? 0x01 : 0x00)),
                DIRFormatRevision = 1,
                DIRS = 1,
                SectorChainTables = new byte[Shell.S - 3]
            };
            // the last entry is the cyclic log's
            Directory.DirectoryEntries[Shell.E - 1].State = IPEDirectoryEntry.IPEState.Active;
        }

        public static LocationDefinition Station(string nlc)
        {
            return new LocationDefinition { LocType = 1, LocDefType = 203, OriginNLC = ByteArrayHelper.HexStringToByteArray(nlc) };
        }

        public static string LocDef(string nlc)
        {
            return Station(nlc).ToString();
        }

        public CardBuilder AddProduct(byte typ, byte ptyp, ushort oid, DateTime expiry, IPETYP ipe)
        {
            var entry = Directory.DirectoryEntries[_products];
            entry.TYP = typ;
            entry.PTYP = ptyp;
            entry.OID = oid;
            entry.State = IPEDirectoryEntry.IPEState.Active;
            entry.ExpiryDate = expiry;
            // each product named by its own ISAM sequence number, as Barista names it to BeanHopper
            ipe.ISAMID = 0x00A1B2C3;
            ipe.ISAMS = (uint)_products + 1;
            var bytes = ipe.ToByteArray();
            if (Shell.FVC != 3)
            {
                Directory.SectorChainTables[_products] = 15;
                Files[(byte)(14 - _products)] = bytes;
            }
            // 48 bytes a Mifare sector, from the entry's own slot on through the slots after the entries'
            else for (int offset = 0, slot = _products + 1; offset < bytes.Length; offset += 48)
            {
                var next = offset + 48 < bytes.Length ? _nextSlot++ : (1 << Shell.Psi) - 1;
                Directory.SectorChainTables[slot - 1] = (byte)next;
                Files[(byte)new CMD3().GetSectorNumberForSCT((ushort)slot, Shell)] = bytes.Skip(offset).Take(48).ToArray();
                slot = next;
            }
            _products++;
            return this;
        }

        public CardBuilder AddSeason(ushort oid, DateTime start, DateTime expiry, byte promotionCode = 0, string nlc = StationNLC)
        {
            var ipe = new IPETYP22
            {
                IPEFormatRevision = 1,
                IPEBitMap = 0x02,
                ProductRetailer = new OID16 { Value = 154 },
                TYPFlags = new IPETYP22.TYP22Flags(),
                IssueDate = ITSODataConverter.DateTimeToITSODate(start),
                ValidityStartDTS = ITSODataConverter.DateTimeToDTS(start),
                PromotionCode = promotionCode,
                AmountPaid = 5600,
                ValidAtOrFrom = Station(nlc)
            };
            ipe.CreateNextValueGroupData();
            ((IPETYP22.TYP22ValueGroupData)ipe.ValueGroupDataFile.ValueGroupDatas[0]).ExpiryDateSP = ITSODataConverter.DateTimeToITSODate(expiry);
            return AddProduct(22, 1, oid, expiry, ipe);
        }

        public CardBuilder AddEntitlement(byte typ, byte ptyp, ushort oid, DateTime entitlementExpiry)
        {
            var ipe = new IPETYP16
            {
                IPEFormatRevision = 1,
                IDFlags = new IPETYP16.TYP16IDFlags(),
                HolderID = 42,
                EntitlementExpiryDate = ITSODataConverter.DateTimeToITSODate(entitlementExpiry)
            };
            return AddProduct(typ, ptyp, oid, entitlementExpiry, ipe);
        }

        public CardBuilder AddStoredValue(ushort oid, short balance, DateTime expiry)
        {
            var ipe = new IPETYP2 { IPEFormatRevision = 1, TypFlags = new IPETYP2.TYP2Flags(0x60), MaxValue2 = 10000 };
            ipe.ValueGroupDataFile = new IPETYP2.TYP2ValueGroupFile
            {
                IPE = ipe,
                VGBitMap = 0x20,
                ValueGroupDatas = new IPEValueGroupData[]
                {
                    new IPETYP2.TYP2ValueGroupData { Value = balance, TransactionSequenceNumber = 3, DateTimeStamp = ITSODataConverter.DateTimeToDTS(DateTime.Today), TYP2ValueFlags = new IPETYP2.TYP2ValueFlags() }
                }
            };
            return AddProduct(2, 0, oid, expiry, ipe);
        }

        /// <summary>
        /// A cyclic log record (48 bytes) for a journey from one station, optionally to another.
        /// </summary>
        public CardBuilder AddTicket(DateTime when, string originNlc, string destinationNlc = null)
        {
            using (var bs = new BitStream())
            {
                bs.Write(48, 0, 8);
                bs.Write(destinationNlc != null ? 1 : 0, 0, 8);
                bs.Write(ITSODataConverter.DateTimeToDTS(when), 0, 24);
                Station(originNlc).WriteToBitStream(bs);
                if (destinationNlc != null)
                    Station(destinationNlc).WriteToBitStream(bs);
                _tickets.Add(ByteArrayHelper.PadArray(bs.ToByteArray(), 48, '\0', false));
            }
            return this;
        }

        public byte[] CyclicLog
        {
            get
            {
                var log = new byte[4 * 48];
                for (var i = 0; i < _tickets.Count; i++)
                    Array.Copy(_tickets[i], 0, log, i * 48, 48);
                return log;
            }
        }

        public byte[] ShellBytes
        {
            get { return Shell.ToByteArray(); }
        }

        public byte[] DirectoryBytes
        {
            get { return Directory.ToByteArray(); }
        }

        /// <summary>
        /// A shell parsed from the written shell, directory, product and cyclic log files.
        /// </summary>
        public ITSOShell Parse()
        {
            var shell = new ITSOShell(ShellBytes);
            shell.SetDirectoryFile(DirectoryBytes);
            foreach (var file in Files)
                shell.Files[file.Key] = new ShellFile(file.Key, file.Value);
            shell.Files[1] = new ShellFile(1, CyclicLog);
            return shell;
        }

        /// <summary>
        /// The card as a stand-in DESFire card file, with the files the DESFire processor makes for
        /// a shell: a 128 byte file for each IPE sector, used or not.
        /// </summary>
        public string ToCardFile(string uid = "04A1B2C3D4E5F6")
        {
            var sb = new StringBuilder("uid " + uid + "\n");
            sb.Append("app 1602A0\n");
            sb.Append("file 0F " + ShellBytes.ByteArrayToHexString() + "\n");
            sb.Append("file 00 " + DirectoryBytes.ByteArrayToHexString() + "\n");
            sb.Append("file 01 " + CyclicLog.ByteArrayToHexString() + "\n");
            for (byte file = 14; file > 1; file--)
                sb.Append("file " + file.ToString("X2") + " " + ByteArrayHelper.PadArray(Files.GetValueOrDefault(file), 128, '\0', false).ByteArrayToHexString() + "\n");
            return sb.ToString();
        }

        /// <summary>
        /// A block of the card as a Mifare 4K: the shell in sector 16 blocks 1 and 2, the directory
        /// in sector 39 and each IPE sector's 48 bytes in its blocks 0 to 2.
        /// </summary>
        public byte[] MifareBlock(byte block)
        {
            var sector = block < 128 ? block / 4 : 32 + (block - 128) / 16;
            var data = sector == 16 ? new byte[16].Concat(ShellBytes).ToArray() : sector == CMD3.DirectorySector ? DirectoryBytes : Files.GetValueOrDefault((byte)sector);
            var offset = (block < 128 ? block % 4 : (block - 128) % 16) * 16;
            return ByteArrayHelper.PadArray(data, offset + 16, '\0', false).Skip(offset).Take(16).ToArray();
        }

        /// <summary>
        /// The card as an Ultralight's sixteen pages: the UID in pages 0 and 1, the first product's
        /// directory entry in pages 4 and 5, and page 6 starting 18 01 04.
        /// </summary>
        public byte[] UltralightPages()
        {
            var pages = new byte[64];
            new byte[] { 0x04, 0xA1, 0xB2, 0x00, 0xC3, 0xD4, 0xE5, 0xF6 }.CopyTo(pages, 0);
            Directory.DirectoryEntries[0].ToByteArray().CopyTo(pages, 16);
            new byte[] { 0x18, 0x01, 0x04 }.CopyTo(pages, 24);
            return pages;
        }
    }
}
