// Stand-in for the Android host (not Android's code).
using Android.Views;

namespace Android.Widget
{
    public class RelativeLayout : ViewGroup
    {
        internal RelativeLayout()
        {
        }

        /// <summary>Rules are accepted and not kept: positions are not shown by the host's text screen.</summary>
        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public void AddRule(LayoutRules verb)
            {
            }

            public void AddRule(LayoutRules verb, int subject)
            {
            }
        }
    }

    public enum LayoutRules
    {
        Below = 3,
        AlignParentLeft = 9,
        AlignParentRight = 11,
    }
}
