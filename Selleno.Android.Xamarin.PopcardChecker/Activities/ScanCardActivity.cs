using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Widget;
using Selleno.Android.Xamarin.PopcardChecker.Constants;
using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using Selleno.Android.Xamarin.PopcardChecker.Helper;
using Selleno.Android.Xamarin.PopcardChecker.Interfaces;
using Selleno.Velrirel.Barista;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.Helpers;
using BaristaResponse = Selleno.Android.Xamarin.PopcardChecker.Data.BaristaResponse;
using CardAndroid = Velrirel.Core.Android.APDU.CardAndroid;
using Status = Selleno.Velrirel.Barista.Communications.StatusResponse;

namespace Selleno.Android.Xamarin.PopcardChecker.Activities
{
    /// <summary>
    /// Launcher activity that reads a tapped card over NFC and routes to the blocked, product list
    /// or message outcome.
    /// </summary>
    [Activity(Label = "Pop card checker", MainLauncher = true)]
    public class ScanCardActivity : Activity
    {
        private NfcAdapter _nfcAdapter;
        private PollForCardResponse _pollResponse;
        private TextView _helpLabelTextView;
        private IService _productService;
        private string _databasePath;
        private const string NoProductsMessage = "Your card was read successfully.\n\nThere are no valid Metro tickets on your card.";

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ScanCard);
            _nfcAdapter = NfcAdapter.GetDefaultAdapter(this);

            Typeface typeFace = Typeface.CreateFromAsset(this.Application.Assets, "fonts/Roboto-Bold.ttf");
            _helpLabelTextView = (TextView)FindViewById(Resource.Id.helpLabel);
            _helpLabelTextView.SetTypeface(typeFace, TypefaceStyle.Normal);

            // The "3" suffix is part of the file name, so a changed suffix makes a new database
            // file that gets created afresh.
            _databasePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), NexusConstants.DatabaseName + NexusConstants.DatabaseVersion);

            // The database is only created when the file is missing; an existing file is reused as
            // is.
            if (!File.Exists(_databasePath))
            {
                SqlLiteDbHelper.CreateDatabase(this, _databasePath);
            }

            _productService = TinyIoC.TinyIoCContainer.Current.Resolve<IService>();

            // Registers the shared reader once, since OnCreate runs again whenever the activity is
            // recreated.
            if (!Status.Current.LocalCardReaders.Contains(CardAndroid.StaticInstance))
            {
                Status.Current.LocalCardReaders.Add(CardAndroid.StaticInstance);
            }

            // Handles a tag carried by the launching intent; later taps arrive through
            // OnNewIntent.
            ConnectToTag(this.Intent);
        }

        protected override void OnPause()
        {
            base.OnPause();

            // The adapter is null on devices without NFC.
            if (_nfcAdapter != null)
            {
                _nfcAdapter.DisableForegroundDispatch(this);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (NfcHelper.IsNfcAvailable(_nfcAdapter))
            {
                // SingleTop makes later taps come back to this instance through OnNewIntent
                // instead of starting a new activity.
                var nfcIntent = PendingIntent.GetActivity(this, 0, new Intent(this, Class).AddFlags(ActivityFlags.SingleTop | ActivityFlags.NoHistory), 0);
                var filter = new IntentFilter(NfcAdapter.ActionTagDiscovered);

                var nfcOptions = new string[] { NfcTagNames.NfcA, NfcTagNames.IsoDep };

                _nfcAdapter.EnableForegroundDispatch(this, nfcIntent, new[] { filter }, new[] { nfcOptions });

                SetHelpText("Touch your Pop card with your NFC enabled phone.", 35);
            }
            else
            {
                Toast.MakeText(this, Resource.String.NfcDisabled, ToastLength.Short).Show();
                // Without NFC the user is sent to the wireless settings screen, and the prompt
                // text is not shown.
                this.StartActivity(new Intent(global::Android.Provider.Settings.ActionWirelessSettings));
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);

            ConnectToTag(intent);
        }

        private void ConnectToTag(Intent intent)
        {
            // Launches without a tag, such as from the home screen, leave the screen waiting for a
            // tap.
            var tag = (Tag)intent.GetParcelableExtra(NfcTagNames.NfcExtraTag);

            if (tag == null)
            {
                return;
            }

            CardAndroid.StaticInstance.AttachToTag(tag);

            // The poll runs off the UI thread, and the result is handled back on it.
            PollForCardAsync().ContinueWith(result =>
            {
                RunOnUiThread(() =>
                {
                    // A faulted poll, or a card with no shell or no cyclic log, counts as not
                    // recognised.
                    if (result.IsFaulted || result.Result.ParsedShell == null || result.Result.ParsedShell.CyclicLog == null)
                    {
                        HandleUnsupportedCard();
                        return;
                    }

                    bool nexusHasTicketBasedProducts = NexusConstants.NexusShellOIDs().Contains((int)result.Result.ParsedShell.OID);

                    TransientTicket[] transients = result.Result.ParsedShell.CyclicLog.TransientTickets;

                    ShellDetails details = result.Result.Response.ShellDetails;

                    IList<PopcardProduct> products = _productService.GetProductMatches(details.Products, transients, _databasePath);

                    Vibrator vibrator = GetSystemService(Context.VibratorService) as Vibrator;
                    if (vibrator != null)
                    {
                        vibrator.Vibrate(500);
                    }

                    Intent productIntent;

                    // A blocked card takes priority over any matched products.
                    if (details.Blocked)
                    {
                        Intent blockedIntent = new Intent(this, typeof(BlockedCardActivity));
                        StartActivity(blockedIntent);
                        return;
                    }

                    // Shells outside the listed OIDs with no matches count as unrecognised; listed
                    // shells with no matches get the no-valid-tickets message.
                    if (!nexusHasTicketBasedProducts)
                    {
                        if (products == null || products.Count == 0)
                        {
                            HandleUnsupportedCard();
                            return;
                        }
                    }

                    if (products == null || products.Count == 0)
                    {
                        ShowNoValidProductMessage();
                        return;
                    }

                    productIntent = new Intent(this, typeof(ProductViewActivity));
                    productIntent.PutExtra(IntentExtras.ISRN, details.ISRN);
                    // Each product goes in its own extra, keyed "Product0", "Product1" and so on.
                    for (int i = 0; i < products.Count; i++)
                    {
                        productIntent.PutExtra(IntentExtras.Product + i, products.ElementAt(i).ToXml());
                    }

                    // Dispatch is stopped so a further tap does not restart the scan while the
                    // product view opens.
                    _nfcAdapter.DisableForegroundDispatch(this);
                    StartActivity(productIntent);
                });
            });
        }

        private void ShowNoValidProductMessage()
        {
            SpannableString spannable = new SpannableString(NoProductsMessage);
            // Characters from 34 to the end, the second sentence of the message, are drawn in
            // purple.
            spannable.SetSpan(new ForegroundColorSpan(new Color(129, 63, 151)), NexusConstants.TextPositionToTurnTextPurple, NoProductsMessage.Length, SpanTypes.ExclusiveExclusive);

            _helpLabelTextView.TextFormatted = spannable;

            _helpLabelTextView.SetTextSize(ComplexUnitType.Sp, 25);
        }

        private Task<BaristaResponse> PollForCardAsync()
        {
            return Task.Run(() =>
            {
                // The result is stored in a field as well as returned, so overlapping polls share
                // that field.
                _pollResponse = Processor.PollForCard("", true, null, true);
                Session session = Status.Current.Sessions.FirstOrDefault(x => x.SessionKey == _pollResponse.SessionKey);

                return new BaristaResponse(this, session, _pollResponse);
            });
        }

        private void SetHelpText(string message, int size)
        {
            _helpLabelTextView.SetTextSize(ComplexUnitType.Sp, size);
            _helpLabelTextView.SetText(message, TextView.BufferType.Normal);
        }

        private void HandleUnsupportedCard()
        {
            SetHelpText("The Pop card checker does not recognise your card.\nPlease try again.", 20);
        }

        public void DisplayToast(string message)
        {
            Toast.MakeText(this, message, ToastLength.Short).Show();
        }
    }
}
