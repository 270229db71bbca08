using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    /// <summary>
    /// The ITSO message class (0 to 3) a download request asks for.
    /// </summary>
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public enum MessageDownloadRequestClass
    {
        [XmlEnum("0")]
        Item0,

        [XmlEnum("1")]
        Item1,

        [XmlEnum("2")]
        Item2,

        [XmlEnum("3")]
        Item3,
    }
}
