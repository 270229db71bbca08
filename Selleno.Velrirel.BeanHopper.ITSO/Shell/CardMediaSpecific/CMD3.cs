using System.Collections.Generic;
using System.Linq;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific
{
    /// <summary>
    /// Mifare Classic 4K (FVC 3): each of the 40 Mifare sectors is a file. Sectors 0 to 31 have 4
    /// blocks and sectors 32 to 39 have 16, the last block of each being the sector trailer. The
    /// shell is in sector 16 and the directory in sector 39 (0x27); the sector chain slots are the
    /// other sectors but the MAD in sector 0.
    /// </summary>
    public class CMD3 : CardMediaDefinition
    {
        public const byte DirectorySector = 0x27;
        static readonly byte[] ChainMap = new byte[] { 0 }
            .Concat(Enumerable.Range(1, 38).Where(x => x != 16).Select(x => (byte)x)).ToArray();

        public static byte SectorBlockCount(byte sector)
        {
            return (byte)(sector < 32 ? 4 : 16);
        }

        public static byte ITSOSectorBlockToMifareBlock(byte sector, byte block)
        {
            return (byte)(sector < 32 ? sector * 4 + block : 128 + (sector - 32) * 16 + block);
        }

        /// <summary>
        /// The sector chain slot of a Mifare sector, 0 for the sectors outside the chain.
        /// </summary>
        public static byte GetITSOSectorIDForCardMediaSector(byte sector)
        {
            var slot = System.Array.IndexOf(ChainMap, sector, 1);
            return (byte)(slot < 0 ? 0 : slot);
        }

        public override List<ShellFile> CreateDefaultFiles()
        {
            var files = new List<ShellFile>();
            for (byte i = 0; i < 40; i++)
                files.Add(new ShellFile(i, null));
            return files;
        }

        public override ITSOShell ShellDefaults
        {
            get
            {
                return new ITSOShell
                {
                    FVC = 3,
                    CardMediaDefinition = this,
                    IIN = 0x633597,
                    S = 40,
                    E = 16,
                    SCTL = 28
                };
            }
        }

        public override int[] DirectorySectors
        {
            get { return new int[] { DirectorySector }; }
        }

        public override byte[] GetITSODirectoryData(ITSOShell shell)
        {
            return shell.Files == null ? null : shell.Files[DirectorySector].FileData;
        }

        public override void SetITSODirectoryData(ITSOShell shell, byte[] directory)
        {
            shell.Files[DirectorySector] = new ShellFile(DirectorySector, directory);
        }

        public override byte[] GetSectorChainMap(ITSOShell shell)
        {
            return ChainMap;
        }
    }
}
