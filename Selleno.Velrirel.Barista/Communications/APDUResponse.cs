namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;

    /// <summary>
    /// A card's answer to an APDUCommand. Errored marks a failed exchange or an unexpected status
    /// word; StatusCode is null when no answer came.
    /// </summary>
    public class APDUResponse : EntityBase<APDUResponse>
    {
        [XmlAttribute(DataType = "hexBinary")]
        public byte[] StatusCode { get; set; }

        [XmlElement(DataType = "hexBinary")]
        public byte[] Value { get; set; }

        [XmlAttribute]
        public bool Errored { get; set; }

        [XmlAttribute]
        public string ErrorMessage { get; set; }
    }
}
