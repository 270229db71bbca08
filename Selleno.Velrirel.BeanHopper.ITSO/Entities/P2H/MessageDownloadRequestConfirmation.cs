using System.Xml.Serialization;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum MessageDownloadRequestConfirmation
    {
        Y,

        N,
    }
}
