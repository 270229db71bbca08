/*
 * Gives repositories an internal static pair of cache calls keyed by string, with an optional
 * sliding flag and minute count. Here GetFromCache returns null for every key, so callers must
 * handle a miss.
 */
using Common.Logging;

namespace Selleno.Velrirel.BeanHopper.Repositories
{
    public class RepositoryBase
    {
        private const int CacheMinutes = 1;
        private static readonly ILog Log = LogManager.GetLogger(typeof(RepositoryBase));

        internal static void AddToCache(string cacheKey, object cached, bool sliding = true, int minutes = 0)
        {
        }

        internal static object GetFromCache(string cacheKey)
        {
            return null;
        }
    }
}
