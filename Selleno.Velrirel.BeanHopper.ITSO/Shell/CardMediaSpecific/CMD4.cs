using System;
using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific
{
    /// <summary>
    /// Ultralight (FVC 4): each of the 16 four byte pages is a file. Page 2 holds the lock bytes
    /// and the single directory entry takes the first five bytes of pages 4 and 5; the media has
    /// no sector chain.
    /// </summary>
    public class CMD4 : CardMediaDefinition
    {
        /// <summary>
        /// An empty Ultralight shell.
        /// </summary>
        public static ITSOShell Shell
        {
            get
            {
                var cmd = new CMD4();
                var shell = cmd.ShellDefaults;
                shell.Files = cmd.CreateDefaultFiles();
                return shell;
            }
        }

        public override List<ShellFile> CreateDefaultFiles()
        {
            var files = new List<ShellFile>();
            for (byte i = 0; i < 16; i++)
                files.Add(new ShellFile(i, new byte[4]));
            return files;
        }

        public override ITSOShell ShellDefaults
        {
            get
            {
                return new ITSOShell
                {
                    FVC = 4,
                    CardMediaDefinition = this,
                    ShellBitMap = new ShellBitMap(0),
                    ShellFormatRevision = 1,
                    IIN = 0x633597,
                    S = 1,
                    E = 1
                };
            }
        }

        public override int[] DirectorySectors
        {
            get { return new int[] { 4, 5 }; }
        }

        /// <summary>
        /// Marks the pages locked by the lock bytes of page 2 as read only.
        /// </summary>
        public void SetReadOnlyFlags(ITSOShell shell)
        {
            var locks = shell.Files[2].FileData;
            for (var page = 3; page < 16; page++)
                shell.Files[page].ReadOnly = page < 8 ? (locks[2] & (1 << page)) != 0 : (locks[3] & (1 << (page - 8))) != 0;
        }

        public override byte[] GetITSODirectoryData(ITSOShell shell)
        {
            if (shell.Files == null)
                return null;

            var entry = new byte[5];
            Array.Copy(shell.Files[4].FileData, entry, 4);
            entry[4] = shell.Files[5].FileData[0];
            return entry;
        }

        public override void SetITSODirectoryData(ITSOShell shell, byte[] directory)
        {
            Array.Copy(directory, shell.Files[4].FileData, 4);
            shell.Files[5].FileData[0] = directory[4];
        }

        public override byte[] GetSectorChainMap(ITSOShell shell)
        {
            return new byte[1];
        }
    }
}
