/*
 * Two Vdf node kinds: a string leaf that holds a key and value, and an array that holds child
 * nodes in insertion order. Write turns the tree into text recursively. Keys and values are passed
 * through ToVdfValue and quoted, and every line ends in CRLF. An array writes its key and braces
 * at its own indent and its children one level deeper.
 */
using System.Collections.Generic;
using System.Text;

namespace ServiceConfig.Model
{
    public class VdfString : Vdf
    {
        public string Value;

        public VdfString() : this("", "")
        {
        }

        public VdfString(string key, string value) : base(key)
        {
            Value = value;
        }

        public override string ValueAsString()
        {
            return Value;
        }

        public override void Write(StringBuilder builder, int indent)
        {
            Indent(builder, indent);
            // Key "name" with value "x" is written as "name", a tab, then "x", each in quotes.
            builder.AppendFormat("\"{0}\"\t\"{1}\"\r\n", ToVdfValue(Key), ToVdfValue(Value));
        }
    }

    public class VdfArray : Vdf
    {
        public List<Vdf> Values;

        public VdfArray() : this("")
        {
        }

        public VdfArray(string key) : base(key)
        {
            Values = new List<Vdf>();
        }

        public void Add(Vdf child)
        {
            Values.Add(child);
        }

        public override int ChildCount()
        {
            if (Values == null)
            {
                return 0;
            }
            return Values.Count;
        }

        public override Vdf ChildAt(int index)
        {
            if (Values == null)
            {
                return null;
            }
            return Values[index];
        }

        public override void Write(StringBuilder builder, int indent)
        {
            Indent(builder, indent);
            builder.AppendFormat("\"{0}\"\r\n", ToVdfValue(Key));
            Indent(builder, indent);
            builder.Append("{\r\n");
            // A null Values list is written as an empty pair of braces, just as ChildCount reports
            // 0 for it.
            foreach (Vdf child in Values ?? new List<Vdf>())
            {
                child.Write(builder, indent + 1);
            }
            Indent(builder, indent);
            builder.Append("}\r\n");
        }
    }
}
