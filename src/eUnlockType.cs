/*
 * Two unlock types numbered from 1; zero matches neither.
 */
namespace ServiceConfig
{
    public enum eUnlockType
    {
        Awarded = 1,
        Goal = 2
    }
}
