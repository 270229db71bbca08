using System.Xml.Serialization;
using Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H;

namespace Selleno.Velrirel.BeanHopper.ITSO.Entities.P2H
{
    [System.Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema = false)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.233")]
    public enum ItemChoiceType
    {
        ITSO_SDF,

        ITSO_SDF_XML,
    }
}
