// Stand-in for the SimpleJSON library, which no registry here serves: a small JSON reader with the
// members that dataManager calls. It reads objects, arrays, quoted strings and bare values (numbers
// in invariant culture, and the True/False that C# writes for a bool), all kept as their text.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            int at = 0;
            return JSONNode.Read(text, ref at);
        }
    }

    public class JSONNode
    {
        Dictionary<string, JSONNode> fields;
        List<JSONNode> items;
        string value = "";

        // A missing key or index reads as an empty node.
        public JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return fields != null && fields.TryGetValue(key, out node) ? node : new JSONNode();
            }
        }

        public JSONNode this[int index]
        {
            get { return items != null && index >= 0 && index < items.Count ? items[index] : new JSONNode(); }
        }

        public string Value
        {
            get { return value; }
        }

        public int AsInt
        {
            get
            {
                int n;
                return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out n) ? n : 0;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        /// <summary>
        /// A value that bool.TryParse rejects, such as "1", reads false in this stub, unlike
        /// SimpleJSON, whose AsBool then gives true for any non-empty value.
        /// </summary>
        public bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(value, out b) && b;
            }
        }

        internal static JSONNode Read(string s, ref int at)
        {
            JSONNode node = new JSONNode();
            SkipSpace(s, ref at);
            if (s[at] == '{')
            {
                node.fields = new Dictionary<string, JSONNode>();
                for (at++; Next(s, ref at, '}');)
                {
                    string key = ReadString(s, ref at);
                    SkipSpace(s, ref at);
                    Expect(s, ref at, ':');
                    node.fields[key] = Read(s, ref at);
                }
            }
            else if (s[at] == '[')
            {
                node.items = new List<JSONNode>();
                for (at++; Next(s, ref at, ']');)
                    node.items.Add(Read(s, ref at));
            }
            else if (s[at] == '"')
            {
                node.value = ReadString(s, ref at);
            }
            else
            {
                int start = at;
                while (at < s.Length && ",]} \t\r\n".IndexOf(s[at]) < 0)
                    at++;
                node.value = s.Substring(start, at - start);
            }
            return node;
        }

        // Moves past a separating comma; false once the closing mark is passed.
        static bool Next(string s, ref int at, char close)
        {
            SkipSpace(s, ref at);
            if (s[at] == ',')
                at++;
            SkipSpace(s, ref at);
            if (s[at] != close)
                return true;
            at++;
            return false;
        }

        static string ReadString(string s, ref int at)
        {
            Expect(s, ref at, '"');
            StringBuilder text = new StringBuilder();
            for (; s[at] != '"'; at++)
            {
                if (s[at] != '\\')
                {
                    text.Append(s[at]);
                    continue;
                }
                char c = s[++at];
                if (c == 'u')
                {
                    text.Append((char)int.Parse(s.Substring(at + 1, 4), NumberStyles.HexNumber));
                    at += 4;
                }
                else
                {
                    text.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c == 'r' ? '\r' : c == 'b' ? '\b' : c == 'f' ? '\f' : c);
                }
            }
            at++;
            return text.ToString();
        }

        static void Expect(string s, ref int at, char c)
        {
            if (s[at] != c)
                throw new System.FormatException("JSON: '" + c + "' expected at " + at);
            at++;
        }

        static void SkipSpace(string s, ref int at)
        {
            while (at < s.Length && char.IsWhiteSpace(s[at]))
                at++;
        }
    }
}
