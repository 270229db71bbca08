// Stand-in for the Android host (not Android's code).
namespace Android.OS
{
    /// <summary>Saved instance state; the host always passes null.</summary>
    public sealed class Bundle
    {
    }
}
