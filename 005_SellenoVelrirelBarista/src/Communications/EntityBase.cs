namespace Selleno.Velrirel.Barista.Communications
{
    /// <summary>
    /// The entity base of the Barista communication classes.
    /// </summary>
    public class EntityBase<T> : Selleno.Velrirel.Core.Entities.EntityBase<T>
    {
    }
}
