using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific
{
    /// <summary>
    /// DESFire (FVC 7): the ITSO application holds sixteen files, ITSO sector n being file 15 - n:
    /// the shell is file 0F, the directory file 00 and the cyclic log file 01; sector chain slot
    /// n is sector n.
    /// </summary>
    public class CMD7 : CardMediaDefinition
    {
        public const byte ShellFile = 0x0F;
        public const byte DirectoryFile = 0x00;
        public const byte CyclicLogFile = 0x01;

        public override List<ShellFile> CreateDefaultFiles()
        {
            var files = new List<ShellFile>();
            for (byte i = 0; i < 16; i++)
                files.Add(new ShellFile(i, null));
            return files;
        }

        public override ITSOShell ShellDefaults
        {
            get
            {
                return new ITSOShell
                {
                    FVC = 7,
                    CardMediaDefinition = this,
                    IIN = 0x633597,
                    S = 16,
                    E = 8,
                    SCTL = 7
                };
            }
        }

        public override int[] DirectorySectors
        {
            get { return new int[] { DirectoryFile }; }
        }

        public override byte[] GetITSODirectoryData(ITSOShell shell)
        {
            return shell.Files == null ? null : shell.Files[DirectoryFile].FileData;
        }

        public override void SetITSODirectoryData(ITSOShell shell, byte[] directory)
        {
            shell.Files[DirectoryFile] = new ShellFile(DirectoryFile, directory);
        }

        public override byte[] GetSectorChainMap(ITSOShell shell)
        {
            var map = new byte[shell.S - 2];
            for (var slot = 1; slot < map.Length; slot++)
                map[slot] = (byte)(15 - slot);
            return map;
        }
    }
}
