/*
 * Names the two byte orders, most significant byte first or last.
 */
namespace Selleno.Velrirel.Core.Helpers
{
	public enum Endianness
	{
		BigEndian,
		LittleEndian
	}
}
