/*
 * Gives each entity type T XML round-tripping through one XmlSerializer built for typeof(T); the
 * instance itself is handed to that serializer, so T is expected to be the deriving class.
 * Serialize returns the serializer's default text and feeds Clone and SaveToFile. ITSOSerialize
 * returns indented text with default-namespace declarations stripped from the root, prefixed with
 * a DOCTYPE taken from T's DTDValues, and feeds SaveToITSOXML. Deserialize and the LoadFrom
 * methods read text back with any DTD ignored, and the overloads with out parameters turn a thrown
 * exception into a false result.
 */
using System;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.Reflection;
using System.Xml.Schema;
using System.Security.Permissions;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities
{
    [XmlType(Namespace = "Selleno.Velrirel.BeanHopper.ITSO.Entities")]
    public class EntityBase<T> : IITSOSerializable
    {
        [NonSerialized]
        private static XmlSerializer serializer;

        /// <summary>
        /// A static field in a generic class is separate for each T, so each entity type gets its
        /// own serializer, built on first use and reused afterwards.
        /// </summary>
        private static XmlSerializer Serializer
        {
            get
            {
                if (EntityBase<T>.serializer == null)
                {
                    EntityBase<T>.serializer = new XmlSerializer(typeof(T));
                }

                return EntityBase<T>.serializer;
            }
        }

        public virtual string ITSOSerialize()
        {
            StreamReader sr = null;
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream();
                XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
                // Mapping an empty prefix to an empty namespace stops the serializer adding its
                // default xsi and xsd declarations to the root.
                ns.Add("", "");

                XmlWriterSettings settings = new XmlWriterSettings();
                // No declaration is written here; one is prepended along with the DOCTYPE when T
                // supplies DTDValues, otherwise the text has none.
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;

                using(XmlWriter writer = XmlWriter.Create(ms, settings))
                {
                    EntityBase<T>.Serializer.Serialize(writer, this, ns);
                    ms.Seek(0, SeekOrigin.Begin);
                    sr = new StreamReader(ms);
                    String result = sr.ReadToEnd();
                    //// Workaround the bad xmlns="" written to root node for ITSO files
                    int elementEnd = result.IndexOf(">") + 1;
                    // Only the root start tag is searched, from index 0 up to just past the first
                    // '>'. Prefixed declarations such as xmlns:p="..." do not match. Example:
                    // <Root a="1" xmlns="urn:x"> becomes <Root a="1" >.
                    int xmlnsPos = result.IndexOf("xmlns=\"", 0, elementEnd);
                    while(xmlnsPos > -1)
                    {
                        // The closing quote is searched after the seven characters of xmlns=", and
                        // the cut runs from xmlns through that quote, leaving the preceding space.
                        int endOfXmlns = result.IndexOf('"', xmlnsPos + 7, elementEnd - xmlnsPos);
                        if (endOfXmlns == -1)
                        {
                            // if we can't find the end of the xmlns value this element is not valid.
                            break;
                        }

                        result = result.Substring(0, xmlnsPos) + result.Substring(endOfXmlns + 1);
                        // The cut shifts positions, so the end of the start tag is located again
                        // before the next search.
                        elementEnd = result.IndexOf(">");
                        xmlnsPos = result.IndexOf("xmlns=\"", 0, elementEnd);
                    }

                    // T opts into a DOCTYPE by exposing a public static DTDValues property, read
                    // here with a null target; a missing property or a null value leaves the text
                    // without declaration or DOCTYPE.
                    PropertyInfo pi = typeof(T).GetProperty("DTDValues");
                    DTDValues dtdValues = null;
                    if (pi != null)
                    {
                        dtdValues = pi.GetValue(null, null) as DTDValues;
                    }

                    if (dtdValues != null)
                    {
                        // Without an inline definition the DOCTYPE points outward, e.g. <!DOCTYPE
                        // Root PUBLIC "pub" "sys">; with one, the definition is embedded in
                        // brackets and the declaration says standalone="yes". Lines are joined
                        // with CRLF.
                        if (string.IsNullOrEmpty(dtdValues.DTDDefinition))
                        {
                            result = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<!DOCTYPE " + dtdValues.DocType + "\r\n PUBLIC \"" + dtdValues.PublicIdentifier + "\"\r\n \"" + dtdValues.SystemIdentifier + "\">\r\n" + result;
                        }
                        else
                        {
                            result = "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n<!DOCTYPE " + dtdValues.DocType + " [" + dtdValues.DTDDefinition + "]>\r\n" + result;
                        }
                    }
                    
                    return result;
                }
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                }

                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// Output keeps the XML declaration and any namespace declarations the serializer adds,
        /// with no DOCTYPE; the stream is rewound and read back, the reader detecting the encoding
        /// from the byte order mark.
        /// </summary>
        public virtual string Serialize()
        {
            StreamReader sr = null;
            MemoryStream ms = null;

            try
            {
                ms = new MemoryStream();
                EntityBase<T>.Serializer.Serialize(ms, this);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            finally
            {
                if (sr != null)
                {
                    sr.Dispose();
                }

                if (ms != null)
                {
                    ms.Dispose();
                }
            }
        }

        /// <summary>
        /// On failure obj stays default(T) and exception holds what Deserialize threw, for example
        /// an ArgumentNullException for null xml.
        /// </summary>
        public static bool Deserialize(String xml, out T obj, out Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = Deserialize(xml);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool Deserialize(String xml, out T obj)
        {
            Exception exception = null;
            return Deserialize(xml, out obj, out exception);
        }

        public static T Deserialize(String xml)
        {
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(xml);
                XmlReaderSettings xrs = new XmlReaderSettings();
                // Ignore lets text carrying a DOCTYPE, such as ITSOSerialize output, be read; the
                // reader's default setting would reject it.
                xrs.DtdProcessing = DtdProcessing.Ignore;
                return (T)EntityBase<T>.Serializer.Deserialize(XmlReader.Create(stringReader, xrs));
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
        }

        public T Clone()
        {
            // Deep copy by round trip through XML: members the serializer skips, such as XmlIgnore
            // properties, come back as the constructor leaves them.
            return EntityBase<T>.Deserialize(this.Serialize());
        }

        public virtual bool SaveToFile(string fileName, out Exception exception)
        {
            exception = null;
            try
            {
                this.SaveToFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        /// <summary>
        /// FileInfo.CreateText creates or overwrites the file as UTF-8, and WriteLine adds a
        /// trailing newline after the XML.
        /// </summary>
        public virtual void SaveToFile(string fileName)
        {
            StreamWriter sw = null;
            try
            {
                string xmlString = this.Serialize();
                FileInfo file = new FileInfo(fileName);
                sw = file.CreateText();
                sw.WriteLine(xmlString);
                sw.Close();
            }
            finally
            {
                if (sw != null)
                {
                    sw.Dispose();
                }
            }
        }

        public static bool LoadFromFile(string fileName, out T obj, out Exception exception)
        {
            exception = null;
            obj = default(T);
            try
            {
                obj = LoadFromFile(fileName);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool LoadFromFile(string fileName, out T obj)
        {
            Exception exception = null;
            return EntityBase<T>.LoadFromFile(fileName, out obj, out exception);
        }



        /// <summary>
        /// Reads straight from the caller's stream without loading it into a string first; the null
        /// resolver stops external DTDs and entities being fetched.
        /// </summary>
        public static T LoadFromStream(System.IO.Stream fileStream, bool ignoreDtd = false)
        {
            using (XmlTextReader reader = new XmlTextReader(fileStream))
            {
                reader.XmlResolver = null;
                XmlReaderSettings xrs = new XmlReaderSettings();
                xrs.ValidationType = ValidationType.Schema;
                xrs.DtdProcessing = DtdProcessing.Ignore;
                using (XmlReader xmlRdr = XmlReader.Create(reader, xrs))
                {
                    return (T)EntityBase<T>.Serializer.Deserialize(xmlRdr);
                }
            }
        }
        /// <summary>
        /// Both branches ignore any DTD: by default the whole file is read into a string and passed
        /// to Deserialize, while ignoreDtd true streams from the path the same way LoadFromStream
        /// does.
        /// </summary>
        public static T LoadFromFile(String fileName, bool ignoreDtd = false)
        {
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                string xmlString;
                if (!ignoreDtd)
                {
                    fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                    sr = new StreamReader(fs);
                    xmlString = sr.ReadToEnd();
                    sr.Close();
                    fs.Close();
                    return EntityBase<T>.Deserialize(xmlString);
                }
                else
                {
                    using (XmlTextReader reader = new XmlTextReader(fileName))
                    {
                        reader.XmlResolver = null;
                        XmlReaderSettings xrs = new XmlReaderSettings();
                        xrs.ValidationType = ValidationType.Schema;
                        xrs.DtdProcessing = DtdProcessing.Ignore;
                        using (XmlReader xmlRdr = XmlReader.Create(reader, xrs))
                        {
                            return (T)EntityBase<T>.Serializer.Deserialize(xmlRdr);
                        }
                    }
                }
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                }

                if (sr != null)
                {
                    sr.Dispose();
                }
            }
        }

        public virtual void SaveToITSOXML(string fileName)
        {
            string xmlString = this.ITSOSerialize();

            // Overwrites the file as UTF-8 with a byte order mark; Write adds no trailing newline,
            // unlike SaveToFile.
            using (StreamWriter sw = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                sw.Write(xmlString);
                sw.Close();
            }
        }
    }
}
