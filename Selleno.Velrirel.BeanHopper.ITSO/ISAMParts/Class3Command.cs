/*
 * Models a card command and serialises it as CLA, INS, P1, P2, Lc, the data bytes and an optional
 * Le byte. Subclasses supply CommandType, whose value packs CLA in its high byte and INS in its
 * low byte (0x04E0 gives 04 and E0), and fill P1, P2 and Data; the base CommandType throws, so
 * CLA, INS and ToByteArray need a subclass.
 */
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class Class3Command
    {
        public enum CommandTypeEnum
        {
            CREATE_FILE = 0x04E0,
            DELETE_FILE = 0x04E4,
            SELECT_FILE = 0x00A4,
            UPDATE_BINARY = 0x04D6,
            UPDATE_RECORD = 0x04DC,
            APPEND_RECORD = 0x04E2,
            UPDATE_ITSO_RECORD = 0x94DE
        }

        private byte[] _data;

        public virtual CommandTypeEnum CommandType { get { throw new System.NotSupportedException(); } }
        public byte CLA { get { return (byte)(((ushort)CommandType) >> 8); } }
        public byte INS { get { return (byte)CommandType; }  }
        public byte P1 { get; internal set; }
        public byte P2 { get; internal set; }
        public byte Lc { get { return (byte)(Data == null ? 0 : Data.Length); } }
        public virtual byte? Le { get; internal set; }
        public byte[] Data
        {
            get
            {
                return _data;
            }
            internal set 
            {
                // Lc is a single byte, hence the 255-byte limit on Data.
                if (value != null && value.Length > 255)
                    throw new System.NotSupportedException("The data can only be up to 255 bytes long");
                _data = value; 
            }
        }

        public byte[] ToByteArray()
        {
            // Three data bytes and no Le give an 8-byte array; with Le set, the last byte holds
            // it.
            var cmd = new byte[Lc + 5 + (Le.HasValue ? 1 : 0)];
            cmd[0] = CLA;
            cmd[1] = INS;
            cmd[2] = P1;
            cmd[3] = P2;
            cmd[4] = Lc;
            if (Lc > 0 && Data != null)
                System.Array.Copy(Data, 0, cmd, 5, Data.Length);
            if (Le != null)
                cmd[cmd.Length - 1] = Le.Value;
            return cmd;
        }
    }
}
