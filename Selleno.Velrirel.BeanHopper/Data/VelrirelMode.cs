/*
 * Two enums: the run modes and a setting identifier.
 */
namespace Selleno.Velrirel.BeanHopper.Data
{
	/// <summary>
	/// Members take implicit values 0, 1 and 2 in declared order.
	/// </summary>
	public enum VelrirelModeEnum
	{
		Development,
		Integrators,
		Live
	}

	public enum VelrirelSettingEnum
	{
		VelrirelMode = 1
	}
}
