namespace Selleno.Velrirel.Barista.Communications
{
    /// <summary>
    /// The entity base of the Barista communication classes.
    /// </summary>
    [System.Xml.Serialization.XmlType(Namespace = "Selleno.Velrirel.Barista.Communications")]
    public class EntityBase<T> : Selleno.Velrirel.Core.Entities.EntityBase<T>
    {
    }
}
