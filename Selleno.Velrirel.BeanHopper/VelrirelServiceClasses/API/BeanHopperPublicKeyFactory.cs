using System;
using System.Collections.Generic;
using Selleno.Velrirel.BeanHopper.Data;
using Common.Logging;

namespace Selleno.Velrirel.BeanHopper.VelrirelServiceClasses.API
{
    /// <summary>
    /// Offline key factory for the Android build. It reports a fixed mode, setters are ignored, and
    /// every URL or key operation throws NotImplementedException. Callers must not reach those
    /// paths on this build.
    /// </summary>
    public class BeanHopperPublicKeyFactory
        : IPublicKeyFactory
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BeanHopperPublicKeyFactory));

        private byte? _velrirelModeId;
        

        /// <summary>
        /// Private field for the VelrirelApiUrl property
        /// </summary>
        private string _velrirelApiUrl;

        /// <summary>
        /// Velrirel mode to use for this encryption process
        /// </summary>
        public byte VelrirelModeId
        {
            // Always reports 2 whatever was assigned, because the mode cannot be changed on this
            // build.
            get
            {
                return (byte)VelrirelModeEnum.Live;
            }
            set
            { }// no-op, no Internet, no API for the DROID unit
        }
        static private object _urlLock = new Object();

        /// <summary>
        /// Gets or sets the URL of the Velrirel API to use.
        /// </summary>
        public string VelrirelApiUrl
        {
            // Reading the URL throws even though the setter accepts values silently, so a value
            // that was set can never be read back.
            get
            {
                throw new NotImplementedException("The DROID release cannot call on the Velrirel API");
            }
            set
            { }// no-op, no Internet, no API for the DROID unit
        }

        /// <summary>
        /// Throws every time, so callers need a code path that does not load stored keys.
        /// </summary>
        public List<PublicKeyBaseType> GetAllKeysFromDatabase()
        {
            throw new NotImplementedException("The DROID release cannot fetch BeanHopper RSA Keys");
        }
        public void SaveKeyToDatabase(PublicKeyBaseType key, byte velrirelModeId)
        {
            throw new NotImplementedException("The DROID release cannot store BeanHopper RSA Keys");
        }
    }
}
