namespace Selleno.Android.Xamarin.PopcardChecker.Constants
{
    public class UIMessages
    {
        /// <summary>
        /// Shown when the card is read but nothing passes the product filters.
        /// </summary>
        public const string NoProducts = "Your card was read successfully." +
                                         "\n\nThere are no valid Metro tickets on your card.";

        public const string PresentCard = "Touch your Pop card with your NFC enabled phone.";

        public const string UnrecognisedCard = "The Pop card checker does not recognise your card.\n" +
                                               "Please try again.";
    }
}
