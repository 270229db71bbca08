/*
 * Builds readable text dumps of objects, mainly of a parsed ITSOShell. The shell overload prints
 * fixed sections in order: the shell, its directory, non-empty files as hex, each product's header
 * and parsed IPE with any value group data, then the cyclic log's transient tickets. The general
 * overload passes the object to EnumerateAllProperties with a fresh done list seeded with that
 * object. FormatNicely turns one property value into text and picks a format from the value's type
 * and its attributes. When traversal is on, it can instead write a nested object's heading into
 * the shared builder and recurse one indent level deeper.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.Text;
using Selleno.Velrirel.Core.Attributes;
using Selleno.Velrirel.Core.Helpers;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;

namespace Selleno.Velrirel.BeanHopper
{
    public static partial class ObjectFormatter
    {
        /// <summary>
        /// Most sections here are printed with traverse set to false, so nested objects inside them
        /// are not expanded. Value group data and the value group extension use the default of
        /// true, so their nested objects are written out in full.
        /// </summary>
        public static string ObjectToHumanReadableString(ITSOShell o)
        {
            var sb = new StringBuilder(); ;
            sb.Append(ObjectToHumanReadableString(o, false));
            if (o.ITSODirectory != null)
            {
                sb.AppendFormat("\nDirectory:\n{0}", ObjectToHumanReadableString(o.ITSODirectory, false));
            }
            sb.AppendFormat("\n\nFiles:\n");
            foreach (var f in o.Files)
            {
                // A file with null or empty FileData is skipped, so the printed FileIndex values
                // can have gaps.
                if (f.FileData != null && f.FileData.Length > 0)
                {
                    sb.AppendFormat("{0} : {1}\n", f.FileIndex, ByteArrayHelper.ByteArrayToHexString(f.FileData));
                }
            }
            foreach (var p in o.Products)
            {
                sb.AppendFormat("\nIPE Header {0}:\n", p.DirectoryIndex);
                sb.AppendFormat("{0}\n", ObjectToHumanReadableString(p, false));
                sb.AppendFormat("IPE Details {0}:\n", p.DirectoryIndex);
                sb.AppendFormat("{0}\n", ObjectToHumanReadableString(p.ParsedIPE, false));
                // The whole value group block, including the extension, is printed only when the
                // array is non-null and has at least one entry. An extension on a file with no
                // value group data is therefore not shown.
                if (p.ParsedIPE.ValueGroupDataFile != null && p.ParsedIPE.ValueGroupDataFile.ValueGroupDatas != null &&
                    p.ParsedIPE.ValueGroupDataFile.ValueGroupDatas.Length > 0)
                {
                    sb.AppendFormat("Value Group File:\n");
                    sb.AppendFormat("{0}", ObjectToHumanReadableString(p.ParsedIPE.ValueGroupDataFile, false));
                    for (int i = 0; i < p.ParsedIPE.ValueGroupDataFile.ValueGroupDatas.Length; i++)
                    {
                        var valueGroupData = p.ParsedIPE.ValueGroupDataFile.ValueGroupDatas[i];
                        // The number printed is the zero-based array position, not an index stored
                        // in the data.
                        sb.AppendFormat("\nValue Group Data {0}:\n", i);
                        // Appended as it is, not as a format string, so a '{' or '}' in the text is kept.
                        sb.Append(ObjectToHumanReadableString(valueGroupData));
                    }
                    if (p.ParsedIPE.ValueGroupDataFile.ValueGroupExtension != null)
                    {
                        sb.AppendFormat("\nValue Group Extension:\n");
                        sb.Append(ObjectToHumanReadableString(p.ParsedIPE.ValueGroupDataFile.ValueGroupExtension));
                    }
                }
            }
            // The cyclic log section appears only when there is at least one transient ticket;
            // each ticket is labelled by its zero-based position.
            if (o.CyclicLog != null && o.CyclicLog.TransientTickets != null && o.CyclicLog.TransientTickets.Length > 0)
            {
                sb.AppendFormat("Cyclic Log:\n");
                for (int i = 0; i < o.CyclicLog.TransientTickets.Length; i++)
                {
                    var valueGroupData = o.CyclicLog.TransientTickets[i];
                    sb.AppendFormat("Transient Ticket {0}\n", i);
                    sb.AppendFormat("{0}\n", ObjectToHumanReadableString(valueGroupData, false));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// The done list is seeded with the root object and then shared by every recursion level. A
        /// property that leads back to an object already in the list is not expanded again; the
        /// check uses List.Contains, so it goes by the objects' Equals. Indent is a count of
        /// spaces, one per nesting level.
        /// </summary>
        public static string ObjectToHumanReadableString(object o, bool traverse = true, int indent = 0)
        {
            var doneList = new List<object>();
            doneList.Add(o);
            var sb = new StringBuilder();
            EnumerateAllProperties(sb, o, doneList, traverse, indent);
            return sb.ToString();
        }

        /// <summary>
        /// Returns text for a leaf value and "" for null. Returns null for arrays and for other
        /// objects, whose output, if any, goes straight into sb. The order of checks matters: the
        /// date attributes are tested before the plain numeric cases, so an attributed UInt32
        /// prints as a date and not as a number.
        /// </summary>
        private static string FormatNicely(StringBuilder sb, object value, List<object> doneList, bool traverse, object[] attributes, int indent, PropertyInfo info)
        {
            if (value == null)
            {
                return "";
            }
            var valueType = value.GetType();
            // Only UInt32 and Int32 values are converted here, with Int32 cast to UInt32 first.
            // Any other type carrying this attribute falls through to the normal formatting below.
            if (attributes.Any(a => a is DateTimeStampFormatAttribute))
            {
                DateTime tmp;
                if (value is UInt32)
                {
                    tmp = ITSODataConverter.DTSToDateTime((UInt32)value);
                    return tmp.ToString("dd MMM yyyy HH:mm");
                }
                else if (value is Int32)
                {
                    tmp = ITSODataConverter.DTSToDateTime((UInt32)(Int32)value);
                    return tmp.ToString("dd MMM yyyy HH:mm");
                }
            }
            // The Int32 and UInt32 values are narrowed to UInt16, so only their low 16 bits reach
            // the conversion: 0x12345 becomes 0x2345 in the default unchecked context. Unlike the
            // timestamp branch above, a value of any other type returns "" here rather than
            // falling through.
            if (attributes.Any(a => a is ITSODateFormatAttribute))
            {
                DateTime tmp;
                DateTime? tmp2 = null;
                if (value is UInt16)
                {
                    tmp2 = ITSODataConverter.ITSODateToDateTime((UInt16)value);
                }
                if (value is Int16)
                {
                    tmp2 = ITSODataConverter.ITSODateToDateTime((UInt16)(Int16)value);
                }
                if (value is Int32)
                {
                    tmp2 = ITSODataConverter.ITSODateToDateTime((UInt16)(Int32)value);
                }
                if (value is UInt32)
                {
                    tmp2 = ITSODataConverter.ITSODateToDateTime((UInt16)(UInt32)value);
                }
                if (tmp2.HasValue)
                {
                    tmp = tmp2.Value;
                    return tmp.ToString("dd MMM yyyy");
                }
                return "";
            }
            if (value is DateTime?)
            {
                var tmp = (DateTime?)value;
                value = tmp.Value;
            }
            var bytes = value as byte[];
            if (bytes != null)
            {
                return ByteArrayHelper.ByteArrayToHexString(bytes);
            }
            if (value is DateTime)
            {
                var dt = (DateTime)value;
                var ts = dt.TimeOfDay;
                // A value whose time of day is exactly zero prints as day, month and year only;
                // any other value also gets hours and minutes.
                if (ts.TotalSeconds == 0)
                {
                    dt = (DateTime)value;
                    return dt.ToString("dd MMM yyyy");
                }
                else
                {
                    dt = (DateTime)value;
                    return dt.ToString("dd MMM yyyy HH:mm");
                }
            }
            if (value is Byte)
            {
                // The Digits value, when above 0, sets the minimum hex width; otherwise the width
                // follows the type size (2, 4 or 8). For example, Byte 10 with no Digits gives
                // "0x0A". UInt16 0x1234 with Digits 2 still gives "0x1234", because X2 only sets a
                // minimum width.
                var hex = attributes.FirstOrDefault(x => x is HexFormatAttribute) as HexFormatAttribute;
                if (hex != null)
                {
                    return "0x" + ((Byte)value).ToString("X" + (hex.Digits > 0 ? hex.Digits.ToString() : "2"));
                }
                return ((Byte)value).ToString();
            }
            if (value is UInt16)
            {
                var hex = attributes.FirstOrDefault(x => x is HexFormatAttribute) as HexFormatAttribute;
                if (hex != null)
                {
                    return "0x" + ((UInt16)value).ToString("X" + (hex.Digits > 0 ? hex.Digits.ToString() : "4"));
                }
                return ((UInt16)value).ToString();
            }
            if (value is UInt32)
            {
                var hex = attributes.FirstOrDefault(x => x is HexFormatAttribute) as HexFormatAttribute;
                if (hex != null)
                {
                    return "0x" + ((UInt32)value).ToString("X" + (hex.Digits > 0 ? hex.Digits.ToString() : "8"));
                }
                return ((UInt32)value).ToString();
            }
            // The signed types ignore any hex attribute and always print in decimal.
            if (value is Int32)
            {
                return ((Int32)value).ToString();
            }
            if (value is Boolean)
            {
                return ((Boolean)value).ToString();
            }
            if (value is Int16)
            {
                return ((Int16)value).ToString();
            }
            if (value is string)
            {
                return ((string)value);
            }
            if (value is OID16)
            {
                return ((OID16)value).Value.ToString();
            }
            if (value is Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions.LocationDefinition)
            {
                return ((Selleno.Velrirel.BeanHopper.ITSO.LocationDefinitions.LocationDefinition)value).ToString();
            }
            // Arrays are recognised by the name of the property's declared type, so info must be
            // non-null once this point is reached. Byte arrays were already returned as hex above.
            if (info.PropertyType.Name.EndsWith("[]"))
            {
                return null;
            }
            // Writes a "Name:" heading at the current indent, then recurses with indent + 1.
            // Nothing is written when traverse is false or the object is already in the done list.
            // Either way the method returns null.
            if (traverse && !doneList.Contains(value))
            {
                var space = "".PadLeft(indent, ' ');
                sb.AppendLine(space + info.Name + ":");
                EnumerateAllProperties(sb, value, doneList, traverse, indent + 1);
            }
            return null;
        }
    }
}
