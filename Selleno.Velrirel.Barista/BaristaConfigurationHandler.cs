namespace Selleno.Velrirel.Barista
{
	/// <summary>
	/// Barista configuration handler for Android.
	/// </summary>
	public class BaristaConfigurationHandler
	{
		public static BaristaConfigurationHandler Settings
		{
			get
			{
				// Each read of Settings creates a new instance; no instance is shared.
				return new BaristaConfigurationHandler ();
			}
		}
	}
}
