// Stand-in for UnityEngine.UI.Text_Extend, a Text component that adds underlines and clickable
// links to Unity's text, used by DataBaseParser's Brodmann-area panel. Only the members the
// scripts call are here. Setting OriginText takes markup such as
// "[url=https://...][u]12345[/u][/url]" and sets the shown `text` to what a reader sees
// ("12345"); the underlined and linked stretches of `text` are kept as TextSegmentFlag ranges
// (TextSegmentFlag.cs, from the first commit, belongs to Text_Extend and is compiled in here).
// Unity's own rich-text tags (<b>, <size=..>, <color=..>) are left in `text`, as Text shows them.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
    public class Text_Extend : Text
    {
        static readonly Regex tag = new Regex(@"\[url=([^\]]*)\]|\[/url\]|\[u\]|\[/u\]");

        string origin = "";

        /// <summary>Underlined ranges of `text`: start inclusive, end exclusive.</summary>
        public List<TextSegmentFlag> underlines { get; } = new List<TextSegmentFlag>();
        /// <summary>Linked ranges of `text` with their addresses.</summary>
        public List<KeyValuePair<string, TextSegmentFlag>> links { get; } = new List<KeyValuePair<string, TextSegmentFlag>>();

        public string OriginText
        {
            get => origin;
            set
            {
                origin = value ?? "";
                underlines.Clear();
                links.Clear();
                var shown = new StringBuilder();
                var openUrls = new Stack<KeyValuePair<string, int>>();
                var openUnderlines = new Stack<int>();
                int last = 0;
                foreach (Match m in tag.Matches(origin))
                {
                    shown.Append(origin, last, m.Index - last);
                    last = m.Index + m.Length;
                    if (m.Groups[1].Success) openUrls.Push(new KeyValuePair<string, int>(m.Groups[1].Value, shown.Length));
                    else if (m.Value == "[u]") openUnderlines.Push(shown.Length);
                    else if (m.Value == "[/u]" && openUnderlines.Count > 0)
                        underlines.Add(new TextSegmentFlag { start = openUnderlines.Pop(), end = shown.Length });
                    else if (m.Value == "[/url]" && openUrls.Count > 0)
                    {
                        KeyValuePair<string, int> open = openUrls.Pop();
                        links.Add(new KeyValuePair<string, TextSegmentFlag>(open.Key, new TextSegmentFlag { start = open.Value, end = shown.Length }));
                    }
                }
                shown.Append(origin, last, origin.Length - last);
                text = shown.ToString();
            }
        }
    }
}
