// Stand-in for the Android host (not Android's code).
namespace Android.Graphics
{
    /// <summary>Colour is not shown by the host's text screen.</summary>
    public struct Color
    {
        public Color(int r, int g, int b)
        {
        }
    }
}
