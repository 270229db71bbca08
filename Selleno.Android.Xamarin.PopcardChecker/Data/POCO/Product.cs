using SQLite;

namespace Selleno.Android.Xamarin.PopcardChecker.Data.POCO
{
    /// <summary>
    /// OID, Typ and PTyp are stored as text. Queries pass invariant-culture strings, and a wildcard
    /// row has an empty OID.
    /// </summary>
    [Table("Product")]
    public class Product
    {
        [PrimaryKey, AutoIncrement, Column("ID")]
        public int Id { get; set; }
        public string Description { get; set; }
        public string OID { get; set; }
        public string Typ { get; set; }
        public string PTyp { get; set; }
        public string PromotionCode { get; set; }
        public string LocDef { get; set; }
        public string ZoneImage { get; set; }
        public string ProductEntitlement { get; set; }
    }
}
