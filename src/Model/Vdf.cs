using System.Collections.Generic;
using System.Text;

namespace ServiceConfig.Model
{
	/// <summary>
	/// A node of a Valve data file (VDF), as Steam's localization files are written: a quoted key
	/// followed by either a quoted value (VdfString) or a braced list of nodes (VdfArray).
	/// </summary>
	public abstract class Vdf
	{
		public string Key;

		protected Vdf(string key)
		{
			Key = key;
		}

		public virtual string ValueAsString()
		{
			return "";
		}

		public abstract void Write(StringBuilder builder, int indent);

		public virtual int ChildCount()
		{
			return 0;
		}

		public virtual Vdf ChildAt(int index)
		{
			return null;
		}

		protected static void Indent(StringBuilder builder, int indent)
		{
			builder.Append('\t', indent);
		}

		/// <summary>
		/// Escapes backslashes, quotes and line breaks so the text stays one quoted token.
		/// </summary>
		protected static string ToVdfValue(string value)
		{
			return value.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t");
		}

		/// <summary>
		/// Reads the first node of the text, with everything nested in it. Tokens are quoted or
		/// bare words; // starts a comment that runs to the end of the line.
		/// </summary>
		public static Vdf LoadFromString(string text)
		{
			int pos = 0;
			string key = ReadToken(text, ref pos);
			return key == null ? null : ReadNode(key, text, ref pos);
		}

		static Vdf ReadNode(string key, string text, ref int pos)
		{
			SkipSpace(text, ref pos);
			if (pos < text.Length && text[pos] == '{')
			{
				pos++;
				VdfArray array = new VdfArray(key);
				while (true)
				{
					SkipSpace(text, ref pos);
					if (pos >= text.Length)
					{
						return array;
					}
					if (text[pos] == '}')
					{
						pos++;
						return array;
					}
					string childKey = ReadToken(text, ref pos);
					array.Add(ReadNode(childKey, text, ref pos));
				}
			}
			return new VdfString(key, ReadToken(text, ref pos) ?? "");
		}

		static void SkipSpace(string text, ref int pos)
		{
			while (pos < text.Length)
			{
				if (char.IsWhiteSpace(text[pos]))
				{
					pos++;
				}
				else if (text[pos] == '/' && pos + 1 < text.Length && text[pos + 1] == '/')
				{
					while (pos < text.Length && text[pos] != '\n')
					{
						pos++;
					}
				}
				else
				{
					return;
				}
			}
		}

		static string ReadToken(string text, ref int pos)
		{
			SkipSpace(text, ref pos);
			if (pos >= text.Length)
			{
				return null;
			}
			StringBuilder token = new StringBuilder();
			if (text[pos] != '"')
			{
				while (pos < text.Length && !char.IsWhiteSpace(text[pos]) && text[pos] != '{' && text[pos] != '}' && text[pos] != '"')
				{
					token.Append(text[pos++]);
				}
				return token.ToString();
			}
			pos++;
			while (pos < text.Length && text[pos] != '"')
			{
				char ch = text[pos++];
				if (ch == '\\' && pos < text.Length)
				{
					ch = text[pos++];
					switch (ch)
					{
						case 'n': ch = '\n'; break;
						case 'r': ch = '\r'; break;
						case 't': ch = '\t'; break;
					}
				}
				token.Append(ch);
			}
			pos++;
			return token.ToString();
		}
	}
}
