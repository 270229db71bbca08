// Stand-in for the Android host (not Android's code).
using System.IO;

namespace Android.Nfc
{
    public class TagLostException : IOException
    {
        public TagLostException() : base("Tag was lost.")
        {
        }
    }
}
