using System.Xml.Serialization;
using System.Collections.Generic;

namespace ServiceConfig.Model
{
/// <summary>
/// Serialized as &lt;DevDisplayLocale locale="en-US"/&gt; when Locale keeps its default.
/// </summary>
public class XboxDevDisplayLocale
{
	[XmlAttribute("locale")]
	public string Locale = "en-US";
}

/// <summary>
/// This is a one-to-one for Xbox's Xml schema.
/// It is serialized straight to what they use in the portal.
/// http://config.mgt.xboxlive.com/schema/localization/1
/// </summary>
[XmlRoot("Localization", Namespace = "http://config.mgt.xboxlive.com/schema/localization/1")]
public class XboxLocalization {
    // Change this if their XML schema changes, which in reality isn't very often.
    public static readonly string xmlns = "http://config.mgt.xboxlive.com/schema/localization/1";

    [XmlElement("LocalizedString")]
    public XboxLocalizedString[] LocalizedString;

    // <DevDisplayLocale locale="en-US"/>
    [XmlElement]
    public XboxDevDisplayLocale DevDisplayLocale = new XboxDevDisplayLocale();
}

// One-to-one XML export. Not a flatfile key-value.
public class XboxLocalizedString
{
    // For de-duping purposes we'll preserve the Xbox order.
    public static readonly string[] LocOrder = {
        "de",    "de-DE",
        "en",    "en-US",
        "es",    "es-AR", "es-CL", "es-CO", "es-ES", "es-MX", "es-US",
        "fr",    "fr-FR",
        "it",    "it-IT",
        "ja",    "ja-JP",
        "ko",    "ko-KR",
        "pl",    "pl-PL",
        "pt",    "pt-BR", "pt-PT",
        "ru",    "ru-RU",
        "zh",    "zh-CHT","zh-CN","zh-HK","zh-SG","zh-TW"
    };

    [XmlAttribute("id")]
    public string Id;

    [XmlElement("Value")]
    public XboxLocalizedStringValue[] Value;

	/// <summary>
	/// Rebuilds Value completely, visiting locales in LocOrder and keeping only codes in
	/// Global.LanguageByCode.
	/// </summary>
	public void Set(GameConfigString data, string obfuscate) {
		List<XboxLocalizedStringValue> values = new List<XboxLocalizedStringValue>();
        foreach (string code in LocOrder) {
			if (Global.LanguageByCode.ContainsKey(code)) {
				Language lang = Global.LanguageByCode[code];
				string text = data[lang.Code];
				if (!string.IsNullOrEmpty(obfuscate)) {
					text = obfuscate + " ["+code+"]";
				}
				// Missing translations fall back to English tagged with the locale, e.g. "Start
				// [fr-FR]".
				if (string.IsNullOrEmpty(text)) {
					text = data[Global.ENGLISH];
					if (!string.IsNullOrEmpty(text)) {
						text = text + " ["+code+"]";
					}
				}
				// Locales with no text even after fallback are left out, so Value may be empty.
				if (!string.IsNullOrEmpty(text)) {
					XboxLocalizedStringValue xmlValue = new XboxLocalizedStringValue();
					xmlValue.Locale = code;
					xmlValue.Text = text;
					values.Add(xmlValue);
				}
			}
        }
		Value = values.ToArray();
	}

	/// <summary>
	/// Returns the first "en" or "en-US" value in array order, or "" if neither is present. Value
	/// must have been set before this is called.
	/// </summary>
	public string EnglishText() {
		foreach (XboxLocalizedStringValue value in Value) {
			if (value.Locale == "en" || value.Locale == "en-US") {
				return value.Text;
			}
		}
		return "";
	}
}

public class XboxLocalizedStringValue {
    [XmlAttribute("locale")]
    public string Locale;
    [XmlText]
    public string Text;
}
}
