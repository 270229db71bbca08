// Stand-in for the Android host (not Android's code).
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public static class Html
    {
        /// <summary>
        /// Plain text of the markup: tags dropped, &lt;br&gt; as a newline, entities decoded, runs of
        /// white space as one space and none at the start of a line.
        /// </summary>
        public static ISpanned FromHtml(string source)
        {
            var text = new StringBuilder();
            foreach (Match part in Regex.Matches(source ?? "", "<[^>]*>|[^<]+"))
            {
                if (part.Value.StartsWith("<"))
                {
                    if (Regex.IsMatch(part.Value, @"^<br\s*/?>$", RegexOptions.IgnoreCase))
                        text.Append('\n');
                    continue;
                }
                foreach (var c in WebUtility.HtmlDecode(part.Value))
                {
                    if (c != ' ' && c != '\n' && c != '\r' && c != '\t')
                        text.Append(c);
                    else if (text.Length > 0 && text[text.Length - 1] != ' ' && text[text.Length - 1] != '\n')
                        text.Append(' ');
                }
            }
            return new SpannableString(text.ToString());
        }
    }
}
