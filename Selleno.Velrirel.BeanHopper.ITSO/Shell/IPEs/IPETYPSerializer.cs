/*
 * Lets XmlSerializer round-trip an IPETYP whose runtime type may be any derived type. WriteXml
 * stores the concrete type's name in a "type" attribute and serializes the value with a serializer
 * built for that type; ReadXml resolves the name back to a type before deserializing the nested
 * element. Implicit conversions swap wrapper and value, mapping null to null.
 */
using System;
using System.Xml;
using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs
{
	public class IPETYPSerializer : IXmlSerializable
	{
		private IPETYP parameters;

		public IPETYPSerializer()
		{
		}

		public IPETYPSerializer(IPETYP parameters)
		{
			this.parameters = parameters;
		}

		public IPETYP Parameters
		{
			get { return this.parameters; }
		}

		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			Type type = Type.GetType(reader.GetAttribute("type"));
			// Rejects names that do not resolve, and types outside the IPETYP hierarchy, before
			// any content is read.
			if (type == null || !typeof(IPETYP).IsAssignableFrom(type))
			{
				throw new XmlException("The type attribute does not name a kind of IPETYP.");
			}
			// Consumes the wrapper's start tag so the nested serializer reads the value's own
			// element, and ReadEndElement then consumes the wrapper's end tag.
			reader.ReadStartElement();
			this.parameters = (IPETYP)new XmlSerializer(type).Deserialize(reader);
			reader.ReadEndElement();
		}

		public void WriteXml(XmlWriter writer)
		{
			writer.WriteAttributeString("type", this.parameters.GetType().ToString());
			new XmlSerializer(this.parameters.GetType()).Serialize(writer, this.parameters);
		}

		#endregion

		#region Type Conversion

		public static implicit operator IPETYPSerializer(IPETYP p)
		{
			if (p != null)
			{
				return new IPETYPSerializer(p);
			}
			return null;
		}

		public static implicit operator IPETYP(IPETYPSerializer p)
		{
			if (p != null)
			{
				return p.Parameters;
			}
			return null;
		}

		#endregion
	}
}
