/*
 * XmlSerializer classes for the presence and sets schemas. In the presence tree, Presence holds
 * RichPresence, which holds RichPresenceStrings, whose string entries each carry TokenFiller
 * elements. The nested objects are created with their parent, so an empty Presence still
 * serializes its RichPresence chain. Sets holds Set entries, which hold Member entries.
 */
using System.Xml.Serialization;

namespace ServiceConfig.Model
{
[XmlRoot("Presence", Namespace = "http://config.mgt.xboxlive.com/schema/presence/1")]
public class XboxPresence
{
    public static readonly string xmlns = "http://config.mgt.xboxlive.com/schema/presence/1";
    
    [XmlElement]
    public XboxRichPresence RichPresence = new XboxRichPresence();
}

public class XboxRichPresence
{
    [XmlElement]
    public XboxRichPresenceStrings RichPresenceStrings = new XboxRichPresenceStrings();
}

public class XboxRichPresenceStrings
{
    [XmlElement]
    public XboxRichPresenceString[] RichPresenceString;
}

public class XboxRichPresenceString
{
    public static readonly string LocalizedStringIdPrefix = "Presence_RP_StringId_";
    /// <summary>
    /// With "Lobby" this format gives "Presence_RP_StringId_Lobby".
    /// </summary>
    public static readonly string LocalizedStringIdFormat = LocalizedStringIdPrefix + "{0}";

    [XmlAttribute]
    public string DevFriendlyName;
    [XmlAttribute]
    public string LocalizedStringId;

    [XmlElement("TokenFiller")]
    public XboxTokenFiller[] TokenFiller;
}

public class XboxTokenFiller
{
    [XmlAttribute]
    public string TokenType = "SetLocalizedString";
    [XmlAttribute]
    public int Order;
    public string Value;
}

// FYI: This is not localized in Xbox. They're not sure how to add compare values on a per-locale basis.
// So this is serialized manually.
[XmlRoot("Sets", Namespace = "http://config.mgt.xboxlive.com/schema/sets/1")]
public class XboxSets
{
    public static readonly string xmlns = "http://config.mgt.xboxlive.com/schema/sets/1";
    
    /// <summary>
    /// This array has no XmlElement attribute. Under XmlSerializer it is written as a SetCollection
    /// wrapper element with one Set element per entry, which takes its name from XmlType.
    /// </summary>
    public XboxSet[] SetCollection;
}

// Also not localized, also serialized manually.
[XmlType("Set")]
public class XboxSet
{
    [XmlAttribute]
    public string Name;
    [XmlAttribute]
    public string StatName;
    public XboxSetMember[] Members;
}

[XmlType("Member")]
public class XboxSetMember
{
    public static readonly string LocalizedStringIdPrefix = "Presence_Sets_";
    /// <summary>
    /// With "Mode" and "2" this format gives "Presence_Sets_Mode_2".
    /// </summary>
    public static readonly string LocalizedStringIdFormat = LocalizedStringIdPrefix + "{0}_{1}";

    [XmlAttribute]
    public string StatValue;
    [XmlAttribute]
    public string LocalizedStringId;
}
}
