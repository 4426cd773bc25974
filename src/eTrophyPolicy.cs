/*
 * Trophy policies start at 1, so zero matches no member.
 */
namespace ServiceConfig
{
    public enum eTrophyPolicy
    {
        LargeScope = 1,
        SmallScope = 2,
        Freemium = 3,
        Max = 4
    }
}
