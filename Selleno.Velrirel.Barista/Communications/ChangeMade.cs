namespace Selleno.Velrirel.Barista.Communications
{
    using System.Xml.Serialization;

    /// <summary>
    /// A change BeanHopper made to the card, or an error it found.
    /// </summary>
    public class ChangeMade : EntityBase<ChangeMade>
    {
        [XmlAttribute]
        public string ActionPerformed { get; set; }

        [XmlAttribute]
        public string Error { get; set; }
    }
}
