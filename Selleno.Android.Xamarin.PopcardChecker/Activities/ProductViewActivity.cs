/*
 * Shows the products read from a scanned card one at a time, with next and back buttons to step
 * through them. OnCreate builds the views, reads the card number and serialized products from the
 * launching intent, sorts them and draws the first. LoadProduct redraws the product at the index
 * in _position, which the two button handlers move. Each product's entitlement picks one of three
 * view groups (product, entitlement or stored value) through SetVisibilityOnControls, and that
 * group is filled and the buttons are laid out below it. While the activity is resumed, NFC
 * foreground dispatch routes a new tag back here, and it is handed on to ScanCardActivity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Selleno.Velrirel.BeanHopper.ITSO;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.EnumTypes;
using Android.Nfc;
using Android.OS;
using Selleno.Android.Xamarin.PopcardChecker.Data.POCO;
using Selleno.Android.Xamarin.PopcardChecker.Helper;
using Selleno.Velrirel.Core.Helpers;
using Debug = System.Diagnostics.Debug;
using Android;
using Selleno.Velrirel.Barista.Communications;

namespace Selleno.Android.Xamarin.PopcardChecker.Activities
{
    /// <summary>
    /// The attribute declares no intent filter, so the activity is reached by an explicit intent
    /// that carries the ISRN and the Product0, Product1 and following extras.
    /// </summary>
    [Activity]
    public class ProductViewActivity : Activity
    {
        private NfcAdapter _nfcAdapter;
        private List<PopcardProduct> _products;
        /// <summary>
        /// Index into _products of the product on screen; it starts at 0 and only the next and back
        /// handlers change it.
        /// </summary>
        private int _position;

        private Button _nextButton, _backButton;

        private string _ISRN;
        /// <summary>
        /// Card number line built once in OnCreate and reused by whichever of the three panels is
        /// shown.
        /// </summary>
        private ISpanned _ISRNSpanned;

        /// <summary>
        /// Views of the product panel, shown for entitlement P.
        /// </summary>
        private TextView _transientTicket;
        private TextView _cardNumberTextView; 
        private TextView _productDescriptionTextView;
        private TextView _startDateTextView;
        private TextView _expiryDateTextView;
        private TextView _zonesTextView;
        private ImageView _zonesImageView;

        /// <summary>
        /// Views of the entitlement panel, shown for entitlement E.
        /// </summary>
        private TextView _productEntitlementTextView;
        private TextView _productEntitlementExpiryTextView;
        private TextView _productEntitlementStartTextView;
        private TextView _productEntitlementCardNumberTextView;

        /// <summary>
        /// Views of the stored value panel, shown for any other entitlement.
        /// </summary>
        private TextView _strTransientTicketTextView;
        private TextView _strBalanceTextView;
        private TextView _strCardNumberTextView;
        private TextView _strProductTextView;


        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Null on devices without NFC, which is why OnPause checks it.
            _nfcAdapter = NfcAdapter.GetDefaultAdapter(this);
            // SetupUI must run before LoadProduct, which uses the buttons and text views it finds.
            SetupUI();
            _ISRN = Intent.GetStringExtra("ISRN");
            // The ISRN extra must be present and at least 18 characters long. Characters 10 to 17
            // are shown as two groups of four after the card number label, and a shorter string
            // makes Substring throw.
            _ISRNSpanned =Html.FromHtml(string.Format("{0} {1} {2}", GetString(Resource.String.card_number_string), _ISRN.Substring(10, 4), _ISRN.Substring(14, 4)));
            _products = DeserializeProducts();
            OrderProducts();
            // _position is still 0 here, so the first product after sorting is shown. At least one
            // product extra is needed, because ElementAt throws on an empty list.
            LoadProduct(_position);
        }
        protected  override void OnResume()
        {
            base.OnResume();
            if (NfcHelper.IsNfcAvailable(_nfcAdapter))
            {
                // The pending intent relaunches this same activity type with SingleTop. While this
                // activity is on top, a scanned tag arrives in OnNewIntent instead of creating a
                // new instance.
                var pendingIntent = PendingIntent.GetActivity(
                    this, 0, new Intent(this, GetType()).AddFlags(ActivityFlags.SingleTop | ActivityFlags.NoHistory),
                    (PendingIntentFlags)0);
                var intentFiltersArray = new IntentFilter[]
                {
                    new IntentFilter("android.nfc.action.TAG_DISCOVERED")
                };
                // A tag must support both NfcA and IsoDep to match this tech list entry.
                var techListsArray = new[]
                {
                    new[] {"android.nfc.tech.NfcA", "android.nfc.tech.IsoDep"}
                };
                _nfcAdapter.EnableForegroundDispatch(this, pendingIntent, intentFiltersArray, techListsArray);
            }
            else
            {
                // Without NFC the user is sent to the wireless settings screen, and this repeats
                // on each resume until NFC is available.
                Toast.MakeText(this, Resource.String.nfcdisabled, ToastLength.Short).Show();
                StartActivity(new Intent("android.settings.WIRELESS_SETTINGS"));
            }
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The tag intent keeps its NFC extras and is retargeted to ScanCardActivity, so a new
            // card can be read from this screen.
            intent.SetClass(this, typeof(ScanCardActivity));
            StartActivity(intent);
        }
        protected override void OnPause()
        {
            base.OnPause();

            // Android requires foreground dispatch to be disabled before the activity leaves the
            // resumed state. The adapter is null on devices without NFC.
            if (_nfcAdapter != null)
                _nfcAdapter.DisableForegroundDispatch(this);
        }

        #region UI
        private void SetupUI()
        {
            SetContentView(Resource.Layout.product_view);
            _nextButton = FindViewById<Button>(Resource.Id.nextProductButton);
            _backButton = FindViewById<Button>(Resource.Id.previousProductButton);

            _nextButton.Click += delegate { NextButtonClick(); };
            _backButton.Click += delegate { BackButtonClick(); };

            _transientTicket = FindViewById<TextView>(Resource.Id.productViewTransientTicket);
            _cardNumberTextView = FindViewById<TextView>(Resource.Id.productViewCardNumber);
            _productDescriptionTextView = FindViewById<TextView>(Resource.Id.productDescription);
            _zonesImageView = FindViewById<ImageView>(Resource.Id.productViewZonesImage);
            _startDateTextView = FindViewById<TextView>(Resource.Id.productStartDate);
            _expiryDateTextView = FindViewById<TextView>(Resource.Id.productExpiryDate);
            _zonesTextView = FindViewById<TextView>(Resource.Id.productViewZones);
                
            _productEntitlementTextView = FindViewById<TextView>(Resource.Id.productEntitlementProduct);
            _productEntitlementExpiryTextView = FindViewById<TextView>(Resource.Id.productEntitlementExpiryDate);
            _productEntitlementStartTextView = FindViewById<TextView>(Resource.Id.productEntitlementStartDate);
            _productEntitlementCardNumberTextView = FindViewById<TextView>(Resource.Id.productEntitlementCardNumber);

            _strTransientTicketTextView = FindViewById<TextView>(Resource.Id.strTransientTicket);
            _strProductTextView = FindViewById<TextView>(Resource.Id.strProduct);
            _strBalanceTextView = FindViewById<TextView>(Resource.Id.strBalance);
            _strCardNumberTextView = FindViewById<TextView>(Resource.Id.strCardNumber);
        }
        #endregion UI

        #region Logic
        // ALL the logic for the product lists here
        private List<PopcardProduct> DeserializeProducts()
        {
            // Products come from consecutive extras Product0, Product1 and so on, each an XML
            // string. Reading stops at the first missing or empty one, so with Product0, Product1
            // and Product3 only two products are loaded.
            var products = new List<PopcardProduct>();
            var i = 0; // Count for Intent
            var productString = Intent.GetStringExtra("Product" + i);

            while (!string.IsNullOrEmpty(productString))
            {
                var popcardProduct =
                    SerializationHelper.FromXml<PopcardProduct>(Intent.GetStringExtra("Product" + i));
                products.Add(popcardProduct);
                productString = Intent.GetStringExtra("Product" + ++i);
            }
            return products;
        }
        private void OrderProducts()
        {
            // Sorts descending by entitlement string, so P comes before E, then by type string, so
            // 22 comes before 16, then by date with the newest first. The date key is
            // ValidityStart for type 22, whose details must then be TYP22ProductDetail, and
            // ExpiryDate for other types. A null ValidityStart compares as smallest, so it sorts
            // last within its group.
            _products = _products
                    .OrderByDescending(x => x.PopCardProduct.ProductEntitlement)
                    .ThenByDescending(x => x.PopCardProduct.Typ) // Orders by entitlements and then types
                    .ThenByDescending(x => x.PopCardProduct.Typ == "22"  // Orders by start date or end date depending on type
                                           ? (((TYP22ProductDetail) x.BaristaProduct.ProductDetails).ValidityStart) // If TYP22, get starting date
                                           : x.BaristaProduct.ProductDetails.ExpiryDate).ToList(); // Get expiry date
        }
        private void LoadProduct(int position)
        {
            // Back shows only past the first product, and next is hidden on the last. With a
            // single product both are hidden, because position 0 is also the last index. With
            // three products, position 1 shows both buttons.
            _backButton.Visibility = position >= 1 && _products.Count > 1 ? ViewStates.Visible : ViewStates.Invisible;
            _nextButton.Visibility = (position == (_products.Count - 1)) ? ViewStates.Invisible : ViewStates.Visible;

            var product = _products.ElementAt(position);

            var startDate = string.Empty;
            var expiryDate = string.Empty;
            var productDescription = product.PopCardProduct != null ? product.PopCardProduct.Description : string.Empty;
            var zone = (product.PopCardProduct != null) ? product.PopCardProduct.ZoneImage : string.Empty;
            // A zone value with text goes through SetZoneField; otherwise the blank zone image and
            // the bare zones label are shown.
            if (!string.IsNullOrEmpty(zone)) { SetZoneField(zone); }
            else { _zonesImageView.SetImageResource(Resource.Drawable.blank_zonal); _zonesTextView.SetText(Html.FromHtml(GetString(Resource.String.zones_string)), TextView.BufferType.Normal); }

            // Fresh layout params are built on each load, so Below rules from an earlier product
            // do not carry over.
            var backButtonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            var nextButtonParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            backButtonParams.AddRule(LayoutRules.AlignParentLeft);
            nextButtonParams.AddRule(LayoutRules.AlignParentRight);
            
            // Only the two bank-card types and Season fill dates. Any other type leaves both
            // strings empty, and they are shown as N/A.
            switch (product.BaristaProduct.TYP)
            {
                case (int)TicketType.EMVBankcard:
                case (int)TicketType.TransitBankedEPurse:
                    var typ16 = (TYP16ProductDetail)product.BaristaProduct.ProductDetails;
                    
                    // A null or DateTime.MinValue entitlement expiry is treated as having no date.
                    expiryDate =  typ16.EntitlementExpiryDate.HasValue && typ16.EntitlementExpiryDate != DateTime.MinValue
                        ? typ16.EntitlementExpiryDate.Value.ToString("dd MMMM yyyy") : "N/A";
                    break;
                case (int)TicketType.Season:
                    var typ22 = (TYP22ProductDetail) product.BaristaProduct.ProductDetails;
                    // Season expiry comes from the product itself, while the start comes from the
                    // type 22 details; a null start stays empty.
                    expiryDate = product.BaristaProduct.ExpiryDate.ToString("dd MMMM yyyy");
                    startDate = typ22.ValidityStart?.ToString("dd MMMM yyyy") ?? string.Empty;
                    break;
            }
            // The matching panel is made visible before it is filled below.
            SetVisibilityOnControls(product.PopCardProduct.ProductEntitlement);

            ISpanned status = null;
            // status stays null when there is no location, and every panel that uses it then falls
            // back to the station label alone.
            if (product.Location != null)
            {
                // Three HTML lines for the station, date and time of last use. A missing location
                // description or last-used time shows N/A in its place.
                status = Html.FromHtml(string.Format("{0} {1}<br/> {2} {3}<br /> {4} {5}<br />",
                                                    GetString(Resource.String.station_string),
                                                    product.Location.DatabaseLocationInformation != null
                                                    ? product.Location.DatabaseLocationInformation.LocationDescription : "N/A",
                                                    GetString(Resource.String.date_string),
                                                    product.Location.LastUsed != null ? product.Location.LastUsed.Value.ToString("dd MMMM yyyy") : "N/A",
                                                    GetString(Resource.String.time_string),
                                                    product.Location.LastUsed != null  ? product.Location.LastUsed.Value.ToString("HH:mm") : "N/A"));
            }


            // The entitlement chooses which panel gets text and which card number view the buttons
            // sit below. The cases match the switch in SetVisibilityOnControls.
            switch (product.PopCardProduct.ProductEntitlement)
            {
                case "P":
                    _cardNumberTextView.SetText(_ISRNSpanned,TextView.BufferType.Normal);
                    _transientTicket.SetText(product.Location == null ? Html.FromHtml(GetString(Resource.String.station_string)) : status, TextView.BufferType.Normal);
                    _productDescriptionTextView.SetText(Html.FromHtml(string.Format("{0} {1}", GetString(Resource.String.product_string), productDescription)), TextView.BufferType.Normal);
                    _expiryDateTextView.SetText(Html.FromHtml(string.Format("{0} {1}", GetString(Resource.String.expires_dada_message), (expiryDate == string.Empty ? "N/A" : expiryDate))), TextView.BufferType.Normal);
                    _startDateTextView.SetText(Html.FromHtml(string.Format("{0} {1}", GetString(Resource.String.starts_data_message), (startDate == string.Empty ? "N/A" : startDate))), TextView.BufferType.Normal);
                    backButtonParams.AddRule(LayoutRules.Below, Resource.Id.productViewCardNumber);
                    nextButtonParams.AddRule(LayoutRules.Below, Resource.Id.productViewCardNumber);
                    break;
                case "E":
                    _productEntitlementCardNumberTextView.SetText(_ISRNSpanned, TextView.BufferType.Normal);
                    _productEntitlementTextView.SetText(productDescription, TextView.BufferType.Normal);
                    _productEntitlementExpiryTextView.SetText(Html.FromHtml(string.Format("{0} {1}", GetString(Resource.String.expires_dada_message), (expiryDate == string.Empty ? "N/A" : expiryDate))), TextView.BufferType.Normal);
                    _productEntitlementStartTextView.SetText(Html.FromHtml(string.Format("{0} {1}", GetString(Resource.String.starts_data_message), (startDate == string.Empty ? "N/A" : startDate))), TextView.BufferType.Normal);
                    backButtonParams.AddRule(LayoutRules.Below, Resource.Id.productEntitlementCardNumber);
                    nextButtonParams.AddRule(LayoutRules.Below, Resource.Id.productEntitlementCardNumber);
                    break;
                default:
                    _strTransientTicketTextView.SetText(product.Location == null ? Html.FromHtml(GetString(Resource.String.station_string)) : status, TextView.BufferType.Normal);
                    _strCardNumberTextView.SetText(_ISRNSpanned, TextView.BufferType.Normal);
                    // The balance shows StrValue divided by 100, formatted with two decimals after
                    // a pound sign.
                    _strBalanceTextView.SetText(Html.FromHtml(string.Format("{0} £{1}", GetString(Resource.String.value_string), (product.StrValue / 100).ToString("F2"))), TextView.BufferType.Normal);
                    // In the stored value panel the back button is placed under the card number
                    // only while it is shown; the next button keeps only its right alignment.
                    if (_backButton.Visibility == ViewStates.Visible)
                        backButtonParams.AddRule(LayoutRules.Below, Resource.Id.strCardNumber);
                    break;
            }
            // Assigning the params is what applies the rules built above to the buttons.
            _nextButton.LayoutParameters = nextButtonParams;
            _backButton.LayoutParameters = backButtonParams;
        }
        /// <summary>
        /// Exactly one of the three view groups is made visible, keyed by entitlement P, E or
        /// anything else, including null. Hidden views use Invisible rather than Gone, so they
        /// still take up layout space.
        /// </summary>
        private void SetVisibilityOnControls(string screenType)
        {
            #region Visibility
            switch (screenType)
            {
                case "P":
                    _transientTicket.Visibility = ViewStates.Visible;
                    _cardNumberTextView.Visibility = ViewStates.Visible;
                    _productDescriptionTextView.Visibility = ViewStates.Visible;
                    _zonesImageView.Visibility = ViewStates.Visible;
                    _startDateTextView.Visibility = ViewStates.Visible;
                    _expiryDateTextView.Visibility = ViewStates.Visible;
                    _zonesTextView.Visibility = ViewStates.Visible;

                    _productEntitlementTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementExpiryTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementStartTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementCardNumberTextView.Visibility = ViewStates.Invisible;

                    _strTransientTicketTextView.Visibility = ViewStates.Invisible;
                    _strBalanceTextView.Visibility = ViewStates.Invisible;
                    _strCardNumberTextView.Visibility = ViewStates.Invisible;
                    _strProductTextView.Visibility = ViewStates.Invisible;
                    break;
                case "E":
                    _transientTicket.Visibility = ViewStates.Invisible;
                    _cardNumberTextView.Visibility = ViewStates.Invisible;
                    _productDescriptionTextView.Visibility = ViewStates.Invisible;
                    _zonesImageView.Visibility = ViewStates.Invisible;
                    _startDateTextView.Visibility = ViewStates.Invisible;
                    _expiryDateTextView.Visibility = ViewStates.Invisible;
                    _zonesTextView.Visibility = ViewStates.Invisible;

                    _productEntitlementTextView.Visibility = ViewStates.Visible;
                    _productEntitlementExpiryTextView.Visibility = ViewStates.Visible;
                    _productEntitlementStartTextView.Visibility = ViewStates.Visible;
                    _productEntitlementCardNumberTextView.Visibility = ViewStates.Visible;

                    _strTransientTicketTextView.Visibility = ViewStates.Invisible;
                    _strBalanceTextView.Visibility = ViewStates.Invisible;
                    _strCardNumberTextView.Visibility = ViewStates.Invisible;
                    _strProductTextView.Visibility = ViewStates.Invisible;
                    break;
                default:
                    _transientTicket.Visibility = ViewStates.Invisible;
                    _cardNumberTextView.Visibility = ViewStates.Invisible;
                    _productDescriptionTextView.Visibility = ViewStates.Invisible;
                    _zonesImageView.Visibility = ViewStates.Invisible;
                    _startDateTextView.Visibility = ViewStates.Invisible;
                    _expiryDateTextView.Visibility = ViewStates.Invisible;
                    _zonesTextView.Visibility = ViewStates.Invisible;

                    _productEntitlementTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementExpiryTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementStartTextView.Visibility = ViewStates.Invisible;
                    _productEntitlementCardNumberTextView.Visibility = ViewStates.Invisible;

                    _strTransientTicketTextView.Visibility = ViewStates.Visible;
                    _strBalanceTextView.Visibility = ViewStates.Visible;
                    _strCardNumberTextView.Visibility = ViewStates.Visible;
                    _strProductTextView.Visibility = ViewStates.Visible;
                    break;
            }
            #endregion
        }
        /// <summary>
        /// nameof(zone) is the literal "zone", so a value starting with it, such as zone1, is used
        /// as the name of a drawable. Any other value is appended to the zones label, and the blank
        /// zone image is shown. GetIdentifier returns 0 when no drawable has the given name.
        /// </summary>
        private void SetZoneField(string zone)
        {
            _zonesTextView.SetText(Html.FromHtml(GetString(Resource.String.zones_string)), TextView.BufferType.Normal);
            int id;
            if (zone.StartsWith(nameof(zone))) // It's a name e.g. zone 1, 2, 3
                id = Resources.GetIdentifier(zone,"drawable", PackageName);
            else
            {
                _zonesTextView.Append(zone);
                id = Resources.GetIdentifier( "blank_zonal","drawable", PackageName);
            }
            _zonesImageView.SetImageResource(id);
        }
        #endregion
        #region EventsAndUIBinding
       
        /// <summary>
        /// Moves the shared index forward and redraws. Keeping the index in range depends on
        /// LoadProduct hiding the next button on the last product.
        /// </summary>
        public void NextButtonClick()
        {
            LoadProduct(++_position);
        }
        /// <summary>
        /// Moves the index back and redraws; the back button is hidden at index 0, so the index
        /// does not go below it.
        /// </summary>
        public void BackButtonClick()
        {
            LoadProduct(--_position);
        }
        #endregion
    }
}
