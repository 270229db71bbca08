// Stand-in for the Android host (not Android's code).
namespace Android.Text
{
    /// <summary>Plain text; spans are accepted and not kept (the host shows plain text).</summary>
    public class SpannableString : ISpanned
    {
        private readonly string _text;

        public SpannableString(string source)
        {
            _text = source ?? "";
        }

        public void SetSpan(object what, int start, int end, SpanTypes flags)
        {
        }

        public override string ToString() => _text;
    }

    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
    }
}
