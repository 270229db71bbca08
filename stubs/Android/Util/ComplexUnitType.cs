// Stand-in for the Android host (not Android's code).
namespace Android.Util
{
    public enum ComplexUnitType
    {
        Sp = 2,
    }
}
