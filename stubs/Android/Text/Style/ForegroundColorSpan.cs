// Stand-in for the Android host (not Android's code).
using Android.Graphics;

namespace Android.Text.Style
{
    /// <summary>Colour is not shown by the host's text screen.</summary>
    public class ForegroundColorSpan
    {
        public ForegroundColorSpan(Color color)
        {
        }
    }
}
