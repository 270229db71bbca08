/*
 * Decodes one card code record from a bit stream into byte, ushort and uint fields, and turns its
 * two date fields into nullable DateTime values through ITSODataConverter.
 */
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    public class CMCodeRecord
    {
        public CMCodeRecord()
        {
        }
        
        /// <summary>
        /// Fields are read in order from bit 0: two 8-bit fields, two 16-bit dates, a 24-bit IIN, a
        /// 16-bit OID, four 8-bit fields and a final 16-bit one, which is 136 bits in all.
        /// </summary>
        public CMCodeRecord(byte[] data)
        {
            using (BitStream bs = new BitStream(data))
            {
                bs.Position = 0;

                ulong val;
                
                bs.Read(out val, 0, 8);
                this.CardCodeRecordNumber = (byte)val;

                bs.Read(out val, 0, 8);
                this.Revision = (byte)val;

                bs.Read(out val, 0, 16);
                this.VFR = (ushort)val;

                bs.Read(out val, 0, 16);
                this.VUT = (ushort)val;

                // The 24-bit value is printed as hex and that text is parsed as decimal, so raw
                // bits 0x123456 give IIN 123456. Any A to F digit makes uint.Parse throw
                // FormatException, and the OID step below works the same way.
                bs.Read(out val, 0, 24);
                this.IIN = uint.Parse(val.ToString("X"));

                bs.Read(out val, 0, 16);
                this.OID = ushort.Parse(val.ToString("X"));

                bs.Read(out val, 0, 8);
                this.FVC = (byte)val;

                bs.Read(out val, 0, 8);
                this.KSC = (byte)val;

                bs.Read(out val, 0, 8);
                this.KVC = (byte)val;

                bs.Read(out val, 0, 8);
                this.KAS = (byte)val;

                bs.Read(out val, 0, 16);
                this.TabNum_AD_Idx = (ushort)val;
            }
        }

        public System.DateTime? ValidFrom
        {
            get
            {
                return ITSODataConverter.ITSODateToDateTime(this.VFR);
            }
        }

        public System.DateTime? ValidTo
        {
            get
            {
                return ITSODataConverter.ITSODateToDateTime(this.VUT);
            }
        }
        
        public byte CardCodeRecordNumber { get; set; }
        public byte Revision { get; set; }
        public ushort VFR { get; set; }
        public ushort VUT { get; set; }
        public uint IIN { get; set; }
        public ushort OID { get; set; }
        public byte FVC { get; set; }
        public byte KSC { get; set; }
        public byte KVC { get; set; }
        public byte KAS { get; set; }
        public ushort TabNum_AD_Idx { get; set; }
    }
}
