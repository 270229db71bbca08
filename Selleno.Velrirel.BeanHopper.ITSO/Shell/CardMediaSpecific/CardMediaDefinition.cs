using System.Collections.Generic;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific
{
    /// <summary>
    /// Where a card media (FVC) keeps the parts of the ITSO shell: its files, the directory, and
    /// the file behind each sector chain slot.
    /// </summary>
    public abstract class CardMediaDefinition
    {
        /// <summary>
        /// One empty file per media file, the list index being the file number.
        /// </summary>
        public abstract List<ShellFile> CreateDefaultFiles();

        /// <summary>
        /// A shell holding the values a compact shell leaves out.
        /// </summary>
        public abstract ITSOShell ShellDefaults { get; }

        /// <summary>
        /// The media files that hold the directory.
        /// </summary>
        public abstract int[] DirectorySectors { get; }

        public abstract byte[] GetITSODirectoryData(ITSOShell shell);

        public abstract void SetITSODirectoryData(ITSOShell shell, byte[] directory);

        /// <summary>
        /// The media file behind each sector chain slot, indexed by slot (slot 0 is unused).
        /// </summary>
        public abstract byte[] GetSectorChainMap(ITSOShell shell);

        public int GetSectorNumberForSCT(ushort sct, ITSOShell shell)
        {
            return GetSectorChainMap(shell)[sct];
        }
    }
}
