// Stand-in for the Android host (not Android's code).
using Android.App;
using Android.Content;

namespace Android.Nfc
{
    /// <summary>The phone's NFC switch and foreground dispatch, both held by the host.</summary>
    public sealed class NfcAdapter
    {
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        private readonly ActivityThread _host;

        private NfcAdapter(ActivityThread host)
        {
            _host = host;
        }

        public static NfcAdapter GetDefaultAdapter(Context context) => new NfcAdapter(context.Host);

        public bool IsEnabled => _host.NfcEnabled;

        public void EnableForegroundDispatch(Activity activity, PendingIntent intent, IntentFilter[] filters, string[][] techLists)
        {
            _host.EnableForegroundDispatch(activity, intent);
        }

        public void DisableForegroundDispatch(Activity activity)
        {
            _host.DisableForegroundDispatch(activity);
        }
    }
}
