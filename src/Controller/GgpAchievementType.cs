/*
 * Names the two achievement types, standard and incremental, this enum holds.
 */
namespace ServiceConfig.Controller
{
    enum GgpAchievementType
    {
        STANDARD,
        INCREMENTAL
    }
}
