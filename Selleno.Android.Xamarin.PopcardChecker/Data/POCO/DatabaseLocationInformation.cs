using SQLite;

namespace Selleno.Android.Xamarin.PopcardChecker.Data.POCO
{
    /// <summary>
    /// Read from the bundled Location table. Columns are matched by property name.
    /// </summary>
    [Table("Location")]
    public class DatabaseLocationInformation
    {
        public string LocationDescription { get; set; }
        public string LocDef { get; set; }
    }
}
