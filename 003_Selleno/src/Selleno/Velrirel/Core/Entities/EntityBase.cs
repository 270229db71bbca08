namespace Selleno.Velrirel.Core.Entities
{
    /// <summary>
    /// The entity base as the Barista messages name it.
    /// </summary>
    public class EntityBase<T> : Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EntityBase<T>
    {
    }
}
