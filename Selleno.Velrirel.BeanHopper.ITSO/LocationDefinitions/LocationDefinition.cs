/*
 * Reads and writes location definition records on a BitStream. The caller supplies a LocType from
 * 1 to 4, which picks the layout; a type code read from the stream picks which fields follow.
 * ReadLocationDefinition fills the public fields, and WriteToBitStream emits the same layouts
 * back; ToByteArray and ToString wrap that writer. The LocDefType setter derives Length from
 * LocType and the code, so LocType must be assigned first. When RawBytes is set it replaces all
 * other fields on output, which is how unparsed or malformed LocType 1 records are carried
 * through. ServiceNumberCode packs a four-character code into 5-bit indexes of a 32-character map,
 * used by the 209 layouts.
 */
using System;
using System.Xml.Serialization;
using Common.Logging;
using Selleno.Velrirel.Core.Helpers;

namespace Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions
{
    /// <summary>
    /// LocationDefinition
    /// </summary>
    public class LocationDefinition
    {
        /// <summary>
        /// _locDefType
        /// </summary>
        private byte _locDefType;
        /// <summary>
        /// _uicCountryCode
        /// </summary>
        private ushort _uicCountryCode;

        /// <summary>
        /// Shared logger, used only by the LocType 1 read path to warn when a body is unknown or
        /// fails to parse.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(LocationDefinition));

        /// <summary>
        /// LocationDefinition
        /// </summary>       
        public LocationDefinition()
        {
        }

        /// <summary>
        /// Null LocDefType
        /// </summary>
        public static LocationDefinition Null
        {
            // Each read builds a new instance, so a caller may change the returned object without
            // affecting later reads of Null.
            get
            {
                // LocType is assigned first because the LocDefType setter reads it; LocType 1 with
                // LocDefType 0xff makes the setter set Length to 1.
                return new LocationDefinition
                {
                    LocType = 1,
                    LocDefType = 0xff
                };
            }
        }

        /// <summary>
        /// LocType
        /// </summary>
        public byte LocType { get; set; }

        /// <summary>
        /// LocDefType
        /// </summary>
        public byte LocDefType
        {
            get
            {
                return _locDefType;
            }
            set
            {
                // The value is stored before anything else; the rest of the setter only derives
                // Length from the pair, so if LocType is assigned after LocDefType, Length
                // reflects the LocType that was in place at the time.
                _locDefType = value;
                // For LocType 3 and 4, Length depends only on LocType. For a LocType outside 1 to
                // 4, or for a code not listed below, Length keeps whatever value it already held.
                switch (LocType)
                {
                    // 8 bytes is the LocType 3 body, e.g. 203 reads two 4-byte arrays, and 202
                    // reads 24+8+8 bits plus a 24-bit skip, which is 64 bits.
                    case 3:
                        Length = 8;
                        break;
                    // 12 bytes is the LocType 4 body: origin, destination and via, three 4-byte
                    // parts.
                    case 4:
                        Length = 12;
                        break;
                    case 1:
                    case 2:
                        // For LocType 1 and 2, Length follows the code. For example, 209 gives 6:
                        // 16 bits of operator, 20 bits of service number, 4 skipped bits and 8
                        // bits of stage make 48 bits.
                        switch (value)
                        {
                            case 208:
                            case 209:
                                Length = 6;
                                break;
                            case 204:
                            case 205:
                                Length = 3;
                                break;
                            // 202 is 24 bits of machine number plus 8 bits of stage; 203, 206 and
                            // 207 are each one 4-byte field.
                            case 206:
                            case 203:
                            case 202:
                            case 207:
                                Length = 4;
                                break;
                            // 0xff is the code used by Null and gives a one-byte length.
                            case 0xff:
                                Length = 1;
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Process Bytes for Location
        /// </summary>
        /// <param name="locType">Location Type</param>
        /// <param name="bytes">Bytes</param>
        public static LocationDefinition ReadLocationDefinition(byte locType, byte[] bytes)
        {
            // With no bytes, an empty definition with code 0 is returned. The setter then gives
            // Length 8 for LocType 3 and 12 for LocType 4, and leaves it at 0 otherwise.
            // WriteToBitStream emits nothing for code 0.
            if (bytes == null)
            {
                return new LocationDefinition
                {
                    LocType = locType,
                    LocDefType = 0
                };
            }
            // The array is wrapped in a BitStream that is disposed once the parse returns;
            // Position is set to 0 so parsing starts at the first bit.
            using (var br = new BitStream(bytes))
            {
                br.Position = 0;
                // raiseErrors keeps its default of false here, so unknown codes fall back instead
                // of throwing. An unknown LocType still throws.
                return ReadLocationDefinition(locType, br);
            }
        }

        /// <summary>
        /// Process Bytes for Location
        /// </summary>
        /// <param name="locType">Location Type</param>
        public static LocationDefinition ReadLocationDefinition(byte locType, BitStream br, bool raiseErrors = false)
        {
            // LocType is set in the initializer, so it is in place before LocDefType is assigned
            // below and the setter sees the right value.
            var lod = new LocationDefinition { LocType = locType };
            // The start position is kept so unknown or malformed bodies can rewind the stream to
            // where this record began.
            long position = br.Position;
            ulong it;
            // LocType 3 and 4 store the code as a 4-bit value offset by 200, so a nibble of 3
            // becomes 203. The body then starts mid-byte. Other LocTypes use a full 8-bit code.
            if (lod.LocType == 3 || lod.LocType == 4)
            {
                br.Read(out it, 0, 4);
                it = it + 200;
                lod.LocDefType = (byte)it;
            }
            else
            {
                br.Read(out it, 0, 8);
                lod.LocDefType = (byte)it;
            }
            // LocType 2 has no length byte, so each case reads a fixed-size body, and Length stays
            // as the setter derived it.
            switch (lod.LocType)
            {
                case 2:
                    switch (lod.LocDefType)
                    {
                        case 0:
                            break;
                        case 202:       // A specific vehicle
                            // 24 bits of machine number and 8 bits of stage make the 4 bytes that
                            // Length holds for 202.
                            br.Read(out it, 0, 24);
                            lod.MachineNumber = (uint)it;
                            br.Read(out it, 0, 8);
                            lod.StageNumber = (byte)it;
                            break;
                        case 203:       // NLC
                            lod.OriginNLC = new byte[4];
                            br.Read(lod.OriginNLC, 0, 4);
                            break;
                        case 205:       // TASC
                        case 204:       // ATOC Zone or TASC
                            lod.ZoneBytes = new byte[3];
                            br.Read(lod.ZoneBytes, 0, 3);
                            break;
                        case 206:  // InterCheck bus stop code
                            lod.OriginBusStopCode = new byte[4];
                            br.Read(lod.OriginBusStopCode, 0, 4);
                            break;
                        case 207:       // Stored Zone Number
                            br.Read(out it, 0, 32);
                            lod.ZoneNumber = (uint)it;
                            break;
                        case 208:
                            br.Read(out it, 0, 16);
                            // This writes the backing field directly, so the UicCountryCode
                            // setter's check on the upper four bits is not applied to values that
                            // are read.
                            lod._uicCountryCode = (ushort)it;
                            br.Read(out it, 0, 32);
                            lod.NLC = (uint)it;
                            break;
                        case 209:       // Loc
                            br.Read(out it, 0, 16);
                            lod.OperatorIdentity = (ushort)it;
                            // The ServiceNumberCode constructor consumes 20 bits, four 5-bit
                            // characters; the 4-bit skip that follows brings the body to 48 bits.
                            lod.ServiceNumber = new ServiceNumberCode(br);
                            br.Position = br.Position + 4;
                            br.Read(out it, 0, 8);
                            lod.StageNumber = (byte)it;
                            break;
                        default:
                            // For an unknown code the stream is rewound to the record start, so
                            // even the type byte counts as unconsumed. An empty RawBytes array is
                            // set, which makes ToByteArray and WriteToBitStream emit nothing for
                            // this object. The throw happens only after the rewind.
                            br.Position = position;
                            lod.RawBytes = new byte[0];
                            if (raiseErrors) throw new NotImplementedException("LOC" + lod.LocType + " " + lod.LocDefType + " Location definitions are not implemented");
                            break;
                    }
                    break;
                case 1:
                    // Any exception raised inside this block lands in the catch below, including
                    // the length checks' NotSupportedException and failures from the stream.
                    // Without raiseErrors it is turned into a raw-bytes record.
                    try
                    {
                        // LocType 1 carries an explicit length byte after the type byte; it
                        // overwrites the Length the setter derived, so the declared length always
                        // wins.
                        br.Read(out it, 0, 8);
                        lod.Length = (byte)it;
                        // A zero length means no body follows, and the result carries only the
                        // code and Length 0.
                        if (lod.Length > 0)
                        {
                            switch (lod.LocDefType)
                            {
                                case 202:
                                    // Some codes allow more than their minimum length, and the
                                    // extra bytes are skipped so the stream ends after the
                                    // declared body. For example, Length 7 for 202 reads 4 bytes
                                    // and then skips 3 bytes, which is 24 bits.
                                    if (lod.Length < 4)
                                        throw new NotSupportedException("LOC Length is invalid, should be 4 bytes for a 202");
                                    br.Read(out it, 0, 24);
                                    lod.MachineNumber = (uint)it;
                                    br.Read(out it, 0, 8);
                                    lod.StageNumber = (byte)it;
                                    if (lod.Length > 4)
                                        br.Position = br.Position + (lod.Length - 4) * 8;
                                    break;
                                case 203:
                                    // 203, 206, 208 and 211 need an exact length, while 202,
                                    // 204/205, 207 and 209 accept any length at or above their
                                    // minimum.
                                    if (lod.Length != 4)
                                        throw new NotSupportedException("LOC Length is invalid, should be 4 bytes for a 203");
                                    lod.OriginNLC = new byte[4];
                                    br.Read(lod.OriginNLC, 0, 4);
                                    break;
                                case 205:
                                case 204:
                                    if (lod.Length < 3)
                                        throw new NotSupportedException("LOC Length is invalid, should be 3 bytes for a 204/205");
                                    lod.ZoneBytes = new byte[3];
                                    br.Read(lod.ZoneBytes, 0, 3);
                                    if (lod.Length > 3)
                                        br.Position = br.Position + (lod.Length - 3) * 8;
                                    break;
                                case 206:   // InterCheck bus stop code
                                    if (lod.Length != 4)
                                        throw new NotSupportedException("LOC Length is invalid, should be 4 bytes for a 206");
                                    lod.OriginBusStopCode = new byte[4];
                                    br.Read(lod.OriginBusStopCode, 0, 4);
                                    break;
                                case 207:
                                    if (lod.Length < 4)
                                        throw new NotSupportedException("LOC Length is invalid, should be 4 bytes for a 207");
                                    br.Read(out it, 0, 32);
                                    lod.ZoneNumber = (uint)it;
                                    if (lod.Length > 4)
                                        br.Position = br.Position + (lod.Length - 4) * 8;
                                    break;
                                case 208:
                                    if (lod.Length != 6)
                                        throw new NotSupportedException("LOC Length is invalid, should be 6 bytes for a 208");
                                    br.Read(out it, 0, 16);
                                    lod._uicCountryCode = (ushort)it;
                                    br.Read(out it, 0, 32);
                                    lod.NLC = (uint)it;
                                    break;
                                case 209:
                                    if (lod.Length < 6)
                                        throw new NotSupportedException("LOC Length is invalid, should be 6 bytes for a 209");
                                    br.Read(out it, 0, 16);
                                    lod.OperatorIdentity = (ushort)it;
                                    lod.ServiceNumber = new ServiceNumberCode(br);
                                    br.Position = br.Position + 4;
                                    br.Read(out it, 0, 8);
                                    lod.StageNumber = (byte)it;
                                    if (lod.Length > 6)
                                        br.Position = br.Position + (lod.Length - 6) * 8;
                                    break;
                                // 210 and 255 accept any length and keep the whole body as
                                // InnerBytes, read as Length whole bytes.
                                case 210:  //Raw Bytes
                                    lod.InnerBytes = new byte[lod.Length];
                                    br.Read(lod.InnerBytes);
                                    break;
                                case 211:
                                    if (lod.Length != 12)
                                        throw new NotSupportedException("LOC Length is invalid, should be 12 bytes for a 211");
                                    lod.InnerBytes = new byte[lod.Length];
                                    br.Read(lod.InnerBytes);
                                    break;
                                // 212 needs a multiple of 12: a Length of 24 is accepted and a
                                // Length of 18 is rejected.
                                case 212:
                                    if (lod.Length%12 != 0)
                                        throw new NotSupportedException("LOC Length is invalid, should be a multiple of 12 bytes for a 212");
                                    lod.InnerBytes = new byte[lod.Length];
                                    br.Read(lod.InnerBytes);
                                    break;
                                case 255:
                                    lod.InnerBytes = new byte[lod.Length];
                                    br.Read(lod.InnerBytes);
                                    break;
                                // Unlike LocType 2, raiseErrors is checked before the rewind.
                                // Otherwise the stream returns to the record start, so the type
                                // and length bytes count as unconsumed, RawBytes is empty and a
                                // warning is logged.
                                default:
                                    if (raiseErrors) throw new NotImplementedException("LOC" + lod.LocType + " " + lod.LocDefType + " Location definitions are not implemented");
                                    br.Position = position;
                                    lod.RawBytes = new byte[0];
                                    Log.WarnFormat("LOC" + lod.LocType + " " + lod.LocDefType + " Location definitions are not implemented. Assuming malformed message and defaulting to an empty location");
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // With raiseErrors the caught exception is thrown again rather than
                        // recorded.
                        if (raiseErrors) throw ex;
                        // The stream is rewound and the whole record is kept as RawBytes: type
                        // byte, length byte and Length body bytes. A Length of 5 therefore keeps 7
                        // bytes, which ToByteArray later returns unchanged.
                        br.Position = position;
                        lod.RawBytes = new byte[lod.Length + 2];
                        br.Read(lod.RawBytes);
                        Log.Warn("Error parsing location definition 1 recording raw bytes instead: " + lod.RawBytes.ByteArrayToHexString(), ex);
                    }
                    break;
                // LocType 3 holds an origin and a destination with no length byte; every known
                // case fills exactly the 8 bytes the setter gives as Length.
                case 3:
                    switch (lod.LocDefType)
                    {
                        case 202:
                            br.Read(out it, 0, 24);
                            lod.MachineNumber = (uint)it;
                            br.Read(out it, 0, 8);
                            lod.StageNumber = (byte)it;
                            br.Read(out it, 0, 8);
                            lod.DestinationStageNumber = (byte)it;
                            // The 24-bit skip after the destination stage makes the 202 body
                            // 24+8+8+24 = 64 bits.
                            br.Position = br.Position + 24;
                            break;
                        case 203:
                            lod.OriginNLC = new byte[4];
                            lod.DestinationNLC = new byte[4];
                            br.Read(lod.OriginNLC, 0, 4);
                            br.Read(lod.DestinationNLC, 0, 4);
                            break;
                        case 205:
                        case 204:
                            // Zone arrays here are 4 bytes each, against 3 bytes in LocType 1 and
                            // 2.
                            lod.ZoneBytes = new byte[4];
                            lod.DestinationZoneBytes = new byte[4];
                            br.Read(lod.ZoneBytes, 0, 4);
                            br.Read(lod.DestinationZoneBytes, 0, 4);
                            break;
                        case 206:
                            lod.OriginBusStopCode = new byte[4];
                            lod.DestinationBusStopCode = new byte[4];
                            br.Read(lod.OriginBusStopCode, 0, 4);
                            br.Read(lod.DestinationBusStopCode, 0, 4);
                            break;
                        case 207:
                            br.Read(out it, 0, 32);
                            lod.ZoneNumber = (uint)it;
                            br.Read(out it, 0, 32);
                            lod.DestinationZoneNumber = (uint)it;
                            break;
                        default:
                            br.Position = position;
                            lod.RawBytes = new byte[0];
                            if (raiseErrors) throw new NotImplementedException("LOC" + lod.LocType + " " + lod.LocDefType + " Location definitions are not implemented");
                            break;
                    }
                    break;
                // LocType 4 adds a via part to the LocType 3 layout, giving 12 bytes. For 202 that
                // is 24+8+8+24+8+24 = 96 bits.
                case 4:
                    switch (lod.LocDefType)
                    {
                        case 202:
                            br.Read(out it, 0, 24);
                            lod.MachineNumber = (uint)it;
                            br.Read(out it, 0, 8);
                            lod.StageNumber = (byte)it;
                            br.Read(out it, 0, 8);
                            lod.DestinationStageNumber = (byte)it;
                            br.Position = br.Position + 24;
                            br.Read(out it, 0, 8);
                            lod.ViaStageNumber = (byte)it;
                            br.Position = br.Position + 24;
                            break;
                        case 203:
                            lod.OriginNLC = new byte[4];
                            lod.DestinationNLC = new byte[4];
                            lod.ViaNLC = new byte[4];
                            br.Read(lod.OriginNLC, 0, 4);
                            br.Read(lod.DestinationNLC, 0, 4);
                            br.Read(lod.ViaNLC, 0, 4);
                            break;
                        case 205:
                        case 204:
                            lod.ZoneBytes = new byte[4];
                            lod.DestinationZoneBytes = new byte[4];
                            lod.ViaZoneBytes = new byte[4];
                            br.Read(lod.ZoneBytes, 0, 4);
                            br.Read(lod.DestinationZoneBytes, 0, 4);
                            br.Read(lod.ViaZoneBytes, 0, 4);
                            break;
                        case 206:
                            lod.OriginBusStopCode = new byte[4];
                            lod.DestinationBusStopCode = new byte[4];
                            lod.ViaBusStopCode = new byte[4];
                            br.Read(lod.OriginBusStopCode, 0, 4);
                            br.Read(lod.DestinationBusStopCode, 0, 4);
                            br.Read(lod.ViaBusStopCode, 0, 4);
                            break;
                        case 207:
                            br.Read(out it, 0, 32);
                            lod.ZoneNumber = (uint)it;
                            br.Read(out it, 0, 32);
                            lod.DestinationZoneNumber = (uint)it;
                            br.Read(out it, 0, 32);
                            lod.ViaZoneNumber = (uint)it;
                            break;
                        default:
                            // The stream is rewound and the code forced to 202. Through the setter
                            // that gives Length 12, with all vehicle fields left at zero, and the
                            // exception message then reports 202 rather than the code that was
                            // read.
                            br.Position = position;
                            lod.LocDefType = 202;     // default to a specific vehicle
                            if (raiseErrors) throw new NotImplementedException("LOC" + lod.LocType + " " + lod.LocDefType + " Location definitions are not implemented, defaulting to an empty 202");
                            break;
                    }
                    break;
                default:
                    // An unknown LocType throws whatever raiseErrors is set to, and this throw is
                    // outside the LocType 1 try block.
                    throw new NotImplementedException("LOC" + lod.LocType + " locations are not implemented");
            }
            return lod;
        }

        /// <summary>
        /// To String
        /// </summary>
        public override String ToString()
        {
            // The string is the hex of the serialized form, so ToString throws wherever
            // WriteToBitStream throws.
            return ToByteArray().ByteArrayToHexString();
        }

        /// <summary>
        /// To Byte Array
        /// </summary>
        public byte[] ToByteArray()
        {
            // A set RawBytes is returned as the same array, without re-encoding.
            if (RawBytes != null) return RawBytes;
            using (var bw = new BitStream())
            {
                WriteToBitStream(bw);

                // i is the number of bits written past the last whole byte, and that many zero
                // bits are appended. A LocType 3 record of 4+64 = 68 bits gives i = 4 and ends at
                // 72 bits.
                int i = (int)(bw.Position % 8);
                if (i == 8) i = 0;
                bw.Write(0, 0, i);            

                return bw.ToByteArray();
            }
        }

        /// <summary>
        /// Write To BitStream
        /// </summary>
        public void WriteToBitStream(BitStream bw)
        {
            // RawBytes takes priority over every other field and is written verbatim as bytes.
            if (RawBytes != null)
            {
                bw.Write(RawBytes);
                return;
            }
            // Code 0, the value ReadLocationDefinition gives for null input, writes nothing, not
            // even the type code.
            if (LocDefType == 0) return;

            // This mirrors the reader: LocType 3 and 4 write the code minus 200 in 4 bits, so 207
            // is written as 7.
            if (LocType == 3 || LocType == 4)
            {
                int i = (LocDefType - 200);
                bw.Write(i, 0, 4);
            }
            else bw.Write(LocDefType, 0, 8);
            // For codes 210 and above, Length is recomputed from InnerBytes before writing, so the
            // length byte matches the data; 24 inner bytes give Length 24. The cast to byte keeps
            // only the low 8 bits, so 256 bytes would give 0.
            if (LocDefType >= 210)
            {
                if (InnerBytes != null)
                    Length = (byte)InnerBytes.Length;
                else
                    Length = 0;
            }
            // Each LocType branch writes the same field order its reader case reads.
            switch (LocType)
            {
                case 2:
                    switch (LocDefType)
                    {
                        case 0:
                            break;
                        case 202:       // A specific vehicle
                            bw.Write(MachineNumber, 0, 24);
                            bw.Write(StageNumber, 0, 8);
                            break;
                        case 203:       // NLC
                            // In LocType 2 a null array is not replaced with zeros, so OriginNLC,
                            // ZoneBytes and OriginBusStopCode must be set before writing. The bus
                            // stop code also has no length check.
                            if (OriginNLC.Length != 4)
                                throw new NotSupportedException("The OriginNLC must have a length of 4");
                            bw.Write(OriginNLC);
                            break;
                        case 205:       // TASC
                        case 204:       // ATOC Zone or TASC
                            if (ZoneBytes.Length != 3)
                                throw new NotSupportedException("The Zone bytes must have a length of 3");
                            bw.Write(ZoneBytes);
                            break;
                        case 206:  // InterCheck bus stop code
                            bw.Write(OriginBusStopCode);
                            break;
                        case 207:       // Stored Zone Number
                            bw.Write(ZoneNumber, 0, 32);
                            break;
                        case 208:
                            // Written through the property, which returns the backing field, so
                            // values read with the setter bypassed are written back unchanged.
                            bw.Write(UicCountryCode, 0, 16);
                            bw.Write(NLC, 0, 32);
                            break;
                        case 209:       // Loc
                            bw.Write(OperatorIdentity, 0, 16);
                            // A missing service number is replaced, and stored on the object, by
                            // an empty code. That writes as four spaces at index 31 each, which is
                            // 20 one-bits.
                            if (ServiceNumber == null) ServiceNumber = new ServiceNumberCode();
                            ServiceNumber.WriteToBitStream(bw);
                            // The 4 zero bits fill the gap the reader skips, giving 16+20+4+8 = 48
                            // bits to match Length 6.
                            bw.Write(0, 0, 4);
                            bw.Write(StageNumber, 0, 8);
                            break;
                        default:
                            throw new NotImplementedException("Writing of LOC" + LocType + " " + LocDefType + " Location definitions are not implemented");
                    }
                    break;
                case 1:
                    // The length byte is written before the checks below, so a later throw leaves
                    // the type and length already in the stream.
                    bw.Write(Length, 0, 8);
                    if (Length == 0) return;
                    // On writing, 204 and 205 need exactly 3 bytes, even though reading accepts
                    // longer bodies and skips the excess.
                    if (LocDefType == 204 || LocDefType == 205)
                        if (Length != 3)
                            throw new NotSupportedException("The LOC length should be 3");
                    // Codes 210 and above skip these minimum-length checks because their size
                    // comes from InnerBytes.
                    if ((Length < 3) || (LocDefType == 209 && Length < 6))
                        if (LocDefType < 210)
                            throw new NotSupportedException("The LOC length is too short");
                    switch (LocDefType)
                    {
                        case 202:
                            bw.Write(MachineNumber, 0, 24);
                            bw.Write(StageNumber, 0, 8);
                            // A declared length beyond the fixed fields is padded with zero bytes
                            // so the reader's skip lines up; Length 6 for 202 adds two zero bytes.
                            if (Length > 4)
                            {
                                var extra = new byte[Length - 4];
                                bw.Write(extra);
                            }
                            break;
                        case 203:
                            // In LocType 1, a null array is replaced by a zero-filled one that is
                            // stored back on the object before it is written.
                            if (OriginNLC == null) OriginNLC = new byte[4];
                            if (OriginNLC.Length != 4)
                                throw new NotSupportedException("The OriginNLC must have a length of 4");
                            bw.Write(OriginNLC);
                            break;
                        case 205:
                        case 204:
                            if (ZoneBytes == null) ZoneBytes = new byte[3];
                            if (ZoneBytes.Length != 3)
                                throw new NotSupportedException("The Zone bytes must have a length of 3");
                            bw.Write(ZoneBytes);
                            break;
                        case 206:  // InterCheck bus stop code
                            if (OriginBusStopCode == null) OriginBusStopCode = new byte[4];
                            if (OriginBusStopCode.Length != 4)
                                throw new NotSupportedException("The OriginBusStopCode must have a length of 4");
                            bw.Write(OriginBusStopCode);
                            break;
                        case 207:       // Stored Zone Number  
                            bw.Write(ZoneNumber, 0, 32);
                            if (Length > 4)
                            {
                                var extra = new byte[Length - 4];
                                bw.Write(extra);
                            }
                            break;
                        case 208:       // GEO
                            bw.Write(UicCountryCode, 0, 16);
                            bw.Write(NLC, 0, 32);
                            break;
                        case 209:       // Loc
                            bw.Write(OperatorIdentity, 0, 16);
                            if (ServiceNumber == null) ServiceNumber = new ServiceNumberCode();
                            ServiceNumber.WriteToBitStream(bw);
                            bw.Write(0, 0, 4);
                            bw.Write(StageNumber, 0, 8);
                            if (Length > 6)
                            {
                                var extra = new byte[Length - 6];
                                bw.Write(extra);
                            }
                            break;
                        case 210: //Raw Bytes
                        case 211:
                        case 212:
                            if (InnerBytes == null) InnerBytes = new byte[Length];
                            if (InnerBytes.Length != Length)
                                throw new NotSupportedException("The InnerBytes Length should be " + Length);
                            bw.Write(InnerBytes);
                            break;
                        // 255 writes InnerBytes with no length comparison.
                        case 255:
                            if (InnerBytes == null) InnerBytes = new byte[Length];
                            bw.Write(InnerBytes);
                            break;
                        default:
                            throw new NotImplementedException("Writing of LOC" + LocType + " " + LocDefType + " Location definitions are not implemented");
                    }
                    break;
                // LocType 3 writes no length byte; every case writes exactly the 8 bytes the
                // reader consumes.
                case 3:
                    switch (LocDefType)
                    {
                        case 202:
                            bw.Write(MachineNumber, 0, 24);
                            bw.Write(StageNumber, 0, 8);
                            bw.Write(DestinationStageNumber, 0, 8);
                            // These 24 zero bits match the reader's skip after the destination
                            // stage.
                            bw.Write(0, 0, 24);
                            break;
                        case 203:
                            if (OriginNLC == null) OriginNLC = new byte[4];
                            if (OriginNLC.Length != 4)
                                throw new NotSupportedException("OriginNLC Bytes must be 4 bytes long");
                            if (DestinationNLC == null) DestinationNLC = new byte[4];
                            if (DestinationNLC.Length != 4)
                                throw new NotSupportedException("DestinationNLC Bytes must be 4 bytes long");

                            bw.Write(OriginNLC);
                            bw.Write(DestinationNLC);
                            break;
                        case 206:
                            if (OriginBusStopCode == null) OriginBusStopCode = new byte[4];
                            if (OriginBusStopCode.Length != 4)
                                throw new NotSupportedException("OriginBusStopCode Bytes must be 4 bytes long");
                            if (DestinationBusStopCode == null) DestinationBusStopCode = new byte[4];
                            if (DestinationBusStopCode.Length != 4)
                                throw new NotSupportedException("DestinationBusStopCode Bytes must be 4 bytes long");

                            bw.Write(OriginBusStopCode);
                            bw.Write(DestinationBusStopCode);
                            break;
                        case 205:
                        case 204:
                            // For LocType 3 and 4, zone arrays must be 4 bytes, not the 3 used by
                            // LocType 1 and 2.
                            if (ZoneBytes == null) ZoneBytes = new byte[4];
                            if (ZoneBytes.Length != 4)
                                throw new NotSupportedException("Zone Bytes must be 4 bytes long");
                            if (DestinationZoneBytes == null) DestinationZoneBytes = new byte[4];
                            if (DestinationZoneBytes.Length != 4)
                                throw new NotSupportedException("Destination Zone Bytes must be 4 bytes long");

                            bw.Write(ZoneBytes);
                            bw.Write(DestinationZoneBytes);
                            break;
                        case 207:
                            bw.Write(ZoneNumber, 0, 32);
                            bw.Write(DestinationZoneNumber, 0, 32);
                            break;
                        default:
                            throw new NotImplementedException("Writing of LOC" + LocType + " " + LocDefType + " Location definitions are not implemented");
                    }
                    break;
                // LocType 4 writes origin, destination and via in that order, 12 bytes per case.
                case 4:
                    switch (LocDefType)
                    {
                        case 202:
                            bw.Write(MachineNumber, 0, 24);
                            bw.Write(StageNumber, 0, 8);
                            bw.Write(DestinationStageNumber, 0, 8);
                            // The two 24-bit zero runs match the reader's skips, for 96 bits in
                            // all.
                            bw.Write(0, 0, 24);
                            bw.Write(ViaStageNumber, 0, 8);
                            bw.Write(0, 0, 24);
                            break;
                        case 203:
                            if (OriginNLC == null) OriginNLC = new byte[4];
                            if (OriginNLC.Length != 4)
                                throw new NotSupportedException("OriginNLC Bytes must be 4 bytes long");
                            if (DestinationNLC == null) DestinationNLC = new byte[4];
                            if (DestinationNLC.Length != 4)
                                throw new NotSupportedException("DestinationNLC Bytes must be 4 bytes long");
                            if (ViaNLC == null) ViaNLC = new byte[4];
                            if (ViaNLC.Length != 4)
                                throw new NotSupportedException("ViaNLC Bytes must be 4 bytes long");

                            bw.Write(OriginNLC);
                            bw.Write(DestinationNLC);
                            bw.Write(ViaNLC);
                            break;
                        case 206:
                            if (OriginBusStopCode == null) OriginBusStopCode = new byte[4];
                            if (OriginBusStopCode.Length != 4)
                                throw new NotSupportedException("OriginBusStopCode Bytes must be 4 bytes long");
                            if (DestinationBusStopCode == null) DestinationBusStopCode = new byte[4];
                            if (DestinationBusStopCode.Length != 4)
                                throw new NotSupportedException("DestinationBusStopCode Bytes must be 4 bytes long");
                            if (ViaBusStopCode == null) ViaBusStopCode = new byte[4];
                            if (ViaBusStopCode.Length != 4)
                                throw new NotSupportedException("ViaBusStopCode Bytes must be 4 bytes long");

                            bw.Write(OriginBusStopCode);
                            bw.Write(DestinationBusStopCode);
                            bw.Write(ViaBusStopCode);
                            break;
                        case 205:
                        case 204:
                            if (ZoneBytes == null) ZoneBytes = new byte[4];
                            if (ZoneBytes.Length != 4)
                                throw new NotSupportedException("Zone Bytes must be 4 bytes long");
                            if (DestinationZoneBytes == null) DestinationZoneBytes = new byte[4];
                            if (DestinationZoneBytes.Length != 4)
                                throw new NotSupportedException("Destination Zone Bytes must be 4 bytes long");
                            if (ViaZoneBytes == null) ViaZoneBytes = new byte[4];
                            if (ViaZoneBytes.Length != 4)
                                throw new NotSupportedException("Via Zone Bytes must be 4 bytes long");

                            bw.Write(ZoneBytes);
                            bw.Write(DestinationZoneBytes);
                            bw.Write(ViaZoneBytes);
                            break;
                        case 207:
                            bw.Write(ZoneNumber, 0, 32);
                            bw.Write(DestinationZoneNumber, 0, 32);
                            bw.Write(ViaZoneNumber, 0, 32);
                            break;
                        default:
                            throw new NotImplementedException("Writing of LOC" + LocType + " " + LocDefType + " Location definitions are not implemented");
                    }
                    break;
                default:
                    // An unknown LocType cannot be written and always throws.
                    throw new NotImplementedException("Writing of LOC" + LocType + " locations are not implemented");
            }
        }

        /// <summary>
        /// The raw bytes if for a message we don't parse currently
        /// </summary>
        public byte[] RawBytes { get; set; }
        /// <summary>
        /// Length
        /// </summary>
        public byte Length { get; set; }
        /// <summary>
        /// Machine Number
        /// </summary>
        public uint MachineNumber { get; set; }
        /// <summary>
        /// Stage Number
        /// </summary>
        public byte StageNumber { get; set; }
        /// <summary>
        /// Destination Stage Number
        /// </summary>
        public byte DestinationStageNumber { get; set; }
        /// <summary>
        /// Via Stage Number
        /// </summary>
        public byte ViaStageNumber { get; set; }
        /// <summary>
        /// Zone Bytes
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ZoneBytes { get; set; }
        /// <summary>
        /// Destination Zone Bytes
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] DestinationZoneBytes { get; set; }
        /// <summary>
        /// Via Zone Bytes     
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ViaZoneBytes { get; set; }
        /// <summary>
        /// Inner Bytes
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] InnerBytes { get; set; }

        /// <summary>
        /// Origin NLC
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] OriginNLC { get; set; }
        /// <summary>
        /// Destination NLC
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] DestinationNLC { get; set; }
        /// <summary>
        /// Via NLC
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ViaNLC { get; set; }

        /// <summary>
        /// Origin Bus Stop
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] OriginBusStopCode { get; set; }
        /// <summary>
        /// Destination Bus Stop
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] DestinationBusStopCode { get; set; }
        /// <summary>
        /// Via Bus Stop
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] ViaBusStopCode { get; set; }

        /// <summary>
        /// UIC Country Code 0001-1023
        /// </summary>
        public ushort UicCountryCode
        {
            get
            {
                return _uicCountryCode;
            }
            set
            {
                // The upper four bits must be zero, so 0x03FF is accepted and 0x1000 is rejected,
                // leaving the stored value unchanged.
                if ((value & 0xF000) != 0) throw new NotSupportedException("The RFU bytes should always be zero");
                _uicCountryCode = value;
            }
        }
        /// <summary>
        /// NULC (4 byte)
        /// </summary>
        public uint NLC { get; set; }

        /// <summary>
        /// Stored Zone Number
        /// </summary>
        public uint ZoneNumber { get; set; }

        /// <summary>
        /// Destination Stored Zone Number
        /// </summary>
        public uint DestinationZoneNumber { get; set; }
        /// <summary>
        /// Via Stored Zone Number
        /// </summary>
        public uint ViaZoneNumber { get; set; }

        /// <summary>
        /// Operator Identity 0001-1023
        /// </summary>
        public ushort OperatorIdentity { get; set; }
        /// <summary>
        /// Service Number Code
        /// </summary>
        public ServiceNumberCode ServiceNumber { get; set; }

        /// <summary>
        /// Service number character map
        /// </summary>
        private static readonly string ServiceNumberCharMap = "0123456789ABCDEFGHKLMNPRSTVWXYZ ";
    }

    /// <summary>
    /// Service Number Code
    /// </summary>
    public class ServiceNumberCode
    {
        /// <summary>
        /// _snCode
        /// </summary>
        private string _snCode = "";
        /// <summary>
        /// SNCODECharMap
        /// </summary>
        private const string SNCODECharMap = "0123456789ABCDEFGHKLMNPRSTVWXYZ ";

        /// <summary>
        /// ServiceNumberCode
        /// </summary>
        public ServiceNumberCode()
        {
        }

        /// <summary>
        /// SNCode
        /// </summary>
        public string SNCode
        {
            get
            {
                return _snCode;
            }
            set
            {
                // The value is uppercased first, so lowercase letters are accepted. A null value
                // fails here with a NullReferenceException before any check runs.
                value = value.ToUpper();

                // The value is stored only after it is validated, so a rejected value leaves the
                // old one in place.
                if (value.Length > 4) throw new NotSupportedException("Service number codes must only be 4 characters in length");
                // Each character must appear in the 32-character map, which lacks I, J, O, Q and
                // U; "12a" becomes "12A" and is accepted.
                foreach (var c in value)
                {
                    if (SNCODECharMap.IndexOf(c) == -1) throw new NotSupportedException("The character " + c + " is not supported in service number codes");
                }
                _snCode = value;
            }
        }

        /// <summary>
        /// GetBytes()
        /// </summary>
        public byte[] GetBytes()
        {
            // The code is padded with trailing spaces to exactly four characters; a space maps to
            // index 31.
            string str = SNCode;
            if (str.Length < 4)
                str = SNCode.PadRight(4);
            if (str.Length > 4)
                str = SNCode.Substring(0, 4);

            String sn = "";
            foreach (char c in str)
            {
                // Each character becomes its map index as 5 binary digits, so "12A " gives 00001
                // 00010 01010 11111.
                sn += Convert.ToString(SNCODECharMap.IndexOf(c), 2).PadLeft(5, '0');
            }
            // Four characters at 5 digits each make 20. A character missing from the map has index
            // -1, which Convert.ToString renders as 32 digits, so the check fails.
            if (sn.Length != 20) throw new Exception("Failed to encode SNCODE: " + SNCode + " to binary");
            // Four zero bits pad the code to 24, which splits into 3 bytes: "12A" gives 0x08,
            // 0x95, 0xF0.
            sn = sn.PadRight(24, '0');
            byte[] retVal = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                retVal[i] = Convert.ToByte(sn.Substring(i * 8, 8), 2);
            }
            return retVal;
        }

        /// <summary>
        /// FromBytes()
        /// </summary>
        public void FromBytes(byte[] bytes)
        {


            // The first three bytes are required, and fewer raise IndexOutOfRangeException. Any
            // bytes after the third are ignored.
            String bin = "";
            for (int i = 0; i < 3; i++)
            {
                bin += Convert.ToString(bytes[i], 2).PadLeft(8, '0');
            }
            _snCode = "";
            // Only the first 20 bits are decoded and the last 4 are ignored; each 5-bit value from
            // 0 to 31 lies inside the map.
            for (int i = 0; i < 4; i++)
            {
                _snCode += SNCODECharMap[Convert.ToByte(bin.Substring(i * 5, 5), 2)];
            }
            // Trim drops the padding spaces, so 0x08 0x95 0xF0 decodes back to "12A". The field is
            // written directly, without the setter's checks.
            _snCode = _snCode.Trim();
        }

        /// <summary>
        /// WriteToBitStream()
        /// </summary>
        public void WriteToBitStream(BitStream bs)
        {
            // This uses the same padding as GetBytes but writes only the 20 code bits.
            // LocationDefinition writes the following 4 zero bits itself.
            string str = SNCode;
            if (str.Length < 4)
                str = str.PadRight(4);
            if (str.Length > 4)
                str = str.Substring(0, 4);

            foreach (char c in str)
            {
                // Every character found here is in the map, because _snCode is only set by the
                // validating setter, by FromBytes or by the stream constructor, all of which yield
                // map characters or spaces.
                int i = SNCODECharMap.IndexOf(c);
                bs.Write(i, 0, 5);
            }
        }

        /// <summary>
        /// ! ServiceNumberCode()
        /// </summary>
        public ServiceNumberCode(BitStream bs)
        {
            // Four 5-bit reads consume 20 bits; a 5-bit value is at most 31, so it always indexes
            // the map.
            string snCode = "";
            for (int i = 0; i < 4; i++)
            {
                byte by; bs.Read(out by, 0, 5);
                snCode += SNCODECharMap[by];
            }
            _snCode = snCode.Trim();
        }

        /// <summary>
        /// ! ServiceNumberCode
        /// </summary>
        public ServiceNumberCode(string sourceString)
        {
            // The first six characters are parsed as three hex pairs, so "0895F0" yields "12A". A
            // string shorter than six characters makes Substring throw.
            byte[] tmp = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                tmp[i] = Convert.ToByte(sourceString.Substring(i * 2, 2), 16);
            }
            FromBytes(tmp);
        }

        /// <summary>
        /// ! ServiceNumberCode
        /// </summary>
        public ServiceNumberCode(byte[] sourceBytes)
        {
            // At least three bytes must be supplied, as FromBytes reads the first three.
            FromBytes(sourceBytes);
        }

        /// <summary>
        /// To String
        /// </summary>
        public string ToString()
        {
            // The result is the hex of GetBytes, two uppercase digits per byte: "12A" gives
            // "0895F0".
            byte[] bytes = GetBytes();
            string retVal = "";
            foreach (byte b in bytes)
            {
                retVal += b.ToString("X2");
            }
            return retVal;
        }
    }
}
