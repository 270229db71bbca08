using Android.Nfc;

namespace Selleno.Android.Xamarin.PopcardChecker.Helper
{
    public static class NfcHelper
    {
        /// <summary>
        /// A missing adapter and a disabled adapter both count as unavailable.
        /// </summary>
        public static bool IsNfcAvailable(NfcAdapter nfcAdapter)
        {
            return nfcAdapter != null && nfcAdapter.IsEnabled;
        }
    }
}
