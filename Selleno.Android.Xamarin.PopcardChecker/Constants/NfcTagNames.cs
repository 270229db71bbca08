namespace Selleno.Android.Xamarin.PopcardChecker.Constants
{
    /// <summary>
    /// Android NFC intent and tech class names used by foreground dispatch.
    /// </summary>
    public static class NfcTagNames
    {
        public const string NfcExtraTag = "android.nfc.extra.TAG";

        public const string NfcA = "android.nfc.tech.NfcA";

        public const string IsoDep = "android.nfc.tech.IsoDep";
    }
}
