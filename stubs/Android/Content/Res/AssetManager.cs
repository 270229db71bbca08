// Stand-in for the Android host (not Android's code).
using System;
using System.IO;

namespace Android.Content.Res
{
    /// <summary>The app's Assets/ folder, copied beside the program.</summary>
    public sealed class AssetManager
    {
        internal AssetManager()
        {
        }

        public Stream Open(string fileName) => File.OpenRead(Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }
}
