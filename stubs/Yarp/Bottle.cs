// A stand-in for YARP's C# binding: only the members that the scripts call.
// Bottle and Value: a list of numbers and strings with YARP's text form, `1 2.5 "two words"`.
// The types live in the global namespace, as the scripts find them (several use Bottle with no
// using at all); global types also win over UnityEngine.Network for the name Network.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>One element of a Bottle: an int, a double, a string, or nothing (past the end).</summary>
public class Value
{
    private enum Kind { Null, Int, Double, String }

    private readonly Kind kind;
    private readonly int i;
    private readonly double d;
    private readonly string s;

    private Value(Kind kind, int i, double d, string s)
    {
        this.kind = kind;
        this.i = i;
        this.d = d;
        this.s = s;
    }

    internal static readonly Value Null = new Value(Kind.Null, 0, 0, null);
    internal static Value FromInt(int x) { return new Value(Kind.Int, x, x, null); }
    internal static Value FromDouble(double x) { return new Value(Kind.Double, (int)x, x, null); }
    internal static Value FromString(string x) { return new Value(Kind.String, 0, 0, x ?? ""); }

    /// <summary>The number, truncated for a double; 0 for a string or nothing.</summary>
    public int asInt() { return i; }

    /// <summary>The number; 0 for a string or nothing.</summary>
    public double asDouble() { return d; }

    /// <summary>The string; "" for a number or nothing.</summary>
    public string asString() { return kind == Kind.String ? s : ""; }

    /// <summary>The value's text, a string unquoted: get(0).toString() of `"two words" 1` is `two words`.</summary>
    public string toString()
    {
        switch (kind)
        {
            case Kind.Int: return i.ToString(CultureInfo.InvariantCulture);
            case Kind.Double: return FormatDouble(d);
            case Kind.String: return s;
            default: return "";
        }
    }

    public override string ToString() { return toString(); }

    /// <summary>The value as it stands in a bottle's text: strings quoted when they would not read back as one word.</summary>
    internal string ToText()
    {
        if (kind != Kind.String) return toString();
        if (s.Length > 0 && !NeedsQuotes(s)) return s;
        var sb = new StringBuilder("\"");
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default: sb.Append(c); break;
            }
        }
        return sb.Append('"').ToString();
    }

    private static bool NeedsQuotes(string x)
    {
        foreach (char c in x)
            if (char.IsWhiteSpace(c) || c == '"' || c == '\\') return true;
        return Parse(x).kind != Kind.String; // "12" kept as a string must not read back as a number
    }

    private static string FormatDouble(double x)
    {
        string t = x.ToString("R", CultureInfo.InvariantCulture);
        if (double.IsNaN(x) || double.IsInfinity(x)) return t;
        return t.IndexOf('.') >= 0 || t.IndexOf('E') >= 0 ? t : t + ".0";
    }

    /// <summary>An unquoted word of text: an int, else a double, else a string.</summary>
    internal static Value Parse(string word)
    {
        int n;
        if (int.TryParse(word, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out n))
            return FromInt(n);
        double x;
        if (word.Length > 0 && (char.IsDigit(word[0]) || word[0] == '-' || word[0] == '+' || word[0] == '.')
            && double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out x))
            return FromDouble(x);
        return FromString(word);
    }
}

/// <summary>A list of values, written and read as one line of text.</summary>
public class Bottle
{
    private readonly List<Value> items = new List<Value>();

    public Bottle() { }

    /// <summary>Reads YARP text: `1 2.5 "two words"` holds an int, a double and a string.</summary>
    public Bottle(string text) { fromString(text); }

    public void clear() { items.Clear(); }
    public int size() { return items.Count; }
    public void addInt(int x) { items.Add(Value.FromInt(x)); }
    public void addDouble(double x) { items.Add(Value.FromDouble(x)); }
    public void addString(string x) { items.Add(Value.FromString(x)); }

    /// <summary>The value at index; past the end, a null value whose asInt/asDouble are 0 (no exception).</summary>
    public Value get(int index)
    {
        return index >= 0 && index < items.Count ? items[index] : Value.Null;
    }

    public string toString()
    {
        var sb = new StringBuilder();
        foreach (Value v in items)
        {
            if (sb.Length > 0) sb.Append(' ');
            sb.Append(v.ToText());
        }
        return sb.ToString();
    }

    public override string ToString() { return toString(); }

    /// <summary>Replaces the content with the values read from text.</summary>
    public void fromString(string text)
    {
        items.Clear();
        if (text == null) return;
        int p = 0;
        while (true)
        {
            while (p < text.Length && char.IsWhiteSpace(text[p])) p++;
            if (p >= text.Length) return;
            if (text[p] == '"')
            {
                var sb = new StringBuilder();
                p++;
                while (p < text.Length && text[p] != '"')
                {
                    char c = text[p++];
                    if (c == '\\' && p < text.Length)
                    {
                        char e = text[p++];
                        c = e == 'n' ? '\n' : e == 'r' ? '\r' : e == 't' ? '\t' : e;
                    }
                    sb.Append(c);
                }
                p++; // the closing quote, if any
                items.Add(Value.FromString(sb.ToString()));
            }
            else
            {
                int start = p;
                while (p < text.Length && !char.IsWhiteSpace(text[p])) p++;
                items.Add(Value.Parse(text.Substring(start, p - start)));
            }
        }
    }
}
