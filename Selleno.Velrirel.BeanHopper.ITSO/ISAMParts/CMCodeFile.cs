/*
 * Groups CMCodeRecord entries under a numeric file ID, and supplies observable collections of
 * records and of files whose IsExpanded flag starts as true.
 */
using System.Collections.ObjectModel;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class CMCodeFile
    {
        /// <summary>
        /// Leaves FileID at 0 but still creates an empty record collection, so Records is non-null
        /// after either constructor.
        /// </summary>
        public CMCodeFile()
        {
            this.Records = new CMCodeRecordCollection();
        }

        public CMCodeFile(int fileID)
        {
            this.FileID = fileID;
            this.Records = new CMCodeRecordCollection();
        }

        public int FileID { get; set; }

        public CMCodeRecordCollection Records { get; set; }
    }

    public class CMCodeRecordCollection : ObservableCollection<CMCodeRecord>
    {
        public CMCodeRecordCollection()
        {
            IsExpanded = true;
        }

        public bool IsExpanded { get; set; }
    }

    public class CMCodeFileCollection : ObservableCollection<CMCodeFile>
    {
        public CMCodeFileCollection()
        {
            IsExpanded = true;
        }

        public bool IsExpanded { get; set; }
    }
}
