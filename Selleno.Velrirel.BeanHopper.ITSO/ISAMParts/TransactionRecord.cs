using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using System.Security.Cryptography;

namespace Selleno.Velrirel.BeanHopper.ITSO.ISAMParts
{
    using Core.Helpers;
    using Messages;

    /// <summary>
    /// Serializeable class to map Transaction Record ISAM parts to properties for serializing/storage
    /// </summary>
    public class TransactionRecord
    {
        private static readonly Common.Logging.ILog Log = Common.Logging.LogManager.GetLogger(typeof(TransactionRecord));

        /// <summary>
        /// .ctor
        /// </summary>
        public TransactionRecord()
        {
        }

        /// <summary>
        /// Indicates whether this record should contain the transaction ISRN.
        /// </summary>
        public bool IncludeISRN
        {
            get
            {
                // 1280 is 0x500, so only message codes below 0x500 carry the 16-byte encrypted
                // ISRN after the message data.
                return this.MessageCode < 1280;
            }
        }

        /// <summary>
        /// .ctor that assembles a transaction record based on a parsed message
        /// </summary>
        /// <param name="parsedMessage"></param>
        public TransactionRecord(MessageData parsedMessage)
        {
            this.ParsedMessage = parsedMessage;
            this.eISRN = parsedMessage.ITSOShellReferenceNumberEncrypted;
            this.MessageCode = parsedMessage.MessageCode;
            this.TransactionDTS = parsedMessage.TransactionDTS;

            var ba = parsedMessage.ToByteArray();

            // When present, the last 16 bytes are the encrypted ISRN and are stripped from
            // MessageData. BlockLength still counts the full array, ISRN included.
            if (ba.Length > 16 && this.IncludeISRN)
            {
                MessageData = new byte[ba.Length - 16];
                Array.Copy(ba, 0, MessageData, 0, MessageData.Length);
            }
            else
            {
                MessageData = ba;
            }

            BlockLength = (uint)ba.Length;
            DataElements = parsedMessage.DataElements;

            // Fake it for testing as we don't have any crypto in place.
            KID = 0;
            SealerID = new byte[6];
            SequenceNumber = 0;
            Seal = new byte[16];

            // The 5 covers the trailer-length byte, KID and the 3-byte sequence number written in
            // the trailer. With a 6-byte sealer ID and a 16-byte seal this gives 27.
            TrailerLength = (byte)(SealerID.Length + Seal.Length + 5);

            Destinations = parsedMessage.Destinations;
            DestinationCount = (byte)Destinations.Length;
        }

        /// <summary>
        /// Parses an H2P Transaction Record
        /// </summary>
        /// <param name="data">H2P Transaction Record object deserialized from received XML</param>
        public TransactionRecord(Entities.H2P.ITSO_Data_Frame data)
        {
            MessageCode = ushort.Parse(data.ITSO_Message_Code, System.Globalization.NumberStyles.AllowHexSpecifier);

            var ba = ByteArrayHelper.HexStringToByteArray(data.ITSO_Data_Block.ITSO_Data.Replace(",", ""));

            //Is sealing currently being used or if message is hashed (204,205,500). 
            if (!this.StandardSealingMode &&
                Int32.TryParse(data.ITSO_Data_Block.ITSO_DB_Len.Substring(8), System.Globalization.NumberStyles.AllowHexSpecifier, null, out int storedLength)
                && storedLength > 0 && storedLength <= ba.Length)
            {
                //Assumes that the last N bytes are the hashed portion, but stores length N in DBLen.
                MessageHash = new byte[storedLength];
                // The hash is taken from the tail of the data block. A stored length of zero, or
                // one longer than the data, leaves MessageHash null.
                Array.Copy(ba, ba.Length - storedLength, MessageHash, 0, storedLength);
            }

            //Convert message data and TBA. If message is not hashed, parse EISRN.
            if (ba.Length > 16 && this.IncludeISRN && MessageHash == null)
            {
                MessageData = new byte[ba.Length - 16];
                Array.Copy(ba, 0, MessageData, 0, MessageData.Length);

                this.eISRN = new byte[16];
                Array.Copy(ba, ba.Length - 16, this.eISRN, 0, 16);

                BlockLength = (uint)ba.Length;
            }
            else
            {
                MessageData = ba;
                this.eISRN = new byte[0];

                //Calculates block length even when eISRN is not present
                BlockLength = (uint)MessageData.Length;
            }

            TransactionDTS = uint.Parse(data.ITSO_DTS, System.Globalization.NumberStyles.AllowHexSpecifier);
            TransactionDateTime = ITSODataConverter.DTSToDateTime(TransactionDTS);

            DataElements = byte.Parse(data.ITSO_Data_Block.ITSO_Num_Data_Elements, System.Globalization.NumberStyles.AllowHexSpecifier);

            KID = byte.Parse(data.ITSO_DF_Trailer.ITSO_KID, System.Globalization.NumberStyles.AllowHexSpecifier);
            SealerID = ByteArrayHelper.HexStringToByteArray(data.ITSO_DF_Trailer.ITSO_SealerID);
            SequenceNumber = uint.Parse(data.ITSO_DF_Trailer.ITSO_Seq_Num, System.Globalization.NumberStyles.AllowHexSpecifier);
            Seal = ByteArrayHelper.HexStringToByteArray(data.ITSO_DF_Trailer.ITSO_Seal);
            TrailerLength = (byte)(SealerID.Length + Seal.Length + 5);
            Destinations = data.ITSO_Data_Block.ITSO_Destination.Select(dest => new Destination(ByteArrayHelper.HexStringToByteArray(dest))).ToArray();
            DestinationCount = (byte)Destinations.Length;
        }

        /// <summary>
        /// Parses a secure data frame from an H2P transaction
        /// </summary>
        /// <remarks>The secure data frame is bounded by a SAM and can only be decoded by a recipient SAM</remarks>
        /// <param name="data"></param>
        public TransactionRecord(Entities.H2P.ITSO_Secure_Data_Frame data)
        {
            MessageData = ByteArrayHelper.HexStringToByteArray(data.ITSO_SDF);
            // Only the raw frame is kept. Code, timestamp, trailer and destinations stay at their
            // defaults.
            IsSecureDataFrame = true;
        }

        /// <summary>
        /// Parses a P2H Transaction Record into an Bean Hopper class
        /// </summary>
        /// <param name="data">P2H Transaction Record object deserialized from received XML</param>
        public TransactionRecord(Entities.P2H.ITSO_Data_Frame data, MessageData parsedMessage = null)
        {
            // ISO 14443 batches have type structured messages (100), but don't need structure parsed.
            if (parsedMessage == null)
            {
                // The message class is looked up by name from the code string exactly as received.
                // An unknown code yields null, and the record is then built from the raw bytes
                // instead.
                Type msgType = Assembly.GetAssembly(typeof(MessageData)).GetType("Selleno.Velrirel.BeanHopper.ITSO.Messages.MessageData_" + data.ITSO_Message_Code);
                if (msgType != null)
                    parsedMessage = (MessageData)Activator.CreateInstance(msgType);

                // A parse failure is only logged, so a half-filled parsed message can still be
                // used below.
                try
                {
                    if (parsedMessage != null)
                        parsedMessage.FromTransmissionFormat(data.ITSO_Data_Block.ITSO_Data);
                }
                catch (Exception ex)
                {
                    // Defensive parsing
                    Log.Warn("Failed to parse message data", ex);
                }
            }

            if (parsedMessage != null)
            {
                this.ParsedMessage = parsedMessage;
                this.eISRN = parsedMessage.ITSOShellReferenceNumberEncrypted;
                this.MessageCode = parsedMessage.MessageCode;

                //Integrity checks supports message hash.
                if (parsedMessage.MessageHash != null)
                {
                    this.MessageHash = parsedMessage.MessageHash;
                }

                this.TransactionDTS = uint.Parse(data.ITSO_DTS, System.Globalization.NumberStyles.AllowHexSpecifier);
                this.DataElements = parsedMessage.DataElements;

                var ba = parsedMessage.ToByteArray();

                // Here the split depends on the parsed message reporting an encrypted ISRN, not on
                // the message code.
                if (ba.Length > 16 && parsedMessage.HasEncryptedISRN)
                {
                    this.MessageData = new byte[ba.Length - 16];
                    Array.Copy(ba, 0, this.MessageData, 0, this.MessageData.Length);
                }
                else
                {
                    this.MessageData = ba;
                }
                
                this.BlockLength = (uint)ba.Length;
            }
            else
            {
                // Without a parsed message, any data block over 16 bytes is treated as ending in a
                // 16-byte eISRN.
                var ba = ByteArrayHelper.HexStringToByteArray(data.ITSO_Data_Block.ITSO_Data.Replace(",", ""), true);

                // A block of 16 bytes or fewer leaves MessageData, the code, the timestamp and the
                // element count at their defaults.
                if (ba.Length > 16)
                {
                    MessageData = new byte[ba.Length - 16];
                    Array.Copy(ba, 0, MessageData, 0, MessageData.Length);

                    this.eISRN = new byte[16];
                    Array.Copy(ba, ba.Length - 16, this.eISRN, 0, 16);
                    BlockLength = (uint)ba.Length;

                    MessageCode = ushort.Parse(data.ITSO_Message_Code, System.Globalization.NumberStyles.AllowHexSpecifier);
                    TransactionDTS = uint.Parse(data.ITSO_DTS, System.Globalization.NumberStyles.AllowHexSpecifier);
                    TransactionDateTime = ITSODataConverter.DTSToDateTime(TransactionDTS);

                    DataElements = byte.Parse(data.ITSO_Data_Block.ITSO_Num_Data_Elements, System.Globalization.NumberStyles.AllowHexSpecifier);
                }
            }

            KID = byte.Parse(data.ITSO_DF_Trailer.ITSO_KID, System.Globalization.NumberStyles.AllowHexSpecifier);
            SealerID = ByteArrayHelper.HexStringToByteArray(data.ITSO_DF_Trailer.ITSO_SealerID);
            SequenceNumber = uint.Parse(data.ITSO_DF_Trailer.ITSO_Seq_Num, System.Globalization.NumberStyles.AllowHexSpecifier);
            Seal = ByteArrayHelper.HexStringToByteArray(data.ITSO_DF_Trailer.ITSO_Seal);
            TrailerLength = (byte)(SealerID.Length + Seal.Length + 5);

            // The count is cast to a byte, so more than 255 destinations would wrap.
            this.DestinationCount = (byte)data.ITSO_Data_Block.ITSO_Destination.Count;
            this.Destinations = new Destination[DestinationCount];
            for (int i = 0; i < data.ITSO_Data_Block.ITSO_Destination.Count; i++)
            {
                this.Destinations[i] = new Destination(ByteArrayHelper.HexStringToByteArray(data.ITSO_Data_Block.ITSO_Destination[i]));
            }
        }

        /// <summary>
        /// Writes the record constructed as a byte array
        /// </summary>
        /// <param name="removeTrailer">Remove the trailer?</param>
        /// <returns>Memory stream containing transaction record data</returns>
        public byte[] ToByteArray(bool removeTrailer = false)
        {
            return ToByteArray(new ToByteArrayArgs() { RemoveTrailer = removeTrailer });
        }

        /// <summary>
        /// Writes the record constructed as a byte array
        /// </summary>
        /// <param name="removeTrailer">Include the trailer?</param>
        /// <returns>Memory stream containing transaction record data</returns>
        public string ToTransmissionFormat(bool removeTrailer = false)
        {
            return ToTransmissionFormat(new ToByteArrayArgs() { RemoveTrailer = removeTrailer });
        }

        public string ToTransmissionFormat(ToByteArrayArgs options)
        {
            var stream = new StringBuilder();

            // Falls back to the plain ISRN when no encrypted one is set. This changes the record's
            // own state as a side effect of serializing.
            if (this.eISRN == null)
            {
                this.eISRN = this.ISRN;
            }

            if (this.IncludeISRN)
            {
                // The length covers the DataBlockLength field (2 or 5 bytes), the data-element
                // count byte, the destination count byte, 7 bytes per destination, the message
                // data and the eISRN. For example, with standard sealing, 2 destinations, 40 data
                // bytes and a 16-byte eISRN: 2+1+1+14+40+16 = 74.
                this.BlockLength = (uint)(DataBlockLength.Length + 1 + 1 + (DestinationCount * 7) + MessageData.Length + (this.eISRN == null ? 0 : this.eISRN.Length));
            }
            else
            {
                // The same sum without the eISRN, for codes at or above 0x500.
                this.BlockLength = (uint)(DataBlockLength.Length + 1 + 1) + (uint)(DestinationCount * 7) + (uint)(MessageData.Length);
            }

            stream.AppendFormat("{0:X4},", MessageCode);
            stream.AppendFormat("{0:X6},", TransactionDTS);

            /*
              Treat Hash Length and Data Frame Block Length independently when writing ToTransmissionFormat. 
              This allows us to post process messages later on to contain the corrected Data Frame Block Length.

              In H2P, all 204, 205 messages were parsed incorrectly as we would use the byte array length
              incorrectly parse with 2-byte length, as oppose to the 5-byte length. we would use the 5 byte length.

              Use the Data Frame Length for Data Block Length, but the total array length as the hash length.

              Next incorrectly implementation was in forming ToTransmission:

              In cases where we set Hash2LengthTooBlockLength = true, previously we assumed the amount
              of data to read back from the hashed portion of the data. The cause of this was using
              the most recently parsed message, which had previously incorrectly set the Data Block Length.

              For 204,205 messages using 2-byte length we would capture only the last 4 bytes.
              For 500 messages, we would capture DataBlockLength - 1 byte, which be truncated by the MessageHash length.

              ToTransmissionFormat() now uses the MessageHash to calculate the array segment to obtain.
             */

            if (this.MessageHash == null || !options.SetDBLentoHLen)
            {
                stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(DataBlockLength));
            }
            else if (options.SetDBLentoHLen)
            {
                // Writes the hash length plus 2 as a big-endian 16-bit value, so a 20-byte hash is
                // written as 0016.
                var lenOnly = BitConverter.GetBytes((ushort)(this.MessageHash.Length + 2));
                Array.Reverse(lenOnly);
                stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(lenOnly));
            }

            if (this.MessageHash == null || !options.ExcludeHashedDataElementCount)
            {
                // No zero padding is used, so a count of 5 is written as "5" rather than "05".
                stream.AppendFormat("{0:X},", DataElements);
            }

            // When hashed and ExcludeHashDestinations is set, both the count and the destinations
            // are omitted.
            if (this.MessageHash == null || !options.ExcludeHashDestinations)
            {
                // If we have hashed data then only include destination count
                stream.AppendFormat("{0:X},", DestinationCount);

                foreach (var dest in this.Destinations)
                {
                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(dest.Value));
                }
            }

            // Unhashed records emit the parsed message's own text form, or the message data as hex
            // when no message was parsed.
            if (this.MessageHash == null)
            {
                //Output as messages need to be parsed for TransactionRecord P2H messages.
                //Parsed message may not be exact. In particular message 106 can greatly vary due to it's construction.
                stream.AppendFormat("{0},", this.ParsedMessage != null ? this.ParsedMessage.ToTransmissionFormat() : ByteArrayHelper.ByteArrayToHexString(MessageData));

                if (eISRN != null && IncludeISRN)
                {
                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(this.eISRN));
                }
            }
            else
            {
                if (this.MessageHash != null && options.IncludeDataToHash)
                {
                    // The data to hash is the leading part of MessageData with the trailing hash
                    // bytes left off. MessageData must be at least as long as MessageHash.
                    byte[] toBeHashed = new byte[MessageData.Length - MessageHash.Length];
                    Array.Copy(MessageData, toBeHashed, MessageData.Length - MessageHash.Length);

                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(toBeHashed));
                }
                else
                {
                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(MessageHash));
                }
            }

            // A trailer length of zero suppresses the whole trailer, even when RemoveTrailer is
            // false.
            if (this.TrailerLength > 0 && !options.RemoveTrailer)
            {
                stream.AppendFormat("{0:X2},", TrailerLength);
                stream.AppendFormat("{0:X2},", KID);
                if (SealerID != null)
                {
                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(SealerID));
                }
                // Messages of this class always carry three zero bytes in place of the sequence
                // number.
                if (MessageClassification.MessageCodeToClass(this.MessageCode) == MessageClass.H2P_BH2P)
                {
                    stream.Append("000000,");   //Limited Consumption / Repeated Usage do not contain sequence numbers!
                }
                else
                {
                    stream.AppendFormat("{0:X6},", SequenceNumber);
                }
                if (Seal != null)
                {
                    stream.AppendFormat("{0},", ByteArrayHelper.ByteArrayToHexString(Seal));
                }
            }

            return stream.ToString();
        }

        /// <summary>
        /// Writes the record constructed as a byte array
        /// </summary>
        /// <param name="options"></param>
        /// <returns>Memory stream containing transaction record data</returns>
        public byte[] ToByteArray(ToByteArrayArgs options)
        {
            byte[] ba;

            using (var stream = new Core.Helpers.BitStream())
            {
                if (this.eISRN == null)
                {
                    this.eISRN = this.ISRN;
                }

                if (this.IncludeISRN)
                {
                    this.BlockLength = (uint)(DataBlockLength.Length + 1 + 1 + (DestinationCount*7) + MessageData.Length + (this.eISRN == null ? 0 : this.eISRN.Length));
                }
                else
                {
                    this.BlockLength = (uint)(DataBlockLength.Length + 1 + 1) + (uint)(DestinationCount * 7) + (uint)(MessageData.Length);
                }

                stream.Write(MessageCode);
                // The timestamp occupies 24 bits, matching the six hex digits of the text form.
                stream.Write(TransactionDTS, 0, 24);

                /*
                  Treat Hash Length and Data Frame Block Length independently when writing ToTransmissionFormat. 
                  This allows us to post process messages later on to contain the corrected Data Frame Block Length.

                  In H2P, all 204, 205 messages were parsed incorrectly as we would use the byte array length
                  incorrectly parse with 2-byte length, as oppose to the 5-byte length. we would use the 5 byte length.

                  Use the Data Frame Length for Data Block Length, but the total array length as the hash length.
                 */

                if (this.MessageHash == null || !options.SetDBLentoHLen)
                {
                    stream.Write(DataBlockLength);                    
                }
                else if (options.SetDBLentoHLen)
                {
                    var lenOnly = BitConverter.GetBytes((ushort)(this.MessageHash.Length + 2));
                    Array.Reverse(lenOnly);
                    stream.Write(lenOnly);
                }

                if (this.MessageHash == null || !options.ExcludeHashedDataElementCount)
                {
                    // Mirrors the text form, so the binary and text layouts stay field-for-field
                    // aligned.
                    stream.Write(DataElements);
                }

                if (this.MessageHash == null || !options.ExcludeHashDestinations)
                {
                    // If we have hashed data then only include destination count
                    stream.Write(DestinationCount);

                    foreach (var dest in this.Destinations)
                    {
                        stream.Write(dest.Value);
                    }
                }

                if (this.MessageHash == null)
                {
                    stream.Write(MessageData);

                    if (eISRN != null && IncludeISRN)
                    {
                        stream.Write(this.eISRN);
                    }
                }
                else
                {
                    if (this.MessageHash != null && options.IncludeDataToHash)
                    {
                        byte[] toBeHashed = new byte[MessageData.Length - MessageHash.Length];
                        Array.Copy(MessageData, toBeHashed, MessageData.Length - MessageHash.Length);

                        stream.Write(toBeHashed);
                    }
                    else
                    {
                        stream.Write(this.MessageHash);
                    }
                }

                if (this.TrailerLength > 0 && !options.RemoveTrailer)
                {
                    stream.Write(TrailerLength);
                    stream.Write(KID);
                    if (SealerID != null)
                    {
                        stream.Write(SealerID);
                    }

                    if (MessageClassification.MessageCodeToClass(this.MessageCode) == MessageClass.H2P_BH2P)
                    {
                        // Writes 24 zero bits in place of the sequence number for this message
                        // class.
                        stream.Write(0, 0, 24); //Limited Consumption / Repeated Usage do not contain sequence numbers!
                    }
                    else
                    {
                        stream.Write(SequenceNumber, 0, 24);
                    }

                    if (Seal != null)
                    {
                        stream.Write(Seal);
                    }
                }

                ba = stream.ToByteArray();
            }

            return ba;
        }

        [XmlIgnore]
        public UInt16 MessageCode { get; set; }

        [XmlAttribute("MessageCode")]
        public string MessageCodeHex
        {
            get
            {
                // Always four uppercase hex digits, for example 0204.
                return MessageCode.ToString("X4");
            }

            set
            {
                // The value is parsed as hex, so "0204" becomes 0x204, not 204.
                MessageCode = UInt16.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
        }

        [XmlIgnore]
        public MessageData ParsedMessage { get; set; }

        public MessageData ParseMessage()
        {
            if (ParsedMessage != null)
                return ParsedMessage;

            // Rebuilds the bytes in wire order, message data then eISRN, because the constructors
            // split the eISRN off.
            var data = new byte[(MessageData.Length) + (eISRN == null ? 0 : eISRN.Length)];

            Array.Copy(MessageData, 0, data, 0, MessageData.Length);
            if (eISRN != null)
                Array.Copy(eISRN, 0, data, MessageData.Length, eISRN.Length);

            // The message class is resolved from the four-digit hex code, and the lookup throws
            // when no class exists.
            var msgType = Assembly.GetAssembly(typeof(MessageData)).GetType("Selleno.Velrirel.BeanHopper.ITSO.Messages.MessageData_" + MessageCodeHex);
            if (msgType != null)
                ParsedMessage = (MessageData)Activator.CreateInstance(msgType, data);
            else
                throw new NotImplementedException("Failed to recreate message data for message code " + MessageCodeHex);

            // Destinations and timestamp are not part of the data bytes, so they are copied
            // across.
            ParsedMessage.Destinations = Destinations;
            ParsedMessage.TransactionDTS = TransactionDTS;

            return ParsedMessage;
        }

        /// <summary>
        /// Transaction timestamp as a uint
        /// </summary>
        public uint TransactionDTS { get; set; }

        /// <summary>
        /// Transaction timestamp as a DateTime
        /// </summary>
        public DateTime TransactionDateTime
        {
            get
            {
                return ITSODataConverter.DTSToDateTime(TransactionDTS);
            }
            set
            {
                TransactionDTS = ITSODataConverter.DateTimeToDTS(value);
            }
        }

        /// <summary>
        /// Gets if current message is using standard sealing
        /// </summary>
        public bool StandardSealingMode
        {
            get
            {
                return MessageSeal.StandardSealingMode(MessageCode);
            }
        }

        /// <summary>
        /// Length of the transaction record - if >1K then sum data to make 31-bit integer
        /// </summary>
        [XmlIgnore]
        public uint BlockLength { get; private set; }

        /// <summary>
        /// Length of the transaction record - if >1K then sum data to make 31-bit integer
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] DataBlockLength
        {
            get
            {
                if (StandardSealingMode)    //0x200-0x1280, 0x1100-0x1180
                {
                    // The length is written as two big-endian bytes, keeping only the low 16 bits.
                    // For example, 300 is written as 01 2C.
                    return new byte[] { (byte)(BlockLength >> 8), (byte)(BlockLength & 0xFF) };
                }
                else//204,205,500,and all other message codes (the fall through)
                {
                    // The layout is a 4-byte big-endian length followed by one hash-length byte,
                    // zero when there is no hash.
                    byte[] storageArray = new byte[5];
                    byte[] result = BitConverter.GetBytes(BlockLength);
                    Array.Reverse(result);
                    Array.Copy(result, storageArray, 4);
                    storageArray[4] = (byte)(MessageHash == null ? 0 : MessageHash.Length);
                    return storageArray;
                }
            }
            set
            {
                if (StandardSealingMode)    //0x200-0x1280, 0x1100-0x1180
                {
                    BlockLength = ((uint)value[0] << 8) + value[1];
                }
                else//204,205,500
                {
                    // Reads the first four bytes big-endian, as the getter writes them.
                    // Byte 4 only sizes an empty hash buffer when no hash is already set and the
                    // length is not zero, which the getter writes for a record without a hash.
                    BlockLength = ((uint)value[0] << 24) + ((uint)value[1] << 16) + ((uint)value[2] << 8) + value[3];

                    if (MessageHash == null && value[4] > 0)
                        MessageHash = new byte[value[4]];
                }
            }
        }

        /// <summary>
        /// Number of data elements in the transaction record
        /// </summary>
        public byte DataElements { get; set; }

        /// <summary>
        /// Number of recipient destinations for this transaction record
        /// </summary>
        public byte DestinationCount { get; set; }

        /// <summary>
        /// List of recipient destinations for this transaction record
        /// </summary>
        public Destination[] Destinations { get; set; }

        /// <summary>
        /// The message data for the format list described by the message code
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] MessageData { get; set; }

        /// <summary>
        /// Stores a message hash for data integrity checking up to a 512-bit (64-byte) hash.
        /// OID 0x16 required a 20-byte SHA-1 hashed, therefore could store up to 44 bytes.
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] MessageHash { get; set; }

        /// <summary>
        /// The trailer indicates that the record contains a seal and is 0 or > 19 bytes long
        /// </summary>
        public byte TrailerLength { get; set; }

        /// <summary>
        /// Key ID
        /// </summary>
        public byte KID { get; set; }

        /// <summary>
        /// Sealer ID - SAM Symmetric Key, Handset Public Key or Close Proximity IIN.
        /// For certificate chains, the 6-byte Certificate Authority Root
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] SealerID { get; set; }

        /// <summary>
        /// Transaction sequence number
        /// </summary>
        public uint SequenceNumber { get; set; }

        /// <summary>
        /// Transaction seal. 16-byte SAM seal is Truncated SHA-1 of Sealer ID, KID and Transaction
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] Seal { get; set; }

        /// <summary>
        /// Encrypted Shell Reference Number unique to each transaction
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] eISRN { get; set; }

        /// <summary>
        /// Shell Reference Number unique to each transaction
        /// </summary>
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] ISRN { get; set; }

        /// <summary>
        /// Flag to indicate the transaction record has been validated
        /// </summary>
        /// <default>false</default>
        public bool Validated { get; set; }

        /// <summary>
        /// Format batch header - used when posting batches up, not for transmission back to the handset
        /// </summary>
        public byte[] IBatchHeader { get; set; }

        /// <summary>
        /// Is this a secure data frame entity? This is needed for use by the SIM-SAM in terminal
        /// </summary>
        public bool IsSecureDataFrame { get; set; }

        /// <summary>
        /// This is the unique sequence number for storage in the Bean hopper
        /// </summary>
        public uint BeanHopperSequenceNumber { get; set; }

        /// <summary>
        /// This is the bean hopper sequence number in hex string format
        /// </summary>
        public string BeanHopperSequenceHex
        {
            get
            {
                // Six hex digits, so values above 0xFFFFFF print with more digits.
                return BeanHopperSequenceNumber.ToString("X6");
            }
        }

        public byte[] CalculateHash()
        {
            using (SHA1CryptoServiceProvider shaProv = new SHA1CryptoServiceProvider())
            {
                // The hash covers the serialized record without its trailer, with the stored hash
                // bytes dropped from the data.
                return shaProv.ComputeHash(
                    this.ToByteArray(
                        new ToByteArrayArgs()
                        {
                            IncludeDataToHash = true,
                            RemoveTrailer = true
                        }
                    ));
            }
        }

        public bool ValidateHash()
        {
            var ba = this.CalculateHash();

            // The check passes only when the recomputed SHA-1 equals the stored MessageHash byte
            // for byte.
            return Core.Helpers.ByteArrayHelper.Compare(ba, MessageHash) == 0;
        }

        /// <summary>
        /// OID Header structure for building the message destination list
        /// </summary>
        public class Destination
        {
            /// <summary>
            /// .ctor
            /// </summary>
            public Destination()
            {

            }

            /// <summary>
            /// .ctor
            /// </summary>
            /// <param name="iin">Issuer ID number (StateFIPS for US state government)</param>
            /// <param name="oid">ITSO defined Originating ID for the recipient ID type</param>
            public Destination(UInt32 iin, OID16 oid)
            {
                using (Core.Helpers.BitStream stream = new Core.Helpers.BitStream())
                {
                    // The layout is a 3-byte IIN, then the OID bytes, then two zero bytes. A
                    // 2-byte OID gives the 7-byte record counted in BlockLength.
                    stream.Write(iin, 0, 24);
                    stream.Write(oid.ToByteArray());
                    stream.WriteByte(0x00);
                    stream.WriteByte(0x00);

                    this.Value = stream.ToByteArray();

                    // The IIN is shifted above the 16-bit OID so that both fit in one comparable
                    // integer. This value is set only by this constructor.
                    this.Value64 = ((UInt64)iin << 16) + (UInt64)oid.Value;
                }
            }

            /// <summary>
            /// .ctor
            /// </summary>
            /// <param name="bytes">7-byte destination record from stream</param>
            public Destination(byte[] bytes)
            {
                this.Value = bytes;
            }

            /// <summary>
            /// 64-bit representation of the destination for optimized searching
            /// </summary>
            public UInt64 Value64 { get; set; }

            /// <summary>
            /// 7-byte destination record
            /// </summary>
            [XmlAttribute(DataType = "hexBinary")]
            public byte[] Value { get; set; }

            /// <summary>
            /// Gets the 16-bit OID Header (oid+usage+rfu+cryptosupport+recordlen+idtype+wildcard+idformat)
            /// </summary>
            public UInt16 OID
            {
                get
                {
                    // Bytes 3 and 4, after the 3-byte IIN, hold the big-endian OID header. Value
                    // must be at least 5 bytes long.
                    var header = (UInt16)((UInt16)(Value[3] << 8) + (UInt16)Value[4]);

                    var oidHdr = new OID16(header, OID16.Usage.Read);

                    return oidHdr.Value;
                }
            }

            public override string ToString()
            {
                return ByteArrayHelper.ByteArrayToHexString(Value);
            }
        }

        public class ToByteArrayArgs
        {
            public bool RemoveTrailer { get; set; }
            public bool ExcludeHashedDataElementCount { get; set; }
            public bool ExcludeHashDestinations { get; set; }
            public bool IncludeDataToHash { get; set; }
            public bool SetDBLentoHLen { get; set; }
        }
    }
}
