// Stand-in for the Android host (not Android's code).
namespace Android.Content
{
    /// <summary>Accepted and not checked: the host delivers only tag intents.</summary>
    public class IntentFilter
    {
        public IntentFilter(string action)
        {
        }
    }
}
