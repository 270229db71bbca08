namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;

    /// <summary>
    /// Asks Barista to end a session.
    /// </summary>
    public class EndSessionRequest : EntityBase<EndSessionRequest>
    {
        [XmlAttribute]
        public string SessionKey { get; set; }
    }
}
