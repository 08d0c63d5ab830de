// Stand-in for JSONObject, the JSON reader/writer with which DataBaseParser reads the
// Brodmann-area database and Legend reads wiki answers and builds objects. Only the members the
// scripts call are here. It parses and prints JSON for real.
// Strings and keys are held as they are written between the quotes, escapes left in: the
// scripts rely on that, replacing the two characters \n themselves and stripping backslashes
// from \u2018-style codes. (That is why the parsing is done here and not handed to a JSON
// package, which would undo the escapes.) Printing puts them back between quotes unchanged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type;
    /// <summary>The values of an OBJECT (matching keys) or the items of an ARRAY.</summary>
    public List<JSONObject> list;
    public List<string> keys;
    public string str;
    public double n;
    public bool b;

    public JSONObject(Type t)
    {
        type = t;
        if (t == Type.OBJECT || t == Type.ARRAY) list = new List<JSONObject>();
        if (t == Type.OBJECT) keys = new List<string>();
    }

    /// <summary>Parses JSON text; malformed text throws a FormatException.</summary>
    public JSONObject(string json) : this(json, -1, false, true) { }

    /// <summary>
    /// The scripts pass (-2, false, false): no depth limit, not strict. Parsing here is always
    /// complete, so the depth and strictness arguments are accepted and not used.
    /// </summary>
    public JSONObject(string json, int maxDepth, bool storeExcessLevels, bool strict)
    {
        var p = new Parser(json ?? "");
        JSONObject root = p.Value();
        p.SkipSpace();
        if (p.i < p.s.Length) throw p.Error("end of text");
        CopyFrom(root);
    }

    void CopyFrom(JSONObject o)
    {
        type = o.type; list = o.list; keys = o.keys; str = o.str; n = o.n; b = o.b;
    }

    /// <summary>The value of the first field with this key, or null.</summary>
    public JSONObject this[string key]
    {
        get
        {
            int k = keys == null ? -1 : keys.IndexOf(key);
            return k < 0 ? null : list[k];
        }
    }

    /// <summary>Adds a number field; a NULL object becomes an OBJECT first.</summary>
    public void AddField(string name, float value)
    {
        if (type != Type.OBJECT) { type = Type.OBJECT; list = new List<JSONObject>(); keys = new List<string>(); }
        keys.Add(name);
        list.Add(new JSONObject(Type.NUMBER) { n = value });
    }

    /// <summary>Appends an item. A value that is not an ARRAY becomes an empty ARRAY first.</summary>
    public void Add(JSONObject item)
    {
        if (type != Type.ARRAY) { type = Type.ARRAY; list = new List<JSONObject>(); keys = null; }
        list.Add(item);
    }

    public override string ToString()
    {
        var sb = new StringBuilder();
        Print(sb);
        return sb.ToString();
    }

    void Print(StringBuilder sb)
    {
        switch (type)
        {
            case Type.STRING: sb.Append('"').Append(str).Append('"'); break;
            case Type.NUMBER: sb.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
            case Type.BOOL: sb.Append(b ? "true" : "false"); break;
            case Type.NULL: sb.Append("null"); break;
            case Type.ARRAY:
            case Type.OBJECT:
                sb.Append(type == Type.OBJECT ? '{' : '[');
                for (int k = 0; k < list.Count; k++)
                {
                    if (k > 0) sb.Append(',');
                    if (type == Type.OBJECT) sb.Append('"').Append(keys[k]).Append("\":");
                    list[k].Print(sb);
                }
                sb.Append(type == Type.OBJECT ? '}' : ']');
                break;
        }
    }

    class Parser
    {
        public readonly string s;
        public int i;
        public Parser(string s) { this.s = s; }

        public FormatException Error(string expected) =>
            new FormatException("JSON: expected " + expected + " at character " + i);

        public void SkipSpace() { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }

        public JSONObject Value()
        {
            SkipSpace();
            if (i >= s.Length) throw Error("a value");
            char c = s[i];
            if (c == '{') return Composite(Type.OBJECT, '}');
            if (c == '[') return Composite(Type.ARRAY, ']');
            if (c == '"') return new JSONObject(Type.STRING) { str = RawString() };
            if (Word("true")) return new JSONObject(Type.BOOL) { b = true };
            if (Word("false")) return new JSONObject(Type.BOOL) { b = false };
            if (Word("null")) return new JSONObject(Type.NULL);
            int start = i;
            while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
            if (!double.TryParse(s.Substring(start, i - start), NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
            {
                i = start;
                throw Error("a value");
            }
            return new JSONObject(Type.NUMBER) { n = d };
        }

        JSONObject Composite(Type t, char close)
        {
            var o = new JSONObject(t);
            i++;
            SkipSpace();
            if (i < s.Length && s[i] == close) { i++; return o; }
            while (true)
            {
                if (t == Type.OBJECT)
                {
                    SkipSpace();
                    if (i >= s.Length || s[i] != '"') throw Error("a key");
                    o.keys.Add(RawString());
                    SkipSpace();
                    if (i >= s.Length || s[i] != ':') throw Error("':'");
                    i++;
                }
                o.list.Add(Value());
                SkipSpace();
                if (i < s.Length && s[i] == ',') { i++; continue; }
                if (i < s.Length && s[i] == close) { i++; return o; }
                throw Error("',' or '" + close + "'");
            }
        }

        /// <summary>The text between the quotes, escapes kept as written.</summary>
        string RawString()
        {
            int start = ++i;
            while (i < s.Length && s[i] != '"') i += s[i] == '\\' ? 2 : 1;
            if (i >= s.Length) throw Error("closing '\"'");
            return s.Substring(start, i++ - start);
        }

        bool Word(string w)
        {
            if (string.CompareOrdinal(s, i, w, 0, w.Length) != 0) return false;
            i += w.Length;
            return true;
        }
    }
}
