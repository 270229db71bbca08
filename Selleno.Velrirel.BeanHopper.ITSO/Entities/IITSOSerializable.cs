/*
 * Declares one method through which implementing types produce their own string form.
 */
namespace Selleno.Velrirel.BeanHopper.ITSO.Entities
{
    public interface IITSOSerializable
    {
        string ITSOSerialize();
    }
}
