namespace Selleno.Android.Xamarin.PopcardChecker.Constants
{
    /// <summary>
    /// Intent extra keys shared with the product view; Product takes an index suffix.
    /// </summary>
    public static class IntentExtras
    {
        public const string ISRN = "ISRN";

        public const string Product = "Product";
    }
}
