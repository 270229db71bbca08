// Stand-in for the Android host (not Android's code).
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    /// <summary>Holds its text as plain text: spanned text (Html.FromHtml) is kept without markup.</summary>
    public class TextView : View
    {
        internal TextView()
        {
        }

        public string Text { get; set; } = "";

        public ISpanned TextFormatted
        {
            get => new SpannableString(Text);
            set => Text = value?.ToString() ?? "";
        }

        public void SetText(string text, BufferType type) => Text = text ?? "";

        public void SetText(ISpanned text, BufferType type) => TextFormatted = text;

        public void Append(string text) => Text += text;

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public void SetTypeface(Typeface typeface, TypefaceStyle style)
        {
        }

        public enum BufferType
        {
            Normal,
        }
    }
}
