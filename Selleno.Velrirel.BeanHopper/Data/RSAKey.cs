/*
 * Exposes one property, ForBeanHopper, which always returns false.
 */
using System;

namespace Selleno.Velrirel.BeanHopper.Data {
    public class RSAKey {
        public Boolean ForBeanHopper { get { return false; } }
    }
}
