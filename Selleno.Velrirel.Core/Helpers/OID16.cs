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
            POST2POD
        }

        public OID16()
        {
        }

        public OID16(ushort value, Usage use)
        {
            Value = value;
        }

        public ushort Value { get; set; }

        public ushort OID13
        {
            get { return (ushort)(Value & 0x1FFF); }
        }
    }
}
