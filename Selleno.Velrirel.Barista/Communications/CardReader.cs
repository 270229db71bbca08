namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;

    /// <summary>
    /// A card reader attached to this Barista.
    /// </summary>
    public class CardReader : EntityBase<CardReader>
    {
        [XmlAttribute]
        public string ReaderName { get; set; }
    }
}
