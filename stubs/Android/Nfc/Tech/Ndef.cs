// Stand-in for the Android host (not Android's code).
namespace Android.Nfc.Tech
{
    /// <summary>Only named by CardAndroid's unused field.</summary>
    public sealed class Ndef
    {
        private Ndef()
        {
        }
    }
}
