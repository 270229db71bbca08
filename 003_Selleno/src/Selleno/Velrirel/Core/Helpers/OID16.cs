namespace Selleno.Velrirel.Core.Helpers
{
    /// <summary>
    /// A 16-bit Originating ID: the 13-bit OID in the low bits, three usage bits above it.
    /// </summary>
    public class OID16
    {
        public enum Usage
        {
            Any,
            Read,
            POST2POD
        }

        public OID16()
        {
        }

        public OID16(ushort value, Usage use)
        {
            Value = value;
            Use = use;
        }

        public ushort Value { get; set; }

        public Usage Use { get; set; }

        public ushort OID13
        {
            get { return (ushort)(Value & 0x1FFF); }
        }

        public byte[] ToByteArray()
        {
            return new[] { (byte)(Value >> 8), (byte)Value };
        }
    }
}
