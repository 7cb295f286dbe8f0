// Stand-in for SimpleJSON's node as shipped with QuickSDK (quicksdk.SimpleJSON.JSONNode): a parsed
// JSON value (object, array, string, number, boolean or null) read through indexers. JSON.Parse
// (src/quicksdk/SimpleJSON/JSON.cs) hands its text to JSONNode.Parse.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace quicksdk.SimpleJSON
{
    /// <summary>
    /// Parse reads strict JSON in one pass with a cursor, building object, array and leaf nodes,
    /// and throws FormatException with the offset of the first fault. SimpleJSON's own parser is
    /// lenient and accepts single-quoted strings and unquoted words. This parser refuses anything
    /// outside plain JSON, including any text after the value.
    /// </summary>
    public enum JSONNodeType
    {
        Array,
        Object,
        String,
        Number,
        Boolean,
        NullValue
    }

    public partial class JSONNode
    {
        private readonly List<JSONNode> items;
        private readonly List<string> keys;
        private readonly Dictionary<string, JSONNode> fields;
        private readonly string text;

        private JSONNode(JSONNodeType tag, string text)
        {
            Tag = tag;
            this.text = text;
            if (tag == JSONNodeType.Array) items = new List<JSONNode>();
            if (tag == JSONNodeType.Object)
            {
                keys = new List<string>();
                fields = new Dictionary<string, JSONNode>();
            }
        }

        public JSONNodeType Tag { get; private set; }

        public bool IsNull { get { return Tag == JSONNodeType.NullValue; } }

        /// <summary>The text of a string, the digits of a number, "true" or "false"; null for a null, an array or an object.</summary>
        public string Value { get { return text; } }

        /// <summary>The number of elements of an array or fields of an object; 0 for other values.</summary>
        public int Count
        {
            get
            {
                if (items != null) return items.Count;
                return keys != null ? keys.Count : 0;
            }
        }

        /// <summary>An object's field names, in the order of the text.</summary>
        public IEnumerable<string> Keys { get { return keys ?? new List<string>(); } }

        /// <summary>An array's element; a null node when there is none.</summary>
        public JSONNode this[int index]
        {
            get
            {
                if (items != null && index >= 0 && index < items.Count) return items[index];
                return new JSONNode(JSONNodeType.NullValue, null);
            }
        }

        /// <summary>An object's field; a null node when there is none.</summary>
        public JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                if (fields != null && fields.TryGetValue(key, out node)) return node;
                return new JSONNode(JSONNodeType.NullValue, null);
            }
        }

        /// <summary>
        /// Throws where SimpleJSON would often accept the text: for a single-quoted string, an
        /// unquoted word, or a second value after the first.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            var parser = new Parser(aJSON);
            JSONNode node = parser.ReadValue();
            parser.SkipSpace();
            if (!parser.AtEnd) throw parser.Error("unexpected text after the value");
            return node;
        }

        /// <summary>A string as JSON text, with quotes and escapes.</summary>
        internal static string Quote(string s)
        {
            if (s == null) return "null";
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
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }

        private sealed class Parser
        {
            private readonly string s;
            private int pos;

            internal Parser(string s) { this.s = s ?? string.Empty; }

            internal bool AtEnd { get { return pos >= s.Length; } }

            internal FormatException Error(string what)
            {
                return new FormatException("JSON parse error at " + pos + ": " + what);
            }

            internal void SkipSpace()
            {
                while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
            }

            internal JSONNode ReadValue()
            {
                SkipSpace();
                if (AtEnd) throw Error("a value was expected");
                char c = s[pos];
                if (c == '{') return ReadObject();
                if (c == '[') return ReadArray();
                if (c == '"') return new JSONNode(JSONNodeType.String, ReadString());
                if (c == '-' || char.IsDigit(c)) return ReadNumber();
                if (Word("true")) return new JSONNode(JSONNodeType.Boolean, "true");
                if (Word("false")) return new JSONNode(JSONNodeType.Boolean, "false");
                if (Word("null")) return new JSONNode(JSONNodeType.NullValue, null);
                throw Error("unexpected '" + c + "'");
            }

            private bool Word(string w)
            {
                if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0) return false;
                pos += w.Length;
                return true;
            }

            private void Expect(char c)
            {
                SkipSpace();
                if (AtEnd || s[pos] != c) throw Error("'" + c + "' was expected");
                pos++;
            }

            private bool Next(char c)
            {
                SkipSpace();
                if (AtEnd || s[pos] != c) return false;
                pos++;
                return true;
            }

            private JSONNode ReadObject()
            {
                var node = new JSONNode(JSONNodeType.Object, null);
                Expect('{');
                if (Next('}')) return node;
                do
                {
                    SkipSpace();
                    if (AtEnd || s[pos] != '"') throw Error("a field name was expected");
                    string key = ReadString();
                    Expect(':');
                    JSONNode value = ReadValue();
                    if (!node.fields.ContainsKey(key)) node.keys.Add(key);
                    node.fields[key] = value;
                }
                while (Next(','));
                Expect('}');
                return node;
            }

            private JSONNode ReadArray()
            {
                var node = new JSONNode(JSONNodeType.Array, null);
                Expect('[');
                if (Next(']')) return node;
                do
                {
                    node.items.Add(ReadValue());
                }
                while (Next(','));
                Expect(']');
                return node;
            }

            private string ReadString()
            {
                pos++;
                var sb = new StringBuilder();
                while (true)
                {
                    if (AtEnd) throw Error("unterminated string");
                    char c = s[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\')
                    {
                        sb.Append(c);
                        continue;
                    }
                    if (AtEnd) throw Error("unterminated escape");
                    char e = s[pos++];
                    switch (e)
                    {
                        case '"': sb.Append('"'); break;
                        case '\\': sb.Append('\\'); break;
                        case '/': sb.Append('/'); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            int code;
                            if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
                            {
                                throw Error("bad \\u escape");
                            }
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default:
                            throw Error("bad escape '\\" + e + "'");
                    }
                }
            }

            private JSONNode ReadNumber()
            {
                int start = pos;
                if (s[pos] == '-') pos++;
                while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.' || s[pos] == 'e' || s[pos] == 'E' || s[pos] == '+' || s[pos] == '-'))
                {
                    pos++;
                }
                string number = s.Substring(start, pos - start);
                double unused;
                if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out unused))
                {
                    throw Error("bad number '" + number + "'");
                }
                return new JSONNode(JSONNodeType.Number, number);
            }
        }
    }
}
