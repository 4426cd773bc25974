using System.Xml.Serialization;

namespace ServiceConfig.Model
{
// Voice and Text Chat Moderation (stats) stuff
public class XboxUserStatsRoot
{
    [XmlElement]
    public XboxUserStats UserStats2013;
}

/// <summary>
/// The namespace here applies when this class is the document root; under XboxUserStatsRoot it is
/// written as an ordinary child element.
/// </summary>
[XmlRoot("UserStats2013", Namespace = "http://config.mgt.xboxlive.com/schema/userstats2013/1")]
public class XboxUserStats
{
    public static readonly string xmlns = "http://config.mgt.xboxlive.com/schema/userstats2013/1";

    // XmlElements don't allow attributes, so we can't use "Events" / "Event".
    [XmlArray("Events")]
    [XmlArrayItem("Event")]
    public XboxStatEvent[] Events;

    /// <summary>
    /// XmlArray wraps the rules in one StatRules element with a StatRule child for each.
    /// </summary>
    [XmlArray("StatRules")]
    [XmlArrayItem("StatRule")]
    public XboxStatRule[] StatRules;
}

[XmlType("Event")]
public class XboxStatEvent
{
    /// <summary>
    /// Default event type written for every event unless the caller overrides EventType.
    /// </summary>
    public static readonly string BasicEventType = "IGB";

    [XmlAttribute]
    public string name;
    public string Description;

    // This is the breakdown.
    [XmlArray]
    [XmlArrayItem("Field")]
    public XboxStatEventField[] PartCFields;

    // This is referenced by the presence config. Maybe it should be generated from that?
    [XmlArray("StatRuleIds")]
    [XmlArrayItem("StatRuleId")]
    public XboxStatRuleId[] StatRuleIds;

    /// <summary>
    /// Version numbers are written as plain elements with each event; they only change if a caller
    /// sets them.
    /// </summary>
    public int PartBVersion = 2;
    public int PartCVersion = 1;
    public string EventType = BasicEventType;
}

[XmlType("Field")]
public class XboxStatEventField
{
    [XmlAttribute]
    public string name;
    [XmlAttribute]
    public string dataType;
}

[XmlType("StatRuleId")]
public class XboxStatRuleId
{
    /// <summary>
    /// XmlText makes the id the element's inner text, giving
    /// &lt;StatRuleId&gt;id&lt;/StatRuleId&gt;.
    /// </summary>
    [XmlText]
    public string Text;
}

[XmlType("StatRule")]
public class XboxStatRule
{
    [XmlAttribute]
    public string id;
    [XmlAttribute]
    public string name;

    // Apparently sometimes this is true?
    public bool IsServerOnly;

    // REPLACE means the stat is resent every time the stat rule triggers.
    public string Operator = "REPLACE";

    [XmlElement]
    public XboxStatRuleParameter Parameter = new XboxStatRuleParameter();

    /// <summary>
    /// Default access level written for every rule not given another value.
    /// </summary>
    public string Accessibility = "Restricted";

    [XmlElement]
    public XboxStatName StatName = new XboxStatName();

    [XmlElement]
    public XboxStatContext StatContext = new XboxStatContext();
}

[XmlType("Parameter")]
public class XboxStatRuleParameter
{
    [XmlAttribute]
    public string dataType;

    public string Field;
    public string Literal;
}

[XmlType("StatName")]
public class XboxStatName
{
    public string Literal;

    /// <summary>
    /// Each string becomes its own Field element next to Literal, so the order of the array is
    /// kept.
    /// </summary>
    [XmlElement("Field")]
    public string[] Field;
}

/// <summary>
/// Empty on purpose: serializes as an empty StatContext element.
/// </summary>
[XmlType("StatContext")]
public class XboxStatContext
{
}
}
