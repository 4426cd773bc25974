/*
 * Trophy grades start at 1, so zero matches no member.
 */
namespace ServiceConfig
{
    public enum eTrophyGrade
    {
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        Platinum = 4,
        Max = 5
    }
}
