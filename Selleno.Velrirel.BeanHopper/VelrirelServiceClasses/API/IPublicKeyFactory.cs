namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API
{
	public interface IPublicKeyFactory
	{
		byte VelrirelModeId { get; set; }
		string VelrirelApiUrl { get; set; }

		/// <summary>
		/// Gets the public keys. This comes from a database and should never (normally) include the BeanHopper key. The Velrirel API should always be queried for the BeanHopper key.
		/// </summary>
		System.Collections.Generic.List<PublicKeyBaseType> GetAllKeysFromDatabase();

		void SaveKeyToDatabase(PublicKeyBaseType key, byte velrirelModeId);
	}
}
