using System;
using System.IO;
using System.Xml.Serialization;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs {
   /// <summary>
   /// Base for the TYP-specific value group records; subclasses supply the variable part through
   /// WriteIPEVGData and ReadIPEVGData, and only the XmlInclude types listed here can be
   /// deserialized from XML.
   /// </summary>
   [Serializable]
   [XmlInclude(typeof(IPETYP23.TYP23ValueGroupData))]
   [XmlInclude(typeof(IPETYP22.TYP22ValueGroupData))]
   [XmlInclude(typeof(IPETYP2.TYP2ValueGroupData))]
   public class IPEValueGroupData {

      #region Dynamic Values
      /// <summary>
      /// IPE Value Group File access. Do not save or serialize (dependency).
      /// </summary>
      [XmlIgnore]
      public IPEValueGroupFile ValueGroupFile { get; set; }

      #endregion

      #region Values

      /// <summary>
      /// Transaction Type of this VG Data.
      /// </summary>
      public byte TransactionType { get; set; }

      /// <summary>
      /// Transaction Sequence number of this VG Data.
      /// </summary>
      public UInt16 TransactionSequenceNumber { get; set; }

      /// <summary>
      /// IPE/SAM DateTimestamp of this VG Data.
      /// </summary>
      [DateTimeStampFormat]
      public UInt32 DateTimeStamp { get; set; }

      /// <summary>
      /// ISAM ID modifier of this VG Data.
      /// </summary>
      [HexFormat]
      public UInt32 ISAMIDModifier { get; set; }

      /// <summary>
      /// Sequence number of the VG Action that wrote this VG Data (within the transaction).
      /// </summary>
      public byte ActionSequenceNumber { get; set; }
      #endregion

      #region Object Relations

      /// <summary>
      /// Value Group Data of the VG Which was committed before.
      /// Acts as a linked list.
      /// Should only be set by transform functions.
      /// </summary>
      public IPEValueGroupData PreviousValueGroupData { get; set; }

      #endregion

      #region Dirtiness and VG Data Modifications

      /// <summary>
      /// Indicates if this VG Data has been altered since it was read from the original source file
      /// </summary>
      public bool Modified { get; set; }

      /// <summary>
      /// Indicates if this VG Data has been verified
      /// </summary>
      public bool Verified { get; set; }

      #endregion

      #region Methods

      #region IO Methods

      /// <summary>
      /// Returns the bytes that makes up this Value Group Data
      /// </summary>
      /// <returns>The canonical byte[] representation of this IPE-VD,
      /// independent of the origin of the structure</returns>
      public byte[] ToByteArray() {
         // The fixed header is 4+12+24+32+8 = 80 bits, so the subclass data always starts at bit
         // 80 (byte 10).
         using (var bitStream = new BitStream()) {
            // Only the low bits of each value are written, so a TransactionType above 15 or a
            // sequence number above 4095 is silently truncated.
            bitStream.Write(TransactionType, 0, 4);
            bitStream.Write(TransactionSequenceNumber, 0, 12);
            bitStream.Write(DateTimeStamp, 0, 24);
            bitStream.Write(ISAMIDModifier, 0, 32);
            bitStream.Write(ActionSequenceNumber, 0, 8);

            // Subclass data follows the header directly, with no length or padding in between.
            WriteIPEVGData(bitStream);

            return bitStream.ToByteArray();
         }
      }

      /// <summary>
      /// Reads the data for an IPE value group data from the given bit stream and sets it as
      /// this value group data objects own value.
      /// </summary>
      /// <param name="bs">The bit stream to load the VG data from.</param>
      public void ReadFromBitStream(BitStream bs) {
         // Fields must be read in the same order and widths as ToByteArray writes them, or every
         // later field shifts.
         ulong val;
         bs.Read(out val, 0, 4);
         TransactionType = (Byte)val;

         bs.Read(out val, 0, 12);
         TransactionSequenceNumber = (UInt16)val;

         bs.Read(out val, 0, 24);
         DateTimeStamp = (UInt32)val;

         bs.Read(out val, 0, 32);
         ISAMIDModifier = (UInt32)val;

         bs.Read(out val, 0, 8);
         ActionSequenceNumber = (Byte)val;

         ReadIPEVGData(bs);
      }

      /// <summary>
      /// Writes the TYP specific IPE value group data to a bit stream.
      /// </summary>
      /// <param name="bs">The BitStream.</param>
      public virtual void WriteIPEVGData(BitStream bs) {
         // The message dereferences ValueGroupFile, so a record with no file attached throws
         // NullReferenceException here instead.
         throw new NotImplementedException("The IPE Value Group Data class needs to be properly implemented for IPE TYP " + ValueGroupFile.IPE.SourceDirectoryEntry.TYP);
      }

      /// <summary>
      /// Reads the TYP specific IPE value group data from a bit stream.
      /// </summary>
      /// <param name="bs">The BitStream.</param>
      public virtual void ReadIPEVGData(BitStream bs) {
         throw new NotImplementedException("The IPE Value Group Data class needs to be properly implemented for IPE TYP " + ValueGroupFile.IPE.SourceDirectoryEntry.TYP);
      }
      #endregion

      #endregion
   }
}
