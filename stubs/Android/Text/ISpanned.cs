// Stand-in for the Android host (not Android's code).
namespace Android.Text
{
    /// <summary>Text with markup; ToString() gives the plain text.</summary>
    public interface ISpanned
    {
    }
}
