// Stand-in for the Android host (not Android's code).
using Android.App;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    /// <summary>
    /// Base of Application and Activity. Resources and strings come from the Resource class of the
    /// assembly the concrete context is declared in.
    /// </summary>
    public abstract class Context
    {
        public const string VibratorService = "vibrator";

        /// <summary>The host that created this context.</summary>
        internal ActivityThread Host { get; set; }

        internal ResourceTable Table => ResourceTable.For(GetType().Assembly);

        public Resources Resources => new Resources(Table);

        public AssetManager Assets => new AssetManager();

        public string PackageName => Table.PackageName;

        public string GetString(int resId) => Table.GetString(resId);

        public object GetSystemService(string name) => name == VibratorService ? new Vibrator() : null;

        public void StartActivity(Intent intent) => Host.StartActivity(intent);
    }
}
