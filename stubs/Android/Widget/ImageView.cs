// Stand-in for the Android host (not Android's code).
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        internal ImageView()
        {
        }

        /// <summary>The Resource.Drawable id shown; 0 for none.</summary>
        internal int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }
}
