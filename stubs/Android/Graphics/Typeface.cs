// Stand-in for the Android host (not Android's code).
using System.IO;
using Android.Content.Res;

namespace Android.Graphics
{
    public class Typeface
    {
        private Typeface()
        {
        }

        /// <summary>Throws when the font file is not in the app's Assets/ folder, as Android does.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            try
            {
                using (mgr.Open(path))
                    return new Typeface();
            }
            catch (IOException e)
            {
                throw new FileNotFoundException("Font asset not found " + path, path, e);
            }
        }
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }
}
