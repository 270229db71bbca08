/*
 * Lets CompressedXML get an object's string form to UTF-8 encode and compress.
 */
namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
	public interface ISelfSerializing
    {
        string Serialize();
    }
}
