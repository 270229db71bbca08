using Android.App;
using Android.Content;
using Android.Nfc;
using Android.OS;
using Android.Widget;
using Selleno.Android.Xamarin.PopcardChecker.Helper;

namespace Selleno.Android.Xamarin.PopcardChecker.Activities
{
    /// <summary>
    /// Shown for blocked cards. It keeps listening for taps so another card can be checked from
    /// here.
    /// </summary>
    [Activity(Label = "Blocked Card")]
    public class BlockedCardActivity : Activity
    {
        private NfcAdapter _nfcAdapter;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _nfcAdapter = NfcAdapter.GetDefaultAdapter(this);
            SetContentView(Resource.Layout.blocked_card_view);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (NfcHelper.IsNfcAvailable(_nfcAdapter))
            {
                // SingleTop brings a tag back to this instance through OnNewIntent instead of
                // stacking a new copy.
                var tag = new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop | ActivityFlags.NoHistory);
                var tagPendingIntent = PendingIntent.GetActivity(context: this, requestCode: 0, intent: tag, flags: 0);
                var techDetected = new IntentFilter("android.nfc.action.TAG_DISCOVERED");
                var techListsArray = new[] { new[] { "android.nfc.tech.NfcA", "android.nfc.tech.IsoDep" } };
                // Dispatch only covers NfcA tags with IsoDep while this activity is in the
                // foreground. It must be undone in OnPause.
                _nfcAdapter.EnableForegroundDispatch(this, tagPendingIntent, new[] { techDetected }, techListsArray);
            }
            else
            {
                Toast.MakeText(this, Resource.String.enable_nfc, ToastLength.Short).Show();
                // Without NFC, the user is sent to wireless settings, and the check runs again on
                // return.
                StartActivity(new Intent(global::Android.Provider.Settings.ActionWirelessSettings));
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The tag intent is passed on to ScanCardActivity unchanged, so it reads the card as
            // normal.
            intent.SetClass(this, typeof(ScanCardActivity));
            StartActivity(intent);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Foreground dispatch must be disabled before the activity leaves the foreground. The
            // null check covers devices without NFC.
            if (_nfcAdapter != null)
                _nfcAdapter.DisableForegroundDispatch(this);
        }

    }
}
