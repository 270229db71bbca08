// Stand-in for the Android host (not Android's code).
namespace Android.OS
{
    public class Vibrator
    {
        internal Vibrator()
        {
        }

        public void Vibrate(long milliseconds)
        {
        }
    }
}
