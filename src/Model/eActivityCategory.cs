/*
 * Three activity categories with fixed values 0 to 2; Progressive is the default.
 */
namespace ServiceConfig.Model
{
    public enum eActivityCategory
    {
        Progressive = 0,
        OpenEnded = 1,
        Competitive = 2
    }
}
