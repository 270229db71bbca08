using System.Collections.Generic;

namespace Selleno.Android.Xamarin.PopcardChecker.Constants
{
    public static class NexusConstants
    {
        public const string DefaultPromotionCode = "0";
        public const int TextPositionToTurnTextPurple = 34;
        public const string DatabaseName = "PopCardChecker";

        /// <summary>
        /// Also names the previous database file, DatabaseName plus version minus one, which is
        /// deleted on creation.
        /// </summary>
        public const int DatabaseVersion = 3;

        public static int[] NexusProductOIDs()
        {
            return new[]
            {
                8220,
                8313,
            };
        }

        public static int[] NexusShellOIDs()
        {
            return new[]
            {
                154,
                100,
                110
            };
        }

        /// <summary>
        /// Each pair is (TYP, PTYP). These products match database rows by type alone, with OID
        /// left empty.
        /// </summary>
        public static List<KeyValuePair<int, int>> WildcardOidProducts()
        {
            return new List<KeyValuePair<int, int>>
            {
                new KeyValuePair<int, int>(16, 30),
                new KeyValuePair<int, int>(16, 29),
                new KeyValuePair<int, int>(14, 29)
            };
        }
    }
}
