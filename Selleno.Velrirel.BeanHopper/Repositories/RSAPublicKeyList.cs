/*
 * Wraps a list of entries carrying only a string ID; inside this class, the nested PublicKey takes
 * precedence over the Data namespace's PublicKey.
 */
using System.Collections.Generic;
using Selleno.Velrirel.BeanHopper.Data;

namespace Selleno.Velrirel.BeanHopper.Repositories
{
    class RSAPublicKeyList
    {
        internal class PublicKey
        {
            public string ID { get; set; }
        }

        public List<PublicKey> Keys = new List<PublicKey>();
    }

}
