namespace Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD
{
    /// <summary>
    /// Exception types a client raises on BeanHopper that come from the client itself.
    /// </summary>
    public enum SystemExceptions : byte
    {
        NoReaderConnected = 1
    }
}
