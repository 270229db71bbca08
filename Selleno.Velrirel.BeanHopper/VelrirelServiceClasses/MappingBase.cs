/*
 * Abstract mapper from a TL item to a TK, where both types need public parameterless constructors.
 */
namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses
{
    public abstract class MappingBase<TK, TL> where TK : new() where TL : new()
    {
        public abstract TK DoMapping(TL item);
    }
}
