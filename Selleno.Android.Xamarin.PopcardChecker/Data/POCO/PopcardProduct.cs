using Selleno.Velrirel.Barista.Communications;

namespace Selleno.Android.Xamarin.PopcardChecker.Data.POCO
{
    /// <summary>
    /// StrValue is set only for stored-value products and is otherwise 0.
    /// </summary>
    public class PopcardProduct
    {
        public Selleno.Velrirel.Barista.Communications.Product BaristaProduct;
        public Product PopCardProduct { get; set; }
        public double StrValue { get; set; }
        public Location Location { get; set; }
    }
}
