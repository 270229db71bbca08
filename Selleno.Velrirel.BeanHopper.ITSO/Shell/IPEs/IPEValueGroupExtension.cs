using System;
using System.Xml.Serialization;
using Common.Logging;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs {
   /// <summary>
   /// Base class for IPE value group extensions
   /// </summary>
   [Serializable]
   [XmlInclude(typeof(IPETYP2.TYP2IPEValueGroupExtension))]
   public class IPEValueGroupExtension {
      /// <summary>
      /// Logger
      /// </summary>
      protected static readonly ILog Log = LogManager.GetLogger(typeof (IPEValueGroupExtension));

      /// <summary>
      /// Length of this IPE Value Group Extension in blocks.
      /// </summary>
      public virtual byte VGXLen { get; set; }

      /// <summary>
      /// Block size of this VGX, to be overridden in implementations.
      /// </summary>
      public virtual byte BlockSize {
         // Used as bytes per block: the extension is padded to a multiple of BlockSize*8 bits and
         // VGXLen counts these blocks.
         get { return 4; }
      }

      /// <summary>
      /// VGX file reference, not the same as VG file reference.
      /// </summary>
      public VGXReference VGXRef { get; set; }
      private byte[] _vgxData;

      /// <summary>
      /// The raw bytes kept by the base LoadVGXData, so that they are serialized with the VGX.
      /// </summary>
      [XmlElement(DataType = "hexBinary")]
      public byte[] VGXData {
         get { return _vgxData; }
         set { _vgxData = value; }
      }
      /// <summary>
      /// Writes the raw bytes kept by LoadVGXData; a subclass that parses its own content overrides
      /// both methods together.
      /// </summary>
      internal virtual void GetVGXData(BitStream bs) {
         bs.Write(_vgxData);
      }

      /// <summary>
      /// Unspecified remaining padding zeros after VGX contents are written.
      /// </summary>
      public byte[] VGXPadding { get; set; }

      /// <summary>
      /// Returns the bytes that makes up this Value Group Extension
      /// </summary>
      /// <returns>The canonical byte[] representation of this IPE-VGX,
      /// independent of the origin of the structure</returns>
      public byte[] ToByteArray() {
         using (var bitstream = new BitStream()) {
            // Written now only to reserve the 6 bits; the real length is known after padding and
            // is rewritten below.
            bitstream.Write(VGXLen, 0, 6);
            VGXRef.WriteToBitStream(bitstream, false);
            GetVGXData(bitstream);

            // Bits needed to reach the next block boundary, e.g. with 4-byte blocks and 70 bits
            // written: 32 - 70%32 = 26.
            long padding = BlockSize*8 - bitstream.Position%(BlockSize*8);

            // Already on a boundary gives a full block here, which would add a needless empty
            // block.
            if (padding == BlockSize*8) {
               padding = 0;
            }

            // Zeros are written in at most 64-bit pieces because that is the widest single write
            // used here.
            while (padding > 0) {
               if (padding > 64) {
                  bitstream.Write((UInt64) 0, 0, 64);
               }
               else {
                  bitstream.Write((UInt64) 0, 0, (int) padding);
               }

               padding -= 64;
            }

            // Position is now a whole number of blocks, so the ceiling only guards rounding; 96
            // bits with 4-byte blocks gives 3. Values above 63 do not fit the 6-bit field.
            VGXLen = (Byte) Math.Ceiling((bitstream.Position/8.0/BlockSize));
            long p = bitstream.Position;
            // Rewinds to overwrite the placeholder, then restores the end so ToByteArray returns
            // the whole stream.
            bitstream.Position = 0;
            bitstream.Write(VGXLen, 0, 6);
            bitstream.Position = p;

            return bitstream.ToByteArray();
         }
      }

      /// <summary>
      /// Reads the IPE Value Group Extensions from a given byte array and sets it as this
      /// objects own.
      /// </summary>
      /// <param name="bytes">The byte array to read the VGXs from</param>
      public void ReadFromByteArray(byte[] bytes) {
         using (var bitstream = new BitStream(bytes)) {
            bitstream.Position = 0;
            ReadFromBitStream(bitstream);
         }
      }

      /// <summary>
      /// Reads the data for an IPE value group extension from the given bit stream
      /// and sets it as this values group extension object own.
      /// </summary>
      /// <param name="bs">The bit stream.</param>
      public void ReadFromBitStream(BitStream bs) {
         ushort val;
         bs.Read(out val, 0, 6);
         VGXLen = (Byte) val;

         // Reads the reference in the same form ToByteArray writes it, with the same false flag.
         VGXRef = VGXReference.FromBitStream(bs, false);

         LoadVGXData(bs);

         // With the base LoadVGXData consuming the rest of the stream this is empty; it keeps
         // trailing bytes when a subclass reads only its own content.
         int remainingLength = (int)Math.Ceiling((bs.Length - bs.Position) / (double)8);
         byte[] rem = new byte[remainingLength];
         bs.Read(rem);
         VGXPadding = rem;
      }

      /// <summary>
      /// Loads the VGX data from the bitstream.
      /// </summary>
      /// <param name="bs">The bit stream.</param>
      internal virtual void LoadVGXData(BitStream bs) {
         // Takes everything left, padding included, so the base class round-trips the bytes
         // unchanged.
         int length = (int) Math.Ceiling(((double) bs.Length - bs.Position)/8);
         var vgxData = new byte[length];
         bs.Read(vgxData);

         _vgxData = vgxData;
      }

      /// <summary>
      /// Makes a shallow clone of this VGX
      /// </summary>
      /// <returns>A shallow clone of this VGX</returns>
      public virtual IPEValueGroupExtension Clone() {
         // Shallow: VGXRef, VGXPadding and the data array are shared with the original.
         return (IPEValueGroupExtension) (MemberwiseClone());
      }
   }
}
