using System;
using System.Text;

using Common.Logging;
using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.Core.EN1545;
using Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
    /// <summary>
    ///  <para name="PageTitle">Travel Concession Entitlement IPE - TYP16</para>
    ///  <para name="Description">ITSO Shell TYP16 - Travel Concession Entitlement IPE</para>
    /// </summary>
    [Serializable()]
    public class IPETYP16 : IPETYP, IIPETYP16or14
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(IPETYP16));

        #region IIPETYP16or14BitMapFlags Implementation
        /// <summary>
        ///  <para name="PageTitle">IPE data element optional data bit map flags - 16/14</para>
        /// </summary>
        public class IPE16BitMapFlags : IIPETYP16or14BitMapFlags
        {
            /// <summary>Create an 'empty' IPE16BitMapFlags with a Format Revision of 1</summary>
            public IPE16BitMapFlags()
            {
                // Format revision 1 is the default when no revision is given. All presence flags
                // start cleared.
                FormatRevision = 1;
            }
            public IPE16BitMapFlags(byte formatRevision)
            {
                FormatRevision = formatRevision;
            }
            public IPE16BitMapFlags(byte formatRevision, byte value)
            {
                FormatRevision = formatRevision;
                Value = value;
            }


            /// <summary>IPE data element format revision 1 or 2</summary>
            public byte FormatRevision { get; set; }

            public bool IINPresent { get; set; }

            /// <summary>Indication of second holder ID data present</summary>
            public bool SecondaryHolderIDPresent { get; set; }

            /// <summary>Indication of holder's forename and surname present</summary>
            public bool ForenameEtcPresent { get; set; }

            /// <summary>Indication of validity period and period location details present</summary>
            public bool HalfDayOfWeekEtcPresent { get; set; }

            /// <summary>Indication of validity period and period location details present</summary>
            public bool ValidToPresent { get; set; }

            /// <summary>Indication of RFU values allowed = 0</summary>
            public bool RFU { get; set; }

            public byte Value
            {
                get
                {
                    // Each flag contributes one bit, from IIN at 1 up to RFU at 32. For example,
                    // IIN plus Forename gives 1 + 4 = 5, and 0x18 sets HalfDayOfWeekEtc and
                    // ValidTo.
                    return (byte)((IINPresent ? 1 : 0)
                                + (SecondaryHolderIDPresent ? 2 : 0)
                                + (ForenameEtcPresent ? 4 : 0)
                                + (HalfDayOfWeekEtcPresent ? 8 : 0)
                                + (ValidToPresent ? 16 : 0)
                                + (RFU ? 32 : 0));
                }
                set
                {
                    // Bits 6 and 7 of the input are ignored, so setting Value and reading it back
                    // can return a smaller number.
                    this.IINPresent = ((value & 0x01) == 0 ? false : true);
                    this.SecondaryHolderIDPresent = ((value & 0x02) == 0 ? false : true);
                    this.ForenameEtcPresent = ((value & 0x04) == 0 ? false : true);
                    this.HalfDayOfWeekEtcPresent = ((value & 0x08) == 0 ? false : true);
                    this.ValidToPresent = ((value & 0x10) == 0 ? false : true);
                    this.RFU = ((value & 0x20) == 0 ? false : true);
                }
            }
        }
        #endregion

        #region TYP16IDFlags
        public class TYP16IDFlags
        {
            public bool Personalised { get; set; }

            public bool Gender1 { get; set; }

            public bool Gender2 { get; set; }

            public bool URI { get; set; }

            public bool CompanionAllowed { get; set; }

            public bool PrintTicket { get; set; }

            public bool DepositRefundable { get; set; }

            public bool ShellDepositRefundable { get; set; }

            public TYP16IDFlags()
            {
            }
            /// <summary>
            /// The constructor unpacks an ID flags byte from the card into the individual flags.
            /// </summary>
            public TYP16IDFlags(byte value)
            {
                Value = value;
            }

            public byte Value
            {
                get
                {
                    // Bit 0 is Personalised and bit 7 is ShellDepositRefundable. For example, 0x41
                    // means Personalised and DepositRefundable are set, and all other flags are
                    // clear.
                    return (byte)((Personalised ? 1 : 0)
                                + (Gender1 ? 2 : 0)
                                + (Gender2 ? 4 : 0)
                                + (URI ? 8 : 0)
                                + (CompanionAllowed ? 16 : 0)
                                + (PrintTicket ? 32 : 0)
                                + (DepositRefundable ? 64 : 0)
                                + (ShellDepositRefundable ? 128 : 0));
                }
                set
                {
                    // All eight bits are used, so a byte set here and read back through Value is
                    // returned unchanged.
                    Personalised = ((value & 0x01) == 0 ? false : true);
                    Gender1 = ((value & 0x02) == 0 ? false : true);
                    Gender2 = ((value & 0x04) == 0 ? false : true);
                    URI = ((value & 0x08) == 0 ? false : true);
                    CompanionAllowed = ((value & 0x10) == 0 ? false : true);
                    PrintTicket = ((value & 0x20) == 0 ? false : true);
                    DepositRefundable = ((value & 0x40) == 0 ? false : true);
                    ShellDepositRefundable = ((value & 0x80) == 0 ? false : true);
                }
            }
        }
        #endregion

        #region Fields
        /// <summary>
        /// This holds the snapshot taken at load time. It stays null until LoadIPESpecificData has
        /// run.
        /// </summary>
        private IPETYP16 _loadedIPEValues = null;
        #endregion

        #region IIPETYP16or14 Implementation
        /// <summary>
        ///   <para>Card Payment Indicator and Concessionary Contract Chain</para>
        /// </summary>
        public UInt16 CPICC { get; set; }

        /// <summary>
        ///   <para>ID Flags</para>
        /// </summary>
        public TYP16IDFlags IDFlags { get; set; }

        /// <summary>
        /// 	<para>Rounding flags enabled</para>
        /// </summary>
        public bool RoundingFlagsEnable { get; set; }

        /// <summary>
        /// Must be false / 0 as per standard
        /// </summary>
        public bool RFU { get; set; }

        /// <summary>
        /// <para>Default passback time, in minutes</para>
        /// </summary>
        public byte PassbackTime { get; set; }

        /// <summary>
        /// <para>Date of Birth</para>
        /// </summary>
        public UInt32 DateOfBirth { get; set; }

        /// <summary>
        /// <para>Language indicator</para>
        /// </summary>
        public byte Language { get; set; }

        /// <summary>
        /// <para>Holder ID</para>
        /// </summary>
        public UInt32 HolderID { get; set; }

        /// <summary>
        /// <para>Value rounding enable flag</para>
        /// </summary>
        public bool RoundingFlag { get; set; }

        /// <summary>
        /// <para>Value rounding flag</para>
        /// </summary>
        public bool RoundingValueFlag { get; set; }

        /// <summary>
        /// <para>Entitlement expiry date, stored as a 14-bit value</para>
        /// <para>NB. This value does not have any relation to the use of DateBase in EN1545</para>
        /// </summary>
        public UInt16 EntitlementExpiryDate { get; set; }

        /// <summary>
        /// <para>Deposit Method of payment</para>
        /// </summary>
        public byte DepositMethodOfPayment { get; set; }

        /// <summary>
        ///     <para>Deposit VAT / sales tax (12 bits)</para>
        /// </summary>
        public UInt32 DepositVATSalesTax { get; set; }

        /// <summary>
        /// <para>Shell Deposit Method of Payment</para>
        /// </summary>
        public byte ShellDepositMethodOfPayment { get; set; }

        /// <summary>
        ///     <para>Shell Deposit VAT / sales tax (12 bits)</para>
        /// </summary>
        public UInt32 ShellDepositVATSalesTax { get; set; }

        /// <summary>
        /// 	<para>Deposit currency code (4 bits)</para>
        /// </summary>
        public Byte DepositCurrencyCode { get; set; }

        /// <summary>
        /// 	<para>Shell Deposit currency code (4 bits)</para>
        /// </summary>
        public Byte ShellDepositCurrencyCode { get; set; }

        /// <summary>
        /// <para>Deposit amount - Max 65535</para>
        /// </summary>
        public UInt32 DepositAmount { get; set; }

        /// <summary>
        /// <para>Shell Deposit amount - Max 65535</para>
        /// </summary>
        public UInt32 ShellDeposit { get; set; }

        /// <summary>
        /// <para>Entitlement Code</para>
        /// </summary>
        public byte EntitlementCode { get; set; }

        /// <summary>
        /// <para>Concessionary Class</para>
        /// <para>ENUM</para>
        /// </summary>
        public byte ConcessionaryClass { get; set; }

        /// <summary>
        /// <para>Second Holder ID (Optional)</para>
        /// </summary>
        public UInt32 SecondaryHolderID { get; set; }

        /// <summary>
        /// <para>Forename String</para>
        /// <para>NB: Count OctetString</para>
        /// </summary>
        public string Forename { get; set; }

        /// <summary>
        /// <para>Surname String</para>
        /// <para>NB: Count OctetString</para>
        /// </summary>
        public string Surname { get; set; }

        /// <summary>
        /// <para>Valid Flags and Times of Day</para>
        /// </summary>
        public HalfDayOfWeek HalfDayOfWeek { get; set; }

        /// <summary>
        /// <para>Location Definition 1</para>
        /// </summary>
        public LocationDefinition ValidAtOrFrom { get; set; }

        /// <summary>
        /// <para>Location Definition 2</para>
        /// </summary>
        public LocationDefinition ValidTo { get; set; }
        #endregion

        #region Shell.IIPE Implementation
        public override void LoadIPESpecificData(byte[] ipeData)
        {
            // The directory entry type is checked before any bytes are parsed, so this layout is
            // applied only to TYP 16 entries.
            if (SourceDirectoryEntry.TYP != 16)
                throw new Exception("Attempt to create an IPETYP16 object for a DirectoryEntry other than TYP16");

            LoadIPEData(ipeData);

            // Take a snapshot of the values just read from the card, so later changes can be
            // compared against what was loaded. MemberwiseClone is a shallow copy: IDFlags,
            // HalfDayOfWeek, ValidAtOrFrom and ValidTo are the same objects in both, so changing
            // their contents also changes the snapshot.
            _loadedIPEValues = (IPETYP16) MemberwiseClone();
        }

        internal void LoadIPEData(byte[] ipeData)
        {
            // A null buffer throws here instead of inside BitStream.
            if (ipeData == null)
            {
                throw new Exception("Attempt to create an IPETYP16 with no IPE data");
            }

            // The fixed part of the record is 216 bits (27 bytes). It starts with RemoveDate 8,
            // CPICC 16, IDFlags 8, two flags, and PassbackTime 6, making 40 bits, and ends with
            // the two 8-bit codes. The optional blocks follow it. Changing any width here means
            // changing the same width in GetIPESpecificData.
            using (BitStream bsIPE = new BitStream(ipeData))
            {
                bsIPE.Position = 0;
                ulong temp;

                bsIPE.Read(out temp, 0, 8);
                RemoveDate = (byte)temp;

                bsIPE.Read(out temp, 0, 16);
                CPICC = (UInt16)temp;

                bsIPE.Read(out temp, 0, 8);
                IDFlags = new TYP16IDFlags((byte) temp);

                bsIPE.Read(out temp, 0, 1);
                RoundingFlagsEnable = (temp == 1);

                bsIPE.Read(out temp, 0, 1);
                RFU = (temp == 1);

                // PassbackTime is 6 bits on the card, so only 0 to 63 minutes can be stored.
                bsIPE.Read(out temp, 0, 6);
                PassbackTime = (byte)temp;

                bsIPE.Read(out temp, 0, 32);
                DateOfBirth = (UInt32)temp;

                bsIPE.Read(out temp, 0, 8);
                Language = (byte)temp;

                bsIPE.Read(out temp, 0, 32);
                HolderID = (UInt32)temp;

                bsIPE.Read(out temp, 0, 1);
                RoundingFlag = (temp == 1);

                bsIPE.Read(out temp, 0, 1);
                RoundingValueFlag = (temp == 1);

                // The expiry date occupies 14 bits, so it ranges from 0 to 16383.
                bsIPE.Read(out temp, 0, 14);
                EntitlementExpiryDate = (UInt16)temp;

                bsIPE.Read(out temp, 0, 4);
                DepositMethodOfPayment = (byte)temp;

                // The 12-bit VAT fields range from 0 to 4095.
                bsIPE.Read(out temp, 0, 12);
                DepositVATSalesTax = (UInt16)temp;

                bsIPE.Read(out temp, 0, 4);
                ShellDepositMethodOfPayment = (byte)temp;

                bsIPE.Read(out temp, 0, 12);
                ShellDepositVATSalesTax = (UInt16)temp;

                bsIPE.Read(out temp, 0, 4);
                DepositCurrencyCode = (byte)temp;

                bsIPE.Read(out temp, 0, 4);
                ShellDepositCurrencyCode = (byte)temp;

                // Only 16 bits are read, so both deposit amounts range from 0 to 65535 even though
                // the properties are UInt32.
                bsIPE.Read(out temp, 0, 16);
                DepositAmount = (UInt16)temp;

                bsIPE.Read(out temp, 0, 16);
                ShellDeposit = (UInt16)temp;

                bsIPE.Read(out temp, 0, 8);
                EntitlementCode = (byte)temp;

                bsIPE.Read(out temp, 0, 8);
                ConcessionaryClass = (byte)temp;

                // The IPEBitMap bits used here match IPE16BitMapFlags: 2 is the secondary holder
                // ID, 4 is the names, 8 is the valid times plus first location, and 16 is the
                // second location. The optional blocks must be read in this order, the same order
                // GetIPESpecificData writes them.
                if ((IPEBitMap & 2) != 0)
                {
                    bsIPE.Read(out temp, 0, 32);
                    SecondaryHolderID = (UInt32)temp;
                }


                #region ForenameEtc
                // Each name is an 8-bit length (0 to 255) followed by that many ASCII bytes. A
                // zero length gives an empty string.
                if ((IPEBitMap & 4) != 0)
                {
                    #region Strings start with an 8-bit byte count
                    int byteCount = 0;
                    // The count is in bytes, not bits. Any NUL byte cuts the name at that point,
                    // so padding after the name is dropped and the string read back can be shorter
                    // than its count.
                    bsIPE.Read(out byteCount, 0, 8);                    // Read 8-bit count
                    byte[] stringBytes = new byte[byteCount];
                    bsIPE.Read(stringBytes, 0, byteCount);              // Read string bytes
                    Forename = Encoding.ASCII.GetString(stringBytes, 0, byteCount);     // Forename
                    // Remove empty space from Forename if any.
                    if (Forename.IndexOf('\x00') > -1)
                        Forename = Forename.Substring(0, Forename.IndexOf('\x00'));

                    bsIPE.Read(out byteCount, 0, 8);                    // Read 8-bit count
                    stringBytes = new byte[byteCount];
                    bsIPE.Read(stringBytes, 0, byteCount);              // Read string bytes
                    Surname = Encoding.ASCII.GetString(stringBytes, 0, byteCount);  // Surname
                    // Remove empty space from Surname if any.
                    if (Surname.IndexOf('\x00') > -1)
                        Surname = Surname.Substring(0, Surname.IndexOf('\x00'));
                    #endregion
                }
                #endregion

                // Default every HalfDayOfWeek bit to set (65535, all 16 bits) when the record has
                // no valid-times block. A record without bitmap bit 8 therefore never leaves this
                // property null.
                this.HalfDayOfWeek = new HalfDayOfWeek(65535);
                if ((IPEBitMap & 8) != 0)
                {
                    bsIPE.Read(out temp, 0, 16);
                    HalfDayOfWeek.Value = (UInt16)temp;
                    // The first location follows directly after the 16 HalfDayOfWeek bits. It
                    // exists only together with them, under bitmap bit 8.
                    ValidAtOrFrom = LocationDefinition.ReadLocationDefinition(1, bsIPE, false);
                }

                if ((IPEBitMap & 16) != 0)
                {
                    ValidTo = LocationDefinition.ReadLocationDefinition(1, bsIPE, false);
                }
            }
        }

        public override byte[] GetIPESpecificData()
        {
            // GetIPESpecificData writes the fields with the same widths and in the same order as
            // LoadIPEData reads them, so the output can be loaded back field for field.
            using (BitStream bsIPE = new BitStream())
            {
                bsIPE.Write(RemoveDate, 0, 8);
                bsIPE.Write(CPICC, 0, 16);
                bsIPE.Write(IDFlags.Value, 0, 8);
                bsIPE.Write(RoundingFlagsEnable);
                bsIPE.Write(RFU);
                bsIPE.Write(PassbackTime, 0, 6);
                bsIPE.Write(DateOfBirth, 0, 32);
                bsIPE.Write(Language, 0, 8);
                bsIPE.Write(HolderID, 0, 32);
                bsIPE.Write(RoundingFlag);
                bsIPE.Write(RoundingValueFlag);
                bsIPE.Write(EntitlementExpiryDate, 0, 14);
                bsIPE.Write(DepositMethodOfPayment, 0, 4);
                bsIPE.Write(DepositVATSalesTax, 0, 12);
                bsIPE.Write(ShellDepositMethodOfPayment, 0, 4);
                bsIPE.Write(ShellDepositVATSalesTax, 0, 12);
                bsIPE.Write(DepositCurrencyCode, 0, 4);
                bsIPE.Write(ShellDepositCurrencyCode, 0, 4);
                bsIPE.Write(DepositAmount, 0, 16);
                bsIPE.Write(ShellDeposit, 0, 16);
                bsIPE.Write(EntitlementCode, 0, 8);
                bsIPE.Write(ConcessionaryClass, 0, 8);

                if ((IPEBitMap & 2) != 0)
                {
                    bsIPE.Write(SecondaryHolderID, 0, 32);
                }

                #region ForenameEtc
                if ((IPEBitMap & 4) != 0)
                {
                    #region Strings start with an 8-bit byte count
                    // The count written is the character count. It matches the byte count only
                    // because ASCII encodes one byte per character. Forename and Surname must not
                    // be null when bit 4 is set, or .Length throws. A name longer than 255
                    // characters will not fit in the 8-bit count.
                    int byteCount = Forename.Length;
                    bsIPE.Write(byteCount, 0, 8);                  // Write 8-bit count
                    byte[] stringBytes = System.Text.Encoding.ASCII.GetBytes(Forename);
                    bsIPE.Write(stringBytes);                       // Write string bytes
                    bsIPE.Write(Surname.Length, 0, 8);              // Write count
                    stringBytes = Encoding.ASCII.GetBytes(Surname);
                    bsIPE.Write(stringBytes);                       // Write string bytes
                    #endregion
                }
                #endregion

                // The write side mirrors the read. When bit 8 or bit 16 is set, the matching
                // location object must be non-null before WriteToBitStream is called on it.
                if ((IPEBitMap & 8) != 0)
                {
                    bsIPE.Write(HalfDayOfWeek.Value, 0, 16);
                    ValidAtOrFrom.WriteToBitStream(bsIPE);
                }

                if ((IPEBitMap & 16) != 0)
                {
                    ValidTo.WriteToBitStream(bsIPE);
                }

                // Return the data as a byte array
                return bsIPE.ToByteArray();
            }
        }

        #endregion



    }
}
