using System;

namespace Selleno.Android.Xamarin.PopcardChecker.Data.POCO
{
    /// <summary>
    /// LastUsed is null when there were no tickets or the newest one had a zero stamp.
    /// </summary>
    public class Location
    {
        public DatabaseLocationInformation DatabaseLocationInformation { get; set; }
        public DateTime? LastUsed { get; set; }
    }
}
