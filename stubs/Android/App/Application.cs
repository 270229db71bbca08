// Stand-in for the Android host (not Android's code).
using Android.Content;

namespace Android.App
{
    /// <summary>The app's process-wide context; the host creates it first and calls OnCreate.</summary>
    public class Application : Context
    {
        public virtual void OnCreate()
        {
        }
    }
}
