/*
 * Fills a new object's properties from a raw byte buffer, following per-property attribute
 * settings: how many bytes to take, their byte order, and bit shifts to apply. BytesToClass reads
 * the buffer sequentially, one attributed property at a time. Each field's bytes are padded,
 * shifted, reordered for the host, and converted before being assigned. The two BinaryFormatter
 * helpers separately round-trip a whole serializable object through a byte array.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;

namespace Selleno.Velrirel.Core.Helpers
{
    /// <summary>
    /// Marks a property as filled from the byte stream; properties without it are skipped and
    /// consume no bytes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ByteArrayClassConverterProperty : Attribute
    {
        public Endianness Endianness { get; set; }
        /// <summary>
        /// Zero means the field occupies the property type's natural size; a smaller value is
        /// padded up to that size before conversion.
        /// </summary>
        public int ActualSize { get; set; }
        /// <summary>
        /// Zero disables the shift; non-zero values are passed unchanged to ByteArrayHelper.
        /// </summary>
        public int LSR { get; set; }
        public int LSL { get; set; }

        /// <summary>
        /// Byte order of the field in the source data defaults to big-endian.
        /// </summary>
        public ByteArrayClassConverterProperty()
        {
            Endianness = Endianness.BigEndian;
        }

        public ByteArrayClassConverterProperty(Endianness endianness)
        {
            Endianness = endianness;
        }
    }

    public class ByteArrayClassConverter
    {
        //http://stackoverflow.com/questions/11580959/c-sharp-object-to-byte-array
        public static byte[] ObjectToByteArray(Object obj)
        {
            // A null object yields a null array rather than an empty one.
            if(obj == null)
                return null;

            var bf = new BinaryFormatter();
            var ms = new MemoryStream();
            bf.Serialize(ms, obj);

            return ms.ToArray();
        }

        //http://stackoverflow.com/questions/11580959/c-sharp-object-to-byte-array
        public static Object ByteArrayToObject(byte[] arrBytes)
        {
            var memStream = new MemoryStream();
            var binForm = new BinaryFormatter();

            memStream.Write(arrBytes, 0, arrBytes.Length);
            // Rewinding is required because Write leaves the position at the end, where
            // Deserialize would find no data.
            memStream.Seek(0, SeekOrigin.Begin);
            var obj = binForm.Deserialize(memStream);

            return obj;
        }



        public static T BytesToClass<T>(byte[] rawData) where T : new()
        {
            var obj = new T();  //http://csharpindepth.com/Articles/Chapter2/Generics.aspx

            //declare once here to avoid declaring a lot of junk inside loop
            int sourceByteArrayLocation;
            int actualDataSize;
            byte[] sourceByteArray;
            // Cached once so the reorder decision below compares the field's declared order with
            // the host order without repeated lookups.
            var isLittleEndianSystem = BitConverter.IsLittleEndian;
            byte[] padded;

            using (var memStream = new MemoryStream())
            {
                memStream.Write(rawData, 0, rawData.Length);
                memStream.Seek(0, SeekOrigin.Begin);

                using (var bReader = new BinaryReader(memStream))
                {
                    var properties = typeof(T).GetProperties();

                    // Fields are consumed back to back in the order reflection returns the
                    // properties, so each read advances the shared reader past the previous field.
                    foreach (var propertyInfo in properties)
                    {
                        if (propertyInfo.IsDefined(typeof(ByteArrayClassConverterProperty), false))
                        {
                            var byteArrayClassProperty =
                                    (ByteArrayClassConverterProperty)
                                    propertyInfo.GetCustomAttributes(typeof(ByteArrayClassConverterProperty), false)[0];

                            // Enums and byte arrays have no fixed marshalled size here; for
                            // example, UInt32 gives 4 and Byte gives 1. A Byte[] property
                            // therefore needs ActualSize, or it reads zero bytes.
                            var propertyDataTypeLength = !propertyInfo.PropertyType.IsEnum && propertyInfo.PropertyType.Name != "Byte[]" ? Marshal.SizeOf(propertyInfo.PropertyType) : 0;
                            if (propertyInfo.PropertyType.IsEnum)   //if it is an enum, we only support it as 8-bit unsigned type
                                propertyDataTypeLength = 1;

                            actualDataSize = byteArrayClassProperty.ActualSize != 0 ? byteArrayClassProperty.ActualSize : propertyDataTypeLength;
                            // Near the end of the buffer, ReadBytes can return fewer bytes than
                            // requested.
                            sourceByteArray = bReader.ReadBytes(actualDataSize);

                            if (propertyDataTypeLength > actualDataSize)
                            {/**********Pad the high-order end (the beginning if big-endian) to the correct length before using BitConverter*/
                                //http://stackoverflow.com/questions/415291/best-way-to-combine-two-or-more-byte-arrays-in-c-sharp
                                padded = new byte[propertyDataTypeLength];
                                // Big-endian data goes at the tail so the zeros become the
                                // high-order bytes. For example, three big-endian bytes AA BB CC
                                // for a UInt32 become 00 AA BB CC, which is the value 0x00AABBCC.
                                Array.Copy(sourceByteArray, 0, padded, byteArrayClassProperty.Endianness == Endianness.LittleEndian ? 0 : (propertyDataTypeLength - actualDataSize), actualDataSize);
                                sourceByteArray = padded;
                            }

                            /********* Start Array Shifting */
                            if (byteArrayClassProperty.LSR != 0)
                                sourceByteArray = ByteArrayHelper.ShiftRight(sourceByteArray, byteArrayClassProperty.LSR);

                            // Shifts run on the bytes in source order, before any reordering, with
                            // the right shift applied before the left.
                            if (byteArrayClassProperty.LSL != 0)
                                sourceByteArray = ByteArrayHelper.ShiftLeft(sourceByteArray, byteArrayClassProperty.LSL);
                            /********* End Array Shifting */

                            if (byteArrayClassProperty.Endianness == Endianness.BigEndian && isLittleEndianSystem
                                || byteArrayClassProperty.Endianness == Endianness.LittleEndian && !isLittleEndianSystem)
                            {
                                // Only the first propertyDataTypeLength bytes are reversed, so
                                // byte arrays (length 0) are left untouched. Single bytes are
                                // unaffected anyway.
                                Array.Reverse(sourceByteArray, 0, propertyDataTypeLength);
                            }


                            // The match is on the type's simple name, so only these exact types
                            // and enums are converted.
                            switch (propertyInfo.PropertyType.Name)
                            {
                                case "Byte":
                                    propertyInfo.SetValue(obj, sourceByteArray[0], null);
                                    break;
                                case "UInt16":
                                    // No need to specify the index here, as the array has been padded to the correct length, if required
                                    propertyInfo.SetValue(obj, BitConverter.ToUInt16(sourceByteArray, 0), null);
                                    break;
                                case "UInt32":
                                    propertyInfo.SetValue(obj, BitConverter.ToUInt32(sourceByteArray, 0), null);
                                    break;
                                case "UInt64":
                                    propertyInfo.SetValue(obj, BitConverter.ToUInt64(sourceByteArray, 0), null);
                                    break;

                                case "Byte[]":
                                    // The bytes are stored as read and shifted, with no
                                    // reordering.
                                    propertyInfo.SetValue(obj, sourceByteArray, null);
                                    break;
                                default:
                                    if (propertyInfo.PropertyType.IsEnum)
                                    {
                                        // Enums take one byte, so their underlying value must fit
                                        // in 0 through 255.
                                        propertyInfo.SetValue(obj, Enum.ToObject(propertyInfo.PropertyType, sourceByteArray[0]), null);
                                    }
                                    else
                                    {
                                        // Any other attributed type stops the whole conversion,
                                        // and no partially filled object is returned.
                                        throw new Exception("Unhandled data type attempting to convert bytes to " + typeof(T) + " for field " + propertyInfo.Name + " of type " + propertyInfo.PropertyType.Name);
                                    }
                                    break;
                            }
                        }
                    }

                    bReader.Close();
                }
                memStream.Close();
            }

            return obj;
        }
    }
}
