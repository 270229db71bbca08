using SQLite;

namespace Selleno.Velrirel.Barista.Android.Data.POCO
{
    /// <summary>
    /// A row of the Products table of the Android BeanHopper database.
    /// </summary>
    [Table("Products")]
    public class Product
    {
        public int ProductID { get; set; }
        public string Name { get; set; }
        public string ProductVariant { get; set; }
        public int OID { get; set; }
        public int TYP { get; set; }
        public int PTYP { get; set; }
        public bool SellenoSTR { get; set; }
    }
}
