// Stand-in for the Android host (not Android's code).
namespace Android.Widget
{
    public class Button : TextView
    {
        internal Button()
        {
        }
    }
}
