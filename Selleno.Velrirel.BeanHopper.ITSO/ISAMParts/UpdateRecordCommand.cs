/*
 * Builds an update record command with the record number in P1 and P2 combining the SFI with a
 * record mode chosen by three mutually exclusive flags. Every setter touching SFI or a mode
 * recomputes P2, so the last mode set wins; until one runs, P2 stays 0.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class UpdateRecordCommand : Class3Command
    {
        private byte _sfi;
        private bool _nextRecord;
        private bool _specificRecord;

        public override CommandTypeEnum CommandType
        {
            get
            {
                return CommandTypeEnum.UPDATE_RECORD;
            }
        }

        public byte RecordToUpdate
        {
            get
            {
                return P1;
            }
            set
            {
                P1 = value;
            }
        }

        public byte SFI
        {
            get
            {
                return _sfi;
            }
            set
            {
                _sfi = value;
                UpdateP2();
            }
        }

        private void UpdateP2()
        {
            // SFI in the top five bits plus 4 for a specific record, 2 for next or 3 for previous;
            // SFI 5 and next give 0x2A.
            P2 = (byte)((SFI << 3) + (_specificRecord ? 4 : 2 + (_nextRecord ? 0 : 1)));
        }

        public bool NextRecord
        {
            get
            {
                return _nextRecord;
            }
            set
            {
                _nextRecord = value;
                _specificRecord = false;
                UpdateP2();
            }
        }

        public bool PreviousRecord
        {
            get
            {
                return !_nextRecord;
            }
            set
            {
                _nextRecord = !value;
                _specificRecord = false;
                UpdateP2();
            }
        }

        public bool SpecificRecord
        {
            get
            {
                return _specificRecord;
            }
            set
            {
                // Setting false leaves both flags false, which reads as PreviousRecord; while
                // specific, PreviousRecord also reads true.
                _specificRecord = value;
                _nextRecord = false;
                UpdateP2();
            }
        }

        public byte[] RecordData
        {
            get
            {
                return Data;
            }
            set
            {
                Data = value;
            }
        }
    }
}
