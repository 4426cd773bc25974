using System.Xml.Serialization;

namespace ServiceConfig.Model
{
// This is a one-to-one for Xbox's Xml schema.
// It is serialized straight to what they use in the portal.
// http://config.mgt.xboxlive.com/schema/achievements2017/1
[XmlRoot("Achievements2017", Namespace = "http://config.mgt.xboxlive.com/schema/achievements2017/1")]
public class XboxAchievements
{
    // Change this if their XML schema changes, which in reality isn't very often.
    public static readonly string xmlns = "http://config.mgt.xboxlive.com/schema/achievements2017/1";

    /// <summary>
    /// XmlElement with no wrapper puts each Achievement directly under the root; a null array
    /// writes none.
    /// </summary>
    [XmlElement("Achievement")]
    public XboxAchievement[] Achievement;
}

public class XboxAchievement
{
    public static readonly string AchievementNameIdPrefix = "AchievementNameId_";
    public static readonly string LockedDescriptionIdPrefix = "AchievementLockedDescriptionId_";
    public static readonly string UnlockedDescriptionIdPrefix = "AchievementUnlockedDescriptionId_";

    // This is the built-in name format for Xbox achievement string IDs.
	public static readonly string AchievementNameIdFormat = AchievementNameIdPrefix +"{0:D4}";
    public static readonly string LockedDescriptionIdFormat = LockedDescriptionIdPrefix +"{0:D4}";
    public static readonly string UnlockedDescriptionIdFormat = UnlockedDescriptionIdPrefix +"{0:D4}";

    /// <summary>
    /// Fixed image id for achievements that have no icon of their own yet.
    /// </summary>
    public static readonly string PlaceholderIconImageId = "04a040cc-be6b-4e11-8dab-f4afdc97cb1e";

    public string AchievementNameId;

    /// <summary>
    /// A bool always serializes, so false is written explicitly rather than left out.
    /// </summary>
    public bool BaseAchievement = false;

    // DisplayOrder seems to sort the achievements.
    public int DisplayOrder;

    // This is what users see in the UI before unlocking the achievement.
    public string LockedDescriptionId;

    // One presumes this is shown after you unlock the achievement.
    public string UnlockedDescriptionId;

    public bool IsHidden;

    public int AchievementId;

    public string IconImageId;

    [XmlElement]
    public XboxAchievementRewards Rewards = new XboxAchievementRewards();
}

public class XboxAchievementRewards
{
    public int Gamerscore;
}
}
