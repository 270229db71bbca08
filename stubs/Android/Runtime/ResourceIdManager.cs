// Stand-in for the Android host (not Android's code).
namespace Android.Runtime
{
    /// <summary>Called by Resource.Designer.cs; the ids there are final, so there is nothing to do.</summary>
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
