namespace Selleno.Velrirel.Core.Entities
{
    /// <summary>
    /// The entity base as the Barista messages name it; its own XML namespace keeps its type name
    /// apart from the other entity bases.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "Selleno.Velrirel.Core.Entities")]
    public class EntityBase<T> : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<T>
    {
    }
}
