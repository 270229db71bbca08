// Stand-in for the Android host (not Android's code).
namespace Android.Views
{
    public class ViewGroup : View
    {
        internal ViewGroup()
        {
        }

        /// <summary>Positions are not shown by the host's text screen.</summary>
        public class LayoutParams
        {
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
            }
        }
    }
}
