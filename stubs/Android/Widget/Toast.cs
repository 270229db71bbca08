// Stand-in for the Android host (not Android's code).
using Android.Content;

namespace Android.Widget
{
    /// <summary>Show() hands the text to the host, which lists it under the screen.</summary>
    public class Toast
    {
        private readonly Context _context;
        private readonly string _text;

        private Toast(Context context, string text)
        {
            _context = context;
            _text = text;
        }

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context, context.GetString(resId));

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text);

        public void Show() => _context.Host.ShowToast(_text);
    }

    public enum ToastLength
    {
        Short = 0,
    }
}
