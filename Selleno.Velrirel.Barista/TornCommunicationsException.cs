using System;

namespace Selleno.Velrirel.Barista
{
    /// <summary>
    ///     Exception to be thrown on Bean Hopper communications failure.
    /// </summary>
    public class TornCommunicationsException : Exception
    {
    }
}
