/*
 * Text for one locale; both fields start empty, are written as XML attributes Locale and Value,
 * and are copied by the copy constructor.
 */
using System;
using System.Xml.Serialization;

namespace ServiceConfig.Model
{
	[Serializable]
	public class LocalizationString
	{
		public LocalizationString()
		{
			Locale = String.Empty;
			Text = String.Empty;
		}

		public LocalizationString(LocalizationString other)
		{
			Locale = other.Locale;
			Text = other.Text;
		}

		[XmlAttribute("Locale")]
		public string Locale = String.Empty;
		[XmlAttribute("Value")]
		public string Text = String.Empty;
	}
}
