namespace Selleno.Velrirel.Core.APDU
{
    /// <summary>
    /// An ISO 7816 command APDU as handed to a card reader.
    /// </summary>
    public class InternalAPDUCommand
    {
        public InternalAPDUCommand(byte cla, byte ins, byte p1, byte p2, byte[] data)
            : this(cla, ins, p1, p2, data, 0)
        {
        }

        public InternalAPDUCommand(byte cla, byte ins, byte p1, byte p2, byte[] data, int le)
        {
            Class = cla;
            Ins = ins;
            P1 = p1;
            P2 = p2;
            Data = data;
            Le = le;
        }

        public byte Class { get; set; }
        public byte Ins { get; set; }
        public byte P1 { get; set; }
        public byte P2 { get; set; }
        public byte[] Data { get; set; }
        public int Le { get; set; }

        /// <summary>
        /// A response buffer is expected even where Le is not given.
        /// </summary>
        public bool DummyBuffer { get; set; }

        /// <summary>
        /// A 91 AF status ends the exchange instead of fetching the next frame.
        /// </summary>
        public bool StopOn0xAF { get; set; }

        public bool OmmitExpectedLength { get; set; }
    }
}
